// Stand-in for the NGUI 2.x UI library's tweens (UITweener, TweenScale, TweenPosition, TweenColor, TweenAlpha).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float duration = 1f;
    public float delay = 0f;
    public GameObject eventReceiver;
    public string callWhenFinished;
    public float tweenFactor;

    bool begun;
    float delayLeft;
    float direction = 1f;

    // Runs only once Begin has set it going (a tweener fetched with GetComponent alone stays still).
    void Update()
    {
        if (!begun)
            return;
        float dt = Time.deltaTime;
        if (delayLeft > 0f)
        {
            delayLeft -= dt;
            return;
        }
        float delta = duration > 0f ? dt / duration : 1f;
        if (style == Style.Once)
        {
            tweenFactor += delta;
            if (tweenFactor < 1f)
            {
                Sample(tweenFactor);
                return;
            }
            tweenFactor = 1f;
            Sample(1f);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            // A callback that began this tween again keeps it running.
            if (tweenFactor >= 1f)
                enabled = false;
        }
        else if (style == Style.Loop)
        {
            tweenFactor += delta;
            if (tweenFactor > 1f)
                tweenFactor -= (float)System.Math.Floor(tweenFactor);
            Sample(tweenFactor);
        }
        else
        {
            tweenFactor += delta * direction;
            if (tweenFactor > 1f)
            {
                tweenFactor = 2f - tweenFactor;
                direction = -1f;
            }
            else if (tweenFactor < 0f)
            {
                tweenFactor = -tweenFactor;
                direction = 1f;
            }
            Sample(Mathf.Clamp01(tweenFactor));
        }
    }

    void Sample(float factor)
    {
        OnUpdate(Ease(method, factor));
    }

    static float Ease(Method m, float f)
    {
        switch (m)
        {
            case Method.EaseIn:
                return 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f));
            case Method.EaseOut:
                return Mathf.Sin(0.5f * Mathf.PI * f);
            case Method.EaseInOut:
                return f - Mathf.Sin(f * 2f * Mathf.PI) / (2f * Mathf.PI);
            case Method.BounceIn:
                return Bounce(f);
            case Method.BounceOut:
                return 1f - Bounce(1f - f);
            default:
                return f;
        }
    }

    // The usual piecewise-parabola bounce, 0 -> 1.
    static float Bounce(float f)
    {
        if (f < 1f / 2.75f)
            return 7.5625f * f * f;
        if (f < 2f / 2.75f)
        {
            f -= 1.5f / 2.75f;
            return 7.5625f * f * f + 0.75f;
        }
        if (f < 2.5f / 2.75f)
        {
            f -= 2.25f / 2.75f;
            return 7.5625f * f * f + 0.9375f;
        }
        f -= 2.625f / 2.75f;
        return 7.5625f * f * f + 0.984375f;
    }

    protected abstract void OnUpdate(float factor);

    // Gets or adds the tweener on go and restarts it: factor 0, style Once, the given duration, no receiver
    // (callers set eventReceiver/callWhenFinished right after), enabled. It runs from the next frame on; a
    // duration of 0 or less finishes on that next Update.
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        comp.duration = duration;
        comp.tweenFactor = 0f;
        comp.style = Style.Once;
        comp.direction = 1f;
        comp.delayLeft = comp.delay;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.begun = true;
        comp.enabled = true;
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        // Unlike NGUI, whose Begin helpers set the end value at once and disable the tween when
        // the duration is 0 or less, this helper and the ones below leave that to the next Update,
        // which then also sends callWhenFinished.
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        return comp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float f)
    {
        Color c = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f, from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
        foreach (UIWidget w in GetComponents<UIWidget>())
            w.color = c;
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        UIWidget[] widgets = go.GetComponents<UIWidget>();
        comp.from = widgets.Length > 0 ? widgets[0].color : Color.white;
        comp.to = color;
        return comp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        foreach (UIWidget w in GetComponents<UIWidget>())
            w.alpha = from + (to - from) * factor;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        UIWidget[] widgets = go.GetComponents<UIWidget>();
        comp.from = widgets.Length > 0 ? widgets[0].alpha : 1f;
        comp.to = alpha;
        return comp;
    }
}
