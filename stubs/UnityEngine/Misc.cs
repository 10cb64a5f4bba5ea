// Stand-ins for smaller engine and platform parts: text assets, immediate-mode GUI (draws nothing),
// the clipboard (in memory), gizmos, the splash screen, URL escaping, the ad service (loads at once,
// a shown ad counts as watched) and the Android bridge (answers calls locally; nothing is sent).
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text ?? ""; }
        public string text { get; }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = new Color(0, 0, 0, 1);
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    // Nothing is shown, so no button is ever pressed.
    public static class GUI
    {
        public static bool Button(Rect position, string text) => false;
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class WWW
    {
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    public delegate void AndroidJavaRunnable();

    // A Java object on a device that is not there: remembers what it was given and answers the
    // calls the game makes with local values.
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public FieldType GetStatic<FieldType>(string fieldName) =>
            As<FieldType>(fieldName == "currentActivity" ? new AndroidJavaObject("android.app.Activity") : null);

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "getContentResolver": return As<ReturnType>(new AndroidJavaObject("android.content.ContentResolver"));
                case "getSystemService": return As<ReturnType>(new AndroidJavaObject("android.content." + args[0]));
                case "setAction": case "setType": case "putExtra":   // an Intent's builders return the Intent
                    values[args.Length > 1 ? (string)args[0] : methodName] = args[args.Length - 1];
                    return As<ReturnType>(this);
            }
            return As<ReturnType>(null);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "getString": return As<ReturnType>(args.Length > 1 && (string)args[1] == "android_id" ? DeviceId() : null);
                case "newPlainText":
                    var clip = new AndroidJavaObject("android.content.ClipData");
                    clip.values["text"] = args[1];
                    return As<ReturnType>(clip);
            }
            return As<ReturnType>(null);
        }

        public void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "runOnUiThread": ((AndroidJavaRunnable)args[0])(); break;
                case "setPrimaryClip": GUIUtility.systemCopyBuffer = ((AndroidJavaObject)args[0]).values["text"]?.ToString() ?? ""; break;
                case "startActivity":
                    var intent = (AndroidJavaObject)args[0];
                    intent.values.TryGetValue("android.intent.extra.TEXT", out object text);
                    Debug.Log("Android " + methodName + " " + intent.className + ": " + text);
                    break;
            }
        }

        public void Dispose() { }

        static T As<T>(object o) => o is T t ? t : default;

        // Like a device's 64-bit id, in hex: fixed for this machine and user.
        static string DeviceId()
        {
            ulong h = 14695981039346656037;
            foreach (byte b in Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))
                h = (h ^ b) * 1099511628211;
            return h.ToString("x16");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.Rendering
{
    public static class SplashScreen
    {
        public static bool isFinished => true;
    }
}

namespace UnityEngine.Networking
{
    // The game imports this namespace and uses nothing from it.
    internal static class Placeholder { }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady() => true;
        public static bool IsReady(string placementId) => true;
        public static void Show() => Show(null, null);
        public static void Show(string placementId, ShowOptions showOptions) => showOptions?.resultCallback?.Invoke(ShowResult.Finished);
    }
}
