namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.SimpleForm"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SimpleForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimpleForm : Form, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Form>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleForm"/> class with its form type, as the core form sets it.
        /// </summary>
        public SimpleForm()
        {
            this.FormType = Agility.Sdk.Model.FormType.Simple;
        }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Form ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.SimpleForm();
            this.ConvertToCoreModel(coreModelObject);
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
