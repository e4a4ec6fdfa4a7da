/*
 * Lets a slot receive items: it checks item names, reports whether it is active, gives a default
 * icon name and is told when an item moves.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.SaveLoadModule;
using UnityEngine.UI;

namespace GALMEZA.Game.Farm.UI
{
    public interface IGameItemReciver
    {
        string DefautIconName();
        bool CheckName(string itemName);
        void ItemMoved();
        bool IsReciverActive();
    }
}
