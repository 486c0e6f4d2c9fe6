namespace Agility.Sdk.Model.SwimLanes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SwimLanes.SwimLane"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SwimLane", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SwimLane : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SwimLanes.SwimLane>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.SwimLanes.SwimLaneIdentity Identity { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.SwimLanes.SwimLane ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.SwimLanes.SwimLane();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SwimLanes.SwimLane coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.SwimLanes.SwimLaneIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
        }
    }
}
