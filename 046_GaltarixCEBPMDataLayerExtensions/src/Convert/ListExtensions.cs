using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    /// <summary>
    /// Moves items of lists that mirror the order of repository collections.
    /// </summary>
    internal static class ListExtensions
    {
        /// <summary>
        /// Moves the item at <paramref name="sourceIndex"/> to <paramref name="targetIndex"/>.
        /// </summary>
        public static void Move<T>(this List<T> list, int sourceIndex, int targetIndex)
        {
            var item = list[sourceIndex];
            list.RemoveAt(sourceIndex);
            list.Insert(targetIndex, item);
        }

        /// <summary>
        /// Moves the item at <paramref name="sourceIndex"/> into another list at <paramref name="targetIndex"/>.
        /// </summary>
        public static void Move<T>(this List<T> list, int sourceIndex, List<T> target, int targetIndex)
        {
            var item = list[sourceIndex];
            list.RemoveAt(sourceIndex);
            target.Insert(targetIndex, item);
        }
    }
}
