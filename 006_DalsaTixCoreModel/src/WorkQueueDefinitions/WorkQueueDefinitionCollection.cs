using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    [CollectionDataContract]
    public class WorkQueueDefinitionCollection : BaseCollection<WorkQueueDefinition>
    {
        /// <summary>
        /// Adds each work queue definition whose identity id is not held yet.
        /// </summary>
        public void AddUniqueData(IEnumerable<WorkQueueDefinition> workQueueDefinitions)
        {
            if (workQueueDefinitions != null)
            {
                foreach (WorkQueueDefinition workQueueDefinition in workQueueDefinitions)
                {
                    if (workQueueDefinition != null && Find(x => x.Identity.Id == workQueueDefinition.Identity.Id) == null)
                    {
                        this.Add(workQueueDefinition);
                    }
                }
            }
        }
    }
}
