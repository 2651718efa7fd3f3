// Stand-ins for the analytics services (Firebase.Analytics, Facebook.Unity) and the phone's
// vibration (MoreMountains.NiceVibrations), which are not rebuilt here: each writes what it is
// given to the log.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) => Debug.Log("Analytics event " + name);
    }
}

namespace Facebook.Unity
{
    public static class FB
    {
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) =>
            Debug.Log("App event " + logEvent + " " + valueToSum + (parameters == null ? "" : string.Join(" ", parameters)));
    }
}

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { LightImpact, MediumImpact }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type, bool defaultToRegularVibrate = false) => Debug.Log("Haptic " + type);
    }
}
