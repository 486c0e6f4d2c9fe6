using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Variables;
using DalsaTix.Core.Model;
namespace Agility.Sdk.Model.Rest.Jobs
{
    /// <summary>
    /// A new event with event name and source and updated variables.
    /// </summary>
    [DataContract(Name = "NewJobEvent")]
    public class NewJobEvent
    {
        /// <summary>
        /// Gets or sets the job's event name
        /// </summary>
        [DataMember]
        [Required]
        public string EventName { get; set; }
        /// <summary>
        /// Gets or sets the job's event source
        /// </summary>
        [DataMember]
        [Required]
        public string EventSource { get; set; }
        /// <summary>
        /// Gets or sets the job's event variable updates
        /// </summary>
        [DataMember]
        public InputVariableCollection UpdatedVariables { get; set; }
    }
    /// <summary>
    /// A new note for a job. The note is just text and has an option ID for note type.
    /// </summary>
    [DataContract(Name = "NewJobNote")]
    public class NewJobNote
    {
        /// <summary>
        /// Gets or sets the job's note text
        /// </summary>
        [DataMember]
        public string NoteText { get; set; }
        /// <summary>
        /// Gets or sets the job's note type ID
        /// </summary>
        [DataMember]
        public string TypeId { get; set; }
    }
    /// <summary>
    /// A new owner of a job. Change a job's resource ID.
    /// </summary>
    [DataContract(Name = "NewJobOwner")]
    public class NewJobOwner
    {
        /// <summary>
        /// Gets or sets the job's jobOwnerID
        /// </summary>
        [DataMember]
        public string JobOwnerId { get; set; }
    }
    /// <summary>
    /// A new priority value for a job.
    /// </summary>
    [DataContract(Name = "NewJobPriority")]
    public class NewJobPriority
    {
        /// <summary>
        /// Gets or sets the job's priority
        /// </summary>
        [DataMember]
        public short JobPriority { get; set; }
    }
    /// <summary>
    /// A new state for a job.
    /// </summary>
    [DataContract(Name = "NewJobState")]
    public class NewJobState
    {
        /// <summary>
        /// Gets or sets the job's state
        /// </summary>
        [DataMember]
        public string JobState { get; set; }
    }
    /// <summary>
    /// A new job initiated by a new process and new variables.
    /// </summary>
    [DataContractAttribute(Name = "NewSyncJob", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NewSyncJob
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public NewSyncJob()
        {
            // Both flags start false so a request that omits them neither stores the folders and
            // documents created during processing nor limits which documents come back; the
            // DefaultValue attributes below state the same default.
            this.StoreFolderAndDocuments = false;
            this.ReturnOnlySpecifiedDocuments = false;
        }
        /// <summary>
        /// Gets or sets the Process version ID
        /// </summary>
        [DataMember]
        public string ProcessId { get; set; }
        /// <summary>
        /// Gets or sets the Process name
        /// </summary>
        [DataMember]
        public string ProcessName { get; set; }
        /// <summary>
        /// Gets or sets the job's initialization
        /// </summary>
        [DataMember]
        public JobInitialization JobInitialization { get; set; }
        /// <summary>
        /// Gets or sets document information related to the new job
        /// </summary>
        [DataMember]
        public Agility.Sdk.Model.Rest.Capture.NewDocument3Collection Documents { get; set; }
        /// <summary>
        /// Gets or sets the list of variable identifiers that you should return
        /// </summary>
        [DataMember]
        public Agility.Sdk.Model.Rest.Variables.VariableIdCollection VariablesToReturn { get; set; }
        /// <summary>
        /// Gets or sets a value indicating if we need to stored folders and documents created during processing 
        /// </summary>
        [DataMember]
        [DefaultValue(false)]
        public bool StoreFolderAndDocuments { get; set; }
        /// <summary>
        /// Return only the specify documents
        /// </summary>
        [DataMember]
        [DefaultValue(false)]
        public bool ReturnOnlySpecifiedDocuments { get; set; }
    }

    /// <summary>
    /// This Sub Job has details about a Job and the subjob it is running in
    /// </summary>  
    [DataContractAttribute(Name = "SubJobProperties")]
    public class SubJobProperties
    {
        /// <summary>
        /// Both collections are created here because ConvertToRestSdk fills them in place, and
        /// calling it on a null collection would throw.
        /// </summary>
        public SubJobProperties()
        {
            this.Variables = new JobVariableCollection();
            this.History = new JobHistoryCollection();
        }
        #region Properties

        /// <summary>
        /// Holds the parent job's identifier, copied from JobIdentity.Id, alongside the sub job's
        /// own identifier.
        /// </summary>
        [DataMember]
        public string JobId { get; set; }

        /// <summary>
        /// The identifier of the Sub Job
        /// </summary>
        [DataMember]
        public string SubJobId { get; set; }

        /// <summary>
        /// The identifier of a process
        /// </summary>
        [DataMember]
        public string ProcessId { get; set; }

        /// <summary>
        /// The code-friendly name for a process
        /// </summary>
        [DataMember]
        public string ProcessName { get; set; }

        /// <summary>
        /// The version of a process
        /// </summary>
        [DataMember]
        public double ProcessVersion { get; set; }
        
        /// <summary>
        /// The variables of a sub job
        /// </summary>
        [DataMember]
        public JobVariableCollection Variables { get; set; }

        /// <summary>
        /// The historical entries of a sub job
        /// </summary>
        [DataMember]
        public JobHistoryCollection History { get; set; }

        /// <summary>
        /// Process type specifies if this is a server process or a process initiated by client
        /// </summary>
        [DataMember]
        public ProcessType ProcessType { get; set; }

        /// <summary>
        /// The date and time that a job is expected to finish if all resumed and if no jobs are suspended.   
        /// </summary>
        [DataMember]
        public DateTime ExpectedFinishDateTime { get; set; }
        #endregion

        /// <summary>
        /// Copies a server-side sub job into this contract and does nothing when the argument is
        /// null. Identity, process and process type are read without null checks, so each of those
        /// must be present or the copy throws part way through.
        /// </summary>
        public void ConvertToRestSdk(Agility.Sdk.Model.Jobs.SubJobProperties sdkSubJobProperties)
        {
            if (sdkSubJobProperties != null)
            {
                // Fields are assigned in order, so a throw on a later line leaves this object
                // partly filled.
                this.JobId = sdkSubJobProperties.JobIdentity.Id;
                this.SubJobId = sdkSubJobProperties.SubJobIdentity.Id;
                this.ProcessId = sdkSubJobProperties.Process.Id;
                this.ProcessName = sdkSubJobProperties.Process.Name;
                this.ProcessVersion = sdkSubJobProperties.Process.Version;
                this.ExpectedFinishDateTime = sdkSubJobProperties.ExpectedFinishDateTime;
                // Variables and history are appended to the collections built in the constructor,
                // so a second call on the same instance adds duplicates.
                this.Variables.ConvertToRestSdk(sdkSubJobProperties.Variables);
                // A fresh ProcessType is built and its value and text are copied, so this contract
                // never shares the source's instance.
                this.ProcessType = new ProcessType();
                this.ProcessType.Value = sdkSubJobProperties.ProcessType.Value;
                this.ProcessType.FormattedAsText = sdkSubJobProperties.ProcessType.FormattedAsText;
                this.History.ConvertToRestSdk(sdkSubJobProperties.History);
            }
        }

    }

    /// <summary>
    /// The information used for suspending a job.
    /// </summary>
    [DataContract(Name = "SuspendJobInfo")]
    public class SuspendJobInfo
    {
        /// <summary>
        /// Gets or sets The new job note.
        /// </summary>
        [DataMember]
        public NewJobNote NewJobNote { get; set; }

        /// <summary>
        /// Gets or sets The suspend reason for suspending a job.
        /// </summary>
        [DataMember]
        public string SuspendReason { get; set; }
    }

    /// <summary>
    /// Progress of job after initialization or subsequent completion of manual activity.
    /// </summary>
    [DataContractAttribute(Name = "JobProgressOutput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobProgressOutput
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public JobProgressOutput()
        {
            // Identifiers start empty rather than null, so a job with no document or folder still
            // serializes those fields as empty strings.
            this.JobId = string.Empty;
            this.DocumentId = string.Empty;
            this.FolderId = string.Empty;
        }

        /// <summary>
        /// Gets or sets the identifier for a job.
        /// </summary>
        [DataMember]
        public string JobId { get; set; }

        /// <summary>
        /// Gets or sets the manual activities pending for the job.  
        /// </summary>
        [DataMember]
        public JobManualActivityCollection ManualPendingActivities { get; set; }

        /// <summary>
        /// Gets or sets describes status of job.  
        /// </summary>
        [DataMember]
        public JobStatus JobStatus { get; set; }

        /// <summary>
        /// Gets or sets the identifier for document had been processed.   
        /// </summary>
        [DataMember]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets the identifier for folder had been processed.   
        /// </summary>
        [DataMember]
        public string FolderId { get; set; }

        /// <summary>
        /// Gets or sets the fields returned for the documents.  
        /// </summary>
        [DataMember]
        public Agility.Sdk.Model.Rest.Capture.DocumentFieldsCollection ReturnedDocumentFields { get; set; }

        /// <summary>
        /// A collection of variables returned from NewSyncJob.
        /// </summary>
        [DataMember]
        public Agility.Sdk.Model.Rest.Variables.VariableValueCollection ReturnedVariables { get; set; }

    }

    /// <summary>
    /// Manual activities serialize as a plain list; the element type has no DataContract attribute
    /// of its own.
    /// </summary>
    [CollectionDataContract]
    public class JobManualActivityCollection : BaseCollection<JobManualActivity>
    { }

    /// <summary>
    /// Has no DataContract attribute, so the DataMember attributes here are used only if a
    /// DataContract is applied elsewhere.
    /// </summary>
    public class JobManualActivity
    {

        /// <summary>
        /// The constructor.
        /// </summary>
        public JobManualActivity()
        {
            // String fields start empty so that serialized activities never carry null names or
            // identifiers; Priority and DueDate keep their own defaults of zero and null.
            this.ActivityName = string.Empty;
            this.AssociatedFile = string.Empty;
            this.ProcessId = string.Empty;
            this.ProcessName = string.Empty;
            this.JobActivityId = string.Empty;
        }

        /// <summary>
        /// Gets or sets the importance, over other tasks, give to performing this activity. Higher numbers represent higher priority.
        /// </summary>
        [DataMember]
        public Int16 Priority { get; set; }

        /// <summary>
        /// Gets or sets the name of this activity.
        /// </summary>
        [DataMember]
        public string ActivityName { get; set; }

        /// <summary>
        /// Gets or sets the date by which this activity should be performed.
        /// </summary>
        [DataMember]
        public Nullable<DateTime> DueDate { get; set; }

        /// <summary>
        /// Gets or sets the display name of the workbasket or queue into which unclaimed activities should drop.
        /// </summary>
        [DataMember]
        public string AssociatedFile { get; set; }

        /// <summary>
        /// Gets or sets Unique identifier of the Process with which this activity is associated.
        /// </summary>
        [DataMember]
        public string ProcessId { get; set; }

        /// <summary>
        /// Gets or sets the name of the process to which this maps.
        /// </summary>
        [DataMember]
        public string ProcessName { get; set; }

        /// <summary>
        /// Gets or sets the identifier of this activity.
        /// </summary>
        [DataMember]
        public string JobActivityId { get; set; }

    }

    /// <summary>
    /// Has no DataContract attribute, so how JobId is serialized depends on the serializer settings
    /// used.
    /// </summary>
    public class CreatedJob
    {
        [DataMember]
        public string JobId { get; set; }
    }
    
    /// <summary>
    /// Value is the numeric status and FormattedAsText is its display form; the text starts empty
    /// so it is never serialized as null.
    /// </summary>
    public class JobStatus
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public JobStatus()
        {
            this.FormattedAsText = string.Empty;
        }

        /// <summary>
        /// Gets or sets the value as a number.
        /// </summary>
        [DataMember]
        public Int16 Value { get; set; }

        /// <summary>
        /// Gets or sets the friendly or display value.
        /// </summary>
        [DataMember]
        public string FormattedAsText { get; set; }
    }
}
