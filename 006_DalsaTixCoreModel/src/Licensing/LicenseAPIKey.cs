/*
 * Defines an API key record made of id, name and value strings, plus a serializable list type for
 * sets of such keys.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [CollectionDataContract]
    public class LicenseAPIKeyCollection : List<LicenseAPIKey>
    {
    }

    [DataContract]
    public class LicenseAPIKey
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }

    }
}
