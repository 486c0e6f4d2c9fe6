using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles
{
    /// <summary>
    /// Model object to represent Barcode detection settings.
    /// </summary>
    [DataContract(Name = "BarcodeDetectionSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BarcodeDetectionSettings: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodeDetectionSettings>
    {
        /// <summary>
        /// Creates new Barcode Detection settings objects.
        /// </summary>
        public BarcodeDetectionSettings()
        {
            // The collections start empty and non-null so that ConvertFromCoreModel can append
            // into them without a null check of its own.
            this.BarcodeTypes = new BarcodeTypeCollection();
            this.DeleteBarcodeTypes = new BarcodeTypeCollection();
        }

        /// <summary>
        /// Gets or sets Barcode Types.
        /// </summary>
        [DataMember(Name = "BarcodeTypes", Order = 0, IsRequired = false)]
        public BarcodeTypeCollection BarcodeTypes { get; set; }

        /// <summary>
        /// Gets or sets the Delete Barcode Types.
        /// </summary>
        [DataMember(Name = "DeleteBarcodeTypes", Order = 1, IsRequired = false)]
        public BarcodeTypeCollection DeleteBarcodeTypes { get; set; }

        /// <summary>
        /// Gets or sets the time WhenBarcodeFound occurs.
        /// <remarks>0 = BarcodeWhenNotFound, 1= BarcodeWhenFound, 2=BarcodeWhenFoundOnPageStarting</remarks>
        /// </summary>
        [DataMember(Name = "WhenBarcodeFound", Order = 2, IsRequired = false)]
        public short WhenBarcodeFound { get; set; }

        /// <summary>
        /// Gets or sets the BarcodeDetection
        /// </summary>
        [DataMember(Name = "BarcodeDetection", Order = 3, IsRequired = false)]
        public bool BarcodeDetection { get; set; }

        /// <summary>
        /// Gets or sets the DeleteDuplicateBarcodes.
        /// <remarks>0= DuplicateBarcodeDelete_All, 1=DuplicateBarcodeDeleteCollisions</remarks>
        /// </summary>
        [DataMember(Name = "DeleteDuplicateBarcodes", Order = 4, IsRequired = false)]
        public short DeleteDuplicateBarcodes { get; set; }

        /// <summary>
        /// Gets or sets the ValueStartText.
        /// </summary>
        [DataMember(Name = "ValueStartText", Order = 5, IsRequired = false)]
        public string ValueStartText { get; set; }

        /// <summary>
        /// Gets or sets the ValueStartTextUsesRegularExpression.
        /// </summary>
        [DataMember(Name = "ValueStartTextUsesRegularExpression", Order = 6, IsRequired = false)]
        public bool ValueStartTextUsesRegularExpression { get; set; }

        /// <summary>
        /// Gets or sets the BarcodeChecksum.
        /// </summary>
        [DataMember(Name = "BarcodeChecksum", Order = 7, IsRequired = false)]
        public bool BarcodeChecksum { get; set; }

        /// <summary>
        /// Gets or sets the serialized data from an older object.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        #region CoreModel Conversion
        /// <summary>
        /// Converts SDK model object to a Core model object.
        /// </summary>
        public DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodeDetectionSettings ConvertToCoreModel()
        {
            // Any collections already present on the new core object receive the appended items; a
            // null SDK collection leaves them untouched rather than clearing them.
            var coreModel = new DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodeDetectionSettings();
            if (this.BarcodeTypes != null)
            {
                coreModel.BarcodeTypes.AddRange(this.BarcodeTypes);
            }
            if (this.DeleteBarcodeTypes != null)
            {
                coreModel.DeleteBarcodeTypes.AddRange(this.DeleteBarcodeTypes);
            }

            // This is a plain numeric cast, so a short outside the documented range (0 to 2) still
            // converts without error and yields an enum value with no named member.
            coreModel.WhenBarcodeFound = (DalsaTix.Core.Model.Enumerations.CaptureBarcodeWhenFound)this.WhenBarcodeFound;
            coreModel.BarcodeDetection = this.BarcodeDetection;
            // This is a plain numeric cast, like WhenBarcodeFound; values other than 0 or 1 pass
            // through unchecked.
            coreModel.DeleteDuplicateBarcodes = (DalsaTix.Core.Model.Enumerations.CaptureDuplicateBarcodeDelete)this.DeleteDuplicateBarcodes;
            coreModel.ValueStartText = this.ValueStartText;
            coreModel.ValueStartTextUsesRegularExpression = this.ValueStartTextUsesRegularExpression;
            coreModel.BarcodeChecksum = this.BarcodeChecksum;

            return coreModel;
        }

        /// <summary>
        /// Populates this model object using information from a Core model.
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodeDetectionSettings coreModelObject)
        {
            // Throws on a null argument before any field of this object is changed, so a failed
            // call leaves the object as it was.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.BarcodeTypes != null)
            {
                // AddRange appends rather than replaces, so calling this method twice on the same
                // instance doubles the barcode types; duplicates are not removed.
                this.BarcodeTypes.AddRange(coreModelObject.BarcodeTypes);
            }
            if (coreModelObject.DeleteBarcodeTypes != null)
            {
                this.DeleteBarcodeTypes.AddRange(coreModelObject.DeleteBarcodeTypes);
            }

            // The enum is narrowed to short, matching the wire type of the data member.
            this.WhenBarcodeFound = (short)coreModelObject.WhenBarcodeFound;
            this.BarcodeDetection = coreModelObject.BarcodeDetection;
            this.DeleteDuplicateBarcodes = (short)coreModelObject.DeleteDuplicateBarcodes;
            this.ValueStartText = coreModelObject.ValueStartText;
            this.ValueStartTextUsesRegularExpression = coreModelObject.ValueStartTextUsesRegularExpression;
            this.BarcodeChecksum = coreModelObject.BarcodeChecksum;
        }
        #endregion
    }
}
