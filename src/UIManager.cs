/*
 * Scene-wide UI hub reached through a lazily found singleton. It switches blur sources, plays
 * heart sounds from an enum index, toggles dialogue mode (controls, cursor and crosshair), shows
 * the intro slide before day 0, and displays mission progress. After the game is over, mouse
 * releases advance the outro slides until the start scene loads. Escape toggles the exit dialogue
 * at any time.
 */
using System;
using LeTai.Asset.TranslucentImage;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Characters.FirstPerson;

public class UIManager : MonoBehaviour {
    private static UIManager instance;
    /// <summary>
    /// The first access searches the scene and caches the result. It stays null if no UIManager
    /// exists.
    /// </summary>
    public static UIManager Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<UIManager>();
            }
            return instance;
        }
    }
    
    public HeartController heartController;
    
    [SerializeField] private GameObject crosshair;
    
    [SerializeField] private TextMeshProUGUI missionText;
    [SerializeField] private GameObject missionHolder;
    [SerializeField] private TranslucentImage[] blurImages;
    [SerializeField] private TranslucentImageSource[] blurImageSources;

    [SerializeField] private GameObject introSlide;
    [SerializeField] private GameObject[] outroSlides;

    [SerializeField] private AudioSource uiAudio;
    [SerializeField] private AudioClip[] heartSounds;

    [SerializeField] private UIExitDialogue exitDialogue;

    private int outroSlideIndex;

    /// <summary>
    /// Index 1 is the cinematic source and index 0 the normal one, so at least two sources are
    /// required.
    /// </summary>
    public void ToggleCinematicBlurCamera(bool isOn) {
        foreach (TranslucentImage image in blurImages) {
            image.source = isOn ? blurImageSources[1] : blurImageSources[0];
        }
    }

    /// <summary>
    /// The enum's integer value indexes heartSounds, so the clip order must follow ESoundType.
    /// </summary>
    public void PlaySound(ESoundType sound) {
        uiAudio.PlayOneShot(heartSounds[(int) sound]);
    }

    public void ToggleDialogueMode(bool isOn) {
        FirstPersonController.isBlockControls = isOn;
        Cursor.lockState = isOn ? CursorLockMode.None : CursorLockMode.Locked;
        Cursor.visible = isOn;
        crosshair.SetActive(!isOn);
    }

    private void OnApplicationQuit() {
        ToggleDialogueMode(false);
    }

    /// <summary>
    /// On day 0 the intro slide shows, and after DelayMethod's 3 the callback runs and the slide
    /// hides. Other days call back immediately.
    /// </summary>
    public void PlayPreStorySequence(int dayIndex,
        Action callback) { // первый для первого дня, который диалоговый, без миссий. дальше - первый день с миссиями и наборами сюжетов
        if (dayIndex == 0) {
            introSlide.SetActive(true);
            GameManager.Instance.DelayMethod(
                () => {
                    callback();
                    introSlide.SetActive(false);
                }, 3);
        } else {
            callback();
        }
    }

    public void PlayPostStorySequence() {
        outroSlides[0].SetActive(true);
    }

    public void DisplayMission(MissionData currentMission, int amountComplete = 0) {
        // Every mission type other than Narrative must be an ActionMissionData, or the casts below
        // yield null.
        if (currentMission.MissionType == EMissionType.Narrative) {
            HideMission();
        } else {
            // если миссия закончлась, то амаунт комплит будет равен нужному числу.
            bool isMissionComplete = amountComplete == (currentMission as ActionMissionData).numberOfObjects;
            missionText.text =
                $"- {(isMissionComplete ? "<s>" : "")}{currentMission.GetDescription()}{(isMissionComplete ? "</s>" : "")} [{amountComplete}/{(currentMission as ActionMissionData).numberOfObjects}]";
            missionText.color = new Color( 1.0f, 1.0f, 1.0f, isMissionComplete ? 0.5f : 1.0f);
            missionHolder.SetActive(true);
        }
    }

    public void HideMission() {
        missionHolder.SetActive(false);
    }

    /// <summary>
    /// Any mouse release after game over advances the outro.
    /// </summary>
    private void Update() {
        if (GameLoader.isGameOver && Input.GetMouseButtonUp(0)) {
            OnOutroSlidePlayed();
        }

        if (Input.GetKeyDown(KeyCode.Escape)) {
            exitDialogue.gameObject.SetActive(!exitDialogue.gameObject.activeSelf);
        }
    }

    /// <summary>
    /// Starts from 0 because PlayPostStorySequence shows slide 0. Each call activates the next
    /// slide without hiding earlier ones. Past the last slide it clears the game-over flag and
    /// loads "Start scene".
    /// </summary>
    public void OnOutroSlidePlayed() {
        outroSlideIndex++;
        if (outroSlideIndex >= outroSlides.Length) {
            GameLoader.isGameOver = false;
            SceneManager.LoadScene("Start scene");
        } else {
            outroSlides[outroSlideIndex].SetActive(true);
        }

    }
}
