namespace Agility.Sdk.Model.Milestones
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Milestones.MilestoneSummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "MilestoneSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MilestoneSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Milestones.MilestoneSummary>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Milestones.MilestoneIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the scope.
        /// </summary>
        [DataMember(Name = "Scope", Order = 2, IsRequired = false)]
        public short Scope { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [DataMember(Name = "DisplayName", Order = 3, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Milestones.MilestoneSummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Milestones.MilestoneSummary();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Scope = this.Scope;
            coreModelObject.DisplayName = this.DisplayName;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Milestones.MilestoneSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Milestones.MilestoneIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Scope = coreModelObject.Scope;
            this.DisplayName = coreModelObject.DisplayName;
        }
    }
}
