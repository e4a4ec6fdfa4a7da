/*
 * Top level of the in-game UI. GameUIManager is a parent with a static instance that switches
 * top-level controllers and announces each switch by type, and it initializes its children when
 * SaveController reports a finished load. GameCanvasUIController is the HUD canvas whose buttons
 * open pause, the player menu or the global map scene.
 */
using System;
using GALMEZA.Game.Boating.GlobalMap;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Portable.UI;
using UnityEngine;
using GALMEZA.Reusable.SceneLoader;

namespace GALMEZA.Game.UI
{
    public class GameCanvasUIController : UIControllerParent
    {
        public GameObject Hud;
        public PlayerControllsUIController UserControlls;

        public void OpenPause()
        {
            GameUIManager.Instance.SetActiveController<PauseUIController>(true);
        }
        
        public void OpenMap()
        {
            // The map controller is activated in the loading callback, after the GlobalMap scene
            // has loaded.
            StartCoroutine(SceneLoader.Loading("GlobalMap", () =>
            {
                GameUIManager.Instance.SetActiveController<GlobalMapUIController>(true);
            }));
        }

        public override void Initialize()
        {
            base.Initialize();
            UserControlls.Initialize();
            
            foreach (var controller in UIControllers)
            {
                controller.Initialize();   
            }
        }
        
        
        /// <summary>
        /// Sets only the first child of type T active or inactive and returns it, or null if none
        /// matches; other children are left as they were.
        /// </summary>
        public override T SetActiveController<T>(bool value)
        {
            T activeController = null;
            
            for(int i = 0; i < UIControllers.Length; i++)
            {
                if(UIControllers[i] is T)
                {
                    UIControllers[i].SetActive(value);
					return UIControllers[i] as T;
                }
            }

            return activeController;
        }

		public void OpenPlayerMenu()
		{
			GameUIManager.Instance.SetActiveController<PlayerCanvasUIController>(true);
		}
    }


    /// <summary>
    /// Runs in edit mode too, so Awake also sets Instance in the editor.
    /// </summary>
    [ExecuteInEditMode]
    public class GameUIManager : UIControllerParent
    {
        public static event Action<Type> OnChangeActive;
        
        public static GameUIManager Instance;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            SetActiveController<GameCanvasUIController>(true);
        }

        public void OnEnable()
        {
            SaveController.OnLoadFinished += Initialize;
		}

        public void OnDisable()
        {
            SaveController.OnLoadFinished -= Initialize;
		}

        /// <summary>
        /// Announces the requested type before switching, even when no child of that type exists.
        /// </summary>
        public override T SetActiveController<T>(bool value = true)
        {
            if (OnChangeActive != null)
                OnChangeActive(typeof(T));
            
            return base.SetActiveController<T>(value);
        }
        
        /// <summary>
        /// Announces after switching; go must not be null, because its type is read.
        /// </summary>
        public override UIController SetActiveController(UIController go)
        {
            var controller = base.SetActiveController(go);
            
            if (OnChangeActive != null)
                OnChangeActive(go.GetType());
            
            return controller;
        }
        

        /// <summary>
        /// Unlike the canvas, this does not call base.Initialize.
        /// </summary>
        public override void Initialize()
        {
            foreach (var controller in UIControllers)
            {
                controller.Initialize();   
            }
        }
    }
}
