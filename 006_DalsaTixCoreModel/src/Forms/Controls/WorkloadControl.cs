using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// This is the control that will display resource workloads
    /// </summary>
    [DataContract]
    public class WorkloadControl : FormControl
    {
        /// <summary>
        /// The query identity of the query that is executed when the form is sent
        /// </summary>
        private QueryIdentity initializeQuery;

        /// <summary>
        /// Constructs the <see cref="WorkloadControl"/>
        /// </summary>
        public WorkloadControl() : base()
        {
            // ShowQueryEditor and ShowQueryListExpanded start true here, as they do in the FormIdentity
            // constructor and when deserialization runs Initialize.
            this.Initialize();
        }

        /// <summary>
        /// Constructs the <see cref="WorkloadControl"/>
        /// </summary>
        /// <param name="formIdentity">The identity of the form that the control belongs to</param>
        public WorkloadControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.WorkloadControl)
        {
            this.Initialize();
        }

        /// <summary>
        /// When true, the user can search the query results for a specific value
        /// </summary>
        [DataMember]
        public Boolean ShowSearchOption { get; set; }

        /// <summary>
        /// When true, the control diplays the paging options at the top
        /// </summary>
        [DataMember]
        public Boolean ShowPagingBar { get; set; }

        /// <summary>
        /// When true, the grid displays the column names at the top of the grid
        /// </summary>
        [DataMember]
        public Boolean ShowColumnNames { get; set; }

        /// <summary>
        /// When true, the control displays the header, along with its label
        /// </summary>
        [DataMember]
        public Boolean ShowHeader { get; set; }

        /// <summary>
        /// The Label displayed in the header of the grid
        /// </summary>
        [DataMember]
        public String HeaderLabel { get; set; }

        /// <summary>
        /// When true, the control displays alternate rows in the grid in different colors
        /// </summary>
        [DataMember]
        public Boolean ShowAlternateRowColor { get; set; }

        /// <summary>
        /// The session id of the session that was created to display the workloads
        /// </summary>
        [DataMember]
        public MappedItem SessionId { get; set; }

        /// <summary>
        /// The number of workloads will be displayed in the control
        /// </summary>
        [DataMember]
        public Int16 PageSize { get; set; }

        /// <summary>
        /// When true, the control will display the appropriate columns defined by the QueryType property
        /// </summary>
        [DataMember]
        public Boolean Visible { get; set; }

        /// <summary>
        /// When true, the control displays the QueryEditor which allows the reources to modify and save queries
        /// </summary>
        [DataMember]
        public Boolean ShowQueryEditor { get; set; }

        /// <summary>
        /// This is the type of query the control will execute and the columns ,that will be displayed, will be specific to that query type
        /// </summary>
        [DataMember]
        public QueryAccessType QueryType { get; set; }

        /// <summary>
        /// The query identity defines the id of the query to hydrate when the control is displayed
        /// </summary>
        [DataMember]
        public QueryIdentity InitializeQuery
        {
            get
            {
                return initializeQuery;
            }
            set
            {
                // The backing field is stored before the lookup, so a failed or skipped lookup
                // still leaves the identity set with whatever Name it came with.
                initializeQuery = value;
                // The lookup runs only when AutomaticallyPopulate is true and the identity has a
                // non-empty Id; a null identity or empty Id is stored as is, with no service call.
                if (automaticallyPopulate && InitializeQuery != null && !String.IsNullOrEmpty(InitializeQuery.Id))
                {
                    // Every set with a non-empty Id opens a channel factory and makes a service
                    // call, so setting this in a loop or during bulk loading costs one round trip
                    // per assignment.
                    using (CoreServiceChannelFactory<IQueryService> client = CoreServicesCommunicator.CreateCoreQueryServiceChannelFactory())
                    {
                        IQueryService queryService = client.CreateChannel();
                        try
                        {
                            // This writes into the object that was passed in, so the caller's
                            // QueryIdentity instance gets its Name changed as well.
                            initializeQuery.Name = queryService.GetQueryName(InitializeQuery.Id);
                        }
                        catch (DalsaTix.Common.ErrorHandling.UserException userEx)
                        {
                            // Only this one error code maps the name to "Unknown"; any other
                            // UserException is caught and ignored, leaving Name unchanged, and
                            // exceptions of other types reach the caller.
                            if ((int)userEx.ErrorCode == -2147198895)
                            {
                                initializeQuery.Name = "Unknown";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The collection of query columns, these are the columns the query should return to the control
        /// This collection contains the output columns of the query, not all the columns the query object has.
        /// </summary>
        [DataMember]
        public WorkQueueColumnIdentityCollection QueryColumns { get; set; }

        /// <summary>
        /// When true, the user can add a note via the workload control
        /// </summary>
        [DataMember]
        public Boolean AllowAddNote { get; set; }

        /// <summary>
        /// When true, the user can view the job via the workload control
        /// </summary>
        [DataMember]
        public Boolean AllowViewJob { get; set; }

        /// <summary>
        /// When true, the user can view the job properties via the workload control
        /// </summary>
        [DataMember]
        public Boolean AllowViewProperties { get; set; }

        /// <summary>
        /// When true, the user can reassign the job via the workload control
        /// </summary>
        [DataMember]
        public Boolean AllowReassign { get; set; }

        /// <summary>
        /// When true, the user can take the activity via the workload control
        /// </summary>
        [DataMember]
        public Boolean AllowTakeActivity { get; set; }

        /// <summary>
        /// When true, the user can auto complete the activity via the workload control
        /// </summary>
        [DataMember]
        public Boolean AllowAutoComplete { get; set; }

        /// <summary>
        /// The field initializer runs for constructed instances. Because the field is not a
        /// DataMember, a deserialized instance gets its value only through initializers or
        /// callbacks, not from the message.
        /// </summary>
        private Boolean automaticallyPopulate = true;
        /// <summary>
        /// Automatically populates the query name when the query identity is set.
        /// </summary>
        public Boolean AutomaticallyPopulate
        {
            // Set this to false before assigning InitializeQuery to skip the service lookup, for
            // example when the Name is already known or no query service is available.
            get { return automaticallyPopulate; }
            set { automaticallyPopulate = value; }
        }

        /// <summary>
        /// The job properties form to display
        /// </summary>
        [DataMember]
        public MappedForm JobPropertiesForm { get; set; }

        /// <summary>
        /// When true, the control displays the resource pictures
        /// </summary>
        [DataMember]
        public Boolean ShowResourcePictures { get; set; }

        /// <summary>
        /// When true, the control displays the queries expanded in the query list
        /// </summary>
        [DataMember]
        public Boolean ShowQueryListExpanded { get; set; }

        /// <summary>
        /// The type of queries to display in the query list, this can be System or User queries
        /// </summary>
        [DataMember]
        public QueryDisplayType QueryDisplayType { get; set; }

        /// <summary>
        /// When true, the control displays the grid actions as a list of buttons
        /// </summary>
        [DataMember]
        public Boolean ShowActionsAsIconList { get; set; }

        /// <summary>
        /// Creates the default events of the control
        /// </summary>
        public override void CreateEvents()
        {
            // The base events are added first, and Refreshed is appended after them.
            base.CreateEvents();

            FormEvent refreshed = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),

                EventType = FormEventType.Refreshed
            };
            FormControlEvents.Add(refreshed);
        }

        /// <summary>
        /// Returns a list of readable properties
        /// </summary>
        /// <returns>StringCollection</returns>
        public override StringCollection GetProperties()
        {
            // Each entry is the control Name followed by a property suffix, so a control named
            // "wl1" yields "wl1.CurrentQueryId", "wl1.CurrentQueryName" and
            // "wl1.CurrentQueryType".
            StringCollection properties = new StringCollection();
            String fullName = String.Empty;

            fullName = Name + ".CurrentQueryId";
            properties.Add(fullName);

            fullName = Name + ".CurrentQueryName";
            properties.Add(fullName);

            fullName = Name + ".CurrentQueryType";
            properties.Add(fullName);

            return properties;
        }

        /// <summary>
        /// Sets the defaults that should hold when a message leaves these members out. It runs from
        /// the constructors and again before deserialization fills in members.
        /// </summary>
        private void Initialize()
        {
            this.ShowQueryEditor = true;
            this.ShowQueryListExpanded = true;
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so this callback is what applies the
        /// Initialize defaults to deserialized instances.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
