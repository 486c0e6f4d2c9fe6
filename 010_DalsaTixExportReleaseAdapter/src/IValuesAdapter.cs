/*
 * COM-visible contract for a keyed collection of field values, with add, count, lookup by variant
 * key, and removal.
 */
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ReleaseAdapter
{
    [Guid("00050003-BEF2-11CF-9EB0-00AA0017B76B")]
    [ComVisible(true)]
    public interface IValuesAdapter
    {
        void Add(IValueAdapter Item, string Key);

        int Count { get; }

        IValueAdapter Item(ref object Key);

        void Remove(ref object Key);

        void RemoveAll();
    }
}
