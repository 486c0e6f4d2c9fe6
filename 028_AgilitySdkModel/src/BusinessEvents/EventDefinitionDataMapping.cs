namespace Agility.Sdk.Model.BusinessEvents
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.BusinessEvents.EventDefinitionDataMapping"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "EventDefinitionDataMapping", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventDefinitionDataMapping : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessEvents.EventDefinitionDataMapping>
    {
        /// <summary>
        /// Gets or sets the source variable.
        /// </summary>
        [DataMember(Name = "SourceVariable", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableSummary SourceVariable { get; set; }

        /// <summary>
        /// Gets or sets the target data field.
        /// </summary>
        [DataMember(Name = "TargetDataField", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.BusinessEvents.EventDefinitionData TargetDataField { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.BusinessEvents.EventDefinitionDataMapping ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.BusinessEvents.EventDefinitionDataMapping();
            if (this.SourceVariable != null)
            {
                coreModelObject.SourceVariable = this.SourceVariable.ConvertToCoreModel();
            }
            if (this.TargetDataField != null)
            {
                coreModelObject.TargetDataField = this.TargetDataField.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessEvents.EventDefinitionDataMapping coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.SourceVariable != null)
            {
                this.SourceVariable = new Agility.Sdk.Model.Variables.VariableSummary();
                this.SourceVariable.ConvertFromCoreModel(coreModelObject.SourceVariable);
            }
            if (coreModelObject.TargetDataField != null)
            {
                this.TargetDataField = new Agility.Sdk.Model.BusinessEvents.EventDefinitionData();
                this.TargetDataField.ConvertFromCoreModel(coreModelObject.TargetDataField);
            }
        }
    }
}
