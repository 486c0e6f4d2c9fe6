namespace Agility.Sdk.Model.Events
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Events.EventAssociation"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "EventAssociation", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventAssociation : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Events.EventAssociation>
    {
        /// <summary>
        /// Gets or sets the node identity.
        /// </summary>
        [DataMember(Name = "NodeIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Nodes.NodeIdentity NodeIdentity { get; set; }

        /// <summary>
        /// Gets or sets the association type.
        /// </summary>
        [DataMember(Name = "AssociationType", Order = 2, IsRequired = false)]
        public short AssociationType { get; set; }

        /// <summary>
        /// Gets or sets the usage.
        /// </summary>
        [DataMember(Name = "Usage", Order = 3, IsRequired = false)]
        public string Usage { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Events.EventAssociation ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Events.EventAssociation();
            if (this.NodeIdentity != null)
            {
                coreModelObject.NodeIdentity = this.NodeIdentity.ConvertToCoreModel();
            }
            coreModelObject.AssociationType = (DalsaTix.Core.Model.Enumerations.AssociationType)this.AssociationType;
            DalsaTix.Core.Model.Enumerations.Usage usage;
            if (Enum.TryParse(this.Usage, out usage))
            {
                coreModelObject.Usage = usage;
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Events.EventAssociation coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.NodeIdentity != null)
            {
                this.NodeIdentity = new Agility.Sdk.Model.Nodes.NodeIdentity();
                this.NodeIdentity.ConvertFromCoreModel(coreModelObject.NodeIdentity);
            }
            this.AssociationType = (short)coreModelObject.AssociationType;
            this.Usage = coreModelObject.Usage.ToString();
        }
    }
}
