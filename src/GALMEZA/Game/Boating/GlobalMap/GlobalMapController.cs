/*
 * Turns a released touch on the global map into an island selection, and switches between the map
 * camera and the player's first-person camera. Update watches the touch button. CastRange raycasts
 * from the map camera against the global-map physics layer and passes the hit island's IslandInfo
 * to the info panel, or null on a miss. SetActive turns the two cameras in opposite directions,
 * then notifies subscribers of OnGlobalMapSetActive.
 */
using CnControls;
using GALMEZA.Portable.Singletons;
using System;
using GALMEZA.Game.Person;
using UnityEngine;

namespace GALMEZA.Game.Boating.GlobalMap
{
    public class GlobalMapController : SingletonMonoBehaviour<GlobalMapController>
    {
        public new Camera camera;
        public GlobalMapUIController UiController;
        public GlobalMapLook _LookController;

        public InfoPanelUIController infoPanel;

        private void Start()
        {
            // Starts hidden, so the first-person camera stays in control until the map is opened.
            SetActive(false);
        }

        public void SetActive(bool state)
        {
            camera.gameObject.SetActive(state);
            // The first-person camera is only touched when a player input with a controller
            // exists, so the map can be toggled before the player is spawned.
            if (PersonInput.HasInstance && PersonInput.Instance._controller)
            {
                PersonInput.Instance._controller._firstPersonCamera.SetActive(!state);
            }
                
            if (OnGlobalMapSetActive != null)
            {
                OnGlobalMapSetActive(state);
            }
        }

        public static event Action<bool> OnGlobalMapSetActive;

        public void Update()
        {
            if (CnInputManager.GetButtonUp("Map Screen Touch"))
            {
                CastRange(CnInputManager.GetButtonPossition("Map Screen Touch"));
            }
        }

        public void CastRange(Vector3 position)
        {
            Ray ray = camera.ScreenPointToRay(position);
            Debug.Log("CastRange " + ray.origin);
            Debug.DrawRay(ray.origin, ray.direction * 100000, Color.white, 1);
            RaycastHit hit;
            // The mask 1 << layer limits the ray to that one layer, out to 100000 units.
            if (Physics.Raycast(ray, out hit, 100000, 1 << (int)Layers.PhysicLayers.GlobalMap))
            {
                Debug.Log("Raycasted " + hit.transform.gameObject);
                Transform island = hit.transform;
                IslandInfo info = island.GetComponentInParent<IslandInfo>() ?? island.GetComponent<IslandInfo>();
                infoPanel.SetInfo(info);
            }
            else
            {
                // A miss passes null, which hides the info panel.
                infoPanel.SetInfo(null);
            }
        }
    }
}
