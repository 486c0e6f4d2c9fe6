namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.CaptureForm"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CaptureForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureForm : Form, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Form>
    {
        /// <summary>
        /// Gets or sets the capture reference id.
        /// </summary>
        [DataMember(Name = "CaptureReferenceId", Order = 1, IsRequired = false)]
        public string CaptureReferenceId { get; set; }

        /// <summary>
        /// Gets or sets the capture reference version.
        /// </summary>
        [DataMember(Name = "CaptureReferenceVersion", Order = 2, IsRequired = false)]
        public double CaptureReferenceVersion { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Form ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.CaptureForm();
            this.ConvertToCoreModel(coreModelObject);
            coreModelObject.CaptureReferenceId = this.CaptureReferenceId;
            coreModelObject.CaptureReferenceVersion = this.CaptureReferenceVersion;
            coreModelObject.UseHeader = this.UseHeader;
            coreModelObject.UseHorizontalNavigation = this.UseHorizontalNavigation;
            coreModelObject.UseVerticalNavigation = this.UseVerticalNavigation;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Form coreForm)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreForm);
            base.ConvertFromCoreModel(coreForm);
            var coreModelObject = (DalsaTix.Core.Model.Forms.CaptureForm)coreForm;
            this.CaptureReferenceId = coreModelObject.CaptureReferenceId;
            this.CaptureReferenceVersion = coreModelObject.CaptureReferenceVersion;
            this.UseHeader = coreModelObject.UseHeader;
            this.UseHorizontalNavigation = coreModelObject.UseHorizontalNavigation;
            this.UseVerticalNavigation = coreModelObject.UseVerticalNavigation;
        }
    }
}
