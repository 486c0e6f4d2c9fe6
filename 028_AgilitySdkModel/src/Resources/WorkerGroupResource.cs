/*
 * Converts a worker group resource between the SDK data contract and the core model in both
 * directions. ConvertToCoreModel builds a fresh core WorkerGroupResource, copying plain fields,
 * converting nested identities and collections, and skipping optional parts that are null.
 * ConvertFromCoreModel works the other way by filling this instance's existing nested objects in
 * place, so those objects must already exist before it is called.
 */
namespace Agility.Sdk.Model.Resources
{
    using System.Linq;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Resources;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Server = DalsaTix;

    /// <summary>
    /// Main data object for worker group resources.
    /// </summary>
    [DataContract(Name = "WorkerGroupResource", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkerGroupResource : Resource, ICoreModelConvertible<DalsaTix.Core.Model.Resources.Resource>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkerGroupResource"/> class.
        /// </summary>
        public WorkerGroupResource()
        {
            // Created here so ConvertFromCoreModel can fill it in place; WorkAllocationRule starts
            // null and is only created when a core object carries one.
            this.AssociatedResources = new ResourceIdentityCollection();
        }

        /// <summary>
        /// Gets or sets the associated resources.
        /// </summary>
        /// <value>The associated resources.</value>
        [DataMember(Name = "AssociatedResources", Order = 1, IsRequired = false)]
        public ResourceIdentityCollection AssociatedResources { get; set; }

        /// <summary>
        /// Gets or sets the work allocation rule.
        /// </summary>
        /// <value>The work allocation rule.</value>
        [DataMember(Name = "WorkAllocationRule", Order = 2, IsRequired = false)]
        public Sdk.Model.WorkAllocation.WorkAllocationRuleIdentity WorkAllocationRule { get; set; }

        #region ICoreModelConvertible<Resource> Members

        /// <summary>
        /// Convert to core model.
        /// </summary>
        /// <returns>Resource.</returns>
        public override DalsaTix.Core.Model.Resources.Resource ConvertToCoreModel()
        {
            // The method is declared to return the base core Resource, but a core
            // WorkerGroupResource is built so the group-only members can be set.
            DalsaTix.Core.Model.Resources.WorkerGroupResource resource = new DalsaTix.Core.Model.Resources.WorkerGroupResource();
            // Set Update Group Members to true
            resource.UpdateGroupMembers = true;
            // Identity is used without a null check, so it must be set; Category, Supervisor,
            // LastModifiedUser and the later collections are converted only when present.
            resource.Identity = this.Identity.ConvertToCoreModel();
            if (Category != null)
            {
               resource.Category = this.Category.ConvertToCoreModel();
            }
            resource.SecurityLevel = this.SecurityLevel;
            resource.SkillLevelMax = this.SkillLevelMax;
            resource.SkillLevelMin = this.SkillLevelMin;
            if ( this.Supervisor != null)
            {
                resource.Supervisor = this.Supervisor.ConvertToCoreModel();
            }
            resource.EmailAddress = this.EmailAddress;
            resource.LastModifiedDate = this.LastModifiedDate;
            resource.NTName = NTName;
            if (LastModifiedUser != null)
            {
                resource.LastModifiedUser = LastModifiedUser.ConvertToCoreModel();
            }
            if (AssociatedResources != null)
            {
                // The whole collection is converted first, then each item is appended in order to
                // the list the core object already holds.
                foreach (DalsaTix.Core.Model.Resources.ResourceIdentity resourceIdentity in
                        AssociatedResources.ConvertToCoreModel())
                {
                    resource.AssociatedResources.Add(resourceIdentity);
                }
            }
            if (this.WorkAllocationRule != null)
            {
                resource.WorkAllocationRule = this.WorkAllocationRule.ConvertToCoreModel();
            }
            if (this.ExtensionFields != null)
            {
                foreach (DalsaTix.Core.Model.Resources.ResourceExtensionField extensionField in
                      this.ExtensionFields.ConvertToCoreModel())
                {
                    resource.ExtensionFields.Add(extensionField);
                }
            }
            return resource;
        }

        /// <summary>
        /// Convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.Resource coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The cast throws InvalidCastException for any other core Resource type, and it runs
            // before any field is copied, so a wrong type leaves this instance unchanged.
            DalsaTix.Core.Model.Resources.WorkerGroupResource groupResource = (DalsaTix.Core.Model.Resources.WorkerGroupResource)coreModelObject;
            // Identity, Category and Supervisor are filled in place rather than replaced, so a
            // null one here throws a NullReferenceException partway through, after earlier fields
            // were already copied.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Category.ConvertFromCoreModel(coreModelObject.Category);
            this.SecurityLevel = coreModelObject.SecurityLevel;
            this.SkillLevelMax = coreModelObject.SkillLevelMax;
            this.SkillLevelMin = coreModelObject.SkillLevelMin;
            this.EmailAddress = coreModelObject.EmailAddress;
            this.Supervisor.ConvertFromCoreModel(coreModelObject.Supervisor);
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.NTName = coreModelObject.NTName;
            if (coreModelObject.LastModifiedUser != null)
            {
                // The identity is created on demand; when the core value is null the existing
                // value is kept, not cleared.
                if (LastModifiedUser == null) LastModifiedUser = new ResourceIdentity();
                LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
            }
            // Relies on the constructor having created the collection.
            this.AssociatedResources.ConvertFromCoreModel(groupResource.AssociatedResources);
            if (groupResource.WorkAllocationRule != null)
            {
                // Same rule as LastModifiedUser: a missing core rule leaves any current rule in
                // place.
                if (WorkAllocationRule == null) WorkAllocationRule = new Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleIdentity();
                WorkAllocationRule.ConvertFromCoreModel(groupResource.WorkAllocationRule);
            }
            // ExtensionFields is filled in place as well, so it must be non-null by the time this
            // runs.
            this.ExtensionFields.ConvertFromCoreModel (coreModelObject.ExtensionFields);
        }

        #endregion
    }
}
