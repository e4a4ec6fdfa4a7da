/*
 * One ingredient of a recipe, given as a count per craft that CraftManager multiplies by the craft
 * multiplier.
 */
using System;
using SQLite4Unity3d;

namespace GALMEZA.Game.DataBase {
    [System.Serializable]
    [Table ("CraftTable")]
    public class CraftRecord {
        public int RecepieId { get; set; }
        public int ResourceId { get; set; }
        public int ResourceCount { get; set; }
    }
}
