/*
 * Holds a growable 3D grid of MonoBehaviour parts as jagged arrays indexed [x][z][y], together
 * with an id and a rotation. A grid can start empty or around a single item, or be rebuilt from
 * either of two save formats by spawning pooled prefabs into its cells. Placement is relative:
 * ExpandMatrixWithElement finds a root element and calls ExpandMatrix to enlarge the arrays,
 * shifting old cells when growing toward negative indices. It then asks SetElement to fill one
 * cell per unit of the piece's Size.y. ReplaceElement and RemoveElement act on every cell that
 * holds an element, since tall pieces occupy several.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Patterns;
using GALMEZA.Portable;
using GALMEZA.Portable.Pool;
using GALMEZA.Plugins.Splunk;
using UnityEngine;

namespace GALMEZA.Game.Build
{
    [Serializable]
    public class Matrix<T> where T : MonoBehaviour
    {
        public int Id;
        public T[][][] Elements;
        public Quaternion MatrixRotation;

        /// <summary>
        /// A new grid is a single empty cell.
        /// </summary>
        public Matrix() => Elements = this.CreateMatrix(1, 1, 1);

        public Matrix(int id, T item, Quaternion matrixRotation)
        {
            Id = id;
            Elements = this.CreateMatrix(1, 1, 1);
            Elements = FillMatrixWithElement(item, Elements);
            MatrixRotation = matrixRotation;
        }

        /// <summary>
        /// A matrixID of 0 returns early, leaving Id 0 and Elements null; Size then reports zero.
        /// </summary>
        public Matrix(SerializableMatrix sm)
        {
            Debug.Log("[Matrix] -> Creating new. matrixID: " + sm.matrixID);
            if (sm.matrixID == 0)
                return;

            Id = sm.matrixID;
            // Dimensions come from the first row and column, so the saved arrays are expected to
            // be rectangular.
            Elements = this.CreateMatrix(sm.PlaceItemsMatrix.Length, sm.PlaceItemsMatrix[0].Length,
                sm.PlaceItemsMatrix[0][0].Length);
            for (int x = 0; x < sm.PlaceItemsMatrix.Length; x++)
            {
                for (int z = 0; z < sm.PlaceItemsMatrix[x].Length; z++)
                {
                    for (int y = 0; y < sm.PlaceItemsMatrix[x][z].Length; y++)
                    {
                        // An empty id marks an empty cell and spawns nothing.
                        if (String.IsNullOrEmpty(sm.itemID[x][z][y]))
                            continue;
                        GameObject spawn =
                            SmartPool.Instance.Spawn("BuildPrimitives/" +
                                                     DataBaseManager.GetResourcesPath(sm.itemID[x][z][y]));

                        spawn.transform.position = sm.PlaceItemsMatrix[x][z][y];
                        spawn.transform.rotation = sm.rotation[x][z][y];

                        // Unlike the pivot-based constructor, this does not place pieces: only the
                        // cell and MatrixId are set.
                        IMatrixPart component = spawn.GetComponent<IMatrixPart>();
                        Elements[x][z][y] = component as T;
                        component.MatrixId = sm.matrixID;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds a saved grid: each saved part is spawned where it stood, placed under its saved
        /// instance id and set at its grid position; parts then get back their saved parent.
        /// </summary>
        public Matrix(SaveLoadMatrix.MatrixPivot pivot, SaveLoadMatrix.MatrixData[] data, int id)
        {
            Id = id;
            MatrixRotation = Quaternion.Euler(pivot.EulerRotation);
            Vector3 size = pivot.MatrixSize;
            // Arguments go in x, z, y order, so the pivot's z size is the second dimension.
            Elements = this.CreateMatrix((int) size.x, (int) size.z, (int) size.y);
            Dictionary<int, BuildObject> placed = new Dictionary<int, BuildObject>();
            foreach (var item in data)
            {
                GameObject spawn = SmartPool.Instance.Spawn("BuildPrimitives/" + DataBaseManager.GetResourcesPath(item.ObjectId));
                spawn.transform.position = item.ParsedPosition;
                spawn.transform.rotation = Quaternion.Euler(item.EulerRotation);
                BuildObject build = spawn.GetComponent<BuildObject>();
                // MatrixId is set before Place, so AddToSave skips SaveController registration
                // whenever id is nonzero.
                build.MatrixId = id;
                build.InstanceSave.HandlerId = item.InstanceId;
                build.Place(build.InstanceSave, true);
                SetElement(item.ParsedMatrixPosition, build);
                placed[item.InstanceId] = build;
            }
            // Parents are linked in a second pass, so a part listed before its parent still finds
            // it. An unknown root id leaves Parent unchanged, and a parent that is not a BuildData
            // becomes null through the as cast.
            foreach (var item in data)
            {
                BuildObject parent;
                if (placed.TryGetValue(item.RootInstanceId, out parent))
                {
                    placed[item.InstanceId].Parent = parent as BuildData;
                }
            }
        }

        public Vector3 Size
        {
            get
            {
                // Reorders the [x][z][y] lengths into (x, y, z), reading them from the first row
                // and column.
                if (Elements != null)
                    return new Vector3(Elements.Length, Elements[0][0].Length, Elements[0].Length);
                return Vector3.zero;
            }
        }

        public T[][][] CreateMatrix(int newX, int newZ, int newY)
        {
            // Every cell starts as null.
            T[][][] resultMatrix = new T[newX][][];
            for (int x = 0; x < resultMatrix.Length; x++)
            {
                resultMatrix[x] = new T[newZ][];
                for (int z = 0; z < resultMatrix[x].Length; z++)
                {
                    resultMatrix[x][z] = new T[newY];
                }
            }

            return resultMatrix;
        }

        /// <summary>
        /// Fills the array in place and returns that same array.
        /// </summary>
        public static T[][][] FillMatrixWithElement(T element, T[][][] matrix)
        {
            for (int x = 0; x < matrix.Length; x++)
            {
                for (int z = 0; z < matrix[x].Length; z++)
                {
                    for (int y = 0; y < matrix[x][z].Length; y++)
                    {
                        matrix[x][z][y] = element;
                    }
                }
            }

            return matrix;
        }

        public void ExpandMatrix(int xDelta, int yDelta, int zDelta, T rootItem)
        {
            // Only the first index found for rootItem is used as the anchor.
            var indexes = Elements.FindIndexes(rootItem);
            if (indexes.Count == 0)
            {
                Debug.Log("Element not Found " + rootItem);
                return;
            }

            Vector3 rootIndex = indexes[0];

            int x = (int) rootIndex.x + xDelta;
            int z = (int) rootIndex.z + zDelta;
            int y = (int) rootIndex.y + yDelta;

            // Tests the target cell, root + delta; the grid is rebuilt only if it falls outside.
            // Each axis then grows by the absolute value of its delta, even an axis whose target
            // already fits.
            if (GALMEZA.Portable.Extensions.CheckOutOfRange(Elements, x, y, z))
            {
                int xLen = Elements.Length + Mathf.Abs(xDelta);
                int zLen = Elements[0].Length + Mathf.Abs(zDelta);
                int yLen = Elements[0][0].Length + Mathf.Abs(yDelta);

                T[][][] resultMatrix = CreateMatrix(xLen, zLen, yLen);

                // Growing toward negative indices shifts every old cell by |delta| (delta *
                // sign(delta)), so the target lands at index 0. Example: with x length 2, the root
                // at x 0 and xDelta -1, the target is -1. The new length is 3, old cells move to x
                // 1..2 and the target becomes x 0. Positive deltas append at the end without
                // shifting.
                int xTransformDelta = 0;
                if (xDelta < 0)
                {
                    xTransformDelta = xDelta * Math.Sign(xDelta);
                }

                int zTransformDelta = 0;
                if (zDelta < 0)
                {
                    zTransformDelta = zDelta * Math.Sign(zDelta);
                }

                int yTransformDelta = 0;
                if (yDelta < 0)
                {
                    yTransformDelta = yDelta * Math.Sign(yDelta);
                }

                for (int i = 0; i < Elements.Length; i++)
                {
                    for (int j = 0; j < Elements[i].Length; j++)
                    {
                        for (int k = 0; k < Elements[i][j].Length; k++)
                        {
                            resultMatrix[i + xTransformDelta][j + zTransformDelta][k + yTransformDelta] =
                                Elements[i][j][k];
                        }
                    }
                }

                Elements = resultMatrix;
            }
        }

        /// <summary>
        /// Checks against the first row and column lengths. The arguments are x, y, z although the
        /// array is [x][z][y]. With lengths x 2, z 3 and y 4, (1, 3, 2) is inside, and any y of 4
        /// is outside.
        /// </summary>
        public static bool CheckOutOfRange(int x, int y, int z, T[][][] mas)
        {
            if (x < 0 || z < 0 || y < 0)
                return true;
            if (mas.Length - 1 < x)
                return true;
            if (mas[0].Length - 1 < z)
                return true;
            if (mas[0][0].Length - 1 < y)
                return true;
            return false;
        }

        public void ExpandMatrixWithElement(int xDelta, int yDelta, int zDelta, T newItem, T rootItem)
        {
            // A zero delta would target the root's own cell, so it throws an exception.
            if (zDelta == 0 && xDelta == 0 && yDelta == 0)
                throw new Exception("No delta");
            Debug.Log("[MatrixManager] Expand Delta: " + xDelta + "," + yDelta + "," + zDelta);

            Vector3 size = Vector3.zero;

            BuildObject build = newItem as BuildObject;
            if (build)
            {
                size = build.Size;
            }

            // A piece taller than one cell needs Size.y - 1 extra rows above the target. For
            // example, Size.y 3 with yDelta 1 expands by 3 in y. Non-BuildObject items have size
            // zero and add nothing.
            ExpandMatrix(xDelta, yDelta + (int) Mathf.Clamp(size.y - 1, 0, size.y - 1), zDelta, rootItem);
            // The root is looked up again because a negative-delta expansion has moved it.
            var rootIndex = Elements.FindIndexes(rootItem);
            if (rootIndex.Count == 0)
                SplunkController.Instance.LogException("[Matrix] Cant Find Root",
                    "New Object: " + newItem +
                    " Root Object: " + rootItem.gameObject.name);
            // If the root was not found, this logs and falls back to (0,0,0).
            Vector3 root = rootIndex.FirstOrDefault();
            int x = (int) root.x + xDelta;
            int y = (int) root.y + yDelta;
            int z = (int) root.z + zDelta;
            Debug.Log($"finalX _ {x}; finalY _ {y}; finalZ _ {z}");
            // An occupied target is logged with the whole grid printed; nothing is inserted.
            if (Elements[Mathf.Abs(x)][Mathf.Abs(z)][Mathf.Abs(y)] != null)
            {
                Singleton<MatrixManager>.Instance.PrintMatrix(this);
                Debug.Log($"Final Pos [{Mathf.Abs(x)} {Mathf.Abs(y)} {Mathf.Abs(z)}]");
                SplunkController.Instance.LogException("[Matrix] Try to change existing",
                    $"Final Pos [{Mathf.Abs(x)} {Mathf.Abs(y)} {Mathf.Abs(z)}]");
                return;
            }

            SetElement(new Vector3(x, y, z), build);
        }

        /// <summary>
        /// Writes build into Size.y stacked cells upward from matrixPosition's y. For example,
        /// Size.y 2 at (1,0,3) fills Elements[1][3][0] and [1][3][1]. Out-of-range cells are logged
        /// and skipped while the others are still written. A fractional Size.y rounds up, because
        /// the loop runs while i &lt; Size.y.
        /// </summary>
        public void SetElement(Vector3 matrixPosition, BuildObject build)
        {
            Debug.Log("[Matrix] SetElement " + matrixPosition);
            for (int i = 0; i < build.Size.y; i++)
            {
                if (!GALMEZA.Portable.Extensions.CheckOutOfRange(Elements, (int) matrixPosition.x, (int) matrixPosition.y + i,
                    (int) matrixPosition.z))
                {
                    Elements[(int) matrixPosition.x][(int) matrixPosition.z][(int) matrixPosition.y + i] =
                        build as T;
                }
                else
                {
                    Debug.LogError("Out Of Range!");
                    Debug.LogError("Matrix Size:" + Size);
                    Debug.LogError("Incert Position:" + matrixPosition + i);
                    SplunkController.Instance.LogException(
                        $"[Out Of Range] Insert ({matrixPosition.x},{matrixPosition.z},{matrixPosition.y}), i: {i}; )",
                        string.Empty);
                }
            }
        }

        public void RemoveElement(T element) => ReplaceElement(element, null);

        /// <summary>
        /// Replaces every cell holding element, which covers pieces spanning several y cells;
        /// RemoveElement uses this with null.
        /// </summary>
        public void ReplaceElement(T element, T replace)
        {
            List<Vector3> indexes = Elements.FindIndexes(element);
            for (int i = 0; i < indexes.Count; i++)
            {
                Elements[(int) indexes[i].x][(int) indexes[i].z][(int) indexes[i].y] = replace;
            }
        }

        /// <summary>
        /// Logs one line per x slice: the slice index, then each cell's world position or NULL,
        /// walking z then y.
        /// </summary>
        public void OutPut(T[][][] matrix)
        {
            for (int x = 0; x < matrix.Length; x++)
            {
                string outputLog = x.ToString();
                for (int z = 0; z < matrix[x].Length; z++)
                {
                    for (int y = 0; y < matrix[x][z].Length; y++)
                    {
                        outputLog += "\t\t" + (matrix.GetElement(x, z, y) != null
                            ? matrix[x][z][y].transform.position.ToString()
                            : "NULL");
                    }
                }

                Debug.Log(outputLog);
            }
        }

        /// <summary>
        /// Elements.Length counts only the x dimension.
        /// </summary>
        public override string ToString() => $"Id: {Id} , Elements.Count: {Elements.Length} ";
    }
}
