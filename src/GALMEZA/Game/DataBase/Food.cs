/*
 * Food item data: how much food, health and water it restores, plus an energy value.
 */
using System;
using SQLite4Unity3d;

namespace GALMEZA.Game.DataBase {
    [System.Serializable]
    public class Food : BaseItem {
        public int FoodRegen { get; set; }
        public int HealthRegen { get; set; }
        public int WaterRegen { get; set; }
        public float EnergyRegen { get; set; }

    }

}
