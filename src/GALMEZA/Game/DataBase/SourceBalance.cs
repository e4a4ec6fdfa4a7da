/*
 * Balance stats of a harvestable or hostile source, found by SourceName: health, defence, damage
 * absorption, drop period, respawn and interact times, and a food-chain value.
 */
using System;
using static UnityEngine.Debug;
using UnityEngine;
using SQLite4Unity3d;

namespace GALMEZA.Game.DataBase {
    [System.Serializable]
    public class SourceBalance {

        /// <summary>
        /// Defence, DamageAbsorption and FoodChain use fields marked SerializeField so Unity stores
        /// them; _displayName is private without that attribute and the rest are auto-properties,
        /// so Unity does not serialize those.
        /// </summary>
        [SerializeField] float _defence;
        [SerializeField] float _damageAbsorption;
        public string SourceName { get; set; }
        public int Id { get; set; }
        string _displayName;
        public int MaxHealth { get; set; }
        public float Defence { get => _defence; set => _defence = value; }
        public float DamageAbsorption { get => _damageAbsorption; set => _damageAbsorption = value; }
        public string DisplayName { get => _displayName; set => _displayName = value; }
        public float DropPeriod { get; set; }
        public float RespawnTime { get; set; }
        public float InteractTime { get; set; }
        [SerializeField] float _foodChain;
        public float FoodChain { get => _foodChain; set => _foodChain = value; }

        /// <summary>
        /// Lists only health, defence, absorption and food chain.
        /// </summary>
        public override string ToString () {
            return $"HP: {MaxHealth}, Defence: {Defence}, DamageAbsorption: {DamageAbsorption} " +
                $"FoodChain : {FoodChain} ";
        }
    }

}
