namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.PageTextOcr"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "PageTextOcr", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PageTextOcr : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.PageTextOcr>
    {
        /// <summary>
        /// Gets or sets the page id.
        /// </summary>
        [DataMember(Name = "PageId", Order = 1, IsRequired = false)]
        public string PageId { get; set; }

        /// <summary>
        /// Gets or sets the full text ocr.
        /// </summary>
        [DataMember(Name = "FullTextOcr", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Capture.WordCollection FullTextOcr { get; set; }

        /// <summary>
        /// Gets or sets the vertical DPI.
        /// </summary>
        [DataMember(Name = "VerticalDPI", Order = 3, IsRequired = false)]
        public int VerticalDPI { get; set; }

        /// <summary>
        /// Gets or sets the horizontal DPI.
        /// </summary>
        [DataMember(Name = "HorizontalDPI", Order = 4, IsRequired = false)]
        public int HorizontalDPI { get; set; }

        /// <summary>
        /// Gets or sets the page width.
        /// </summary>
        [DataMember(Name = "PageWidth", Order = 5, IsRequired = false)]
        public int PageWidth { get; set; }

        /// <summary>
        /// Gets or sets the page height.
        /// </summary>
        [DataMember(Name = "PageHeight", Order = 6, IsRequired = false)]
        public int PageHeight { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.PageTextOcr ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.PageTextOcr();
            coreModelObject.PageId = this.PageId;
            if (this.FullTextOcr != null)
            {
                coreModelObject.FullTextOcr = new DalsaTix.Core.Model.Capture.WordCollection();
                this.FullTextOcr.ConvertCollectionToCoreModel(coreModelObject.FullTextOcr);
            }
            coreModelObject.VerticalDPI = this.VerticalDPI;
            coreModelObject.HorizontalDPI = this.HorizontalDPI;
            coreModelObject.PageWidth = this.PageWidth;
            coreModelObject.PageHeight = this.PageHeight;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.PageTextOcr coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.PageId = coreModelObject.PageId;
            if (coreModelObject.FullTextOcr != null)
            {
                this.FullTextOcr = new Agility.Sdk.Model.Capture.WordCollection();
                this.FullTextOcr.ConvertFromCoreModel(coreModelObject.FullTextOcr);
            }
            this.VerticalDPI = coreModelObject.VerticalDPI;
            this.HorizontalDPI = coreModelObject.HorizontalDPI;
            this.PageWidth = coreModelObject.PageWidth;
            this.PageHeight = coreModelObject.PageHeight;
        }
    }
}
