using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a page summary image.
    /// </summary>
    [DataContract(Name = "PageSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PageSummary : ImageSummary, ICoreModelConvertible<DalsaTix.Core.Model.Capture.PageSummary>
    {
        #region Construction

        /// <summary>
        /// Creates a new instance of the PageSummary class.
        /// </summary>
        public PageSummary()
        {
            // Only Barcodes is prepared here. Inherited ImageSummary members are written before
            // this class's own, so Index reusing Order 1 does not clash with MimeType.
            Barcodes = new BarcodeCollection();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the index of the page within the document - zero based.
        /// </summary>
        [DataMember(Name = "Index", Order = 1, IsRequired = false)]
        public int Index { get; set; }

        /// <summary>
        /// Gets the sheet id associated with the SheetSummary that contains this page.
        /// </summary>
        [DataMember(Name = "SheetId", Order = 2, IsRequired = false)]
        public string SheetId { get; set; }

        /// <summary>
        /// Gets whether this page is the front of the sheet or not.
        /// </summary>
        [DataMember(Name = "IsFront", Order = 3, IsRequired = false)]
        public bool IsFront { get; set; }

        /// <summary>
        /// Gets the rotation to use for display.
        /// </summary>
        [DataMember(Name = "RotationType", Order = 4, IsRequired = false)]
        public short RotationType { get; set; }

        /// <summary>
        /// Gets the barcodes found on the page, if any.
        /// </summary>
        [DataMember(Name = "Barcodes", Order = 5, IsRequired = false)]
        public BarcodeCollection Barcodes { get; set; }

        #endregion

        #region ICoreModelConvertible implementation        

        /// <summary>
        /// Converts the element to the core model from the carrier.
        /// </summary>
        /// <returns>The core model for this object.</returns>
        public new DalsaTix.Core.Model.Capture.PageSummary ConvertToCoreModel()
        {
            // This is declared with new, so it hides the base method rather than overriding it.
            // Through an ImageSummary reference, or ICoreModelConvertible of ImageSummary, the
            // base version runs and returns an ImageSummary without Index, SheetId, IsFront,
            // RotationType or Barcodes.
            DalsaTix.Core.Model.Capture.PageSummary page = new DalsaTix.Core.Model.Capture.PageSummary();
            // A received summary without a Barcodes element holds null, because constructors are
            // skipped. The core page then gets no barcodes.
            if(Barcodes != null)
            {
                foreach (DalsaTix.Core.Model.Capture.Barcode barcode in this.Barcodes.ConvertToCoreModel())
                {
                    page.Barcodes.Add(barcode);
                }
            }

            // The inherited members are copied one by one here because the base conversion builds
            // a different type.
            page.HorizontalResolution = this.HorizontalResolution;
            page.Index = this.Index;
            page.IsFront = this.IsFront;
            page.MimeType = this.MimeType;
            page.RotationType = this.RotationType;
            page.SheetId = this.SheetId;
            page.Height = this.Height;
            page.Width = this.Width;
            page.VerticalResolution = this.VerticalResolution;

            return page;
        }

        /// <summary>
        /// Converts the element to the carrier from the core model.
        /// </summary>
        /// <param name="coreModelObject">The model object.</param>
        public new void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.PageSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Barcodes is filled in place, so it must be non-null before this call.
            this.Barcodes.ConvertFromCoreModel(coreModelObject.Barcodes);
            this.HorizontalResolution = coreModelObject.HorizontalResolution;
            this.Index = coreModelObject.Index;
            this.IsFront = coreModelObject.IsFront;
            this.MimeType = coreModelObject.MimeType;
            this.RotationType = coreModelObject.RotationType;
            this.SheetId = coreModelObject.SheetId;
            this.Height = coreModelObject.Height;
            this.Width = coreModelObject.Width;
            this.VerticalResolution = coreModelObject.VerticalResolution;
        }

        #endregion
    }
}
