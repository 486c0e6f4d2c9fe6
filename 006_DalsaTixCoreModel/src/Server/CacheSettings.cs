/*
 * Holds a single cache setting, the auto retry count, as a data contract.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class CacheSettings
    {
        [DataMember]
        public short AutoRetryCount { get; set; }
    }
}
