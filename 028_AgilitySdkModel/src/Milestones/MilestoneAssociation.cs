namespace Agility.Sdk.Model.Milestones
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Milestones.MilestoneAssociation"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "MilestoneAssociation", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MilestoneAssociation : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Milestones.MilestoneAssociation>
    {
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
        /// Gets or sets the association type.
        /// </summary>
        [DataMember(Name = "AssociationType", Order = 3, IsRequired = false)]
        public Int16 AssociationType { get; set; }

        /// <summary>
        /// Gets or sets the usage.
        /// </summary>
        [DataMember(Name = "Usage", Order = 4, IsRequired = false)]
        public Int16 Usage { get; set; }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Milestones.MilestoneIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the parent milestone.
        /// </summary>
        [DataMember(Name = "ParentMilestone", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Milestones.MilestoneIdentity ParentMilestone { get; set; }

        /// <summary>
        /// Gets or sets the node identity.
        /// </summary>
        [DataMember(Name = "NodeIdentity", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Nodes.NodeIdentity NodeIdentity { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Milestones.MilestoneAssociation ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Milestones.MilestoneAssociation();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.AssociationType = (DalsaTix.Core.Model.Enumerations.AssociationType)this.AssociationType;
            coreModelObject.Usage = (DalsaTix.Core.Model.Enumerations.Usage)this.Usage;
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            if (this.ParentMilestone != null)
            {
                coreModelObject.ParentMilestone = this.ParentMilestone.ConvertToCoreModel();
            }
            if (this.NodeIdentity != null)
            {
                coreModelObject.NodeIdentity = this.NodeIdentity.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Milestones.MilestoneAssociation coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.AssociationType = (Int16)coreModelObject.AssociationType;
            this.Usage = (Int16)coreModelObject.Usage;
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Milestones.MilestoneIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.ParentMilestone != null)
            {
                this.ParentMilestone = new Agility.Sdk.Model.Milestones.MilestoneIdentity();
                this.ParentMilestone.ConvertFromCoreModel(coreModelObject.ParentMilestone);
            }
            if (coreModelObject.NodeIdentity != null)
            {
                this.NodeIdentity = new Agility.Sdk.Model.Nodes.NodeIdentity();
                this.NodeIdentity.ConvertFromCoreModel(coreModelObject.NodeIdentity);
            }
        }
    }
}
