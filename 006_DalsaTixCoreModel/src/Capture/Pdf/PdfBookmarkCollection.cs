/*
 * Declares a collection of PdfBookmark items, built on BaseCollection, that serializes as a
 * data-contract collection.
 */
namespace DalsaTix.Core.Model.Capture.Pdf
{
    #region using...

    using System.Runtime.Serialization;

    #endregion

    [CollectionDataContract]
    public class PdfBookmarkCollection : BaseCollection<PdfBookmark>
    {
    }
}
