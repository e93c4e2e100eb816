/*
 * Runs one day as an ordered list of missions. StartDay gives OnAction to every interactive object
 * and OnCutsceneComplete to the cutscene manager, then starts mission 0. Each mission waits its
 * preDelay, is shown and started, and on completion animates morale. It then waits its postDelay
 * and advances currentMissionIndex. Once the list is exhausted, EndDay fades out and calls
 * onEndDay. While isBetweenEvents is set, object clicks are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "Day events", menuName = "Day events")]
public class DayEvents : ScriptableObject
{
    [SerializeField]
    protected List<MissionData> missionsList;
    [SerializeField]
    private float startingMorale = 0.5f;
    protected int currentMissionIndex = 0;

    /// <summary>
    /// These commands run by name at mission start: MissionData.StartMission matches each
    /// onStartCommands string against the GetName of each entry here.
    /// </summary>
    private ICommand[] commandsArray = new ICommand[]
    {
        new RingCommand(),
        new ResetBlurCommand(),
        new MusicCommand(),
        new UnlockCoatCommand(),
        new UnlockDoorCommand()
    };

    private List<InteractiveObject> interactiveObjects;
    private PlayerActivator cutsceneManager;
    private bool isBetweenEvents;
    private UnityAction onEndDay;

    /// <summary>
    /// Returns null once the index has run past the last mission, so clicks and conversation ends
    /// that arrive after the day ends do nothing.
    /// </summary>
    private MissionData CurrentMission
    {
        get
        {
            if (currentMissionIndex<0 || currentMissionIndex>=missionsList.Count)
            {
                return null;
            }
            return missionsList[currentMissionIndex];
        }
    }

    public void StartDay(List<InteractiveObject> interactiveObjects, PlayerActivator cutsceneManager, UnityAction onEndDay)
    {
        PixelCrushers.DialogueSystem.DialogueManager.Instance.PlaySequence("Fade(unstay)");
        this.onEndDay = onEndDay;
        this.cutsceneManager = cutsceneManager;
        cutsceneManager.Init(OnCutsceneComplete);
        this.interactiveObjects = interactiveObjects;
        UIManager.Instance.heartController.Init(startingMorale);
        foreach (var item in interactiveObjects)
        {
            item.Init(OnAction);
        }
        currentMissionIndex = 0;

        // The list is indexed directly here, so a day needs at least one mission.
        StartMission(missionsList[currentMissionIndex]);    
    }

    private void OnCutsceneComplete(string cutsceneName)
    {
        CurrentMission.OnCutsceneComplete( cutsceneName);
    }

    public void OnConversationEnd()
    {
        CurrentMission?.OnDialogueComplete();
    }

    private void StartMission( MissionData missionData)
    {
        // isBetweenEvents stays true for the whole preDelay, so clicks during the wait cannot
        // complete the coming mission.
        if (missionData.preDelay > 0)
        {
            isBetweenEvents = true;
            GameManager.Instance.DelayMethod(()=> {

                isBetweenEvents = false;
                DisplayMission(missionData);
            } ,missionData.preDelay);
        }
        else
        {
            DisplayMission(missionData);
        }
    }

    private void DisplayMission(MissionData missionData)
    {
        UIManager.Instance.DisplayMission(missionData, 0);
        missionData.StartMission(OnMissionComplete, interactiveObjects, cutsceneManager, commandsArray);
        // Checking right after start lets an action mission whose condition already holds be
        // evaluated at once; if it is not complete, its partial count replaces the 0 shown above.
        CheckComplete();
    }

    private void OnAction(EObjectType objectType)
    {
        if (isBetweenEvents|| CurrentMission==null)
        {
            return;
        }
        var actionMission = CurrentMission as ActionMissionData;
        if (actionMission == null)
        {
            return;
        }
        // Missions that require an action get the clicked object type; other action missions
        // re-evaluate the state of all objects instead.
        if (actionMission.IsActionRequired)
        {
            CurrentMission.TryComplete(objectType);
        }
        else
        {
            CheckComplete();
        }
    }

    private void CheckComplete()
    {
        if (!CurrentMission.TryComplete(interactiveObjects, out int completeNumber))
        {
            UIManager.Instance.DisplayMission(CurrentMission, completeNumber);
        }
    }

    private void OnMissionComplete(MissionData missionData)
    {
        if (missionData.deltaMorale!=0)
        {
            // Morale animates one second later; the flag is true only for changes larger than 0.1,
            // so -0.2 gives true and 0.05 gives false.
            GameManager.Instance.DelayMethod(() => {
                UIManager.Instance.heartController.AnimateBy(missionData.deltaMorale, Mathf.Abs(missionData.deltaMorale)>0.1f);
            }, 1);

        }
        Debug.Log("ON MISSION COMPLETE " + currentMissionIndex + " = " + missionsList.Count);
        // Action missions are shown with their full object count, and all other missions with 0.
        UIManager.Instance.DisplayMission(missionData, missionData.MissionType== EMissionType.Action? (missionData as ActionMissionData).numberOfObjects:0);
        if (missionData.postDelay>0)
        {
            isBetweenEvents = true;
            GameManager.Instance.DelayMethod(() =>
            {
                isBetweenEvents = false;
                currentMissionIndex++;
                if (currentMissionIndex >= missionsList.Count)
                {
                    EndDay();
                }
                else
                {
                    StartMission(missionsList[currentMissionIndex]);
                }
            }, missionData.postDelay);
        }
        else
        {
            currentMissionIndex++;
            if (currentMissionIndex >= missionsList.Count)
            {
                EndDay();
            }
            else
            {
                StartMission(missionsList[currentMissionIndex]);
            }
        }    
    }

    private void EndDay()
    {
        Debug.Log("DAY IS OVER");
        PixelCrushers.DialogueSystem.DialogueManager.Instance.PlaySequence("Fade(stay)");
        GameManager.Instance.DelayMethod(onEndDay,1);
    }
}
