namespace Agility.Sdk.Model.DocumentContainer
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.DocumentContainer.DocumentProcessBusinessRule"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DocumentProcessBusinessRule", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentProcessBusinessRule : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.DocumentContainer.DocumentProcessBusinessRule>
    {
        /// <summary>
        /// Gets or sets the business process.
        /// </summary>
        [DataMember(Name = "BusinessProcess", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity BusinessProcess { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.DocumentContainer.DocumentProcessBusinessRule ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.DocumentContainer.DocumentProcessBusinessRule();
            if (this.BusinessProcess != null)
            {
                coreModelObject.BusinessProcess = this.BusinessProcess.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.DocumentContainer.DocumentProcessBusinessRule coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.BusinessProcess != null)
            {
                this.BusinessProcess = new Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity();
                this.BusinessProcess.ConvertFromCoreModel(coreModelObject.BusinessProcess);
            }
        }
    }
}
