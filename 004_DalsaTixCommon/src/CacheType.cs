/*
 * Lists the cache kinds as a data contract enum whose three members are serialized by name.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace DalsaTix.Common
{
    [DataContract]
    public enum CacheType
    {
        /// <summary>
        /// InMemory is value zero, so it is the default when no cache type is set.
        /// </summary>
        [EnumMember]
        InMemory,
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Redis", Justification = "This is one of the CacheType")]
        Redis,
        [EnumMember]
        NCache,
    }
}
