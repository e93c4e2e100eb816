/*
 * Exit confirmation panel that, while active, blocks player controls and frees the cursor,
 * restoring both when hidden. Cancel hides it and QuitGame exits.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using UnityStandardAssets.Characters.FirstPerson;

public class UIExitDialogue : MonoBehaviour {
    private void OnEnable() {
        ToggleEnable(true);
    }

    private void OnDisable() {
        ToggleEnable(false);
    }

    /// <summary>
    /// Does nothing during an active conversation, leaving control and cursor state to the
    /// dialogue.
    /// </summary>
    private void ToggleEnable(bool isOn) {
        if (DialogueManager.Instance != null && DialogueManager.Instance.isConversationActive) {
            return;
        }
        
        FirstPersonController.isBlockControls = isOn;
        Cursor.lockState = isOn ? CursorLockMode.None : CursorLockMode.Locked;
        Cursor.visible = isOn;
    }
    
    public void QuitGame() {
        Application.Quit();
    }

    public void Cancel() {
        gameObject.SetActive(false);
    }
}
