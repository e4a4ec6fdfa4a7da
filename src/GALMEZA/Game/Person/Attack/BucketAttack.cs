/*
 * Bucket tool. On the peak it looks for a DropBase along the crosshair ray, with trigger colliders
 * included. If the drop is pickup-able and its PickupTime is 0, it collects the drop toward the
 * player's animator position. Durability is spent only when a drop is collected.
 */
using GALMEZA.Game.Environment;
using GALMEZA.Game.Interact;
using GALMEZA.Game.Person.Equip;
using UnityEngine;
using static CnControls.CnInputManager;

namespace GALMEZA.Game.Person.Attack
{
    public class BucketAttack : AttackWeapon
    {
        public override Enums.AttackType Type => Enums.AttackType.Bucket;

        public override void OnPeak(Ray ray)
        {
            // The ray parameter is ignored in favour of the crosshair's ray.
            // QueryTriggerInteraction.Collide lets trigger colliders count as hits.
            var drop = PlayerAttack.GetHitted<DropBase>(CrossHair.CrossHairUIController.Instance.attackRay, out _, 0.3f, QueryTriggerInteraction.Collide);

            if (!drop)
            {
                Debug.Log($"drop not found");
                return;
            }
            
            // A drop that is not pickup-able, or whose PickupTime is not 0, is left alone and
            // costs no durability.
            if (drop.IsPickupAble && drop.PickupTime == 0)
            {
                drop.GetDrop(PlayerAttack.Animator.transform.position);
                
                PlayerEquipManager.Instance.Disdurable(PlayerAttack.EquipedWeaponDurability, PlayerAttack.EquipedWeapon);
            }
        }
    }
}
