/*
 * Keeps one 3D grid of build pieces per structure in MatrixList and routes placing, replacing,
 * deleting and collapsing pieces through those grids. A piece placed with no root or attachment
 * dot starts a new grid keyed by its own instance id. Otherwise the root's grid is grown at the
 * dot's offset, and the piece gets its parent and grid id and hides the combine parts it shares
 * with side neighbours. Deleting a piece walks the pieces that depend on it, tests each one's
 * stability by build type, and either drops it three rows down or destroys it. Save and load are
 * hooked to SaveController events while the component is enabled and write or rebuild grids from
 * pivot rows and element rows.
 */
using GALMEZA.Game.Build;
using static GALMEZA.Game.Build.SaveLoadMatrix;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Patterns;
using GALMEZA.Portable;
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.Build.Extensions;
using UnityEngine;
using GALMEZA.Game.DataBase;

public class MatrixManager : Singleton<MatrixManager>
{
    public const int MATRIX_SIZE_Y = 3;
    /// <summary>
    /// Evaluates to 4, one more than the grid height constant.
    /// </summary>
    public const int WORLD_SIZE_Y = MATRIX_SIZE_Y + 1;

    /// <summary>
    /// Looked up by linear search on Id, cleared and rebuilt by Loading, and walked in full by
    /// Save.
    /// </summary>
    public List<Matrix<BuildObject>> MatrixList = new List<Matrix<BuildObject>>();

    /// <summary>
    /// The placed item's Unity instance id is both the new grid's Id and the item's MatrixId, so a
    /// later FindMatrixById(item.MatrixId) finds this grid. The grid's rotation is taken from the
    /// item's transform at creation.
    /// </summary>
    public void NewMatrix(BuildData placeItem)
    {
        var newMatrix = new Matrix<BuildObject>(placeItem.GetInstanceID(), placeItem, placeItem.transform.rotation);
        Debug.LogWarning("[MatrixManager] Creating New Matrix: " + placeItem.GetInstanceID());
        placeItem.MatrixId = placeItem.GetInstanceID();
        MatrixList.Add(newMatrix);
    }

    /// <summary>
    /// Returns the first grid with a matching Id, or null if there is none. NewElement and
    /// DeleteElement use the result directly, so the id must already be registered when they run.
    /// </summary>
    public Matrix<BuildObject> FindMatrixById(int id)
    {
        for (int i = 0; i < MatrixList.Count; i++)
        {
            if (MatrixList[i].Id == id)
                return MatrixList[i];
        }
        return null;
    }

    /// <summary>
    /// Shared by every Build call; it holds only the primitives of the most recent call, because
    /// each call destroys and clears the previous ones first.
    /// </summary>
    static List<GameObject> debugPrimitives = new List<GameObject>(10);

    /// <summary>
    /// Spawns one primitive per non-null cell and places it at world position (j, k, i), so the
    /// second index is x, the third is y and the first is z. For example, a piece at
    /// matrix[2][0][1] appears at (0, 1, 2). Walls show as spheres, stairs as quads, poles as
    /// cylinders and all other types as cubes.
    /// </summary>
    public static void Build<T>(T[][][] matrix) where T : BuildObject
    {
        foreach (var item in debugPrimitives)
            Destroy(item);
        debugPrimitives.Clear();

        for (int i = 0; i < matrix.Length; i++)
        {
            for (int j = 0; j < matrix[i].Length; j++)
            {
                for (int k = 0; k < matrix[i][j].Length; k++)
                {
                    GameObject n = null;
                    if (matrix[i][j][k] != null)
                    {
                        switch (matrix[i][j][k].BuildType)
                        {
                            case BuildType.Null:
                                n = GameObject.CreatePrimitive(PrimitiveType.Cube);
                                break;
                            case BuildType.Foundation:
                                n = GameObject.CreatePrimitive(PrimitiveType.Cube);
                                break;
                            case BuildType.Floor:
                                n = GameObject.CreatePrimitive(PrimitiveType.Cube);
                                break;
                            case BuildType.Wall:
                                n = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                                break;
                            case BuildType.Stairs:
                                n = GameObject.CreatePrimitive(PrimitiveType.Quad);
                                break;
                            case BuildType.Pole:
                                n = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
                                break;
                            case BuildType.Roof:
                                n = GameObject.CreatePrimitive(PrimitiveType.Cube);
                                break;
                            // Types without their own case still get a cube, and the type is
                            // logged.
                            default:
                                n = GameObject.CreatePrimitive(PrimitiveType.Cube);
                                Debug.Log("Type not found. " + matrix[i][j][k].BuildType);
                                break;
                        }
                        debugPrimitives.Add(n);
                        n.transform.position = new Vector3(j, k, i);
                    }
                }
            }
        }
    }

    public void PrintMatrix<T>(Matrix<T> matrix) where T : MonoBehaviour
    {

    }

    /// <summary>
    /// THIS FUNCTION DOES NOT CLEANUP(DeActivateCombines) OLD MATRIX (which it belongs)
    /// </summary>
    /// <param name="rootItem"></param>
    /// <param name="placeItem"></param>
    /// <param name="dot"></param>
    public void NewElement(BuildData rootItem, BuildObject placeItem, CarcassDot dot)
    {
        // A missing dot or a missing root both lead to a new grid, but only a BuildData can start
        // one; a plain BuildObject is logged and left outside every grid.
        if (dot == null)
            Debug.LogWarning("[MatrixManager] CREATE NEW MATRIX! NO CarcassDot");

        if (dot == null || rootItem == null)
        {
            if(placeItem as BuildData)
                NewMatrix(placeItem as BuildData);
            else
                Debug.LogWarning("[MatrixManager] CANT CREATE NEW MATRIX! NO DATA");
            return;
        }

        var matrix = FindMatrixById(rootItem.MatrixId);
        // The (int) casts truncate toward zero, so a delta component of 1.7 becomes 1. Dot offsets
        // therefore need to be whole numbers to land on the intended cell.
        matrix.ExpandMatrixWithElement((int)dot.MatrixLocalDelta.x, (int)dot.MatrixLocalDelta.y, (int)dot.MatrixLocalDelta.z, placeItem, rootItem);
        InitialzeElement(matrix, placeItem, rootItem);
    }

    /// <summary>
    /// Hides shared combine parts at the element's first cell in the grid; if the element isn't
    /// found, the index defaults to Vector3.zero. Afterwards it links the element to its root and
    /// to this grid's id.
    /// </summary>
    public void InitialzeElement(Matrix<BuildObject> matrix, BuildObject element, BuildData root)
    {
        DeactivateCombines(matrix, element, matrix.Elements.FindIndexes(element).FirstOrDefault());
        element.Parent = root;
        element.MatrixId = matrix.Id;
    }

    /// <summary>
    /// Only clears the piece from its grid; dependents are not rechecked and the GameObject is not
    /// destroyed.
    /// </summary>
    public void DeleteElement(BuildObject placeItem)
    {
        var matrix = FindMatrixById(placeItem.MatrixId);
        matrix.RemoveElement(placeItem);
    }

    /// <summary>
    /// The replacement inherits the replaced piece's Parent. If the grid can't be found, nothing is
    /// replaced.
    /// </summary>
    public void ReplaceElementWith(BuildObject placedObject, BuildObject replaceWith)
    {
        var matrix = FindMatrixById(placedObject.MatrixId);
        if (matrix == null)
        {
            Debug.LogError("NO MATRIX WTF " + placedObject.MatrixId + " " + placedObject.gameObject.name);
            return;
        }

        matrix.ReplaceElement(placedObject, replaceWith);
        InitialzeElement(matrix, replaceWith, placedObject.Parent);
        PrintMatrix(matrix);
    }

    public void DeleteElementWithDependencies(BuildObject buildObject, Matrix<BuildObject> matrix = null)
    {
        // A MatrixId of 0 is treated as not belonging to any grid, so nothing happens.
        if (buildObject.MatrixId != 0)
        {
            if (matrix == null)
                matrix = FindMatrixById(buildObject.MatrixId);

            if (matrix != null)
            {
                // The position is read before RemoveElement, because afterwards the piece can no
                // longer be found in the grid to locate its dependents.
                Vector3 elementMatrixPos = matrix.Elements.FindIndexes(buildObject).FirstOrDefault();
                matrix.RemoveElement(buildObject);
                MoveDependencies(buildObject, elementMatrixPos, matrix);
                PrintMatrix(matrix);
            }
        }
    }

    /// <summary>
    /// Runs two passes over the root's carcass dots. The first pass removes and destroys unstable
    /// plain pieces. The second pass checks the BuildData pieces against the grid as it stands
    /// after those removals, and for each unstable one moves its dependents, leaving the BuildData
    /// piece itself in place.
    /// </summary>
    public void DeleteDependencies(BuildData buildData, Vector3 buildDataMatrixPosition, Matrix<BuildObject> matrix = null)
    {
        if (buildData == null)
        {
            Debug.LogError("[MatrixManager] Build Data Not Found");
            return;
        }

        if (matrix == null)
            matrix = FindMatrixById(buildData.MatrixId);

        foreach (var dot in buildData.CarcassAsset.Dots)
        {
            var position = buildDataMatrixPosition + dot.MatrixLocalDelta;
            var element = matrix.Elements.GetElement(position);

            if (element == null)
                continue;

            // BuildData pieces are left for the second pass.
            if (element as BuildData)
                continue;

            // The obsolete overload just forwards the piece's BuildType to the other IsStable.
            if (IsStable(matrix, element, buildDataMatrixPosition + dot.MatrixLocalDelta))
                continue;

            matrix.RemoveElement(element);
            Destroy(element.gameObject);
        }


        foreach (var dot in buildData.CarcassAsset.Dots)
        {
            var position = buildDataMatrixPosition + dot.MatrixLocalDelta;
            var element = matrix.Elements.GetElement(position);

            if (element == null)
                continue;

            BuildData buildDataElement = element as BuildData;
            if (buildDataElement == null)
                continue;

            if (IsStable(matrix, buildDataElement, position))
                continue;

            MoveDependencies(buildDataElement, position, matrix);
        }
    }

    /// <summary>
    /// The target cell is three rows lower, while the transform is moved four world units along its
    /// own up axis. On success the piece is removed from all its cells and written to Size.y cells
    /// stacked upward from the new base. For example, a piece with Size.y = 2 at (1,5,1) goes to
    /// (1,2,1) and (1,3,1). If the target cell is taken, the piece is removed and destroyed
    /// instead.
    /// </summary>
    public void DropDownElement(Matrix<BuildObject> matrix, BuildObject buildData, Vector3 buildDataMatrixPosition)
    {
        Vector3 newPosition = buildDataMatrixPosition - Vector3.up * 3f;
        var downPosition = matrix.Elements.GetElement(newPosition);

        if (downPosition == null)
        {
            Debug.LogWarning("[MatrixManager] Move " + buildData.BuildType + " To Free Position " + newPosition);
            buildData.transform.position -= buildData.transform.up * 4f;
            matrix.RemoveElement(buildData);
            matrix.Elements.SetElement(buildData, newPosition);
            for (int i = 0; i < buildData.Size.y; i++)
            {
                matrix.Elements.SetElement(buildData, newPosition + Vector3.up * i);
            }
        }
        else
        {
            Debug.LogError("[MatrixManager] Position Isnt Free " + newPosition);
            matrix.RemoveElement(buildData);
            Destroy(buildData.gameObject);
        }
    }

    /// <summary>
    /// Recurses depth first: each unstable dependent is dropped, then its own dependents are
    /// searched from the position it held before the drop. The recursion stops when
    /// FindDependencies returns null, which happens for stairs, roofs, Null and unknown types.
    /// </summary>
    public void MoveDependencies(BuildObject buildData, Vector3 buildDataMatrixPosition, Matrix<BuildObject> matrix)
    {
        var dependents = FindDependencies(matrix, buildData, buildDataMatrixPosition);

        if (dependents != null)
        {
            Debug.LogWarning("[MatrixManager] Build Object Dependencies " + dependents.Count);
            foreach (var dependent in dependents)
            {
                // Uses the dependent's first cell; a dependent that isn't found resolves to
                // Vector3.zero.
                var position = matrix.Elements.FindIndexes(dependent).FirstOrDefault();
                if (!IsStable(matrix, dependent.BuildType, position))
                {
                    DropDownElement(matrix, dependent, position);
                    MoveDependencies(dependent, position, matrix);
                }
            }
        }
    }

    /// <summary>
    /// Foundations and floors query NotNullElements at the position offset by the piece's Size,
    /// with Vector3.one as the second argument. Walls and poles use (1,0,1) instead. Stairs, roofs
    /// and Null return null. FarmFence and any other unlisted type fall to the default branch,
    /// which logs an error and also returns null.
    /// </summary>
    public List<BuildObject> FindDependencies(Matrix<BuildObject> matrix, BuildObject buildObject, Vector3 matrixPosition)
    {
        switch (buildObject.BuildType)
        {
            case BuildType.Null:
                break;
            case BuildType.Foundation:
                var foundationDependencies = matrix.NotNullElements<BuildObject>(matrixPosition + buildObject.Size, Vector3.one);
                Debug.Log(buildObject.BuildType + " " + foundationDependencies);
                return foundationDependencies;
            case BuildType.Floor:
                var floorDependencies = matrix.NotNullElements<BuildObject>(matrixPosition + buildObject.Size, Vector3.one);
                Debug.Log(buildObject.BuildType + " " + floorDependencies);
                return floorDependencies;
            case BuildType.Wall:
                var wallDependencies = matrix.NotNullElements<BuildObject>(matrixPosition + buildObject.Size, Vector3.one - Vector3.up);
                Debug.Log(buildObject.BuildType + " " + wallDependencies);
                return wallDependencies;
            case BuildType.Stairs:
                return null;
            case BuildType.Pole:
                var poleDependencies = matrix.NotNullElements<BuildObject>(matrixPosition + buildObject.Size, Vector3.one - Vector3.up);
                Debug.Log(buildObject.BuildType + " " + poleDependencies.Count + " " + (matrixPosition + buildObject.Size + Vector3.up));
                return poleDependencies;
            case BuildType.Roof:
                return null;
            default:
                Debug.LogError("[MatrixManager] Type Not Found");
                break;
        }
        Debug.Log("Object Stable " + buildObject.BuildType);
        return null;
    }

    [Obsolete]
    public bool IsStable(Matrix<BuildObject> matrix, BuildObject buildObject, Vector3 matrixPosition)
    {
        return IsStable(matrix, buildObject.BuildType, matrixPosition);
    }

    /// <summary>
    /// Foundations need at least one occupied cell in the (2,0,2) query at their own position.
    /// Floors and roofs need at least 3 occupied cells in the (1,0,1) query one row below. Walls
    /// and poles need at least 1 there. Null, Stairs, FarmFence and unlisted types are always
    /// stable.
    /// </summary>
    public bool IsStable(Matrix<BuildObject> matrix, BuildType BuildType, Vector3 matrixPosition)
    {
        switch (BuildType)
        {
            case BuildType.Null:
                break;
            case BuildType.Foundation:
                var notNullFoundations = matrix.NotNullCount(matrixPosition, (Vector3.one - Vector3.up) * 2);
                if (notNullFoundations == 0)
                    return false;
                break;
            case BuildType.Floor:
                var notNullFloors = matrix.NotNullCount(matrixPosition - Vector3.up, Vector3.right + Vector3.forward);
                if (notNullFloors < 3)
                    return false;
                break;
            case BuildType.Wall:
                var wallNeighbours = matrix.NotNullCount(matrixPosition - Vector3.up, Vector3.one - Vector3.up);
                if (wallNeighbours == 0)
                    return false;
                break;
            case BuildType.Stairs:
                break;
            case BuildType.Pole:
                var poleCount = matrix.NotNullCount(matrixPosition - Vector3.up, Vector3.one - Vector3.up);
                if (poleCount == 0)
                    return false;
                break;
            case BuildType.Roof:
                var notNullRoofNeighbours = matrix.NotNullCount(matrixPosition - Vector3.up, Vector3.right + Vector3.forward);
                if (notNullRoofNeighbours < 3)
                    return false;
                break;
            case BuildType.FarmFence:
                break;
            default:
                break;
        }
        return true;
    }

    /// <summary>
    /// Collects occupied cells in the (2,0,2) horizontal query around the element and keeps only
    /// those whose x offset differs from their z offset. This drops the element's own cell at
    /// offset (0,0); offset (1,0,0) is kept, while (1,0,1) is dropped. For each kept neighbour, the
    /// element disables its combine in direction (element − neighbour), and the neighbour disables
    /// its combine in direction (neighbour − element), both rotated by the grid's rotation. The
    /// neighbour positions are returned.
    /// </summary>
    public static Vector3[] DeactivateCombines(Matrix<BuildObject> matrix, BuildObject buildObject, Vector3 matrixPosition)
    {
        var notNullWalls = matrix.NotNullElementsPositions<BuildObject>(matrixPosition, (Vector3.right + Vector3.forward) * 2).Where(x => (x.value - matrixPosition).x != (x.value - matrixPosition).z).ToList();

        Vector3[] notNullWallsPositions = new Vector3[notNullWalls.Count()];
        for (int i = 0; i < notNullWalls.Count(); i++)
        {
            notNullWallsPositions[i] = notNullWalls[i].value;
            buildObject.SetActiveCombines(matrix.MatrixRotation * (matrixPosition - notNullWalls[i].value), false);
        }

        for (int i = 0; i < notNullWalls.Count(); i++)
        {
            notNullWalls[i].key.SetActiveCombines(matrix.MatrixRotation * (notNullWalls[i].value - matrixPosition), false);
        }

        return notNullWallsPositions;
    }

    /// <summary>
    /// Uses the same neighbour filter as DeactivateCombines but changes only the element's own
    /// combines and returns nothing.
    /// </summary>
    public static void DeactivateCombinesNearby(Matrix<BuildObject> matrix, BuildObject buildObject, Vector3 matrixPosition)
    {
        var notNullWalls = matrix.NotNullElementsPositions<BuildObject>(matrixPosition, (Vector3.right + Vector3.forward) * 2).Where(x => (x.value - matrixPosition).x != (x.value - matrixPosition).z).ToList();
        for (int i = 0; i < notNullWalls.Count(); i++)
        {
            buildObject.SetActiveCombines(matrix.MatrixRotation * (matrixPosition - notNullWalls[i].value), false);
        }
    }

    /// <summary>
    /// Touches both save tables through GetCachedTableOrCreate before any load event arrives.
    /// </summary>
    void OnEnable()
    {
        SaveController.OnSave += Save;
        SaveController.OnLoad += Loading;
        DataBaseManager.GameDataBase.GetCachedTableOrCreate<MatrixData>();
        DataBaseManager.GameDataBase.GetCachedTableOrCreate<MatrixPivot>();
    }

    void OnDisable()
    {
        // Unsubscribes the same handlers, so events raised while the manager is disabled don't
        // reach it.
        SaveController.OnSave -= Save;
        SaveController.OnLoad -= Loading;
    }

    public void Loading(int id)
    {
        List<MatrixPivot> savedPivot = DataBaseManager.GameDataBase.GetCachedTableOrCreate<MatrixPivot>();
        // Both checks return before MatrixList is cleared, so a missing or empty table leaves the
        // current grids untouched.
        if (savedPivot == null || savedPivot.Count == 0)
        {
            Debug.LogError("[MatrixManager] -> SAVED Pivot NOT FOUND");
            return;
        }
        List<MatrixData> savedMatrixData = DataBaseManager.GameDataBase.GetCachedTableOrCreate<MatrixData>();
        if (savedMatrixData == null || savedMatrixData.Count == 0)
        {
            Debug.LogError("[MatrixManager] -> SAVED DATA NOT FOUND");
            return;
        }

        Debug.Log("[MatrixManager] -> LOADING PIVOT: " + savedPivot.Count);
        Debug.Log("[MatrixManager] -> LOADING DATA: " + savedMatrixData.Count);

        MatrixList.Clear();

        // Builds one grid per pivot from the rows with the same MatrixId. A pivot with no rows is
        // logged and skipped, so it produces no grid.
        foreach (MatrixPivot pivot in savedPivot)
        {
            MatrixData[] matrixData = savedMatrixData.Where(x => x.MatrixId == pivot.MatrixId).ToArray();
            if (matrixData.Length == 0)
            {
                Debug.LogError("[Matrix] No data loaded for " + pivot.MatrixId);
                continue;
            }

            MatrixList.Add(new Matrix<BuildObject>(pivot, matrixData, pivot.MatrixId));
        }
    }

    /// <summary>
    /// Exposes loading in the inspector's context menu, using the current global save id.
    /// </summary>
    [ContextMenu("Load")]
    public void Load()
    {
        Loading(SaveController.GlobalSaveId);
    }

    public void Save(int id)
    {
        // With no grids, nothing is written.
        if (MatrixList.Count == 0)
            return;
        PrintMatrix(MatrixList.FirstOrDefault());
        Debug.Log("[MatrixManager] -> SaveGameFiles.");
        Debug.Log("[MatrixManager] -> Matrix Count: " + MatrixList.Count);

        List<MatrixData> matrixData = new List<MatrixData>();
        //Pivot
        MatrixPivot[] matrixPivot = new MatrixPivot[MatrixList.Count];

        for (int i = 0; i < MatrixList.Count; i++)
        {
            var matrix = MatrixList[i];
            // Each pivot stores the grid's id, its rotation as Euler angles, and its Size as a
            // string.
            matrixPivot[i] = new MatrixPivot(matrix.Id, matrix.MatrixRotation.eulerAngles, matrix.Size.ToString());
            //Elements
            for (int j = 0; j < matrix.Elements.Length; j++)
            {
                for (int k = 0; k < matrix.Elements[j].Length; k++)
                {
                    for (int x = 0; x < matrix.Elements[j][k].Length; x++)
                    {
                        var element = matrix.Elements[j][k][x];
                        if (element == null)
                            continue;

                        // A piece spanning several cells is met once per cell, so rows are
                        // de-duplicated by HandlerId across all grids. Pieces without an
                        // InstanceSave all get key 0, so only the first of them is written.
                        int primaryKey = element.InstanceSave ? element.InstanceSave.HandlerId : 0;

                        if (matrixData.Any(data => data.InstanceId == primaryKey))
                            continue;
                        int parentePrimaryKey = 0;
                        // The parent key stays 0 when there is no parent or the parent has no
                        // InstanceSave.
                        if (element.Parent && element.Parent.InstanceSave)
                            parentePrimaryKey = element.Parent.InstanceSave.HandlerId;

                        // The name is cut at the first '(', so "Wall(Clone)" is saved as "Wall".
                        // The index string is written in the order j, x, k, so the cell
                        // Elements[1][2][3] is saved as "(1,3,2)".
                        matrixData.Add(new MatrixData(matrix.Id, element.gameObject.name.Split('(')[0], element.transform.position, element.transform.rotation.eulerAngles, $"({j},{x},{k})", primaryKey, parentePrimaryKey));
                    }
                }
            }
        }
        Debug.Log("[MatrixManager] -> Elements Count: " + matrixData.Count);

        // Hands all element rows and pivots from every grid over in a single call.
        SaveLoadMatrix.Save(matrixData, matrixPivot);

        Debug.Log("[MatrixManager] -> SAVED");
    }
}
