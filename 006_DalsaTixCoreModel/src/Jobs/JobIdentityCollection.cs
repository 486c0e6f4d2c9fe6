using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Class defining job identity collection
    /// </summary>
    [CollectionDataContract]
    public class JobIdentityCollection : BaseCollection<JobIdentity>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public JobIdentityCollection()
        {
        }

        /// <summary>
        /// Constructor that takes an enumerable collection and instantiates a job identity collection.
        /// </summary>
        /// <param name="jobIdentities"></param>
        public JobIdentityCollection(IEnumerable<JobIdentity> jobIdentities)
            : base(jobIdentities)
        {
        }

        /// <summary>
        /// Method to return job ids of the collection as string collection.
        /// </summary>
        /// <returns>Job ids of the collection as string collection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public StringCollection GetJobIdStringCollection()
        {
            // One entry per identity, in order, including duplicate or empty Ids.
            StringCollection result = new StringCollection();
            foreach (JobIdentity jobIdentity in this)
            {
                result.Add(jobIdentity.Id);
            }
            return result;
        }

        /// <summary>
        /// Get only sub job ids as string collection
        /// </summary>
        /// <returns>Returns sub job ids as string collection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public StringCollection GetJobSubJobIdsAsStringCollection()
        {
            StringCollection result = new StringCollection();
            foreach (JobIdentity jobIdentity in this)
            {
                // Null and empty SubJobIds are skipped, so the result can be shorter than the
                // collection and lose positional alignment with it.
                if (!String.IsNullOrEmpty(jobIdentity.SubJobId))
                    result.Add(jobIdentity.SubJobId);
            }

            return result;
        }
    }
}
