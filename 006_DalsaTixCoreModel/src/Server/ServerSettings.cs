namespace DalsaTix.Core.Model.Server
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;

	using DalsaTix.Core.Model.Authentication;
	using DalsaTix.Core.Model.Capture;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Processes;

	/// <summary>
	/// Encapsulates the server settings.
	/// </summary>
	[DataContract]
	public class ServerSettings
	{
		/// <summary>
		/// Initializes a new instance of the ServerSettings class.
		/// </summary>
		public ServerSettings()
		{
			// Defaults come only from Initialize. The same method also runs before
			// deserialization, so constructed and received instances start from the same values.
			this.Initialize();
		}

		/// <summary>
		/// Gets or sets the server id.
		/// </summary>
		[DataMember]
		public string ServerId { get; set; }

		/// <summary>
		/// Gets or sets the default language used in the application.
		/// </summary>
		[DataMember]
		public string DefaultLanguage { get; set; }

		/// <summary>
		/// Gets or sets the download interval.
		/// </summary>
		[DataMember]
		public short DownloadInterval { get; set; }
		
		/// <summary>
		/// Gets or sets the flag indicating whether to maintain an audit log of user actions against various entities in the system.
		/// </summary>
		[DataMember]
		public bool AuditLog { get; set; }
		
		/// <summary>
		/// Gets or sets the password encryption prog id.
		/// </summary>
		[DataMember]
		public string PasswordEncryptionProgId { get; set; }
		
		/// <summary>
		/// Gets or sets the system session id.
		/// </summary>
		[DataMember]
		public string SystemSessionId { get; set; }
		
		/// <summary>
		/// Gets or sets the Business Admin system session id.
		/// </summary>
		[DataMember]
		public string BamSystemSessionId { get; set; }

		/// <summary>
		/// Gets or sets the flag indicating whether a user running multiple sessions on different machines is allowed to log on to the Business Admin.
		/// </summary>
		[DataMember]
		public bool MultipleLogOn { get; set; }
		
		/// <summary>
		/// Gets or sets the job access flag.
		/// </summary>
		[DataMember]
		public bool JobAccess { get; set; }
		
		/// <summary>
		/// Gets or sets the resource skill usage.
		/// </summary>
		[DataMember]
		public SkillUsage ResourceSkillUsage { get; set; }
		
		/// <summary>
		/// Gets or sets the name of the machine.
		/// </summary>
		[DataMember]
		public string ServerMachineName {	get; set; }
		
		/// <summary>
		/// Gets or sets the database retry count.
		/// </summary>
		[DataMember]
		public short DatabaseRetryCount	{ get; set; }

		/// <summary>
		/// Gets or sets the azure cache retry count.
		/// </summary>
		[DataMember]
		public short AzureCacheRetryCount { get; set; }

		/// <summary>
		/// Gets or sets the azure storage retry count.
		/// </summary>
		[DataMember]
		public short AzureStorageRetryCount { get; set; }

		/// <summary>
		/// Gets or sets the size of the Job thread pool.
		/// </summary>
		[DataMember]
		public short JobThreadPoolSize { get; set; }

		/// <summary>
		/// Gets or sets the maximum number of Process Activation threads.
		/// </summary>
		[DataMember]
		public short ProcActsThresholdPoolSize { get; set; }

		/// <summary>
		/// Gets or sets the maximum number of Queue Push threads.
		/// </summary>
		[DataMember]
		public short PushActsThresholdPoolSize	{	get; set; }

		/// <summary>
		/// Gets or sets the forms deploy directory.
		/// </summary>
		[DataMember]
		public string FormsDeployDirectory { get; set; }
		
		/// <summary>
		/// Gets or sets the forms working directory.
		/// </summary>
		[DataMember]
		public string FormsWorkingDirectory { get; set; }
		
		/// <summary>
		/// Gets or sets a value indicating whether modification of directories is allowed.
		/// </summary>
		[DataMember]
		public bool AllowDirectoryModification { get; set; }
		
		/// <summary>
		/// Gets or sets the tenant directory path.
		/// </summary>
		[DataMember]
		public string TenantDirectoryPath { get; set; }
		
		/// <summary>
		/// Gets or sets a value indicating whether [archive finished jobs].
		/// </summary>
		/// <value>
		///   <c>true</c> if [archive finished jobs]; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool ArchiveFinishedJobs { get; set; }
		
		/// <summary>
		/// Gets or sets the apply data level access rights.
		/// </summary>
		/// <value>
		/// The apply data level access rights.
		/// </value>
		[DataMember]
		public short ApplyDataLevelAccessRights { get; set; }

		/// <summary>
		/// Gets or sets the subordinate data level access rights.
		/// </summary>
		/// <value>
		/// The subordinate data level access rights.
		/// </value>
		[DataMember]
		public short SubordinateDataLevelAccessRights { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [report audit log].
		/// </summary>
		/// <value>
		///   <c>true</c> if [report audit log]; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool ReportAuditLog { get; set; }

		/// <summary>
		/// Gets or sets the document upload limit.
		/// </summary>
		[DataMember]
		public int MaxUploadLimitInMB { get; set; }

        /// <summary>
        /// Gets or sets the name of the server on which thee setting is saved on.
        /// </summary>
        [DataMember]
		public string ServerName { get; set; }

        /// <summary>
        /// Gets or sets the user who last modified the settings.
        /// </summary>
        [DataMember]
		public string LastModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember]
		public DateTime LastModifiedDate { get; set; }

		/// <summary>
		/// Gets or sets the process user exceptions.
		/// </summary>
		[DataMember]
		public ProcessExceptionCollection BusinessProcessException { get; set; }

		/// <summary>
		/// Gets or sets the thread pool.
		/// </summary>
		[DataMember]
		public ThreadPoolCollection ThreadPool { get; set; }

		/// <summary>
		/// Gets or sets the script settings.
		/// </summary>
		/// <value>
		/// The script settings.
		/// </value>
		[DataMember]
		public ScriptingEngine ScriptSettings { get; set; }

		/// <summary>
		/// Gets or sets the PI settings.
		/// </summary>
		[DataMember]
		public PISettings PiSettings { get; set; }

		/// <summary>
		/// Gets or sets the timeframe settings.
		/// </summary>
		[DataMember]
		public TimeframeSettings TimeframeSettings { get; set; }

		/// <summary>
		/// Gets or sets the work allocation settings.
		/// </summary>
		/// <value>
		/// The work allocation settings.
		/// </value>
		[DataMember]
		public WorkAllocationSettings WorkAllocationSettings { get; set; }

		/// <summary>
		/// Gets or sets the cache settings.
		/// </summary>
		[DataMember]
		public CacheSettings CacheSettings { get; set; }

		/// <summary>
		/// Gets or sets the work queue settings.
		/// </summary>
		[DataMember]
		public WorkQueueSettings WQSettings { get; set; }

		/// <summary>
		/// Gets or sets the server entity.
		/// </summary>
		[DataMember]
		public ServerSettingsServerEntity ServerEntity { get; set; }

		/// <summary>
		/// Gets or sets the capture settings.
		/// </summary>
		[DataMember]
		public string CaptureSettings { get; set; }

		/// <summary>
		/// Gets or sets the monitor setting.
		/// </summary>
		/// <value>
		/// The monitor setting.
		/// </value>
		[DataMember]
		public MonitorSettings MonitorSetting { get; set; }

		/// <summary>
		/// Gets or sets the push status.
		/// </summary>
		[DataMember]
		public short PushStatus { get; set; }

		/// <summary>
		/// Gets or sets the required resource status.
		/// </summary>
		[DataMember]
		public short RequiredResourceStatus { get; set; }
		
		/// <summary>
		/// Gets or sets the due date interval in hours.
		/// </summary>
		[DataMember]
		public short DueDateIntervalInHours { get; set; }

		/// <summary>
		/// Gets or sets the maximum due date intervals.
		/// </summary>
		[DataMember]
		public short MaximumDueDateIntervalsInHours { get; set; }

		/// <summary>
		/// Gets or sets the max activity rows to retrieve.
		/// </summary>
		[DataMember]
		public short MaxActivityRowsToRetrieve { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether work should be restricted to the business calendar hours.
		/// </summary>
		[DataMember]
		public bool UseBusinessCalendar { get; set; }

		/// <summary>
		/// Gets or sets the required resources.
		/// </summary>
		/// <value>
		/// The required resources.
		/// </value>
		[DataMember]
		public bool RequiredResources { get; set; }

		/// <summary>
		/// Gets or sets the automatic allocation.
		/// </summary>
		/// <value>
		/// The automatic allocation.
		/// </value>
		[DataMember]
		public bool AutomaticAllocation { get; set; }

		/// <summary>
		/// Gets or sets the skill level.
		/// </summary>
		/// <value>
		/// The skill level.
		/// </value>
		[DataMember]
		public int SkillLevel { get; set; }

		/// <summary>
		/// Gets or sets the product version number.
		/// </summary>
		[DataMember]
		public ProductVersionDetails ProductVersionDetails { get; set; }
		/// <summary>
		/// Gets or sets the Email tenant password flag.
		/// </summary>
		[DataMember]
		public bool EmailPasswordChanged { get; set; }

		/// <summary>
		/// Gets or sets the Reporting settings.
		/// </summary>
		[DataMember(IsRequired = false)]
		public ReportingSettings ReportingSettings { get; set; }

		/// <summary>
		/// Gets or sets the authentication providers.
		/// </summary>
		[DataMember]
		public AuthenticationProviderCollection AuthenticationProviders { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether Source Control is enabled.
		/// </summary>
		[DataMember]
		public bool IsSourceControlEnabled { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether Federated Security should be used.
		/// </summary>
		[DataMember(IsRequired = false)]
		public bool UseFederatedSecurity { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether filter to Include/Exclude resources for Enable password change.
		/// </summary>
		[DataMember(IsRequired = false)]
		public ResourceFilterType ResourcesToUpdatePassword { get; set; }

		/// <summary>
		/// Gets or sets the storage type for blobs
		/// </summary>
		[DataMember(IsRequired = false)]
		public BlobStorageType BlobStorageType { get; set; }

        /// <summary>
        /// Gets or sets the license tier of the server
        /// </summary>
        [DataMember(IsRequired = false)]
        public string LicenseTier { get; set; }

        /// <summary>
        /// Performs the set up for the ServerSettings object.
        /// </summary>
        private void Initialize()
		{
			// Every nested settings object and collection is created here so callers can read
			// through it without null checks. This holds even when a payload leaves that member
			// out. A member present in the payload replaces the instance created here.
			this.CacheSettings = new CacheSettings();
			this.BusinessProcessException = new ProcessExceptionCollection();
			this.PiSettings = new PISettings();
			this.ScriptSettings = new ScriptingEngine();
			this.ServerEntity = new ServerSettingsServerEntity();
			this.ThreadPool = new ThreadPoolCollection();
			this.TimeframeSettings = new TimeframeSettings();
			this.WorkAllocationSettings = new WorkAllocationSettings();
			this.WQSettings = new WorkQueueSettings();
			// CaptureSettings is a string and is the only member this method sets to null. Like
			// the other string settings it has no default, so readers must allow for null.
			this.CaptureSettings = null;
			this.ProductVersionDetails = new ProductVersionDetails();
			// These flags are restated as false so that a payload omitting them still yields
			// false. Each is overwritten when the payload carries it.
			this.EmailPasswordChanged = false;
			this.AuthenticationProviders = new AuthenticationProviderCollection();
			this.IsSourceControlEnabled = false;
			this.UseFederatedSecurity = false;
			// ReportingSettings is marked IsRequired = false, so a payload without it still
			// deserializes and keeps this empty instance.
			this.ReportingSettings = new ReportingSettings();
			// ResourcesToUpdatePassword is optional in the contract. A payload without it ends up
			// with IncludeResource.
			this.ResourcesToUpdatePassword = ResourceFilterType.IncludeResource;
			// BlobStorageType is also optional and falls back to SQLServer when absent.
			// LicenseTier is optional too but gets no default here, so it stays null when the
			// payload omits it.
			this.BlobStorageType = BlobStorageType.SQLServer;
		}

		/// <summary>
		/// Method invoked during the deserialization process, used to invoke the class initialize to ensure the object is correctly setup.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// DataContractSerializer builds the object without running any constructor, so this
			// hook is what gives a received instance its defaults. It runs before member values
			// are read, so payload values win over the defaults set here.
			this.Initialize();
		}

		/// <summary>
		/// Type codes of the server's artifact variables (entities, activities, skills, work queues,
		/// nodes and objects), as the variable type they are stored under.
		/// </summary>
		public enum VariableType
		{
			EntityVariableType = (int)DalsaTix.Core.Model.Enumerations.VariableType.Entity,
			EntityListVariableType = (int)DalsaTix.Core.Model.Enumerations.VariableType.EntityList,
			ObjectVariableType = (int)DalsaTix.Core.Model.Enumerations.VariableType.ObjectType,
			ActivityVariableType = 29201,
			SkillVariableType = 29202,
			WorkQueueVariableType = 29203,
			NodeVariableType = 29204,
		}
	}
}
