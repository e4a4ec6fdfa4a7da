/*
 * Turns a jagged grid of build pieces, indexed [x][z][y], into three same-shaped grids of
 * positions, prefab names and rotations. These match the PlaceItemsMatrix, itemID and rotation
 * arrays that Matrix reads back from a SerializableMatrix. It also scans a box of cells around a
 * centre in a Matrix<BuildObject>, either to count occupied cells or to collect occupants of a
 * type, optionally with their coordinates. Each converter copies lengths row by row, so ragged
 * input keeps its shape.
 */
using System.Collections.Generic;
using GALMEZA.Game.Build;
using GALMEZA.Portable;
using UnityEngine;

namespace GALMEZA.Game.Build.Extensions
{
    public static class BuildExtensions
    {
        public static Vector3[][][] ToVector3(this BuildObject[][][] placeItems)
        {
            Vector3[][][] elements = new Vector3[placeItems.Length][][];
            for (int x = 0; x < placeItems.Length; x++)
            {
                elements[x] = new Vector3[placeItems[x].Length][];
                for (int z = 0; z < placeItems[x].Length; z++)
                {
                    elements[x][z] = new Vector3[placeItems[x][z].Length];

                    for (int y = 0; y < placeItems[x][z].Length; y++)
                    {
                        if (placeItems[x][z][y] != null)
                        {
                            elements[x][z][y] = (placeItems[x][z][y]).transform.position;
                        }
                        else
                        {
                            // Empty cells become Vector3.zero, the same value a piece standing at
                            // the world origin produces.
                            elements[x][z][y] = Vector3.zero;
                        }
                    }
                }
            }

            return elements;
        }

        public static string[][][] ToObjectId(this BuildObject[][][] elements)
        {
            string[][][] id = new string[elements.Length][][];
            for (int x = 0; x < elements.Length; x++)
            {
                id[x] = new string[elements[x].Length][];
                for (int z = 0; z < elements[x].Length; z++)
                {
                    id[x][z] = new string[elements[x][z].Length];

                    for (int y = 0; y < elements[x][z].Length; y++)
                    {
                        if (elements[x][z][y] != null)
                        {
                            // Keeps the text before the first '(', so a pooled copy named
                            // "Wall(Clone)" is saved as "Wall". A name without '(' is kept whole.
                            id[x][z][y] = (elements[x][z][y]).gameObject.name.Split('(')[0];
                        }
                        else
                        {
                            // An empty string marks an empty cell; the SerializableMatrix
                            // constructor skips cells whose id is null or empty.
                            id[x][z][y] = string.Empty;
                        }
                    }
                }
            }

            return id;
        }

        public static Quaternion[][][] ToRotation(this BuildObject[][][] elements)
        {
            Quaternion[][][] rotation = new Quaternion[elements.Length][][];
            for (int x = 0; x < elements.Length; x++)
            {
                rotation[x] = new Quaternion[elements[x].Length][];
                for (int z = 0; z < elements[x].Length; z++)
                {
                    rotation[x][z] = new Quaternion[elements[x][z].Length];

                    for (int y = 0; y < elements[x][z].Length; y++)
                    {
                        if (elements[x][z][y] != null)
                        {
                            rotation[x][z][y] = (elements[x][z][y]).transform.rotation;
                        }
                        else
                        {
                            // default is the all-zero quaternion, not identity.
                            rotation[x][z][y] = default;
                        }
                    }
                }
            }

            return rotation;
        }

        /// <summary>
        /// Counts occupied cells in the box reaching size cells on each side of position.
        /// </summary>
        public static int NotNullCount(this Matrix<BuildObject> matrix, Vector3 position, Vector3 size)
        {
            int c = 0;
            // Bounds are inclusive on both ends after truncating casts. Position (2,0,2) with size
            // (1,0,1) scans x 1..3, z 1..3 and y 0..0, i.e. 9 cells. Casts truncate toward zero,
            // so -0.5 becomes 0.
            for (int x = (int) (position.x - size.x); x < (int) (position.x + size.x) + 1; x++)
            {
                for (int z = (int) (position.z - size.z); z < (int) (position.z + size.z) + 1; z++)
                {
                    for (int y = (int) (position.y - size.y); y < (int) (position.y + size.y) + 1; y++)
                    {
                        BuildObject e = matrix.Elements.GetElement(x, z, y);
                        // Counts cells, not distinct pieces, so a piece spanning several y cells
                        // adds one per cell.
                        if (e != null) c++;
                    }
                }
            }

            return c;
        }

        /// <summary>
        /// Same box scan as NotNullCount, but returns the occupants that are of type T.
        /// </summary>
        public static List<T> NotNullElements<T>(this Matrix<BuildObject> matrix, Vector3 position, Vector3 size)
            where T : class
        {
            List<T> elements = new List<T>();
            for (int x = (int) (position.x - size.x); x < (int) (position.x + size.x) + 1; x++)
            {
                for (int z = (int) (position.z - size.z); z < (int) (position.z + size.z) + 1; z++)
                {
                    for (int y = (int) (position.y - size.y); y < (int) (position.y + size.y) + 1; y++)
                    {
                        BuildObject e = matrix.Elements.GetElement(x, z, y);
                        switch (e)
                        {
                            // The type pattern fails for null, so empty cells and occupants that
                            // are not T are skipped. A tall piece appears once per cell it fills.
                            case T _:
                                elements.Add(e as T);
                                break;
                        }
                    }
                }
            }

            return elements;
        }

        /// <summary>
        /// Like NotNullElements, but pairs each occupant with the cell where it was found.
        /// </summary>
        public static List<Pair<T, Vector3>> NotNullElementsPositions<T>(this Matrix<BuildObject> matrix,
            Vector3 position, Vector3 size) where T : class
        {
            List<Pair<T, Vector3>> elements = new List<Pair<T, Vector3>>();
            for (int x = (int) (position.x - size.x); x < (int) (position.x + size.x) + 1; x++)
            {
                for (int z = (int) (position.z - size.z); z < (int) (position.z + size.z) + 1; z++)
                {
                    for (int y = (int) (position.y - size.y); y < (int) (position.y + size.y) + 1; y++)
                    {
                        BuildObject e = matrix.Elements.GetElement(x, z, y);
                        switch (e)
                        {
                            case T _:
                                // The cell coordinates are stored in x, y, z order, although the
                                // grid is indexed [x][z][y].
                                elements.Add(new Pair<T, Vector3>
                                {
                                    key = e as T,
                                    value = new Vector3(x, y, z)
                                });
                                break;
                        }
                    }
                }
            }

            return elements;
        }
    }
}
