/*
 * Declares a holder of a settable handler ID whose handler setup can take an optional extra
 * integer predicate.
 */
using System;

namespace GALMEZA.Game.SaveLoadModule
{
    public interface IInstanceSave
    {
        int HandlerId { get; set; }
        void InitializeHandler(Predicate<int> extraPredicate = null);
    }
}
