using System.Runtime.Serialization;

using DalsaTix.Common.Xml;

using Agility.Common;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Resources
{
    /// <summary>
    /// A collection of workers with de-duplication by Identity.Id.
    /// </summary>
    [CollectionDataContract]
    public class WorkerResourceCollection : BaseCollection<WorkerResource>
    {
        /// <summary>
        /// Adds only the non existing worker resources to collection.
        /// </summary>
        /// <param name="workerResourceCollection">The worker resource collection.</param>
        public void AddUniqueData(WorkerResourceCollection workerResourceCollection)
        {
            ArgumentValidator.ValidateForNotNull("workerResourceCollection", workerResourceCollection);

            foreach (WorkerResource workerResource in workerResourceCollection)
            {
                // Each item is compared against the growing collection, so duplicates inside the
                // source collection are also added only once. Ids are compared with ordinal,
                // case-sensitive string equality.
                if (Find(ep => ep.Identity.Id == workerResource.Identity.Id) == null)
                {
                    this.Add(workerResource);
                }
            }
        }

        /// <summary>
        /// Adds the unique date item.
        /// </summary>
        /// <param name="workerResource">The worker resource.</param>
        public void AddUniqueDataItem(WorkerResource workerResource)
        {
            ArgumentValidator.ValidateForNotNull("workerResource", workerResource);

            if (Find(ep => ep.Identity.Id == workerResource.Identity.Id) == null)
            {
                this.Add(workerResource);
            }
        }
    }
}
