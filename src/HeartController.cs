/*
 * Shows a fill-style mood meter whose level also drives the heartbeat animation's intensity.
 * AnimateBy tweens the level through OnApplyValue. When highlighted, it first moves the heart to a
 * centre holder with blur and mood text shown. After the level change it returns the heart to its
 * default holder. While highlighted, player controls are blocked and the heartbeat gets an extra
 * +1 intensity.
 */
using System;
using System.Collections;
using LeTai.Asset.TranslucentImage;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public class HeartController : MonoBehaviour {
    [SerializeField] private Image fillerImage;
    [SerializeField] private Color fullColor;
    [SerializeField] private Color emptyColor;
    [SerializeField] private HeartBeatAnimator heartBeatAnimator;
    [SerializeField] private RectTransform defaultHolder;
    [SerializeField] private RectTransform centerHolder;
    [SerializeField] private TranslucentImage blurImage;
    [SerializeField] private TextMeshProUGUI moodText;

    /// <summary>
    /// Kept in 0..1 by OnApplyValue. Init sets it and the fill without clamping or recolouring.
    /// </summary>
    private float currentValue;
    private bool isSuperBeat;
    private bool isHighlight;

    private LTDescr highlightId;

    public void Init(float startingValue) {
        currentValue = startingValue;
        fillerImage.fillAmount = currentValue;
    }

    /// <summary>
    /// Passes value + 0.5 as heartbeat intensity, plus 1 while highlighted. For example, 0.6 gives
    /// 1.1 normally and 2.1 when centred.
    /// </summary>
    private void OnApplyValue(float newValue) {
        currentValue = Mathf.Clamp(newValue, 0.0f, 1.0f);
        fillerImage.fillAmount = currentValue;
        fillerImage.color = Color.Lerp(emptyColor, fullColor, currentValue);
        heartBeatAnimator.SetIntensity(currentValue + 0.5f + (isSuperBeat ? 1.0f : 0.0f));
    }

    private void ToggleSuperBeat(bool isSuperBeat) {
        this.isSuperBeat = isSuperBeat;
        OnApplyValue(currentValue);
    }

    /// <summary>
    /// The tween runs 3 s per unit of change, clamped target. For example, delta -0.2 from 0.1
    /// tweens 0.1 to 0 over 0.6 s. With highlight, the down sound plays at once, but the up sound
    /// and the level tween wait until the heart reaches the centre.
    /// </summary>
    public void AnimateBy(float deltaValue, bool highlight) {
        if (highlight) {
            if (deltaValue <= 0.0f) {
                UIManager.Instance.PlaySound(ESoundType.HeartDown);
            }
            
            ToggleHighlight(true,
                () => {
                    if (deltaValue > 0.0f) {
                        UIManager.Instance.PlaySound(ESoundType.HeartUp);
                    }

                    LeanTween.value(gameObject, OnApplyValue, currentValue, Mathf.Clamp(currentValue + deltaValue, 0.0f, 1.0f), Mathf.Abs(deltaValue) * 3.0f)
                        .setEase(LeanTweenType.linear)
                        .setOnComplete(() => { ToggleHighlight(false, null); });
                });
            
        } else {
            LeanTween.value(gameObject, OnApplyValue, currentValue, Mathf.Clamp(currentValue + deltaValue, 0.0f, 1.0f), Mathf.Abs(deltaValue) * 3.0f)
                .setEase(LeanTweenType.linear);
        }
    }

    public void ToggleHighlight(bool isHighlight, Action callback) {
        StartCoroutine(ToggleHighlightCoroutine(isHighlight, callback));
    }

    /// <summary>
    /// Hiding waits 1 s so the final level stays visible at the centre. Showing starts immediately.
    /// </summary>
    private IEnumerator ToggleHighlightCoroutine(bool isHighlight, Action callback) {
        if (!isHighlight) {
            yield return new WaitForSeconds(1.0f);
        }
        ToggleSuperBeat(isHighlight);
        this.isHighlight = isHighlight;
        FirstPersonController.isBlockControls = isHighlight;
        // Reparents while keeping world position, then the move tween slides it to the holder's
        // position over 1 s. The callback runs when that move finishes.
        transform.SetParent(isHighlight ? centerHolder.transform : defaultHolder.transform, true);
        blurImage.enabled = isHighlight;
        moodText.enabled = isHighlight;
        highlightId = LeanTween.move(gameObject, isHighlight ? centerHolder.position : defaultHolder.position, 1.0f)
            .setEase(LeanTweenType.easeOutCubic)
            ?.setOnComplete(callback);
    }

    private void Update() {
        
    }
}
