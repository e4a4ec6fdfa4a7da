/*
 * Recipe row: one row for each result item. The rows of a recipe share a RecepieId, and
 * CraftManager reads the level, workbench and time from the first row.
 */
using System;
using System.Collections.Generic;
using SQLite4Unity3d;

namespace GALMEZA.Game.DataBase {
    [System.Serializable]
    [Table ("CraftPivot")] 
    public struct CraftPivot: IEqualityComparer<CraftPivot>   
    {
        public int RecepieId { get; set; }
        public int PlayerLevel { get; set; }
        public byte WorkbenchType { get; set; }
        public byte WorkbenchLevel { get; set; }
        public float Time { get; set; }

        public int ResultId { get; set; }
        public int ResultCount { get; set; }
        public float ResultChance { get; set; }
        
        public override string ToString () => $"[ RecepieId : {RecepieId}, ResultId {ResultId}]";

        /// <summary>
        /// Two pivots are equal, and hash alike, by RecepieId alone, so different result rows of
        /// the same recipe compare as equal.
        /// </summary>
        public bool Equals (CraftPivot x, CraftPivot y) => x.RecepieId == y.RecepieId;

        public int GetHashCode (CraftPivot obj) => obj.RecepieId;

    }

}
