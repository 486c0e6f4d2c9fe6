namespace Agility.Sdk.Model.Audit
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Audit.AuditCategorisations"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "AuditCategorisations", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AuditCategorisations : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Audit.AuditCategorisations>
    {
        /// <summary>
        /// Gets or sets the audit type.
        /// </summary>
        [DataMember(Name = "AuditType", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Audit.AuditTypeCollection AuditType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Audit.AuditCategorisations ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Audit.AuditCategorisations();
            if (this.AuditType != null)
            {
                coreModelObject.AuditType = new DalsaTix.Core.Model.Audit.AuditTypeCollection();
                this.AuditType.ConvertCollectionToCoreModel(coreModelObject.AuditType);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Audit.AuditCategorisations coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.AuditType != null)
            {
                this.AuditType = new Agility.Sdk.Model.Audit.AuditTypeCollection();
                this.AuditType.ConvertFromCoreModel(coreModelObject.AuditType);
            }
        }
    }
}
