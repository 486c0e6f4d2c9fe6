namespace Agility.Sdk.Model.GroupArtifacts
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.GroupArtifacts.GroupArtifact"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "GroupArtifact", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class GroupArtifact : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.GroupArtifacts.GroupArtifact>
    {
        /// <summary>
        /// Gets or sets the process.
        /// </summary>
        [DataMember(Name = "Process", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.Process Process { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        [DataMember(Name = "Height", Order = 2, IsRequired = false)]
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [DataMember(Name = "Width", Order = 3, IsRequired = false)]
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the group artifact Xposition.
        /// </summary>
        [DataMember(Name = "GroupArtifactXPosition", Order = 4, IsRequired = false)]
        public double GroupArtifactXPosition { get; set; }

        /// <summary>
        /// Gets or sets the group artifact Yposition.
        /// </summary>
        [DataMember(Name = "GroupArtifactYPosition", Order = 5, IsRequired = false)]
        public double GroupArtifactYPosition { get; set; }

        /// <summary>
        /// Gets or sets the node id.
        /// </summary>
        [DataMember(Name = "NodeId", Order = 6, IsRequired = false)]
        public short NodeId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.GroupArtifacts.GroupArtifact ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.GroupArtifacts.GroupArtifact();
            if (this.Process != null)
            {
                coreModelObject.Process = this.Process.ConvertToCoreModel();
            }
            coreModelObject.Height = this.Height;
            coreModelObject.Width = this.Width;
            coreModelObject.GroupArtifactXPosition = this.GroupArtifactXPosition;
            coreModelObject.GroupArtifactYPosition = this.GroupArtifactYPosition;
            coreModelObject.NodeId = this.NodeId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.GroupArtifacts.GroupArtifact coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Process != null)
            {
                this.Process = new Agility.Sdk.Model.Processes.Process();
                this.Process.ConvertFromCoreModel(coreModelObject.Process);
            }
            this.Height = coreModelObject.Height;
            this.Width = coreModelObject.Width;
            this.GroupArtifactXPosition = coreModelObject.GroupArtifactXPosition;
            this.GroupArtifactYPosition = coreModelObject.GroupArtifactYPosition;
            this.NodeId = coreModelObject.NodeId;
        }
    }
}
