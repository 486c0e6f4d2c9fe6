namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.DataObjectVariableFieldMapping"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DataObjectVariableFieldMapping", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DataObjectVariableFieldMapping : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.DataObjectVariableFieldMapping>
    {
        /// <summary>
        /// Gets or sets the data object variable field id.
        /// </summary>
        [DataMember(Name = "DataObjectVariableFieldId", Order = 1, IsRequired = false)]
        public string DataObjectVariableFieldId { get; set; }

        /// <summary>
        /// Gets or sets the mapped variable id.
        /// </summary>
        [DataMember(Name = "MappedVariableId", Order = 2, IsRequired = false)]
        public string MappedVariableId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.DataObjectVariableFieldMapping ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.DataObjectVariableFieldMapping();
            coreModelObject.DataObjectVariableFieldId = this.DataObjectVariableFieldId;
            coreModelObject.MappedVariableId = this.MappedVariableId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.DataObjectVariableFieldMapping coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.DataObjectVariableFieldId = coreModelObject.DataObjectVariableFieldId;
            this.MappedVariableId = coreModelObject.MappedVariableId;
        }
    }
}
