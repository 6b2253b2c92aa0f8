// Part of the Unity stand-in: Time. The host runs frames of a fixed step scaled by timeScale.
namespace UnityEngine
{
    public sealed class Time
    {
        internal static double s_Time;
        internal static double s_LevelLoadTime;
        internal static float s_DeltaTime;
        internal static bool s_InFixedUpdate;
        static float s_TimeScale = 1f;
        static float s_FixedDeltaTime = 0.02f;

        /// <summary>
        /// time ignores s_InFixedUpdate, while Unity's Time.time gives the fixed time inside
        /// FixedUpdate.
        /// </summary>
        public static float time { get { return (float)s_Time; } }
        public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoadTime); } }
        public static float deltaTime { get { return s_InFixedUpdate ? s_FixedDeltaTime : s_DeltaTime; } }
        public static int frameCount { get; internal set; }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void Reset()
        {
            s_Time = s_LevelLoadTime = 0;
            s_DeltaTime = 0f;
            s_InFixedUpdate = false;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
