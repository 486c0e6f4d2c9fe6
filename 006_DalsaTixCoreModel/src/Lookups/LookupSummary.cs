/*
 * A lighter view of a lookup that carries its identity, its last change details and its
 * description, without the items or language data that Lookup holds.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Lookups
{
    [DataContract]
    public class LookupSummary
    {
        [DataMember]
        public LookupIdentity Identity { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedUser { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
