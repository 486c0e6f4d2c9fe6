namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.SimpleMFPForm"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SimpleMFPForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimpleMFPForm : MFPForm, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Form>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleMFPForm"/> class with its form type, as the core form sets it.
        /// </summary>
        public SimpleMFPForm()
        {
            this.FormType = Agility.Sdk.Model.FormType.MFPSimple;
        }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Form ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.SimpleMFPForm();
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
