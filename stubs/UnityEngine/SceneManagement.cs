// Stand-in for Unity's UnityEngine.SceneManagement: the game imports the namespace but calls nothing in it.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
