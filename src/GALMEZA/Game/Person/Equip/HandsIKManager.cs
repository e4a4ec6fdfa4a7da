/*
 * The hands' IK targets for each kind of weapon: a pair holds where the left and the right hand go
 * when a weapon of its AttackType is in the hands. SetActivePair picks the pair of the weapon just
 * equipped (none when no pair has its AttackType), turns that pair's targets on and the others off.
 */
using System;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Enums;
using UnityEngine;

namespace GALMEZA.Game.Person.Equip
{
    public class HandsIKManager : MonoBehaviour
    {
        [Serializable]
        public class HandsPair
        {
            public AttackType AttackType;
            public Transform LeftHand;
            public Transform RightHand;
        }

        public HandsPair[] Pairs = new HandsPair[0];

        private HandsPair _activePair;

        public void SetActivePair(Weapon weapon)
        {
            _activePair = null;
            foreach (var pair in Pairs)
            {
                if (pair.AttackType == weapon.AttackType)
                {
                    _activePair = pair;
                    break;
                }
            }

            foreach (var pair in Pairs)
            {
                SetTargetActive(pair.LeftHand, pair == _activePair);
                SetTargetActive(pair.RightHand, pair == _activePair);
            }
        }

        private static void SetTargetActive(Transform target, bool state)
        {
            if (target)
            {
                target.gameObject.SetActive(state);
            }
        }
    }
}
