namespace Agility.Sdk.Model.Rest.Jobs
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model;

    /// <summary>
    /// Represents a data contract for a collection of job events.
    /// </summary>
    [CollectionDataContract]
    public class JobEventCollection : BaseCollection<JobEvent>
    {
        /// <summary>
        /// Converts the SDK job event collection to job event collection
        /// </summary>
        /// <param name="sdkJobEventCollection">Sdk job event collection SDK to convert from</param>
        public void ConvertToRestSdk(Agility.Sdk.Model.Jobs.JobEventCollection sdkJobEventCollection)
        {
            if (sdkJobEventCollection != null)
            {
                // Events are appended in source order after any entries already present; a null
                // entry still adds a default JobEvent.
                foreach (var sdkJobEvent in sdkJobEventCollection)
                {
                    JobEvent jobEvent = new JobEvent();
                    jobEvent.ConvertToRestSdk(sdkJobEvent);
                    this.Add(jobEvent);
                }
            }
        }
    }
}
