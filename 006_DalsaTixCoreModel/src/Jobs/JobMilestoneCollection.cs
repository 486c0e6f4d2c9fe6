using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Class defines job milestones collection
    /// </summary> 
    [CollectionDataContract]
    public class JobMilestoneCollection : BaseCollection<JobMilestone>
    {
        /// <summary>
        /// To find job milestone based on Milestone name
        /// </summary>
        /// <param name="milestoneName">of job milestone to be find</param>
        /// <returns>Job milestone</returns>
        public JobMilestone FindMilestone(string milestoneName)
        {
            // A linear scan that stops at the first match, so with duplicate names the earliest
            // milestone wins.
            int indexOf = -1;
            for (int i = 0; i < this.Count; i++)
            {
                JobMilestone milestone = this[i];
                // Ordinal, case-insensitive comparison: "Review" matches "REVIEW" whatever the
                // culture. A null name matches only a milestone whose Name is null.
                if (string.Compare(milestoneName, milestone.Name, System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    indexOf = i;
                    break;
                }
            }

            // Returns null when no milestone matches, including on an empty collection.
            return indexOf != -1 ? this[indexOf] : null;
        }
    }
}
