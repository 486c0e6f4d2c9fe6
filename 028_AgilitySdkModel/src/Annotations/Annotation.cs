namespace Agility.Sdk.Model.Annotations
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Annotations.Annotation"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "Annotation", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Annotation : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Annotations.Annotation>
    {
        /// <summary>
        /// Gets or sets the node id.
        /// </summary>
        [DataMember(Name = "NodeId", Order = 1, IsRequired = false)]
        public short NodeId { get; set; }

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
        /// Gets or sets the annotation Xposition.
        /// </summary>
        [DataMember(Name = "AnnotationXPosition", Order = 4, IsRequired = false)]
        public double AnnotationXPosition { get; set; }

        /// <summary>
        /// Gets or sets the annotation Yposition.
        /// </summary>
        [DataMember(Name = "AnnotationYPosition", Order = 5, IsRequired = false)]
        public double AnnotationYPosition { get; set; }

        /// <summary>
        /// Gets or sets the swim lane.
        /// </summary>
        [DataMember(Name = "SwimLane", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.SwimLanes.SwimLaneIdentity SwimLane { get; set; }

        /// <summary>
        /// Gets or sets the process.
        /// </summary>
        [DataMember(Name = "Process", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Processes.Process Process { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Annotations.Annotation ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Annotations.Annotation();
            coreModelObject.NodeId = this.NodeId;
            coreModelObject.Height = this.Height;
            coreModelObject.Width = this.Width;
            coreModelObject.AnnotationXPosition = this.AnnotationXPosition;
            coreModelObject.AnnotationYPosition = this.AnnotationYPosition;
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
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Annotations.Annotation coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.NodeId = coreModelObject.NodeId;
            this.Height = coreModelObject.Height;
            this.Width = coreModelObject.Width;
            this.AnnotationXPosition = coreModelObject.AnnotationXPosition;
            this.AnnotationYPosition = coreModelObject.AnnotationYPosition;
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
