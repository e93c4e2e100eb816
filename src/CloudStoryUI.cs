/*
 * Shows one title and content pair from two parallel serialized arrays, starting at a random index
 * in Awake and stepping forward cyclically each time NextStory is called.
 */
using System;
using TMPro;
using UnityEngine;

public class CloudStoryUI : MonoBehaviour {
    [SerializeField] private TextMeshProUGUI titleText;
    [SerializeField] private TextMeshProUGUI contentText;

    [SerializeField] private string[] titles;
    [SerializeField] private string[] contents;

    private int index;

    private void Awake() {
        index = UnityEngine.Random.Range(0, titles.Length);
        DisplayStory();
    }

    public void NextStory() {
        // Wraps to 0 after the last title. The same index reads contents, so contents needs at
        // least as many entries as titles.
        index = (index + 1) % titles.Length;
        DisplayStory();
    }

    private void DisplayStory() {
        titleText.text = $"— {titles[index]}";
        contentText.text = $"«{contents[index]}»";
    }
}
