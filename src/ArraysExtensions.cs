/*
 * Random-pick helpers for lists, arrays and sequences; they return the type default for null or
 * empty lists and arrays, and for empty sequences.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ArraysExtensions
{
    public static T PeekRandom<T>(this List<T> list)
    {
        if (list.IsNullOrEmpty()) return default(T);
        // The int Random.Range excludes its maximum, so the index runs from 0 to Count - 1.
        return list[Random.Range(0, list.Count)];
    }

    public static T PeekRandom<T>(this T[] list)
    {
        if (list == null || list.Length == 0) return default(T);
        return list[Random.Range(0, list.Length)];
    }


    public static T PopRandomItem<T>(this List<T> list)
    {
        var temp = PeekRandom(list);
        // Remove drops the first element equal to the picked value, so with duplicates it need not
        // be the one at the picked index.
        list.Remove(temp);
        return temp;
    }

    public static bool IsNullOrEmpty<T>(this List<T> list)
    {
        return list == null || list.Count == 0;
    }

    public static T PeekRandom<T>(this IEnumerable<T> collection)
    {
        // An empty sequence gives Range(0, 0) = 0, and ElementAtOrDefault(0) returns default; the
        // sequence is enumerated twice.
        return collection.ElementAtOrDefault(Random.Range(0, collection.Count()));
    }
}
