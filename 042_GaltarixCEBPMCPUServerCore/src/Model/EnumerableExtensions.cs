using System;
using System.Collections.Generic;

namespace Galtarix.CEBPM.CPUServer.Core.Model
{
    /// <summary>
    /// Extensions over sequences.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Returns the first element with the lowest key, or the default value for an empty sequence.
        /// </summary>
        public static TSource LowestOrDefault<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (keySelector == null) throw new ArgumentNullException("keySelector");

            Comparer<TKey> comparer = Comparer<TKey>.Default;
            TSource lowest = default(TSource);
            TKey lowestKey = default(TKey);
            bool found = false;
            foreach (TSource item in source)
            {
                TKey key = keySelector(item);
                if (!found || comparer.Compare(key, lowestKey) < 0)
                {
                    lowest = item;
                    lowestKey = key;
                    found = true;
                }
            }

            return lowest;
        }
    }
}
