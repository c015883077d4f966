// Stand-in for the UniWebView plug-in: Load prints the page and ends in OnLoadComplete, which
// reports a failure while the device is Offline; Show and Hide are printed. The player sends it a page's message by clicking its object with the message
// (such as "close"), which reaches OnReceivedMessage.
using UnityEngine;

public struct UniWebViewEdgeInsets
{
    public int top, left, bottom, right;
    public UniWebViewEdgeInsets(int top, int left, int bottom, int right) { this.top = top; this.left = left; this.bottom = bottom; this.right = right; }
}

public class UniWebViewMessage
{
    public string rawMessage { get; private set; }
    public string path { get; private set; }

    /// <summary>A message such as "uniwebview://close?x=1": its path is "close".</summary>
    public UniWebViewMessage(string rawMessage)
    {
        this.rawMessage = rawMessage;
        string rest = rawMessage.Contains("://") ? rawMessage.Substring(rawMessage.IndexOf("://") + 3) : rawMessage;
        int query = rest.IndexOf('?');
        path = query >= 0 ? rest.Substring(0, query) : rest;
    }
}

public class UniWebView : MonoBehaviour
{
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

    public event ReceivedMessageDelegate OnReceivedMessage;
    public event LoadCompleteDelegate OnLoadComplete;
    public event WebViewShouldCloseDelegate OnWebViewShouldClose;

    public string url;
    public UniWebViewEdgeInsets insets;
    public bool bouncesEnable;
    public bool backButtonEnable;

    public bool Shown { get; private set; }

    /// <summary>The device has no network: every load fails.</summary>
    public static bool Offline;

    public void Load()
    {
        Engine.Log("[webview] load " + url);
        if (OnLoadComplete != null) OnLoadComplete(this, !Offline, Offline ? "no network" : null);
    }

    public void Show() { Shown = true; Engine.Log("[webview] show " + url); }
    public void Hide() { Shown = false; Engine.Log("[webview] hide " + url); }

    /// <summary>The page's side: a message sent from the page, or "back" for the device's back
    /// button, which asks OnWebViewShouldClose.</summary>
    void OnClick(string message)
    {
        if (string.IsNullOrEmpty(message)) return;
        if (message == "back")
        {
            if (backButtonEnable && OnWebViewShouldClose != null && OnWebViewShouldClose(this)) Hide();
            return;
        }
        if (OnReceivedMessage != null) OnReceivedMessage(this, new UniWebViewMessage(message));
    }
}
