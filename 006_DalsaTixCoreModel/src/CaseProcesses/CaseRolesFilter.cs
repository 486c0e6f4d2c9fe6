/*
 * A database filter that adds a role identity and a CheckResourcePrivileges flag, both serialized
 * as data members.
 */
using DalsaTix.Core.Model.Roles;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaseProcesses
{
    [DataContract]
    public class CaseRolesFilter : DBFilter
    {
        [DataMember]
        public RoleIdentity RoleIdentity { get; set; }
        [DataMember]
        public bool CheckResourcePrivileges { get; set; }
    }
}
