/*
 * Carries a mobile capture barcode control across the SDK data contract and maps it to and from
 * the core MobileCaptureBarcodeControl. Both constructors stamp ControlType with the barcode
 * control code. The conversions let the FormControl base handle its members first, then move the
 * barcode type as a cast between Int16 and CaptureBarcodeType, and convert the BarcodeValue
 * MappedItem only when it is present.
 */
namespace Agility.Sdk.Model.Forms.Controls.MobileCaptureControls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.MobileCaptureControls.MobileCaptureBarcodeControl"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "MobileCaptureBarcodeControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MobileCaptureBarcodeControl : FormControl, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        /// <summary>
        /// Used for objects built in code; DataContractSerializer skips constructors when it
        /// deserializes.
        /// </summary>
        public MobileCaptureBarcodeControl()
        {
            this.ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.MobileCaptureBarcodeControl;
        }

        /// <summary>
        /// Passes the form and the barcode type code to the base, matching the code the
        /// parameterless constructor sets.
        /// </summary>
        public MobileCaptureBarcodeControl(Agility.Sdk.Model.Forms.FormIdentity formIdentity)
            : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.MobileCaptureBarcodeControl)
        {
        }

        /// <summary>
        /// Gets or sets the barcode type.
        /// </summary>
        [DataMember(Name = "BarcodeType", Order = 1, IsRequired = false)]
        public Int16 BarcodeType { get; set; }

        /// <summary>
        /// Gets or sets the barcode value.
        /// </summary>
        [DataMember(Name = "BarcodeValue", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem BarcodeValue { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.MobileCaptureControls.MobileCaptureBarcodeControl();
            base.ConvertToCoreModel(coreModelObject);
            // The explicit enum cast does not check the value: a number with no named
            // CaptureBarcodeType member, such as 999, is carried into the core object unchanged.
            coreModelObject.BarcodeType = (DalsaTix.Core.Model.Enumerations.CaptureBarcodeType)this.BarcodeType;
            // A null BarcodeValue leaves the core member unassigned.
            if (this.BarcodeValue != null)
            {
                coreModelObject.BarcodeValue = this.BarcodeValue.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreFormControl)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreFormControl);
            base.ConvertFromCoreModel(coreFormControl);
            // Throws InvalidCastException for any other FormControl kind, after the base has
            // already filled its members here.
            var coreModelObject = (DalsaTix.Core.Model.Forms.Controls.MobileCaptureControls.MobileCaptureBarcodeControl)coreFormControl;
            // Cast back to Int16, so the wire contract holds the barcode type as a number, not a
            // name.
            this.BarcodeType = (Int16)coreModelObject.BarcodeType;
            if (coreModelObject.BarcodeValue != null)
            {
                this.BarcodeValue = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.BarcodeValue.ConvertFromCoreModel(coreModelObject.BarcodeValue);
            }
        }
    }
}
