/*
 * Serializable data-contract result telling whether a role was found, along with its RoleType and
 * ProcessType.
 */
using System;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Roles
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class RoleSummary
    {
        public RoleSummary()
        {
        }

       /// <summary>
       /// Sets all three properties; the parameterless form leaves FoundRole false and both enums
       /// at their zero value.
       /// </summary>
       public RoleSummary(bool found, RoleType roleType, ProcessType processType)
        {
            FoundRole = found;
            RoleType = roleType;
            ProcessType = processType;
        }

        [System.Runtime.Serialization.DataMember]
        public bool FoundRole { get; set; }
        [System.Runtime.Serialization.DataMember]
        public RoleType RoleType { get; set; }
        [System.Runtime.Serialization.DataMember]
        public ProcessType ProcessType { get; set; }
    }
}
