// Stand-in for UnityEngine.SceneManagement (Unity engine): the one scene the player builds; its roots in scene order.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name => "Main";
        public int buildIndex => 0;
        public bool isLoaded => true;
        public bool IsValid() => true;
        public int rootCount => Simulator.Roots.Count;
        public GameObject[] GetRootGameObjects() => Simulator.Roots.FindAll(g => !g.m_Destroyed).ToArray();
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
        public static int sceneCount => 1;
    }
}
