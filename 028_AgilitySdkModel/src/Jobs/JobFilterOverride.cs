using System.Runtime.Serialization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.CaseProcesses;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.WorkQueueDefinitions;
using ServerCoreModel = DalsaTix.Core.Model.Jobs;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// FutureExtension
    /// </summary>
    [DataContract(Name = "JobFilterOverride", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobFilterOverride : IExtensibleDataObject, ICoreModelConvertible<ServerCoreModel.JobFilterOverride>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public JobFilterOverride()
        {
            // Every nested identity and filter is created up front because both conversion methods
            // use them without null checks. Setting any of them to null makes conversion throw.
            Creator = new ResourceIdentity();
            Job = new JobIdentity();
            // A new filter starts with a process Version of -1, not 0. Whatever that value means
            // is decided by the server side.
            Process = new ProcessIdentity
            {
                Version = -1
            };
            Case = new CaseIdentity();
            JobOwner = new ResourceIdentity();
            ScoreFilter = new ScoreFilter();
            WorkQueueDefinition = new WorkQueueDefinitionIdentity();
            FieldFilter = new FieldFilter();
        }

        /// <summary>
        /// Gets or sets the extension data bag for this class. 
        /// </summary>
        public ExtensionDataObject ExtensionData 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Specifies whether use JobStatus
        /// </summary>
        [DataMember(Name = "UseJobStatus", Order = 1, IsRequired = false)]
        public bool UseJobStatus { get; set; }
        
        /// <summary>
        /// Specifies the job status
        /// </summary>
        [DataMember(Name = "JobStatus", Order = 2, IsRequired = false)]
        public short JobStatus { get; set; }
        
        /// <summary>
        /// Specifies the creator
        /// </summary>
        [DataMember(Name = "Creator", Order = 3, IsRequired = false)]
        public ResourceIdentity Creator { get; set; }
        
        /// <summary>
        /// Specifies the Job identity to look of
        /// </summary>
        [DataMember(Name = "Job", Order = 4, IsRequired = false)]
        public JobIdentity Job { get; set; }
        
        /// <summary>
        /// Specifies the ProcessIdentity
        /// </summary>
        [DataMember(Name = "Process", Order = 5, IsRequired = false)]
        public ProcessIdentity Process { get; set; }

        /// <summary>
        /// Specifies whether use priority
        /// </summary>
        [DataMember(Name = "UseJobPriority", Order = 6, IsRequired = false)]
        public bool UseJobPriority { get; set; }
        
        /// <summary>
        /// Specifies the priority
        /// </summary>
        [DataMember(Name = "JobPriority", Order = 7, IsRequired = false)]
        public int JobPriority { get; set; }
        
        /// <summary>
        /// Specifies the state of job
        /// </summary>
        [DataMember(Name = "JobState", Order = 8, IsRequired = false)]
        public string JobState { get; set; }
        
        /// <summary>
        /// Specifies whether use job slA status
        /// </summary>
        [DataMember(Name = "UseJobSla", Order = 9, IsRequired = false)]
        public bool UseJobSla { get; set; }
        
        /// <summary>
        /// Specifies job sla status
        /// </summary>
        [DataMember(Name = "JobSla", Order = 10, IsRequired = false)]
        public short JobSla { get; set; }
        
        /// <summary>
        /// Specifies the Case identity
        /// </summary>
        [DataMember(Name = "Case", Order = 11, IsRequired = false)]
        public CaseIdentity Case { get; set; }
        
        /// <summary>
        /// Specifies the job owner
        /// </summary>
        [DataMember(Name = "JobOwner", Order = 12, IsRequired = false)]
        public ResourceIdentity JobOwner { get; set; }
        
        /// <summary>
        /// Specifies whether use job type
        /// </summary>
        [DataMember(Name = "UseJobType", Order = 13, IsRequired = false)]
        public bool UseJobType { get; set; }
        
        /// <summary>
        /// Specifies the job type
        /// </summary>
        [DataMember(Name = "JobType", Order = 14, IsRequired = false)]
        public short JobType { get; set; }
        
        /// <summary>
        /// Specifies teh scorefilter
        /// </summary>
        [DataMember(Name = "ScoreFilter", Order = 15, IsRequired = false)]
        public ScoreFilter ScoreFilter { get; set; }
        
        /// <summary>
        /// Specifies the WorkQueueDefinitionIdentity
        /// </summary>
        [DataMember(Name = "WorkQueueDefinition", Order = 16, IsRequired = false)]
        public WorkQueueDefinitionIdentity WorkQueueDefinition { get; set; }
        
        /// <summary>
        /// Specifies the FieldFilter
        /// </summary>
        [DataMember(Name = "FieldFilter", Order = 17, IsRequired = false)]
        public FieldFilter FieldFilter { get; set; }

        /// <summary>
        /// Converts the Server App Core data model to Admin SDK  data model
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(ServerCoreModel.JobFilterOverride coreModelObject)
        {
            // The Use* flags and their values are copied as separate fields. A value such as
            // JobStatus is carried across even when its matching flag is false.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            UseJobStatus = coreModelObject.UseJobStatus;
            // The core enums are narrowed to short for the wire and cast back to the enum in
            // ConvertToCoreModel. An enum value outside the short range would not survive the
            // round trip.
            JobStatus = (short)coreModelObject.JobStatus;
            // The nested objects are filled in place, so the instances made by the constructor are
            // reused.
            Creator.ConvertFromCoreModel(coreModelObject.Creator);
            Job.ConvertFromCoreModel(coreModelObject.Job);
            Process.ConvertFromCoreModel(coreModelObject.Process);
            UseJobPriority = coreModelObject.UseJobPriority;
            JobPriority = coreModelObject.JobPriority;
            JobState = coreModelObject.JobState;
            UseJobSla = coreModelObject.UseJobSla;
            JobSla = (short)coreModelObject.JobSla;
            Case.ConvertFromCoreModel(coreModelObject.Case);
            JobOwner.ConvertFromCoreModel(coreModelObject.JobOwner);
            UseJobType = coreModelObject.UseJobType;
            JobType = (short)coreModelObject.JobType;
            ScoreFilter.ConvertFromCoreModel(coreModelObject.ScoreFilter);
            WorkQueueDefinition.ConvertFromCoreModel(coreModelObject.WorkQueueDefinition);
            FieldFilter.ConvertFromCoreModel(coreModelObject.FieldFilter);
        }

        /// <summary>
        /// Converts the Proxy data type to Server App Core data type
        /// </summary>
        /// <returns>JobFilterOverride</returns>
        public ServerCoreModel.JobFilterOverride ConvertToCoreModel()
        {
            // The short fields are cast straight to the core enums. A number with no matching
            // member is still accepted and passed through as that raw number.
            return new ServerCoreModel.JobFilterOverride
            {
                UseJobStatus = UseJobStatus,
                JobStatus = (DalsaTix.Core.Model.Enumerations.JobStatus)JobStatus,
                Creator = Creator.ConvertToCoreModel(),
                Job = Job.ConvertToCoreModel(),
                Process = Process.ConvertToCoreModel(),
                UseJobPriority = UseJobPriority,
                JobPriority = JobPriority,
                JobState = JobState,
                UseJobSla = UseJobSla,
                JobSla = (SlaStatusMode)JobSla,
                Case = Case.ConvertToCoreModel(),
                JobOwner = JobOwner.ConvertToCoreModel(),
                UseJobType = UseJobType,
                JobType = (DalsaTix.Core.Model.Enumerations.JobType)JobType,
                ScoreFilter = ScoreFilter.ConvertToCoreModel(),
                WorkQueueDefinition = WorkQueueDefinition.ConvertToCoreModel(),
                FieldFilter = FieldFilter.ConvertToCoreModel()
            };
        }
    }
}
