// Stand-in for Unity's Android Java bridge (UnityEngine.AndroidJavaClass/AndroidJavaObject; there is
// no Android device or JVM here). They exist so the game compiles: Application.platform is never
// Android here, so the game never builds them, and building one throws as it does off Android.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal AndroidJavaObject() { }

        internal static Exception NoBridge(string what)
        {
            return new InvalidOperationException("Android Java bridge (" + what + "): there is no Android device here");
        }

        public void Call(string methodName, params object[] args) { throw NoBridge(methodName); }
        public T Call<T>(string methodName, params object[] args) { throw NoBridge(methodName); }
        public T GetStatic<T>(string fieldName) { throw NoBridge(fieldName); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { throw NoBridge(className); }
    }
}
