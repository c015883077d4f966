// Stand-in for the CameraFade community script: a full-screen overlay of one colour drawn with GUI,
// fading in (from the colour to clear) or out (from clear to the colour) over the given seconds of
// game time, after an optional delay, then calling onFinish. A new fade replaces the running one.
using System;
using UnityEngine;

public class CameraFade : MonoBehaviour
{
    static CameraFade s_Instance;
    static Texture2D s_Texture;

    Color m_Color;
    bool m_FadeIn;
    float m_Duration, m_Delay, m_Elapsed;
    Action m_OnFinish;
    bool m_Running;

    /// <summary>The overlay's current alpha.</summary>
    public static float Alpha { get; private set; }

    public static void StartAlphaFade(Color color, bool isFadeIn, float fadeDuration) { StartAlphaFade(color, isFadeIn, fadeDuration, 0f, null); }
    public static void StartAlphaFade(Color color, bool isFadeIn, float fadeDuration, float fadeDelay) { StartAlphaFade(color, isFadeIn, fadeDuration, fadeDelay, null); }

    public static void StartAlphaFade(Color color, bool isFadeIn, float fadeDuration, float fadeDelay, Action onFinish)
    {
        if (!s_Instance) s_Instance = new GameObject("CameraFade").AddComponent<CameraFade>();
        CameraFade f = s_Instance;
        f.m_Color = color;
        f.m_FadeIn = isFadeIn;
        f.m_Duration = fadeDuration;
        f.m_Delay = fadeDelay;
        f.m_Elapsed = 0f;
        f.m_OnFinish = onFinish;
        f.m_Running = true;
        Alpha = isFadeIn ? 1f : 0f;
    }

    void Update()
    {
        if (!m_Running) return;
        m_Elapsed += Time.deltaTime;
        float t = m_Duration > 0f ? Mathf.Clamp01((m_Elapsed - m_Delay) / m_Duration) : 1f;
        Alpha = m_FadeIn ? 1f - t : t;
        if (t < 1f) return;
        m_Running = false;
        Action onFinish = m_OnFinish;
        m_OnFinish = null;
        if (onFinish != null) onFinish();
    }

    void OnGUI()
    {
        if (Alpha <= 0f) return;
        if (s_Texture == null) s_Texture = new Texture2D(1, 1) { name = "CameraFade" };
        GUI.color = new Color(m_Color.r, m_Color.g, m_Color.b, Alpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), s_Texture);
        GUI.color = Color.white;
    }
}
