namespace Agility.Sdk.Model.BusinessEvents
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.BusinessEvents.EventDefinitionData"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "EventDefinitionData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventDefinitionData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessEvents.EventDefinitionData>
    {
        public EventDefinitionData()
        {
        }

        /// <summary>
        /// Initializes a copy of the given EventDefinitionData; a null source gives an empty one.
        /// </summary>
        public EventDefinitionData(EventDefinitionData source)
        {
            if (source != null)
            {
                this.Id = source.Id;
                this.Name = source.Name;
                this.ProcessDataType = source.ProcessDataType;
            }
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the process data type.
        /// </summary>
        [DataMember(Name = "ProcessDataType", Order = 3, IsRequired = false)]
        public Int16 ProcessDataType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.BusinessEvents.EventDefinitionData ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.BusinessEvents.EventDefinitionData();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.ProcessDataType = (DalsaTix.Core.Model.Enumerations.ProcessDataType)this.ProcessDataType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessEvents.EventDefinitionData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.ProcessDataType = (Int16)coreModelObject.ProcessDataType;
        }
    }
}
