/*
 * Keeps each animal tamed while this is enabled in one SmartAIGroup on this object, led by the
 * player once the player starts, and persists the group per scene. Taming refills health and
 * hunger and adds the animal, and a save writes a TamedAnimalState for each hitable member. A
 * loaded scene respawns its saved animals from the pool, tames them and applies their snapshots.
 * An unloaded scene is saved first, then its members are removed and despawned.
 */
using System;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.SeamlessWorld;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.AI.Tame
{
    public class SmartAITameManager : MonoBehaviour
    {
        [SerializeField] private SmartAI[] avalibleAnimals;

        /// <summary>
        /// Finds the group on this object or adds one on first access.
        /// </summary>
        [SerializeField]
        private SmartAIGroup TamedGroup
        {
            get
            {
                if (_tamedGroup == null)
                {
                    _tamedGroup = GetComponent<SmartAIGroup>();
                }

                if (_tamedGroup == null)
                {
                    _tamedGroup = gameObject.AddComponent<SmartAIGroup>();
                }

                return _tamedGroup;
            }
        }

        [SerializeField] private SmartAIGroup _tamedGroup;

        private void OnEnable()
        {
            PlayerStats.OnPlayerStart += OnPlayerStart;
            LocationManager_v2.OnSceneLoaded += Load;
            LocationManager_v2.OnSceneUnloaded += Unload;
            SmartAITame.OnTameThis += AddTame;
            SaveController.OnSave += Save;
        }

        private void OnDisable()
        {
            PlayerStats.OnPlayerStart -= OnPlayerStart;
            LocationManager_v2.OnSceneLoaded -= Load;
            LocationManager_v2.OnSceneUnloaded -= Unload;
            SmartAITame.OnTameThis -= AddTame;
            SaveController.OnSave -= Save;
        }

        public void OnPlayerStart()
        {
            TamedGroup.SetLeader(PlayerStats.Instance.transform);
        }

        public void AddTame(SmartAITame tame)
        {
            tame.Health.CurrentValue = tame.Health.MaxValue;
            tame.Hunger.CurrentValue = tame.Hunger.MaxValue;
            TamedGroup.AddMember(tame.Entity);
        }

        private void Save(int id)
        {
            var animalStates = TamedGroup.ActiveAIs
                .Where(x => x.IsHitable)
                .Select(x => new TamedAnimalState(x._smartAiTame)).ToArray();
            
            if(!animalStates.Any()) return;

            // FormatTable runs only when the table exists but the RespawnTime and GroupInstanceId
            // column check fails.
            if (
                DataBaseManager.GameDataBase.IsTableExist<TamedAnimalState>() && 
                !DataBaseManager.GameDataBase.IsColumnExist<TamedAnimalState>("RespawnTime", "GroupInstanceId"))
            {
                Debug.LogError("TamedAnimalState !IsColumnExist GroupInstanceId || RespawnTime");
                DataBaseManager.GameDataBase.FormatTable<TamedAnimalState>();
            }

            DataBaseManager.GameDataBase.Write(animalStates);
        }

        private void Load(string sceneName)
        {
            DataBaseManager.GameDataBase.DropCachedData<TamedAnimalState>();
            var data = DataBaseManager.GameDataBase.GetRecords<TamedAnimalState>(x => x.Scene == sceneName);
            if (data == null) return;

            foreach (var tamedAnimalState in data)
            {
                Debug.Log("[SmartAITameManager] Load: " + tamedAnimalState.PrefabName + " " + sceneName);
                // Saved names are cut at the first space before matching, so a saved "Boar (1)"
                // matches the prefab named "Boar".
                var animal = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(avalibleAnimals.FirstOrDefault(x => x.gameObject.name == tamedAnimalState.PrefabName.Split(' ')[0]).gameObject);
                var animalAi = animal.GetComponent<SmartAI>();
                // Tame raises OnTameThis, so AddTame refills the animal and joins it to the group;
                // SetSnapshot then overwrites those full values with the saved ones.
                animalAi.SmartAiTame.Tame();
                tamedAnimalState.SetSnapshot(animalAi.SmartAiTame);
            }
        }

        private void Unload(string sceneName)
        {
            // Saving first writes the current state of the leaving animals before they are
            // despawned.
            Save(SaveController.GlobalSaveId);
            // Scene names compare case-insensitively; the matches are copied to a list before
            // members are removed.
            var toRemove = TamedGroup.ActiveAIs.Where(x => string.Equals(x.InstanceSave.Scene, sceneName,StringComparison.CurrentCultureIgnoreCase)).ToList();
            foreach (var sAi in toRemove)
            {
                TamedGroup.RemoveMember(sAi);
                AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(sAi.gameObject);
            }
        }
    }
}
