// Stand-in for the GameAnalytics service, not rebuilt: it sends the log lines nowhere.
namespace GameAnalyticsSDK.Events;

public static class GA_Debug {
    public static void HandleLog(string condition, string stackTrace, UnityEngine.LogType type) {}
}
