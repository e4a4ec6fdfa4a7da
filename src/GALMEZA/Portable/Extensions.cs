/*
 * Extension methods that find the nearest point, component or raycast hit to a position, and that
 * work with T[][][] grids stored as [x][z][y]. The nearest-item methods each scan once comparing
 * squared distances and keep the first strictly smaller one. They differ only in what they return
 * when nothing is found. The grid helpers convert between Vector3 positions (x, y, z) and that
 * index order and bound-check through CheckOutOfRange. Out-of-range reads return default values
 * and out-of-range writes return false.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using UnityEngine;

namespace GALMEZA.Portable
{
    public static class Extensions
    {
        #region Serializable Classes

        /// <summary>
        /// Serializable so Unity can show and save these pairs in the inspector.
        /// </summary>
        [Serializable]
        public class GameObjectVector3Pair
        {
            public GameObject first;
            public Vector3 second;
        }

        [Serializable]
        public class Pair<T1, T2>
        {
            public T1 key;
            public T2 value;
        }

        #endregion          

        #region Vector3 Extensions

        /// <summary>
        /// Squared distance skips the square root but keeps the same ordering; on ties the earliest
        /// dot wins. With no dots an error is logged and the zero vector returned.
        /// </summary>
        public static Vector3 Closest(this Vector3 destination, params Vector3[] dots)
        {
            float nearest = Mathf.Infinity;
            float calc = Mathf.Infinity;
            int num = -1;

            for (int i = 0; i < dots.Length; i++)
            {
                calc = (destination - dots[i]).sqrMagnitude;
                if (calc < nearest)
                {
                    nearest = calc;
                    num = i;
                }
            }

            if (num < 0)
            {
                Debug.LogError("num < 0 num < 0 num < 0");
                return Vector3.zero;
            }

            return dots[num];
        }

        /// <summary>
        /// Measures to each component's transform position; an empty list gives null.
        /// </summary>
        public static T Closest<T>(this Vector3 destination, List<T> source) where T : MonoBehaviour
        {
            float nearest = Mathf.Infinity;
            float calc = Mathf.Infinity;
            int num = -1;

            for (int i = 0; i < source.Count; i++)
            {
                calc = (destination - source[i].transform.position).sqrMagnitude;
                if (calc < nearest)
                {
                    nearest = calc;
                    num = i;
                }
            }

            if (num < 0) return null;

            return source[num];
        }

        public static T Closest<T>(this Vector3 destination, params T[] source) where T : MonoBehaviour
        {
            int num = -1;
            float nearest = Mathf.Infinity;
            float calc = Mathf.Infinity;
            for (int i = 0; i < source.Length; i++)
            {
                calc = (destination - source[i].transform.position).sqrMagnitude;
                if (calc < nearest)
                {
                    nearest = calc;
                    num = i;
                }
            }
            if (num < 0) return null;
            return source[num];
        }

        /// <summary>
        /// Same search with the array as receiver; an empty array yields a zero vector without
        /// logging.
        /// </summary>
        public static Vector3 Nearest(this Vector3[] dots, Vector3 target)
        {
            var nearest = Mathf.Infinity;
            var calc = Mathf.Infinity;
            var num = -1;

            for (int i = 0; i < dots.Length; i++)
            {
                calc = (target - dots[i]).sqrMagnitude;
                if (calc < nearest)
                {
                    nearest = calc;
                    num = i;
                }

            }

            return num >= 0 ? dots[num] : new Vector3();
        }

        #endregion

        #region RaycastHit

        /// <summary>
        /// Compares hit points; an empty array returns a default-constructed RaycastHit.
        /// </summary>
        public static RaycastHit Nearest(this RaycastHit[] hits, Vector3 target)
        {
            var nearest = Mathf.Infinity;
            var calc = Mathf.Infinity;
            var num = -1;

            for (int i = 0; i < hits.Length; i++)
            {
                calc = (target - hits[i].point).sqrMagnitude;
                if (calc < nearest) { nearest = calc; num = i; }

            }
            return num >= 0 ? hits[num] : new RaycastHit();
        }
        #endregion
        #region Multi dimensial Arrays

        /// <summary>
        /// Components are compared before any cast, so with an x length of 4, x = 3 is inside but
        /// 3.5 counts as outside; bounds come from mas[0] and mas[0][0], so every row is taken to
        /// share those lengths.
        /// </summary>
        public static bool CheckOutOfRange<T>(this T[][][] mas, Vector3 position)
        {
            if (position.x < 0 || position.z < 0 || position.y < 0) return true;
            if (mas.Length - 1 < position.x) return true;
            if (mas[0].Length - 1 < position.z) return true;
            if (mas[0][0].Length - 1 < position.y) return true;

            return false;
        }

        /// <summary>
        /// Takes (x, y, z) while the array is stored [x][z][y], so callers pass y before z here.
        /// </summary>
        public static bool CheckOutOfRange<T>(this T[][][] mas, int x, int y, int z)
        {
            if (x < 0 || z < 0 || y < 0) return true;
            if (mas.Length - 1 < x) return true;
            if (mas[0].Length - 1 < z) return true;
            if (mas[0][0].Length - 1 < y) return true;

            return false;
        }

        /// <summary>
        /// Positions come back as Vector3(x, y, z), swapped from the [x][z][y] storage; matching
        /// uses Unity's == on objects.
        /// </summary>
        public static List<Vector3> FindIndexes<T>(this T[][][] matrix, T item) where T : MonoBehaviour
        {
            var list = new List<Vector3>();
            for (int x = 0; x < matrix.Length; x++)
                for (int z = 0; z < matrix[x].Length; z++)
                    for (int y = 0; y < matrix[x][z].Length; y++)
                    {
                        if (matrix[x][z][y] == item)
                            list.Add(new Vector3(x, y, z));
                    }

            return list;
        }

        /// <summary>
        /// Returns the first match in x, then z, then y order, or null if none.
        /// </summary>
        public static T FirstOrDefault<T>(this T[][][] matrix, Expression<Func<T, bool>> predicateExpression) where T : MonoBehaviour
        {
            for (int x = 0; x < matrix.Length; x++)
                for (int z = 0; z < matrix[x].Length; z++)
                    for (int y = 0; y < matrix[x][z].Length; y++)
                    {
                        if (predicateExpression.Compile().Invoke(matrix[x][z][y]))
                            return matrix[x][z][y];
                    }

            return null;
        }

        /// <summary>
        /// Stops at the first match; returns the zero vector when item is not present.
        /// </summary>
        public static Vector3 FindIndex<T>(this T[][][] matrix, T item) where T : MonoBehaviour
        {
            for (int x = 0; x < matrix.Length; x++)
                for (int z = 0; z < matrix[x].Length; z++)
                    for (int y = 0; y < matrix[x][z].Length; y++)
                    {
                        if (matrix[x][z][y] == item)
                            return new Vector3(x, y, z);
                    }

            return new Vector3();
        }

        /// <summary>
        /// Argument order is (x, z, y), matching storage, and is reordered for CheckOutOfRange.
        /// </summary>
        public static T GetElement<T>(this T[][][] mas, int x, int z, int y) // получить эл-т массива если такого нет - возвр нул.
        {
            if (mas.CheckOutOfRange(x, y, z))
                return default; // default - значение по умолчанию для любго типа Т - int или string или тип класса- для класса это null

            return mas[x][z][y];
        }

        /// <summary>
        /// Scans from position - size to position + size inclusive on each axis: x 5 with size 1
        /// visits 4, 5 and 6. Casts truncate toward zero. Cells outside the grid read as null, and
        /// Unity's bool conversion drops them along with null or destroyed entries.
        /// </summary>
        public static T[] GetElements<T>(this T[][][] mas, Vector3 position, Vector3 size) where T : MonoBehaviour
        {
            var list = new List<T>();
            for (int xPos = (int)(position.x - size.x); xPos < (int)(position.x + size.x) + 1; xPos++)
                for (int zPos = (int)(position.z - size.z); zPos < (int)(position.z + size.z) + 1; zPos++)
                    for (int yPos = (int)(position.y - size.y); yPos < (int)(position.y + size.y) + 1; yPos++)
                    {
                        if (mas.GetElement(xPos, zPos, yPos))
                            list.Add(mas.GetElement(xPos, zPos, yPos));
                    }

            return list.ToArray();
        }

        /// <summary>
        /// Truncates each component, so (2.9, 0, 1.7) reads mas[2][1][0].
        /// </summary>
        public static T GetElement<T>(this T[][][] mas, Vector3 vector) // предпочтителен такой вариант.
        {
            return mas.GetElement((int)vector.x, (int)vector.z, (int)vector.y);
        }

        public static bool SetElement<T>(this T[][][] mas, T element, Vector3 vector)
        {
            return mas.SetElement(element, (int)vector.x, (int)vector.z, (int)vector.y);
        }

        /// <summary>
        /// Writes nothing and returns false when the cell is outside the grid.
        /// </summary>
        public static bool SetElement<T>(this T[][][] mas, T element, int x, int z, int y)
        {
            if (mas.CheckOutOfRange(x, y, z))
                return false;

            mas[x][z][y] = element;

            return true;
        }

        public static bool CheckElements<T>(this T[][][] mas)
        {


            return false;
        }
        #endregion    
    }
}
