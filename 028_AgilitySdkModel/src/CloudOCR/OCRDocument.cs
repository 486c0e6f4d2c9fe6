/*
 * Defines the SDK shapes for OCR output: a document holding a page collection, each page with its
 * DPI and its size. The document only fills itself from the core model, while Page converts both
 * ways. Page copies PageSize field by field, because PageSize has no conversion of its own.
 * PageCollection leaves item conversion to its base collection.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.CloudOCR
{
    /// <summary>
    /// The OCR data of a recognised document: its pages. A generated PDF or perfected image is
    /// returned beside it, not inside it.
    /// </summary>
    [DataContract(Name = "OCRDocument", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class OCRDocument
    {
        /// <summary>
        /// The data contract serializer does not run constructors, so this empty default applies
        /// only to documents built in code.
        /// </summary>
        public OCRDocument()
        {
            Pages = new PageCollection();
        }

        [DataMember]
        public PageCollection Pages { get; set; }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.CloudOCR.OCRDocument coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Pages is replaced, not appended to, and a null core list leaves an empty collection.
            Pages = new PageCollection();
            if (coreModelObject.Pages != null)
            {
                Pages.ConvertFromCoreModel(coreModelObject.Pages);
            }
        }
    }

    /// <summary>
    /// A recognised page: its resolution and size.
    /// </summary>
    [DataContract(Name = "Page", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Page : Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.CloudOCR.Page>
    {
        [DataMember]
        public int HorizontalDPI { get; set; }

        [DataMember]
        public int VerticalDPI { get; set; }

        /// <summary>
        /// May be null; both conversions carry a null size across as null.
        /// </summary>
        [DataMember]
        public PageSize Size { get; set; }

        /// <summary>
        /// A non-null Size is copied into a new core PageSize, so the two objects never share a
        /// size instance.
        /// </summary>
        public DalsaTix.Core.Model.CloudOCR.Page ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.CloudOCR.Page
            {
                HorizontalDPI = HorizontalDPI,
                VerticalDPI = VerticalDPI,
                Size = Size == null ? null : new DalsaTix.Core.Model.CloudOCR.PageSize { Width = Size.Width, Height = Size.Height }
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.CloudOCR.Page coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            HorizontalDPI = coreModelObject.HorizontalDPI;
            VerticalDPI = coreModelObject.VerticalDPI;
            // This mirrors ConvertToCoreModel: a new SDK PageSize gets the width and height, and a
            // null size stays null.
            Size = coreModelObject.Size == null ? null : new PageSize { Width = coreModelObject.Size.Width, Height = coreModelObject.Size.Height };
        }
    }

    /// <summary>
    /// The size of a recognised page, in pixels.
    /// </summary>
    [DataContract(Name = "PageSize", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PageSize
    {
        [DataMember]
        public int Width { get; set; }

        [DataMember]
        public int Height { get; set; }
    }

    /// <summary>
    /// The recognised pages of a document.
    /// </summary>
    [CollectionDataContract(Name = "PageCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PageCollection : BaseCollection<Page, DalsaTix.Core.Model.CloudOCR.Page>
    {
    }
}
