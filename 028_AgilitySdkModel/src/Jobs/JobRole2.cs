/*
 * Extends JobRole with a dynamic role id carried in the core RoleData.DynamicRoleId field. Each
 * conversion delegates to the base class and then handles that id.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Roles;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// This class represents the relationship between a role and a job.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobRole2 : JobRole
    {
        public JobRole2()
        {
        }

        [DataMember(Order = 4, IsRequired = false)]
        public string DynamicRoleId { get; set; }

        /// <summary>
        /// This method hides rather than overrides the base one. Calls through a JobRole reference
        /// or the ICoreModelConvertible interface reach JobRole's version and skip DynamicRoleId.
        /// </summary>
        public new DalsaTix.Core.Model.Jobs.JobRole ConvertToCoreModel()
        {
            var jobRole = base.ConvertToCoreModel();
            jobRole.RoleData.DynamicRoleId = this.DynamicRoleId;
            return jobRole;
        }

        public new void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobRole coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            base.ConvertFromCoreModel(coreModelObject);
            this.DynamicRoleId = coreModelObject.RoleData.DynamicRoleId;
        }
    }
}
