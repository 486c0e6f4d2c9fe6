/*
 * COM-visible contract for a keyed collection of image file entries, with add, count, lookup,
 * removal and two collection-wide properties.
 */
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ReleaseAdapter
{
    [Guid("00050007-BEF2-11CF-9EB0-00AA0017B76B")]
    [ComVisible(true)]
    public interface IImageFilesAdapter
    {
        void Add(IImageFileAdapter Item, string Key);

        int Count { get; }

        IImageFileAdapter Item(ref object Key);

        void Remove(ref object Key);

        void RemoveAll();

        string NonImageFilesReleasedDirectory { get; }

        bool ContainsNonImageFile { get; }
    }
}
