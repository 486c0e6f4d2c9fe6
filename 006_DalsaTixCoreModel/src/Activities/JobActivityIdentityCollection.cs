namespace DalsaTix.Core.Model.Activities
{
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// This class holds a collection of JobActivityIdentity objects.
    /// </summary>
    [CollectionDataContract]
    public class JobActivityIdentityCollection : BaseCollection<JobActivityIdentity>
    {
        /// <summary>
        /// Add new activity identity instance to collection.
        /// </summary>
        /// <param name="jobActivityIdentity"> Activity to Add </param>
        public void AddUnique(JobActivityIdentity jobActivityIdentity)
        {
            // Uniqueness is by JobId alone, so a second identity with the same JobId is silently
            // dropped even if its other fields differ. A null argument is ignored rather than
            // rejected.
            if (jobActivityIdentity != null && Find(x => x.JobId == jobActivityIdentity.JobId) == null)
            {
                this.Add(jobActivityIdentity);
            }
        }
    }
}
