// Stand-in for the engine's Time: the clock the host advances one frame at a time.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaledNow, fixedNow, fixedAcc;
        internal static int frame;
        internal static bool inFixed;
        static float delta, unscaledDelta, scale = 1f;

        // In FixedUpdate deltaTime is the fixed step and time is the fixed clock.
        public static float deltaTime => inFixed ? fixedDeltaTime : delta;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float time => (float)(inFixed ? fixedNow : now);
        public static float unscaledTime => (float)unscaledNow;
        // Counts the host's frames (unscaled), not the wall clock, so runs repeat exactly.
        public static float realtimeSinceStartup => (float)unscaledNow;
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }

        internal static void BeginFrame(float unscaledDt)
        {
            frame++;
            unscaledDelta = unscaledDt;
            delta = unscaledDt * scale;
            now += delta;
            unscaledNow += unscaledDt;
        }

        internal static void Reset()
        {
            now = unscaledNow = fixedNow = fixedAcc = 0;
            frame = 0;
            inFixed = false;
            delta = unscaledDelta = 0f;
            scale = 1f;
        }
    }
}
