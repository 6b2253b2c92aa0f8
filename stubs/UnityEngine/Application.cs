// Part of the Unity stand-in: Application. The host sets the version and sees the URLs opened and the quit.
namespace UnityEngine
{
    public sealed class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get { return EngineHost.Version; } }

        public static void OpenURL(string url)
        {
            EngineHost.OpenedUrls.Add(url);
        }

        // Sends OnApplicationQuit to the scene's components and records the quit; the process goes on.
        public static void Quit()
        {
            EngineHost.QuitCalled = true;
            EngineHost.Broadcast("OnApplicationQuit");
        }
    }
}
