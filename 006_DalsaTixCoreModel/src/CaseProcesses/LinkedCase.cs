/*
 * Data contract recording a link from a source case to a target case: both ids and references, a
 * description, the date and who made the link, and both cases' process identities.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.CaseProcesses
{
	[DataContract]
	public class LinkedCase  
	{
		#region constructor
		public LinkedCase()
		{
			this.Initialize();
		}

		#endregion 
		
		#region properties

		[DataMember]
		public String SourceCaseId { get; set; }

		[DataMember]
		public String TargetCaseId { get; set; }

		[DataMember]
		public String SourceCaseReference { get; set; }

		[DataMember]
		public String TargetCaseReference { get; set; }

		[DataMember]
		public String LinkDescription { get; set; }

		[DataMember]
		public DateTime LinkedDate { get; set; }

		[DataMember]
		public ResourceIdentity LinkedBy { get; set; }

		[DataMember]
		public ProcessIdentity SourceProcessIdentity { get; set; }

		[DataMember]
		public ProcessIdentity TargetProcessIdentity { get; set; }

		#endregion 

		#region OnDeserializing
		/// <summary>
		/// Only LinkedBy gets a default object. The two process identities and all strings stay
		/// null, and LinkedDate stays DateTime.MinValue, unless set or supplied by the payload. It
		/// also runs before deserialization, because the serializer skips the constructor.
		/// </summary>
		private void Initialize()
		{
			this.LinkedBy = new ResourceIdentity();
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}
		#endregion 
	}
}
