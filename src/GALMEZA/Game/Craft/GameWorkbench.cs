/*
 * World object that the player interacts with to open crafting. Use raises the static OnSetActive
 * event, which CraftManager handles by making this the active workbench. On Awake it loads its
 * balance rows by source name and moves itself to the Interactable layer. Its InstanceSave handler
 * id is the key under which CraftManager saves this workbench's craft.
 */
using System;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Patterns;
using UnityEngine;
using Interact = GALMEZA.Game.Interact;
using static UnityEngine.Debug;

namespace GALMEZA.Game.Craft {
    public class GameWorkbench : Interact.InteractableBase {
        [SerializeField] CraftWorkbenchBalance[] _wbBalances;
        public CraftWorkbenchBalance[] WbBalances => _wbBalances;
        public static event Action<GameWorkbench> OnSetActive;
        public override float InteractTime => 0.1f;
        public override bool IsActive => true;

        public override Interact.IconPath IconName => Interact.IconPath.WorkbenchIcon;
        public override string MenuName => "Use";
        public override void Use () {
            OnSetActive?.Invoke (this);
        }

        /// <summary>
        /// Derived from the GameObject name by cutting at the first space, then at the first '(':
        /// "Workbench (1)" gives "Workbench", and "Anvil(Clone)" gives "Anvil". The result is
        /// cached after the first read.
        /// </summary>
        public string _sourceName;
        public string SourceName {
            get {
                if (string.IsNullOrEmpty (_sourceName)) {
                    _sourceName = gameObject.name.Split (' ') [0];
                    _sourceName = _sourceName.Split ('(') [0];
                }

                return _sourceName;
            }
        }

        [ContextMenu ("Initialize")]
        void Init () {
            // Keeps the CraftWorkbenchBalance rows whose Name equals SourceName; this also runs
            // from the inspector context menu.
            _wbBalances = DataBaseManager.BalanceDataBase.GetTable<CraftWorkbenchBalance, CraftWorkbenchBalance> ().Where (x => x.Name == SourceName).ToArray ();
        }

        public CraftingData WorkbenchData;
        public InstanceSave _instanceSave;
        /// <summary>
        /// Uses the existing InstanceSave component, or adds one, so the getter never returns null.
        /// </summary>
        public InstanceSave InstanceSave {
            get {
                if (_instanceSave == null) {
                    _instanceSave = GetComponent<InstanceSave>();
                }

                if (_instanceSave == null) {
                    _instanceSave = gameObject.AddComponent<InstanceSave>();
                }

                return _instanceSave;
            }
        }

        void Awake () {
            Init ();

            if (IsActive) {
                gameObject.SetLayerRecursive((int)Layers.PhysicLayers.Interactable);
            }

        }

    }
}
