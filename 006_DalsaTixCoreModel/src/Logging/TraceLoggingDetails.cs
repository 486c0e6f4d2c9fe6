using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Logging
{
    /// <summary>
    /// The trace logging output of the server and the trace logging of each tenant.
    /// </summary>
    [DataContract]
    public class TraceLoggingDetails
    {
        [DataMember]
        public TraceLoggingOutput TraceLoggingOutput { get; set; }

        [DataMember]
        public TenantTraceLoggingCollection TenantTraceLoggings { get; set; }
    }
}
