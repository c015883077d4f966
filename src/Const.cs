/*
 * Holds a hit-margin constant and four static link strings, all usable without creating an
 * instance.
 */
using UnityEngine;

public class Const : MonoBehaviour
{
    public const float HIT_MARGIN = 0.45f;
    public static string m_smoreCNurl = "https://play.google.com/store/apps/developer?id=Example+Studio";
    public static string m_srateGameurl = "market://details?id=com.example.rigby";
    public static string m_sprivacyurl = "http://www.studio.example/mobileapp/privacy.html";
    public static string m_stermsofUse = "http://www.studio.example/mobileapp/tos.html";
}
