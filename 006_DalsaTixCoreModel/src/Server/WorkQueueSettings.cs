/*
 * Data contract of work queue limits, each held as a 16-bit short: client refresh interval,
 * session timeout interval and maximum rows.
 */
namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;

    [DataContract]
    public class WorkQueueSettings
    {
        [DataMember] public short AutoClientRefreshInterval { get; set; }
        [DataMember] public short SessionTimeoutInterval { get; set; }
        [DataMember] public short MaxWorkQueueRows { get; set; }
    }
}
