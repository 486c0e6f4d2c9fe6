/*
 * Serializable form control for a job list that holds styling, filter criteria (identifiers, fixed
 * dates and date expressions, people, status, category, process, score), display switches, and the
 * query the list starts from. Setting InitializeQuery can call the remote query service to fill in
 * that query's name, gated by the non-serialized AutomaticallyPopulate flag. The control adds
 * row-selected and refreshed events, exposes three query properties under its own name, and lists
 * which mapped inputs come from session variables. Initialize turns three display flags on, both
 * on parameterless construction and before deserialization.
 */
namespace DalsaTix.Core.Model.Forms.Controls
{
	using System;
	using System.Runtime.Serialization;

	using Agility.Common.Validation;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Core.Model.Categories;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Factories;
	using DalsaTix.Core.Model.Forms.Events;
	using DalsaTix.Core.Model.Interfaces.Services;
	using DalsaTix.Core.Model.Jobs;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Queries;
	using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Activities;

	[DataContract]
	public class JobListControl : FormControl
	{
		private QueryIdentity initializeQuery;
        /// <summary>
        /// This field is true only through its initializer. A data contract serializer creates
        /// objects without running initializers or constructors, and Initialize does not set this
        /// flag. So deserialized controls hold false here, and assigning InitializeQuery during
        /// deserialization makes no service call.
        /// </summary>
        private bool automaticallyPopulate = true;

		/// <summary>
		/// Runs Initialize so that the query editor, job search and expanded query list start
		/// switched on.
		/// </summary>
		public JobListControl()
			: base()
		{
			this.Initialize();
		}

		/// <summary>
		/// Does not run Initialize, so ShowQueryEditor, ShowJobSearch and ShowQueryListExpanded
		/// start false on controls built this way.
		/// </summary>
		public JobListControl(FormIdentity formIdentity)
			: base(formIdentity, FormControlType.JobList)
		{
		}

		[DataMember]
		public string ForeColor { get; set; }

		[DataMember]
		public string BackColor { get; set; }

		[DataMember]
		public string BorderColor { get; set; }

		[DataMember]
		public short BorderWidth { get; set; }

		[DataMember]
		public FontInfo Font { get; set; }

		[DataMember]
		public BorderStyle BorderStyle { get; set; }

		[DataMember]
		public MappedItem JobId { get; set; }

		[DataMember]
		public MappedItem CaseReference { get; set; }

		[DataMember]
		public DueDateFilter CreationDate { get; set; }

		[DataMember]
		public DueDateFilter CompletionDate { get; set; }

		[DataMember]
		public DueDateFilter DueDate { get; set; }

		/// <summary>
		/// Fixed bounds for the start, finish and due date ranges; null leaves that bound unset.
		/// Each bound has a matching string expression further down.
		/// </summary>
		[DataMember]
		public DateTime? StartTimeFrom { get; set; }

		[DataMember]
		public DateTime? StartTimeTo { get; set; }

		[DataMember]
		public DateTime? FinishTimeFrom { get; set; }

		[DataMember]
		public DateTime? FinishTimeTo { get; set; }

		[DataMember]
		public DateTime? DueDateFrom { get; set; }

		[DataMember]
		public DateTime? DueDateTo { get; set; }

		[DataMember]
		public ResourceIdentity CreatedBy { get; set; }

		[DataMember]
		public ResourceIdentity JobOwner { get; set; }

		[DataMember]
		public JobCriteriaStatus Status { get; set; }

		[DataMember]
		public CategoryIdentity Category { get; set; }

		[DataMember]
		public ProcessIdentity Process { get; set; }

		[DataMember]
		public double ProcessVersion { get; set; }

		[DataMember]
		public string JobType { get; set; }

		[DataMember]
		public string JobPriority { get; set; }

		[DataMember]
		public MappedItem JobState { get; set; }

		[DataMember]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709", Justification = "The name should be required")]
		public SLA JobSLA { get; set; }

		[DataMember]
		public ScoreFilterInfo Score { get; set; }

		[DataMember]
		public MappedItem SessionId { get; set; }		

		[DataMember]
		public WorkQueueMetadataInfo Metadata { get; set; }

		[DataMember]
		public JobListInfo JobListInfo { get; set; }
		
		[DataMember]
		public bool Visible { get; set; }

		[DataMember]
		public int RetrievalLimit { get; set; }

		[DataMember]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "SubCategories", Justification = "Casing is fine")]
		public bool SearchSubCategories { get; set; }

		[DataMember]
		public bool ShowSearch { get; set; }

		[DataMember]
		public bool ShowHeaderActionButton { get; set; }

		[DataMember]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "Spelling Is OK")]
		public bool MultiSelect { get; set; }

        [DataMember]
        public string Title { get; set; }

	    [DataMember]
        public bool ShowViewSelector { get; set; }

        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Type is ok")]
        public string JobPropertiesPageUrl { get; set; }

        [DataMember]
        public MappedForm JobPropertiesFormUrl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show query editor].
        /// </summary>
        /// <value><c>true</c> if [show query editor]; otherwise, <c>false</c>.</value>
	    [DataMember]
        public bool ShowQueryEditor { get; set; }

        /// <summary>
        /// Gets or sets the type of the query.
        /// </summary>
        /// <value>The type of the query.</value>
        [DataMember]
	    public QueryAccessType QueryType { get; set; }

        /// <summary>
        /// Gets or sets the initialize query.
        /// </summary>
        /// <value>The initialize query.</value>
		[DataMember]
		public QueryIdentity InitializeQuery
		{
			get { return this.initializeQuery; }

			set
			{
				// The value is stored before any lookup, so it stays assigned even if the lookup
				// below throws.
				this.initializeQuery = value;
			
				// The lookup runs only when population is on and the query has a non-empty Id. A
				// query whose Id is "" or null is stored as given, with its Name untouched.
				if (this.automaticallyPopulate && this.initializeQuery != null && !string.IsNullOrEmpty(this.initializeQuery.Id))
				{
					// The channel factory is disposed when the using block ends, whether the
					// lookup succeeds or throws.
					using (CoreServiceChannelFactory<IQueryService> queryChannelFactory = CoreServicesCommunicator.CreateCoreQueryServiceChannelFactory())
					{
						IQueryService queryService = queryChannelFactory.CreateChannel();

						try
						{
							// Writes the fetched name onto the stored query itself, replacing
							// whatever Name the caller supplied.
							this.initializeQuery.Name = queryService.GetQueryName(this.initializeQuery.Id);
						}
						catch (UserException userException)
						{
							// A missing query (QueryNotFound from the repository) is shown as "Unknown". Any other UserException
							// leaves Name as it was, and other exception types reach the caller.
							if (userException.ErrorCode == ErrorCode.QueryNotFound)
							{
								this.initializeQuery.Name = "Unknown";
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Not a data member, so it is never serialized. Set it to false before assigning
		/// InitializeQuery to skip the remote name lookup.
		/// </summary>
		public bool AutomaticallyPopulate
		{
			get { return this.automaticallyPopulate; }
			set { this.automaticallyPopulate = value; }
		}

		[DataMember]
		public bool ReturnQueryTotal { get; set; }

		[DataMember]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Timeformat", Justification = "Type is ok")]
		public bool TimeformatSelect { get; set; }

		[DataMember]
		public JobListActionItemCollection Actions { get; set; }

		[DataMember]
		public bool ShowJobSearch { get; set; }

		[DataMember]
		public MappedItem SuspendReason { get; set; }

		[DataMember]
        public bool ShowResourcePictures { get; set; }

		/// <summary>
		/// Expression counterparts of the fixed date bounds. They are marked not required, so
		/// payloads that lack them still deserialize and leave them null.
		/// </summary>
		[DataMember(IsRequired = false)]
		public string StartTimeFromExpression { get; set; }

		[DataMember(IsRequired = false)]
		public string StartTimeToExpression { get; set; }

		[DataMember(IsRequired = false)]
		public string FinishTimeFromExpression { get; set; }

		[DataMember(IsRequired = false)]
		public string FinishTimeToExpression { get; set; }

		[DataMember(IsRequired = false)]
		public string DueDateFromExpression { get; set; }

		[DataMember(IsRequired = false)]
		public string DueDateToExpression { get; set; }

        [DataMember]
        public bool ShowQueryListExpanded { get; set; }

		[DataMember]
		public QueryDisplayType QueryDisplayType { get; set; }

		[DataMember]
		public bool ShowActionsAsIconList { get; set; }

		/// <summary>
		/// Base events are created first. RowSelected and Refreshed are then appended in that
		/// order, each with an empty action collection.
		/// </summary>
		public override void CreateEvents()
		{
			base.CreateEvents();
			FormEvent rowSelectedEvent = new FormEvent { Actions = new FormActionSummaryCollection(), EventType = FormEventType.RowSelected };
			FormEvent refreshedEvent = new FormEvent { Actions = new FormActionSummaryCollection(), EventType = FormEventType.Refreshed };
			this.FormControlEvents.Add(rowSelectedEvent);
			this.FormControlEvents.Add(refreshedEvent);
		}

		/// <summary>
		/// Returns three property paths built from the control's Name. For a control named "Jobs"
		/// these are "Jobs.CurrentQueryId", "Jobs.CurrentQueryName" and "Jobs.CurrentQueryType"; a
		/// null Name gives paths that start with the dot.
		/// </summary>
		public override StringCollection GetProperties()
		{
			StringCollection properties = new StringCollection();

			string property = string.Empty;

			property = this.Name + ".CurrentQueryId";
			properties.Add(property);

			property = this.Name + ".CurrentQueryName";
			properties.Add(property);

			property = this.Name + ".CurrentQueryType";
			properties.Add(property);

			return properties;
		}

		public override void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
		{
			// The incoming collection must not be null even though the next line replaces it. The
			// caller's variable then points to a new collection, and its old contents are not
			// carried over.
			ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);
			sessionVariables = new StringCollection();

			// Checks run in a fixed order (SessionId, JobId, CaseReference, JobState,
			// SuspendReason), and each session-sourced name is added without looking for an
			// existing entry. Only JobId and CaseReference also require a non-null Name.
			if (this.SessionId != null && this.SessionId.Source == ParameterSource.Session)
			{
				sessionVariables.Add(this.SessionId.Name);
			}

			if (this.JobId != null && this.JobId.Source == ParameterSource.Session && this.JobId.Name != null)
			{
				sessionVariables.Add(this.JobId.Name);
			}

			if (this.CaseReference != null && this.CaseReference.Source == ParameterSource.Session && this.CaseReference.Name != null)
			{
				sessionVariables.Add(this.CaseReference.Name);
			}

			if (this.JobState != null && this.JobState.Source == ParameterSource.Session)
			{
				sessionVariables.Add(this.JobState.Name);
			}

			if (this.SuspendReason != null && this.SuspendReason.Source == ParameterSource.Session)
			{
				sessionVariables.Add(this.SuspendReason.Name);
			}
		}

		/// <summary>
		/// Turns on the three display flags that default to on. Data contract members read
		/// afterwards overwrite them when they are present.
		/// </summary>
		private void Initialize()
		{
            this.ShowQueryEditor = true;
			this.ShowJobSearch = true;
			this.ShowQueryListExpanded = true;
		}

		#region Deserialization

		/// <summary>
		/// Runs before any member is read, because the serializer skips constructors. A payload
		/// that lacks ShowJobSearch, for example, leaves it true.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}

		#endregion
	}


}
