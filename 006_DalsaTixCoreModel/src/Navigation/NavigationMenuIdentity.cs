/*
 * Names a navigation menu by id and name, with its last modified date.
 * NavigationMenuIdentityCollection compares entries by Id alone.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Navigation
{
    [DataContract]
    public class NavigationMenuIdentity
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }
    }
}
