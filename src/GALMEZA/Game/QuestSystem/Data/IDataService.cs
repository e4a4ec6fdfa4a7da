/*
 * Loads quest and quest-giver configs into the caller's ref collections and takes a callback for
 * completion.
 */
using GALMEZA.Game.QuestSystem.Configuration;
using System;
using System.Collections.ObjectModel;

namespace GALMEZA.Game.QuestSystem.Data
{
    public interface IDataService
    {
        void Load(ref ReadOnlyCollection<QuestConfig> configurationList, ref ReadOnlyCollection<QuestGiverConfig> questGivers, Action completeCallback);
    }
}
