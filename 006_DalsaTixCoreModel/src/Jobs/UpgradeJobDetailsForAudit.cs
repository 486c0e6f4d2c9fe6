/*
 * Audit details for one job upgrade, kept in backing fields so that the four strings start as
 * empty strings and the job identity as a new instance on construction.
 */
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using System;
using System.Runtime.Serialization;



namespace DalsaTix.Core.Model.Jobs
{
	
	[DataContract]
	public class UpgradeJobDetailsForAudit
	{
        public UpgradeJobDetailsForAudit()
        {
            Initialize();
        }

        string fromVersion = string.Empty;
		String toVersion = string.Empty;
		string processName = string.Empty;
		string reasonForFailure = string.Empty;
		JobIdentity jobIdentity;
		DalsaTix.Core.Model.Resources.ResourceIdentity resourceIdentity;
		
		[DataMember]
		public string FromVersion
		{
			get { return fromVersion; }
			set { fromVersion = value; }
		}
		
		[DataMember]
		public string ToVersion
		{
			get { return toVersion; }
			set { toVersion = value; }
		}
		
		/// <summary>
		/// ProcessName, ReasonForFailure, JobIdentity and ResourceIdentity carry no DataMember
		/// attribute, so the data contract serializer neither writes nor reads them; only
		/// FromVersion and ToVersion travel that way.
		/// </summary>
		public string ProcessName
		{
			get { return processName; }
			set { processName = value; }
		}
		
		public string ReasonForFailure
		{
			get { return reasonForFailure; }
			set { reasonForFailure = value; }
		}
		
		public JobIdentity JobIdentity
		{
			get { return jobIdentity; }
			set { jobIdentity = value; }
		}
		
		public DalsaTix.Core.Model.Resources.ResourceIdentity ResourceIdentity
		{
			get { return resourceIdentity; }
			set { resourceIdentity = value; }
		}

        private void Initialize()
        {
            this.jobIdentity = new JobIdentity();
        }

        /// <summary>
        /// Deserialization skips the constructor and the field initializers, so this hook recreates
        /// only jobIdentity. The unsent strings and resourceIdentity come back null, and the
        /// version strings come back null when absent.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
