/*
 * Drives the sequence of days across scene reloads. The first instance persists, starts day
 * startFromDay, and at each day end stores a static callback and reloads the house scene.
 * OnSceneLoaded runs that callback once to start the next day. After the last day, GameOver clears
 * the static flag and the event subscription and destroys the loader.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Collections;
using PixelCrushers.DialogueSystem;

public class GameLoader : MonoBehaviour
{
    [SerializeField]
    private DayEvents[] days;
    [SerializeField]
    private int startFromDay;
    private int dayIndex;
    public const string SCENE_NAME = "house";
    private static UnityAction gameLoadCallback;
    public static bool isGameOver;

    private static bool isInstantiated;

    void Awake()
    {
        // Any later instance destroys itself, so only one loader is subscribed to sceneLoaded and
        // counts days.
        if (isInstantiated)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        isInstantiated = true;
        SceneManager.sceneLoaded += OnSceneLoaded;
        dayIndex = startFromDay;
        DontDestroyOnLoad(this.gameObject);
        DialogueLua.SetVariable("dayNumber", dayIndex);
        GameManager.Instance.StartGameplay(days[dayIndex], dayIndex, OnEndDay);
    }


    private void OnEndDay()
    {
        dayIndex++;
        if (dayIndex >= days.Length)
        {
            GameOver();
        }
        else
        {
            gameLoadCallback = () =>
            {
                DialogueLua.SetVariable("dayNumber", dayIndex);
                GameManager.Instance.StartGameplay(days[dayIndex], dayIndex, OnEndDay);
            };

            SceneManager.LoadScene(SCENE_NAME, LoadSceneMode.Single);
        }
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Set the new scene as the active scene
        SceneManager.SetActiveScene(scene);

        gameLoadCallback?.Invoke();
        // The callback is cleared after use, so a later scene load without a finished day does not
        // start a day again.
        gameLoadCallback = null;
    }

    IEnumerator DisplayLoadingProgress(AsyncOperation async)
    {
        while (!async.isDone)
        {
            yield return null;
        }
    }

    private void GameOver()
    {

        isGameOver = true;
        DialogueManager.Instance.PlaySequence("Fade(unstay)");
        UIManager.Instance.ToggleDialogueMode(false);
        dayIndex = 0;
        // Resetting the flag lets a new loader start over from startFromDay.
        isInstantiated = false;
        SceneManager.sceneLoaded -= OnSceneLoaded;

        DestroyImmediate(this.gameObject);
        UIManager.Instance.PlayPostStorySequence();

        Debug.Log("GAME IS OVER");
    }
}
