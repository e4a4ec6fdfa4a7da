/*
 * A building part with a matrix id that places itself from a save and can optionally be recorded
 * in the save.
 */
using GALMEZA.Game.SaveLoadModule;
using UnityEngine;

namespace GALMEZA.Game.Build
{
    public interface IMatrixPart
    {
        int MatrixId { get; set; }

        void Place(IInstanceSave save, bool addToSave);
    }
}
