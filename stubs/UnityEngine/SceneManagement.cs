// Part of the Unity stand-in: SceneManager and Scene. Scenes are the host's builders, in the host's build list.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        string m_Name;
        int m_BuildIndex;
        bool m_Valid;

        internal Scene(string name, int buildIndex)
        {
            m_Name = name;
            m_BuildIndex = buildIndex;
            m_Valid = true;
        }

        public string name { get { return m_Name; } }
        public int buildIndex { get { return m_Valid ? m_BuildIndex : -1; } }
        public string path { get { return m_Valid ? "Assets/Scenes/" + m_Name + ".unity" : ""; } }
    }

    public class SceneManager
    {
        public static Scene GetActiveScene() { return EngineHost.s_ActiveScene; }

        // Only the active scene is loaded.
        public static Scene GetSceneAt(int index) { return EngineHost.s_ActiveScene; }

        // The scene of that name (or path) in the host's build list; an invalid scene, buildIndex -1, when it is absent.
        public static Scene GetSceneByName(string name)
        {
            int i = EngineHost.s_BuildList.IndexOf(EngineHost.SceneName(name));
            return i < 0 ? default(Scene) : new Scene(EngineHost.s_BuildList[i], i);
        }

        // Takes effect at the end of the current frame.
        public static void LoadScene(string sceneName) { EngineHost.RequestLoad(sceneName, -1); }
        public static void LoadScene(int sceneBuildIndex) { EngineHost.RequestLoad(null, sceneBuildIndex); }
    }
}
