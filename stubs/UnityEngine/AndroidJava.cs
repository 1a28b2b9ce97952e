// Stand-in for Unity's Android bridge on the phone: just enough to ask the package manager for a game and launch it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only the current activity, its package manager, launch intents and startActivity are
    /// answered, and starting an intent just logs its package; any other class or member throws,
    /// where Unity would call into Java.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        // Host: packages installed on the stand-in phone besides the running game itself.
        public static HashSet<string> installedPackages = new HashSet<string>();

        readonly string kind, package;

        internal AndroidJavaObject(string kind, string package = null)
        {
            this.kind = kind;
            this.package = package;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (kind == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return Make<T>("activity", null);
            throw Unknown(fieldName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (kind == "activity" && methodName == "getPackageManager")
                return Make<T>("packageManager", null);
            if (kind == "packageManager" && methodName == "getLaunchIntentForPackage" && args.Length == 1 && args[0] is string id)
            {
                // As on Android, a package that is not installed has no launch intent.
                return id != Application.bundleIdentifier && !installedPackages.Contains(id) ? default : Make<T>("intent", id);
            }
            throw Unknown(methodName);
        }

        public void Call(string methodName, params object[] args)
        {
            if (kind == "activity" && methodName == "startActivity" && args.Length == 1 && args[0] is AndroidJavaObject intent && intent.kind == "intent")
                Debug.Log("Launching " + intent.package);
            else
                throw Unknown(methodName);
        }

        /// <summary>
        /// Frees nothing here; Unity's Dispose releases the Java reference.
        /// </summary>
        public void Dispose() { }

        static T Make<T>(string newKind, string newPackage)
        {
            if (new AndroidJavaObject(newKind, newPackage) is T made) return made;
            throw new Exception("AndroidJavaObject stand-in: cannot return " + typeof(T).Name);
        }

        Exception Unknown(string member) => new Exception("AndroidJavaObject stand-in: " + kind + " has no " + member);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
            if (className != "com.unity3d.player.UnityPlayer")
                throw new Exception("AndroidJavaClass stand-in: unknown class " + className);
        }
    }
}
