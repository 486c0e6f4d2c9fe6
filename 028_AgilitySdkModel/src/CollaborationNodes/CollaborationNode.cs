/*
 * Maps a collaboration node between its serializable SDK form and the core model, in both
 * directions. The four numeric position and size values are copied unchanged. The swim lane and
 * identity go through their own converters, and the origin and destination lists are rebuilt as
 * new collections. ConvertToCoreModel returns a new core object, while ConvertFromCoreModel writes
 * into this instance and leaves alone any member whose core counterpart is null.
 */
namespace Agility.Sdk.Model.CollaborationNodes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.CollaborationNodes.CollaborationNode"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CollaborationNode", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CollaborationNode : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CollaborationNodes.CollaborationNode>
    {
        /// <summary>
        /// Gets or sets the collaboration node Xposition.
        /// </summary>
        [DataMember(Name = "CollaborationNodeXPosition", Order = 1, IsRequired = false)]
        public double CollaborationNodeXPosition { get; set; }

        /// <summary>
        /// Gets or sets the collaboration node Yposition.
        /// </summary>
        [DataMember(Name = "CollaborationNodeYPosition", Order = 2, IsRequired = false)]
        public double CollaborationNodeYPosition { get; set; }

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
        /// Gets or sets the swim lane.
        /// </summary>
        [DataMember(Name = "SwimLane", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.SwimLanes.SwimLane SwimLane { get; set; }

        /// <summary>
        /// Gets or sets the origins.
        /// </summary>
        [DataMember(Name = "Origins", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.CollaborationNodes.CollaborationNodeIdentityCollection Origins { get; set; }

        /// <summary>
        /// Gets or sets the destinations.
        /// </summary>
        [DataMember(Name = "Destinations", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.CollaborationNodes.CollaborationNodeIdentityCollection Destinations { get; set; }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.CollaborationNodes.CollaborationNodeIdentity Identity { get; set; }

        /// <summary>
        /// Keeps data-contract members unknown to this type, so the DataContractSerializer does not
        /// drop them when a node is read and written back.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.CollaborationNodes.CollaborationNode ConvertToCoreModel()
        {
            // Members of the new core object that are not assigned below keep the values its
            // constructor gives them.
            var coreModelObject = new DalsaTix.Core.Model.CollaborationNodes.CollaborationNode();
            // Position and size are doubles copied with no conversion or range check, so a
            // negative width or NaN passes through as it is.
            coreModelObject.CollaborationNodeXPosition = this.CollaborationNodeXPosition;
            coreModelObject.CollaborationNodeYPosition = this.CollaborationNodeYPosition;
            coreModelObject.Height = this.Height;
            coreModelObject.Width = this.Width;
            // The swim lane goes through its own ConvertToCoreModel, so its nested data follows
            // that type's rules. When SwimLane is null, the core SwimLane is not assigned.
            if (this.SwimLane != null)
            {
                coreModelObject.SwimLane = this.SwimLane.ConvertToCoreModel();
            }
            // Origins and Destinations each get a separate new core collection, filled by
            // ConvertCollectionToCoreModel. Nothing here checks that a node identity appears in
            // only one of the two lists.
            if (this.Origins != null)
            {
                coreModelObject.Origins = new DalsaTix.Core.Model.CollaborationNodes.CollaborationNodeIdentityCollection();
                this.Origins.ConvertCollectionToCoreModel(coreModelObject.Origins);
            }
            if (this.Destinations != null)
            {
                coreModelObject.Destinations = new DalsaTix.Core.Model.CollaborationNodes.CollaborationNodeIdentityCollection();
                this.Destinations.ConvertCollectionToCoreModel(coreModelObject.Destinations);
            }
            // The order of these steps does not matter, because no step reads a value written by
            // another.
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CollaborationNodes.CollaborationNode coreModelObject)
        {
            // The argument is checked before the first read of coreModelObject.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.CollaborationNodeXPosition = coreModelObject.CollaborationNodeXPosition;
            this.CollaborationNodeYPosition = coreModelObject.CollaborationNodeYPosition;
            this.Height = coreModelObject.Height;
            this.Width = coreModelObject.Width;
            if (coreModelObject.SwimLane != null)
            {
                // A fresh SDK SwimLane is created and then filled, so this node holds its own SDK
                // object rather than a reference to the core swim lane.
                this.SwimLane = new Agility.Sdk.Model.SwimLanes.SwimLane();
                this.SwimLane.ConvertFromCoreModel(coreModelObject.SwimLane);
            }
            // As with the swim lane, a null core list is skipped rather than cleared. Re-filling
            // an existing node therefore keeps its earlier Origins or Destinations when the core
            // side has none.
            if (coreModelObject.Origins != null)
            {
                this.Origins = new Agility.Sdk.Model.CollaborationNodes.CollaborationNodeIdentityCollection();
                this.Origins.ConvertFromCoreModel(coreModelObject.Origins);
            }
            if (coreModelObject.Destinations != null)
            {
                this.Destinations = new Agility.Sdk.Model.CollaborationNodes.CollaborationNodeIdentityCollection();
                this.Destinations.ConvertFromCoreModel(coreModelObject.Destinations);
            }
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.CollaborationNodes.CollaborationNodeIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
        }
    }
}
