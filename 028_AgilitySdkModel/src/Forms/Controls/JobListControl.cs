/*
 * Holds the settings of a job-list form control as a WCF data contract and converts them to and
 * from the core model's JobListControl. Each public property wraps a field and raises
 * PropertyChanged when set. Most setters raise it only when the value changes. The constructors
 * fill in default values and nested objects. ConvertToCoreModel builds a new core object, and
 * ConvertFromCoreModel writes a core object back into this instance through the same setters.
 * Numeric filter and style settings are stored as short and cast to and from the core enumerations
 * during conversion. Nested objects are converted only when they are non-null.
 */
namespace Agility.Sdk.Model.Forms.Controls
{
	using System;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using DalsaTix.Core.Model;	
	using Agility.Sdk.Model.Forms.Events;
	using Agility.Common.Validation;
	using Agility.Sdk.Model.Server;
	using Agility.Sdk.Model.Processes;
	using Agility.Sdk.Model.Resources;
	using Agility.Sdk.Model.Queries;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using Agility.Sdk.Model.Activities;
	using Agility.Sdk.Model.Categories;
	using CoreModel = DalsaTix.Core.Model;
	
	/// <summary>
	/// Serializable job-list control whose members are written in ascending Order value. Members
	/// that share an Order value are placed alphabetically, so the pairs at 38, 39 and 44 come out
	/// as JobPropertiesPageUrl before Title, ShowQueryEditor before ShowViewSelector, and
	/// JobPropertiesFormUrl before ShowJobSearch. Renaming one of these members can therefore
	/// change its position on the wire.
	/// </summary>
	[DataContract(Name="JobListControl", Namespace="http://www.galtarix.com/agility/services/sdk")]
	public class JobListControl : FormControl, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
	{
		string foreColor;
		
		string backColor;
		
		string borderColor;
		
		short borderWidth;
		
		FontInfo font;
		
		/// <summary>
		/// Stored as a short so it serializes as a plain number; ConvertToCoreModel casts it to the
		/// core BorderStyle enumeration, and ConvertFromCoreModel casts it back.
		/// </summary>
		short borderStyle;
		
		/// <summary>
		/// Starts as "All" in both constructors and is serialized under the name "Priority", not
		/// "JobPriority".
		/// </summary>
		string jobPriority;

		ProcessIdentity process;
		
		/// <summary>
		/// Cast to the core SLA enumeration during conversion, so any short value passes through
		/// unchecked, even one with no named member.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709",
			Justification = "The name should be required")]
		short jobSLA;
		
		MappedItem caseReference;
		
		MappedItem jobId;
		
		MappedItem jobState;
		
		MappedItem sessionId;
		
		JobListInfo jobListInfo;

		WorkQueueMetadataInfo metadata;
		
		bool visible;

		/// <summary>
		/// Defaults to 100 in both constructors and is copied unchanged to and from the core model.
		/// </summary>
		int retrievalLimit;		

		ScoreFilterInfo score;

		string jobType;
		
		MappedItem suspendReason;

		double processVersion;

		CategoryIdentity category;

		short status;

		ResourceIdentity jobOwner;

		ResourceIdentity createdBy;

		/// <summary>
		/// Along with completionDate and creationDate, this is cast to the core DueDateFilter
		/// enumeration during conversion. The explicit ranges are held separately in the nullable
		/// DateTime fields and the string expression properties.
		/// </summary>
		short dueDate;

		short completionDate;

		short creationDate;

		/// <summary>
		/// Null is a valid state for each of the six range bounds; it is copied to and from the
		/// core model as is, with no default applied.
		/// </summary>
		System.Nullable<System.DateTime> startTimeFrom;

		System.Nullable<System.DateTime> startTimeTo;

		System.Nullable<System.DateTime> finishTimeFrom;

		System.Nullable<System.DateTime> finishTimeTo;

		System.Nullable<System.DateTime> dueDateFrom;

		System.Nullable<System.DateTime> dueDateTo;

		bool searchSubCategories;

		bool showSearch;

		bool showHeaderActionButton;

		
		bool multiSelect;
		
		string title;

		bool showViewSelector;


		/// <summary>
		/// The page URL is kept as a plain string, while jobPropertiesFormUrl holds a MappedForm.
		/// Both are converted independently, and either one may be set without the other.
		/// </summary>
		string jobPropertiesPageUrl;

		MappedForm jobPropertiesFormUrl;

		
		bool showQueryEditor;
		
		/// <summary>
		/// Cast to the core QueryAccessType enumeration when converting, and back to short when
		/// reading.
		/// </summary>
		short queryType;
		
		QueryIdentity initializeQuery;
		
		/// <summary>
		/// Created empty in both constructors. ConvertToCoreModel copies its items into a fresh
		/// core collection, and ConvertFromCoreModel calls into it in place, so it must be non-null
		/// when reading from the core model.
		/// </summary>
		JobListActionItemCollection actions;

		bool returnQueryTotal;

		bool showJobSearch;

		bool showResourcePictures;
		
		/// <summary>
		/// Creates every nested object used without a null check by ConvertFromCoreModel: Font,
		/// CaseReference, JobId, JobState, SessionId, SuspendReason and Actions. It also sets
		/// JobPropertiesFormUrl and turns ShowQueryListExpanded on. These defaults apply only to
		/// instances built in code, because DataContractSerializer does not run constructors, so a
		/// deserialized instance holds only what its payload carries.
		/// </summary>
		public JobListControl ():base()
		{
			// Each assignment goes through the property setter, so PropertyChanged is raised for
			// every default that differs from the field's initial value.
			this.Font = new FontInfo();
			this.JobPriority = "All";
			this.CaseReference = new MappedItem();
			this.JobId = new MappedItem();
			this.JobState = new MappedItem();
			this.SessionId = new MappedItem();
			this.Metadata = new WorkQueueMetadataInfo();
			this.RetrievalLimit = 100;
			this.JobListInfo =  new JobListInfo();
			this.Score = new ScoreFilterInfo();
			this.ShowQueryEditor = true;
			this.Actions = new JobListActionItemCollection();
			this.ShowJobSearch = true;
			this.JobPropertiesFormUrl = new MappedForm();
			this.SuspendReason = new MappedItem();
			// Only this constructor sets ShowQueryListExpanded; the FormIdentity constructor
			// leaves it false.
			this.ShowQueryListExpanded = true;			
		}

		/// <summary>
		/// Passes the identity and the fixed value 39 to the FormControl base. It sets the same
		/// defaults as the parameterless constructor, except for JobPropertiesFormUrl and
		/// ShowQueryListExpanded.
		/// </summary>
		public JobListControl (FormIdentity formIdentity):base(formIdentity, 39)
		{
			this.Font = new FontInfo();
			this.JobPriority = "All";
			this.CaseReference = new MappedItem();
			this.JobId = new MappedItem();
			this.JobState = new MappedItem();
			this.SessionId = new MappedItem();
			this.Metadata = new WorkQueueMetadataInfo();
			this.RetrievalLimit = 100;
			this.JobListInfo =  new JobListInfo();
			this.Score = new ScoreFilterInfo();
			this.ShowQueryEditor = true;
			this.Actions = new JobListActionItemCollection();
			this.ShowJobSearch = true;
			// JobPropertiesFormUrl is not created here, so with this constructor it stays null
			// unless set. ConvertFromCoreModel creates it when the core value is set.
			this.SuspendReason = new MappedItem();
		}		
		
		
		/// <summary>
		/// Like most setters here, this one compares against the stored value and raises
		/// PropertyChanged only on a change, so setting the same string twice notifies once.
		/// </summary>
		[DataMember(Name="ForeColor", Order = 1, IsRequired = false)]
		public string ForeColor
		{ 
			get
			{
				return this.foreColor;
			}  
			set 
			{
				if (this.foreColor != value)
				{
					this.foreColor = 	value;
					OnPropertyChanged("ForeColor");
				}
			}
		}
				
		[DataMember(Name="BackColor", Order = 2, IsRequired = false)]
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
					this.backColor = 	value;
					OnPropertyChanged("BackColor");
				}
			}
		}
				
		[DataMember(Name="BorderColor", Order = 3, IsRequired = false)]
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
					this.borderColor = 	value;
					OnPropertyChanged("BorderColor");
				}
			}
		}
				
		[DataMember(Name="BorderWidth", Order = 4, IsRequired = false)]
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
					this.borderWidth = 	value;
					OnPropertyChanged("BorderWidth");
				}
			}
		}
				
		[DataMember(Name="Font", Order = 5, IsRequired = false)]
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
					this.font = 	value;
					OnPropertyChanged("Font");
				}
			}
		}
				
		/// <summary>
		/// Cast to and from the core enumeration during conversion. For example, a value of 3
		/// becomes (BorderStyle)3 in the core object and reads back as 3, whether or not the
		/// enumeration names that value.
		/// </summary>
		[DataMember(Name="BorderStyle", Order = 6, IsRequired = false)]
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
					this.borderStyle = 	value;
					OnPropertyChanged("BorderStyle");
				}
			}
		}
		
		/// <summary>
		/// The wire name "Priority" differs from the property name; clients that read the
		/// serialized form must use "Priority".
		/// </summary>
		[DataMember(Name="Priority", Order = 7, IsRequired = false)]
		public string JobPriority
		{ 
			get
			{
				return this.jobPriority;
			}  
			set 
			{
				if (this.jobPriority != value)
				{
					this.jobPriority = 	value;
					OnPropertyChanged("JobPriority");
				}
			}
		}
				
		[DataMember(Name="Process", Order = 8, IsRequired = false)]
		public ProcessIdentity Process
		{ 
			get
			{
				return this.process;
			}  
			set 
			{
				if (this.process != value)
				{
					this.process = 	value;
					OnPropertyChanged("Process");
				}
			}
		}
				
		[DataMember(Name="JobSLA", Order = 9, IsRequired = false)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709",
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
					this.jobSLA = 	value;
					OnPropertyChanged("JobSLA");
				}
			}
		}
				
		[DataMember(Name="CaseReference", Order = 10, IsRequired = false)]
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
					this.caseReference = 	value;
					OnPropertyChanged("CaseReference");
				}
			}
		}
				
		[DataMember(Name="JobId", Order = 11, IsRequired = false)]
		public MappedItem JobId
		{ 
			get
			{
				return this.jobId;
			}  
			set 
			{
				if (this.jobId != value)
				{
					this.jobId = 	value;
					OnPropertyChanged("JobId");
				}
			}
		}
				
		/// <summary>
		/// CreationDate, CompletionDate and DueDate are short codes for the core DueDateFilter
		/// enumeration, not dates; actual date bounds live in the nullable range properties below.
		/// </summary>
		[DataMember(Name="CreationDate", Order = 12, IsRequired = false)]
		public short CreationDate
		{ 
			get
			{
				return this.creationDate;
			}  
			set 
			{
				if (this.creationDate != value)
				{
					this.creationDate = 	value;
					OnPropertyChanged("CreationDate");
				}
			}
		}
				
		[DataMember(Name="CompletionDate", Order = 13, IsRequired = false)]
		public short CompletionDate
		{ 
			get
			{
				return this.completionDate;
			}  
			set 
			{
				if (this.completionDate != value)
				{
					this.completionDate = 	value;
					OnPropertyChanged("CompletionDate");
				}
			}
		}
				
		[DataMember(Name="DueDate", Order = 14, IsRequired = false)]
		public short DueDate
		{ 
			get
			{
				return this.dueDate;
			}  
			set 
			{
				if (this.dueDate != value)
				{
					this.dueDate = 	value;
					OnPropertyChanged("DueDate");
				}
			}
		}
				
		/// <summary>
		/// Unlike the guarded setters, the six nullable range setters assign and notify every time,
		/// so ConvertFromCoreModel raises PropertyChanged for each of them even when the value is
		/// unchanged.
		/// </summary>
		[DataMember(Name="StartTimeFrom", Order = 15, IsRequired = false)]
		public System.Nullable<System.DateTime> StartTimeFrom
		{ 
			get
			{
				return this.startTimeFrom;
			}  
			set 
			{
				this.startTimeFrom = 	value;
				OnPropertyChanged("StartTimeFrom");
			}
		}
				
		[DataMember(Name="StartTimeTo", Order = 16, IsRequired = false)]
		public System.Nullable<System.DateTime> StartTimeTo
		{ 
			get
			{
				return this.startTimeTo;
			}  
			set 
			{
				this.startTimeTo = 	value;
				OnPropertyChanged("StartTimeTo");
			}
		}
				
		[DataMember(Name="FinishTimeFrom", Order = 17, IsRequired = false)]
		public System.Nullable<System.DateTime> FinishTimeFrom
		{ 
			get
			{
				return this.finishTimeFrom;
			}  
			set 
			{
				this.finishTimeFrom = 	value;
				OnPropertyChanged("FinishTimeFrom");
			}
		}
				
		[DataMember(Name="FinishTimeTo", Order = 18, IsRequired = false)]
		public System.Nullable<System.DateTime> FinishTimeTo
		{ 
			get
			{
				return this.finishTimeTo;
			}  
			set 
			{
				this.finishTimeTo = 	value;
				OnPropertyChanged("FinishTimeTo");
			}
		}
				
		[DataMember(Name="DueDateFrom", Order = 19, IsRequired = false)]
		public System.Nullable<System.DateTime> DueDateFrom
		{ 
			get
			{
				return this.dueDateFrom;
			}  
			set 
			{
				this.dueDateFrom = 	value;
				OnPropertyChanged("DueDateFrom");
			}
		}
				
		[DataMember(Name="DueDateTo", Order = 20, IsRequired = false)]
		public System.Nullable<System.DateTime> DueDateTo
		{ 
			get
			{
				return this.dueDateTo;
			}  
			set 
			{
				this.dueDateTo = 	value;
				OnPropertyChanged("DueDateTo");
			}
		}
				
		[DataMember(Name="CreatedBy", Order = 21, IsRequired = false)]
		public ResourceIdentity CreatedBy
		{ 
			get
			{
				return this.createdBy;
			}  
			set 
			{
				if (this.createdBy != value)
				{
					this.createdBy = 	value;
					OnPropertyChanged("CreatedBy");
				}
			}
		}
				
		[DataMember(Name="JobOwner", Order = 22, IsRequired = false)]
		public ResourceIdentity JobOwner
		{ 
			get
			{
				return this.jobOwner;
			}  
			set 
			{
				if (this.jobOwner != value)
				{
					this.jobOwner = 	value;
					OnPropertyChanged("JobOwner");
				}
			}
		}
				
		[DataMember(Name="Status", Order = 23, IsRequired = false)]
		public short Status
		{ 
			get
			{
				return this.status;
			}  
			set 
			{
				if (this.status != value)
				{
					this.status = 	value;
					OnPropertyChanged("Status");
				}
			}
		}
				
		/// <summary>
		/// Replaced with a new CategoryIdentity whenever the core object carries a category. A null
		/// core category leaves the current value in place.
		/// </summary>
		[DataMember(Name="Category", Order = 24, IsRequired = false)]
		public CategoryIdentity Category
		{ 
			get
			{
				return this.category;
			}  
			set 
			{
				if (this.category != value)
				{
					this.category = 	value;
					OnPropertyChanged("Category");
				}
			}
		}
				
		[DataMember(Name="ProcessVersion", Order = 25, IsRequired = false)]
		public double ProcessVersion
		{ 
			get
			{
				return this.processVersion;
			}  
			set 
			{
				if (this.processVersion != value)
				{
					this.processVersion = 	value;
					OnPropertyChanged("ProcessVersion");
				}
			}
		}
				
		[DataMember(Name="JobType", Order = 26, IsRequired = false)]
		public string JobType
		{ 
			get
			{
				return this.jobType;
			}  
			set 
			{
				if (this.jobType != value)
				{
					this.jobType = 	value;
					OnPropertyChanged("JobType");
				}
			}
		}
				
		[DataMember(Name="Score", Order = 27, IsRequired = false)]
		public ScoreFilterInfo Score
		{ 
			get
			{
				return this.score;
			}  
			set 
			{
				if (this.score != value)
				{
					this.score = 	value;
					OnPropertyChanged("Score");
				}
			}
		}
				
		[DataMember(Name="JobState", Order = 28, IsRequired = false)]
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
					this.jobState = 	value;
					OnPropertyChanged("JobState");
				}
			}
		}
				
		[DataMember(Name="Metadata", Order = 29, IsRequired = false)]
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
					this.metadata = 	value;
					OnPropertyChanged("Metadata");
				}
			}
		}
				
		[DataMember(Name="SessionId", Order = 30, IsRequired = false)]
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
					this.sessionId = 	value;
					OnPropertyChanged("SessionId");
				}
			}
		}
				
		[DataMember(Name="JobListInfo", Order = 31, IsRequired = false)]
		public JobListInfo JobListInfo
		{ 
			get
			{
				return this.jobListInfo;
			}  
			set 
			{
				if (this.jobListInfo != value)
				{
					this.jobListInfo = 	value;
					OnPropertyChanged("JobListInfo");
				}
			}
		}
				
		[DataMember(Name="Visible", Order = 32, IsRequired = false)]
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
					this.visible = 	value;
					OnPropertyChanged("Visible");
				}
			}
		}
				
		/// <summary>
		/// The same 100 default as in the constructors; no lower or upper bound is enforced here,
		/// so zero or negative values are stored and passed to the core model as given.
		/// </summary>
		[DataMember(Name="RetrievalLimit", Order = 33, IsRequired = false)]
		public int RetrievalLimit
		{ 
			get
			{
				return this.retrievalLimit;
			}  
			set 
			{
				if (this.retrievalLimit != value)
				{
					this.retrievalLimit = 	value;
					OnPropertyChanged("RetrievalLimit");
				}
			}
		}
				
		[DataMember(Name="SearchSubCategories", Order = 34, IsRequired = false)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "SubCategories",
			Justification = "Casing is fine")]
		public bool SearchSubCategories
		{ 
			get
			{
				return this.searchSubCategories;
			}  
			set 
			{
				if (this.searchSubCategories != value)
				{
					this.searchSubCategories = 	value;
					OnPropertyChanged("SearchSubCategories");
				}
			}
		}
				
		[DataMember(Name="ShowSearch", Order = 35, IsRequired = false)]
		public bool ShowSearch
		{ 
			get
			{
				return this.showSearch;
			}  
			set 
			{
				if (this.showSearch != value)
				{
					this.showSearch = 	value;
					OnPropertyChanged("ShowSearch");
				}
			}
		}
				
		[DataMember(Name="ShowHeaderActionButton", Order = 36, IsRequired = false)]
		public bool ShowHeaderActionButton
		{ 
			get
			{
				return this.showHeaderActionButton;
			}  
			set 
			{
				if (this.showHeaderActionButton != value)
				{
					this.showHeaderActionButton = 	value;
					OnPropertyChanged("ShowHeaderActionButton");
				}
			}
		}
				
		[DataMember(Name="MultiSelect", Order = 37, IsRequired = false)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi",
			Justification = "Spelling Is OK")]
		public bool MultiSelect
		{ 
			get
			{
				return this.multiSelect;
			}  
			set 
			{
				if (this.multiSelect != value)
				{
					this.multiSelect = 	value;
					OnPropertyChanged("MultiSelect");
				}
			}
		}
				
		[DataMember(Name="Title", Order = 38, IsRequired = false)]
		public string Title
		{ 
			get
			{
				return this.title;
			}  
			set 
			{
				if (this.title != value)
				{
					this.title = 	value;
					OnPropertyChanged("Title");
				}
			}
		}

		[DataMember(Name="ShowViewSelector", Order = 39, IsRequired = false)]
		public bool ShowViewSelector
		{
			get
			{
				return this.showViewSelector;
			}
			set
			{
				if (this.showViewSelector != value)
				{
					this.showViewSelector = value;
					OnPropertyChanged("ShowViewSelector");
				}
			}
		}

		/// <summary>
		/// Shares Order 38 with Title and is serialized first of the two because of the
		/// alphabetical tie-break.
		/// </summary>
		[DataMember(Name="JobPropertiesPageUrl", Order = 38, IsRequired = false)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", 
			Justification = "Type is ok")]
		public string JobPropertiesPageUrl
		{ 
			get 
			{ 
				return this.jobPropertiesPageUrl; 
			}  
			set 
			{
				if (this.jobPropertiesPageUrl != value)
				{
					this.jobPropertiesPageUrl = 	value;
					OnPropertyChanged("JobPropertiesPageUrl");
				}
			}
		}
				
		/// <summary>
		/// Defaults to true in both constructors. It shares Order 39 with ShowViewSelector and is
		/// serialized before it.
		/// </summary>
		[DataMember(Name="ShowQueryEditor", Order = 39, IsRequired = false)]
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
					this.showQueryEditor = 	value;
					OnPropertyChanged("ShowQueryEditor");
				}
			}
		}
				
		[DataMember(Name="QueryType", Order = 40, IsRequired = false)]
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
					this.queryType = 	value;
					OnPropertyChanged("QueryType");
				}
			}
		}
				
		[DataMember(Name="InitializeQuery", Order = 41, IsRequired = false)]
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
					this.initializeQuery = 	value;
					OnPropertyChanged("InitializeQuery");
				}
			}
		}
				
		/// <summary>
		/// The setter has no equality check and always raises PropertyChanged, even when the same
		/// collection is assigned again.
		/// </summary>
		[DataMember(Name="Actions", Order = 42, IsRequired = false)]
		public JobListActionItemCollection Actions
		{ 
			get
			{
				return this.actions;
			}  
			set 
			{
				this.actions = 	value;
				OnPropertyChanged("Actions");
			}
		}

		[DataMember(Name="ReturnQueryTotal", Order = 43, IsRequired = false)]
		public bool ReturnQueryTotal
		{
			get
			{
				return this.returnQueryTotal;
			}
			set
			{
				if (this.returnQueryTotal != value)
				{
					this.returnQueryTotal = value;
					OnPropertyChanged("ReturnQueryTotal");
				}
			}
		}

		/// <summary>
		/// Shares Order 44 with ShowJobSearch and is written first. ConvertToCoreModel converts it
		/// only when non-null, so a null value leaves the core object's own default.
		/// </summary>
		[DataMember(Name="JobPropertiesFormUrl", Order = 44, IsRequired = false)]
		public MappedForm JobPropertiesFormUrl
		{ 
			get 
			{ 
				return this.jobPropertiesFormUrl; 
			}  
			set 
			{
				if (this.jobPropertiesFormUrl != value)
				{
					this.jobPropertiesFormUrl = 	value;
					OnPropertyChanged("JobPropertiesFormUrl");
				}
			}
		}

		/// <summary>
		/// Defaults to true in both constructors, and is serialized after JobPropertiesFormUrl
		/// within the shared Order 44.
		/// </summary>
		[DataMember(Name="ShowJobSearch", Order = 44, IsRequired = false)]
		public bool ShowJobSearch
		{
			get
			{
				return this.showJobSearch;
			}
			set
			{
				if (this.showJobSearch != value)
				{
					this.showJobSearch = value;
					OnPropertyChanged("ShowJobSearch");
				}
			}
		}

		/// <summary>
		/// Created in both constructors and updated in place by ConvertFromCoreModel rather than
		/// replaced.
		/// </summary>
		[DataMember(Name="SuspendReason", Order = 45, IsRequired = false)]
		public MappedItem SuspendReason
		{ 
			get
			{
				return this.suspendReason;
			}  
			set 
			{
				if (this.suspendReason != value)
				{
					this.suspendReason = 	value;
					OnPropertyChanged("SuspendReason");
				}
			}
		}
		
		[DataMember(Name="ShowResourcePictures", Order = 46, IsRequired = false)]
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
					OnPropertyChanged("ShowResourcePictures");
				}
			}
		}

		/// <summary>
		/// The expression strings and the three settings after them are auto-properties, so
		/// assigning them never raises PropertyChanged. They are copied to and from the core model
		/// unchanged.
		/// </summary>
		[DataMember(Name="StartTimeFromExpression", Order = 47, IsRequired = false)]
		public string StartTimeFromExpression { get; set; }

		[DataMember(Name="StartTimeToExpression", Order = 48, IsRequired = false)]
		public string StartTimeToExpression { get; set; }

		[DataMember(Name="FinishTimeFromExpression", Order = 49, IsRequired = false)]
		public string FinishTimeFromExpression { get; set; }

		[DataMember(Name="FinishTimeToExpression", Order = 50, IsRequired = false)]
		public string FinishTimeToExpression { get; set; }

		[DataMember(Name="DueDateFromExpression", Order = 51, IsRequired = false)]
		public string DueDateFromExpression { get; set; }

		[DataMember(Name="DueDateToExpression", Order = 52, IsRequired = false)]
		public string DueDateToExpression { get; set; }

		/// <summary>
		/// The auto-property starts false; only the parameterless constructor switches it to true.
		/// </summary>
		[DataMember(Name = "ShowQueryListExpanded", Order = 53, IsRequired = false)]
		public bool ShowQueryListExpanded { get; set; }

		/// <summary>
		/// Cast to the core QueryDisplayType enumeration in ConvertToCoreModel and back to short in
		/// ConvertFromCoreModel.
		/// </summary>
		[DataMember(Name = "QueryDisplayType", Order = 54, IsRequired = false)]
		public short QueryDisplayType { get; set; }

		[DataMember(Name = "ShowActionsAsIconList", Order = 55, IsRequired = false)]
		public bool ShowActionsAsIconList { get; set; }

		#region Core Model Conversion

		/// <summary>
		/// Keeps the events created by the base and then appends one FormEvent with EventType 9 and
		/// an empty action list, so the control always has at least that event after this call.
		/// </summary>
		public override void CreateEvents()
		{
            // The base call comes first so its events precede the job-list event in
            // FormControlEvents.
            base.CreateEvents();
			FormEvent jobListControlEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = 9
			};
			this.FormControlEvents.Add(jobListControlEvent);
		}

		/// <summary>
		/// Builds a new core JobListControl from the current state; this instance is not changed.
		/// FormIdentity and Font are used without a null check and must be set before calling.
		/// </summary>
		public override CoreModel.Forms.Controls.FormControl ConvertToCoreModel()
		{
			CoreModel.Forms.Controls.JobListControl coreModelObj = new CoreModel.Forms.Controls.JobListControl(this.FormIdentity.ConvertToCoreModel());
			// The base overload copies the shared FormControl settings into the core object and
			// returns it as the base type, so the cast restores the concrete type for the
			// assignments below.
			coreModelObj = (CoreModel.Forms.Controls.JobListControl)this.ConvertToCoreModel(coreModelObj);
			// Always set to false here, whatever the core object's constructor chose; there is no
			// matching property on this class.
			coreModelObj.AutomaticallyPopulate = false;
			coreModelObj.BackColor = this.BackColor;
			coreModelObj.BorderColor = this.BorderColor;
			coreModelObj.BorderWidth = this.BorderWidth;
			coreModelObj.ForeColor = this.ForeColor;
			coreModelObj.Font = this.Font.ConvertToCoreModel();
			// Each short-to-enum cast below copies the number as is. For example, Status 2 becomes
			// (JobCriteriaStatus)2.
			coreModelObj.BorderStyle = (DalsaTix.Core.Model.Enumerations.BorderStyle)this.BorderStyle;
			coreModelObj.JobPriority = this.JobPriority;
			// Each nested object is converted only when non-null. When it is null, the core object
			// keeps whatever its own constructor gave that member.
			if (this.Process != null)
				coreModelObj.Process = this.Process.ConvertToCoreModel();
			coreModelObj.JobSLA = (CoreModel.Enumerations.SLA)this.JobSLA;
			if (this.CaseReference != null)
				coreModelObj.CaseReference = this.CaseReference.ConvertToCoreModel();
			if (this.JobId != null)
				coreModelObj.JobId = this.JobId.ConvertToCoreModel();
			if (this.JobState != null)
				coreModelObj.JobState = this.JobState.ConvertToCoreModel();
			if (this.Score != null)
				coreModelObj.Score = this.Score.ConvertToCoreModel();
			coreModelObj.JobType = this.JobType;
			coreModelObj.ProcessVersion = this.ProcessVersion;
			if (this.Category != null)
				coreModelObj.Category = this.Category.ConvertToCoreModel();
			coreModelObj.Status = (CoreModel.Enumerations.JobCriteriaStatus)this.Status;
			if (this.JobOwner != null)
				coreModelObj.JobOwner = this.JobOwner.ConvertToCoreModel();
			if (this.CreatedBy != null)
				coreModelObj.CreatedBy = this.CreatedBy.ConvertToCoreModel();
			coreModelObj.DueDate = (CoreModel.Enumerations.DueDateFilter)this.DueDate;
			coreModelObj.CompletionDate = (CoreModel.Enumerations.DueDateFilter)this.CompletionDate;
			coreModelObj.CreationDate = (CoreModel.Enumerations.DueDateFilter)this.CreationDate;
			if (this.Metadata != null)
				coreModelObj.Metadata = this.Metadata.ConvertToCoreModel();
			if (this.SessionId != null)
				coreModelObj.SessionId = this.SessionId.ConvertToCoreModel();
			if (this.JobListInfo != null)
				coreModelObj.JobListInfo = this.JobListInfo.ConvertToCoreModel();
			// Nullable bounds are assigned directly, so a null bound stays null in the core
			// object.
			coreModelObj.StartTimeFrom = this.StartTimeFrom;
			coreModelObj.StartTimeTo = this.StartTimeTo;
			coreModelObj.FinishTimeFrom = this.FinishTimeFrom;
			coreModelObj.FinishTimeTo = this.FinishTimeTo;
			coreModelObj.DueDateFrom = this.DueDateFrom;
			coreModelObj.DueDateTo = this.DueDateTo;
			coreModelObj.Visible = this.Visible;
			// SecurityToken has no setter in this class; its value comes from the base
			// FormControl.
			coreModelObj.SecurityToken = this.SecurityToken;
			coreModelObj.RetrievalLimit = this.RetrievalLimit;
			coreModelObj.SearchSubCategories = this.SearchSubCategories;
			coreModelObj.ShowSearch = this.ShowSearch;
			coreModelObj.ShowHeaderActionButton = this.ShowHeaderActionButton;
			coreModelObj.MultiSelect = this.MultiSelect;
			coreModelObj.Title = this.Title;
			coreModelObj.ShowViewSelector = this.ShowViewSelector;
			coreModelObj.JobPropertiesPageUrl = this.JobPropertiesPageUrl;
			// Tests the backing field, which the property returns unchanged, so the check is the
			// same as testing JobPropertiesFormUrl.
			if (this.jobPropertiesFormUrl != null)
				coreModelObj.JobPropertiesFormUrl = this.JobPropertiesFormUrl.ConvertToCoreModel();
			coreModelObj.ShowQueryEditor = this.ShowQueryEditor;
			coreModelObj.QueryType = (CoreModel.Enumerations.QueryAccessType)this.QueryType;
			if (this.InitializeQuery != null)
				coreModelObj.InitializeQuery = this.InitializeQuery.ConvertToCoreModel();
			// When Actions is null, the core object's Actions is not assigned and keeps the core
			// constructor's value.
			if (this.Actions != null)
			{
				// The SDK collection converts to a general core BaseCollection, so its items are
				// copied one by one into a new core JobListActionItemCollection, keeping their
				// order.
				CoreModel.BaseCollection<CoreModel.Forms.Controls.JobListActionItem> coreActions = this.Actions.ConvertToCoreModel();
				coreModelObj.Actions = new CoreModel.Forms.Controls.JobListActionItemCollection();
				foreach (var action in coreActions)
				{
					coreModelObj.Actions.Add(action);
				}
			}
			coreModelObj.ReturnQueryTotal = this.ReturnQueryTotal;
			coreModelObj.ShowJobSearch = this.ShowJobSearch;
			if (this.SuspendReason != null)
				coreModelObj.SuspendReason = this.SuspendReason.ConvertToCoreModel();
			coreModelObj.ShowResourcePictures = this.ShowResourcePictures;
			coreModelObj.StartTimeFromExpression = this.StartTimeFromExpression;
			coreModelObj.StartTimeToExpression = this.StartTimeToExpression;
			coreModelObj.FinishTimeFromExpression = this.FinishTimeFromExpression;
			coreModelObj.FinishTimeToExpression = this.FinishTimeToExpression;
			coreModelObj.DueDateFromExpression = this.DueDateFromExpression;
			coreModelObj.DueDateToExpression = this.DueDateToExpression;
			coreModelObj.ShowQueryListExpanded = this.ShowQueryListExpanded;
			coreModelObj.QueryDisplayType = (DalsaTix.Core.Model.Enumerations.QueryDisplayType)this.QueryDisplayType;
			coreModelObj.ShowActionsAsIconList = this.ShowActionsAsIconList;
			return coreModelObj;
		}

		/// <summary>
		/// Overwrites this instance from a core control. The argument must be non-null and must
		/// actually be a core JobListControl; otherwise the "as" cast yields null and the first
		/// member access below fails after the base conversion has already run.
		/// </summary>
		public override void ConvertFromCoreModel(CoreModel.Forms.Controls.FormControl coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			CoreModel.Forms.Controls.JobListControl coreModelObj = coreModelObject as CoreModel.Forms.Controls.JobListControl;
			// The base FormControl settings are converted before the job-list settings, and they
			// are applied even if the cast above produced null.
			base.ConvertFromCoreModel(coreModelObject);
			this.BackColor = coreModelObj.BackColor;
			this.BorderColor = coreModelObj.BorderColor;
			this.BorderWidth = coreModelObj.BorderWidth;
			this.ForeColor = coreModelObj.ForeColor;
			// Font is updated in place, so it must already be non-null, which the constructors
			// ensure for instances built in code.
			this.Font.ConvertFromCoreModel(coreModelObj.Font);
			this.BorderStyle = (short)coreModelObj.BorderStyle;
			this.JobPriority = coreModelObj.JobPriority;
			// Process, Score, Category, JobOwner, CreatedBy, Metadata, JobListInfo and
			// InitializeQuery are replaced by new objects when the core value is set. When the
			// core value is null, the current value is kept, not cleared; for example, a Process
			// set earlier survives a core object with no Process.
			if (coreModelObj.Process != null)
			{
				this.Process = new ProcessIdentity();
				this.Process.ConvertFromCoreModel(coreModelObj.Process);
			}
			this.JobSLA = (short)coreModelObj.JobSLA;
			// CaseReference, JobId, JobState, SessionId and SuspendReason are updated in place
			// instead of being replaced, so they must be non-null here whenever the core value is
			// set.
			if (coreModelObj.CaseReference != null)
				this.CaseReference.ConvertFromCoreModel(coreModelObj.CaseReference);
			if (coreModelObj.JobId != null)
				this.JobId.ConvertFromCoreModel(coreModelObj.JobId);
			if (coreModelObj.JobState != null)
				this.JobState.ConvertFromCoreModel(coreModelObj.JobState);
			if (coreModelObj.Score != null)
			{
				this.Score = new ScoreFilterInfo();
				this.Score.ConvertFromCoreModel(coreModelObj.Score);
			}
			this.JobType = coreModelObj.JobType;
			this.ProcessVersion = coreModelObj.ProcessVersion;
			if (coreModelObj.Category != null)
			{
				this.Category = new CategoryIdentity();
				this.Category.ConvertFromCoreModel(coreModelObj.Category);
			}
			this.Status = (short)coreModelObj.Status;
			if (coreModelObj.JobOwner != null)
			{
				this.JobOwner = new ResourceIdentity();
				this.JobOwner.ConvertFromCoreModel(coreModelObj.JobOwner);
			}
			if (coreModelObj.CreatedBy != null)
			{
				this.CreatedBy = new ResourceIdentity();
				this.CreatedBy.ConvertFromCoreModel(coreModelObj.CreatedBy);
			}
			this.DueDate = (short)coreModelObj.DueDate;
			this.CompletionDate = (short)coreModelObj.CompletionDate;
			this.CreationDate = (short)coreModelObj.CreationDate;
			if (coreModelObj.Metadata != null)
			{
				this.Metadata = new WorkQueueMetadataInfo();
				this.Metadata.ConvertFromCoreModel(coreModelObj.Metadata);
			}
			if (coreModelObj.SessionId != null)
				this.SessionId.ConvertFromCoreModel(coreModelObj.SessionId);
			if (coreModelObj.JobListInfo != null)
			{
				this.JobListInfo = new JobListInfo();
				this.JobListInfo.ConvertFromCoreModel(coreModelObj.JobListInfo);
			}
			// Because these setters always notify, each of the six bounds raises PropertyChanged
			// here even when its value does not change.
			this.StartTimeFrom = coreModelObj.StartTimeFrom;
			this.StartTimeTo = coreModelObj.StartTimeTo;
			this.FinishTimeFrom = coreModelObj.FinishTimeFrom;
			this.FinishTimeTo = coreModelObj.FinishTimeTo;
			this.DueDateFrom = coreModelObj.DueDateFrom;
			this.DueDateTo = coreModelObj.DueDateTo;
			this.RetrievalLimit = coreModelObj.RetrievalLimit;
			this.Visible = coreModelObj.Visible;
			this.SearchSubCategories = coreModelObj.SearchSubCategories;
			this.ShowSearch = coreModelObj.ShowSearch;
			this.ShowHeaderActionButton = coreModelObj.ShowHeaderActionButton;
			this.MultiSelect = coreModelObj.MultiSelect;
			this.Title = coreModelObj.Title;
			this.ShowViewSelector = coreModelObj.ShowViewSelector;
			this.JobPropertiesPageUrl = coreModelObj.JobPropertiesPageUrl;
			// A null core value leaves JobPropertiesFormUrl as it was, which may be null for an
			// instance built with the FormIdentity constructor.
			if (coreModelObj.JobPropertiesFormUrl != null)
			{
				// Creates the MappedForm only when it is missing, so an existing instance is
				// reused and updated rather than replaced.
				if (this.JobPropertiesFormUrl == null)
					this.JobPropertiesFormUrl = new MappedForm();
				this.JobPropertiesFormUrl.ConvertFromCoreModel(coreModelObj.JobPropertiesFormUrl);
			}
			this.ShowQueryEditor = coreModelObj.ShowQueryEditor;
			this.QueryType = (short)coreModelObj.QueryType;
			if (coreModelObj.InitializeQuery != null)
			{
				this.InitializeQuery = new QueryIdentity();
				this.InitializeQuery.ConvertFromCoreModel(coreModelObj.InitializeQuery);
			}
			// Called without a null check on either side, so this.Actions must be non-null. The
			// collection's own ConvertFromCoreModel decides what a null or empty core list does.
			this.Actions.ConvertFromCoreModel(coreModelObj.Actions);
			this.ReturnQueryTotal = coreModelObj.ReturnQueryTotal;
			this.ShowJobSearch = coreModelObj.ShowJobSearch;
			if (coreModelObj.SuspendReason != null)
				this.SuspendReason.ConvertFromCoreModel(coreModelObj.SuspendReason);
			this.ShowResourcePictures = coreModelObj.ShowResourcePictures;
			this.StartTimeFromExpression = coreModelObj.StartTimeFromExpression;
			this.StartTimeToExpression = coreModelObj.StartTimeToExpression;
			this.FinishTimeFromExpression = coreModelObj.FinishTimeFromExpression;
			this.FinishTimeToExpression = coreModelObj.FinishTimeToExpression;
			this.DueDateFromExpression = coreModelObj.DueDateFromExpression;
			this.DueDateToExpression = coreModelObj.DueDateToExpression;
			this.ShowQueryListExpanded = coreModelObj.ShowQueryListExpanded;
			// The auto-properties assigned from here to the end of the method raise no
			// PropertyChanged, unlike most assignments above.
			this.QueryDisplayType = (short)coreModelObj.QueryDisplayType;
			this.ShowActionsAsIconList = coreModelObj.ShowActionsAsIconList;
}

#endregion


	}
}
