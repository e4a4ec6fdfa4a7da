using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GALMEZA.Reusable.SceneLoader
{
    /// <summary>
    /// One entry of SceneLoader's queue: the scene, how to load it, and the built-in load or the
    /// bundle coroutine that loads it.
    /// </summary>
    public class PairStringOperation
    {
        public string sceneName;
        public LoadSceneMode mode;
        public AsyncOperation operation;
        public IEnumerator bundleLoading;

        public PairStringOperation(string sceneName)
        {
            this.sceneName = sceneName;
        }
    }
}
