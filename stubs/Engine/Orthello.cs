// Stand-in for the Orthello 2D plug-in: sprites hold their settings; an animating sprite plays a
// named frameset, and a frameset played once ends after FramesetSeconds scaled by speed, then calls
// onAnimationFinish.
using UnityEngine;

public class OTObject : MonoBehaviour
{
    public int depth;
    public Vector2 size = new Vector2(100, 100);

    public Vector2 _size { get { return size; } set { size = value; } }
}

public class OTSprite : OTObject
{
    public Texture image;
}

public class OTFilledSprite : OTSprite
{
    public Vector2 scrollSpeed;
}

public class OTSpriteSheet : MonoBehaviour
{
    public Vector2 _framesXY = new Vector2(1, 1);
}

public class OTAnimatingSprite : OTSprite
{
    public const float FramesetSeconds = 0.5f;
    public delegate void AnimationDelegate(OTObject owner);

    public string animationFrameset = "";
    public bool looping = true;
    public float speed = 1f;
    public AnimationDelegate onAnimationFinish;
    bool m_Playing;
    bool m_Once;
    float m_Elapsed;

    public bool _looping { get { return looping; } set { looping = value; } }
    public bool isPlaying { get { return m_Playing; } }

    public void Play() { m_Playing = true; m_Elapsed = 0f; m_Once = !looping; }
    public void Play(string frameset) { animationFrameset = frameset; Play(); }
    public void PlayOnce(string frameset) { Play(frameset); m_Once = true; }
    public void Pauze() { m_Playing = false; }
    public void Resume() { m_Playing = true; }
    public void Stop() { m_Playing = false; m_Elapsed = 0f; }

    void Update()
    {
        // Looping framesets never finish here, and frames are never stepped; only the elapsed time
        // of a play-once run is tracked.
        if (!m_Playing || !m_Once) return;
        m_Elapsed += Time.deltaTime * speed;
        if (m_Elapsed < FramesetSeconds) return;
        m_Playing = false;
        m_Once = false;
        if (onAnimationFinish != null) onAnimationFinish(this);
    }
}
