namespace Agility.Sdk.Model.Resources
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Resources.WorkPatternAuditLogFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "WorkPatternAuditLogFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkPatternAuditLogFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.WorkPatternAuditLogFilter>
    {
        /// <summary>
        /// Gets or sets the work pattern identity.
        /// </summary>
        [DataMember(Name = "WorkPatternIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Resources.WorkPatternIdentity WorkPatternIdentity { get; set; }

        /// <summary>
        /// Gets or sets the resource identity.
        /// </summary>
        [DataMember(Name = "ResourceIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity ResourceIdentity { get; set; }

        /// <summary>
        /// Gets or sets the from date.
        /// </summary>
        [DataMember(Name = "FromDate", Order = 3, IsRequired = false)]
        public System.DateTime? FromDate { get; set; }

        /// <summary>
        /// Gets or sets the to date.
        /// </summary>
        [DataMember(Name = "ToDate", Order = 4, IsRequired = false)]
        public System.DateTime? ToDate { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Resources.WorkPatternAuditLogFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Resources.WorkPatternAuditLogFilter();
            if (this.WorkPatternIdentity != null)
            {
                coreModelObject.WorkPatternIdentity = this.WorkPatternIdentity.ConvertToCoreModel();
            }
            if (this.ResourceIdentity != null)
            {
                coreModelObject.ResourceIdentity = this.ResourceIdentity.ConvertToCoreModel();
            }
            coreModelObject.FromDate = this.FromDate;
            coreModelObject.ToDate = this.ToDate;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.WorkPatternAuditLogFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.WorkPatternIdentity != null)
            {
                this.WorkPatternIdentity = new Agility.Sdk.Model.Resources.WorkPatternIdentity();
                this.WorkPatternIdentity.ConvertFromCoreModel(coreModelObject.WorkPatternIdentity);
            }
            if (coreModelObject.ResourceIdentity != null)
            {
                this.ResourceIdentity = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
            }
            this.FromDate = coreModelObject.FromDate;
            this.ToDate = coreModelObject.ToDate;
        }
    }
}
