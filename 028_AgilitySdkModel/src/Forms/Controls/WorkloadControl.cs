/*
 * Describes a workload list form control as a serializable data contract: display toggles, sorting
 * and paging, an optional session id, the query shown at start and its columns, job action
 * permissions and a job properties form. Most setters raise a change notification only when a
 * value differs; the last three properties are auto-implemented and raise none. Both constructors
 * set a page size, then apply the defaults in Initialize. ConvertToCoreModel builds a new core
 * control, runs the inherited conversion, copies every setting, converts nested objects only when
 * present and rebuilds the column list item by item. ConvertFromCoreModel runs the inherited
 * conversion first, then copies the settings back, creating new local nested objects only for
 * non-null core values.
 */
namespace Agility.Sdk.Model.Forms.Controls
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Forms;
    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Queries;
    using Agility.Sdk.Model.Server;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    
    [DataContract(Namespace="http://www.galtarix.com/agility/services/sdk", Name="WorkloadControl")]
    public class WorkloadControl : FormControl, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        
        private bool showSearchOption;
        
        private bool showPagingBar;
        
        private bool showColumnNames;
        
        private bool showHeader;
        
        private string headerLabel;
        
        private bool showAlternateRowColor;
        
        /// <summary>
        /// Sort column and order are carried as shorts and copied to the core control unchanged; no
        /// range is enforced.
        /// </summary>
        private short sortColumn;
        
        private short sortOrder;
        
        /// <summary>
        /// Left null by both constructors; both conversions treat a null session id as absent and
        /// skip it.
        /// </summary>
        private MappedItem sessionId;
        
        /// <summary>
        /// Set by each constructor before Initialize runs; no bounds are checked, so zero or
        /// negative values reach the core control as they are.
        /// </summary>
        private short pageSize;
        
        private bool visible;
        
        private bool showQueryEditor;
        
        /// <summary>
        /// Held as a short and cast to the core QueryAccessType enum during conversion, with no
        /// range check.
        /// </summary>
        private short queryType;
        
        /// <summary>
        /// Null unless set; a null query is skipped in ConvertToCoreModel, and a non-null core
        /// query replaces it with a new QueryIdentity in ConvertFromCoreModel.
        /// </summary>
        private QueryIdentity initializeQuery;
        
        /// <summary>
        /// Null unless set or filled by ConvertFromCoreModel; a null list is never sent to the core
        /// control.
        /// </summary>
        private WorkQueueColumnIdentityCollection queryColumns;
        
        private bool allowAddNote;
        
        private bool allowViewJob;
        
        private bool allowViewProperties;
        
        /// <summary>
        /// Initialize creates an empty MappedForm here, so a new control already has a form to
        /// convert.
        /// </summary>
        private MappedForm jobPropertiesForm;
        
        private bool showResourcePictures;
        
        private bool allowReassign;
        
        private bool allowAutoComplete;
        private bool allowTakeActivity;

        /// <summary>
        /// Starts with a page size of 10, while the form-identity constructor uses 17; the rest of
        /// the defaults come from Initialize.
        /// </summary>
        public WorkloadControl()
        {
            this.PageSize = 10;
            this.Initialize();
        }
        
        /// <summary>
        /// Passes the form identity and the constant 83 to the base constructor, sets the page size
        /// to 17, then applies the shared defaults.
        /// </summary>
        public WorkloadControl(FormIdentity formIdentity) : 
                base(formIdentity, 83)
        {
            this.PageSize = 17;
            this.Initialize();
        }
        
        /// <summary>
        /// The first ten members all use Order=1; the data contract serializer writes members that
        /// share an Order alphabetically by name, so their wire order is alphabetical rather than
        /// the order shown here.
        /// </summary>
        [DataMember(Name="ShowSearchOption", Order=1, IsRequired=false)]
        public bool ShowSearchOption
        {
            get
            {
                return this.showSearchOption;
            }
            set
            {
                // Comparing before assigning means repeated writes of the same value raise only
                // one PropertyChanged.
                if ((this.showSearchOption != value))
                {
                    this.showSearchOption = value;
                    this.OnPropertyChanged("ShowSearchOption");
                }
            }
        }
        
        [DataMember(Name="ShowPagingBar", Order=1, IsRequired=false)]
        public bool ShowPagingBar
        {
            get
            {
                return this.showPagingBar;
            }
            set
            {
                if ((this.showPagingBar != value))
                {
                    this.showPagingBar = value;
                    this.OnPropertyChanged("ShowPagingBar");
                }
            }
        }
        
        [DataMember(Name="ShowColumnNames", Order=1, IsRequired=false)]
        public bool ShowColumnNames
        {
            get
            {
                return this.showColumnNames;
            }
            set
            {
                if ((this.showColumnNames != value))
                {
                    this.showColumnNames = value;
                    this.OnPropertyChanged("ShowColumnNames");
                }
            }
        }
        
        [DataMember(Name="ShowHeader", Order=1, IsRequired=false)]
        public bool ShowHeader
        {
            get
            {
                return this.showHeader;
            }
            set
            {
                if ((this.showHeader != value))
                {
                    this.showHeader = value;
                    this.OnPropertyChanged("ShowHeader");
                }
            }
        }
        
        [DataMember(Name="HeaderLabel", Order=1, IsRequired=false)]
        public string HeaderLabel
        {
            get
            {
                return this.headerLabel;
            }
            set
            {
                // String inequality compares contents, so an equal string from another instance
                // raises no notification.
                if ((this.headerLabel != value))
                {
                    this.headerLabel = value;
                    this.OnPropertyChanged("HeaderLabel");
                }
            }
        }
        
        [DataMember(Name="ShowAlternateRowColor", Order=1, IsRequired=false)]
        public bool ShowAlternateRowColor
        {
            get
            {
                return this.showAlternateRowColor;
            }
            set
            {
                if ((this.showAlternateRowColor != value))
                {
                    this.showAlternateRowColor = value;
                    this.OnPropertyChanged("ShowAlternateRowColor");
                }
            }
        }
        
        [DataMember(Name="SortColumn", Order=1, IsRequired=false)]
        public short SortColumn
        {
            get
            {
                return this.sortColumn;
            }
            set
            {
                if ((this.sortColumn != value))
                {
                    this.sortColumn = value;
                    this.OnPropertyChanged("SortColumn");
                }
            }
        }
        
        [DataMember(Name="SortOrder", Order=1, IsRequired=false)]
        public short SortOrder
        {
            get
            {
                return this.sortOrder;
            }
            set
            {
                if ((this.sortOrder != value))
                {
                    this.sortOrder = value;
                    this.OnPropertyChanged("SortOrder");
                }
            }
        }
        
        [DataMember(Name="SessionId", Order=1, IsRequired=false)]
        public MappedItem SessionId
        {
            get
            {
                return this.sessionId;
            }
            set
            {
                // Reference comparison unless MappedItem overloads the operator;
                // ConvertFromCoreModel always assigns a new instance, so it raises a notification
                // whenever the core session id is present.
                if ((this.sessionId != value))
                {
                    this.sessionId = value;
                    this.OnPropertyChanged("SessionId");
                }
            }
        }
        
        [DataMember(Name="PageSize", Order=1, IsRequired=false)]
        public short PageSize
        {
            get
            {
                return this.pageSize;
            }
            set
            {
                if ((this.pageSize != value))
                {
                    this.pageSize = value;
                    this.OnPropertyChanged("PageSize");
                }
            }
        }
        
        [DataMember(Name="Visible", Order=1, IsRequired=false)]
        public bool Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                if ((this.visible != value))
                {
                    this.visible = value;
                    this.OnPropertyChanged("Visible");
                }
            }
        }
        
        /// <summary>
        /// Members from here on use distinct Order values, so they are written after the Order=1
        /// group in the listed sequence.
        /// </summary>
        [DataMember(Name="ShowQueryEditor", Order=13, IsRequired=false)]
        public bool ShowQueryEditor
        {
            get
            {
                return this.showQueryEditor;
            }
            set
            {
                if ((this.showQueryEditor != value))
                {
                    this.showQueryEditor = value;
                    this.OnPropertyChanged("ShowQueryEditor");
                }
            }
        }
        
        [DataMember(Name="QueryType", Order=14, IsRequired=false)]
        public short QueryType
        {
            get
            {
                return this.queryType;
            }
            set
            {
                if ((this.queryType != value))
                {
                    this.queryType = value;
                    this.OnPropertyChanged("QueryType");
                }
            }
        }
        
        [DataMember(Name="InitializeQuery", Order=15, IsRequired=false)]
        public QueryIdentity InitializeQuery
        {
            get
            {
                return this.initializeQuery;
            }
            set
            {
                if ((this.initializeQuery != value))
                {
                    this.initializeQuery = value;
                    this.OnPropertyChanged("InitializeQuery");
                }
            }
        }
        
        /// <summary>
        /// The setter compares references, so adding or removing items in the current collection
        /// raises no notification; only assigning another collection does.
        /// </summary>
        [DataMember(Name="QueryColumns", Order=16, IsRequired=false)]
        public WorkQueueColumnIdentityCollection QueryColumns
        {
            get
            {
                return this.queryColumns;
            }
            set
            {
                if ((this.queryColumns != value))
                {
                    this.queryColumns = value;
                    this.OnPropertyChanged("QueryColumns");
                }
            }
        }
        
        [DataMember(Name="AllowAddNote", Order=17, IsRequired=false)]
        public bool AllowAddNote
        {
            get
            {
                return this.allowAddNote;
            }
            set
            {
                if ((this.allowAddNote != value))
                {
                    this.allowAddNote = value;
                    this.OnPropertyChanged("AllowAddNote");
                }
            }
        }
        
        [DataMember(Name="AllowViewJob", Order=18, IsRequired=false)]
        public bool AllowViewJob
        {
            get
            {
                return this.allowViewJob;
            }
            set
            {
                if ((this.allowViewJob != value))
                {
                    this.allowViewJob = value;
                    this.OnPropertyChanged("AllowViewJob");
                }
            }
        }
        
        [DataMember(Name="AllowViewProperties", Order=19, IsRequired=false)]
        public bool AllowViewProperties
        {
            get
            {
                return this.allowViewProperties;
            }
            set
            {
                if ((this.allowViewProperties != value))
                {
                    this.allowViewProperties = value;
                    this.OnPropertyChanged("AllowViewProperties");
                }
            }
        }
        
        /// <summary>
        /// ConvertFromCoreModel assigns a fresh MappedForm whenever the core control has one,
        /// replacing the instance created by Initialize.
        /// </summary>
        [DataMember(Name="JobPropertiesForm", Order=20, IsRequired=false)]
        public MappedForm JobPropertiesForm
        {
            get
            {
                return this.jobPropertiesForm;
            }
            set
            {
                if ((this.jobPropertiesForm != value))
                {
                    this.jobPropertiesForm = value;
                    this.OnPropertyChanged("JobPropertiesForm");
                }
            }
        }
        
        [DataMember(Name="ShowResourcePictures", Order=21, IsRequired=false)]
        public bool ShowResourcePictures
        {
            get
            {
                return this.showResourcePictures;
            }
            set
            {
                if ((this.showResourcePictures != value))
                {
                    this.showResourcePictures = value;
                    this.OnPropertyChanged("ShowResourcePictures");
                }
            }
        }
        
        [DataMember(Name="AllowReassign", Order=22, IsRequired=false)]
        public bool AllowReassign
        {
            get
            {
                return this.allowReassign;
            }
            set
            {
                if ((this.allowReassign != value))
                {
                    this.allowReassign = value;
                    this.OnPropertyChanged("AllowReassign");
                }
            }
        }
        
        [DataMember(Name="AllowAutoComplete", Order=23, IsRequired=false)]
        public bool AllowAutoComplete
        {
            get
            {
                return this.allowAutoComplete;
            }
            set
            {
                if ((this.allowAutoComplete != value))
                {
                    this.allowAutoComplete = value;
                    this.OnPropertyChanged("AllowAutoComplete");
                }
            }
        }
        
        [DataMember(Name="AllowTakeActivity", Order=24, IsRequired=false)]
        public bool AllowTakeActivity
        {
            get
            {
                return this.allowTakeActivity;
            }
            set
            {
                if ((this.allowTakeActivity != value))
                {
                    this.allowTakeActivity = value;
                    this.OnPropertyChanged("AllowTakeActivity");
                }
            }
        }
        
        /// <summary>
        /// Auto-implemented: setting it stores the value without calling OnPropertyChanged, and the
        /// same holds for the two properties after it.
        /// </summary>
        [DataMember(Name="ShowQueryListExpanded", Order=25, IsRequired=false)]
        public bool ShowQueryListExpanded
        {
            get;
            set;
        }

        /// <summary>
        /// Stored as a short and cast to and from the core QueryDisplayType enum without a range
        /// check.
        /// </summary>
        [DataMember(Name = "QueryDisplayType", Order = 26, IsRequired = false)]
        public short QueryDisplayType
        {
            get;
            set;
        }

        [DataMember(Name = "ShowActionsAsIconList", Order = 27, IsRequired = false)]
        public bool ShowActionsAsIconList
        {
            get;
            set;
        }
        
        /// <summary>
        /// Builds a new core workload control each call; this object is only read.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.WorkloadControl coreModelObject = new DalsaTix.Core.Model.Forms.Controls.WorkloadControl(this.FormIdentity.ConvertToCoreModel());
            // The inherited overload's result must still be a core workload control, or the cast
            // throws InvalidCastException.
            coreModelObject = ((DalsaTix.Core.Model.Forms.Controls.WorkloadControl)(this.ConvertToCoreModel(coreModelObject)));
            // Always false on the converted control, whatever the core constructor or the
            // inherited conversion set; no local property carries this value.
            coreModelObject.AutomaticallyPopulate = false;
            coreModelObject.ShowSearchOption = this.ShowSearchOption;
            coreModelObject.ShowPagingBar = this.ShowPagingBar;
            coreModelObject.ShowColumnNames = this.ShowColumnNames;
            coreModelObject.ShowHeader = this.ShowHeader;
            coreModelObject.HeaderLabel = this.HeaderLabel;
            coreModelObject.ShowAlternateRowColor = this.ShowAlternateRowColor;
            coreModelObject.AllowAddNote = this.AllowAddNote;
            coreModelObject.AllowViewJob = this.AllowViewJob;
            coreModelObject.AllowViewProperties = this.AllowViewProperties;
            coreModelObject.AllowAutoComplete = this.AllowAutoComplete;
            coreModelObject.AllowReassign = this.AllowReassign;
            coreModelObject.AllowTakeActivity = AllowTakeActivity;
            // Nested objects are converted only when present; when one is null the core control
            // keeps the value from its own constructor.
            if ((this.JobPropertiesForm != null))
            {
                coreModelObject.JobPropertiesForm = this.JobPropertiesForm.ConvertToCoreModel();
            }
            if ((this.SessionId != null))
            {
                coreModelObject.SessionId = this.SessionId.ConvertToCoreModel();
            }
            coreModelObject.PageSize = this.PageSize;
            coreModelObject.Visible = this.Visible;
            coreModelObject.ShowQueryEditor = this.ShowQueryEditor;
            // Any short value is cast to QueryAccessType unchecked; for example 2 becomes
            // (QueryAccessType)2 and converts back to 2.
            coreModelObject.QueryType = ((DalsaTix.Core.Model.Enumerations.QueryAccessType)(this.QueryType));
            if ((this.InitializeQuery != null))
            {
                coreModelObject.InitializeQuery = this.InitializeQuery.ConvertToCoreModel();
            }
            // A null list leaves the core QueryColumns as constructed; a non-null one, even empty,
            // gets a new core collection filled in the same order, so two local columns yield two
            // converted entries.
            if ((this.QueryColumns != null))
            {
                coreModelObject.QueryColumns = new DalsaTix.Core.Model.Forms.Controls.WorkQueueColumnIdentityCollection();
                foreach (WorkQueueColumnIdentity queueColumn in this.QueryColumns)
                {
                    coreModelObject.QueryColumns.Add(queueColumn.ConvertToCoreModel());
                }
            }
            coreModelObject.ShowResourcePictures = this.ShowResourcePictures;
            coreModelObject.ShowQueryListExpanded = this.ShowQueryListExpanded;
            coreModelObject.QueryDisplayType = ((DalsaTix.Core.Model.Enumerations.QueryDisplayType)this.QueryDisplayType);
            coreModelObject.ShowActionsAsIconList = this.ShowActionsAsIconList;
            return coreModelObject;
        }
        
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // Null input is rejected before any field is touched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Callers must pass a core workload control: the as cast yields null for any other
            // type, and every read below depends on it.
            DalsaTix.Core.Model.Forms.Controls.WorkloadControl coreObject = (coreModelObject as DalsaTix.Core.Model.Forms.Controls.WorkloadControl);
            // Inherited fields are copied first, so change handlers fired by the setters below
            // already see the updated base values.
            base.ConvertFromCoreModel(coreModelObject);
            this.ShowSearchOption = coreObject.ShowSearchOption;
            this.ShowPagingBar = coreObject.ShowPagingBar;
            this.ShowColumnNames = coreObject.ShowColumnNames;
            this.ShowHeader = coreObject.ShowHeader;
            this.HeaderLabel = coreObject.HeaderLabel;
            this.ShowAlternateRowColor = coreObject.ShowAlternateRowColor;
            this.AllowAddNote = coreObject.AllowAddNote;
            this.AllowViewJob = coreObject.AllowViewJob;
            this.AllowViewProperties = coreObject.AllowViewProperties;
            this.AllowAutoComplete = coreObject.AllowAutoComplete;
            this.AllowTakeActivity = coreObject.AllowTakeActivity;
            this.AllowReassign = coreObject.AllowReassign;
            // For each non-null core reference a new local object is created and filled; a null
            // core value keeps the local one, so the MappedForm from Initialize survives when the
            // core form is null.
            if ((coreObject.JobPropertiesForm != null))
            {
                this.JobPropertiesForm = new MappedForm();
                this.JobPropertiesForm.ConvertFromCoreModel(coreObject.JobPropertiesForm);
            }
            if ((coreObject.SessionId != null))
            {
                this.SessionId = new MappedItem();
                this.SessionId.ConvertFromCoreModel(coreObject.SessionId);
            }
            this.PageSize = coreObject.PageSize;
            this.Visible = coreObject.Visible;
            this.ShowQueryEditor = coreObject.ShowQueryEditor;
            this.QueryType = ((short)(coreObject.QueryType));
            if ((coreObject.InitializeQuery != null))
            {
                this.InitializeQuery = new QueryIdentity();
                this.InitializeQuery.ConvertFromCoreModel(coreObject.InitializeQuery);
            }
            // The new local collection converts the core items itself, replacing any columns held
            // before.
            if ((coreObject.QueryColumns != null))
            {
                this.QueryColumns = new WorkQueueColumnIdentityCollection();
                this.QueryColumns.ConvertFromCoreModel(coreObject.QueryColumns);
            }
            this.ShowResourcePictures = coreObject.ShowResourcePictures;
            this.ShowQueryListExpanded = coreObject.ShowQueryListExpanded;
            // Returns the enum to its underlying number, undoing the cast in ConvertToCoreModel.
            this.QueryDisplayType = (short)coreObject.QueryDisplayType;
            this.ShowActionsAsIconList = coreObject.ShowActionsAsIconList;
        }

        /// <summary>
        /// Shared defaults: the query editor, all six Allow flags and the expanded query list are
        /// turned on and an empty job properties form is created; the other display flags stay
        /// false, and the page size set by the constructor is left alone.
        /// </summary>
        private void Initialize()
        {
            this.ShowQueryEditor = true;
            this.AllowViewProperties = true;
            this.AllowViewJob = true;
            this.AllowAddNote = true;
            this.AllowAutoComplete = true;
            this.AllowReassign = true;
            this.AllowTakeActivity = true;
            this.JobPropertiesForm = new MappedForm();
            this.ShowQueryListExpanded = true;
        }
    }
}
