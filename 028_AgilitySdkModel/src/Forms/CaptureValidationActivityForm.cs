namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.CaptureValidationActivityForm"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CaptureValidationActivityForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureValidationActivityForm : Form, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Form>
    {
        /// <summary>
        /// Gets or sets the override table rows auto height.
        /// </summary>
        [DataMember(Name = "OverrideTableRowsAutoHeight", Order = 1, IsRequired = false)]
        public Int16 OverrideTableRowsAutoHeight { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Form ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.CaptureValidationActivityForm();
            this.ConvertToCoreModel(coreModelObject);
            coreModelObject.OverrideTableRowsAutoHeight = (DalsaTix.Core.Model.Enumerations.TableRowAutoHeightType)this.OverrideTableRowsAutoHeight;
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
            var coreModelObject = (DalsaTix.Core.Model.Forms.CaptureValidationActivityForm)coreForm;
            this.OverrideTableRowsAutoHeight = (Int16)coreModelObject.OverrideTableRowsAutoHeight;
            this.UseHeader = coreModelObject.UseHeader;
            this.UseHorizontalNavigation = coreModelObject.UseHorizontalNavigation;
            this.UseVerticalNavigation = coreModelObject.UseVerticalNavigation;
        }
    }
}
