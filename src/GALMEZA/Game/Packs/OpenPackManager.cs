/*
 * Opens the pack panel for an inventory item and holds a pack's item chance table. OpenPackManager
 * switches the UI to the player canvas, shows its open-pack panel, and hands it the inventory
 * record and count. It then passes the pack's balance data, looked up by the record's Id. Pack
 * keeps its chances as a JSON string and parses it into PairIntFloatArray only when pairs is first
 * read.
 */
using System;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.UI;
using static GALMEZA.Portable.Extensions;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using Random = UnityEngine.Random;

namespace GALMEZA.Game.Packs
{
    public class OpenPackManager : SingletonMonoBehaviour<OpenPackManager>
    {
        public void Initialize(InventoryRecord inventoryRecord)
        {
            var controller = GameUIManager.Instance.SetActiveController<PlayerCanvasUIController>()
                .openPackPanel;

            controller.SetActive(true);
            controller.ActiveRecord = inventoryRecord;
            controller.SetCount(inventoryRecord.Count);
            // The same Id is both the lookup key and the filter, so the pack's Id in the balance
            // data must match the inventory record's Id.
            controller.Initialize(DataBaseManager.BalanceDataBase
                .GetUltimateRecord<Pack, UltimateData>(inventoryRecord.Id, x => x.Id == inventoryRecord.Id));
        }
    }

    public class Pack
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string JsonString { get; set; }
        
        private PairIntFloatArray _pairs;

        public PairIntFloatArray pairs
        {
            get
            {
                // The result is parsed once and cached, so changes to JsonString after the first
                // read of pairs are not seen.
                if (_pairs == null)
                {
                    _pairs = JsonUtility.FromJson<PairIntFloatArray>(JsonString);
                }
                return _pairs;
            }
        }
        

        
    }
    [Serializable] public class PairIntFloatArray
    {
        /// <summary>
        /// Any instance made with new starts with five entries, each with itemId 1 and chance 0.1.
        /// </summary>
        public PairIntFloat[] pairs = {new PairIntFloat()
        {
            chance = 0.1f,
            itemId = 1
        },new PairIntFloat()
        {
            chance = 0.1f,
            itemId = 1
        },new PairIntFloat()
        {
            chance = 0.1f,
            itemId = 1
        },new PairIntFloat()
        {
            chance = 0.1f,
            itemId = 1
        },new PairIntFloat()
        {
            chance = 0.1f,
            itemId = 1
        }};
        
        [Serializable]
        public class PairIntFloat
        {
            public int itemId;

            public float chance;        
        }
    }
}
