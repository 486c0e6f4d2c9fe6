/*
 * Describes one barcode result (name, type id, value, position, size and page index) and maps it
 * one to one onto the core BarcodeField. Both conversions copy the same eight values with no
 * checks or transformation, so the SDK and core objects stay identical member for member.
 * BarcodeFieldCollection lets a whole list of them go through the shared base collection
 * conversion.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.CaptureSolutions
{
    [DataContract(Name = "BarcodeField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BarcodeField : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.BarcodeField>
    {
        public BarcodeField()
        {
        }

        /// <summary>
        /// Order starts at 1 here, so the element order on the wire is Name, BarcodeTypeId, Value,
        /// Left, Top, Height, Width, PageIndex.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "BarcodeTypeId", Order = 2, IsRequired = false)]
        public string BarcodeTypeId { get; set; }

        [DataMember(Name = "Value", Order = 3, IsRequired = false)]
        public string Value { get; set; }

        /// <summary>
        /// The four position values and PageIndex are plain ints copied unchanged; no range or sign
        /// check is made, so a zero or negative Width passes through both conversions.
        /// </summary>
        [DataMember(Name = "Left", Order = 4, IsRequired = false)]
        public int Left { get; set; }

        [DataMember(Name = "Top", Order = 5, IsRequired = false)]
        public int Top { get; set; }

        [DataMember(Name = "Height", Order = 6, IsRequired = false)]
        public int Height { get; set; }

        [DataMember(Name = "Width", Order = 7, IsRequired = false)]
        public int Width { get; set; }

        [DataMember(Name = "PageIndex", Order = 8, IsRequired = false)]
        public int PageIndex { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the current object to a core model object.
        /// </summary>
        /// <returns>The converted object.</returns>
        public DalsaTix.Core.Model.CaptureSolutions.BarcodeField ConvertToCoreModel() =>
            new DalsaTix.Core.Model.CaptureSolutions.BarcodeField()
            {
                Name = this.Name,
                BarcodeTypeId = this.BarcodeTypeId,
                Value = this.Value,
                Left = this.Left,
                Top = this.Top,
                Height = this.Height,
                Width = this.Width,
                PageIndex = this.PageIndex,
            };

        /// <summary>
        /// Converts the specified object from the given core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.BarcodeField coreModelObject)
        {
            // All eight values are overwritten from the source, so null strings in the core object
            // replace any existing strings here.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            this.Name = coreModelObject.Name;
            this.BarcodeTypeId = coreModelObject.BarcodeTypeId;
            this.Value = coreModelObject.Value;
            this.Left = coreModelObject.Left;
            this.Top = coreModelObject.Top;
            this.Height = coreModelObject.Height;
            this.Width = coreModelObject.Width;
            this.PageIndex = coreModelObject.PageIndex;
        }
    }

    /// <summary>
    /// The contract name is BarcodeCollection, not the class name, so that is the name clients see;
    /// renaming the class leaves the wire contract alone, but changing Name alters it.
    /// </summary>
    [CollectionDataContract(Name = "BarcodeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BarcodeFieldCollection : BaseCollection<BarcodeField, DalsaTix.Core.Model.CaptureSolutions.BarcodeField>
    {
        public BarcodeFieldCollection() : base()
        {
        }
    }
}
