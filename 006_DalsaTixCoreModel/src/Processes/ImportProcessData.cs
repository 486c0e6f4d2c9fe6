/*
 * Carries the inputs for a process import. These are the parent process and its type, flags for
 * whether categories and resources are included, and the set of process identities.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ImportProcessData
    {
        [DataMember]
        public ProcessIdentity ParentProcess { get; set; }
        [DataMember]
        public Int16 ParentProcessType { get; set; }
        [DataMember]
        public bool HasCategories { get; set; }
        [DataMember]
        public bool HasResources { get; set; }
        [DataMember]
        public ProcessIdentityCollection Processes { get; set; }
    }
}
