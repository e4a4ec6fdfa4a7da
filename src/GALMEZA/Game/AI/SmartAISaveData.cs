/*
 * Stores persisted snapshots of creatures. InstanceSaveData carries the HandlerId primary key and
 * scene of an InstanceSave. SmartAISaveData adds health, transform, source name, group id and
 * respawn time. Transforms are stored as strings and parsed back lazily when SetSnapshot applies a
 * snapshot to a creature.
 */
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.DataBase;
using GALMEZA.Patterns;
using SQLite4Unity3d;
using UnityEngine;

namespace GALMEZA.Game.AI
{
    public class SmartAISaveData : InstanceSaveData
    {
        public Vector3 _positionCached;
        public Vector3 _rotationCached;

        public SmartAISaveData()
        {
        }
        public SmartAISaveData(SmartAI ai):base(ai.InstanceSave)
        {
            HandlerId = ai.InstanceSave.HandlerId;
            /// Get current state
            SourceName = ai.SourceName;
            // GroupInstanceId stays 0 when the creature has no group, or its group has no
            // InstanceSave.
            if (ai.Group && ai.Group.InstanceSave)
            {
                GroupInstanceId = ai.Group.InstanceSave.HandlerId;
            }
            CurrentHealth = ai.Health.CurrentValue;
            // Vector3.ToString with "F3" keeps three decimals, so (1.25, 0, 3) becomes "(1.250,
            // 0.000, 3.000)". Only the x component of the scale is stored.
            Position = ai.transform.position.ToString("F3");
            Rotation = ai.transform.rotation.eulerAngles.ToString("F3");
            Scale = ai.transform.localScale.x;
        }


        /// <summary>
        /// Writes HandlerId and Scene back to the InstanceSave, then health and the transform. A
        /// Scale of 0 or less leaves the current scale untouched.
        /// </summary>
        public void SetSnapshot (SmartAI ai) {
            SetSnapshot(ai.InstanceSave);
            ai.Health.CurrentValue=CurrentHealth;
            ai.transform.position = globalPosition;
            ai.transform.rotation = Quaternion.Euler(eulerRotation);
            if (Scale > 0)
                ai.transform.localScale = Vector3.one * Scale;
        }
        public string RespawnTime { get; set; }
        
        public float CurrentHealth { get; set; }
        public string Position { get; set; }

        public Vector3 globalPosition
        {
            get
            {
                // Vector3.zero marks the cache as empty, so a saved position of exactly zero is
                // parsed again on every read.
                if (_positionCached == Vector3.zero)
                {
                    _positionCached = Position.ToVector();
                }
                return _positionCached;
            }
        }
        
        public string Rotation { get; set; }
        public Vector3 eulerRotation
        {
            get
            {
                // Uses the same zero-as-empty caching as globalPosition.
                if (_rotationCached == Vector3.zero)
                {
                    _rotationCached = Rotation.ToVector();
                }
                return _rotationCached;
            }
        }

        public float Scale { get; set; }
        public string SourceName { get; set; }
        public int GroupInstanceId { get; set; }
    }
    public class InstanceSaveData
    {
        public InstanceSaveData(){}

        public InstanceSaveData(InstanceSave InstanceSave) {
            HandlerId = InstanceSave.HandlerId;
            Scene = InstanceSave.Scene;
        }

        /// <summary>
        /// HandlerId is the primary key that the save and load predicates match on.
        /// </summary>
        [PrimaryKey]
        public int HandlerId { get; set; }

        public string Scene { get; set; }

        public void SetSnapshot (InstanceSave InstanceSave) {
            InstanceSave.HandlerId = HandlerId;
            InstanceSave.Scene = Scene;
        }
    }
}
