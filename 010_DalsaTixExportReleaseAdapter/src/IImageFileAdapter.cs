/*
 * COM-visible, read-only contract for one image file entry: its file name, non-image extension and
 * raw original name.
 */
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ReleaseAdapter
{
    [Guid("00050009-BEF2-11CF-9EB0-00AA0017B76B")]
    [ComVisible(true)]
    public interface IImageFileAdapter
    {
        string FileName { get; }

        string NonImageFileExtension { get; }

        string RawOriginalFileName { get; }
    }
}
