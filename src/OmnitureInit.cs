/*
 * Sets up the Android ADMS_Measurement Java object when Start runs: report suite and tracking
 * server, offline tracking, a session timeout, and then persistent context data. Every step goes
 * through Unity's Java bridge, so it works only where these Java classes are available.
 */
using UnityEngine;

public class OmnitureInit : MonoBehaviour
{
    AndroidJavaClass ADMS_MeasurementClass;
    AndroidJavaClass ADMS_ConfigClass;

    AndroidJavaObject ADMS_Measurement;
    static string TRACKING_RSID = "YOUR_REPORT_SUITE_ID";
    static string TRACKING_SERVER = "stats.studio.example";
    static string APP_NAME = "Ride 'em Rigby";

    private void Start()
    {
        ADMS_MeasurementClass = new AndroidJavaClass("com.adobe.adms.measurement.ADMS_Measurement");

        ADMS_Measurement = new AndroidJavaObject("com.adobe.adms.measurement.ADMS_Measurement");

        // The string array converts to object[], so configureMeasurement receives the two values
        // as separate arguments.
        string[] parameters = { TRACKING_RSID, TRACKING_SERVER };
        Debug.Log("Omniture Measurement Initialized");

        ADMS_Measurement.Call("configureMeasurement", parameters);
        Debug.Log("Omniture RSID and Server Configured");

        ADMS_Measurement.Call("setOfflineTrackingEnabled", true);
        Debug.Log("Omniture Offline Tracking Enabled");

        ADMS_Measurement.Call("setLifecycleSessionTimeout", 1800);
        Debug.Log("Omniture Lifecycle Timeout Set");

        // The version read back here is logged and also stored in the context data below.
        string _sdkVersion = ADMS_Measurement.Call<string>("getVersion");
        Debug.Log("Omniture SDK version : " + _sdkVersion);

        // Sent as persistent context data so the app name and SDK version go with every hit. The
        // bridge hands on Java objects only, so the data goes in a java.util.HashMap.
        AndroidJavaObject myContextData = new AndroidJavaObject("java.util.HashMap");
        myContextData.Call<AndroidJavaObject>("put", "appName", APP_NAME);
        myContextData.Call<AndroidJavaObject>("put", "sdkVersion", _sdkVersion);

        ADMS_Measurement.Call("setPersistentContextData", myContextData);
        Debug.Log("Omniture ContextDataSet");
    }
}
