using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Roles;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Collection of JobRole objects
    /// </summary>
    [CollectionDataContract]
    public class JobRoleCollection : BaseCollection<JobRole>
    {
        #region Methods

        /// <summary>
        /// Converts JobRoleDataCollection into collection of Roles
        /// </summary>
        public RoleCollection ConvertToRoles()
        {
            // Always returns a new collection, empty when this one holds no roles, never null.
            RoleCollection roles = new RoleCollection();
            foreach (JobRole jrole in this)
            {
                // Roles come out in the same order as the job roles.
                roles.Add(jrole.RoleData);
            }
            return roles;
        }

        /// <summary>
        /// For each role in the given roles collection, add a JobRole object representing 
        /// it to this collection
        /// </summary>
        /// <param name="ownerId">Job Id.</param>
        /// <param name="roles">Roles Collection.</param>
        public void PopulateJobRoles(string ownerId, RoleCollection roles)
        {
            // Without an owner id or any roles nothing is added, and the call returns quietly
            // instead of throwing.
            if (!string.IsNullOrEmpty(ownerId) && roles != null && roles.Count > 0)
            {
                foreach (Role role in roles)
                {
                    // Appends to the current contents, so repeat calls add duplicate job roles.
                    Add(new JobRole(ownerId, role));
                }
            }
        }
        #endregion
    }
}
