// Stand-in for the Unity engine's scene management (UnityEngine.SceneManagement): scenes are known
// by build index only. Loading one destroys the objects of the one before, except those kept with
// DontDestroyOnLoad; the scene's own contents are the host's to build.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static int activeScene;

        public static Scene GetActiveScene() => new Scene { buildIndex = activeScene };

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            foreach (GameObject g in Engine.objects.Where(g => g.transform.parent == null && !g.keepOnLoad && !g.dormant).ToList())
                Object.Destroy(g);
            activeScene = sceneBuildIndex;
            Debug.Log("Scene " + sceneBuildIndex + " loaded");
            return new AsyncOperation();
        }
    }
}
