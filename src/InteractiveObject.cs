/*
 * Base for clickable scene objects. Init stores a callback that OnClickOnObject calls with the
 * object's type, which is how DayEvents learns of player actions. Use toggles objectForActivate
 * and objectForDeactivate unless the object is locked. isActive reports whether the object counts
 * as done, and SetState sets both objects from a day setting.
 */
using UnityEngine;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;

public class InteractiveObject : MonoBehaviour
{
    public EObjectType objectType;
    public string uniqueID;
    public bool CanPickup;
    public bool saveAfterAction;
    public GameObject requiredObject;
    public GameObject objectForActivate;
    public GameObject objectForDeactivate;
    public AudioSource audioSource;
    [HideInInspector]
    public bool isFinished;
    public bool isLocked;
    public string conversationIfLocked;
    public bool IsRepeatable;
    public bool randomizeAudioStart;
    [HideInInspector]
    public Outline outline;

    /// <summary>
    /// Set by Init; OnClickOnObject invokes it without a null check, so Init must run before the
    /// first click.
    /// </summary>
    private UnityAction<EObjectType> onInteractionCallback;
    
    protected virtual void Start()
    {
        outline = GetComponent<Outline>();

    }

    public void Init(UnityAction<EObjectType> onInteractionCallback)
    {
        this.onInteractionCallback = onInteractionCallback;
    }

    /// <summary>
    /// Non-repeatable objects are done once finished. Repeatable TVs and radios are judged by the
    /// current state of their child object instead, because Use here never sets isFinished for
    /// repeatable objects.
    /// </summary>
    public virtual bool isActive()
    {
        bool isDone = isFinished;
        if (IsRepeatable)
        {
            // check child object false state
            if (objectType == EObjectType.TV)
            {
                isDone = objectForActivate.activeSelf;
            }
            else if (objectType == EObjectType.Radio)
            {
                isDone = !objectForDeactivate.activeSelf;
            }
        }
        return isDone;
    }

    public void PlayAudio()
    {
        if (audioSource!=null)
        {
            audioSource.Play();
        }
    }

    public void StopAudio()
    {
        if (audioSource != null)
        {
            audioSource.Pause();
        }
    }

    public virtual void Use()
    {
        // A locked object starts its locked conversation only when no other conversation is
        // running, and does nothing else.
        if (isLocked)
        {
            if (!string.IsNullOrEmpty(conversationIfLocked) && !DialogueManager.Instance.isConversationActive)
            {
                DialogueManager.Instance.StartConversation(conversationIfLocked);
            }
            Debug.Log(objectType + ": Locked!");
            return;
        }
        if (objectForActivate != null)
        {
            // Equal to !isFinished || IsRepeatable: a non-repeatable object toggles once, a
            // repeatable one toggles on every use. An object to deactivate is toggled below before
            // the object is finished.
            if (!isFinished || (isFinished && IsRepeatable))
            {
                SoundScript.PlaySound(SoundScript.Item);
                objectForActivate.SetActive(!objectForActivate.activeSelf);
                if (!IsRepeatable && objectForDeactivate == null)
                {
                    isFinished = true;
                }
            }
        }

        if (objectForDeactivate != null)
        {
            if (!isFinished || (isFinished && IsRepeatable))
            {
                // The sound plays here only when the first block did not play it, so an object
                // with both targets plays it once per use.
                if (objectForActivate == null)
                {
                    SoundScript.PlaySound(SoundScript.Item);
                }

                objectForDeactivate.SetActive(!objectForDeactivate.activeSelf);

                if (!IsRepeatable)
                {
                    isFinished = true;
                }
            }
        }

        // Using a ringing phone pauses its ring.
        if (audioSource != null && audioSource.isPlaying && objectType == EObjectType.Phone)
        {
            StopAudio();
        }
    }

    /// <summary>
    /// 0 off, 1 on
    /// </summary>
    public virtual void SetState(int value)
    {
        // Any value other than 0 or 1 turns both targets off; for example, SetState(2) deactivates
        // both.
        if (objectForActivate != null)
        {
            objectForActivate.SetActive(value == 1);
            if (objectType == EObjectType.TablePlant)
            {
                // Stops audio on the plant's activated object, so setting the state leaves it
                // silent.
                var source = objectForActivate.GetComponent<AudioSource>();
                if (source != null)
                {
                    source.Stop();
                }
            }
        }

        if (objectForDeactivate != null)
        {
            objectForDeactivate.SetActive(value == 0);
        }
    }

    public void SetLocked(bool is_locked)
    {
        this.isLocked = is_locked;
    }

    public virtual void OnClickOnObject()
    {
        // When randomizeAudioStart is set, each click moves the clip to a random time between 0
        // and its length before the click is reported.
        if (randomizeAudioStart && audioSource!=null && audioSource.clip!=null)
        {
            audioSource.time = Random.Range(0, audioSource.clip.length);
        }
        onInteractionCallback(this.objectType);
    }
}
