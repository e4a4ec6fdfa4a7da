/*
 * Static helpers for the helper system: choosing a screen side from a position, and listing the
 * ids of equippable items from the balance database.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person.Level;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GALMEZA.Game.HelperSystem.Utils
{
    public static class HelperUtils
    {
        private static List<int> _itemsCanEquip = new List<int>() { (int)ItemTypes.Weapon, (int)ItemTypes.Armour };


        public static int GetSide(Vector3 viewPosition)
        {
            // Screen.width / 2 is integer division. With a width of 1920, an x of 1000 gives -1,
            // while 960 gives 1.
            return (viewPosition.x > Screen.width / 2) ? -1 : 1;
        }

        public static List<int> GetCanEquipItemsID()
        {
            // An item counts as equippable when DataBaseManager.ToType of its id is Weapon or
            // Armour.
            var items = DataBaseManager.BalanceDataBase.GetRecords<UltimateData, UltimateData>(
                x => _itemsCanEquip.Contains(DataBaseManager.ToType(x.Id)));

            // A null result becomes an empty list, so callers need no null check.
            if(items == null)
            {
                return new List<int>();
            }
            else
            {
                return items.Select(x => x.Id).ToList();
            }
        }
    }
}
