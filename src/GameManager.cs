/*
 * Scene-level hub for a day: it sets up the scene's interactive objects for a day index, plays the
 * pre-story sequence, and then hands the objects and the cutscene manager to DayEvents.StartDay.
 * It also forwards conversation ends to the current day and runs delayed callbacks as coroutines
 * on itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    private static GameManager instance;
    [SerializeField]
    private List<InteractiveObject> interactiveObjects;
    [SerializeField]
    private PlayerActivator cutsceneManager;

    private DayEvents currentDay;

    private int currentDayIndex;


    public static GameManager Instance
    {
        get
        {
            // Unity's null check is also true for a destroyed object, so after a scene reload this
            // lookup finds the new scene's manager.
            if (instance == null)
            {
                instance = FindObjectOfType<GameManager>();
            }
            return instance;
        }
    }



    private void PrepareScene(int dayIndex)
    {
        // Setup depends on the day, counted from 0: the cat appears from day 3 on, the dumpster
        // child only on day 3, the table plant is off on days 1 and 3, and the picture is in its
        // bad state on day 2.
        foreach (var item in interactiveObjects)
        {
            if (item.objectType== EObjectType.Cat)
            {
                item.gameObject.SetActive(dayIndex>=3);
            }
            else if (item.objectType == EObjectType.Dumpster_Child)
            {
                item.gameObject.SetActive(dayIndex == 3);
            }
            else if (item.objectType == EObjectType.Calendar)
            {
                item.SetState(dayIndex);
            }
            else if (item.objectType == EObjectType.Door)
            {
                if (item.uniqueID == "front-door")
                {
                    // The front door is locked here and unlocked later by the unlock-door command,
                    // which matches the same ID.
                    item.SetLocked(true);
                }

            }
            else if (item.objectType == EObjectType.Coat)
            {
                item.SetLocked(true);
            }
            else if (item.objectType == EObjectType.TablePlant)
            {
                item.SetState(dayIndex == 1 || dayIndex == 3 ? 0:1);
            }
            else if (item.objectType == EObjectType.Picture)
            {
                item.SetState(dayIndex == 2? 0: 1);
            }
        }
        UIManager.Instance.ToggleCinematicBlurCamera(true);
    }

    public void StartGameplay(DayEvents newDay, int dayIndex, UnityAction onEndDay)
    {        
        currentDayIndex = dayIndex;
        currentDay = newDay ;
        PrepareScene(dayIndex);
        UIManager.Instance.PlayPreStorySequence(dayIndex, ()=> { currentDay.StartDay(interactiveObjects, cutsceneManager, onEndDay); });
    }

    public void OnConversationEnd()
    {
        currentDay?.OnConversationEnd();
    }

    public void DelayMethod(UnityAction callback, float delayTime)
    {
        if (callback!=null)
        {
            StartCoroutine(DelayMethodCoroutine(callback, delayTime));
        }
    }

    private IEnumerator DelayMethodCoroutine(UnityAction callback, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        callback();
    }
}
