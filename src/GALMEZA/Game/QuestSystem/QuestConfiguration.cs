/*
 * Defines the quest system's shared vocabulary: string keys for quest data, the states a quest can
 * be in, and the kinds of action a quest can track.
 */
using Newtonsoft.Json;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Enums;
using UnityEngine;

namespace GALMEZA.Game.QuestSystem
{
    /// <summary>
    /// String keys for localization, reward kinds, the completion condition, additional data and
    /// observers. Their casing varies, as in Coins, progress_percent and o_getItem, so each must be
    /// copied exactly.
    /// </summary>
    public static class QuestConstants
    {
        public const string LOCALIZATION_TITLE_KEY = "Title";
        public const string LOCALIZATION_PHRASE_KEY = "Phrase";

        public const string REWARD_COINS = "Coins";
        public const string REWARD_EXP = "Exp";
        public const string REWARD_ITEM = "Item";
        public const string REWARD_QUEST = "Quest";

        public const string CONDITION_COMPLETE = "c_complete";

        public const string ADDITIONAL_COUNT = "Count";
        public const string ADDITIONAL_LEVEL = "Level";
        public const string ADDITIONAL_SPRITE_NAME = "SpriteName";
        public const string ADDITIONAL_PROGRESS_PERCENT = "progress_percent";
        public const string ADDITIONAL_PROGRESS = "progress";
        public const string ADDITIONAL_NAME = "Name";
        public const string ADDITIONAL_CATEGORY = "Category";

        public const string OBSERVER_EAT = "o_eat";
        public const string OBSERVER_FEED = "o_feed";
        public const string OBSERVER_PLACE = "o_place";
        public const string OBSERVER_CRAFT = "o_craft";
        public const string OBSERVER_SLEEP = "o_sleep";
        public const string OBSERVER_GET_ITEM = "o_getItem";
        public const string OBSERVER_HAS_ITEM = "o_hasItem";
    }
}

namespace GALMEZA.Game.QuestSystem
{
    /// <summary>
    /// Unknown is 0, so an unset state reads as Unknown rather than New.
    /// </summary>
    public enum QuestState
    {
        Unknown,
        New,
        InProgress,
        Complete,
        RewardApplied,
        Failed
    }
}

namespace GALMEZA.Game.QuestSystem
{
    /// <summary>
    /// Implicit values run from Place 0 to Timer 17; adding a member anywhere but the end renumbers
    /// the members after it.
    /// </summary>
    public enum ActionType
    {
        Place,
        Craft,
        Sleep,
        GetItem,
        Attack,
        Tame,
        OpenMenu,
        HasItem,
        Equip,
        Eat,
        HasWorkbench,
        Feed,
        Level,
        Unlock,
        Harvest,
        Parameter,
        Use,
        Timer
    }
}
