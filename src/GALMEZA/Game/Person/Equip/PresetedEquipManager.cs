/*
 * Gives a non-player character a random weapon on Start. It loads all weapon definitions and keeps
 * those with nonzero damage whose id is the result of a crafting recipe available at the player's
 * level. It then shows the pick through the visual controller and copies its range, damage and
 * penetration into the SmartAI data.
 */
using System.Collections.Generic;
using UnityEngine;
using GALMEZA.Game.DataBase;
using System.Linq;
using GALMEZA.Game.Person;
using GALMEZA.Game.Person.Level;
using GALMEZA.Game.Craft;
using GALMEZA.Game.AI;
using GALMEZA.Portable.Singletons;

namespace GALMEZA.Game.Person.Equip 
{
    public class PresetedEquipManager : MonoBehaviour
    {
        public EquipVisualController _VisualController;
        public SmartAI _aiToSetup;
        public List<Weapon> allWeapons;

        [ContextMenu("Init")]
        public void Reset() {
            _VisualController = GetComponent<EquipVisualController>();
            _aiToSetup = GetComponent<SmartAI>();
            Initialize();
        }

        void Start()
        {
            Initialize();    
            Equip();
        }

        public void Initialize() {

            // Keeps only table entries whose id maps to the Weapon item type.
            allWeapons = DataBaseManager.BalanceDataBase.GetTable<Weapon, UltimateData>().Where(x => DataBaseManager.ToItemType(x.Id) == ItemTypes.Weapon).ToList();
        }

        [ContextMenu("Equip Random")]
        public void Equip() {
            if (allWeapons.Count == 0) {
                Debug.LogError("Initialize Weapons First");
            }
            // Level 2 is used when no PlayerLevelManager instance exists.
            var level = 2;
            if (PlayerLevelManager.Instance) {
                level = (int)PlayerLevelManager.Instance.GetLevel();
            }

            var craft = CraftManager.GetAvalibleRecepiesByLevel(level);
            var found = allWeapons.Where(x => x.Damage != 0 && craft.Any(c => c.ResultId == x.Id)).PeekRandom();
            if (found == null) return;

            _VisualController.EquipWeapon(found);
            _aiToSetup.Data.AttackDistance = found.AttackRange;
            // Damage and DefensePenetration are truncated to int when copied into the AI data.
            _aiToSetup.Data.DamageScores = (int)found.Damage;
            _aiToSetup.Data.DefensePenetration = (int)found.DefensePenetration;
        }
    }
}
