namespace Agility.Sdk.Model.Audit
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Audit.AuditEntriesFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "AuditEntriesFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AuditEntriesFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Audit.AuditEntriesFilter>
    {
        /// <summary>
        /// Gets or sets the audit types.
        /// </summary>
        [DataMember(Name = "AuditTypes", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Audit.AuditTypeCollection AuditTypes { get; set; }

        /// <summary>
        /// Gets or sets the from date time.
        /// </summary>
        [DataMember(Name = "FromDateTime", Order = 2, IsRequired = false)]
        public System.DateTime FromDateTime { get; set; }

        /// <summary>
        /// Gets or sets the to date time.
        /// </summary>
        [DataMember(Name = "ToDateTime", Order = 3, IsRequired = false)]
        public System.DateTime ToDateTime { get; set; }

        /// <summary>
        /// Gets or sets the ignore time in to date time.
        /// </summary>
        [DataMember(Name = "IgnoreTimeInToDateTime", Order = 4, IsRequired = false)]
        public bool IgnoreTimeInToDateTime { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 5, IsRequired = false)]
        public Int16 Category { get; set; }

        /// <summary>
        /// Gets or sets the level.
        /// </summary>
        [DataMember(Name = "Level", Order = 6, IsRequired = false)]
        public Int16 Level { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Audit.AuditEntriesFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Audit.AuditEntriesFilter();
            if (this.AuditTypes != null)
            {
                coreModelObject.AuditTypes = new DalsaTix.Core.Model.Audit.AuditTypeCollection();
                this.AuditTypes.ConvertCollectionToCoreModel(coreModelObject.AuditTypes);
            }
            coreModelObject.FromDateTime = this.FromDateTime;
            coreModelObject.ToDateTime = this.ToDateTime;
            coreModelObject.IgnoreTimeInToDateTime = this.IgnoreTimeInToDateTime;
            coreModelObject.Category = (DalsaTix.Common.Audit.AuditEntryCategory)this.Category;
            coreModelObject.Level = (DalsaTix.Common.Audit.AuditEntryLevel)this.Level;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Audit.AuditEntriesFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.AuditTypes != null)
            {
                this.AuditTypes = new Agility.Sdk.Model.Audit.AuditTypeCollection();
                this.AuditTypes.ConvertFromCoreModel(coreModelObject.AuditTypes);
            }
            this.FromDateTime = coreModelObject.FromDateTime;
            this.ToDateTime = coreModelObject.ToDateTime;
            this.IgnoreTimeInToDateTime = coreModelObject.IgnoreTimeInToDateTime;
            this.Category = (Int16)coreModelObject.Category;
            this.Level = (Int16)coreModelObject.Level;
        }
    }
}
