/*
 * A mission that plays either a cutscene or, when none is set, a conversation, and completes when
 * that finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;

[CreateAssetMenu(fileName = "Narrative mission", menuName = "Mission data/Narrative mission")]
public class NarrativeMissionData : MissionData
{
    [Header("Narrative")]
    [SerializeField]
    private string dialogueName;
    [SerializeField]
    private string executeCutscene;

    public override EMissionType MissionType => EMissionType.Narrative;

    /// <summary>
    /// True when the mission runs a cutscene instead of a conversation.
    /// </summary>
    public bool HasCutscene
    {
        get
        {
            return !string.IsNullOrEmpty(executeCutscene);
        }
    }

    public override void StartMission(UnityAction<MissionData> onMissionComplete, List<InteractiveObject> interactiveObjects, PlayerActivator cutsceneManager, ICommand[] commands)
    {
        base.StartMission(onMissionComplete, interactiveObjects, cutsceneManager, commands);
        // A cutscene takes precedence, and the conversation is not started in that case.
        if (!string.IsNullOrEmpty(executeCutscene))
        {
            cutsceneManager.StartCutscene(executeCutscene);
            return;
        }
        Debug.Log("START CONV: " + dialogueName);
        DialogueManager.Instance.StartConversation(dialogueName);
    }

    public override bool OnCutsceneComplete(string cutsceneName)
    {
        // Only the mission's own cutscene name completes it; clearing the callback makes any
        // second completion event do nothing.
        if (!string.IsNullOrEmpty(executeCutscene) && executeCutscene == cutsceneName)
        {
            onMissionComplete?.Invoke(this);
            onMissionComplete = null;
            return true;
        }
        return base.OnCutsceneComplete(cutsceneName);
    }

    public override bool OnDialogueComplete()
    {
        // Any conversation end completes the mission when dialogueName is set; the name of the
        // conversation that ended is not compared.
        if (!string.IsNullOrEmpty(dialogueName))
        {
            onMissionComplete?.Invoke(this);
            onMissionComplete = null;
            return true;
        }
        return base.OnDialogueComplete();
    }
}
