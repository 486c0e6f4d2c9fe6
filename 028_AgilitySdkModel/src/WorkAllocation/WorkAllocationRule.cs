/*
 * Represents a full work allocation rule and converts it to and from the core rule entity. The
 * rule has an identity, id, name, description, category, rule data entries and a last-modified
 * stamp. Going to the core model, category and last-modified resource are flattened to their id
 * and name fields, and rule data is rebuilt entry by entry. Coming back, those flat fields are
 * wrapped again in fresh identity objects. The date is copied as is on the way out, but a core
 * default date is replaced with the current time on the way in.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.WorkAllocation
{
    [DataContract(Name = "WorkAllocationRule", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkAllocationRule : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleEntity>
    {
        #region Constructors
        /// <summary>
        /// Leaves every reference member null, including Identity and RuleData, until a caller, the
        /// serializer or ConvertFromCoreModel sets it.
        /// </summary>
        public WorkAllocationRule()
        {
        }
        #endregion

        #region Properties

        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public WorkAllocationRuleIdentity Identity { get; set; }

        [DataMember(Name = "Id", Order = 2, IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "Name", Order = 3, IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "Description", Order = 4, IsRequired = false)]
        public string Description { get; set; }

        [DataMember(Name = "Category", Order = 5, IsRequired = false)]
        public CategoryIdentity Category { get; set; }

        [DataMember(Name = "RuleData", Order = 6, IsRequired = false)]
        public WorkAllocationRuleDataCollection RuleData { get; set; }

        [DataMember(Name = "LastModifiedResource", Order = 7, IsRequired = false)]
        public ResourceIdentity LastModifiedResource { get; set; }

        [DataMember(Name = "LastModifiedDate", Order = 8, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        #endregion

        #region ICoreModelConvertible implementation
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleEntity ConvertToCoreModel()
        {
            var workAllocationEntity = new DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleEntity();
            // Identity is cast and converted without a null check, so it must be set before this
            // call.
            workAllocationEntity.Identity = ((ICoreModelConvertible<DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity>)(this.Identity)).ConvertToCoreModel();
				
			workAllocationEntity.Id = this.Id;
			workAllocationEntity.Name = this.Name;
			workAllocationEntity.Description = this.Description;
			if (this.Category != null)
            {
                workAllocationEntity.CategoryID = Category.Id;
            }
			if (this.LastModifiedResource != null)
			{
			    workAllocationEntity.LastModifiedResourceId = LastModifiedResource.Id;
                workAllocationEntity.LastModifiedResourceName = LastModifiedResource.Name;
			}
			workAllocationEntity.LastModifiedDate = this.LastModifiedDate;
			if (this.RuleData != null)
			{
				// A new core collection receives each converted entry; when RuleData is null, the
				// entity's RuleData is left as the entity constructs it.
				workAllocationEntity.RuleData = new DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleDataCollection();
				foreach (var _RuleData in this.RuleData.ConvertToCoreModel())
				{
					workAllocationEntity.RuleData.Add(_RuleData);
				}
			}
			return workAllocationEntity;
		}

        public void ConvertFromCoreModel(DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
			if (coreModelObject.Identity != null) 
            {
				this.Identity = new WorkAllocationRuleIdentity();
				this.Identity.ConvertFromCoreModel(
					coreModelObject.Identity);
			}
			this.Id = coreModelObject.Id;
			this.Name = coreModelObject.Name;
			this.Description = coreModelObject.Description;
			// Category and LastModifiedResource are always created, even when the core ids are
			// null, so neither is null after this call.
			this.Category = new CategoryIdentity();
			this.Category.Id = coreModelObject.CategoryID;
			this.LastModifiedResource = new ResourceIdentity();
			this.LastModifiedResource.Id = coreModelObject.LastModifiedResourceId;
			this.LastModifiedResource.Name = coreModelObject.LastModifiedResourceName;
			// A core date equal to DateTime.MinValue, the default for an unset DateTime, becomes
			// the local current time. For example, an entity with no stored date comes back
			// stamped with DateTime.Now, while any real date is kept.
			this.LastModifiedDate = (coreModelObject.LastModifiedDate == DateTime.MinValue) ? DateTime.Now : coreModelObject.LastModifiedDate;

            if (coreModelObject.RuleData != null)
            {
				this.RuleData = new WorkAllocationRuleDataCollection();
				this.RuleData.ConvertFromCoreModel(
					coreModelObject.RuleData);
			}
		}
        #endregion
    }
}
