using UnityEngine;

/// <summary>
/// Attach to Button which will trigger open webview.
/// </summary>
public class webUIload : MonoBehaviour {

	private UniWebView webview;

	// Use this for initialization
	void Start () {
	  
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Loads only while no view is held. The reference is cleared by a "close" message, an
	/// accepted close request or a failed load.
	/// </summary>
	public void OpenURLtermsinWebview (string url) {
		
		if (webview == null) {
			
			// Reuses a UniWebView on the tagged object if there is one. Otherwise a new GameObject
			// is created to hold it.
			GameObject taggedGo = GameObject.FindGameObjectWithTag ("Webview");
			if (taggedGo != null) {
				webview = taggedGo.GetComponent<UniWebView>();
			}
			
			if (webview == null) {
				GameObject webGo = new GameObject("UniWebView");
				webGo.AddComponent<UniWebView>();
				webview = webGo.GetComponent<UniWebView>();
				
			}
			
			webview.insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
			webview.OnReceivedMessage += OnReceivedMessage;
			webview.OnLoadComplete += OnLoadComplete;     
			webview.OnWebViewShouldClose += OnWebViewShouldClose;                           
			
			webview.url = url;
			webview.bouncesEnable = true;
			
			webview.Load();
		}
	}
	private void OnReceivedMessage(UniWebView _webView, UniWebViewMessage message) {
		if (string.Equals(message.path, "close")) {
			
			_webView.Hide();
			CloseWebView(_webView);
		}
	}

	/// <summary>
	/// Drops the view and its handlers, so a later call can open a page again.
	/// </summary>
	private void CloseWebView(UniWebView _webView) {
		// A holder made by OpenURLtermsinWebview goes with its view; the tagged object stays.
		Destroy(_webView.gameObject.tag == "Webview" ? (Object)_webView : _webView.gameObject);
		
		_webView.OnReceivedMessage -= OnReceivedMessage;
		_webView.OnLoadComplete -= OnLoadComplete;
		_webView.OnWebViewShouldClose -= OnWebViewShouldClose;
		
		webview = null;
	}                           
	
	private bool OnWebViewShouldClose(UniWebView _webView) {
		
		
		// Only the view this component opened is allowed to close.
		if (_webView == webview) {
			webview = null;                             
			return true;
		}
		
		return false;
	}
	
	private void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
		
		if (success) {
			webView.Show();
			
		} else {
			// A failed load closes the view.
			CloseWebView(webView);
		}
	}
	
}
