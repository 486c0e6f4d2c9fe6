namespace DalsaTix.Core
{
    using System;

    /// <summary>
    /// Helpers for plain object arrays.
    /// </summary>
    public static class ArrayAccessor
    {
        /// <summary>
        /// Returns a copy of the array without the item at the given index.
        /// </summary>
        public static object[] RemoveArrayItem(object[] items, int index)
        {
            object[] result = new object[items.Length - 1];
            Array.Copy(items, 0, result, 0, index);
            Array.Copy(items, index + 1, result, index, items.Length - index - 1);
            return result;
        }
    }
}
