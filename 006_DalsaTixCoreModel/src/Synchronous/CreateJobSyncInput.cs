namespace DalsaTix.Core.Model.Synchronous
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using Processes;
    using Variables;
    using Capture;
    using Resources;
    using Targets;
    using Enumerations;
    using BusinessRules;
    using System.Runtime.CompilerServices;
    using ActivityType = DalsaTix.Core.Model.Enumerations.ActivityType;

    /// <summary>
    /// Create Job Input.
    /// </summary>
    public class CreateJobSyncInput: IDisposable
    {
        /// <summary>
        /// Overridden constructor
        /// </summary>
        public CreateJobSyncInput()
        {                                    
            // Only ActivityType and FolderFields get defaults here, so SimulationId and
            // ExpectedDuration stay null, unlike in the full constructor.
            this.ActivityType = ActivityType.StraightThrough;
            this.FolderFields = new RuntimeFieldCollection();
        }

        /// <summary>
        /// Overridden constructor
        /// </summary>
        /// <param name="processIdentity">The unique identity of the process definition.</param>
        /// <param name="parentJobId">The parent job identifier.</param>
        /// <param name="processInitialization">Process session initialization data.</param>
        /// <param name="variablesToReturn">Specific variables that need to be returned with callback</param>
        /// <param name="executeStraightThroughMode"> Straigh-through process mode.</param>
        /// <param name="businessRuleLoggingData"> Business rule logging data.</param>
        /// <param name="isNodeExecInTestDebug">Is node execution in test or debug mode.</param>
        public CreateJobSyncInput(ProcessIdentity processIdentity, string parentJobId,
            ProcessInitialization processInitialization, VariableIdentityCollection variablesToReturn, bool executeStraightThroughMode = false,
            BusinessRuleLoggingData businessRuleLoggingData = null, bool isNodeExecInTestDebug = false, DateTime? TimeoutTime = null)
        {
            this.ProcessIdentity = processIdentity;
            this.ParentJobId = parentJobId;
            this.ProcessInitialization = processInitialization;
            this.VariablesToReturn = variablesToReturn;
            this.ExecuteStraightThroughMode = executeStraightThroughMode;
            // The full constructor gives SimulationId and ExpectedDuration non-null values, while
            // Documents, InputVariables, ProcessData, Creator and InMemoryCaptureObject are left
            // null on every path.
            this.SimulationId = string.Empty;
            this.ExpectedDuration = new Duration();
            this.BusinessRuleLoggingData = businessRuleLoggingData;

            // A Version of 0 is rewritten to -1 on the passed ProcessIdentity object itself, so
            // the caller sees the change too; a null identity or any other version passes through
            // unchanged.
            if (null != processIdentity && processIdentity.Version == 0)
            {
                processIdentity.Version = -1;
            }

            // These two defaults match the parameterless constructor; keep them in step so both
            // paths give a non-null FolderFields.
            this.ActivityType = ActivityType.StraightThrough;
            this.FolderFields = new RuntimeFieldCollection();
            // CloudOCRMode is set only here; the parameterless constructor leaves it at the enum's
            // default value.
            this.CloudOCRMode = CloudOCRMode.None;
            this.IsNodeExecInTestDebug = isNodeExecInTestDebug;

            // This stays null when no timeout argument is passed, and callers using named
            // arguments must spell it TimeoutTime.
            this.SyncProcessingTimeoutTime = TimeoutTime;
        }

        public DateTime? SyncProcessingTimeoutTime { get; set; }

        /// <summary>
        /// Destructor.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
        ~CreateJobSyncInput()
        {
            // This runs only when Dispose was never called, since Dispose suppresses finalization.
            this.Dispose(true);
        }

        /// <summary>
        /// Gets or sets the unique identity of the process definition.
        /// </summary>
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// Gets or sets the parent job identifier.
        /// </summary>
        public string ParentJobId { get; set; }

        /// <summary>
        /// Gets or sets the initialization data.
        /// </summary>
        public ProcessInitialization ProcessInitialization { get; set; }

        /// <summary>
        /// Gets or sets the Variables that need to be returned
        /// </summary>
        public VariableIdentityCollection VariablesToReturn { get; set; }

        /// <summary>
        /// Gets or sets the straight-through process mode.
        /// </summary>
        public bool ExecuteStraightThroughMode { get; set; }

        /// <summary>
        /// Gets or sets the secondary action resource.
        /// </summary>
        public ResourceIdentity Creator { get; set; }

        /// <summary>
        /// Gets or sets simulation id.
        /// </summary>
        public string SimulationId { get; set; }

        /// <summary>
        /// Gets or sets in-memory capture object.
        /// </summary>
        public CaptureObject InMemoryCaptureObject { get; set; }

        /// <summary>
        /// Gets or sets the expected duration.
        /// </summary>
        public Duration ExpectedDuration { get; set; }

        /// <summary>
        /// Gets or sets job's process data.
        /// </summary>
        public ProcessData ProcessData { get; set; }

        /// <summary>
        /// Gets or sets the activity type
        /// </summary>
        public ActivityType ActivityType { get; set; }

        /// <summary>
        /// Gets or sets Runtime Documents
        /// </summary>
        public RuntimeDocumentCollection Documents { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether job is going to have multiple documents 
        /// If not true, it will be moved out similar to current behaviour
        /// </summary>
        public bool MultipleDocuments { get; set; }

        /// <summary>
        /// Gets or sets the InputVariables
        /// </summary>
        public JobVariableCollection InputVariables { get; set; }

        /// <summary>
        /// Gets or sets the Folder Fields
        /// </summary>
        public RuntimeFieldCollection FolderFields { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to store  the folders and documents in database. 
        /// If true, Creates a Job Folder and associated Documents. 
        /// Else Create a transient job with documents  
        /// </summary>
        public bool StoreFolderAndDocuments { get; set; }

        /// <summary>
        /// Gets or sets the lock after first iteration Job option should be set to true else the job 
        /// will be returned for subsequent operation
        /// </summary>
        public bool ReturnOnlySpecifiedDocuments { get; set; }

        /// <summary>
        /// Gets or sets business rule logging data.
        /// </summary>
        public BusinessRuleLoggingData BusinessRuleLoggingData { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this job is a automation warm up job.
        /// </summary>
        public bool IsWarmUpJob { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use theCLoud OCR
        /// </summary>
        public CloudOCRMode CloudOCRMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the node execution in Test or Debug mode.
        /// </summary>
        public bool IsNodeExecInTestDebug { get; set; }

        /// <summary>
        /// Method to Dispose/destroy managed resources
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
        public void Dispose()
        {
            this.Dispose(true);
            // Suppressing finalization stops the destructor from calling Dispose(true) a second
            // time after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose managed resources
        /// </summary>
        /// <param name="disposing">Dispose resources if true</param>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
