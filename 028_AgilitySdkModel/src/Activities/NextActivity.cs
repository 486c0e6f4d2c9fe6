namespace Agility.Sdk.Model.Activities
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Activities.NextActivity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "NextActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NextActivity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.NextActivity>
    {
        /// <summary>
        /// Gets or sets the found activity.
        /// </summary>
        [DataMember(Name = "FoundActivity", Order = 1, IsRequired = false)]
        public bool FoundActivity { get; set; }

        /// <summary>
        /// Gets or sets the job id.
        /// </summary>
        [DataMember(Name = "JobId", Order = 2, IsRequired = false)]
        public string JobId { get; set; }

        /// <summary>
        /// Gets or sets the embedded process count.
        /// </summary>
        [DataMember(Name = "EmbeddedProcessCount", Order = 3, IsRequired = false)]
        public short EmbeddedProcessCount { get; set; }

        /// <summary>
        /// Gets or sets the node id.
        /// </summary>
        [DataMember(Name = "NodeId", Order = 4, IsRequired = false)]
        public int NodeId { get; set; }

        /// <summary>
        /// Gets or sets the associated file.
        /// </summary>
        [DataMember(Name = "AssociatedFile", Order = 5, IsRequired = false)]
        public string AssociatedFile { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Activities.NextActivity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Activities.NextActivity();
            coreModelObject.FoundActivity = this.FoundActivity;
            coreModelObject.JobId = this.JobId;
            coreModelObject.EmbeddedProcessCount = this.EmbeddedProcessCount;
            coreModelObject.NodeId = this.NodeId;
            coreModelObject.AssociatedFile = this.AssociatedFile;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.NextActivity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.FoundActivity = coreModelObject.FoundActivity;
            this.JobId = coreModelObject.JobId;
            this.EmbeddedProcessCount = coreModelObject.EmbeddedProcessCount;
            this.NodeId = coreModelObject.NodeId;
            this.AssociatedFile = coreModelObject.AssociatedFile;
        }
    }
}
