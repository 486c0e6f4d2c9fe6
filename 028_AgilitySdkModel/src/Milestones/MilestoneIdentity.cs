namespace Agility.Sdk.Model.Milestones
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Milestones.MilestoneIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "MilestoneIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MilestoneIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Milestones.MilestoneIdentity>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Milestones.MilestoneIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Milestones.MilestoneIdentity();
            coreModelObject.Name = this.Name;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Milestones.MilestoneIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
        }
    }
}
