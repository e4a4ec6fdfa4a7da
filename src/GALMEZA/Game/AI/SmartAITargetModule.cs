/*
 * Chooses an attack target for a SmartAI. A coroutine started in Start wakes every half second,
 * rebuilds the candidate list from recent attackers plus filtered nearby objects from
 * EnvironmentManager, and picks the closest hitable one. A follower whose group has an AI leader
 * copies that leader's target instead. Damage reports go through AddEnemyByDamage, and every
 * recorded hit restarts a 15-second timer that empties the attacker list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Person;
using GALMEZA.Patterns;
using GALMEZA.Portable;
using UnityEngine;

namespace GALMEZA.Game.AI
{
    [RequireComponent(typeof(SmartAI))]
    public class SmartAITargetModule : MonoBehaviour
    {
        public SmartAI _entity;

        public EnvironmentObject TargetObject;

        /// <summary>
        /// Handle of the running scan coroutine, kept so StartFinding can stop it before starting
        /// another.
        /// </summary>
        IEnumerator _findEnemyes;

        public bool DebugClearing;

        [Header("Default Smart Ai"), Space(10f)]
        [SerializeField]
        private List<EnvironmentObject> _enemies = new List<EnvironmentObject>();

        private readonly WaitForSeconds _enemiesFindWait = new WaitForSeconds(0.5f);

        [SerializeField]
        private List<EnvironmentObject> _damageEnemies = new List<EnvironmentObject>();

        private WaitForSeconds _clearWait = new WaitForSeconds(15f);
        private IEnumerator _clearAttaingEnemies;

        public SmartAI Entity
        {
            get => _entity ? _entity : _entity = GetComponent<SmartAI>();
            set => _entity = value;
        }

        private void Reset()
        {
        }

        private void Start()
        {
            StartFinding();
        }

        [ContextMenu("StartFinding")]
        public void StartFinding()
        {
            // Stopping the previous loop keeps a second call, such as one from the context menu
            // after Start, from running two scans at once.
            if (_findEnemyes != null)
            {
                StopCoroutine(_findEnemyes);
            }

            _findEnemyes = FindEnemyes();
            StartCoroutine(_findEnemyes);
        }

        public void SetActive(bool state)
        {
            // Both lists and the target are cleared whichever value state has.
            _enemies.Clear();
            _damageEnemies.Clear();
            TargetObject = null;
        }

        private IEnumerator FindEnemyes()
        {
            while (true)
            {
                // Waiting before the first scan means no target is chosen during the first half
                // second.
                yield return _enemiesFindWait;
                _enemies.Clear();
                _enemies.AddRange(_damageEnemies);

                // The entity scans on its own when it is single or leading, or when its group has
                // no AI leader to copy from.
                if (Entity.IsSingleOrLeader() || !Entity.Group.LeaderAI)
                {
                    if (EnvironmentManager.Instance)
                    {
                        EnemyesClearing(EnvironmentManager.Instance.GetEnvironment(Entity.SelfTransform, Entity.Data.ReactionRadius));
                        TargetObject = Entity.transform.position.Closest(_enemies.Where(x => x.IsHitable).ToArray());
                    }
                }
                else
                {
                    TargetObject = Entity.Group.LeaderAI.Target.TargetObject;
                }
            }

            // ReSharper disable once IteratorNeverReturns
        }

        /// <summary>
        /// Appends to _enemies each entry that resolves to an EnvironmentObject on itself or a
        /// parent, unless its FoodChain is -1 or it is a group member, the group leader or this
        /// object. Duplicates are not removed, so an attacker that is also nearby can appear twice.
        /// </summary>
        public void EnemyesClearing(List<EnvironmentObject> enemyesDirty)
        {
            for (int i = 0; i < enemyesDirty.Count; i++)
            {
                EnvironmentObject eo = enemyesDirty[i].GetComponentInParent<EnvironmentObject>();

                if (eo == null)
                {
                    if (DebugClearing)
                    {
                        Debug.Log("EnvironmentObject == null " + enemyesDirty[i].gameObject);
                    }

                    continue;
                }

                if (eo.Balance.FoodChain == -1)
                {
                    continue;
                }

                if (Entity.Group)
                {
                    if (Entity.Group.HasMember(eo as SmartAI))
                    {
                        if (DebugClearing)
                        {
                            Debug.Log("HasMember!");
                        }

                        continue;
                    }

                    if (Entity.Group.Leader == eo.transform)
                    {
                        if (DebugClearing)
                        {
                            Debug.Log("Leader!");
                        }

                        continue;
                    }
                }

                if (eo.transform != null && eo.transform == transform)
                {
                    if (DebugClearing)
                    {
                        Debug.Log("Transform " + enemyesDirty[i].gameObject);
                    }

                    continue;
                }

                _enemies.Add(eo);
            }
        }

        /// <summary>
        /// Records an attacker once, skipping the entity's own leader, and also adds it to
        /// _enemies, though TargetObject only changes on the next scan.
        /// </summary>
        public void AddDamageEnemy(EnvironmentObject eo)
        {
            if (!_damageEnemies.Contains(eo) && !Entity.CompareLeader(eo.transform))
            {
                _damageEnemies.Add(eo);
                _enemies.Add(eo);
            }

            // Every call restarts the countdown, so the list empties 15 seconds after the latest
            // hit: hits at 0 s and 10 s clear it at 25 s.
            if (_clearAttaingEnemies != null)
            {
                StopCoroutine(_clearAttaingEnemies);
            }

            _clearAttaingEnemies = ClearAttaingEnemies();
            StartCoroutine(_clearAttaingEnemies);
        }

        public void AddEnemyByDamage(EnvironmentObject eo)
        {
            if (eo == null)
            {
                return;
            }

            if (eo == Entity)
            {
                return;
            }

            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            switch (Entity.State)
            {
                case SmartAI.SmartAiState.GroupPart:
                    // A follower with an AI leader passes the attacker to the leader's module and
                    // later copies the target the leader picks.
                    if (Entity.Group.LeaderAI)
                    {
                        Entity.Group.LeaderAI.Target.AddEnemyByDamage(eo);
                    }
                    else
                    {
                        AddDamageEnemy(eo);
                    }

                    break;
                case SmartAI.SmartAiState.Single:
                case SmartAI.SmartAiState.GroupLeader:
                    AddDamageEnemy(eo);
                    break;
                case SmartAI.SmartAiState.Undefined:
                default:
                    Debug.LogWarning("Entity.State Warning");
                    break;
            }
        }

        private IEnumerator ClearAttaingEnemies()
        {
            yield return _clearWait;
            // Only the attacker list is emptied; _enemies keeps them until the next scan rebuilds
            // it.
            _damageEnemies.Clear();
        }
    }
}
