/*
 * Fills and shows the island info panel for a selected IslandInfo and starts the swim path toward
 * that island. SetInfo stores the island and toggles the panel on whether one was given. It writes
 * the first entry's name and PvP flag, then rebuilds one pooled resource slot per IslandData
 * entry. Whether BoatManager currently has a boat controller decides if the swim panel or the tip
 * panel shows. SwimButton and Close both end by calling SetInfo(null), which hides the panel.
 */
using GALMEZA.Game.Person;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Game.DataBase;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Boating.GlobalMap
{
    public class InfoPanelUIController : MonoBehaviour
    {
        public Text NameText;

        public Text PvpText;

        public Transform resourcesRoot;
	
        public GameObject prefab;

        private IslandInfo _info;
        public GameObject DriftButton;

        public GameObject _swimButton;
        public GameObject _swimPanel;
        public GameObject _tipPanel;

        public void SetInfo(IslandInfo info)
        {
            _info = info;
            // An IslandInfo converts to true when present, so null hides the panel.
            gameObject.SetActive(info);
            // For an island with no IslandData entries, the panel stays visible but keeps the
            // texts and slots from the previous island.
            if (info == null || info.IslandDatas.Length == 0) return;
            NameText.text = info.IslandDatas[0].DisplayName;
            PvpText.text = info.IslandDatas[0].PvpEnabled ? "Enabled" : "Disabled";
			
            // All slots under resourcesRoot go back to the pool before respawning, so the slot
            // count equals the number of IslandData entries.
            AutoSingletonMonoBehaviour<SmartPool>.Instance.DespawnAll(resourcesRoot);
        
            foreach (IslandInfo.IslandData data in info.IslandDatas)
            {
                var go = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(prefab, resourcesRoot, Vector3.one);
                SimpleUISlot simpleSlot = go.GetComponent<SimpleUISlot>();
                simpleSlot.Clear();
                simpleSlot.Init(string.Empty, data.Resources.ToSprite(), Color.white);
            }

            var isBoat = SingletonMonoBehaviour<BoatManager>.Instance.boatController != null;

            SetSwimButtons(isBoat);
            
            Debug.Log("InfoPanelUIController-> SetInfo");
        }

        public void SwimButton(bool passive)
        {
            Debug.Log("InfoPanelUIController-> SwimButton");
            // Needs an earlier SetInfo with an island, because _info is read here; the target is
            // the island position offset by half its size.
            SingletonMonoBehaviour<PathManager>.Instance.Initialize(PlayerStats.Instance.transform.position,
                _info.gameObject.transform.position + _info.size/2, passive, _info);
            SetInfo(null);
        }

        public void SetSwimButtons(bool state)
        {
            _swimPanel.SetActive(state);
            _tipPanel.SetActive(!state);
        }

        public void Close()
        {
            SetInfo(null);
        }
    }
}
