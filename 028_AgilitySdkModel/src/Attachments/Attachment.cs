namespace Agility.Sdk.Model.Attachments
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Attachments.Attachment"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "Attachment", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Attachment : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Attachments.Attachment>
    {
        /// <summary>
        /// Gets or sets the node id.
        /// </summary>
        [DataMember(Name = "NodeId", Order = 1, IsRequired = false)]
        public short NodeId { get; set; }

        /// <summary>
        /// Gets or sets the document path.
        /// </summary>
        [DataMember(Name = "DocumentPath", Order = 2, IsRequired = false)]
        public string DocumentPath { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        [DataMember(Name = "Height", Order = 3, IsRequired = false)]
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [DataMember(Name = "Width", Order = 4, IsRequired = false)]
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the attachment Xposition.
        /// </summary>
        [DataMember(Name = "AttachmentXPosition", Order = 5, IsRequired = false)]
        public double AttachmentXPosition { get; set; }

        /// <summary>
        /// Gets or sets the attachment Yposition.
        /// </summary>
        [DataMember(Name = "AttachmentYPosition", Order = 6, IsRequired = false)]
        public double AttachmentYPosition { get; set; }

        /// <summary>
        /// Gets or sets the swim lane.
        /// </summary>
        [DataMember(Name = "SwimLane", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.SwimLanes.SwimLaneIdentity SwimLane { get; set; }

        /// <summary>
        /// Gets or sets the process.
        /// </summary>
        [DataMember(Name = "Process", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Processes.Process Process { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Attachments.Attachment ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Attachments.Attachment();
            coreModelObject.NodeId = this.NodeId;
            coreModelObject.DocumentPath = this.DocumentPath;
            coreModelObject.Height = this.Height;
            coreModelObject.Width = this.Width;
            coreModelObject.AttachmentXPosition = this.AttachmentXPosition;
            coreModelObject.AttachmentYPosition = this.AttachmentYPosition;
            if (this.SwimLane != null)
            {
                coreModelObject.SwimLane = this.SwimLane.ConvertToCoreModel();
            }
            if (this.Process != null)
            {
                coreModelObject.Process = this.Process.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Attachments.Attachment coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.NodeId = coreModelObject.NodeId;
            this.DocumentPath = coreModelObject.DocumentPath;
            this.Height = coreModelObject.Height;
            this.Width = coreModelObject.Width;
            this.AttachmentXPosition = coreModelObject.AttachmentXPosition;
            this.AttachmentYPosition = coreModelObject.AttachmentYPosition;
            if (coreModelObject.SwimLane != null)
            {
                this.SwimLane = new Agility.Sdk.Model.SwimLanes.SwimLaneIdentity();
                this.SwimLane.ConvertFromCoreModel(coreModelObject.SwimLane);
            }
            if (coreModelObject.Process != null)
            {
                this.Process = new Agility.Sdk.Model.Processes.Process();
                this.Process.ConvertFromCoreModel(coreModelObject.Process);
            }
        }
    }
}
