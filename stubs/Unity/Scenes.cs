// Stand-in for Unity: scene loading and the parent constraint. Not Unity's code.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace UnityEngine.Animations
{
    /// <summary>While active, moves its object to the source at the end of each frame.</summary>
    public class ParentConstraint : Component
    {
        public bool constraintActive;
        public Transform source;
    }
}
