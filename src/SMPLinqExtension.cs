/*
 * Adds a DistinctBy operator to IEnumerable sequences.
 */
using System;
using System.Collections.Generic;

public static class SMPLinqExtension
{
    /// <summary>
    /// Lazily yields the first element for each key in source order: for keys 1, 2, 1 it yields the
    /// first and second elements.
    /// </summary>
    public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
    {
        HashSet<TKey> seenKeys = new HashSet<TKey>();
        foreach (TSource element in source)
        {
            if (seenKeys.Add(keySelector(element)))
            {
                yield return element;
            }
        }
    }
}
