/*
 * Pairs a job status with a count, and lets a list of such pairs be searched for the entry that
 * has a given status.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class JobCount
    {
        [DataMember]
        public DalsaTix.Core.Model.Enumerations.JobStatus Status { get; set; }

        [DataMember]
        public int Count { get; set; }
    }

    [CollectionDataContract]
    public class JobCountCollection : BaseCollection<JobCount>
    {
        public JobCount FindJobCountBasedOnStatus(JobCount jobCountToFind)
        {
            // Only Status is compared, so the Count of the argument plays no part in the match.
            return this.Find(tempCount => tempCount.Status == jobCountToFind.Status);
        }
    }
}
