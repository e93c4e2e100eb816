/*
 * Shows a day number that a click advances by one, at most once per instance; SetState sets the
 * starting day, and Start puts the localized December name in the month label.
 */
using UnityEngine;
using UnityEngine.UI;

public class Calendar : InteractiveObject
{
    public Text month;
    public Text day;
    private int current_day;
    private int start_day = 20;
    private bool is_used_today;

    protected override void Start()
    {
        base.Start();
        month.text = I2.Loc.LocalizationManager.GetTranslation("DECEMBER");
    }


    public override void Use()
    {
        if (!is_used_today)
        {
            current_day++;
            UpdateTextUI();
            PlayAudio();
            is_used_today = true;
            isFinished = true;
        }
    }


    public override bool isActive()
    {
        return is_used_today;
    }

    public override void SetState(int value)
    {
        // The day index is offset from 20, so SetState(0) shows 20 and SetState(3) shows 23.
        current_day = start_day + value;
        UpdateTextUI();
    }


    private void UpdateTextUI()
    {
        day.text = current_day.ToString();
    }

    public override void OnClickOnObject()
    {
        Use();
        base.OnClickOnObject();
    }
}
