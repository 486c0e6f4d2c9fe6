/*
 * Key a breakpoint is matched on: job and process ids compared case-insensitively, node id
 * compared exactly.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class JobBreakpointIdentity
    {
        [DataMember]
        public string JobId { get; set; }

        [DataMember]
        public string ProcessId { get; set; }

        [DataMember]
        public Int16 NodeId { get; set; }
    }
}
