/*
 * Drives looping UI tweens on this object's RectTransform and Image, scaled by a shared heartbeat
 * intensity. The outer component passes Awake, OnEnable, OnDisable and SetIntensity calls to every
 * MoveConfig. It also scales the heart holders directly. Each MoveConfig tweens one float, such as
 * position, scale, rotation or alpha, back and forth between a start value and start plus amount.
 * Each finished leg schedules the next, so only one tween per config is alive at a time. Intensity
 * changes are read only when the next leg is built.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HeartBeatAnimator : MonoBehaviour {
    [Header("Config")]
    [SerializeField] private MoveConfig[] moveConfigs;
    [SerializeField] private Transform[] heartHolders;

    /// <summary>
    /// Each config gets this object's RectTransform and Image. The Image may be null, but then an
    /// Alpha config cannot read or write its colour.
    /// </summary>
    private void Awake() {
        foreach (MoveConfig config in moveConfigs) {
            config.Activate(GetComponent<RectTransform>(), GetComponent<Image>());
        }
    }

    private void OnEnable() {
        foreach (MoveConfig config in moveConfigs) {
            config.OnEnable();
        }
    }

    private void OnDisable() {
        foreach (MoveConfig config in moveConfigs) {
            config.OnDisable();
        }
    }

    /// <summary>
    /// Intensity 1 leaves the holders at scale 1. For example, intensity 2.1 gives (2.1 + 1) / 2 =
    /// 1.55. Configs store the value and apply it from their next leg.
    /// </summary>
    public void SetIntensity(float intensity) {
        foreach (MoveConfig config in moveConfigs) {
            config.SetIntensity(intensity);
        }

        foreach (Transform t in heartHolders) {
            t.localScale = new Vector3((intensity + 1) / 2, (intensity + 1) / 2, 1);
        }
    }

    [Serializable]
    public class MoveConfig {
        public enum EMoveType {
            Vertical,
            Horizontal,
            Scale,
            Rotation,
            Alpha
        }

        public EMoveType moveType;
        [Range(-1.0f, 1.0f)] public float periodOffset; // первоначальное смещение в пределе одного периода
        public float amount;
        public float timePeriod = 1f;
        public float delayBetweenMoves;
        public bool loop = true;
        public LeanTweenType easeType = LeanTweenType.linear;

        private float intensity = 1.0f;

        private bool isMovingUp;
        private RectTransform rectTransform;
        private Image image;
        private float startValue;
        private LTDescr currentTween;
        private Vector3 eulerAngles;
        private Color startColor;

        /// <summary>
        /// Captures the starting value, rotation and colour that later legs return to, then starts
        /// the first half-period leg. This first leg uses the raw amount and timePeriod / 2 and
        /// ignores intensity. setPassed skips part of that leg. For example, periodOffset -0.5 and
        /// timePeriod 1 start a downward leg from start + amount to start, lasting 0.5 s, already
        /// 0.25 s in.
        /// </summary>
        public void Activate(RectTransform rectTransform, Image image) {
            this.image = image;
            this.rectTransform = rectTransform;
            eulerAngles = rectTransform.eulerAngles;
            startValue = ConfigValue;
            if (image != null) {
                startColor = image.color;
            }

            // Records the direction of the leg now running. OnComplete flips it before building
            // the next leg.
            isMovingUp = periodOffset >= 0;
            if (isMovingUp) {
                currentTween = LeanTween.value(rectTransform.gameObject, startValue, startValue + amount, timePeriod / 2f)
                    .setOnUpdate(OnUpdate)
                    .setOnComplete(OnComplete)
                    .setEase(easeType)
                    .setPassed(Mathf.Abs(periodOffset) * (timePeriod / 2f));
            } else {
                currentTween = LeanTween.value(rectTransform.gameObject, startValue + amount, startValue, timePeriod / 2f)
                    .setOnUpdate(OnUpdate)
                    .setOnComplete(OnComplete)
                    .setEase(easeType)
                    .setPassed(Mathf.Abs(periodOffset) * (timePeriod / 2f));
            }
        }

        private void OnUpdate(float newValue) {
            ConfigValue = newValue;
        }

        /// <summary>
        /// Alternates up and down legs forever unless loop is false. The amplitude is amount *
        /// intensity and each leg lasts timePeriod / (2 * intensity). For example, timePeriod 1 and
        /// intensity 2 give 0.25 s legs reaching start + 2 * amount. Only upward legs wait
        /// delayBetweenMoves before starting.
        /// </summary>
        private void OnComplete() {
            if (!loop) {
                currentTween = null;
                return;
            }

            isMovingUp = !isMovingUp;

            if (isMovingUp) {
                currentTween = LeanTween.value(rectTransform.gameObject, startValue, startValue + amount * intensity, timePeriod / (2 * intensity))
                    .setOnUpdate(OnUpdate)
                    .setOnComplete(OnComplete)
                    .setEase(easeType)
                    .setDelay(delayBetweenMoves);
            } else {
                currentTween = LeanTween.value(rectTransform.gameObject, startValue + amount * intensity, startValue, timePeriod / (2 * intensity))
                    .setOnUpdate(OnUpdate)
                    .setOnComplete(OnComplete)
                    .setEase(easeType);
            }
        }

        /// <summary>
        /// Maps moveType onto one float. Rotation is the fallback for every value not matched above
        /// it. Scale reads only x.
        /// </summary>
        private float ConfigValue {
            get {
                if (moveType == EMoveType.Horizontal) {
                    return rectTransform.anchoredPosition.x;
                }

                if (moveType == EMoveType.Vertical) {
                    return rectTransform.anchoredPosition.y;
                }

                if (moveType == EMoveType.Scale) {
                    return rectTransform.localScale.x;
                }

                if (moveType == EMoveType.Alpha) {
                    return image.color.a;
                }

                // Reads the world rotation's z angle.
                return rectTransform.rotation.eulerAngles.z;
            }
            set {
                if (moveType == EMoveType.Horizontal) {
                    rectTransform.anchoredPosition = new Vector2(value, rectTransform.anchoredPosition.y);
                } else if (moveType == EMoveType.Vertical) {
                    rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, value);
                } else if (moveType == EMoveType.Scale) {
                    rectTransform.localScale = new Vector2(value, value);
                } else if (moveType == EMoveType.Alpha) {
                    // Keeps the RGB captured in Activate and replaces only alpha.
                    image.color = new Color(startColor.r, startColor.g, startColor.b, value);
                } else {
                    // Keeps the x and y angles captured in Activate so only z is animated.
                    rectTransform.eulerAngles = new Vector3(eulerAngles.x, eulerAngles.y, value);
                }
            }
        }

        public void OnEnable() {
            // currentTween is replaced on every leg and cleared after the last one, so pause and
            // resume hit the running one or none.
            currentTween?.resume();
        }

        /// <summary>
        /// Pausing rather than cancelling lets OnEnable continue the same leg mid-way.
        /// </summary>
        public void OnDisable() {
            currentTween?.pause();
        }

        public void SetIntensity(float intensity) {
            this.intensity = intensity;
        }
    }
}
