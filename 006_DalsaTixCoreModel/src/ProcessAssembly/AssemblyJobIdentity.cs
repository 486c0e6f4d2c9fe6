/*
 * Carries the identity of a job node inside a process assembly: the node id, the job id, the node
 * name and an embedded-process count. The second constructor copies these four values from a
 * JobNodeIdentity. Both the parameterless constructor and the deserialization hook call Initialize
 * to put the backing fields into a known state. ToString renders all four values for logging.
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;
using DalsaTix.Core.Model.Nodes;
using Agility.Common.Validation;

#pragma warning disable 1591

namespace DalsaTix.Core.Model.ProcessAssembly
{
    [DataContract]
    public class AssemblyJobIdentity
    {
        #region Private Members
        /// <summary>
        /// Backing fields are reset by Initialize, while NodeName is an auto-property that
        /// Initialize never touches.
        /// </summary>
        private Int16 nodeId;
        private int embeddedProcessCount;
        private string jobId = string.Empty;
        #endregion

        #region Constructor

        public AssemblyJobIdentity()
        {
            Initialize();
        }

        public AssemblyJobIdentity(JobNodeIdentity jobNodeIdentity)
        {
            // Fails before any property is read, so a null source never produces a half-filled
            // identity.
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);

            this.JobId = jobNodeIdentity.JobId;
            this.EmbeddedProcessCount = jobNodeIdentity.EmbeddedProcessCount;
            this.NodeId = jobNodeIdentity.NodeId;
            this.NodeName = jobNodeIdentity.NodeName;
        }
        #endregion
        #region Public Members

        [DataMember]
        public Int16 NodeId
        {
            get
            {
                return this.nodeId;
            }
            set
            {
                this.nodeId = value;
            }
        }

        [DataMember]
        public int EmbeddedProcessCount
        {
            get
            {
                return this.embeddedProcessCount;
            }
            set
            {
                this.embeddedProcessCount = value;
            }
        }

        [DataMember]
        public string JobId
        {
            get
            {
                return this.jobId;
            }
            set
            {
                this.jobId = value;
            }
        }

        [DataMember]
        public string NodeName
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// The invariant culture keeps the numeric parts of the text the same on every machine
        /// locale.
        /// </summary>
        public override string ToString() 
        {
            return string.Format(CultureInfo.InvariantCulture, "JobId:{0}, NodeId:{1}, NodeName:{2}, EmbeddedProcessCount:{3}", this.JobId, this.NodeId, this.NodeName, this.EmbeddedProcessCount);
        }

        /// <summary>
        /// Sets the numeric fields to zero and the job id to empty, so JobId reads as an empty
        /// string rather than null when a payload leaves it out.
        /// </summary>
        private void Initialize()
        {
            this.nodeId = 0;
            this.embeddedProcessCount = 0;
            this.jobId = string.Empty;
        }

        /// <summary>
        /// The data contract serializer does not run constructors or field initializers, so this
        /// hook is what restores the defaults before members are read. NodeName stays null unless
        /// the payload sets it.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
