/*
 * Holds a variant's name, version and id, written by data-contract serialization under the keys
 * name, version and id. Equals and GetHashCode both use these three properties, so equal instances
 * give the same hash.
 */
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    [DataContract]
    public class VariantInfo
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "version")]
        public double Version { get; set; }

        [DataMember(Name = "id")]
        public string Id { get; set; }

        public override bool Equals(object obj)
        {
            VariantInfo variantInfo = obj as VariantInfo;
            return variantInfo != null &&
                    Name == variantInfo.Name &&
                    Id == variantInfo.Id &&
                    Version == variantInfo.Version;
        }

        public override int GetHashCode()
        {
            int hash = 0;
            // A null Name or Id is skipped, so only the remaining terms go into the XOR.
            if (Name != null)
                hash ^= Name.GetHashCode();
            if (Id != null)
                hash ^= Id.GetHashCode();
            hash ^= Version.GetHashCode();
            return hash;
        }
    }
}
