namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.MFPScanCNJForm"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "MFPScanCNJForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MFPScanCNJForm : MFPForm, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Form>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MFPScanCNJForm"/> class with its form type, as the core form sets it.
        /// </summary>
        public MFPScanCNJForm()
        {
            this.FormType = Agility.Sdk.Model.FormType.MFPCaptureScanCNJ;
        }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Form ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.MFPScanCNJForm();
            this.ConvertToCoreModel(coreModelObject);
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
        }
    }
}
