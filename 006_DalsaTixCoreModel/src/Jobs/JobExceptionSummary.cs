/*
 * Serializable summary of one job exception: the job's identity, start and finish times, status,
 * an exception code and map, an owner process and a process, the resource that created the job,
 * and the server. Every member is a plain auto-property with no defaults or validation, so
 * reference members are null and times are DateTime.MinValue unless set.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
	public class JobExceptionSummary
    {
        [DataMember]
        public JobIdentity JobIdentity
        {
            get;
            set;
        }

        [DataMember]
        public DateTime StartTime
        {
            get;
            set;
        }

        [DataMember]
        public DateTime FinishTime
        {
            get;
            set;
        }

        [DataMember]
        public JobStatus Status
        {
            get;
            set;
        }
        
        /// <summary>
        /// ExceptionMap and ExceptionCode are carried side by side as the caller sets them, and
        /// nothing here relates or checks one against the other.
        /// </summary>
        [DataMember]
        public short ExceptionMap
        {
            get;
            set;
        }

        [DataMember]
        public string ExceptionCode
        {
            get;
            set;
        }
        
        [DataMember]
        public ProcessIdentity OwnerProcess
        {
            get;
            set;
        }
        
        [DataMember]
        public ProcessIdentity Process
        {
            get;
            set;
        }

        [DataMember]
		public ResourceIdentity JobCreator
		{
			get;
			set;
		}

        [DataMember]
		public ServerIdentity ServerIdentity
		{
			get;
			set;
		}
    }
}
