// Part of the Unity stand-in: the screen and quality settings of a device that isn't there.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }

        // The baseline density Android calls medium.
        public static float dpi { get { return 160f; } }
    }

    public static class QualitySettings
    {
        public static int GetQualityLevel() { return EngineHost.QualityLevel; }
    }
}
