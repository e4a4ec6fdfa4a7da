/*
 * Weighted random choice over a list of key and weight pairs. Lists built from dictionaries are
 * sorted ascending by weight. PeekRandomPair draws a number within the total weight and walks the
 * running sum, so each pair wins in proportion to its weight. RedistributeWeights sets one weight
 * and spreads the change evenly over the rest, keeping the total.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GALMEZA
{
    public class WeightPair<T>
    {
        public WeightPair(T key, float value)
        {
            Key = key;
            Value = value;
        }

        public T Key { get; set; }
        public float Value { get; set; }
    }

    //Создание основного списка и пополнение его элементами для дальнейшего выбора 
    public static class WeightedListExtensions
    {
        private const float RANGE_MIN = 0f;
        private const float RANGE_MAX = 100f;

        public static void Add<T>(this List<WeightPair<T>> list, T key, float value)
        {
            list.Add(new WeightPair<T>(key, value));
        }

        //Запись данных по заранее заданному весу
        public static List<WeightPair<T>> CreateWeightedList<T>(Dictionary<T, float> weights)
        {
            List<WeightPair<T>> weightList = new List<WeightPair<T>>();
            foreach(KeyValuePair<T, float> data in weights) {
                weightList.Add(new WeightPair<T>(data.Key, data.Value));
            }
            SortByWeights(weightList);
            return weightList;
        }

        public static List<WeightPair<T>> CreateWeightedList<T>(Dictionary<T, int> weights)
        {
            List<WeightPair<T>> weightList = new List<WeightPair<T>>();
            foreach(KeyValuePair<T, int> data in weights) {
                weightList.Add(new WeightPair<T>(data.Key, data.Value));
            }
            SortByWeights(weightList);
            return weightList;
        }

        //Выбор случайного из существующих элементов
        public static T PeekRandomKey<T>(this List<WeightPair<T>> weights)
        {
            if (weights.Count == 0)
            {
                return default(T);
            }      

            return PeekRandomPair(weights).Key;
        }

        public static WeightPair<T> GetPair<T>(this List<WeightPair<T>> weights, T key) where T : System.IComparable<T>
        {
            // First throws InvalidOperationException when no key compares equal.
            return weights.First(x => x.Key.CompareTo(key) == 0);
        }

        //Перерасчет процентного соотношения заранее выбранного значения
        public static void RedistributeWeights<T>(this List<WeightPair<T>> weights, WeightPair<T> changedPair, float newWeight) where T : System.IComparable<T>
        {
            // Example: with A 10, B 30, C 60 and A set to 40, the difference is -30 and each part
            // is -15. B becomes 15 and C becomes 45, and the total stays 100.
            float wDiffTotal = changedPair.Value - newWeight;
            // With a single pair there is no other pair to take the difference, so the total
            // changes.
            float wDiffPart = weights.Count > 1 ? wDiffTotal / (weights.Count - 1) : 0f;
            foreach (WeightPair<T> weight in weights)
            {
                if (weight.Key.CompareTo(changedPair.Key) == 0)
                {
                    weight.Value = newWeight;
                }
                else
                {
                    weight.Value += wDiffPart;
                }
            }
            SortByWeights(weights);
        }

        //Получения случайного значения исходя из заранее заданных весов
        public static WeightPair<T> PeekRandomPair<T>(this List<WeightPair<T>> weights)
        {
            float wTotal = 0f;
            foreach (WeightPair<T> weight in weights)
            {
                wTotal += weight.Value;
            }
          
            // Unity's float Random.Range includes its maximum, so the draw can equal the total.
            // Example: with weights 10, 30, 60 and a draw of 35, the running sum first exceeds it
            // at 40, so the second pair is returned.
            float randomValue = Random.Range(RANGE_MIN, wTotal);

            float pick = 0f;
            foreach (WeightPair<T> weight in weights)
            {
                pick += weight.Value;
                if (randomValue < pick)
                {
                    return weight;
                }
            }
           
            // Reached when the draw equals the total and no running sum exceeds it. An empty list
            // throws here, which PeekRandomKey avoids by checking first.
            return weights.Last();
        }

        //Сортировка весов
        public static void SortByWeights<T>(this List<WeightPair<T>> weights)
        {
            // Sorts in ascending order. List.Sort is not stable, so equal weights may swap, but
            // order does not change the odds.
            weights.Sort(delegate(WeightPair<T> pair1, WeightPair<T> pair2) {
                return pair1.Value.CompareTo(pair2.Value);
            });
        }
    }
}
