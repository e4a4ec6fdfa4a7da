/*
 * Queues scene names and loads them in the background through one coroutine, announcing busy state
 * and progress through static events. Callers add names with LoadSceneAsync or the static Loading
 * helper. LoadLevel then starts a built-in async load for each entry, or hands the entry to
 * BundlesLoader when the built-in load cannot start. An entry leaves the queue when its operation
 * reports done or when the sceneLoaded listener sees a scene of that name. The coroutine ends once
 * the queue is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using System.Runtime.CompilerServices;
using System;

namespace GALMEZA.Reusable.SceneLoader
{
    public class SceneLoader : Patterns.Singleton<SceneLoader>
    {
        /// <summary>
        /// Mirrors whether the queue is non-empty; LoadLevel and the scene-loaded listener both
        /// refresh it.
        /// </summary>
        public static bool IsActive;

        public static event Action<bool> OnLoadingStatus;
        public static event Action<float> OnLoadingProgress;

        /// <summary>
        /// Holds the running LoadLevel coroutine; while it is non-null a loop is already draining
        /// the queue, so no second loop is started.
        /// </summary>
        private IEnumerator m_loading;
        private List<PairStringOperation> m_scenesToLoad = new List<PairStringOperation>();
        /// <summary>
        /// Scratch list of entries that finished in the current pass; it is emptied at the end of
        /// each pass.
        /// </summary>
        private List<PairStringOperation> _loaded = new List<PairStringOperation>();

        public List<PairStringOperation> _scenesToLoad { get => m_scenesToLoad; set => m_scenesToLoad = value; }
        private IEnumerator _loading { get => m_loading; set => m_loading = value; }

        /// <summary>
        /// Waits frame by frame until a SceneLoader exists, queues the scene additively, then polls
        /// every frame until Unity reports the scene loaded before calling OnFinite.
        /// </summary>
        public static IEnumerator Loading(string sceneToLoad, System.Action OnFinite = null)
        {
            while (GALMEZA.Patterns.Singleton<SceneLoader>.Instance == null)
            {
                yield return null;
            }
            GALMEZA.Patterns.Singleton<SceneLoader>.Instance.LoadSceneAsync(sceneToLoad, LoadSceneMode.Additive);


            while (!SceneManager.GetSceneByName(sceneToLoad).isLoaded)
            {
                yield return null;
            }

            if (OnFinite != null)
            {
                OnFinite();
            }
        }

        /// <summary>
        /// Call this function only when you do not have GetInstance of SceneLoader;
        /// </summary>
        public static void LoadSceneNoManage(string sceneName, LoadSceneMode mode = LoadSceneMode.Additive)
        {
            // Loads synchronously and bypasses the queue entirely, so no status or progress events
            // fire.
            if (!SceneManager.GetSceneByName(sceneName).isLoaded)
            {
                SceneManager.LoadScene(sceneName, mode);
            }
        }

        /// <summary>
        /// Call this function to load a bundle or normal Scene Async mode
        /// </summary>
        public void LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Additive)
        {
            if (string.IsNullOrEmpty(sceneName))
            {
                Debug.LogError("sceneName == null");
                return;
            }

            if (mode == LoadSceneMode.Single || SceneManager.GetSceneByName(sceneName).isLoaded == false)
            {
                // A name that is already queued is not added a second time; the warning is logged
                // instead.
                if (_scenesToLoad.All(x => x.sceneName != sceneName))
                {
                    _scenesToLoad.Add(new PairStringOperation(sceneName) { mode = mode });

                    // Always reports true here, since an entry was just added.
                    OnLoadingStatus?.Invoke(m_scenesToLoad.Count != 0);

                    if (_loading == null)
                    {
                        _loading = LoadLevel();
                        StartCoroutine(_loading);
                    }
                }
                else
                {
                    Debug.LogWarning("Scene " + sceneName + "is already MLoading");
                }
            }
        }

        /// <summary>
        /// Call this function to load a normal Scene on Sync Mode
        /// </summary>
        public void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Additive)
        {
            if (string.IsNullOrEmpty(sceneName))
            {
                Debug.LogError("sceneName == null");
                return;
            }

            if (SceneManager.GetSceneByName(sceneName).isLoaded == false)
            {
                // A scene already waiting in the async queue is not also loaded synchronously.
                if (_scenesToLoad.All(x => x.sceneName != sceneName))
                {
                    SceneManager.LoadScene(sceneName, mode);
                }
                else
                {
                    Debug.LogWarning("Scene " + sceneName + "is already MLoading");
                }
            }
        }

        /// <summary>
        /// Ativa o ouvinte de carregamento de cenas
        /// </summary>

        public void OnEnable()
        {
            // The listener is subscribed only while the component is enabled, so a disabled loader
            // stops pruning the queue from scene-loaded notifications.
            SceneManager.sceneLoaded += ListenLoadScenes;
        }
        public void OnDisable()
        {
            SceneManager.sceneLoaded -= ListenLoadScenes;
        }
        /// <summary>
        /// Função que executada quando uma cena foi carregada
        /// </summary>
        void ListenLoadScenes(Scene scene, LoadSceneMode mode)
        {
            // Matches names without regard to case. This is the only way an entry handed to
            // BundlesLoader leaves the queue, because such an entry has no operation whose isDone
            // could move it to _loaded.
            _scenesToLoad.RemoveAll(x => { return string.Equals(x.sceneName.ToLower(), scene.name.ToLower()); });
            Debug.Log("[SceneLoader] -> Loaded " + scene.name);

            IsActive = m_scenesToLoad.Count != 0;
            OnLoadingStatus?.Invoke(IsActive);
        }
        IEnumerator LoadLevel()
        {
            IsActive = _scenesToLoad.Count > 0;

            // When no SceneLoaderUIController is present yet, waits a single frame before the
            // first status event.
            if (!SceneLoaderUIController.Instance)
            {
                yield return null;
            }

            OnLoadingStatus?.Invoke(IsActive);

            float progress = 0;
            while (_scenesToLoad.Count > 0)
            {
                for (int i = 0; i < _scenesToLoad.Count; i++)
                {
                    // The built-in load is tried first for entries not yet started.
                    // SceneManager.LoadSceneAsync returns null when the scene cannot be loaded
                    // that way, which leaves both fields null.
                    if (_scenesToLoad[i].bundleLoading == null && _scenesToLoad[i].operation == null)
                    {
                        _scenesToLoad[i].operation = SceneManager.LoadSceneAsync(_scenesToLoad[i].sceneName, _scenesToLoad[i].mode);

                        if (_scenesToLoad[i].operation != null)
                        {
                            Debug.Log(string.Format("[SceneLoader] -> Load Started '{0}'", _scenesToLoad[i].sceneName));
                        }
                    }
                    // Both fields still null means the built-in load did not start, so the entry
                    // goes to BundlesLoader, and that coroutine runs on this component. For
                    // example, with 'A' in the build and 'B' only in a bundle, one pass gives A an
                    // operation and B a bundle coroutine.
                    if (_scenesToLoad[i].operation == null && _scenesToLoad[i].bundleLoading == null)
                    {
                        Debug.Log(string.Format("[SceneLoader] -> BundlesLoader : Load Started " + _scenesToLoad[i].sceneName));

                        _scenesToLoad[i].bundleLoading = GALMEZA.Portable.Singletons.SingletonMonoBehaviour<BundlesLoader>.Instance.LoadSceneAnync(_scenesToLoad[i].sceneName, _scenesToLoad[i].mode);
                        StartCoroutine(_scenesToLoad[i].bundleLoading);
                    }

                    if (_scenesToLoad[i].operation != null)
                    {
                        if (_scenesToLoad[i].operation.isDone)
                        {
                            Debug.Log(string.Format("[SceneLoader] -> Load Finished: {0}]", _scenesToLoad[i].sceneName));
                            _loaded.Add(_scenesToLoad[i]);
                        }
                        else
                        {
                            // The reported progress is that of the last unfinished built-in
                            // operation in queue order. Bundle loads add nothing to it, and the
                            // value carries over to passes where no operation is running.
                            progress = _scenesToLoad[i].operation.progress;
                        }
                    }
                }

                // Removal waits until after the scan so the indexes used in the loop above stay
                // valid.
                for (int i = 0; i < _loaded.Count; i++)
                {
                    _scenesToLoad.Remove(_loaded[i]);
                    Debug.Log(string.Format("[Scene To Load: {0}]", _scenesToLoad.Count));
                }

                IsActive = m_scenesToLoad.Count != 0;

                OnLoadingStatus?.Invoke(IsActive);

                _loaded.Clear();

                OnLoadingProgress?.Invoke(progress);

                yield return null;
            }

            IsActive = _scenesToLoad.Count > 0;
            // Clearing the handle lets the next LoadSceneAsync call start a fresh loop.
            _loading = null;
        }

    }

}
