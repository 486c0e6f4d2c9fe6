/*
 * Carries a business rule across the SDK data contract and converts it to and from the core model
 * rule. The constructor creates every nested identity and rule-data object. ConvertFromCoreModel
 * fills those existing children in place through their own ConvertFromCoreModel, while
 * ConvertToCoreModel builds a fresh core object from them. The last-modified user is a
 * ResourceIdentity here but two flat fields (id and name) in the core. Released rule data is
 * serialized under the member name ReleasedRuleData.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using System;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Represents a business rule
    /// </summary>
    [DataContract(Name = "BusinessRule", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRule : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.BusinessRule>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BusinessRule"/> class.
        /// </summary>
        public BusinessRule()
        {
            // Every nested member gets an instance here because ConvertFromCoreModel writes into
            // these existing objects rather than assigning new ones (LastModifiedUser excepted).
            // ConvertToCoreModel still tests Identity, the two rule-data objects and LockedBy for
            // null before converting them.
            this.Identity = new BusinessRuleIdentity();
            this.LastModifiedUser = new ResourceIdentity();
            this.ReleaseRuleData = new BusinessRuleData();
            this.WorkInProgressRuleData = new BusinessRuleData();
            this.CategoryIdentity = new CategoryIdentity();
            this.ProcessIdentity = new ProcessIdentity();
            this.LockedBy = new ResourceIdentity();
        }

        /// <summary>
        /// Gets or sets the identity (Id and name).
        /// </summary>
        /// <value>The identity.</value>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public BusinessRuleIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets ProcessIdentity
        /// </summary>
        [DataMember(Name = "ProcessIdentity", Order = 2, IsRequired = false)]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// Gets or sets RuleType
        /// </summary>
        [DataMember(Name = "RuleType", Order = 3, IsRequired = false)]
        public short RuleType { get; set; }

        /// <summary>
        /// Gets or sets CategoryIdentity
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 4, IsRequired = false)]
        public CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Gets or sets LastModifiedUser
        /// </summary>
        [DataMember(Name = "LastModifiedUser", Order = 5, IsRequired = false)]
        public ResourceIdentity LastModifiedUser { get; set; }

        /// <summary>
        /// Gets or sets LastModifiedDate
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 6, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets WorkInProgressRuleData
        /// </summary>
        [DataMember(Name = "WorkInProgressRuleData", Order = 7, IsRequired = false)]
        public BusinessRuleData WorkInProgressRuleData { get; set; }

        /// <summary>
        /// Gets or sets ReleaseRuleData
        /// </summary>
        [DataMember(Name = "ReleasedRuleData", Order = 8, IsRequired = false)]
        public BusinessRuleData ReleaseRuleData { get; set; }

        /// <summary>
        /// Gets or sets Description
        /// </summary>
        [DataMember(Name = "Description", Order = 9, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets LockedBy
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 10, IsRequired = false)]
        public ResourceIdentity LockedBy { get; set; }

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <inheritdoc/>
        public DalsaTix.Core.Model.BusinessRules.BusinessRule ConvertToCoreModel()
        {
            // Each nested SDK object converts itself. A null SDK child makes this method leave the
            // matching core member as the core constructor set it.
            DalsaTix.Core.Model.BusinessRules.BusinessRule result = new DalsaTix.Core.Model.BusinessRules.BusinessRule();
            if (this.Identity != null)
            {
                // Identity is converted first because the version copy that follows reads it from
                // the converted core identity, not from this object.
                result.Identity = this.Identity.ConvertToCoreModel();
                // The core keeps the rule's version on the rule as on its identity (017's readers set both).
                result.Version = result.Identity.Version;
            }

            // Released data maps to ReleaseRuleData and work-in-progress data maps to WIPRuleData
            // on the core side.
            if (this.ReleaseRuleData != null)
            {
                result.ReleaseRuleData = this.ReleaseRuleData.ConvertToCoreModel();
            }

            if (this.WorkInProgressRuleData != null)
            {
                result.WIPRuleData = this.WorkInProgressRuleData.ConvertToCoreModel();
            }

            result.Description = this.Description;
            result.LastModifiedDate = this.LastModifiedDate;
            // The ResourceIdentity is flattened into two core fields; ConvertFromCoreModel
            // rebuilds it from the same pair.
            result.LastModifiedUser = this.LastModifiedUser.Id;
            result.LastModifiedUserName = this.LastModifiedUser.Name;
            result.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            // The short is cast to the core enum by numeric value: 2 becomes the member whose
            // value is 2. C# enum casts do not check range, so an unnamed value passes through
            // unchanged.
            result.RuleType = (DalsaTix.Core.Model.Enumerations.RuleType)this.RuleType;
            result.ProcessIdentity = this.ProcessIdentity.ConvertToCoreModel();
            // LockedBy is converted only when present; otherwise the core object's lock stays as
            // constructed.
            if (this.LockedBy != null)
            {
                result.LockedBy = this.LockedBy.ConvertToCoreModel();
            }

            return result;
        }

        /// <inheritdoc/>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.BusinessRule coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                // Nested values are copied only when the core member is non-null. A null core
                // member therefore keeps whatever the SDK child already held, and does not clear
                // it.
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            this.Description = coreModelObject.Description;
            if (coreModelObject.ReleaseRuleData != null)
            {
                this.ReleaseRuleData.ConvertFromCoreModel(coreModelObject.ReleaseRuleData);
            }

            if (coreModelObject.WIPRuleData != null)
            {
                this.WorkInProgressRuleData.ConvertFromCoreModel(coreModelObject.WIPRuleData);
            }

            this.Description = coreModelObject.Description;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            // Unlike the other children, this one is replaced with a new instance, reversing the
            // split into LastModifiedUser and LastModifiedUserName done in ConvertToCoreModel.
            this.LastModifiedUser = new ResourceIdentity() { Id = coreModelObject.LastModifiedUser, Name = coreModelObject.LastModifiedUserName };
            if (coreModelObject.CategoryIdentity != null)
            {
                this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            }

            // The core enum is cast back to its numeric value, so the value round-trips exactly
            // with the cast in ConvertToCoreModel.
            this.RuleType = (short)coreModelObject.RuleType;
            if (coreModelObject.ProcessIdentity != null)
            {
                this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            }

            // LockedBy is filled in place, so it must hold an instance, as the constructor
            // provides.
            if (coreModelObject.LockedBy != null)
            {
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }
        }
    }
}
