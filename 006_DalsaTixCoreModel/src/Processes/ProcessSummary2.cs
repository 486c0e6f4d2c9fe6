using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.Processes
{
	/// <summary>
	/// ProcessSummary2 provide the basic details of the process needed client.
	/// </summary>
	[DataContract]
	public class ProcessSummary2
	{
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public ProcessSummary2()
		{
			// HelpText, Description and DynamicBudget are not set here and start null. Numeric
			// members start at zero and the dates at DateTime.MinValue.
			Initialize();
		}
		#endregion

		#region Serialization Control
		/// <summary>
		/// The identity of the process
		/// </summary>
		[DataMember]
		public ProcessIdentity Identity { get; set; }

		/// <summary>
		/// The resource which created the process
		/// </summary>
		[DataMember]
		public ResourceIdentity Resource { get; set; }

		/// <summary>
		/// The help text for the process
		/// </summary>
		[DataMember]
		public string HelpText { get; set; }

		/// <summary>
		/// The last resource to modify the process.
		/// </summary>
		[DataMember]
		public ResourceIdentity LastModifiedBy { get; set; }

		/// <summary>
		/// Process Algorithm 
		/// </summary>
		[DataMember]
		public Int16 Algorithm { get; set; }

		/// <summary>
		/// Process Arrow Type
		/// </summary>
		[DataMember]
		public Int16 ArrowType { get; set; }

		/// <summary>
		/// Process Arrow Weighting
		/// </summary>
		[DataMember]
		public Int16 ArrowWeighting { get; set; }

		/// <summary>
		/// DataMember Category
		/// </summary>
		[DataMember]
		public CategoryIdentity Category { get; set; }

		/// <summary>
		/// DataMember TargetInSeconds
		/// </summary>
		[DataMember]
		public Int32 TargetInSeconds { get; set; }

		/// <summary>
		/// DataMember Priority
		/// </summary>
		[DataMember]
		public Int16 Priority { get; set; }

		/// <summary>
		/// DataMember Transactional
		/// </summary>
		[DataMember]
		public Int16 Transactional { get; set; }

		/// <summary>
		/// DataMember Background
		/// </summary>
		[DataMember]
		public Int32 Background { get; set; }

		/// <summary>
		/// DataMember Cost
		/// </summary>
		[DataMember]
		public double Cost { get; set; }

		/// <summary>
		/// DataMember CreationDate
		/// </summary>
		[DataMember]
		public DateTime CreationDate { get; set; }

		/// <summary>
		/// DataMember ChangeDate
		/// </summary>
		[DataMember]
		public DateTime ChangeDate { get; set; }

		/// <summary>
		/// The description of the business process
		/// </summary>
		[DataMember]
		public string Description { get; set; }

		/// <summary>
		/// The default status of the process
		/// </summary>
		[DataMember]
		public Int16 StatusInDB { get; set; }

		/// <summary>
		/// DataMember Author
		/// </summary>
		[DataMember]
		public ResourceIdentity Author { get; set; }

		/// <summary>
		/// DataMember StraightThrough
		/// </summary>
		[DataMember]
		public bool StraightThrough { get; set; }

		/// <summary>
		/// DataMember Budget
		/// </summary>
		[DataMember]
		public double Budget { get; set; }

		/// <summary>
		/// DataMember DynamicBudget
		/// </summary>
		[DataMember]
		public string DynamicBudget { get; set; }

		/// <summary>
		/// Identity of work queue definition used by the process.
		/// </summary>
		[DataMember]
		public WorkQueueDefinitionIdentity WorkQueueDefinition { get; set; }

		/// <summary>
		/// This enum gets no default, so a payload without it yields the enum's zero value.
		/// </summary>
		[DataMember]
		public ProcessType ProcessType { get; set; }

		/// <summary>
		/// DataMember AssociatedCase
		/// </summary>
		[DataMember]
		public CaseIdentity AssociatedCase { get; set; }

		/// <summary>
		/// Variable prefix at the process level
		/// </summary>
		[DataMember]
		public Int16 VariablePrefix { get; set; }

		/// <summary>
		/// Initialize the object after creation and after deserialization
		/// </summary>
		private void Initialize()
		{
			// Every identity member starts as an empty object, so readers can reach Identity,
			// Author and the others without a null check when the payload omits them. A payload
			// carrying an explicit nil still replaces them with null.
			this.Identity = new ProcessIdentity();
			this.Category = new CategoryIdentity();
			this.AssociatedCase = new CaseIdentity();
			this.Author = new ResourceIdentity();
			this.Resource = new ResourceIdentity();
			this.LastModifiedBy = new ResourceIdentity();
			this.WorkQueueDefinition = new WorkQueueDefinitionIdentity();
		}

		/// <summary>
		/// Initializes the processSummary to defaults after it is deserialized
		/// </summary>
		/// <param name="context"></param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The serializer does not call the constructor, so this hook applies the defaults to
			// deserialized summaries. It runs before any member is read, so values in the payload
			// win.
			this.Initialize();
		}

		#endregion
	}
}
