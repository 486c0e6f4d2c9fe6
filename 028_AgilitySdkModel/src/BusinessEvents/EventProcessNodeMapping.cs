namespace Agility.Sdk.Model.BusinessEvents
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.BusinessEvents.EventProcessNodeMapping"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "EventProcessNodeMapping", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventProcessNodeMapping : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessEvents.EventProcessNodeMapping>
    {
        public EventProcessNodeMapping()
        {
        }

        /// <summary>
        /// Initializes a copy of the given EventProcessNodeMapping; a null source gives an empty one.
        /// </summary>
        public EventProcessNodeMapping(EventProcessNodeMapping source)
        {
            if (source != null)
            {
                this.Id = source.Id;
                this.ProcessId = source.ProcessId;
                this.NodeId = source.NodeId;
                this.ProcessName = source.ProcessName;
                this.ActivityName = source.ActivityName;
                this.Version = source.Version;
                this.StateEventId = source.StateEventId;
                this.StateEventIdVar = source.StateEventIdVar;
                if (source.DataMappings != null)
                {
                    this.DataMappings = new Agility.Sdk.Model.BusinessEvents.EventProcessDataMappingCollection();
                    this.DataMappings.AddRange(source.DataMappings);
                }
            }
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the process id.
        /// </summary>
        [DataMember(Name = "ProcessId", Order = 2, IsRequired = false)]
        public string ProcessId { get; set; }

        /// <summary>
        /// Gets or sets the node id.
        /// </summary>
        [DataMember(Name = "NodeId", Order = 3, IsRequired = false)]
        public short NodeId { get; set; }

        /// <summary>
        /// Gets or sets the process name.
        /// </summary>
        [DataMember(Name = "ProcessName", Order = 4, IsRequired = false)]
        public string ProcessName { get; set; }

        /// <summary>
        /// Gets or sets the activity name.
        /// </summary>
        [DataMember(Name = "ActivityName", Order = 5, IsRequired = false)]
        public string ActivityName { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        [DataMember(Name = "Version", Order = 6, IsRequired = false)]
        public double Version { get; set; }

        /// <summary>
        /// Gets or sets the state event id.
        /// </summary>
        [DataMember(Name = "StateEventId", Order = 7, IsRequired = false)]
        public string StateEventId { get; set; }

        /// <summary>
        /// Gets or sets the state event id var.
        /// </summary>
        [DataMember(Name = "StateEventIdVar", Order = 8, IsRequired = false)]
        public string StateEventIdVar { get; set; }

        /// <summary>
        /// Gets or sets the data mappings.
        /// </summary>
        [DataMember(Name = "DataMappings", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.BusinessEvents.EventProcessDataMappingCollection DataMappings { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.BusinessEvents.EventProcessNodeMapping ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.BusinessEvents.EventProcessNodeMapping();
            coreModelObject.Id = this.Id;
            coreModelObject.ProcessId = this.ProcessId;
            coreModelObject.NodeId = this.NodeId;
            coreModelObject.ProcessName = this.ProcessName;
            coreModelObject.ActivityName = this.ActivityName;
            coreModelObject.Version = this.Version;
            coreModelObject.StateEventId = this.StateEventId;
            coreModelObject.StateEventIdVar = this.StateEventIdVar;
            if (this.DataMappings != null)
            {
                coreModelObject.DataMappings = new DalsaTix.Core.Model.BusinessEvents.EventProcessDataMappingCollection();
                this.DataMappings.ConvertCollectionToCoreModel(coreModelObject.DataMappings);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessEvents.EventProcessNodeMapping coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.ProcessId = coreModelObject.ProcessId;
            this.NodeId = coreModelObject.NodeId;
            this.ProcessName = coreModelObject.ProcessName;
            this.ActivityName = coreModelObject.ActivityName;
            this.Version = coreModelObject.Version;
            this.StateEventId = coreModelObject.StateEventId;
            this.StateEventIdVar = coreModelObject.StateEventIdVar;
            if (coreModelObject.DataMappings != null)
            {
                this.DataMappings = new Agility.Sdk.Model.BusinessEvents.EventProcessDataMappingCollection();
                this.DataMappings.ConvertFromCoreModel(coreModelObject.DataMappings);
            }
        }
    }
}
