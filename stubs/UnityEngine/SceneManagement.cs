// Stand-in for UnityEngine.SceneManagement (Unity engine): the one scene the player builds; its roots in scene order.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public GameObject[] GetRootGameObjects() => Simulator.Roots.FindAll(g => !g.m_Destroyed).ToArray();
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
    }
}
