// Stand-in for the Unity engine's scene management (SceneManager, Scene, AsyncOperation). Plain: a scene is a
// builder the host registered by name; loading destroys what is not kept and runs it.
namespace UnityEngine
{
    /// <summary>A load that switches scenes on the frame after allowSceneActivation becomes true.</summary>
    public class AsyncOperation
    {
        internal string sceneName;
        internal bool activationSeen;
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { sceneName = sceneName };
            Engine.pendingLoads.Add(op);
            return op;
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
