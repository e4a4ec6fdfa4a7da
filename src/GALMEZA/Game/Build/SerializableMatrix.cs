/*
 * Turns a three-level jagged grid of BuildObject into parallel jagged arrays of object ids,
 * rotations and positions that can be serialized, and turns it back into a Matrix<BuildObject>
 * through Cast. ListSerializableMatrix gives XmlSerializer a named root for lists or arrays of
 * these grids.
 */
namespace GALMEZA.Game.Build
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Extensions;
    using UnityEngine;
    using Debug = UnityEngine.Debug;

    [Serializable]
    public struct SerializableMatrix
    {
        public SerializableMatrix(int matrixID, string[][][] itemID, Quaternion[][][] rotation,
            Vector3[][][] PlaceItemsMatrix)
        {
            this.itemID = itemID;
            this.matrixID = matrixID;
            this.rotation = rotation;
            this.PlaceItemsMatrix = PlaceItemsMatrix;
        }

        /// <summary>
        /// A grid without any BuildData produces an empty value, with null arrays and matrixID 0. A
        /// matrixID of 0 with a null itemID therefore marks a grid that had nothing to save.
        /// </summary>
        public SerializableMatrix(BuildObject[][][] elements, int matrixId)
        {
            var buildData = Find(elements);

            if (buildData == null)
            {
                Debug.LogWarning("All Element");
                itemID = null;
                matrixID = 0;
                rotation = null;
                PlaceItemsMatrix = null;
            }
            else
            {
                itemID = elements.ToObjectId();
                matrixID = matrixId;
                rotation = elements.ToRotation();
                PlaceItemsMatrix = elements.ToVector3();
            }
        }

        public string[][][] itemID;
        public int matrixID;

        public Quaternion[][][] rotation;
        public Vector3[][][] PlaceItemsMatrix;

        public static Matrix<BuildObject> Cast(SerializableMatrix source)
        {
            return new Matrix<BuildObject>(source);
        }

        /// <summary>
        /// Walks each level, then each row, then each cell, and returns the first element that is a
        /// BuildData, or null when there is none. The constructor uses the result only to decide
        /// whether the grid is worth saving.
        /// </summary>
        public static BuildObject Find(BuildObject[][][] elements)
        {
            foreach (var level in elements)
            {
                foreach (var horizont in level)
                {
                    foreach (var vertical in horizont)
                    {
                        if (vertical != null && vertical is BuildData)
                        {
                             return vertical;
                        }
                    }
                }
            }

            return null;
        }
        
        public override string ToString()
        {
            return $"{nameof(SerializableMatrix)},{matrixID},{itemID}";
        }
    }

    [Serializable]
    [XmlRoot("ListSerializableMatrix")]
    public class ListSerializableMatrix
    {
        public List<SerializableMatrix> SerializableMatrix;
        public SerializableMatrix[] SerializableMatrix2;
    }
}
