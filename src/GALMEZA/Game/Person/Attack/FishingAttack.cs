/*
 * Fishing rod. OnPeak starts the CorkFlying coroutine, which spawns the float if needed and throws
 * it forward against the Water and Ground layers. The coroutine then waits until ProcessThrow
 * reports what the float landed on. If it landed on Water with a DropBase, FishingSystem starts;
 * otherwise the float is despawned. OnEnd runs at the end of the attack and whenever FishingSystem
 * raises OnFishingBreak; it despawns the float and wears down the rod. While a float exists,
 * Update redraws the line from the float to the rod tip every frame.
 */
using System;
using System.Collections;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Enums;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Fishing;
using GALMEZA.Game.Interact;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.Tips;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using static CnControls.CnInputManager;
using EnvironmentObject = GALMEZA.Game.Environment.EnvironmentObject;
using Object = UnityEngine.Object;

namespace GALMEZA.Game.Person.Attack
{
    public class FishingAttack : AttackWeapon
    {
        private ArrowScript _cork;

        /// <summary>
        /// Holds the running cast coroutine. It is non-null from OnPeak until the cast resolves.
        /// </summary>
        public System.Collections.IEnumerator _corkFlying;

        /// <summary>
        /// The DropBase on the Water-tagged object the last throw landed on, or null.
        /// </summary>
        public DropBase WaterFound;

        /// <summary>
        /// Set by ProcessThrow. CorkFlying waits on it before deciding what to do with the float.
        /// </summary>
        public bool Processed;

        [Header("Префаб поплавка:")] 
        [SerializeField] 
        private GameObject _corkPrefab; //Префаб поплавка

        [SerializeField]
        private Transform _fishingRodSpawnDot;

        private Transform _bendTransform;

        [Header("Сегменты удочки (гнущиеся):")]
        [SerializeField] 
        private int _bendBones = 4;

        public override Enums.AttackType Type => Enums.AttackType.Fishing;

        public override bool CanStart(Animator Animator)
        {
            bool check = PlayerAttack.GetSupply(PlayerAttack.EquipedWeapon) != null;

            if (!check)
            {
                TipsManager.Instance.AddTip("Wrong Supply Equiped.", 3);
            }

            return check;
        }

        public override bool PauseCondition()
        {
            // The attack counts as paused while a cast is in flight and while FishingSystem
            // reports that it is active.
            return _corkFlying != null || FishingSystem.Instance.IsActive;
        }

        public override void OnPeak(Ray ray)
        {
            Debug.Log("Fishing OnPeak");

            _corkFlying = CorkFlying();
            StartCoroutine(_corkFlying);
        }
        
        public override void OnEnd()
        {
            Debug.Log("Fishing OnEnd");
            
            // Despawning before wearing the rod means that even an OnFishingBreak arriving in the
            // middle of the attack removes the float.
            DespawnCork();
            
            if (PlayerEquipManager.Instance && PlayerAttack)
            {
                PlayerEquipManager.Instance.Disdurable(PlayerAttack.EquipedWeaponDurability, PlayerAttack.EquipedWeapon);
            }
        }

        public System.Collections.IEnumerator CorkFlying()
        {
            // Reset before the throw, so the wait loop below blocks until ProcessThrow runs for
            // this cast.
            Processed = false;

            if (_cork == null)
            {
                // A float left over from an earlier cast that was never despawned is reused
                // instead of spawning another.
                _cork = CorkCreating();
            }
        
            BendFunc(1);

            _cork.Initialize(5);
            // The layer mask sets one bit per layer, combining Water and Ground, so the throw
            // stops on either.
            _cork.StartThrow(PlayerAttack.transform.forward, (1 << (int)Layers.PhysicLayers.Water) | (1 << (int)Layers.PhysicLayers.Ground), ProcessThrow);
            
            BendFunc(0);
            
            while (!Processed)
            {
                yield return null;
            }
            
            if (WaterFound != null)
            {
                FishingSystem.Instance.StartFishing();
            }
            else
            {
                DespawnCork();
            }
            
            // Cleared last, so PauseCondition stays true until fishing has started or the float is
            // gone.
            _corkFlying = null;
        }

        private void OnEnable()
        {
            FishingSystem.OnFishingBreak += OnEnd;
        }

        private void OnDisable()
        {
            FishingSystem.OnFishingBreak -= OnEnd;
        }

        private void Update()
        {
            if (_cork)
            {
                // The line runs between two points, the float's position and the rod spawn point,
                // and is refreshed every frame because both can move.
                _cork.LineSetActive(new[]{_cork.transform.position, _fishingRodSpawnDot.position});
            }
        }

        public void ProcessThrow(Transform catchedTransform)
        {
            Processed = true;
            Debug.Log("ProcessThrow" + catchedTransform.gameObject.name);

            // Only Water-tagged objects count. If the object has no DropBase, WaterFound is null
            // and CorkFlying despawns the float.
            if (catchedTransform.CompareTag("Water"))
            {
                WaterFound = catchedTransform.GetComponent<DropBase>();
            }
            else
            {
                WaterFound = null;
            }
        }

        private ArrowScript CorkCreating()
        {
            if (!_corkPrefab)
            {
                return null;
            }

            var cork = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(_corkPrefab).GetComponent<ArrowScript>();

            cork.transform.position = _fishingRodSpawnDot.position;
            // The float is moved to the scene root, so it does not follow the rod after it is
            // thrown.
            cork.transform.parent = null;
            
            return cork;
        }

        private void DespawnCork()
        {
            if (!_cork)
            {
                return;
            }
            
            AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(_cork.gameObject);
            _cork = null;
        }
        
        private void BendFunc(float bendForce)
        {
            if (!_bendTransform)
            {
                return;
            }

            var bone = _bendTransform;

            // Walks up from _bendTransform through _bendBones transforms, setting each one's z
            // rotation to bendForce degrees. With the default of 4, it changes the start bone and
            // its three nearest parents.
            for (var i = 0; i < _bendBones; i++)
            {
                bone.localEulerAngles = Vector3.forward * bendForce;
                bone = bone.parent;
            }
        }
    }
}
