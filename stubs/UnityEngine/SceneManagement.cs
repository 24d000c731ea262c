// Stand-in for Unity's UnityEngine.SceneManagement: the game imports the namespace but calls nothing in it.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name => "Main";
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
    }
}
