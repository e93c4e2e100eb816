/*
 * Swings a door between the Y angles angleClose and angleOpen when it is used. When the door is
 * locked, it may instead start conversationIfLocked.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;

public class DoorScript : InteractiveObject
{
    private bool isOpen;
    public int angleOpen = 8;
    public int angleClose = -90;
    private float door_speed = 1.2f;
    private float timer;
    private bool is_anim;

    void Update()
    {
        if (is_anim)
        {
            Mathf.Lerp(transform.localRotation.eulerAngles.y, isOpen ? angleOpen : angleClose, Time.deltaTime);

            // Each Lerp starts from the opposite angle, so every use swings the door the full way.
            // With door_speed 1.2 the door reaches its end at about 0.83 s and holds there,
            // because Quaternion.Lerp clamps t at 1.
            if (isOpen)
                transform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, angleClose, 0), Quaternion.Euler(0, angleOpen, 0), timer * door_speed);
            else
                transform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, angleOpen, 0), Quaternion.Euler(0, angleClose, 0), timer * door_speed);

            timer += Time.deltaTime;
            if (timer > 1)
                is_anim = false;
        }
    }

    public override bool isActive()
    {
        return isOpen;
    }

    public override void Use()
    {
        if (isLocked)
        {
            if (!string.IsNullOrEmpty(conversationIfLocked) && !DialogueManager.Instance.isConversationActive)
            {
                DialogueManager.Instance.StartConversation(conversationIfLocked);
            }
            Debug.Log(objectType + ": Locked!");
            return;
        }
        // A use during a swing is ignored, so isOpen flips only once per animation.
        if (!is_anim)
        {
            is_anim = true;
            isOpen = !isOpen;
            timer = 0;
            SoundScript.PlaySound(SoundScript.Door);
        }
    }
}
