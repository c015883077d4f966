/*
 * Calls static methods of an Android Java class through the Unity bridge: it configures and starts
 * tracking in Start and makes the matching stop calls on quit. It also offers a static check of
 * the device maker.
 */
using UnityEngine;

public class AnalyticsInit : MonoBehaviour {

	private AndroidJavaClass m_AnalyticsConfig;
	private AndroidJavaObject m_ActivityObject;
	private AndroidJavaObject m_AppcontextObject;
	
	void Awake () {
	
	}
	// Use this for initialization
	void Start () {
		
		m_AnalyticsConfig = new AndroidJavaClass("com.valmera.tracker.MainActivity");
		m_AnalyticsConfig.CallStatic("configureAppMeasurement","Ride 'em Rigby");
		m_AnalyticsConfig.CallStatic("startActivity");
		m_AnalyticsConfig.CallStatic("comeScoreEnterForeGround");

	}
	void OnApplicationQuit () {
		// Start must have run first, since the class handle is only created there.
		m_AnalyticsConfig.CallStatic("stopActivity");
		m_AnalyticsConfig.CallStatic("comeScoreExitForeGround");
	}
	void Update () {
	
	}
	public static bool isKindle()
	{
		AndroidJavaClass buildClass;
		buildClass = new AndroidJavaClass("android.os.Build");
		string value =buildClass.GetStatic<string>("MANUFACTURER");
		// This is an exact, case-sensitive comparison against Build.MANUFACTURER.
		if(value.Equals("Amazon"))
		{
			return true;
		}
		return false;
	}
}
