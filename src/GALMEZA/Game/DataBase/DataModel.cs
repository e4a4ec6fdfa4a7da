/*
 * Describes equippable data: the slot an item equips to, its durability and a stamina factor, all
 * settable. It also numbers item categories explicitly, with Destroy at -1 below Feed at 0.
 */
using Newtonsoft.Json;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Enums;
using UnityEngine;

namespace GALMEZA.Game.DataBase {
    public interface IEquipable {
        EquipReference EquipReference { get; set; }
        int Durability { get; set; }
        float StaminaFactor { get; set; }
    }
}

namespace GALMEZA.Game.DataBase
{
    public enum ItemTypes
    {
        Destroy=-1,
        Feed=0,
        Craft=1,
        Armour=2,
        Weapon=3,
        Consumable=4,
        Constructions=5,
        Recipe=6,
        Supply = 7,
        Quests = 8,
        Chest = 9,
        Crystals=10
    }
}
