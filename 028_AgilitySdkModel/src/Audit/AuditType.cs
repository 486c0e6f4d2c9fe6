namespace Agility.Sdk.Model.Audit
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Audit.AuditType"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "AuditType", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AuditType : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Audit.AuditType>
    {
        /// <summary>
        /// Gets or sets the audit entry type.
        /// </summary>
        [DataMember(Name = "AuditEntryType", Order = 1, IsRequired = false)]
        public Int16 AuditEntryType { get; set; }

        /// <summary>
        /// Gets or sets the audit description.
        /// </summary>
        [DataMember(Name = "AuditDescription", Order = 2, IsRequired = false)]
        public string AuditDescription { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Audit.AuditType ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Audit.AuditType();
            coreModelObject.AuditEntryType = (DalsaTix.Common.Audit.AuditEntryType)this.AuditEntryType;
            coreModelObject.AuditDescription = this.AuditDescription;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Audit.AuditType coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.AuditEntryType = (Int16)coreModelObject.AuditEntryType;
            this.AuditDescription = coreModelObject.AuditDescription;
        }
    }
}
