namespace Agility.Sdk.Model.Resources
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Resources.DelegateInfo"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DelegateInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DelegateInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.DelegateInfo>
    {
        /// <summary>
        /// Gets or sets the delegator.
        /// </summary>
        [DataMember(Name = "Delegator", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity Delegator { get; set; }

        /// <summary>
        /// Gets or sets the delegatee.
        /// </summary>
        [DataMember(Name = "Delegatee", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity Delegatee { get; set; }

        /// <summary>
        /// Gets or sets the creation date.
        /// </summary>
        [DataMember(Name = "CreationDate", Order = 3, IsRequired = false)]
        public System.DateTime? CreationDate { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 4, IsRequired = false)]
        public System.DateTime? LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        [DataMember(Name = "EndDate", Order = 5, IsRequired = false)]
        public System.DateTime? EndDate { get; set; }

        /// <summary>
        /// Gets or sets the created by.
        /// </summary>
        [DataMember(Name = "CreatedBy", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity CreatedBy { get; set; }

        /// <summary>
        /// Gets or sets the last modified by.
        /// </summary>
        [DataMember(Name = "LastModifiedBy", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets the overwrite.
        /// </summary>
        [DataMember(Name = "Overwrite", Order = 8, IsRequired = false)]
        public bool Overwrite { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Resources.DelegateInfo ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Resources.DelegateInfo();
            if (this.Delegator != null)
            {
                coreModelObject.Delegator = this.Delegator.ConvertToCoreModel();
            }
            if (this.Delegatee != null)
            {
                coreModelObject.Delegatee = this.Delegatee.ConvertToCoreModel();
            }
            coreModelObject.CreationDate = this.CreationDate;
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            coreModelObject.EndDate = this.EndDate;
            if (this.CreatedBy != null)
            {
                coreModelObject.CreatedBy = this.CreatedBy.ConvertToCoreModel();
            }
            if (this.LastModifiedBy != null)
            {
                coreModelObject.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
            }
            coreModelObject.Overwrite = this.Overwrite;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.DelegateInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Delegator != null)
            {
                this.Delegator = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.Delegator.ConvertFromCoreModel(coreModelObject.Delegator);
            }
            if (coreModelObject.Delegatee != null)
            {
                this.Delegatee = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.Delegatee.ConvertFromCoreModel(coreModelObject.Delegatee);
            }
            this.CreationDate = coreModelObject.CreationDate;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.EndDate = coreModelObject.EndDate;
            if (coreModelObject.CreatedBy != null)
            {
                this.CreatedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.CreatedBy.ConvertFromCoreModel(coreModelObject.CreatedBy);
            }
            if (coreModelObject.LastModifiedBy != null)
            {
                this.LastModifiedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }
            this.Overwrite = coreModelObject.Overwrite;
        }
    }
}
