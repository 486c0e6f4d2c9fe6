/*
 * Holds the settings of a work queue form control as a serializable data contract that raises
 * change notifications, and converts them to and from the matching core model control. Each
 * backing field sits behind a property whose setter stores a new value and raises a notification
 * only when it compares unequal with `!=`. Three auto-properties skip both the check and the
 * notification. ConvertToCoreModel builds a core control from the form identity and lets the base
 * overload copy the common members. It then copies each setting, casting short codes to core enums
 * and converting nested objects only when they are non-null. ConvertFromCoreModel reverses this
 * through the setters, filling some nested objects in place and replacing others with new
 * instances.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Queries;

namespace Agility.Sdk.Model.Forms.Controls
{
#pragma warning disable 1591

    /// <summary>Represents a work queue control.</summary>
    [DataContract(Name = "WorkQueueControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueControl : FormControl, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        /// <summary>
        /// Seeds the defaults: 50 activities retrieved, pages of 10 rows, Priority "All", and fresh
        /// nested objects for Font, DueDateSettings and the five mapped items. These instances
        /// matter because ConvertFromCoreModel fills Font, DueDateSettings and the mapped items in
        /// place rather than creating them. ConvertToCoreModel also calls Font.ConvertToCoreModel
        /// with no null check. Every bool left unassigned starts false, and every short code starts
        /// 0.
        /// </summary>
        public WorkQueueControl() : base()
        {
            Font = new FontInfo();
            NumberOfActivitiesToRetrieve = 50; // default value
            PageSize = 10;
            this.DueDateSettings = new DueDateSettings();
            Priority = "All";
            CaseReference = new MappedItem();
            CaseJobId = new MappedItem();
            JobState = new MappedItem();
            SessionId = new MappedItem();
            ResourceId = new MappedItem();
            // Only ShowQueryEditor and ShowQueryListExpanded are switched on here. All the other
            // visibility and permission flags stay false until set or converted.
            ShowQueryEditor = true;
            ShowQueryListExpanded = true;
        }

        /// <summary>
        /// Passes the identity and the value 35 to the base constructor, then seeds the same nested
        /// objects as the parameterless constructor. It uses larger defaults, 100 activities and
        /// pages of 17 rows. ShowQueryListExpanded is not assigned here, so an instance built this
        /// way starts with it false, while the parameterless constructor sets it true.
        /// </summary>
        public WorkQueueControl(FormIdentity formIdentity) : base(formIdentity, 35)
        {
            Font = new FontInfo();
            // The page size of 17 is smaller than the retrieve count of 100. With these defaults
            // one retrieval fills about five full pages and a partial sixth: 100 / 17 = 5
            // remainder 15.
            NumberOfActivitiesToRetrieve = 100; // default value
            PageSize = 17;
            this.DueDateSettings = new DueDateSettings();
            Priority = "All";
            CaseReference = new MappedItem();
            CaseJobId = new MappedItem();
            JobState = new MappedItem();
            SessionId = new MappedItem();
            ResourceId = new MappedItem();
            ShowQueryEditor = true;
        }

        #region Member Variables
        /// <summary>
        /// Appearance settings. The colors are strings copied unchanged in both conversion
        /// directions. borderWidth is a plain short copied as is, and borderStyle is a code cast to
        /// the core BorderStyle enum.
        /// </summary>
        private string foreColor;
        private string backColor;
        private string borderColor;
        private short borderWidth;
        /// <summary>
        /// Must stay non-null for conversion. Both constructors create it, ConvertToCoreModel
        /// dereferences it unconditionally, and ConvertFromCoreModel fills this same instance
        /// instead of replacing it.
        /// </summary>
        private FontInfo font;
        /// <summary>
        /// Casting a short to an enum does no range check. An undefined code such as 99 reaches the
        /// core model as an unnamed enum value rather than failing here.
        /// </summary>
        private short borderStyle;

        /// <summary>
        /// Starts null. ConvertToCoreModel skips it while null, and ConvertFromCoreModel assigns a
        /// new instance whenever the core control carries one.
        /// </summary>
        private ActivityNameSettings activityNameSettings;

        /// <summary>
        /// Filter codes, each stored as a short and cast on conversion: activityType to
        /// ActivityTypeFilters, assignedTo to ActivityAssignedTo, activitySLA and jobSLA to SLA,
        /// and activityStatus to WorkQueueActivityStatus. Converting back casts each enum to short,
        /// so a code survives a round trip only if it fits in a short.
        /// </summary>
        private short activityType;
        private bool caseTasksOnly;
        /// <summary>
        /// A free-text priority filter, defaulting to "All" in both constructors. Unlike the coded
        /// filters it is copied as text with no cast.
        /// </summary>
        private string priority;
        /// <summary>
        /// priorityType and dueDateType are handed to the core model without any enum cast, in both
        /// directions, so their values pass through untouched.
        /// </summary>
        private short priorityType;
        private short dueDateType;
        private short assignedTo;
        /// <summary>
        /// CA1709 is the code analysis rule for identifier casing. The suppression keeps the
        /// all-capitals SLA in this name, and the same attribute repeats on each SLA member.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709",
            Justification = "The name should be required")]
        private short activitySLA;
        private short activityStatus;
        /// <summary>
        /// Created by both constructors. ConvertFromCoreModel writes into this instance through the
        /// field rather than the property, so it needs to be non-null whenever the core control has
        /// due date settings.
        /// </summary>
        private DueDateSettings dueDateSettings;
        private string process;
        [SuppressMessage("Microsoft.Naming", "CA1709",
            Justification = "The name should be required")]
        private short jobSLA;
        /// <summary>
        /// Mapped items created by both constructors and, like sessionId and resourceId, filled in
        /// place by ConvertFromCoreModel. They are converted only when non-null. Replacing one
        /// through its property raises a notification, but in-place conversion does not raise one
        /// from this class.
        /// </summary>
        private MappedItem caseReference;
        private MappedItem caseJobId;
        private MappedItem jobState;
        /// <summary>
        /// Starts null and is replaced with a new instance by ConvertFromCoreModel when the core
        /// control has metadata. A null value leaves the core Metadata as the core constructor set
        /// it.
        /// </summary>
        private WorkQueueMetadataInfo metadata;
        /// <summary>
        /// Grid display flags and the header caption. They are copied one to one with the core
        /// properties of the same names, with no translation.
        /// </summary>
        private bool showSearchOption;
        private bool showPagingBar;
        private bool showColumnNames;
        private bool showHeader;
        private string headerLabel;
        private bool showAlternateRowColor;
        /// <summary>
        /// sortColumn is cast to the core WorkQueueColumn enum and sortOrder to the core SortOrder
        /// enum. Both start at 0, so an unconfigured control sorts by whichever members have the
        /// value 0.
        /// </summary>
        private short sortColumn;
        private short sortOrder;

        /// <summary>
        /// Resource selection permissions. subordinateLevel is the only coded member of the group
        /// and is cast to the core SubordinateLevel enum.
        /// </summary>
        private bool allowAnyResourceSelection;
        private bool allowSubordinateResourceSelection;
        private short subordinateLevel;

        /// <summary>
        /// Action permissions, copied straight to and from the core bool properties.
        /// </summary>
        private bool allowAutoComplete;
        private bool allowReassign;
        private bool allowAddNote;
        private bool allowViewJob;

        /// <summary>
        /// Per-column visibility flags for the grid, copied one to one with the core properties.
        /// showStatePercentage is separate from showState, so either can be on without the other.
        /// </summary>
        private bool showActivityName;
        /// <summary>
        /// CA1702 is the code analysis rule for compound words. The suppression keeps the casing of
        /// this name as written.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702",
            Justification = "The name should be required")]
        private bool showCaseReference;
        private bool showJobId;
        private bool showProcess;
        private bool showProcessVersion;
        private bool showActivityPriority;
        private bool showDueDate;
        private bool showAssignedTo;
        private bool showJobSLA;
        [SuppressMessage("Microsoft.Naming", "CA1709",
            Justification = "The name should be required")]
        private bool showActivitySLA;
        private bool showState;
        private bool showStatePercentage;
        private bool showScore;
        private bool showSupportingInfo;
        private bool showHelpText;
        private bool showActions;
        private bool showActionsAsIconList;

        /// <summary>
        /// Another mapped item created by both constructors and filled in place during
        /// ConvertFromCoreModel.
        /// </summary>
        private MappedItem sessionId;
        /// <summary>
        /// Starts null. ConvertFromCoreModel gives it a new instance only when the core control has
        /// one, so a null core value leaves any earlier value in place.
        /// </summary>
        private WorkQueueInfo workQueueInfo;
        /// <summary>
        /// Held as a short, so it cannot exceed 32767. The constructors seed 50 or 100, and
        /// ConvertFromCoreModel reads the core value straight into it.
        /// </summary>
        private short numberOfActivitiesToRetrieve;
        /// <summary>
        /// Rows per page, seeded as 10 or 17 depending on the constructor and copied without
        /// adjustment or validation, so 0 or negative values pass through.
        /// </summary>
        private short pageSize;
        private string activityName;
        private bool visible;
        private MappedItem resourceId;
        private bool showQueryEditor;
        /// <summary>
        /// Cast to the core QueryAccessType enum on conversion and back to short on the reverse.
        /// </summary>
        private short queryType;
        /// <summary>
        /// Starts null. ConvertFromCoreModel creates a new QueryIdentity for it whenever the core
        /// control names an initial query.
        /// </summary>
        private QueryIdentity initializeQuery;
        private bool returnQueryTotal;
        private bool showResourcePictures;
        /// <summary>
        /// A field name text, copied unchanged both ways, with null allowed.
        /// </summary>
        private string sortingWorkTypeField;
        #endregion


        #region Properties
        /// <summary>
        /// The same pattern repeats for every full property here. Strings compare by value with
        /// `!=`, so assigning an equal string raises nothing. Each DataMember is optional, so a
        /// missing element leaves the member at its type default.
        /// </summary>
        [DataMember(Name = "ForeColor", Order = 1, IsRequired = false)]
        public string ForeColor
        {
            get
            {
                return this.foreColor;
            }
            // Storing and notifying only on change keeps ConvertFromCoreModel from raising
            // notifications for settings the core control left as they were.
            set
            {
                if (this.foreColor != value)
                {
                    this.foreColor = value;
                    this.OnPropertyChanged("ForeColor");
                }
            }
        }

        [DataMember(Name = "BackColor", Order = 1, IsRequired = false)]
        public string BackColor
        {
            get 
            { 
                return this.backColor; 
            }
            set
            {
                if (this.backColor != value)
                {
                    this.backColor = value;
                    this.OnPropertyChanged("BackColor");
                }
            }
        }

        [DataMember(Name = "BorderColor", Order = 1, IsRequired = false)]
        public string BorderColor
        {
            get 
            { 
                return this.borderColor; 
            }
            set
            {
                if (this.borderColor != value)
                {
                    this.borderColor = value;
                    this.OnPropertyChanged("BorderColor");
                }
            }
        }

        /// <summary>
        /// A plain short width with no unit conversion. The core side receives the same number.
        /// </summary>
        [DataMember(Name = "BorderWidth", Order = 1, IsRequired = false)]
        public short BorderWidth
        {
            get 
            { 
                return this.borderWidth; 
            }
            set
            {
                if (this.borderWidth != value)
                {
                    this.borderWidth = value;
                    this.OnPropertyChanged("BorderWidth");
                }
            }
        }

        /// <summary>
        /// ConvertFromCoreModel does not use this setter. It converts into the current Font
        /// instance, so this class raises no Font notification then.
        /// </summary>
        [DataMember(Name = "Font", Order = 1, IsRequired = false)]
        public FontInfo Font
        {
            get 
            { 
                return this.font; 
            }
            set
            {
                if (this.font != value)
                {
                    this.font = value;
                    this.OnPropertyChanged("Font");
                }
            }
        }

        /// <summary>
        /// Round trip of the code: 2 becomes (core BorderStyle)2 and comes back as (short)2,
        /// whether or not the enum defines 2.
        /// </summary>
        [DataMember(Name = "BorderStyle", Order = 1, IsRequired = false)]
        public short BorderStyle
        {
            get 
            { 
                return this.borderStyle; 
            }
            set
            {
                if (this.borderStyle != value)
                {
                    this.borderStyle = value;
                    this.OnPropertyChanged("BorderStyle");
                }
            }
        }

        /// <summary>
        /// Declared with a qualified type name. It starts null, so conversions treat it as optional
        /// and skip it while null.
        /// </summary>
        [DataMember(Name = "ActivityNameSettings", Order = 1, IsRequired = false)]
        public Sdk.Model.Forms.Controls.ActivityNameSettings ActivityNameSettings
        {
            get
            {
                return this.activityNameSettings;
            }
            set
            {
                if (this.activityNameSettings != value)
                {
                    this.activityNameSettings = value;
                    this.OnPropertyChanged("ActivityNameSettings");
                }
            }
        }

        /// <summary>
        /// Cast to the core ActivityTypeFilters enum. The default 0 maps to whichever member has
        /// the value 0.
        /// </summary>
        [DataMember(Name = "ActivityType", Order = 1, IsRequired = false)]
        public short ActivityType
        {
            get 
            { 
                return this.activityType; 
            }
            set
            {
                if (this.activityType != value)
                {
                    this.activityType = value;
                    this.OnPropertyChanged("ActivityType");
                }
            }
        }

        /// <summary>
        /// Copied as a plain bool with no effect on the other filters within this class.
        /// </summary>
        [DataMember(Name = "CaseTasksOnly", Order = 1, IsRequired = false)]
        public bool CaseTasksOnly
        {
            get 
            { 
                return this.caseTasksOnly; 
            }
            set
            {
                if (this.caseTasksOnly != value)
                {
                    this.caseTasksOnly = value;
                    this.OnPropertyChanged("CaseTasksOnly");
                }
            }
        }

        /// <summary>
        /// Both constructors set "All". A deserialized instance gets it only if the element is
        /// present, because DataContractSerializer does not run constructors.
        /// </summary>
        [DataMember(Name = "Priority", Order = 1, IsRequired = false)]
        public string Priority
        {
            get 
            { 
                return this.priority; 
            }
            set
            {
                if (this.priority != value)
                {
                    this.priority = value;
                    this.OnPropertyChanged("Priority");
                }
            }
        }

        /// <summary>
        /// Cast to the core ActivityAssignedTo enum when converting to the core model.
        /// </summary>
        [DataMember(Name = "AssignedTo", Order = 1, IsRequired = false)]
        public short AssignedTo
        {
            get 
            { 
                return this.assignedTo; 
            }
            set
            {
                if (this.assignedTo != value)
                {
                    this.assignedTo = value;
                    this.OnPropertyChanged("AssignedTo");
                }
            }
        }

        /// <summary>
        /// Shares the core SLA enum with JobSLA, so the same code means the same SLA value for an
        /// activity and for a job.
        /// </summary>
        [DataMember(Name = "ActivitySLA", Order = 1, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1709",
            Justification = "The name should be required")]
        public short ActivitySLA
        {
            get 
            { 
                return this.activitySLA; 
            }
            set
            {
                if (this.activitySLA != value)
                {
                    this.activitySLA = value;
                    this.OnPropertyChanged("ActivitySLA");
                }
            }
        }
        /// <summary>
        /// Cast to the core WorkQueueActivityStatus enum, and back with a short cast.
        /// </summary>
        [DataMember(Name = "ActivityStatus", Order = 1, IsRequired = false)]
        public short ActivityStatus
        {
            get
            { 
                return this.activityStatus; 
            }
            set
            {
                if (this.activityStatus != value)
                {
                    this.activityStatus = value;
                    this.OnPropertyChanged("ActivityStatus");
                }
            }
        }

        /// <summary>
        /// When null, ConvertToCoreModel skips it. ConvertFromCoreModel, however, expects an
        /// instance here whenever the core control supplies settings.
        /// </summary>
        [DataMember(Name = "DueDateSettings", Order = 1, IsRequired = false)]
        public DueDateSettings DueDateSettings
        {
            get 
            { 
                return this.dueDateSettings; 
            }
            set
            {
                if (this.dueDateSettings != value)
                {
                    this.dueDateSettings = value;
                    this.OnPropertyChanged("DueDateSettings");
                }
            }
        }

        /// <summary>
        /// A process name text used as a filter, copied unchanged both ways.
        /// </summary>
        [DataMember(Name = "Process", Order = 1, IsRequired = false)]
        public string Process
        {
            get 
            { 
                return this.process; 
            }
            set
            {
                if (this.process != value)
                {
                    this.process = value;
                    this.OnPropertyChanged("Process");
                }
            }
        }

        /// <summary>
        /// Cast to the same core SLA enum as ActivitySLA.
        /// </summary>
        [DataMember(Name = "JobSLA", Order = 1, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1709",
            Justification = "The name should be required")]
        public short JobSLA
        {
            get 
            { 
                return this.jobSLA; 
            }
            set
            {
                if (this.jobSLA != value)
                {
                    this.jobSLA = value;
                    this.OnPropertyChanged("JobSLA");
                }
            }
        }
        /// <summary>
        /// Nested mapped value. ConvertToCoreModel converts it only when non-null, and
        /// ConvertFromCoreModel fills the existing instance.
        /// </summary>
        [DataMember(Name = "CaseReference", Order = 1, IsRequired = false)]
        public MappedItem CaseReference
        {
            get 
            { 
                return this.caseReference; 
            }
            set
            {
                if (this.caseReference != value)
                {
                    this.caseReference = value;
                    this.OnPropertyChanged("CaseReference");
                }
            }
        }
        /// <summary>
        /// Same in-place handling as CaseReference on conversion from the core model.
        /// </summary>
        [DataMember(Name = "CaseJobId", Order = 1, IsRequired = false)]
        public MappedItem CaseJobId
        {
            get 
            { 
                return this.caseJobId; 
            }
            set
            {
                if (this.caseJobId != value)
                {
                    this.caseJobId = value;
                    this.OnPropertyChanged("CaseJobId");
                }
            }
        }
        /// <summary>
        /// Same in-place handling as CaseReference. A null core value leaves this value unchanged.
        /// </summary>
        [DataMember(Name = "JobState", Order = 1, IsRequired = false)]
        public MappedItem JobState
        {
            get 
            { 
                return this.jobState; 
            }
            set
            {
                if (this.jobState != value)
                {
                    this.jobState = value;
                    this.OnPropertyChanged("JobState");
                }
            }
        }

        /// <summary>
        /// Replaced, not filled, by ConvertFromCoreModel, so listeners see one Metadata
        /// notification whenever the core control has metadata.
        /// </summary>
        [DataMember(Name = "Metadata", Order = 1, IsRequired = false)]
        public WorkQueueMetadataInfo Metadata
        {
            get
            {
                return this.metadata;
            }
            set
            {
                if (this.metadata != value)
                {
                    this.metadata = value;
                    this.OnPropertyChanged("Metadata");
                }
            }
        }

        /// <summary>
        /// The display flags from here to SortOrder all follow the same store-if-different pattern
        /// and map one to one to core properties.
        /// </summary>
        [DataMember(Name = "ShowSearchOption", Order = 1, IsRequired = false)]
        public bool ShowSearchOption
        {
            get 
            { 
                return this.showSearchOption; 
            }
            set
            {
                if (this.showSearchOption != value)
                {
                    this.showSearchOption = value;
                    this.OnPropertyChanged("ShowSearchOption");
                }
            }
        }

        [DataMember(Name = "ShowPagingBar", Order = 1, IsRequired = false)]
        public bool ShowPagingBar
        {
            get 
            { 
                return this.showPagingBar; 
            }
            set
            {
                if (this.showPagingBar != value)
                {
                    this.showPagingBar = value;
                    this.OnPropertyChanged("ShowPagingBar");
                }
            }
        }

        [DataMember(Name = "ShowColumnNames", Order = 1, IsRequired = false)]
        public bool ShowColumnNames
        {
            get 
            { 
                return this.showColumnNames; 
            }
            set
            {
                if (this.showColumnNames != value)
                {
                    this.showColumnNames = value;
                    this.OnPropertyChanged("ShowColumnNames");
                }
            }
        }

        [DataMember(Name = "ShowHeader", Order = 1, IsRequired = false)]
        public bool ShowHeader
        {
            get 
            { 
                return this.showHeader; 
            }
            set
            {
                if (this.showHeader != value)
                {
                    this.showHeader = value;
                    this.OnPropertyChanged("ShowHeader");
                }
            }
        }

        /// <summary>
        /// The caption text is independent of ShowHeader here. Both are copied without checking one
        /// against the other.
        /// </summary>
        [DataMember(Name = "HeaderLabel", Order = 1, IsRequired = false)]
        public string HeaderLabel
        {
            get 
            { 
                return this.headerLabel; 
            }
            set
            {
                if (this.headerLabel != value)
                {
                    this.headerLabel = value;
                    this.OnPropertyChanged("HeaderLabel");
                }
            }
        }

        [DataMember(Name = "ShowAlternateRowColor", Order = 1, IsRequired = false)]
        public bool ShowAlternateRowColor
        {
            get 
            { 
                return this.showAlternateRowColor; 
            }
            set
            {
                if (this.showAlternateRowColor != value)
                {
                    this.showAlternateRowColor = value;
                    this.OnPropertyChanged("ShowAlternateRowColor");
                }
            }
        }

        /// <summary>
        /// Cast to the core WorkQueueColumn enum, so the number must match a column code the core
        /// model understands.
        /// </summary>
        [DataMember(Name = "SortColumn", Order = 1, IsRequired = false)]
        public short SortColumn
        {
            get 
            { 
                return this.sortColumn; 
            }
            set
            {
                if (this.sortColumn != value)
                {
                    this.sortColumn = value;
                    this.OnPropertyChanged("SortColumn");
                }
            }
        }

        /// <summary>
        /// Cast to the core SortOrder enum on conversion.
        /// </summary>
        [DataMember(Name = "SortOrder", Order = 1, IsRequired = false)]
        public short SortOrder
        {
            get 
            { 
                return this.sortOrder; 
            }
            set
            {
                if (this.sortOrder != value)
                {
                    this.sortOrder = value;
                    this.OnPropertyChanged("SortOrder");
                }
            }
        }

        /// <summary>
        /// The two selection flags are copied independently. Nothing here stops both from being
        /// true at once.
        /// </summary>
        [DataMember(Name = "AllowAnyResourceSelection", Order = 1, IsRequired = false)]
        public bool AllowAnyResourceSelection
        {
            get 
            { 
                return this.allowAnyResourceSelection; 
            }
            set
            {
                if (this.allowAnyResourceSelection != value)
                {
                    this.allowAnyResourceSelection = value;
                    this.OnPropertyChanged("AllowAnyResourceSelection");
                }
            }
        }

        [DataMember(Name = "AllowSubordinateResourceSelection", Order = 1, IsRequired = false)]
        public bool AllowSubordinateResourceSelection
        {
            get 
            { 
                return this.allowSubordinateResourceSelection; 
            }
            set
            {
                if (this.allowSubordinateResourceSelection != value)
                {
                    this.allowSubordinateResourceSelection = value;
                    this.OnPropertyChanged("AllowSubordinateResourceSelection");
                }
            }
        }

        /// <summary>
        /// Cast to the core SubordinateLevel enum. Its value is copied even when
        /// AllowSubordinateResourceSelection is false.
        /// </summary>
        [DataMember(Name = "SubordinateLevel", Order = 1, IsRequired = false)]
        public short SubordinateLevel
        {
            get 
            { 
                return this.subordinateLevel; 
            }
            set
            {
                if (this.subordinateLevel != value)
                {
                    this.subordinateLevel = value;
                    this.OnPropertyChanged("SubordinateLevel");
                }
            }
        }

        /// <summary>
        /// The action permissions from here to AllowViewJob are copied straight across.
        /// ExcludeEveryoneGroup is converted alongside them.
        /// </summary>
        [DataMember(Name = "AllowAutoComplete", Order = 1, IsRequired = false)]
        public bool AllowAutoComplete
        {
            get 
            { 
                return this.allowAutoComplete; 
            }
            set
            {
                if (this.allowAutoComplete != value)
                {
                    this.allowAutoComplete = value;
                    this.OnPropertyChanged("AllowAutoComplete");
                }
            }
        }

        [DataMember(Name = "AllowReassign", Order = 1, IsRequired = false)]
        public bool AllowReassign
        {
            get 
            { 
                return this.allowReassign; 
            }
            set
            {
                if (this.allowReassign != value)
                {
                    this.allowReassign = value;
                    this.OnPropertyChanged("AllowReassign");
                }
            }
        }

        [DataMember(Name = "AllowAddNote", Order = 1, IsRequired = false)]
        public bool AllowAddNote
        {
            get 
            { 
                return this.allowAddNote; 
            }
            set
            {
                if (this.allowAddNote != value)
                {
                    this.allowAddNote = value;
                    this.OnPropertyChanged("AllowAddNote");
                }
            }
        }

        [DataMember(Name = "AllowViewJob", Order = 1, IsRequired = false)]
        public bool AllowViewJob
        {
            get 
            { 
                return this.allowViewJob; 
            }
            set
            {
                if (this.allowViewJob != value)
                {
                    this.allowViewJob = value;
                    this.OnPropertyChanged("AllowViewJob");
                }
            }
        }

        /// <summary>
        /// The column flags from here to ShowActionsAsIconList each map to the core property of the
        /// same name, in both directions.
        /// </summary>
        [DataMember(Name = "ShowActivityName", Order = 1, IsRequired = false)]
        public bool ShowActivityName
        {
            get 
            { 
                return this.showActivityName; 
            }
            set
            {
                if (this.showActivityName != value)
                {
                    this.showActivityName = value;
                    this.OnPropertyChanged("ShowActivityName");
                }
            }
        }

        [DataMember(Name = "ShowCaseReference", Order = 1, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1702",
            Justification = "The name should be required")]
        public bool ShowCaseReference
        {
            get 
            { 
                return this.showCaseReference; 
            }
            set
            {
                if (this.showCaseReference != value)
                {
                    this.showCaseReference = value;
                    this.OnPropertyChanged("ShowCaseReference");
                }
            }
        }

        [DataMember(Name = "ShowJobId", Order = 1, IsRequired = false)]
        public bool ShowJobId
        {
            get 
            { 
                return this.showJobId; 
            }
            set
            {
                if (this.showJobId != value)
                {
                    this.showJobId = value;
                    this.OnPropertyChanged("ShowJobId");
                }
            }
        }

        [DataMember(Name = "ShowProcess", Order = 1, IsRequired = false)]
        public bool ShowProcess
        {
            get 
            { 
                return this.showProcess; 
            }
            set
            {
                if (this.showProcess != value)
                {
                    this.showProcess = value;
                    this.OnPropertyChanged("ShowProcess");
                }
            }
        }

        [DataMember(Name = "ShowProcessVersion", Order = 1, IsRequired = false)]
        public bool ShowProcessVersion
        {
            get 
            { 
                return this.showProcessVersion; 
            }
            set
            {
                if (this.showProcessVersion != value)
                {
                    this.showProcessVersion = value;
                    this.OnPropertyChanged("ShowProcessVersion");
                }
            }
        }

        [DataMember(Name = "ShowActivityPriority", Order = 1, IsRequired = false)]
        public bool ShowActivityPriority
        {
            get 
            { 
                return this.showActivityPriority; 
            }
            set
            {
                if (this.showActivityPriority != value)
                {
                    this.showActivityPriority = value;
                    this.OnPropertyChanged("ShowActivityPriority");
                }
            }
        }

        [DataMember(Name = "ShowDueDate", Order = 1, IsRequired = false)]
        public bool ShowDueDate
        {
            get 
            { 
                return this.showDueDate; 
            }
            set
            {
                if (this.showDueDate != value)
                {
                    this.showDueDate = value;
                    this.OnPropertyChanged("ShowDueDate");
                }
            }
        }

        [DataMember(Name = "ShowAssignedTo", Order = 1, IsRequired = false)]
        public bool ShowAssignedTo
        {
            get 
            { 
                return this.showAssignedTo; 
            }
            set
            {
                if (this.showAssignedTo != value)
                {
                    this.showAssignedTo = value;
                    this.OnPropertyChanged("ShowAssignedTo");
                }
            }
        }

        [DataMember(Name = "ShowJobSLA", Order = 1, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1709",
            Justification = "The name should be required")]
        public bool ShowJobSLA
        {
            get 
            { 
                return this.showJobSLA; 
            }
            set
            {
                if (this.showJobSLA != value)
                {
                    this.showJobSLA = value;
                    this.OnPropertyChanged("ShowJobSLA");
                }
            }
        }

        /// <summary>
        /// Shares its casing suppression with the activitySLA field and the ActivitySLA property.
        /// </summary>
        [DataMember(Name = "ShowActivitySLA", Order = 1, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1709",
            Justification = "The name should be required")]
        public bool ShowActivitySLA
        {
            get 
            { 
                return this.showActivitySLA; 
            }
            set
            {
                if (this.showActivitySLA != value)
                {
                    this.showActivitySLA = value;
                    this.OnPropertyChanged("ShowActivitySLA");
                }
            }
        }

        [DataMember(Name = "ShowState", Order = 1, IsRequired = false)]
        public bool ShowState
        {
            get 
            { 
                return this.showState; 
            }
            set
            {
                if (this.showState != value)
                {
                    this.showState = value;
                    this.OnPropertyChanged("ShowState");
                }
            }
        }

        [DataMember(Name = "ShowStatePercentage", Order = 1, IsRequired = false)]
        public bool ShowStatePercentage
        {
            get
            {
                return this.showStatePercentage;
            }
            set
            {
                if (this.showStatePercentage != value)
                {
                    this.showStatePercentage = value;
                    this.OnPropertyChanged("ShowStatePercentage");
                }
            }
        }

        [DataMember(Name = "ShowScore", Order = 1, IsRequired = false)]
        public bool ShowScore
        {
            get 
            { 
                return this.showScore; 
            }
            set
            {
                if (this.showScore != value)
                {
                    this.showScore = value;
                    this.OnPropertyChanged("ShowScore");
                }
            }
        }

        [DataMember(Name = "ShowSupportingInfo", Order = 1, IsRequired = false)]
        public bool ShowSupportingInfo
        {
            get 
            { 
                return this.showSupportingInfo; 
            }
            set
            {
                if (this.showSupportingInfo != value)
                {
                    this.showSupportingInfo = value;
                    this.OnPropertyChanged("ShowSupportingInfo");
                }
            }
        }

        [DataMember(Name = "ShowHelpText", Order = 1, IsRequired = false)]
        public bool ShowHelpText
        {
            get 
            { 
                return this.showHelpText; 
            }
            set
            {
                if (this.showHelpText != value)
                {
                    this.showHelpText = value;
                    this.OnPropertyChanged("ShowHelpText");
                }
            }
        }

        [DataMember(Name = "ShowActions", Order = 1, IsRequired = false)]
        public bool ShowActions
        {
            get 
            { 
                return this.showActions; 
            }
            set
            {
                if (this.showActions != value)
                {
                    this.showActions = value;
                    this.OnPropertyChanged("ShowActions");
                }
            }
        }

        /// <summary>
        /// Copied independently of ShowActions, so the icon-list flag keeps its value even while
        /// actions are hidden.
        /// </summary>
        [DataMember(Name = "ShowActionsAsIconList", Order = 1, IsRequired = false)]
        public bool ShowActionsAsIconList
        {
            get 
            { 
                return this.showActionsAsIconList; 
            }
            set
            {
                if (this.showActionsAsIconList != value)
                {
                    this.showActionsAsIconList = value;
                    this.OnPropertyChanged("ShowActionsAsIconList");
                }
            }
        }

        /// <summary>
        /// Filled in place by ConvertFromCoreModel, so this setter only runs when a caller assigns
        /// a new MappedItem.
        /// </summary>
        [DataMember(Name = "SessionId", Order = 1, IsRequired = false)]
        public MappedItem SessionId
        {
            get 
            { 
                return this.sessionId; 
            }
            set
            {
                if (this.sessionId != value)
                {
                    this.sessionId = value;
                    this.OnPropertyChanged("SessionId");
                }
            }
        }

        /// <summary>
        /// Replaced with a new instance by ConvertFromCoreModel when the core control has queue
        /// info, so a notification follows.
        /// </summary>
        [DataMember(Name = "WorkQueueInfo", Order = 1, IsRequired = false)]
        public WorkQueueInfo WorkQueueInfo
        {
            get 
            { 
                return this.workQueueInfo; 
            }
            set
            {
                if (this.workQueueInfo != value)
                {
                    this.workQueueInfo = value;
                    this.OnPropertyChanged("WorkQueueInfo");
                }
            }
        }

        /// <summary>
        /// Assigned to the core property without a cast, so the core side accepts a
        /// short-compatible value. No check ties it to PageSize.
        /// </summary>
        [DataMember(Name = "NumberOfActivitiesToRetrieve", Order = 1, IsRequired = false)]
        public short NumberOfActivitiesToRetrieve
        {
            get 
            { 
                return this.numberOfActivitiesToRetrieve; 
            }
            set
            {
                if (this.numberOfActivitiesToRetrieve != value)
                {
                    this.numberOfActivitiesToRetrieve = value;
                    this.OnPropertyChanged("NumberOfActivitiesToRetrieve");
                }
            }
        }

        /// <summary>
        /// With 50 retrieved and 10 per page, the defaults of the parameterless constructor give
        /// exactly five pages: 50 / 10 = 5.
        /// </summary>
        [DataMember(Name = "PageSize", Order = 1, IsRequired = false)]
        public short PageSize
        {
            get 
            { 
                return this.pageSize; 
            }
            set
            {
                if (this.pageSize != value)
                {
                    this.pageSize = value;
                    this.OnPropertyChanged("PageSize");
                }
            }
        }

        [DataMember(Name = "ActivityName", Order = 1, IsRequired = false)]
        public string ActivityName
        {
            get 
            { 
                return this.activityName; 
            }
            set
            {
                if (this.activityName != value)
                {
                    this.activityName = value;
                    this.OnPropertyChanged("ActivityName");
                }
            }
        }

        /// <summary>
        /// Copied by this class as well as whatever the base conversion copies, so the core Visible
        /// value is this property's value.
        /// </summary>
        [DataMember(Name = "Visible", Order = 1, IsRequired = false)]
        public bool Visible
        {
            get 
            { 
                return this.visible; 
            }
            set
            {
                if (this.visible != value)
                {
                    this.visible = value;
                    this.OnPropertyChanged("Visible");
                }
            }
        }

        /// <summary>
        /// Members with the same Order serialize alphabetically, so everything above at Order 1
        /// goes first, ordered by name. This member then follows at 12, ShowQueryEditor at 13, and
        /// so on up to 23.
        /// </summary>
        [DataMember(Name = "ResourceId", Order = 12, IsRequired = false)]
        public MappedItem ResourceId
        {
            get 
            { 
                return this.resourceId; 
            }
            set 
            { 
                if (this.resourceId != value)
                {
                    this.resourceId = value;
                    this.OnPropertyChanged("ResourceId");
                }
            }
        }

        /// <summary>
        /// Defaults to true in both constructors, unlike most flags, which start false.
        /// </summary>
        [DataMember(Name = "ShowQueryEditor", Order = 13, IsRequired = false)]
        public bool ShowQueryEditor
        {
            get
            { 
                return this.showQueryEditor; 
            }
            set
            {
                if (this.showQueryEditor != value)
                {
                    this.showQueryEditor = value;
                    this.OnPropertyChanged("ShowQueryEditor");
                }
            }
        }

        /// <summary>
        /// Cast to the core QueryAccessType enum on conversion.
        /// </summary>
        [DataMember(Name = "QueryType", Order = 14, IsRequired = false)]
        public short QueryType
        {
            get
            { 
                return this.queryType; 
            }
            set
            {
                if (this.queryType != value)
                {
                    this.queryType = value;
                    this.OnPropertyChanged("QueryType");
                }
            }
        }

        /// <summary>
        /// Optional. ConvertToCoreModel converts it only when non-null, and ConvertFromCoreModel
        /// creates a new QueryIdentity for a non-null core value.
        /// </summary>
        [DataMember(Name = "InitializeQuery", Order = 15, IsRequired = false)]
        public QueryIdentity InitializeQuery
        {
            get
            { 
                return this.initializeQuery; 
            }
            set
            {
                if (this.initializeQuery != value)
                {
                    this.initializeQuery = value;
                    this.OnPropertyChanged("InitializeQuery");
                }
            }
        }

        /// <summary>
        /// Gets or sets the priority type.
        /// </summary>
        [DataMember(Name = "PriorityType", Order = 16, IsRequired = false)]
        public short PriorityType
        {
            // Its value reaches the core model uncast, in both conversion methods.
            get
            {
                return this.priorityType;
            }
            set
            {
                if (this.priorityType != value)
                {
                    this.priorityType = value;
                    this.OnPropertyChanged("PriorityType");
                }
            }
        }

        /// <summary>
        /// Gets or sets the due date type.
        /// </summary>
        [DataMember(Name = "DueDateType", Order = 17, IsRequired = false)]
        public short DueDateType
        {
            get
            {
                return this.dueDateType;
            }
            set
            {
                if (this.dueDateType != value)
                {
                    this.dueDateType = value;
                    this.OnPropertyChanged("DueDateType");
                }
            }
        }

        /// <summary>
        /// Gets or sets if the query will return the total number of results.
        /// </summary>
        [DataMember(Name = "ReturnQueryTotal", Order = 18, IsRequired = false)]
        public bool ReturnQueryTotal
        {
            // Copied as a plain bool. This class does nothing else with it.
            get
            {
                return this.returnQueryTotal;
            }
            set
            {
                if (this.returnQueryTotal != value)
                {
                    this.returnQueryTotal = value;
                    this.OnPropertyChanged("ReturnQueryTotal");
                }
            }
        }

        /// <summary>
        /// Last member with a backing field and notification. The auto-properties that follow raise
        /// no PropertyChanged event when changed.
        /// </summary>
        [DataMember(Name = "ShowResourcePictures", Order = 19, IsRequired = false)]
        public bool ShowResourcePictures
        {
            get
            {
                return this.showResourcePictures;
            }
            set
            {
                if (this.showResourcePictures != value)
                {
                    this.showResourcePictures = value;
                    this.OnPropertyChanged("ShowResourcePictures");
                }
            }
        }

        /// <summary>Gets or sets if the query list by default should be displayed.</summary>
        [DataMember(Name = "ShowQueryListExpanded", Order = 20, IsRequired = false)]
        public bool ShowQueryListExpanded { get; set; }

		/// <summary> Gets or sets the query display type. </summary>
		[DataMember(Name = "QueryDisplayType", Order = 21, IsRequired = false)]
		public short QueryDisplayType { get; set; }

        /// <summary>
        /// Gets or sets the field name by which work is sorted.
        /// </summary>
        [DataMember(Name = "SortingWorkTypeField", Order = 22, IsRequired = false)]
        public string SortingWorkTypeField
        {
            // Returns the stored text, which may be null when nothing was set.
            get
            {
                return this.sortingWorkTypeField;
            }
            set
            {
                if (this.sortingWorkTypeField != value)
                {
                    this.sortingWorkTypeField = value;
                    this.OnPropertyChanged("SortingWorkTypeField");
                }
            }
        }

        /// <summary>
        /// Gets or sets if the Everyone group should be excluded from showing all available queues when ResourceId is Null.
        /// </summary>
        [DataMember(Name = "ExcludeEveryoneGroup", Order = 23, IsRequired = false)]
        public bool ExcludeEveryoneGroup { get; set; }
        #endregion
        #region Public Overrides
        #region ConvertToCoreModel
        /// <summary>
        /// Creates a core work queue control from the converted form identity, so FormIdentity must
        /// be non-null. The base overload copies the common members, and this method then sets
        /// AutomaticallyPopulate to false on every conversion. Plain values are copied or cast, and
        /// nested objects are converted only when non-null. Skipped nested members keep whatever
        /// the core constructor gave them.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            //call the base type ConvertToCoreModel method to copy the values from 
            //the child class (WorkQueueControl) into the core model base object (FormControl)
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.WorkQueueControl(
                 this.FormIdentity.ConvertToCoreModel());

            // The base overload must hand back a core WorkQueueControl, since its result is cast
            // back to that type. Any other result would throw InvalidCastException.
            coreModelObject = (DalsaTix.Core.Model.Forms.Controls.WorkQueueControl)this.ConvertToCoreModel(coreModelObject);

            //set core model properties for the core model object
            coreModelObject.AutomaticallyPopulate = false;
            coreModelObject.ForeColor = ForeColor;
            coreModelObject.BackColor = BackColor;
            coreModelObject.BorderColor = BorderColor;
            coreModelObject.BorderWidth = BorderWidth;
            // No null check here, so Font has to be non-null. Both constructors guarantee this
            // unless a caller later assigns null.
            coreModelObject.Font = Font.ConvertToCoreModel();
            // An unchecked enum cast: any short passes, defined or not.
            coreModelObject.BorderStyle = (DalsaTix.Core.Model.Enumerations.BorderStyle)BorderStyle;

            // A null value leaves the core ActivityNameSettings untouched rather than clearing it.
            if (this.ActivityNameSettings != null)
            {
                coreModelObject.ActivityNameSettings = this.ActivityNameSettings.ConvertToCoreModel();
            }
            // Each short code from here to ActivityStatus is cast to its core enum without
            // validation.
            coreModelObject.ActivityType = (DalsaTix.Core.Model.Enumerations.ActivityTypeFilters)ActivityType;
            coreModelObject.CaseTasksOnly = CaseTasksOnly;
            coreModelObject.Priority = Priority;
            coreModelObject.AssignedTo = (DalsaTix.Core.Model.Enumerations.ActivityAssignedTo)AssignedTo;
            coreModelObject.ActivitySLA = (DalsaTix.Core.Model.Enumerations.SLA)ActivitySLA;
            coreModelObject.ActivityStatus = (DalsaTix.Core.Model.Enumerations.WorkQueueActivityStatus)ActivityStatus;
            // Skipped when null, so the core control keeps its own default due date settings.
            if (this.DueDateSettings != null)
            {
                coreModelObject.DueDateSettings = this.DueDateSettings.ConvertToCoreModel();
            }
            coreModelObject.Process = Process;
            coreModelObject.JobSLA = (DalsaTix.Core.Model.Enumerations.SLA)JobSLA;
            // The mapped items from here to JobState are converted individually, and each null one
            // is skipped on its own.
            if (CaseReference != null)
            {
                coreModelObject.CaseReference = CaseReference.ConvertToCoreModel();
            }
            if (CaseJobId != null)
            {
                coreModelObject.CaseJobId = CaseJobId.ConvertToCoreModel();
            }
            if (JobState != null)
            {
                coreModelObject.JobState = JobState.ConvertToCoreModel();
            }
            if (Metadata != null)
            {
                coreModelObject.Metadata = Metadata.ConvertToCoreModel();
            }
            coreModelObject.ShowSearchOption = ShowSearchOption;
            coreModelObject.ShowPagingBar = ShowPagingBar;
            coreModelObject.ShowColumnNames = ShowColumnNames;
            coreModelObject.ShowHeader = ShowHeader;
            coreModelObject.HeaderLabel = HeaderLabel;
            coreModelObject.ShowAlternateRowColor = ShowAlternateRowColor;
            // Column and order codes become core enums. For example, SortOrder 1 becomes (core
            // SortOrder)1.
            coreModelObject.SortColumn = (DalsaTix.Core.Model.Enumerations.WorkQueueColumn)SortColumn;
            coreModelObject.SortOrder = (DalsaTix.Core.Model.Enumerations.SortOrder)SortOrder;
            coreModelObject.AllowAnyResourceSelection = AllowAnyResourceSelection;
            coreModelObject.AllowSubordinateResourceSelection = AllowSubordinateResourceSelection;
            coreModelObject.SubordinateLevel = (DalsaTix.Core.Model.Enumerations.SubordinateLevel)SubordinateLevel;
            coreModelObject.AllowAutoComplete = AllowAutoComplete;
            coreModelObject.AllowReassign = AllowReassign;
            // ExcludeEveryoneGroup is an auto-property, but it is converted like any other bool.
            coreModelObject.ExcludeEveryoneGroup = ExcludeEveryoneGroup;
            coreModelObject.AllowAddNote = AllowAddNote;
            coreModelObject.AllowViewJob = AllowViewJob;
            coreModelObject.ShowActivityName = ShowActivityName;
            coreModelObject.ShowCaseReference = ShowCaseReference;
            coreModelObject.ShowJobId = ShowJobId;
            coreModelObject.ShowProcess = ShowProcess;
            coreModelObject.ShowProcessVersion = ShowProcessVersion;
            coreModelObject.ShowActivityPriority = ShowActivityPriority;
            coreModelObject.ShowDueDate = ShowDueDate;
            coreModelObject.ShowAssignedTo = ShowAssignedTo;
            coreModelObject.ShowJobSLA = ShowJobSLA;
            coreModelObject.ShowActivitySLA = ShowActivitySLA;
            coreModelObject.ShowState = ShowState;
            coreModelObject.ShowStatePercentage = ShowStatePercentage;
            coreModelObject.ShowScore = ShowScore;
            coreModelObject.ShowSupportingInfo = ShowSupportingInfo;
            coreModelObject.ShowHelpText = ShowHelpText;
            coreModelObject.ShowActions = ShowActions;
            coreModelObject.ShowActionsAsIconList = ShowActionsAsIconList;
            // PriorityType and DueDateType are assigned without a cast, unlike the other coded
            // members.
            coreModelObject.PriorityType = PriorityType;
            coreModelObject.DueDateType = DueDateType;
            // SessionId and ResourceId are converted only when non-null, like the other mapped
            // items.
            if (SessionId != null)
            {
                coreModelObject.SessionId = SessionId.ConvertToCoreModel();
            }
            if (this.WorkQueueInfo != null)
            {
                coreModelObject.WorkQueueInfo = this.WorkQueueInfo.ConvertToCoreModel();
            }
            coreModelObject.NumberOfActivitiesToRetrieve = NumberOfActivitiesToRetrieve;
            coreModelObject.PageSize = PageSize;
            coreModelObject.ActivityName = ActivityName;
            coreModelObject.Visible = Visible;
            // A null ResourceId leaves the core ResourceId as the core constructor set it.
            if (ResourceId != null)
            {
                coreModelObject.ResourceId = ResourceId.ConvertToCoreModel();
            }
            coreModelObject.ShowQueryEditor = ShowQueryEditor;
            // The query access code is cast to the core QueryAccessType enum.
            coreModelObject.QueryType = (DalsaTix.Core.Model.Enumerations.QueryAccessType)QueryType;
            if (InitializeQuery != null)
            {
                coreModelObject.InitializeQuery = InitializeQuery.ConvertToCoreModel();
            }
            coreModelObject.ReturnQueryTotal = ReturnQueryTotal;
            coreModelObject.ShowResourcePictures = ShowResourcePictures;
            coreModelObject.ShowQueryListExpanded = ShowQueryListExpanded;
            // The display code is cast to the core QueryDisplayType enum, so any short value
            // passes.
            coreModelObject.QueryDisplayType = (DalsaTix.Core.Model.Enumerations.QueryDisplayType)QueryDisplayType;
            coreModelObject.SortingWorkTypeField = SortingWorkTypeField;

            // The caller receives a fully populated core control whose static type is the core
            // FormControl base.
            return coreModelObject;
        }
        #endregion
        #region ConvertFromCoreModel
        /// <summary>
        /// Rejects a null argument through ArgumentValidator, then views it as a core work queue
        /// control. The base members are copied first, then each control setting goes through its
        /// setter, which notifies only on change. An argument of another FormControl type makes the
        /// `as` cast yield null, so the first member read after the base copy throws
        /// NullReferenceException. Nested objects missing on the core side leave the current values
        /// in place.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // validate that there is an core model object to convert settings to
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // `as` yields null, not an exception, when the argument is some other core FormControl
            // type.
            var _core = coreModelObject as DalsaTix.Core.Model.Forms.Controls.WorkQueueControl;

            //call the base type ConvertFromCoreModel method to copy the values from the 
            //core model object (WorkQueueControl) into the sdk child class (FormControl)

            base.ConvertFromCoreModel(coreModelObject);

            //set sdk properties for this object based on the values from the corresponding core model object

            ForeColor = _core.ForeColor;
            BackColor = _core.BackColor;
            BorderColor = _core.BorderColor;
            BorderWidth = _core.BorderWidth;
            // Converts into the existing Font instance instead of assigning a new one. This keeps
            // the same reference and relies on it being non-null.
            Font.ConvertFromCoreModel(_core.Font);
            BorderStyle = (short)_core.BorderStyle;

            // A fresh instance is created here, so any previous ActivityNameSettings object is
            // dropped, not updated.
            if (_core.ActivityNameSettings != null)
            {
                this.ActivityNameSettings = new Sdk.Model.Forms.Controls.ActivityNameSettings();
                this.ActivityNameSettings.ConvertFromCoreModel(_core.ActivityNameSettings);
            }
            // Enum values are narrowed back to short, the inverse of the casts in
            // ConvertToCoreModel.
            ActivityType = (short)_core.ActivityType;
            CaseTasksOnly = _core.CaseTasksOnly;
            Priority = _core.Priority;
            AssignedTo = (short)_core.AssignedTo;
            ActivitySLA = (short)_core.ActivitySLA;
            ActivityStatus = (short)_core.ActivityStatus;
            // Goes through the field, so the DueDateSettings instance is filled in place and no
            // DueDateSettings notification is raised.
            if (_core.DueDateSettings != null)
            {
                this.dueDateSettings.ConvertFromCoreModel(_core.DueDateSettings);
            }           
            Process = _core.Process;
            JobSLA = (short)_core.JobSLA;
            // The three mapped items here are filled in place. A null core value leaves the SDK
            // value as it was.
            if (_core.CaseReference != null)
            {
                CaseReference.ConvertFromCoreModel(_core.CaseReference);
            }
            if (_core.CaseJobId != null)
            {
                CaseJobId.ConvertFromCoreModel(_core.CaseJobId);
            }
            if (_core.JobState != null)
            {
                JobState.ConvertFromCoreModel(_core.JobState);
            }
            // Metadata is replaced with a new instance, unlike the mapped items above.
            if (_core.Metadata != null)
            {
                Metadata = new WorkQueueMetadataInfo();
                Metadata.ConvertFromCoreModel(_core.Metadata);
            }
            ShowSearchOption = _core.ShowSearchOption;
            ShowPagingBar = _core.ShowPagingBar;
            ShowColumnNames = _core.ShowColumnNames;
            ShowHeader = _core.ShowHeader;
            HeaderLabel = _core.HeaderLabel;
            ShowAlternateRowColor = _core.ShowAlternateRowColor;
            // The sort codes are converted back with short casts.
            SortColumn = (short)_core.SortColumn;
            SortOrder = (short)_core.SortOrder;
            AllowAnyResourceSelection = _core.AllowAnyResourceSelection;
            AllowSubordinateResourceSelection = _core.AllowSubordinateResourceSelection;
            SubordinateLevel = (short)_core.SubordinateLevel;
            AllowAutoComplete = _core.AllowAutoComplete;
            AllowReassign = _core.AllowReassign;
            // ExcludeEveryoneGroup is an auto-property, so this assignment raises no notification.
            ExcludeEveryoneGroup = _core.ExcludeEveryoneGroup;
            AllowAddNote = _core.AllowAddNote;
            AllowViewJob = _core.AllowViewJob;
            ShowActivityName = _core.ShowActivityName;
            ShowCaseReference = _core.ShowCaseReference;
            ShowJobId = _core.ShowJobId;
            ShowProcess = _core.ShowProcess;
            ShowProcessVersion = _core.ShowProcessVersion;
            ShowActivityPriority = _core.ShowActivityPriority;
            ShowDueDate = _core.ShowDueDate;
            ShowAssignedTo = _core.ShowAssignedTo;
            ShowJobSLA = _core.ShowJobSLA;
            ShowActivitySLA = _core.ShowActivitySLA;
            ShowState = _core.ShowState;
            ShowStatePercentage = _core.ShowStatePercentage;
            ShowScore = _core.ShowScore;
            ShowSupportingInfo = _core.ShowSupportingInfo;
            ShowHelpText = _core.ShowHelpText;
            ShowActions = _core.ShowActions;
            ShowActionsAsIconList = _core.ShowActionsAsIconList;
            // PriorityType and DueDateType are read back uncast, mirroring ConvertToCoreModel.
            PriorityType = _core.PriorityType;
            DueDateType = _core.DueDateType;
            if (_core.SessionId != null)
            {
                SessionId.ConvertFromCoreModel(_core.SessionId);
            }
            // WorkQueueInfo is replaced with a new instance only when the core control carries
            // one.
            if (_core.WorkQueueInfo != null)
            {
                this.WorkQueueInfo = new WorkQueueInfo();
                this.WorkQueueInfo.ConvertFromCoreModel(_core.WorkQueueInfo);
            }
            // Assigned through the setter, so a changed count raises its notification.
            NumberOfActivitiesToRetrieve = _core.NumberOfActivitiesToRetrieve;
            PageSize = _core.PageSize;
            ActivityName = _core.ActivityName;
            Visible = _core.Visible;
            // ResourceId is filled in place, leaving the reference unchanged.
            if (_core.ResourceId != null)
            {
                ResourceId.ConvertFromCoreModel(_core.ResourceId);
            }
            ShowQueryEditor = _core.ShowQueryEditor;
            QueryType = (short)_core.QueryType;
            // InitializeQuery gets a new QueryIdentity, filled from the core query identity.
            if (_core.InitializeQuery != null)
            {
                this.InitializeQuery = new QueryIdentity();
                InitializeQuery.ConvertFromCoreModel(_core.InitializeQuery);
            }
            ReturnQueryTotal = _core.ReturnQueryTotal;
            ShowResourcePictures = _core.ShowResourcePictures;
            // ShowQueryListExpanded and QueryDisplayType are auto-properties, so these two
            // assignments raise no notifications.
            ShowQueryListExpanded = _core.ShowQueryListExpanded;
            QueryDisplayType = (short)_core.QueryDisplayType;
            // Last member copied. After this the SDK control mirrors every setting the core
            // control supplied.
            SortingWorkTypeField = _core.SortingWorkTypeField;
        }
        #endregion
        #endregion
    }
#pragma warning restore 1591
}
