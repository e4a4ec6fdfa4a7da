/*
 * Forwards item look-ups unchanged: each extension method calls the DataBaseManager or
 * LocalizationManager static method of the same name with its receiver, so return values, and what
 * happens for an unknown id or name, come from those managers.
 */
using GALMEZA.Localization;
using UnityEngine;

namespace GALMEZA.Game.DataBase
{
    /// <summary>
    /// The item look-ups of DataBaseManager and LocalizationManager in the extension form their
    /// callers use (record.Id.ToItemType(), name.ToSprite(), ...).
    /// </summary>
    public static class DataBaseExtensions
    {
        public static string ToName(this int id)
        {
            return DataBaseManager.ToName(id);
        }

        public static int ToId(this string name)
        {
            return DataBaseManager.ToId(name);
        }

        /// <summary>
        /// The int and string overloads differ only by which DataBaseManager overload C# picks for
        /// the receiver's type; ToSprite follows the same pattern.
        /// </summary>
        public static ItemTypes ToItemType(this int id)
        {
            return DataBaseManager.ToItemType(id);
        }

        public static ItemTypes ToItemType(this string name)
        {
            return DataBaseManager.ToItemType(name);
        }

        public static int ToItemTir(this int id)
        {
            return DataBaseManager.ToItemTir(id);
        }

        public static Sprite ToSprite(this string name)
        {
            return DataBaseManager.ToSprite(name);
        }

        public static Sprite ToSprite(this int id)
        {
            return DataBaseManager.ToSprite(id);
        }

        public static string GetItemName(this string engName)
        {
            return LocalizationManager.GetItemName(engName);
        }
    }
}
