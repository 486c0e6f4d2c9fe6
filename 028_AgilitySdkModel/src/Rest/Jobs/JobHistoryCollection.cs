namespace Agility.Sdk.Model.Rest.Jobs
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model;

    /// <summary>
    /// Represents a data contract for a collection of job histories.
    /// </summary>
    [CollectionDataContract]
    public class JobHistoryCollection : BaseCollection<JobHistory>
    {
        /// <summary>
        /// Converts the sdkjobhistory collection to rest job history collection
        /// </summary>
        /// <param name="sdkJobHistoryCollection">Sdk job history collection to convert from</param>
        public void ConvertToRestSdk(Agility.Sdk.Model.Jobs.JobHistoryCollection sdkJobHistoryCollection)
        {
            if (sdkJobHistoryCollection != null)
            {
                // History entries are appended in source order after any existing entries; a null
                // source entry adds a default JobHistory.
                foreach (var sdkJobHistory in sdkJobHistoryCollection)
                {
                    JobHistory jobHistory = new JobHistory();
                    jobHistory.ConvertToRestSdk(sdkJobHistory);
                    this.Add(jobHistory);
                }
            }
        }
    }
}
