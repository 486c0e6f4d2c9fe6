/*
 * COM-visible contract exposing only the file name of one PDF file entry.
 */
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ReleaseAdapter
{
    [Guid("0005000D-BEF2-11CF-9EB0-00AA0017B76B")]
    [ComVisible(true)]
    public interface IPDFFileAdapter
    {
        string FileName { get; }
    }
}
