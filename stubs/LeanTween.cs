// Stand-in for the LeanTween tweening library: a small tweener whose tweens advance every frame in
// game time, on a hidden object kept across scene loads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds three ease types, and of them only easeOutCubic bends the curve in Advance; the real
/// LeanTweenType offers many more.
/// </summary>
public enum LeanTweenType { notUsed, linear, easeOutCubic }

public class LTDescr
{
    internal GameObject target;
    internal float from, to, time, passed, delay;
    internal Vector3 moveFrom, moveTo;
    internal bool isMove, paused, moveStarted;
    private Action<float> onUpdate;
    private Action onComplete;
    private LeanTweenType ease = LeanTweenType.linear;

    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setPassed(float passed) { this.passed = passed; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr pause() { paused = true; return this; }
    public LTDescr resume() { paused = false; return this; }

    // Advances one frame; true once the tween has finished.
    internal bool Advance(float deltaTime)
    {
        if (delay > 0)
        {
            delay -= deltaTime;
            return false;
        }
        if (isMove && !moveStarted)
        {
            moveStarted = true;
            moveFrom = target.transform.position;
        }
        passed += deltaTime;
        float ratio = time <= 0 ? 1 : Mathf.Clamp01(passed / time);
        float eased = ease == LeanTweenType.easeOutCubic ? 1 - (1 - ratio) * (1 - ratio) * (1 - ratio) : ratio;
        if (isMove) target.transform.position = Vector3.Lerp(moveFrom, moveTo, eased);
        else onUpdate?.Invoke(from + (to - from) * eased);
        if (ratio < 1) return false;
        onComplete?.Invoke();
        return true;
    }
}

/// <summary>
/// Tweens can only be paused and resumed through their LTDescr; unlike LeanTween, this stub offers
/// no LeanTween.cancel and no lookup by id.
/// </summary>
public class LeanTween : MonoBehaviour
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static LeanTween runner;

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(new LTDescr { target = gameObject, from = from, to = to, time = time });
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr { target = gameObject, moveTo = to, time = time, isMove = true });
    }

    private static LTDescr Add(LTDescr tween)
    {
        if (runner == null)
        {
            runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
            DontDestroyOnLoad(runner.gameObject);
        }
        tweens.Add(tween);
        return tween;
    }

    private void Update()
    {
        foreach (var tween in tweens.ToList())
        {
            if (tween.target == null) tweens.Remove(tween);
            else if (!tween.paused && tween.Advance(Time.deltaTime)) tweens.Remove(tween);
        }
    }
}
