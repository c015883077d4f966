// Stand-in for the engine's drawing: renderers and materials hold their settings only, cameras
// convert between world and viewport and decide what is in view (OnBecameInvisible), and GUI
// calls are recorded for the last frame so that the player can print them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public int renderQueue = 2000;
        readonly Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

        public Material() { m_Name = "Default-Material"; }
        public Material(Material source)
        {
            m_Name = source.m_Name;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            renderQueue = source.renderQueue;
            foreach (KeyValuePair<string, Vector2> kv in source.m_Scales) m_Scales[kv.Key] = kv.Value;
        }

        public void SetTextureScale(string propertyName, Vector2 scale) { m_Scales[propertyName] = scale; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_Material;
        [System.NonSerialized] bool m_WasVisible;

        /// <summary>The renderer's own copy of its material.</summary>
        public Material material
        {
            // The first read creates a new default material, and a material that is assigned is
            // stored as given, so two renderers given one material share it. Unity instead hands
            // back an instance copied from a shared material on first access.
            get { return m_Material ?? (m_Material = new Material()); }
            set { m_Material = value; }
        }

        internal static void UpdateVisibility()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            foreach (Component c in Engine.FindComponents(typeof(Renderer)))
            {
                Renderer r = (Renderer)c;
                // Only Camera.main is checked, and the bounds are the transform's position and
                // lossy scale. Unity tests the renderer's bounds against every camera and also
                // sends OnBecameVisible, which this stub never sends.
                bool visible = r.enabled && cam.InView(r.transform.position, r.transform.lossyScale);
                if (r.m_WasVisible && !visible) Engine.SendMessage(r.gameObject, "OnBecameInvisible", null);
                r.m_WasVisible = visible;
            }
        }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>An orthographic camera: it sees orthographicSize above and below its position, and
    /// as much times the screen's aspect to either side.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 360f;
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.FindComponents(typeof(Camera)))
                    if (((Camera)c).enabled && c.gameObject.tag == "MainCamera") return (Camera)c;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Component c in Engine.FindComponents(typeof(Camera)))
                    if (((Camera)c).enabled) list.Add((Camera)c);
                return list.ToArray();
            }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            // These conversions treat the camera as orthographic and ignore its rotation and
            // fieldOfView. Unity applies the camera's full projection.
            return new Vector3((p.x - c.x + HalfWidth) / (2 * HalfWidth), (p.y - c.y + orthographicSize) / (2 * orthographicSize), p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x - HalfWidth + v.x * 2 * HalfWidth, c.y - orthographicSize + v.y * 2 * orthographicSize, c.z + v.z);
        }

        internal bool InView(Vector3 p, Vector3 size)
        {
            Vector3 c = transform.position;
            float hw = Mathf.Abs(size.x) / 2, hh = Mathf.Abs(size.y) / 2;
            return p.x + hw > c.x - HalfWidth && p.x - hw < c.x + HalfWidth && p.y + hh > c.y - orthographicSize && p.y - hh < c.y + orthographicSize;
        }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>Records what is drawn; the player prints the last frame's drawing.</summary>
    public static class GUI
    {
        public static Color color = Color.white;

        public static void DrawTexture(Rect position, Texture image)
        {
            Engine.Gui.Add("texture " + (image != null ? image.name : "(none)") + " at " + position + (color.a < 1f ? " alpha " + color.a.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : ""));
        }

        public static void Label(Rect position, string text) { Engine.Gui.Add("label \"" + text + "\" at " + position); }
        /// <summary>
        /// The style is ignored, and the label is recorded like an unstyled one. Unity draws it
        /// with the style's font size, alignment and colour.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
    }
}
