/*
 * Represents a role bound to a job as a role identity, a role type and its associated resources,
 * converting to and from the core JobRole, whose values all live under RoleData. The constructor
 * builds every nested object. ConvertFromCoreModel fills Identity and AssociatedResources in place
 * but replaces RoleType with a fresh instance.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using Agility.Common.Validation;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Roles;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// This class represents the relationship between a role and a process.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobRole : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobRole>
    {
        #region Constructor

        public JobRole()
        {
            // RoleType starts at 0, so a new role converts to the core enum member whose
            // underlying value is 0.
            Identity = new RoleIdentity();
            AssociatedResources = new ResourceIdentityCollection();
            RoleType = new RoleType();
            RoleType.Value = 0;
        }

        #endregion Constructor

        #region Properties

        [DataMember(Order = 1, IsRequired = false)]
        public RoleIdentity Identity
        { get; set; }

        [DataMember(Order = 2, IsRequired = false)]
        public RoleType RoleType
        { get; set; }

        [DataMember(Order = 3, IsRequired = false)]
        public ResourceIdentityCollection AssociatedResources
        { get; set; }

        #endregion Properties

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData
        { get; set; }

        #endregion IExtensibleDataObject

        #region ICoreModelConvertible<JobRole> Members
        public DalsaTix.Core.Model.Jobs.JobRole ConvertToCoreModel()
        {
            // The core JobRole's constructor must supply RoleData and its AssociatedResources
            // list, because the steps below write into them.
            var jobRole = new DalsaTix.Core.Model.Jobs.JobRole();

            jobRole.RoleData.RoleType = (DalsaTix.Core.Model.Enumerations.RoleType)this.RoleType.Value;
            jobRole.RoleData.Identity = this.Identity.ConvertToCoreModel();
            // Each SDK resource identity is converted and appended one by one to the core role's
            // list.
            foreach (var jobRoleAssociatedResource in this.AssociatedResources.ConvertToCoreModel())
            {
                jobRole.RoleData.AssociatedResources.Add(jobRoleAssociatedResource);
            }

            return jobRole;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobRole coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A fresh RoleType replaces the current one, so a null RoleType here does no harm, but
            // Identity and AssociatedResources must already be non-null.
            this.RoleType = new RoleType();
            this.RoleType.ConvertFromCoreModel(coreModelObject.RoleData.RoleType);
            this.Identity.ConvertFromCoreModel(coreModelObject.RoleData.Identity);
            this.AssociatedResources.ConvertFromCoreModel(coreModelObject.RoleData.AssociatedResources);
        }
        #endregion
    }
}
