/*
 * A serializable breakpoint identified by job, process and node, with flags for whether it is
 * enabled and whether it has been executed.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Common;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class JobBreakpoint
    {
        public JobBreakpoint()
        {
            // New breakpoints start enabled, while IsExecuted starts false.
            this.Enabled = true;
        }

        [DataMember]
        public JobBreakpointIdentity JobBreakpointIdentity { get; set; }

        [DataMember]
        public Boolean Enabled { get; set; }

        [DataMember]
        public Boolean IsExecuted { get; set; }
    }
}
