namespace Agility.Sdk.Model.DocumentContainer
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.DocumentContainer.DocumentProcessBasicRule"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DocumentProcessBasicRule", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentProcessBasicRule : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.DocumentContainer.DocumentProcessBasicRule>
    {
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        [DataMember(Name = "State", Order = 1, IsRequired = false)]
        public Int16 State { get; set; }

        /// <summary>
        /// Gets or sets the no of documents required.
        /// </summary>
        [DataMember(Name = "NoOfDocumentsRequired", Order = 2, IsRequired = false)]
        public int NoOfDocumentsRequired { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.DocumentContainer.DocumentProcessBasicRule ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.DocumentContainer.DocumentProcessBasicRule();
            coreModelObject.State = (DalsaTix.Core.Model.Enumerations.DocumentProcessRuleState)this.State;
            coreModelObject.NoOfDocumentsRequired = this.NoOfDocumentsRequired;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.DocumentContainer.DocumentProcessBasicRule coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.State = (Int16)coreModelObject.State;
            this.NoOfDocumentsRequired = coreModelObject.NoOfDocumentsRequired;
        }
    }
}
