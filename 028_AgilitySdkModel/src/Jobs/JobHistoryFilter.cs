using System.Runtime.Serialization;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;
using DalsaTix.Core.Model.Jobs;
using Agility.Common.Validation;

namespace  Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Defines filter parameters for retrieving job history events.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name="JobHistoryFilter")]
    public class JobHistoryFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobHistoryFilter>
    {

        private ExtensionDataObject extensionDataObjectvalue;
       
        /// <summary>
        /// Default constructor.
        /// </summary>
        public JobHistoryFilter()
        {
            // The value -1 means no activity-type restriction. Because it is set here, a default
            // filter matches all activity types.
            ActivityType = new ActivityType();
            ActivityType.Value = -1;      // default means all
        }

        /// <summary>
        /// Get or set a value that defines whether to include history for associated jobs.
        /// Associated jobs are spawned children jobs or parent jobs. 
        /// The parent job of a spawned child job is always associated with the child.
        /// A child job can be either spawned or associated.
        /// </summary>
        [DataMember(Order = 0, IsRequired = false, Name="AssociatedJobs")]
        public bool AssociatedJobs { get; set; }

        /// <summary>
        /// Get or set an enumeration value that defines an activity type. 
        /// Only events of this type are included in the retrieval.
        /// </summary>
        [DataMember(Order = 1, IsRequired = false, Name="ActivityType")]
        public ActivityType ActivityType { get; set; }

        /// <summary>
        /// Get or set Identification information about a resource of the user that has been queued for the job you want to retrieve.
        /// </summary>
        [DataMember(Order = 2, IsRequired = false, Name="Resource")]
        public ResourceIdentity Resource { get; set; }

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
        public DalsaTix.Core.Model.Jobs.JobHistoryFilter ConvertToCoreModel()
        {
            var jobHistoryFilter = new DalsaTix.Core.Model.Jobs.JobHistoryFilter();
            jobHistoryFilter.AssociatedJobs = AssociatedJobs;

            // If ActivityType is null, the core filter keeps its own default instead of -1. That
            // may not mean "all".
            if(ActivityType != null)
                jobHistoryFilter.ActivityType = ActivityType.Value;

            if(Resource != null)
                jobHistoryFilter.Resource = Resource.ConvertToCoreModel();


            return jobHistoryFilter;
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobHistoryFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            AssociatedJobs = coreModelObject.AssociatedJobs;
            // ActivityType must be non-null here. The constructor guarantees it, but a
            // deserialised filter with a null ActivityType would throw.
            ActivityType.Value = coreModelObject.ActivityType;
            // When the core object has no Resource, any existing Resource is kept rather than
            // cleared.
            if (coreModelObject.Resource != null)
            {
                Resource = new ResourceIdentity();
                Resource.ConvertFromCoreModel(coreModelObject.Resource);
            }
            
        }
    }
}
