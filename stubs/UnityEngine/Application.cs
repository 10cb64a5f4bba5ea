// Stand-in for the engine's Application, Screen and Debug: facts about the device, and a log on
// standard output.
using System;
using System.Globalization;

namespace UnityEngine
{
    public enum SystemLanguage { English = 10, Japanese = 22 }

    public static class Application
    {
        // Japanese when the machine's culture is Japanese, otherwise English.
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;
        public static string dataPath => Host.DataPath;
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    // A fixed portrait screen.
    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message == null ? "Null" : message.ToString());
        public static void LogWarning(object message) => Log("Warning: " + (message ?? "Null"));
        public static void LogError(object message) => Log("Error: " + (message ?? "Null"));
        internal static void LogException(Exception e) => Log("Exception: " + e);
        // Lines are drawn only in the engine's editor; nothing is drawn here.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
