using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Action mission", menuName = "Mission data/Action mission")]
public class ActionMissionData : MissionData
{
    [Header("Action")]
    [SerializeField]
    private string description;
    [SerializeField]
    private EObjectType[] objectTypes;
    public int numberOfObjects;
    [SerializeField]
    private bool isActionRequired;

    public override EMissionType MissionType => EMissionType.Action;

    public bool IsActionRequired => isActionRequired;

    public override string GetDescription()
    {
        return I2.Loc.LocalizationManager.GetTranslation(description);
    }

    /// <summary>
    /// Counts the listed objects of this mission's types that are active; at numberOfObjects the
    /// mission completes and the callback is cleared.
    /// </summary>
    public override bool TryComplete(List<InteractiveObject> interactiveObjects, out int completeNumber)
    {
        completeNumber = 0;
        foreach (var item in interactiveObjects)
        {
            if (Array.IndexOf(objectTypes, item.objectType) >= 0 && item.isActive())
            {
                completeNumber++;
            }
        }
        if (completeNumber >= numberOfObjects)
        {
            onMissionComplete?.Invoke(this);
            onMissionComplete = null;
            return true;
        }
        return false;
    }

    public override bool TryComplete(EObjectType objectType)
    {
        // Only a mission that needs an action completes on a click on one of its types.
        if (isActionRequired && Array.IndexOf(objectTypes, objectType) >= 0)
        {
            onMissionComplete?.Invoke(this);
            onMissionComplete = null;
            return true;
        }
        return base.TryComplete(objectType);
    }
}
