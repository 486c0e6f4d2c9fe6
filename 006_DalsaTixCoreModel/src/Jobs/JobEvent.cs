/*
 * Describes a single event raised on a job: the job's identity, the event name and scope copied
 * from an event identity, the event source, a case id, a raised time, an event count and a unique
 * id. The four-argument constructor checks both identity arguments for null before copying from
 * them. The parameterless constructor and the deserialization hook both run Initialize, so each
 * instance starts with zero scope, an empty case id and a newly generated unique id before any
 * member is assigned.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Class defines job event entity
    /// </summary>
    [DataContract]
    public class JobEvent
    {
        private short scope;
        private ProcessType processType;
        private string caseId = string.Empty;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public JobEvent()
        {
            Initialize();
        }

        /// <summary>
        /// Constructor for created Job event
        /// </summary>
        /// <param name="jobIdentity">Job identity</param>
        /// <param name="caseId">CaseId of the job event</param>
        /// <param name="eventIdentity">Event identity</param>
        /// <param name="eventSource">Job event source</param>
        public JobEvent(JobIdentity jobIdentity, string caseId, EventIdentity eventIdentity, string eventSource)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("eventIdentity", eventIdentity);

            // Each new event gets its own generated id, and no part of it is taken from the event
            // identity.
            this.UniqueId = BinaryConverter.GenerateGuid();
            this.Event = eventIdentity.Name;
            this.JobIdentity = jobIdentity;
            // caseId is stored without a check, so a null argument replaces the empty default.
            this.caseId = caseId;
            this.Source = eventSource;
            this.Scope = eventIdentity.Scope;
        }
        
        /// <summary>
        /// Unique identity of job event
        /// </summary>
        [DataMember]
        public string UniqueId
        {
            get;
            set;
        }

        [DataMember]
        public JobIdentity JobIdentity
        {
            get;
            set;
        }

        [DataMember]
        public string Event
        {
            get;
            set;
        }

        [DataMember]
        public string Source
        {
            get;
            set;
        }

        [DataMember]
        public DateTime RaisedDateTime
        {
            get;
            set;
        }

        [DataMember]
        public long EventCount
        {
            get;
            set;
        }

        /// <summary>
        /// To get the scope of the current event
        /// </summary>
        [DataMember]
        public short Scope
        {
            get { return scope; }
            set { scope = value; }
        }

        [DataMember]
        public ProcessType ProcessType
        {
            get { return processType; }
            set { processType = value; }
        }

        [DataMember]
        public string CaseId
        {
            get { return caseId; }
            set { caseId = value; }
        }
         
        private void Initialize()
        {
            this.scope = default(short);
            this.caseId = string.Empty;
            this.UniqueId = BinaryConverter.GenerateGuid();
        }

        /// <summary>
        /// DataContractSerializer builds objects without running constructors, so this hook
        /// restores the defaults. Members absent from the stream keep them, and a serialized
        /// UniqueId overwrites the generated one.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
