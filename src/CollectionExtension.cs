/*
 * Extension helpers for List, Dictionary and System.Array: guarded adds, an insert-or-replace and
 * a default-returning lookup on dictionaries, an index removal that builds a shorter copy, and an
 * in-place random shuffle. Each method stands alone and none keeps state between calls.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CollectionExtension {

    /// <summary>
    /// Skips a null item, so the list only gains non-null Unity objects.
    /// </summary>
    public static void AddCheckNull<T>(this List<T> list_, T tSource) where T : Object
    {
        if (tSource != null)
            list_.Add(tSource);
    }

    public static void SetValue<T>(this List<T> List_ , T tsource)
    {
        if (List_ != null)
        {
            List_.Add(tsource);
        }
    }

    /// <summary>
    /// Adds only when Contains finds no equal item, so repeated calls with the same object leave
    /// one copy.
    /// </summary>
    public static void AddCheckContaint<T>(this List<T> list, T tSource) where T : Object
    {
        if (list.Contains(tSource) == false)
            list.Add(tSource);
    }

    /// <summary>
    /// An existing key is removed and re-added with the new value; a missing key is simply
    /// inserted.
    /// </summary>
    public static void ChangeValue<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
    {
        if (dict.ContainsKey(key))
        {
            dict.Remove(key);
            dict.Add(key, value);
        }
        else
        {
            dict.Add(key, value);
        }

    }

    /// <summary>
    /// Returns default(Tvalue) for a missing key or a null dictionary, for example 0 for an int
    /// map, instead of throwing.
    /// </summary>
    public static Tvalue GetValue<Tkey, Tvalue>(this Dictionary<Tkey, Tvalue> dict, Tkey key)
    {
        if (dict == null)
            dict = new Dictionary<Tkey, Tvalue>();

        if (dict.ContainsKey(key))
            return dict[key];
        else
            return default(Tvalue);

    }


    /// <summary>
    /// Copies every element except the one at index into an array one shorter, keeping the original
    /// order: removing index 1 from [a, b, c] gives [a, c].
    /// </summary>
    public static void Remove<T>(this System.Array array, int index , out T[] array_) where T : class 
    {
        int mSet = 0;
        T[] t = new T[array.Length - 1];
        if (index <= array.Length)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (i != index)
                {
                    t[mSet] = array.GetValue(i) as T;
                    mSet++;
                }
                else
                {
                    Debug.Log("item need remove : " + array.GetValue(index));
                }
            }

        }
        array_ = t;
        Debug.Log("array item : " + array_.Length);
    }
    /// <summary>
    /// Fisher-Yates shuffle: with 3 items it picks k in 0..2 and swaps that item into slot 2, then
    /// picks k in 0..1 for slot 1.
    /// </summary>
    public static void Shuffle<T>(this List<T> list) where T : Object
    {
        int n = list.Count;
        System.Random rnd = new System.Random();
        while (n > 1)
        {
            int k = (rnd.Next(0, n) % n);
            n--;
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
