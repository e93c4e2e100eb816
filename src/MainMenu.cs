/*
 * Main menu actions for buttons to call: showing the build version, toggling between menu and
 * credits panels, starting the game scene, quitting, setting the localisation language and opening
 * a web page.
 */
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public class MainMenu : MonoBehaviour {
    public static string form_url = "https://feedback.example/form";
    [SerializeField] private Button[] languageButtons;
    [SerializeField] private GameObject menuHolder;
    [SerializeField] private GameObject creditsHolder;
    [SerializeField] private TextMeshProUGUI versionText;

    /// <summary>
    /// Frees and shows the cursor so the menu buttons can be clicked.
    /// </summary>
    private void Awake() {
        versionText.text = Application.version;

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void ShowCredits() {
        creditsHolder.SetActive(true);
        menuHolder.SetActive(false);
    }

    public void HideCredits() {
        menuHolder.SetActive(true);
        creditsHolder.SetActive(false);
    }

    public void StartGame() {
        SceneManager.LoadScene(GameLoader.SCENE_NAME);
    }

    public void ExitGame() {
        Application.Quit();
    }

    /// <summary>
    /// The code comes from the button's event argument and sets the language globally for I2
    /// Localization.
    /// </summary>
    public void OnPickLanguage(string languageCode) {
        I2.Loc.LocalizationManager.CurrentLanguageCode = languageCode;
    }

    /// <summary>
    /// Opens the URL given by the caller, not the static form_url field.
    /// </summary>
    public void OpenForm(string formUrl) {
        Application.OpenURL(formUrl);
    }
}
