namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.FormatterAssociation"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FormatterAssociation", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormatterAssociation : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.FormatterAssociation>
    {
        /// <summary>
        /// Gets or sets the association info.
        /// </summary>
        [DataMember(Name = "AssociationInfo", Order = 1, IsRequired = false)]
        public string AssociationInfo { get; set; }

        /// <summary>
        /// Gets or sets the formatter identity.
        /// </summary>
        [DataMember(Name = "FormatterIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Formatting.FormatterIdentity FormatterIdentity { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.FormatterAssociation ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.FormatterAssociation();
            coreModelObject.AssociationInfo = this.AssociationInfo;
            if (this.FormatterIdentity != null)
            {
                coreModelObject.FormatterIdentity = this.FormatterIdentity.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.FormatterAssociation coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.AssociationInfo = coreModelObject.AssociationInfo;
            if (coreModelObject.FormatterIdentity != null)
            {
                this.FormatterIdentity = new Agility.Sdk.Model.Capture.Formatting.FormatterIdentity();
                this.FormatterIdentity.ConvertFromCoreModel(coreModelObject.FormatterIdentity);
            }
        }
    }
}
