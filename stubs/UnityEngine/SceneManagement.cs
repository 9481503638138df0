// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): in place of scene files the host
// registers a builder for each build index, and loading a scene runs it anew.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }

        public GameObject[] GetRootGameObjects() => Engine.Roots();
    }

    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> _builders = new Dictionary<int, Action>();
        private static Scene _activeScene;

        public static void Register(int buildIndex, Action build) => _builders[buildIndex] = build;

        public static Scene GetActiveScene() => _activeScene;

        public static void LoadScene(int sceneBuildIndex)
        {
            _activeScene = new Scene { buildIndex = sceneBuildIndex };
            Engine.Load(_builders[sceneBuildIndex]);
        }
    }
}
