// Stand-in for LeanTween: moves a RectTransform's anchored position to a target over time with an ease.
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutBack }

public class LTDescr
{
    internal RectTransform rect;
    internal Vector2 from, to;
    internal float time, elapsed;
    internal LeanTweenType ease = LeanTweenType.linear;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    // Advances by dt; returns false once finished.
    internal bool Step(float dt)
    {
        elapsed += dt;
        float t = time <= 0 ? 1 : Mathf.Clamp01(elapsed / time);
        if (ease == LeanTweenType.easeOutBack)
        {
            const float s = 1.70158f;
            float u = t - 1;
            t = u * u * ((s + 1) * u + s) + 1;
        }
        // Only x and y of the target are applied, as anchoredPosition, so its z is dropped;
        // LeanTween itself tweens anchoredPosition3D.
        rect.anchoredPosition = from + (to - from) * t;
        return elapsed < time;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static Runner runner;

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        if (runner == null)
        {
            var go = new GameObject("~LeanTween");
            Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        var d = new LTDescr { rect = rectTrans, from = rectTrans.anchoredPosition, to = to, time = time };
        tweens.Add(d);
        return d;
    }

    // Hidden object driving every tween once a frame.
    class Runner : MonoBehaviour
    {
        void Update()
        {
            tweens.RemoveAll(d => d.rect == null || !d.Step(Time.deltaTime));
        }
    }
}
