using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Collection class for jobs holding on job instances
    /// </summary>
    [CollectionDataContract]
    public class JobCollection : BaseCollection<Job>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public JobCollection():base()
        {
        }

        /// <summary>
        /// Method to initializes new instance of the job collection class that contain specified collection.
        /// </summary>
        /// <param name="collection"> Collection of the jobs</param>
        public JobCollection(IEnumerable<Job> collection):base(collection)
        {
        }
    }
}
