// Part of the stand-in for the Unity engine, not the engine.

namespace UnityEngine.UI {
    public class Slider : MonoBehaviour {
        public float maxValue, value;
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public int buildIndex;
    }

    public static class SceneManager {
        private static Scene activeScene;

        public static Scene GetActiveScene() => activeScene;

        /// <summary>
        /// Clears everything at once; in Unity the load completes only a frame later.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) {
            GameObject.level.Clear();
            MonoBehaviour.invokes.Clear();
            activeScene.buildIndex = sceneBuildIndex;
        }
    }
}
