/*
 * Defines the serializable PDF bookmark, bookmark list and bookmark insertion options, and
 * converts each to and from its core model type. Bookmark colors travel as a packed 32-bit ARGB
 * integer and become System.Drawing.Color only during conversion. The options type is a plain
 * two-field copy.
 */
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Capture.Pdf;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture.Pdf
{
    # region PdfBookmark
    /// <summary>
    /// Represents a bookmark in a PDF document.
    /// </summary>
    [DataContract(Name = "PdfBookmark", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class PdfBookmark: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Pdf.PdfBookmark>
    {
        public PdfBookmark()
            : base()
        {
        }

        /// <summary>
        /// The bookmark's text.
        /// </summary>
        [DataMember(Name = "Text", IsRequired = false, Order = 1)]
        public string Text { get; set; }

        /// <summary>
        /// The bookmark's text color.
        /// </summary>
        [DataMember(Name = "Color", IsRequired = false, Order = 2)]
        public int Color { get; set; }

        /// <summary>
        /// The page index this bookmark points to.
        /// </summary>
        [DataMember(Name = "PageIndex", IsRequired = false, Order = 3)]
        public int PageIndex { get; set; }

        /// <summary>
        /// Keeps unknown contract members across round trips; not converted.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Color.FromArgb unpacks the int as alpha, red, green and blue bytes from high to low. For
        /// example, -65536 (0xFFFF0000) becomes opaque red, and the default 0 becomes fully
        /// transparent black.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Pdf.PdfBookmark ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Capture.Pdf.PdfBookmark
            {
                Text = this.Text,
                Color = System.Drawing.Color.FromArgb(this.Color),
                PageIndex = this.PageIndex,
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Pdf.PdfBookmark coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Text = coreModelObject.Text;
            // ToArgb packs the color back into the same layout, so opaque red returns to -65536. A
            // named color keeps its ARGB number but not its name.
            this.Color = coreModelObject.Color.ToArgb();
            this.PageIndex = coreModelObject.PageIndex;
        }
    }
    #endregion

    #region PdfBookmarkCollection
    /// <summary>
    /// Collection contract for bookmark lists built on BaseCollection with the SDK and core element
    /// types.
    /// </summary>
    [CollectionDataContract(Name = "PdfBookmarkCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class PdfBookmarkCollection : BaseCollection<PdfBookmark, DalsaTix.Core.Model.Capture.Pdf.PdfBookmark>
    {
        public PdfBookmarkCollection() : base(){}
    }
    #endregion

    #region PdfBookmarksOptions
    /// <summary>
    /// No explicit constructor, so ClearExisting starts false and InsertIndex starts at 0.
    /// </summary>
    [DataContract(Name = "PdfBookmarksOptions", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class PdfBookmarksOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Pdf.PdfBookmarksOptions>
    {
        /// <summary>
        /// Indicates whether or not existing bookmarks should be cleared.
        /// </summary>
        [DataMember(Name = "ClearExisting", IsRequired = false, Order = 1)]
        public bool ClearExisting { get; set; }

        /// <summary>
        /// Controls where new bookmarks are inserted.
        /// </summary>
        [DataMember(Name = "InsertIndex", IsRequired = false, Order = 2)]
        public int InsertIndex { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Both options are copied across unchanged on a new core object.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Pdf.PdfBookmarksOptions ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Capture.Pdf.PdfBookmarksOptions()
            {
                ClearExisting = this.ClearExisting,
                InsertIndex = this.InsertIndex,
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Pdf.PdfBookmarksOptions coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.ClearExisting = coreModelObject.ClearExisting;
            this.InsertIndex = coreModelObject.InsertIndex;
        }
    }
    #endregion
}
