// Stand-in for Firebase Analytics (namespace Firebase.Analytics; the SDK is absent here): each call
// is logged with Debug.Log and nothing is sent.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";

        /// <summary>
        /// Only logs; the real SDK toggles collection.
        /// </summary>
        public static void SetAnalyticsCollectionEnabled(bool enabled) { Log("SetAnalyticsCollectionEnabled(" + enabled + ")"); }
        public static void SetUserProperty(string name, string property) { Log("SetUserProperty(" + name + ", " + property + ")"); }
        public static void SetUserId(string userId) { Log("SetUserId(" + userId + ")"); }

        static void Log(string call) { Debug.Log("Firebase Analytics (stand-in): " + call); }
    }
}
