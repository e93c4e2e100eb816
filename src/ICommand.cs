/*
 * Named actions that missions trigger when they start. Each class returns a fixed name from
 * GetName, and MissionData.StartMission runs a command when that name appears in a mission's
 * onStartCommands.
 */
using System.Collections.Generic;
using UnityEngine.Events;

public abstract class ICommand
{
    public abstract string GetName();
    public abstract void Execute(List<InteractiveObject> interactiveObjects, PlayerActivator playerActivator);
}


public class MusicCommand : ICommand
{
    public override void Execute(List<InteractiveObject> interactiveObjects, PlayerActivator playerActivator)
    {
        playerActivator.StartFinalMusic();
    }

    public override string GetName()
    {
        return "play-music";
    }
}


public class ResetBlurCommand : ICommand
{
    public override void Execute(List<InteractiveObject> interactiveObjects, PlayerActivator playerActivator)
    {
        UIManager.Instance.ToggleCinematicBlurCamera(false);
        // Turns off the blur camera that GameManager.PrepareScene turns on at day start, and
        // switches to the FPS controller camera.
        playerActivator.SetFPSControllerCam();
    }

    public override string GetName()
    {
        return "reset-blur";
    }
}


public class RingCommand : ICommand
{
    public override void Execute(List<InteractiveObject> interactiveObjects, PlayerActivator playerActivator)
    {
        // The loop stops at the first Phone it finds, so only one phone rings even if several are
        // listed.
        foreach (var item in interactiveObjects)
        {
            if (item.objectType == EObjectType.Phone)
            {
                item.PlayAudio();
                return;
            }
        }
    }

    public override string GetName()
    {
        return "phone-ring";
    }
}


public class UnlockCoatCommand : ICommand
{
    public override void Execute(List<InteractiveObject> interactiveObjects, PlayerActivator playerActivator)
    {
        // Unlocks every coat, undoing the lock that GameManager.PrepareScene sets on each one.
        foreach (var item in interactiveObjects)
        {
            if (item.objectType == EObjectType.Coat)
            {
                item.SetLocked(false);
            }
        }
    }

    public override string GetName()
    {
        return "unlock-coat";
    }
}


public class UnlockDoorCommand : ICommand
{
    public override void Execute(List<InteractiveObject> interactiveObjects, PlayerActivator playerActivator)
    {
        foreach (var item in interactiveObjects)
        {
            // Only the door with this ID is unlocked; other doors keep their lock state.
            if (item.objectType == EObjectType.Door && item.uniqueID == "front-door")
            {
                item.SetLocked(false);
            }
        }
    }

    public override string GetName()
    {
        return "unlock-door";
    }
}
