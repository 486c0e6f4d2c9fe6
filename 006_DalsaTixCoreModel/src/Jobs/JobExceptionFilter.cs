/*
 * Filter criteria for querying job exceptions, adding a process and a start and end time to the
 * base DBFilter. Both times are nullable, so either can be left out.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class JobExceptionFilter : DBFilter
    {
        [DataMember]
        public ProcessIdentity Process
        {
            get;
            set;
        }

        [DataMember]
        public DateTime? StartDateTime
        {
            get;
            set;
        }
       
        [DataMember]
        public DateTime? EndDateTime
        {
            get;
            set;
        }
    }
}
