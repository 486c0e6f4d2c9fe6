using System.Runtime.Serialization;
using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Jobs;
using Agility.Common.Validation;

namespace  Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Collection of jobs and job counts.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name="JobList")]
    public class JobList : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobList>
    {
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Instantiates the object.
        /// </summary>
        public JobList()
        {
            Jobs = new JobSummaryCollection();
        }

        [OnDeserializing]
        private void InitializeJobsOnDeserializing(StreamingContext context)
        {
            Jobs = new JobSummaryCollection();
        }

        /// <summary>
        /// Get or set the collection of jobs.
        /// </summary>
        [DataMember(Order = 1, IsRequired = false, Name="Jobs")]
        public JobSummaryCollection Jobs { get; set; }

        /// <summary>
        /// Get or set the count of jobs.
        /// </summary>
        [DataMember(Order = 2, IsRequired = false, Name="JobCount")]
        public int JobCount { get; set; }

        /// <inheritdoc />
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }

        /// <inheritdoc />
        public DalsaTix.Core.Model.Jobs.JobList ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Jobs.JobList();
            // Jobs must be non-null here. The constructor and deserialisation set it, but a
            // caller-assigned null would throw.
            foreach (var job in Jobs.ConvertToCoreModel())
                coreModelObject.JobDetails.Add(job);
            
            // JobCount is copied separately from the list, so it can differ from the number of
            // jobs carried. For example, it may be a total while only one page is present.
            coreModelObject.JobCount = JobCount; 

            return coreModelObject;
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobList coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // An empty or null job list leaves the existing Jobs untouched instead of clearing
            // them.
            if (coreModelObject.JobDetails != null && coreModelObject.JobDetails.Count > 0)
                Jobs.ConvertFromCoreModel(coreModelObject.JobDetails);

            JobCount = coreModelObject.JobCount;
        }
    }
}
