// Stand-in for the NGUI plug-in: panels, labels, sprites and buttons. A click is the OnClick message
// sent to the button's object; a button whose handler sits elsewhere forwards the click to the
// target and function set in the scene, as NGUI's button message does.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
    public float alpha = 1f;
    public float fillAmount = 1f;
    Material m_Material;

    public Material material { get { return m_Material ?? (m_Material = new Material()); } }
}

public class UIButton : MonoBehaviour
{
    /// <summary>The object whose function receives the click; none means the button's own object.</summary>
    public GameObject target;
    public string functionName;

    void OnClick(object argument)
    {
        if (string.IsNullOrEmpty(functionName)) return;
        (target != null ? target : gameObject).SendMessage(functionName, argument);
    }
}
