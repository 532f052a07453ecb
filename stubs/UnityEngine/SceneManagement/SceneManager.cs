// Stand-in for UnityEngine.SceneManagement: scenes are not files but what the start registered under a name
// (Engine.RegisterScene); a load destroys every root not kept with DontDestroyOnLoad at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestScene(sceneName); }
    }
}
