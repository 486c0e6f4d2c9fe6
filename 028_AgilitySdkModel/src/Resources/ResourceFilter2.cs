/*
 * Extends the SDK ResourceFilter with group, security-level and skill-level limits, and converts
 * it to and from the single core ResourceFilter type, carrying both the inherited fields and its
 * own. The constructor gives GroupResourceIdentity an empty ResourceIdentity so that
 * ConvertFromCoreModel can fill it in place. The group identity is the one field that is not
 * copied directly. On the way out it becomes a UseGroupResourceId flag plus an id and a name, and
 * it is read back only when that flag is set.
 */
using System.Xml.Serialization;
using Agility.Sdk.Model.Categories;
using System.Runtime.Serialization;
using System.ServiceModel;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;

namespace Agility.Sdk.Model.Resources
{
    /// <summary>
    /// Agility ResourceFilter
    /// </summary>
    [XmlInclude(typeof(ResourceFilter))]
    [KnownType(typeof(ResourceFilter))]
    [DataContract(Name = "ResourceFilter2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceFilter2 : ResourceFilter, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceFilter>
    {
        /// <summary>
        /// GroupResourceIdentity must not be null, because ConvertFromCoreModel writes into its Id
        /// and Name without creating it.
        /// </summary>
        public ResourceFilter2()
        {
            this.GroupResourceIdentity = new ResourceIdentity();
        }

        /// <summary> Group Resource Identity </summary> 
        [DataMember(Name = "GroupResourceIdentity", Order = 1, IsRequired = false)]
        public ResourceIdentity GroupResourceIdentity { get; set; }

        /// <summary> Maximum Security Level </summary> 
        [DataMember(Name = "SecurityLevelMax", Order = 2, IsRequired = false)]
        public Int16 SecurityLevelMax { get; set; }

        /// <summary> Maximum Skill Level </summary> 
        [DataMember(Name = "SkillLevelMax", Order = 3, IsRequired = false)]
        public Int16 SkillLevelMax { get; set; }

        /// <summary> Minimum Skill Level </summary> 
        [DataMember(Name = "SkillLevelMin", Order = 5, IsRequired = false)]
        public Int16 SkillLevelMin { get; set; }

        /// <summary> Get Resources in Subcategories </summary> 
        [DataMember(Name = "GetResourcesInSubcategories", Order = 6, IsRequired = false)]
        public Boolean GetResourcesInSubcategories { get; set; }

        /// <summary> Get runtime resources </summary> 
        [DataMember(Name = "GetRuntimeResources", Order = 7, IsRequired = false)]
        public Boolean GetRuntimeResources { get; set; }

        public DalsaTix.Core.Model.Resources.ResourceFilter ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.Resources.ResourceFilter();
            // A null nested identity is skipped, so the core filter keeps its own starting value
            // for that field.
            if (this.ResourceIdentity != null)
            {
                result.ResourceIdentity = this.ResourceIdentity.ConvertToCoreModel();
            }
            if (this.CategoryIdentity != null)
            {
                result.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            }
            result.OrderByName = this.OrderByName;
            result.UseSecurityLevel = this.UseSecurityLevel;
            result.UseSkillLevel = this.UseSkillLevel;
            result.ResourceType = this.ResourceType;
            result.SearchText = this.SearchText;
            result.SecurityLevelMax = this.SecurityLevelMax;
            result.SkillLevelMax = this.SkillLevelMax;
            result.SkillLevelMin = this.SkillLevelMin;
            result.GetResourcesInSubcategories = this.GetResourcesInSubcategories;
            // A group is applied only when an identity with a non-empty Id exists. If Id is "" or
            // null, none of the three group fields of the result is set, and UseGroupResourceId
            // keeps whatever value the new core filter starts with.
            if (this.GroupResourceIdentity != null && !string.IsNullOrEmpty(this.GroupResourceIdentity.Id))
            {
                result.UseGroupResourceId = true;
                result.GroupResourceId = this.GroupResourceIdentity.Id;
                result.GroupResourceName = this.GroupResourceIdentity.Name;
            }
            result.GetRuntimeResources = this.GetRuntimeResources;
            return result;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ResourceFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Unlike the outbound direction, the nested identities are filled in place without a
            // null check. ResourceIdentity and CategoryIdentity must therefore already be set on
            // this instance.
            this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
            this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            this.OrderByName = coreModelObject.OrderByName;
            this.UseSecurityLevel = coreModelObject.UseSecurityLevel;
            this.UseSkillLevel = coreModelObject.UseSkillLevel;
            this.ResourceType = coreModelObject.ResourceType;
            this.SearchText = coreModelObject.SearchText;
            this.SkillLevelMin = coreModelObject.SkillLevelMin;
            this.SkillLevelMax = coreModelObject.SkillLevelMax;
            this.SecurityLevelMax = coreModelObject.SecurityLevelMax;
            this.GetResourcesInSubcategories = coreModelObject.GetResourcesInSubcategories;
            // If UseGroupResourceId is false or GroupResourceId is empty, GroupResourceIdentity is
            // left unchanged. On a newly built instance, that is the empty identity from the
            // constructor.
            if (coreModelObject.UseGroupResourceId && !string.IsNullOrEmpty(coreModelObject.GroupResourceId))
            {
                this.GroupResourceIdentity.Id = coreModelObject.GroupResourceId;
                this.GroupResourceIdentity.Name = coreModelObject.GroupResourceName;
            }
            this.GetRuntimeResources = coreModelObject.GetRuntimeResources;
        }
    }
}
