/*
 * Tracks which items the player has equipped, keyed by their balance definition and paired with
 * the player's inventory record. It turns equip requests from the context menu and from loading
 * into dictionary updates plus static events. Equip resolves a record's item type, clears the
 * occupant of the same EquipReference slot through UnequipItem, then adds the new pair, so each
 * slot keeps one item. Equipping a weapon also pulls a matching supply from the inventory when
 * none is equipped. Incoming damage is scaled by armour defense and absorption, and durability
 * drains through Disdurable, which unequips an item whose record count reaches zero.
 */
using UnityEngine;
using GALMEZA.Portable.Singletons;
using GALMEZA.Game.DataBase;
using System.Collections.Generic;
using System;
using GALMEZA.Patterns;
using System.Linq;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.Person.Level;
using GALMEZA.Game.Enums;
using GALMEZA.Game.Person;
using GALMEZA.Game.UI;
using GALMEZA.Game.Events;
using Zenject;

namespace GALMEZA.Game.Person.Equip
{
    public class PlayerEquipManager : SingletonMonoBehaviour<PlayerEquipManager>
    {
        /// <summary>
        /// Filled by Reset from the same GameObject; OnEnable and OnDisable only hook it to
        /// OnWeaponEquiped when it is assigned.
        /// </summary>
        public EquipVisualController EquipVisualManager;
        /// <summary>
        /// Maps each equipped balance definition to the inventory record holding its Count,
        /// EquipedCount and Durability; Equip adds entries and UnequipItem removes them.
        /// </summary>
        public Dictionary<IEquipable, InventoryRecord> EquipedItems = new Dictionary<IEquipable, InventoryRecord>();

        [ContextMenu("Init")]
        void Reset() {
            EquipVisualManager = GetComponent<EquipVisualController>();
        }

        /// <summary>
        /// Every subscription here is mirrored in OnDisable, so a disabled manager receives no
        /// equip, supply or load callbacks.
        /// </summary>
        void OnEnable() {
            ContextMenuUIController.OnCallEquip += Equip;
            ContextMenuUIController.OnTakeSupply += Equip;
            
            SaveController.OnLoad += Load;
            if (EquipVisualManager) {
                OnWeaponEquiped += EquipVisualManager.EquipWeapon;
            }
        }

        void OnDisable() {
            ContextMenuUIController.OnCallEquip -= Equip;
            ContextMenuUIController.OnTakeSupply -= Equip;

            SaveController.OnLoad -= Load;
            if (EquipVisualManager) {
                OnWeaponEquiped -= EquipVisualManager.EquipWeapon;
            }
        }

        public void Save(int slot) {
        }

        /// <summary>
        /// Re-equips every stored record with a positive EquipedCount, passing true so Equip does
        /// not add to an EquipedCount that was already saved.
        /// </summary>
        public void Load(int slot) {
            var foundEquipedItems = DataBaseManager.GameDataBase.GetRecords<InventoryRecord, InventoryRecord> (x => x.EquipedCount > 0);
            if (foundEquipedItems == null)
                return;

            foreach (var item in foundEquipedItems)
            {
                Equip(item, true);
            }
        }

        public static event Action<IEquipable, InventoryRecord> OnEquipedRecord;
        public static event Action<Weapon> OnWeaponEquiped;
        public static event Action<Armour, bool> OnArmourEquiped;
        public static event Action<IEquipable, InventoryRecord> OnDurabilityChanged;

        /// <summary>
        /// Subtracts value from the record's durability, first refilling it from the balance
        /// definition when it is at or below zero. When durability runs out one unit of Count is
        /// used up; if Count then reaches zero the loss is logged and the item is unequipped,
        /// returning before OnDurabilityChanged fires. Example: durability 3 and value 5 leave -2
        /// and Count 2 becomes 1; the next call refills durability from the definition before
        /// subtracting.
        /// </summary>
        public void Disdurable(InventoryRecord record, IEquipable balanceItem = null, int value = 1) {
            if (balanceItem == null)
                return;

            if (record.Durability <= 0) {
                record.Durability = balanceItem.Durability;
                Debug.Log(" balanceItem.Durability = " + balanceItem.Durability);
            }

            record.Durability -= value;

            if (record.Durability <= 0) {
                record.Count --;
                if (record.Count <= 0) {
                    // The entry is read here because UnequipItem removes it on the next line.
                    Singleton<ItemsLogManager>.Instance.AddLogLoosed(EquipedItems[balanceItem], " broken.");

                    UnequipItem(balanceItem.EquipReference);
                    return;
                }
                
            }

            if (Singleton && OnDurabilityChanged != null) {
                OnDurabilityChanged(balanceItem, record);
            }
        }

        /// <summary>
        /// Subtracts count from both EquipedCount and Count of the record equipped in the supply's
        /// slot, notifies listeners, and unequips the supply once Count is zero or below; an empty
        /// slot makes this a no-op.
        /// </summary>
        public void DiscardSupply(Supply supply, int count = 1) {
            if (supply == null) {
                Debug.LogError("[PlayerEquip] Try To Discard All Supply");
                return;
            }

            var foundEquipedSupply = EquipedItems.Keys.FirstOrDefault(x => x.EquipReference == supply.EquipReference);
            if (foundEquipedSupply == null) return;
            var foundInventoryRecord = EquipedItems[foundEquipedSupply];
           
            foundInventoryRecord.EquipedCount -= count;
            foundInventoryRecord.Count -= count;
            if (OnEquipedRecord != null) {
                OnEquipedRecord(supply, EquipedItems[supply]);
            }

           

            if (foundInventoryRecord.Count <= 0) {
                UnequipItem(supply.EquipReference);
            }

        }

        /// <summary>
        /// For any positive damage, each equipped armour loses durability equal to its
        /// DamageAbsorption truncated to int, whatever the damage amount; Count and unequipping are
        /// not touched here, unlike Disdurable.
        /// </summary>
        public void DisdurableArmour(int damage)  {
            foreach (IEquipable item in EquipedItems.Keys)
            {
                if (damage > 0) {
                    var armour = item as Armour;
                    if (armour != null) {
                        // absolved Damage
                        EquipedItems[armour].Durability -= (int)armour.DamageAbsorption;
                    }
                }
            }
        }

        /// <summary>
        /// Penetration -1 passes damage through unchanged and 0 blocks it. Otherwise damage is
        /// scaled by penetration over the summed Defense of equipped armour, capped at 1, then each
        /// armour subtracts its DamageAbsorption while damage stays positive. Example: 10 damage,
        /// penetration 5 and defense 20 give 2.5, and one armour absorbing 1 leaves 1.5.
        /// </summary>
        public float CalculateDamage(float inputDamage, float inputPenetration) {
            if  (inputPenetration == -1) 
                return inputDamage;

            if  (inputPenetration == 0) 
                return 0;

            var armours = EquipedItems.Keys.Select(x => x as Armour).Where(x => x != null).ToArray();
            float arpmourValue = armours.Sum(x => x.Defense);
            inputDamage *= Mathf.Clamp01(inputPenetration / arpmourValue);

            foreach (Armour armourItem in armours)
            {
                if (inputDamage > 0) {
                    inputDamage -= armourItem.DamageAbsorption;
                }
                
            }
            
            // With the value itself as the upper bound, this only lifts a negative result to zero.
            return Mathf.Clamp(inputDamage, 0, inputDamage);
        } 

        

        /// <summary>
        /// Same calculation as CalculateDamage, but each armour that absorbs also loses durability
        /// through Disdurable by its truncated DamageAbsorption, which can unequip it.
        /// </summary>
        public float ReduceDamage(float inputDamage, float inputPenetration) {
            if  (inputPenetration == -1) 
                return inputDamage;

            if  (inputPenetration == 0) 
                return 0;

            // ToArray takes a snapshot, so Disdurable removing a broken armour from EquipedItems
            // does not disturb the loop below.
            var armours = EquipedItems.Keys.Select(x => x as Armour).Where(x => x != null).ToArray();
              float arpmourValue = armours.Sum(x => x.Defense);
            inputDamage *= Mathf.Clamp01(inputPenetration / arpmourValue);

            foreach (Armour armourItem in armours)
            {
                if (inputDamage > 0 && armourItem.DamageAbsorption > 0) {
                    Disdurable(EquipedItems[armourItem], armourItem, (int)armourItem.DamageAbsorption);
                    inputDamage -= armourItem.DamageAbsorption;
                }
                
            }
            
            return Mathf.Clamp(inputDamage, 0, inputDamage);
        } 

        /// <summary>
        /// Replays OnEquipedRecord for every currently equipped pair.
        /// </summary>
        public void UpdateUIController() {
            foreach (var equip in EquipedItems)
            {
                if (OnEquipedRecord != null) {
                    OnEquipedRecord(equip.Key, equip.Value);
                }
            }
        }

        /// <summary>
        /// Injected by Zenject and possibly absent, hence the null-conditional Fire below.
        /// </summary>
        [Inject] InventorySignal _inventorySignal;

        /// <summary>
        /// Equips without the load flag, so EquipedCount is incremented, then fires the equip
        /// signal with the record id.
        /// </summary>
        public void Equip(InventoryRecord record) {
            Equip(record, false);
            _inventorySignal?.Fire(EventConstants.Inventory.EQUIP_ITEM, record.Id.ToString(), string.Empty);
        }

        /// <summary>
        /// Looks only at the first entry in the Supply slot and returns it when its AttackType
        /// matches the weapon and its record has positive Count and EquipedCount. With no supply
        /// equipped the default pair has a null key, so the cast yields null.
        /// </summary>
        public Supply GetEquipedSupply(Weapon weapon) {
            var founds = EquipedItems.FirstOrDefault(x => x.Key.EquipReference == EquipReference.Supply);
            var record = founds.Value;
            var supply = founds.Key as Supply;
            if (supply != null)
                if (supply.AttackType == weapon.AttackType && record != null && record.Count > 0 && record.EquipedCount > 0) {
                    return supply;
                }

            return null;
        }

        /// <summary>
        /// Scans inventory records with positive Count whose id maps to the Supply type and returns
        /// the balance definition of the first one whose AttackType matches the weapon, or null
        /// when none matches.
        /// </summary>
        public Supply GetInventorySupply(Weapon weapon) {
            var records = DataBaseManager.GameDataBase.GetRecords<InventoryRecord, InventoryRecord>(x => true);
            records = records.Where(x => x.Count > 0 && DataBaseManager.ToItemType(x.Id) == ItemTypes.Supply).ToArray();

            Supply outputSupply = null;
            foreach (var item in records)
            {
                
                outputSupply = DataBaseManager.BalanceDataBase.GetUltimateRecord<Supply, UltimateData>(item.Id, x => x.Id == item.Id);
                if (outputSupply != null)
                    if (outputSupply.AttackType == weapon.AttackType) {
                        return outputSupply;
                        
                    }    

                
            }
            if (outputSupply == null) { 
                Debug.Log("[PlayerEquip] There is no Supply with Type " 
                    + weapon.AttackType 
                    + " in Inventory; ");
            }

            return null;
        }

        public void AutoEquip() {
        }

        /// <summary>
        /// Resolves the inventory record by the item's id and routes it through
        /// Equip(InventoryRecord), so the inventory signal fires too; anything that is not a
        /// BaseItem is rejected.
        /// </summary>
        public void Equip(IEquipable equipable) {
            var item = equipable as BaseItem;
            if (item == null) {
                Debug.LogError("[PlayerEquip] CANT CAST EQUIPABE!!!");
                return;
            }
            InventoryRecord record = null;
            record = DataBaseManager.GameDataBase.GetRecord<InventoryRecord, InventoryRecord>(x => x.Id == item.Id);

            Equip(record);
        }

        /// <summary>
        /// Looks up the balance definition for the record's item type, frees that definition's
        /// slot, then stores the pair. IsSave is true when restoring a load, where EquipedCount is
        /// already stored; otherwise armour and weapons add one to EquipedCount and supplies mark
        /// the whole Count as equipped.
        /// </summary>
        public void Equip(InventoryRecord record, bool IsSave = false) {
            if(record == null) {
                Debug.LogWarning("[PlayerEquip] Cant Equip null");
                return;
            }

            IEquipable equipReference = null;
            ItemTypes itemType = DataBaseManager.ToItemType(record.Id);
            Debug.Log("[PlayerEquip] Equip System: Equip " + itemType + record.Id);
            switch (itemType) {
                case ItemTypes.Armour:
                    var armour = DataBaseManager.BalanceDataBase.GetUltimateRecord<Armour, UltimateData>(record.Id, x => x.Id == record.Id);
                    equipReference = armour;
                    if (armour == null) break;

                    // Must run before Add: it removes whatever holds the same slot, including this
                    // same definition when it is equipped again, which Dictionary.Add would
                    // otherwise reject as a duplicate key.
                    UnequipItem(armour.EquipReference);


                    EquipedItems.Add(armour, record);
                    if (!IsSave) {
                        Debug.LogError("[PlayerEquip] Equip System: EquipedCount++");
                                record.EquipedCount ++;
                            }
                    Debug.Log("[PlayerEquip] Equip System: armour " + armour);
                    if (armour != null)
                        if (Singleton && OnArmourEquiped != null) {
                            OnArmourEquiped(armour, true);
                        }
                break;

                case ItemTypes.Weapon:
                    var weapon = DataBaseManager.BalanceDataBase.GetUltimateRecord<Weapon, UltimateData>(record.Id, x => x.Id == record.Id);
                    equipReference = weapon;
                    if (weapon == null) break;

                    UnequipItem(weapon.EquipReference);
                    EquipedItems.Add(weapon, record);
                    if (!IsSave) {
                                record.EquipedCount ++;
                            }
                    if (weapon != null) {
                        // Pulls a matching supply from the inventory only when none is equipped
                        // for this weapon's attack type; the nested call goes through
                        // Equip(IEquipable), so it also fires the inventory signal.
                        if (GetEquipedSupply(weapon) == null) {
                            Supply inventorySupply = GetInventorySupply(weapon);
                            if (inventorySupply != null) {
                                Equip(inventorySupply);
                            } 

                        }
                        

                        Debug.Log("Equip System: Equip Weapon " + weapon);
                        if (Singleton && OnWeaponEquiped != null) {
                            Debug.Log("OnWeaponEquiped");
                            OnWeaponEquiped(weapon);
                            
                        }
                    }
                        

                break;

                case ItemTypes.Supply:
                    var supply = DataBaseManager.BalanceDataBase.GetUltimateRecord<Supply, UltimateData>(record.Id, x => x.Id == record.Id);
                    equipReference = supply;
                    if (supply == null) break;

                    UnequipItem(supply.EquipReference);
                    EquipedItems.Add(supply, record);
                    if (!IsSave) {
                                Debug.LogError("Equip System: EquipedCount++");
                                record.EquipedCount = record.Count;
                            }

                    
                break;

                default:
                    Debug.LogError("Equip System: Unpredicted Type");
                    break;
            }

            // Reached on an unknown type or on a definition missing from the balance table;
            // nothing was added to EquipedItems in that case.
            if (equipReference == null) {
                Debug.LogError("Equip System: No Equip reference");
                return;
            }
              // Zero durability counts as unset and is filled from the definition; negative values
              // left by Disdurable stay as they are.
              if (record.Durability == 0) record.Durability = equipReference.Durability;

            if (OnEquipedRecord != null) {
                OnEquipedRecord(equipReference, record);
            }
        }

        /// <summary>
        /// Finds the first equipped item in the given slot and decrements its record's equipped
        /// count, resetting it to zero for supplies. It raises the unequip notifications, with
        /// false for armour and null for the weapon or record, and refreshes the inventory table.
        /// The entry is removed only after the notifications; an empty slot returns quietly.
        /// </summary>
        public void UnequipItem(EquipReference equipReference) {
            var found = EquipedItems.Keys.FirstOrDefault(x => x.EquipReference == equipReference);
            if (found == null) return;

            EquipedItems[found]._equipedCount --;

            Weapon weapon = found as Weapon;
            Armour armour = found as Armour;
            Supply supply = found as Supply;

            if (armour != null)
                if (Singleton && OnArmourEquiped != null) {
                    OnArmourEquiped(armour, false);
                }
                    
            if (supply != null) {
                EquipedItems[found]._equipedCount = 0;
            }
            

            if (weapon != null)
                if (Singleton && OnWeaponEquiped != null) {
                    OnWeaponEquiped(null);
                }


            if (OnEquipedRecord != null) {
                OnEquipedRecord(found, null);
            }

            InventoryManager.CallInventoryTableChanged();

            EquipedItems.Remove(found);
           
        }

        
    }
}
