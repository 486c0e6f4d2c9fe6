namespace  DalsaTix.Core.Model.Resources
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    /// <summary>
    /// The worker group resource collection class.
    /// </summary>
    [CollectionDataContract]
    public class WorkerGroupResourceCollection : BaseCollection<WorkerGroupResource>
    {
        /// <summary>
        /// Adds unique Data.
        /// </summary>
        /// <param name="workerGroupResourceCollection">
        /// Worker group resource collection.
        /// </param>
        public void AddUniqueData(WorkerGroupResourceCollection workerGroupResourceCollection)
        {
            ArgumentValidator.ValidateForNotNull("workerGroupResourceCollection", workerGroupResourceCollection);

            foreach (WorkerGroupResource resource in workerGroupResourceCollection)
            {
                // Ids are compared case-sensitively here, unlike SubordinateCollection; resources
                // already held or repeated in the input are skipped.
                if (this.Find(ep => ep.Identity.Id == resource.Identity.Id) == null)
                {
                    this.Add(resource);
                }
            }
        }

        /// <summary>
        /// Adds automatic data item.
        /// </summary>
        /// <param name="workerGroupResource">
        /// Worker group resource.
        /// </param>
        public void AddUniqueDataItem(WorkerGroupResource workerGroupResource)
        {
            ArgumentValidator.ValidateForNotNull("workerGroupResource", workerGroupResource);
            // The first group with a given id wins, and a later duplicate is ignored rather than
            // replacing it.
            if (this.Find(ep => ep.Identity.Id == workerGroupResource.Identity.Id) == null)
            {
                this.Add(workerGroupResource);
            }
        }
    }
}
