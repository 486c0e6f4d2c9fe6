/*
 * Job-level fields shared by activity contexts: job id, node id and embedded process count as
 * shorts, and the activity type.
 */
using System;
using System.Runtime.Serialization;
using System.Security;

namespace DalsaTix.Common.CaptureContext
{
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

        /// <summary>
        /// The NoActivity initializer applies to constructed instances; data contract
        /// deserialization skips constructors and initializers and takes the value from the data.
        /// </summary>
        [DataMember]
        public ReportingActivityType ActivityType
        {
            get; set;
        } = ReportingActivityType.NoActivity;
    }
}
