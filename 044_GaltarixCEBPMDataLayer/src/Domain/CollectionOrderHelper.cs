namespace Galtarix.CEBPM.DataLayer.Domain
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Keeps the order of an unordered persistent collection as a list of row ids stored beside it.
    /// </summary>
    internal static class CollectionOrderHelper
    {
        private const char Separator = ',';

        /// <summary>
        /// Writes the ids in collection order.
        /// </summary>
        public static string SerializeCollectionOrder(IEnumerable<string> ids)
        {
            return string.Join(Separator.ToString(), ids);
        }

        /// <summary>
        /// Reads the ids written by <see cref="SerializeCollectionOrder"/>.
        /// </summary>
        public static IEnumerable<string> GetDatabaseRowIds(string order)
        {
            return string.IsNullOrEmpty(order)
                ? Enumerable.Empty<string>()
                : order.Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Sorts the collection in place by the stored order; items the order does not know keep
        /// their relative order after the known ones.
        /// </summary>
        public static void RestoreCollectionOrder<T>(IList<T> collection, string order, Func<T, string> getId)
        {
            var positions = GetDatabaseRowIds(order)
                .Select((id, index) => new { id, index })
                .GroupBy(p => p.id)
                .ToDictionary(g => g.Key, g => g.First().index);
            if (positions.Count == 0 || collection.Count < 2)
            {
                return;
            }

            var sorted = collection
                .Select((item, index) => new { item, index })
                .OrderBy(p =>
                {
                    int position;
                    string id = getId(p.item);
                    return id != null && positions.TryGetValue(id, out position) ? position : int.MaxValue;
                })
                .ThenBy(p => p.index)
                .Select(p => p.item)
                .ToList();

            for (int i = 0; i < sorted.Count; i++)
            {
                if (!ReferenceEquals(collection[i], sorted[i]))
                {
                    collection[i] = sorted[i];
                }
            }
        }
    }
}
