/*
 * Abstract base for one step of a day. StartMission runs the mission's start commands and stores
 * the completion callback. The completion hooks all return false here, so a subclass completes
 * only through the hooks it overrides.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


public abstract class MissionData : ScriptableObject
{
    [SerializeField]
    protected string[] onStartCommands;
    public float deltaMorale;
    [Header("Delays")]
    public float preDelay;
    public float postDelay;
    


    public abstract EMissionType MissionType { get; }

    public virtual string GetDescription()
    {
        return "";
    }

    /// <summary>
    /// Set by StartMission; subclasses invoke it to hand the mission back to DayEvents.
    /// </summary>
    protected UnityAction<MissionData> onMissionComplete;

    public virtual bool TryComplete(List<InteractiveObject> interactiveObjects, out int completeNumber)
    {
        completeNumber = 0;
        return false;
    }

    public virtual bool TryComplete( EObjectType objectType)
    {
        return false;
    }

    public virtual bool OnDialogueComplete()
    {
        return false;
    }

    public virtual bool OnCutsceneComplete(string cutsceneName)
    {
        return false;
    }

    public virtual void StartMission(UnityAction<MissionData> onMissionComplete, List<InteractiveObject> interactiveObjects, PlayerActivator cutsceneManager, ICommand[] commands)
    {
        if (onStartCommands != null)
        {
            // Commands run in the order listed. Each name is compared against every command, so
            // unknown names do nothing and a repeated name runs again.
            foreach (var item in onStartCommands)
            {
                foreach (var command in commands)
                {
                    if (command.GetName() == item)
                    {
                        command.Execute(interactiveObjects, cutsceneManager);
                    }
                }
            }
        }
        this.onMissionComplete = onMissionComplete;
    }
}
