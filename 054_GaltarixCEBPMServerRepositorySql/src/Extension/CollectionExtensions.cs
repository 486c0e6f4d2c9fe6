/*
 * Adds a chainable AddRange to Collection<T> that appends items in enumeration order and returns
 * the same collection for further calls.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Extension
{
    internal static class CollectionExtensions
    {
        public static Collection<T> AddRange<T>(this Collection<T> thisCollection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                thisCollection.Add(item);
            }
            return thisCollection;
        }
    }
}
