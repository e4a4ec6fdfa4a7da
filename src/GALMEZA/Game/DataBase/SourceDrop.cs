/*
 * Drop-table row saying what a source drops and how likely each drop is, with conversion into
 * inventory records.
 */
using System;
using GALMEZA.Game.Interact;
using SQLite4Unity3d;

namespace GALMEZA.Game.DataBase {
    [System.Serializable]
    [Table ("SourceDrop")]
    public struct SourceDrop {
        public string SourceName { get; set; }
        public string DropName { get; set; }
        public int Count { get; set; }
        public string DropChance { get; set; }
        /// <summary>
        /// The chance is stored as text; a comma is turned into a dot before parsing with the
        /// invariant culture, so "0,25" and "0.25" both give 0.25. A null or non-numeric string
        /// throws.
        /// </summary>
        public float DropChanceFloat => float.Parse (DropChance.Replace (',', '.'), System.Globalization.CultureInfo.InvariantCulture);
        /// <summary>
        /// Builds a record with its Id looked up from DropName, Durability 100 and Pickuped true.
        /// </summary>
        public static implicit operator InventoryRecord (SourceDrop drops) => new InventoryRecord {
            Name = drops.DropName,
                Count = drops.Count,
                Id = DataBaseManager.ToId (drops.DropName),
                Durability = 100,
                Pickuped = true
        };

        /// <summary>
        /// Pairs each drop's record with its parsed chance, keeping the array order.
        /// </summary>
        public static PairInvenyoryRecordRate [] ToInventoryRecord (SourceDrop [] drops) {
            PairInvenyoryRecordRate [] ret = new PairInvenyoryRecordRate [drops.Length];
            for (int i = 0; i < ret.Length; i++) {
                ret[i] = new PairInvenyoryRecordRate ();
                ret [i].record = drops [i];
                ret [i].rate = drops [i].DropChanceFloat;
            }

            return ret;
        }

    }

}
