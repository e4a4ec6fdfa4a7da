/*
 * Serializable inventory entry: an item id and name, its count, how many are equipped, its
 * durability, a pickup flag and a recovery time. CraftManager reads and changes Count on the rows
 * stored in the game database; ChestRecord extends it with a container id. The Copy methods make
 * independent copies, while the + operator changes its left operand.
 */
using System;
using System.Linq;
using SQLite4Unity3d;
using UnityEngine;
using static UnityEngine.Debug;

namespace GALMEZA.Game.DataBase {
    /// <summary>
    /// Объявление класса запси:
    /// </summary>
    [System.Serializable]
    public class InventoryRecord {

        /// <summary>
        /// Private fields marked SerializeField for the id and name; the other backing fields are
        /// public, so they can be written directly, bypassing the properties.
        /// </summary>
        [SerializeField] int _id;
        [SerializeField] string _name;
        [SerializeField] public int _count;
        [SerializeField] public int _equipedCount;
        [SerializeField] public int _durability;
        [SerializeField] public bool _pickuped;
        [SerializeField] public DateTime _recoveryTime;


        /// <summary>
        /// Id is the SQLite primary key, so there can be only one row for each item id.
        /// </summary>
        [PrimaryKey]public int Id {
            get => _id;
            set => _id = value;
        }

        public string Name {
            get => _name;
            set => _name = value;
        }
        public int Count {
            get => _count;
            set => _count = value;
        }

        public int EquipedCount {
            get => _equipedCount;
            set => _equipedCount = value;
        }
        public int Durability {
            get => _durability;
            set => _durability = value;
        }

        public bool Pickuped
        {
            get => _pickuped;
            set => _pickuped = value;
        }
        public DateTime RecoveryTime {
            get => _recoveryTime;
            set => _recoveryTime = value;
        }

        /// <summary>
        /// Static and instance forms copy the same seven properties into a new record, so later
        /// changes to the copy leave the source alone.
        /// </summary>
        public static InventoryRecord Copy (InventoryRecord copy) => new InventoryRecord
        {
            Id = copy.Id,
            Count = copy.Count,
            Durability = copy.Durability,
            Name = copy.Name,
            RecoveryTime = copy.RecoveryTime,
            Pickuped = copy.Pickuped,
            EquipedCount = copy.EquipedCount
        };

        public InventoryRecord Copy () => new InventoryRecord {
            Id = Id,
            Count = Count,
            Durability = Durability,
            Name = Name,
            RecoveryTime = RecoveryTime,
            Pickuped = Pickuped,
            EquipedCount = EquipedCount,
        };

        /// <summary>
        /// Adds rec2's Count into rec1 and returns rec1 itself, with no new object made: 4 + 6
        /// leaves rec1.Count at 10. Records with different Ids throw an exception.
        /// </summary>
        public static InventoryRecord operator + (InventoryRecord rec1, InventoryRecord rec2) {
            if (rec1.Id != rec2.Id) {
                throw new Exception ("Cant add Records with defferent id");
            }

            rec1.Count += rec2.Count;

            return rec1;
        }

        public override string ToString () {
            return $"Id = {Id}, Count = {Count}, Durability = {Durability}, " +
                   $"Name = {Name}, RecoveryTime = {RecoveryTime}, Pickuped = {Pickuped} ";
		}

        /// <summary>
        /// Reassigns Id from its own backing field _id.
        /// </summary>
        public void OnValidate () {
            Id = _id;
        }
    }

}
