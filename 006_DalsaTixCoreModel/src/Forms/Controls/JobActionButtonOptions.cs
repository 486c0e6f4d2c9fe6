/*
 * Data contract of on/off switches for job action buttons, with one boolean per action, from
 * viewing a job to managing its documents. The constructor turns every switch on, so a new
 * instance shows all eighteen actions and callers opt out by clearing single flags. The class has
 * no deserialization hook, and a data contract serializer does not run the constructor, so
 * deserialized instances do not get these defaults.
 */
namespace DalsaTix.Core.Model.Forms.Controls
{
	using System.Runtime.Serialization;
	
	[DataContract]
	public class JobActionButtonOptions
	{
		public JobActionButtonOptions()
		{
			// This is one chained assignment, which C# evaluates right to left. True goes to
			// ShowViewJob first, and the same value then flows back through each property, leaving
			// all eighteen declared flags true. A flag added to the class but not to this chain
			// starts false.
			this.ShowSuspend = ShowTerminate = ShowReactivate = ShowChangeOwner = ShowChangeState = ShowPlaceOnHold = ShowRecover
			 = this.ShowReEvaluateSkin = this.ShowReEvaluateScore = this.ShowReEvaluatePreConditions
			 =  
			    this.ShowAddNote = this.ShowInitiateProcess = this.ShowAddTask = this.ShowSuggestRedesign
			 = this.ShowRaisePriority = this.ShowEngageSupervisor = this.ShowManageDocuments = 
				this.ShowViewJob = true;
		}

		[DataMember]
		public bool ShowViewJob { get; set; }

		[DataMember]
		public bool ShowSuspend { get; set; }

		[DataMember]
		public bool ShowTerminate { get; set; }

		[DataMember]
		public bool ShowReactivate { get; set; }

		[DataMember]
		public bool ShowChangeOwner { get; set; }

		[DataMember]
		public bool ShowChangeState { get; set; }

		/// <summary>
		/// The suppression attributes here and on the re-evaluate flags only silence naming
		/// analysis for these property names. They do not change the serialized member names.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ShowPlace", Justification = "needed")]
		[DataMember]
		public bool ShowPlaceOnHold { get; set; }

		[DataMember]
		public bool ShowRecover { get; set; }

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ReEvaluate", Justification = "needed")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Re", Justification = "needed")]
		[DataMember]
		public bool ShowReEvaluateSkin { get; set; }

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Re", Justification = "needed")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ReEvaluate", Justification = "needed")]
		[DataMember]
		public bool ShowReEvaluateScore { get; set; }

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PreConditions", Justification = "needed")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ReEvaluate", Justification = "needed")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Re", Justification = "needed")]
		[DataMember]
		public bool ShowReEvaluatePreConditions { get; set; }

		[DataMember]
		public bool ShowAddNote { get; set; }

		[DataMember]
		public bool ShowInitiateProcess { get; set; }

		[DataMember]
		public bool ShowAddTask { get; set; }

		[DataMember]
		public bool ShowSuggestRedesign { get; set; }

		[DataMember]
		public bool ShowRaisePriority { get; set; }

		[DataMember]
		public bool ShowEngageSupervisor { get; set; }

		[DataMember]
		public bool ShowManageDocuments { get; set; }
	}
}
