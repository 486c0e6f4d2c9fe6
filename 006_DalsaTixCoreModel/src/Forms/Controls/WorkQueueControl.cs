#region Imports
using System.Runtime.Serialization;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Queries;
#endregion Imports
namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Settings for a task work list form control. It also adds a Refreshed event and exposes
    /// current-query properties to the form.
    /// </summary>
    [DataContract]
    public class WorkQueueControl : FormControl
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkQueueControl" /> class.
        /// </summary>
        public WorkQueueControl()
        {
            // Only this constructor applies the query-editor defaults. The form-identity
            // constructor leaves ShowQueryEditor and ShowQueryListExpanded false.
            Initialize();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkQueueControl" /> class.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        public WorkQueueControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.WorkQueue)
        {
        }
        #endregion Constructors
        #region Properties

        #region Display
        /// <summary>
        /// Gets or sets the fore color.
        /// </summary>
        /// <value>The color of the fore.</value>
        [DataMember]
        public string ForeColor { get; set; }
        /// <summary>
        /// Gets or sets the color of the back.
        /// </summary>
        /// <value>The color of the back.</value>
        [DataMember]
        public string BackColor { get; set; }
        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        /// <value>The color of the border.</value>
        [DataMember]
        public string BorderColor { get; set; }
        /// <summary>
        /// Gets or sets the width of the border.
        /// </summary>
        /// <value>The width of the border.</value>
        [DataMember]
        public short BorderWidth { get; set; }
        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>The font.</value>
        [DataMember]
        public FontInfo Font { get; set; }
        /// <summary>
        /// Gets or sets the border style.
        /// </summary>
        /// <value>The border style.</value>
        [DataMember]
        public BorderStyle BorderStyle { get; set; }
        #endregion
        /// <summary>
        /// Gets or sets the activity name settings.
        /// </summary>
        /// <value>The activity name settings.</value>
        [DataMember]
        public ActivityNameSettings ActivityNameSettings { get; set; }
        /// <summary>
        /// Gets or sets the type of the activity.
        /// </summary>
        /// <value>The type of the activity.</value>
        [DataMember]
        public ActivityTypeFilters ActivityType { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [cases with tasks has first activity].
        /// </summary>
        /// <value>
        /// <c>true</c> if [cases with tasks has first activity]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool CaseTasksOnly { get; set; }
        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        /// <value>The priority.</value>
        [DataMember]
        public string Priority { get; set; }
        /// <summary>
        /// Gets or sets the type of the priority.
        /// </summary>
        /// <value>The type of the priority.</value>
        [DataMember]
        public short PriorityType { get; set; }
        /// <summary>
        /// Gets or sets the type of the due date.
        /// </summary>
        /// <value>The type of the due date.</value>
        [DataMember]
        public short DueDateType { get; set; }
        /// <summary>
        /// Gets or sets the assigned to.
        /// </summary>
        /// <value>The assigned to.</value>
        [DataMember]
        public ActivityAssignedTo AssignedTo { get; set; }
        /// <summary>
        /// Gets or sets the activity SLA.
        /// </summary>
        /// <value>The activity SLA.</value>
        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709", Justification = "The name should be required")]
        public SLA ActivitySLA { get; set; }
        /// <summary>
        /// Gets or sets the activity status.
        /// </summary>
        /// <value>The activity status.</value>
        [DataMember]
        public WorkQueueActivityStatus ActivityStatus { get; set; }
        /// <summary>
        /// Gets or sets the due date settings.
        /// </summary>
        /// <value>The due date settings.</value>
        [DataMember]
        public DueDateSettings DueDateSettings { get; set; }
        /// <summary>
        /// Gets or sets the process.
        /// </summary>
        /// <value>The process.</value>
        [DataMember]
        public string Process { get; set; }
        /// <summary>
        /// Gets or sets the job SLA.
        /// </summary>
        /// <value>The job SLA.</value>
        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709", Justification = "The name should be required")]
        public SLA JobSLA { get; set; }
        /// <summary>
        /// Gets or sets the case reference
        /// </summary>
        /// <value>The case reference.</value>
        [DataMember]
        public MappedItem CaseReference { get; set; }
        /// <summary>
        /// Gets or sets the job id
        /// </summary>
        /// <value>The job id.</value>
        [DataMember]
        public MappedItem CaseJobId { get; set; }
        /// <summary>
        /// Gets or sets the job state
        /// </summary>
        /// <value>The job state.</value>
        [DataMember]
        public MappedItem JobState { get; set; }
        /// <summary>
        /// Gets or sets the metadata info.
        /// </summary>
        /// <value>The metadata info.</value>
        [DataMember]
        public WorkQueueMetadataInfo Metadata { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show search option].
        /// </summary>
        /// <value><c>true</c> if [show search option]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowSearchOption { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show paging bar].
        /// </summary>
        /// <value><c>true</c> if [show paging bar]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowPagingBar { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show column names].
        /// </summary>
        /// <value><c>true</c> if [show column names]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowColumnNames { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show header].
        /// </summary>
        /// <value><c>true</c> if [show header]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowHeader { get; set; }
        /// <summary>
        /// Gets or sets the header label.
        /// </summary>
        /// <value>The header label.</value>
        [DataMember]
        public string HeaderLabel { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show alternate row color].
        /// </summary>
        /// <value><c>true</c> if [show alternate row color]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowAlternateRowColor { get; set; }
        /// <summary>
        /// Gets or sets the sort column.
        /// </summary>
        /// <value>The sort column.</value>
        [DataMember]
        public WorkQueueColumn SortColumn { get; set; }
        /// <summary>
        /// Gets or sets the sort order.
        /// </summary>
        /// <value>The sort order.</value>
        [DataMember]
        public SortOrder SortOrder { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [allow any resource selection].
        /// </summary>
        /// <value>
        /// <c>true</c> if [allow any resource selection]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool AllowAnyResourceSelection { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [allow subordinate resource selection].
        /// </summary>
        /// <value>
        /// <c>true</c> if [allow subordinate resource selection]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool AllowSubordinateResourceSelection { get; set; }
        /// <summary>
        /// Gets or sets the levels of subordination that the queue will show.
        /// </summary>
        /// <value>The subordinate level.</value>
        [DataMember]
        public SubordinateLevel SubordinateLevel { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [allow auto complete].
        /// </summary>
        /// <value><c>true</c> if [allow auto complete]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool AllowAutoComplete { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [allow reassign].
        /// </summary>
        /// <value><c>true</c> if [allow reassign]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool AllowReassign { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [exclude everyone group].
        /// </summary>
        /// <value>
        /// <c>true</c> if [exclude everyone group]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool ExcludeEveryoneGroup { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [allow add note].
        /// </summary>
        /// <value><c>true</c> if [allow add note]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool AllowAddNote { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [allow view job].
        /// </summary>
        /// <value><c>true</c> if [allow view job]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool AllowViewJob { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show activity name].
        /// </summary>
        /// <value><c>true</c> if [show activity name]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowActivityName { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show case reference].
        /// </summary>
        /// <value><c>true</c> if [show case reference]; otherwise, <c>false</c>.</value>
        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702", Justification = "The name should be required")]
        public bool ShowCaseReference { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show job ID].
        /// </summary>
        /// <value><c>true</c> if [show job ID]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowJobId { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show process].
        /// </summary>
        /// <value><c>true</c> if [show process]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowProcess { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show process version].
        /// </summary>
        /// <value><c>true</c> if [show process version]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowProcessVersion { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show activity priority].
        /// </summary>
        /// <value><c>true</c> if [show activity priority]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowActivityPriority { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show due date].
        /// </summary>
        /// <value><c>true</c> if [show due date]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowDueDate { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show assigned to].
        /// </summary>
        /// <value><c>true</c> if [show assigned to]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowAssignedTo { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show job SLA].
        /// </summary>
        /// <value><c>true</c> if [show job SLA]; otherwise, <c>false</c>.</value>
        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709", Justification = "The name should be required")]
        public bool ShowJobSLA { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show activity SLA].
        /// </summary>
        /// <value><c>true</c> if [show activity SLA]; otherwise, <c>false</c>.</value>
        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709", Justification = "The name should be required")]
        public bool ShowActivitySLA { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show state].
        /// </summary>
        /// <value><c>true</c> if [show state]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowState { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show state percentage].
        /// </summary>
        /// <value><c>true</c> if [show state percentage]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowStatePercentage { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show score].
        /// </summary>
        /// <value><c>true</c> if [show score]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowScore { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show supporting info].
        /// </summary>
        /// <value><c>true</c> if [show supporting info]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowSupportingInfo { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show help text].
        /// </summary>
        /// <value><c>true</c> if [show help text]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowHelpText { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show actions].
        /// </summary>
        /// <value><c>true</c> if [show actions]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowActions { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show actions as icon list].
        /// </summary>
        /// <value><c>true</c> if [show actions as icon list]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowActionsAsIconList { get; set; }
        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        /// <value>The session id.</value>
        [DataMember]
        public MappedItem SessionId { get; set; }
        /// <summary>
        /// Gets or sets the work queue info.
        /// </summary>
        /// <value>The work queue info.</value>
        [DataMember]
        public WorkQueueInfo WorkQueueInfo { get; set; }

		/// <summary>
		/// Gets or sets the number of activities to retrieve.
		/// </summary>
		/// <value>The number of activities to retrieve.</value>
		[DataMember]
		public short NumberOfActivitiesToRetrieve { get; set; }

		/// <summary>
		/// Gets or sets the size of the page.
		/// </summary>
		/// <value>The size of the page.</value>
		[DataMember]
		public short PageSize { get; set; }

        /// <summary>
        /// Gets or sets the activity name.
        /// </summary>
        /// <value>The activity name.</value>
        [DataMember]
        public string ActivityName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="WorkQueueControl" /> is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the resource id.
        /// </summary>
        /// <value>The resource id.</value>
        [DataMember]
        public MappedItem ResourceId { get; set; }
        /// <summary>
        /// Gets or sets the query editor display
        /// </summary>
        /// <value>The query editor display.</value>
        [DataMember]
        public bool ShowQueryEditor { get; set; }
        /// <summary>
        /// Gets or sets the type of the query
        /// </summary>
        /// <value>The type of the query.</value>
        [DataMember]
        public QueryAccessType QueryType { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show resource pictures].
        /// </summary>
        /// <value><c>true</c> if [show resource pictures]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowResourcePictures { get; set; }
        /// <summary>
        /// Gets or sets the initialize query.
        /// </summary>
        /// <value>The initialize query.</value>
        [DataMember]
        public QueryIdentity InitializeQuery
        {
            get
            {
                return initializeQuery;
            }
            set
            {
                // The stored reference is the caller's object, so the name lookup below overwrites
                // Name on that same instance.
                this.initializeQuery = value;
                // The lookup runs only when automatic population is on and the query has a
                // non-empty Id. Assigning null or an Id-less query just stores it. Because the
                // check happens at assignment time, AutomaticallyPopulate must be set before
                // InitializeQuery for it to have any effect.
                if (this.automaticallyPopulate && initializeQuery != null && !string.IsNullOrEmpty(this.initializeQuery.Id))
                {
                    // Each assignment opens and disposes its own channel factory, so every
                    // assignment that passes the check makes one service call.
                    using (var queryChannelFactory = CoreServicesCommunicator.CreateCoreQueryServiceChannelFactory())
                    {
                        var queryService = queryChannelFactory.CreateChannel();
                        try
                        {
                            // Name is replaced with the name the service reports for this Id.
                            this.initializeQuery.Name = queryService.GetQueryName(this.initializeQuery.Id);
                        }
                        catch (UserException ex)
                        {
                            // Only this service error code leads to a placeholder name. Any other
                            // UserException leaves Name as it was, and exceptions of other types
                            // propagate out of the setter.
                            if ((int)ex.ErrorCode == -2147198895)
                            {
                                // The placeholder keeps the control displayable when the query
                                // cannot be named.
                                this.initializeQuery.Name = "Unknown";
                            }
                        }

                    }
                }
            }
        }

        private QueryIdentity initializeQuery;

        /// <summary>
        /// This property is not a data member, so it is never serialized. A deserialized instance
        /// does not get the field initializer below, because constructors and initializers are
        /// skipped, so the field stays false. As a result, InitializeQuery does not contact the
        /// query service while being deserialized.
        /// </summary>
        public bool AutomaticallyPopulate
        {
            get { return automaticallyPopulate; }
            set { automaticallyPopulate = value; }
        }

        /// <summary>
        /// Defaults to true for instances built by a constructor, so setting InitializeQuery in
        /// code triggers the name lookup unless this is turned off first.
        /// </summary>
        private bool automaticallyPopulate = true;
        /// <summary>
        /// Gets or sets a value indicating if return query result total.
        /// </summary>
        /// <value><c>true</c> if the query total is returned; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ReturnQueryTotal { get; set; }
        /// <summary>
        /// Gets or sets a value indicating if query list box is expanded/collapsed.
        /// </summary>
        /// <value><c>true</c> if Show Query List Expanded; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowQueryListExpanded { get; set; }
        /// <summary>
        /// Gets or sets the query type that displays if query editor is invisible and automatic population of activities is requested.
        /// </summary>
        /// <value>The type of the query.</value>
        [DataMember]
        public QueryDisplayType QueryDisplayType { get; set; }

        /// <summary>
        /// Gets or sets the sorting Work Type Field from the Activity Configurator Forms Manager global settings. 
        /// </summary>
        /// <value>The sorting Work Type Field.</value>
        [DataMember]
        public string SortingWorkTypeField { get; set; }

        #endregion
        #region Public methods

        /// <summary>
        /// Create Work Queue Events.
        /// </summary>
        public override void CreateEvents()
        {
            // The base events are created first, and the work-list Refreshed event is appended
            // after them.
            base.CreateEvents();
            // The Refreshed event starts with an empty action collection, so form designers can
            // attach actions to it without a null check.
            FormEvent refreshedEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.Refreshed
            };
            FormControlEvents.Add(refreshedEvent);

        }

        /// <summary>
        /// Gets the session variables used in form control.
        /// </summary>
        /// <param name="sessionVariables">SessionVariablesCollection object.</param>
        public override void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
        {
            // The argument must be non-null even though the caller's reference is replaced below.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);

            // The caller receives a new collection holding only this control's session names.
            // Whatever it passed in is dropped.
            sessionVariables = new StringCollection();

            // SessionId is added only when it is non-null and sourced from the session.
            if (this.SessionId != null && this.SessionId.Source == ParameterSource.Session)
            {
                sessionVariables.Add(this.SessionId.Name);
            }

            // Each optional mapped item is added only when it is non-null, sourced from the
            // session, and named, so no null names are added. Duplicate names are not filtered, so
            // two items mapped to one session value add that name twice.
            if (this.ResourceId != null
                && this.ResourceId.Source == ParameterSource.Session
                && this.ResourceId.Name != null)
            {
                sessionVariables.Add(this.ResourceId.Name);
            }

            if (this.CaseReference != null
                && this.CaseReference.Source == ParameterSource.Session
                && this.CaseReference.Name != null)
            {
                sessionVariables.Add(this.CaseReference.Name);
            }

            if (this.JobState != null
                && this.JobState.Source == ParameterSource.Session
                && this.JobState.Name != null)
            {
                sessionVariables.Add(this.JobState.Name);
            }

            if (this.CaseJobId != null
                && this.CaseJobId.Source == ParameterSource.Session
                && this.CaseJobId.Name != null)
            {
                sessionVariables.Add(this.CaseJobId.Name);
            }
        }
        /// <summary>
        /// Gets this control properties.
        /// </summary>
        /// <returns>Collection of strings for control properties.</returns>
        public override StringCollection GetProperties()
        {
            // Lists the runtime properties other form elements can bind to, each prefixed by this
            // control's name. For a control named "Queue1", the results are
            // "Queue1.CurrentQueryId", "Queue1.CurrentQueryName" and "Queue1.CurrentQueryType".
            StringCollection propertiesCollection = new StringCollection();
            string value = string.Empty;

            value = this.Name + ".CurrentQueryId";
            propertiesCollection.Add(value);

            value = this.Name + ".CurrentQueryName";
            propertiesCollection.Add(value);

            value = this.Name + ".CurrentQueryType";
            propertiesCollection.Add(value);

            return propertiesCollection;
        }
        #endregion Public methods
        #region Private Methods
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // The query editor and the expanded query list are both shown by default. A stream
            // that carries these members overrides them.
            this.ShowQueryEditor = true;
            this.ShowQueryListExpanded = true;
        }
        #endregion Private Methods
        #region Event Handlers
        /// <summary>
        /// Called when [deserializing].
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Restores the same defaults as the parameterless constructor before members are read,
            // since the serializer skips constructors.
            Initialize();
        }
        #endregion Event Handlers
    }
    /// <summary>
    /// Collection for table control.
    /// </summary>
    [CollectionDataContract]
    public class TableControlColumnCollection : BaseCollection<TableControlColumn>
    {
    }
}
