/*
 * Persists, for each object, the game time at which it may reappear, keyed by scene name plus
 * handler id in SaveController's key store. Save stores the current game time plus RespawnTime.
 * Load either removes the object while the wait is still running, or lets it stay and deletes the
 * key once the time has passed.
 */
using System;
using System.Globalization;
using GALMEZA.Game.Environment;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.SaveLoadModule
{
    public class RespawnModule : InstanceSave,IRespawnable
    {
        #region Fields

        public bool _respawn;
        [SerializeField] private float _respawnTime = 0;

        #endregion Fields

        #region Properties

        public bool IsInited => RespawnTime >= 0 && _handlerId != 0;
        public bool Respawn { get => _respawn; set => _respawn = value; }
        public float RespawnTime { get => _respawnTime; set => _respawnTime = value; }

        #endregion Properties

        #region API

        [ContextMenu("Initialize In Editor")]
        public void InitializeRespawn(float respawnTime = -1)
        {
            InitializeHandler();

            // The default of -1 keeps the serialized RespawnTime. A positive result turns
            // respawning on, while zero turns it off.
            if (respawnTime != -1)
            {
                RespawnTime = respawnTime;
            }

            Respawn = RespawnTime > 0;
        }

        public void Save(int saveId)
        {
            if (_handlerId == 0)
            {
                Debug.LogWarning("[RespawnModule] SaveGameFiles Not Initialized " + gameObject.name);
                return;
            }

           // The time is written as an invariant-culture string, so Load can parse it back
           // whatever the device locale.
           string respawnTime = TimeManager.CurrentDateTime.AddSeconds(RespawnTime).ToString(CultureInfo.InvariantCulture);
            Debug.Log("[RespawnModule] -> Save " + gameObject.name + " | Id : " + _handlerId + " | RespawnTime : " + respawnTime);
            SaveController.WriteKey(Scene + _handlerId, respawnTime, saveId);
        }

        public void Load(int saveId)
        {
            if (_handlerId == 0 || string.IsNullOrEmpty(Scene))
            {
                return;
            }

            if (!SaveController.HasKey(Scene + _handlerId, saveId))
            {
                return;
            }

            string respawnTimeString = SaveController.GetKey<string>(Scene + _handlerId, saveId);
            if (string.IsNullOrEmpty(respawnTimeString))
            {
                return;
            }

            // Objects that do not respawn and have a saved key are despawned through the pool on
            // every load while that key exists.
            if (!Respawn)
            {
                SmartPool.Instance.Despawn(this.gameObject);
                return;
            }

            DateTime respawnTime = DateTime.Parse(respawnTimeString, CultureInfo.InvariantCulture);
            // Example: with RespawnTime 60, a save at game time T stores T+60s. Loading at T+30s
            // destroys the object; loading at T+90s keeps it and deletes the key, so later loads
            // leave it alone.
            if (DateTime.Compare(TimeManager.CurrentDateTime, respawnTime) <= 0)
            {
                Destroy(gameObject);
            }
            else
            {
                Debug.Log("[RespawnModule] -> Respawned: " + Scene + _handlerId + saveId);
                SaveController.DeleteKey(Scene + _handlerId, saveId);
            }
        }
		
        #endregion API
    }
}
