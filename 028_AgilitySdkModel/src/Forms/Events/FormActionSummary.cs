namespace Agility.Sdk.Model.Forms.Events
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Events.FormActionSummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FormActionSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormActionSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.FormActionSummary>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormActionIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the disabled.
        /// </summary>
        [DataMember(Name = "Disabled", Order = 2, IsRequired = false)]
        public bool Disabled { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Events.FormActionSummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Events.FormActionSummary();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Disabled = this.Disabled;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormActionSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Forms.FormActionIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Disabled = coreModelObject.Disabled;
        }
    }
}
