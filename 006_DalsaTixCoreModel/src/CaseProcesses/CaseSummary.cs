/*
 * Data contract carrying summary figures for a case: a job status, open and spent time periods,
 * counts of linked cases, milestones, notes, activities and documents, the owning process, a state
 * string and a short status code. Each property simply reads or writes its private field, with no
 * checks. Unlike the other classes here, it has no OnDeserializing hook, so Initialize runs only
 * through the constructor.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.CaseProcesses
{
	[DataContract]
	public class CaseSummary
	{
		#region constructor
		public CaseSummary()
		{
			this.Initialize();
		}
		#endregion 

		#region properties
		[DataMember]
		public JobStatus Status
		{
			get
			{

				return this.status;

			}

			set
			{

				this.status = value;

			}

		}



		[DataMember]
		public TimePeriod OpenFor
		{
			get
			{

				return this.openFor;

			}

			set
			{

				this.openFor = value;

			}

		}



		[DataMember]
		public TimePeriod TimeSpent
		{
			get
			{

				return this.timeSpent;

			}

			set
			{

				this.timeSpent = value;

			}

		}



		[DataMember]
		public int NumberOfLinkedCases
		{
			get
			{

				return this.numberOfLinkedCases;

			}

			set
			{

				this.numberOfLinkedCases = value;

			}

		}



		[DataMember]
		public int NumberOfMilestones
		{
			get
			{

				return this.numberOfMilestones;

			}

			set
			{

				this.numberOfMilestones = value;

			}

		}



		[DataMember]
		public int NumberOfCaseNotes
		{
			get
			{

				return this.numberOfCaseNotes;

			}

			set
			{

				this.numberOfCaseNotes = value;

			}

		}



		[DataMember]
		public int NumberOfActivities
		{
			get
			{

				return this.numberOfActivities;

			}

			set
			{

				this.numberOfActivities = value;

			}

		}



		[DataMember]
		public int NumberOfDocuments
		{
			get
			{

				return this.numberOfDocuments;

			}

			set
			{

				this.numberOfDocuments = value;

			}

		}



		[DataMember]
		public ProcessIdentity ProcessIdentity
		{
			get
			{

				return this.processIdentity;

			}

			set
			{

				this.processIdentity = value;

			}

		}

		[DataMember]
		public string State
		{
			get
			{

				return this.state;

			}

			set
			{

				this.state = value;

			}

		}

		/// <summary>
		/// Stored as a short with no range check, so any Int16 value is accepted.
		/// </summary>
		[DataMember]
		public short RagStatus
		{
			get
			{

				return this.ragStatus;

			}

			set
			{

				this.ragStatus = value;

			}

		}

		#endregion

		#region private
		/// <summary>
		/// Gives the two time periods and the process identity non-null defaults on construction.
		/// DataContractSerializer does not call the constructor, so on deserialization these fields
		/// hold only what the payload supplies and are null if it leaves them out.
		/// </summary>
		private void Initialize()
		{
			this.openFor = new TimePeriod();
			this.timeSpent = new TimePeriod();
			this.processIdentity = new ProcessIdentity();
		}

		#endregion 

		#region member variables
		private JobStatus status;
		private TimePeriod openFor;
		private TimePeriod timeSpent;
		/// <summary>
		/// The int counts start at zero, and their setters accept any value, negative ones
		/// included.
		/// </summary>
		private int numberOfLinkedCases;
		private int numberOfMilestones;
		private int numberOfCaseNotes;
		private int numberOfActivities;
		private int numberOfDocuments;
		private ProcessIdentity processIdentity;
		
		private Int16	ragStatus;
		private String	state;
		#endregion 
	}
}
