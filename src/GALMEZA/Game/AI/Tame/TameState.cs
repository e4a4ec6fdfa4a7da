/*
 * Offers a half-second Tame interaction for an untamed animal below 5% health, for example under
 * 10 of 200. It opens the player canvas, inventory and item transfer screen aimed at that animal,
 * whose receiver accepts AnimalFeed and tames it when the item moves.
 */
using GALMEZA.Game.Farm.UI;
using GALMEZA.Game.Interact;
using GALMEZA.Game.UI;
using UnityEngine;

namespace GALMEZA.Game.AI.Tame
{
    public class TameState : InteractableBase
    {
        public const float TameHealth = 0.05f;

        public SmartAITame Entity;

        public override float InteractTime => 0.5f;

        public override bool IsActive => 
            Entity && IsTameEnabled;

        public bool IsTameEnabled => Entity && Entity.Health.Percents < TameHealth && !Entity.IsTamed;

        public override IconPath IconName => IconPath.FeedIcon;

        public override string MenuName => "Tame";

        public override void Use()
        {
            Debug.Log("TameEnabled");
            OpenInventory();
        }

        public void OpenInventory()
        {
            var itemTransferUIController = GameUIManager.Instance
                .SetActiveController<PlayerCanvasUIController>(true)
                .SetActiveController<InventoryMenuUIController>(true)
                .SetActiveController<ItemTransferUIController>(true);
            itemTransferUIController.Initialize(Entity);
           
        }
    }
}
