/*
 * Asset holding per-platform Unity Ads game ids and logging and test-mode switches; the
 * constructor fills both ids from the default constants, and test mode, warning and error logs
 * start enabled.
 */
using UnityEngine;

public class UnityAdsSettings : ScriptableObject
{
    public const string defaultIosGameId = "YOUR_IOS_GAME_ID";
    public const string defaultAndroidGameId = "YOUR_ANDROID_GAME_ID";


    public string iosGameId;
    public string androidGameId;

    public bool showInfoLogs;
    public bool showDebugLogs;
    public bool enableTestMode = true;
    public bool showWarningLogs = true;
    public bool showErrorLogs = true;

    public UnityAdsSettings()
    {
        iosGameId = defaultIosGameId;
        androidGameId = defaultAndroidGameId;
    }
}
