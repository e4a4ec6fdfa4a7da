/*
 * Chest interactable that raises the static OnChestOpen event with itself when used, leaving the
 * opening to listeners. It reports itself as active only after PlaceChest or ChestInitialize sets
 * _canInteract. ChestInitialize also reads the capacity from the balance database, using an id
 * made from the GameObject name, and moves the chest to the Interactable layer. PlaceChest can
 * parse a handler id from a string into the InstanceSave component. The InstanceSave property
 * finds that component or adds one on demand.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Interact;
using GALMEZA.Game.SaveLoadModule;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GALMEZA.Game.Chests
{
    [RequireComponent(typeof(InstanceSave))]
    public class ChestBase : InteractableBase
    {
        public static event Action<ChestBase> OnChestOpen;

        public override void Use()
        {
            if (OnChestOpen != null) OnChestOpen(this);
        }

        bool _isOpen = false;

        [HeaderAttribute("Chest")]
        public List<ChestRecord> itemsListChest = new List<ChestRecord>();

        void ChestRefresh(ChestBase db_ch)
        {
            // Copies the other chest's list reference, so both chests then share one list object.
            itemsListChest = db_ch.itemsListChest;
        }

        public override bool IsActive
        {
            get
            {
                return _canInteract;
            }
        }


        public override float InteractTime
        {
            get
            {
                return 0.25f;
            }
        }

        public override IconPath IconName
        {
            get
            {
                return IconPath.TakeIcon;
            }
        }

        [SerializeField]
        InstanceSave _instanceSave;

        [SerializeField]
        public InstanceSave InstanceSave
        {
            get
            {
                // The component is looked up lazily and added when missing, so callers get one
                // even if the inspector field was never set.
                if (_instanceSave == null)
                {
                    _instanceSave = GetComponent<InstanceSave>();
                }

                if (_instanceSave == null)
                {
                    _instanceSave = gameObject.AddComponent<InstanceSave>();
                }

                return _instanceSave;
            }
        }

        [SerializeField]
        bool _canInteract;


        public void PlaceChest(string chestInfo = null)
        {
            if (chestInfo == null)
            {
            }
            else
            {
                // TryParse writes its default into _handlerId when parsing fails, so an unparsable
                // string still overwrites the previous id.
                int.TryParse(chestInfo, out InstanceSave._handlerId);
            }

            _canInteract = true;
        }


        [ContextMenu("Initialize Chest")]
        public void ChestInitialize()
        {
            var id = GALMEZA.Game.DataBase.DataBaseManager.ToId(gameObject.name);

            // Replaces the default capacity of 4 with the database's Capasity value for this id.
            capacity = DataBaseManager.BalanceDataBase.GetUltimateRecord<GALMEZA.Game.DataBase.Chest, UltimateData>(id, x => x.Id == id).Capasity;
            _canInteract = true;

            Patterns.Base.SetLayer(gameObject, (int)Layers.PhysicLayers.Interactable);
        }



        static bool CheckChestIdExist(int chestId)
        {
            // True when the game database already holds a ChestRecord with this handler id.
            return DataBaseManager.GameDataBase.GetRecord<ChestRecord, ChestRecord>(x => x.HandlerId == chestId) != null;
        }

        public int capacity = 4;
    }
}
