using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a page rectangle in SDK model.
    /// </summary>
    [DataContract(Name = "PageRectangle", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PageRectangle: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.PageRectangle>
    {
        /// <summary>
        /// Gets the 0-based index of the page where the area is located.
        /// </summary>
        [DataMember(Name = "PageIndex", Order = 1, IsRequired = false)]
        public int PageIndex { get; set; }

        /// <summary>
        /// Gets the top position of the area on the page.
        /// </summary>
        [DataMember(Name = "Top", Order = 2, IsRequired = false)]
        public int Top { get; set; }

        /// <summary>
        /// Gets the left position of the area on the page.
        /// </summary>
        [DataMember(Name = "Left", Order = 3, IsRequired = false)]
        public int Left { get; set; }

        /// <summary>
        /// Gets the height of the area on the page.
        /// </summary>
        [DataMember(Name = "Height", Order = 4, IsRequired = false)]
        public int Height { get; set; }

        /// <summary>
        /// Gets the width of the area on the page.
        /// </summary>
        [DataMember(Name = "Width", Order = 5, IsRequired = false)]
        public int Width { get; set; }

        /// <summary>
        /// Get or set the extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts carrier objects to core models.
        /// </summary>
        public DalsaTix.Core.Model.Capture.PageRectangle ConvertToCoreModel()
        {
            // No constructor sets values, so a new rectangle is all zeros: page 0 at the origin
            // with no size. The wire order follows the declarations: PageIndex, Top, Left, Height,
            // Width.
            return new DalsaTix.Core.Model.Capture.PageRectangle()
            {
                PageIndex = this.PageIndex,
                Top = this.Top,
                Left = this.Left,
                Height = this.Height,
                Width = this.Width,
            };
        }

        /// <summary>
        /// Converts core model to carrier.
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.PageRectangle coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The right edge is Left plus Width and the bottom edge is Top plus Height. For
            // example, Left 100 with Width 250 ends at 350.
            this.PageIndex = coreModelObject.PageIndex;
            this.Top = coreModelObject.Top;
            this.Left = coreModelObject.Left;
            this.Height = coreModelObject.Height;
            this.Width = coreModelObject.Width;
        }
    }
}
