namespace Agility.Sdk.Model.Activities
{
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using CoreModel = DalsaTix.Core.Model.Activities;

    /// <summary>
    /// Extended version of ProcessActivity containing HelpText property.
    /// </summary>
    [DataContract(Name = "ProcessActivity2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessActivity2 : ProcessActivity, IExtensibleDataObject, ICoreModelConvertible<CoreModel.ProcessActivity>
    {
        /// <summary>
        /// Gets or sets the help text.
        /// </summary>
        [DataMember(Name = "HelpText", Order = 1, IsRequired = false)]
        public string HelpText
        {
            // The data contract serializer writes base ProcessActivity members before this one, so
            // Order 1 is counted only within this type.
            get; set;
        }

        /// <summary>
        /// Converts business object to core model.
        /// </summary>
        /// <returns>Core model.</returns>
        public new CoreModel.ProcessActivity ConvertToCoreModel()
        {
            var core = base.ConvertToCoreModel();
            core.HelpText = this.HelpText;
            return core;
        }

        /// <summary>
        /// Create business object from core model object.
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        public new void ConvertFromCoreModel(CoreModel.ProcessActivity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            this.HelpText = coreModelObject.HelpText;
        }
    }
}
