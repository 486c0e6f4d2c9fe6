/*
 * Gives a short view of a work allocation rule and converts it to and from the core summary type.
 * The view holds the category, identity, last-modified resource and date, and description. Unlike
 * the full rule, it keeps category and resource as nested identity objects and hands each to that
 * object's own conversion instead of flattening it to ids. The constructor creates all three
 * nested members so inward conversion can merge into them. Outward conversion skips any member a
 * caller has set to null, leaving that core member unset.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.WorkAllocation
{
    [DataContract(Name = "WorkAllocationRuleSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkAllocationRuleSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleSummary>
    {
        #region Constructors
        /// <summary>
        /// Because of these defaults, a new summary converts outward with empty category, identity
        /// and resource objects rather than nulls.
        /// </summary>
        public WorkAllocationRuleSummary()
        {
            Category = new CategoryIdentity();
            Identity = new WorkAllocationRuleIdentity();
            LastModifiedResource = new ResourceIdentity();
        }
        #endregion
        
        #region Properties

        [DataMember(Name = "Category", Order = 1, IsRequired = false)]
        public CategoryIdentity Category { get; set; }

        [DataMember(Name = "Identity", Order = 2, IsRequired = false)]
        public WorkAllocationRuleIdentity Identity { get; set; }

        [DataMember(Name = "LastModifiedResource", Order = 3, IsRequired = false)]
        public ResourceIdentity LastModifiedResource { get; set; }

        [DataMember(Name = "LastModifiedDate", Order = 4, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        [DataMember(Name = "Description", Order = 5, IsRequired = false)]
        public string Description { get; set; }
        #endregion

        #region ICoreModelConvertible implementation
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleSummary ConvertToCoreModel()
        {
            var workAllocationRuleSummary = new DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleSummary();
            if (Category != null)
            {
				// The explicit interface cast selects the conversion to the core category identity
				// type.
				workAllocationRuleSummary.Category = ((ICoreModelConvertible<DalsaTix.Core.Model.Categories.CategoryIdentity>)(this.Category)).ConvertToCoreModel();
			}
			if (Identity != null)
            {
				workAllocationRuleSummary.Identity = ((ICoreModelConvertible<DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity>)(this.Identity)).ConvertToCoreModel();
			}
			if (this.LastModifiedResource != null)
			{
                workAllocationRuleSummary.LastModifiedResource = ((ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceIdentity>)(this.LastModifiedResource)).ConvertToCoreModel();
			}
			// The date is copied unchanged, so an unset date goes out as DateTime.MinValue.
			workAllocationRuleSummary.LastModifiedDate = this.LastModifiedDate;
			workAllocationRuleSummary.Description = this.Description;
			return workAllocationRuleSummary;
		}

        /// <summary>
        /// The Category and Identity checks test the core values, but the LastModifiedResource
        /// check tests this object's own member, which the constructor makes non-null. A null core
        /// LastModifiedResource is therefore still passed into ConvertFromCoreModel.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Core values are merged into the existing nested objects rather than replacing them,
            // so a category or identity that is null on the core side leaves what this instance
            // already had.
            if (coreModelObject.Category != null)
            {
				this.Category.ConvertFromCoreModel(
					coreModelObject.Category);
			}
			if (coreModelObject.Identity != null)
            {
				this.Identity.ConvertFromCoreModel(
					coreModelObject.Identity);
			}
			if (this.LastModifiedResource != null)
			{
				this.LastModifiedResource.ConvertFromCoreModel(
                    coreModelObject.LastModifiedResource);
			}
			// Unlike the full rule, a DateTime.MinValue date is kept as is rather than replaced
			// with the current time.
			this.LastModifiedDate = coreModelObject.LastModifiedDate;
			this.Description = coreModelObject.Description;
		}
        #endregion
    }
}
