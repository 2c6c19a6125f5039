/*
 * Starts the Unity Analytics SDK when the component starts; on application quit it sends an
 * end-of-session custom event carrying the seconds of real time since startup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class UnityAnalyticsIntegration : MonoBehaviour {

    // Use this for initialization
    void Start () {

        UnityAnalytics.StartSDK("YOUR_UNITY_ANALYTICS_PROJECT_ID");
    }

    void OnApplicationQuit()
    {
        var evt = new Dictionary<string,object>() {
                { "time", Time.realtimeSinceStartup }
        };
        UnityAnalytics.CustomEvent(Const.END_SESSION, evt);
    }
}
