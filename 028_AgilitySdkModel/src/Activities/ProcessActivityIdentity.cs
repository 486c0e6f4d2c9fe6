namespace Agility.Sdk.Model.Activities
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Activities.ProcessActivityIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProcessActivityIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessActivityIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.ProcessActivityIdentity>
    {
        /// <summary>
        /// Gets or sets the process id.
        /// </summary>
        [DataMember(Name = "ProcessId", Order = 1, IsRequired = false)]
        public string ProcessId { get; set; }

        /// <summary>
        /// Gets or sets the process name.
        /// </summary>
        [DataMember(Name = "ProcessName", Order = 2, IsRequired = false)]
        public string ProcessName { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        [DataMember(Name = "Version", Order = 3, IsRequired = false)]
        public double Version { get; set; }

        /// <summary>
        /// Gets or sets the node id.
        /// </summary>
        [DataMember(Name = "NodeId", Order = 4, IsRequired = false)]
        public short NodeId { get; set; }

        /// <summary>
        /// Gets or sets the activity name.
        /// </summary>
        [DataMember(Name = "ActivityName", Order = 5, IsRequired = false)]
        public string ActivityName { get; set; }

        /// <summary>
        /// Gets or sets the skin id.
        /// </summary>
        [DataMember(Name = "SkinId", Order = 6, IsRequired = false)]
        public string SkinId { get; set; }

        /// <summary>
        /// Gets or sets the process of the activity, read from and written to ProcessId, ProcessName and Version.
        /// </summary>
        public Agility.Sdk.Model.Processes.ProcessIdentity ProcessIdentity
        {
            get { return new Agility.Sdk.Model.Processes.ProcessIdentity { Id = ProcessId, Name = ProcessName, Version = Version }; }
            set { ProcessId = value.Id; ProcessName = value.Name; Version = value.Version; }
        }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Activities.ProcessActivityIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Activities.ProcessActivityIdentity();
            coreModelObject.ProcessId = this.ProcessId;
            coreModelObject.ProcessName = this.ProcessName;
            coreModelObject.Version = this.Version;
            coreModelObject.NodeId = this.NodeId;
            coreModelObject.ActivityName = this.ActivityName;
            coreModelObject.SkinId = this.SkinId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ProcessActivityIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ProcessId = coreModelObject.ProcessId;
            this.ProcessName = coreModelObject.ProcessName;
            this.Version = coreModelObject.Version;
            this.NodeId = coreModelObject.NodeId;
            this.ActivityName = coreModelObject.ActivityName;
            this.SkinId = coreModelObject.SkinId;
        }
    }
}
