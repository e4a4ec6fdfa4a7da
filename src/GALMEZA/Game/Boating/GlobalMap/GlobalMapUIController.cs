/*
 * Drives the global map screen panel. It shows or hides itself whenever GameUIManager activates a
 * controller type, forwards slider values to the map height, and can load back into the game
 * scene. Showing it raises OnMapOpen first, then enables Panel and the map camera through
 * GlobalMapController.
 */
using System;
using System.Collections;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Game.UI;
using GALMEZA.Game.DataBase;
using GALMEZA.Portable.UI;
using GALMEZA.Reusable.SceneLoader;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Boating.GlobalMap
{
    public class GlobalMapUIController : UIController
    {
        public GameObject Panel;

        private IEnumerator _loading;

        private void Start()
        {
            // Hides the panel and, through GlobalMapController, the map camera at start.
            SetActive(false);
        }

        public static event Action OnMapOpen;

        public void BackToGame() {
            // The callback runs when the scene load finishes: it closes the map, clears _loading
            // and reactivates the game canvas controller.
            _loading = SceneLoader.Loading("GameScene", () => {
                        GlobalMapController.Instance.SetActive(false);
                        _loading = null;
                        GameUIManager.Instance.SetActiveController<GameCanvasUIController>(true);
                    });
            StartCoroutine(_loading);
        }
        
        public virtual void OnEnable()
        {
            GameUIManager.OnChangeActive += SetActive;
        }
        public virtual void OnDisable()
        {
            GameUIManager.OnChangeActive -= SetActive;
        }

        public void ScaleValueChanged(Slider slider)
        {
            // The slider value is used directly as the map height percentage.
            GlobalMapController.Instance._LookController.SetHieght(slider.value);
        }

        public void SetActive(Type controller)
        {
            Debug.Log("[UIController] Set Active " + controller + " " + (controller == GetType()));

            // Only an exact runtime type match shows this panel; any other controller type hides
            // it.
            SetActive(controller == GetType());
        }

        public override void SetActive(bool state)
        {
            if (state && OnMapOpen != null)
            {
                OnMapOpen();
            }

            Panel.SetActive(state);
            GlobalMapController.Instance.SetActive(state);
        }
    }
}
