/*
 * Offers a Feed interaction for a tamed, living animal whose health is below 30% or whose hunger
 * is below 80%. Using it reports the feeding to analytics and quests, then adds 40 to health and
 * 500 to hunger.
 */
using GALMEZA.Game.Interact;
using GALMEZA.Game.Person;
using GALMEZA.Services.Analytics;
using UnityEngine;

namespace GALMEZA.Game.AI.Tame
{
    public class FeedTameState : InteractableBase
    {
        public SmartAITame Entity;

        /// <summary>
        /// Entity is checked first because IsFeedEnabled dereferences it.
        /// </summary>
        public override bool IsActive =>
            Entity && IsFeedEnabled;

        public bool IsFeedEnabled =>
            Entity.IsTamed && 
            !Entity.IsDead &&
            (Entity.Health.Percents < .3f || Entity.Hunger.Percents < .8f);

        public override IconPath IconName => IconPath.FeedIcon;

        public override string MenuName => "Feed";

        public override void Use()
        {
            AnalyticsService.SendEvent("Game", "AnimalFeed", "0");
            PlayerStats.Instance.QuestSignal?.Fire(EventConstants.Player.FEED, string.Empty);
            Entity.Health.CurrentValue += 40;
            Entity.Hunger.CurrentValue += 500;
        }
    }
}
