/*
 * COM-visible contract for a collection of PDF file entries, added under a name and fetched or
 * removed by a variant index.
 */
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ReleaseAdapter
{
    [Guid("0005000B-BEF2-11CF-9EB0-00AA0017B76B")]
    [ComVisible(true)]
    public interface IPDFFilesAdapter
    {
        void Add(IPDFFileAdapter pDorvolinPDFFile, string bstrName);

        int Count { get; }

        IPDFFileAdapter Item(ref object varIndex);

        void Remove(ref object varIndex);

        void RemoveAll();
    }
}
