using System;
using System.Runtime.Serialization;
using System.Security;

namespace DalsaTix.Common.CaptureContext
{
    /// <summary>
    /// Serialized as a data contract enum, so renaming members changes the wire value.
    /// </summary>
    public enum ReportingActivityType
    {
        NoActivity,
        Capture,
        ValidateCapture,
        Validate,
        Export,
        Notification,
        OrchestrationManual,
        OrchestrationAutomatic
    }

    /// <summary>
    /// Job-level data shared by headers, cookies and activity contexts.
    /// </summary>
    [Serializable]
    [DataContract]
    [SecuritySafeCritical]
    public class TaldeRoActivityContextBase
    {
        [DataMember]
        public string JobId
        {
            get; set;
        }

        [DataMember]
        public short NodeId
        {
            get; set;
        }

        [DataMember]
        public short EmbeddedProcessCount
        {
            get; set;
        }

        [DataMember]
        public ReportingActivityType ActivityType
        {
            get; set;
        }
    }
}
