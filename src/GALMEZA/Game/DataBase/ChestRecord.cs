/*
 * Inventory record that also carries the HandlerId of the container it belongs to.
 */
using System;
using System.Linq;
using SQLite4Unity3d;

namespace GALMEZA.Game.DataBase {
    /// <summary>
    /// Объявление класса запси:
    /// </summary>
    public class ChestRecord : InventoryRecord{

        public int HandlerId { get; set; }
        
        /// <summary>
        /// Returns null for null input. It copies Name, Count, Id and Durability, always sets
        /// Pickuped to true, and leaves EquipedCount and RecoveryTime at their defaults.
        /// </summary>
        public static ChestRecord FromInventoryRecord (InventoryRecord rec, int handlerId) => rec == null
            ? null
            : new ChestRecord {
                Name = rec.Name, Count = rec.Count, Id = rec.Id, Durability = rec.Durability,
                    Pickuped = true, HandlerId = handlerId
            };

        /// <summary>
        /// Merges into rec1 and returns it, keeping rec1's HandlerId: 5 plus 3 of the same Id makes
        /// rec1.Count 8. Records with different Ids throw an exception.
        /// </summary>
        public static ChestRecord operator + (ChestRecord rec1, ChestRecord rec2) {
            if (rec1.Id != rec2.Id) {
                throw new Exception ("Cant add Records with defferent id");
            }


            rec1.Count += rec2.Count;

            return rec1;
        }

        public override string ToString () {
            return
                $"[InventoryDB_Record: ItemID={Id}, name={Name},  count={Count}, durability={Durability}, handlerId = {HandlerId}";
        }
    }

}
