using System.Runtime.Serialization;
using System.Security.Permissions;
using Agility.Common;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// The Model class to represent a collection of process activities.
    /// </summary>
    [CollectionDataContractAttribute(Namespace=Constants.TaldeRoNamespace)]
    public class ProcessActivitySummaryCollection : BaseCollection<ProcessActivitySummary>
    {
        /// <summary>
        /// Adds a process activity to the collection if the process activity doesn't currently exist in the collection.
        /// </summary>
        /// <param name="processActivity">The ProcessActivitySummary to add to the collection.</param>
        public void AddUniqueProcessActivity(ProcessActivitySummary processActivity)
        {
            // Duplicates are matched on ProcessId and NodeId only, so other differing fields do
            // not make an item unique. This throws if either identity is null.
            ProcessActivitySummary tempProcessActivity = this.Find(delegate(ProcessActivitySummary testProcessActivity)
            {
                return ((testProcessActivity.ProcessActivityIdentity.ProcessId == processActivity.ProcessActivityIdentity.ProcessId) &&
                    (testProcessActivity.ProcessActivityIdentity.NodeId == processActivity.ProcessActivityIdentity.NodeId));
            });
            
            // If a match already exists, the new item is dropped and the existing one is kept
            // unchanged.
            if (tempProcessActivity == null)
            {
                this.Add(processActivity);
            }
        }

        /// <summary>
        /// Adds a range of process activities to the collection if the an equal process activity doesn't currently exist in the collection.
        /// </summary>
        /// <param name="activitiesCollection">The ProcessActivitySummaryCollection to add to the collection.</param>
        public void AddUniqueRange(ProcessActivitySummaryCollection activitiesCollection)
        {
            // A null or empty input is ignored without error.
            if ((activitiesCollection != null) && (activitiesCollection.Count > 0))
            {
                foreach(ProcessActivitySummary processActivitySummary in activitiesCollection)
                {
                    // Each item is checked against the collection as it grows, so duplicates
                    // inside the input are also added only once.
                    AddUniqueProcessActivity(processActivitySummary);
                }
            }
        }
    }
}
