using System;

using Agility.Common.Validation;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Simulation
{
    /// <summary>
    /// A collection of SimProcessMapWorkloads.
    /// </summary>
    [CollectionDataContract]
    public class SimProcessMapWorkloadCollection : BaseCollection<SimProcessMapWorkload>
    {
        #region Public Methods

        /// <summary>
        /// AddItem
        /// </summary>
        /// <param name="simProcessMapWorkload">The Sim Process Map Workload</param>
        public void AddItem(SimProcessMapWorkload simProcessMapWorkload)
        {
            // There is no null or duplicate check, so the same settings may appear more than once.
            Add(simProcessMapWorkload);
        }

        /// <summary>
        /// Remove Item
        /// </summary>
        /// <param name="simProcessMapWorkload">The Sim Process Map Workload</param>
        /// <returns>True if found and removed</returns>
        public bool RemoveItem(SimProcessMapWorkload simProcessMapWorkload)
        {
            bool status = false;

            // Matches with Equal, so the first item with the same settings is removed, which need
            // not be the instance passed. At most one item is removed, and an empty collection
            // returns false.
            for (int index = 0; index < Count && !status; index++)
            {
                if (this[index].Equal(simProcessMapWorkload))
                {
                    status = true;
                    this.RemoveAt(index);
                    break;
                }
            }

            return status;
        }

        /// <summary>
        /// Assign a simProcessMapWorkloadCollection to this instance
        /// </summary>
        /// <param name="simProcessMapWorkloadCollection">A SimProcessMapWorkloadCollection instance.</param>
        /// <returns>Returns this instance.</returns>
        public SimProcessMapWorkloadCollection Assign(SimProcessMapWorkloadCollection simProcessMapWorkloadCollection)
        {
            ArgumentValidator.ValidateForNotNull("simProcessMapWorkloadCollection", simProcessMapWorkloadCollection);

            // Items are added as the same instances, not copies, so changes made through either
            // collection are seen in both.
            Clear();
            foreach (SimProcessMapWorkload spmw in simProcessMapWorkloadCollection)
            {
                this.Add(spmw);
            }

            return this;
        }

        /// <summary>
        /// Gets the number of SimProcessMapWorkloads that has the same settings
        /// </summary>
        /// <param name="simProcessMapWorkload">SimProcessMapWorkload</param>
        /// <returns>The number of matching SimProcessMapWorkloads.</returns>
        public long GetNoOfMatchingWorkloads(SimProcessMapWorkload simProcessMapWorkload)
        {
            ArgumentValidator.ValidateForNotNull("simProcessMapWorkload", simProcessMapWorkload);

            long count = 0;

            foreach (SimProcessMapWorkload sPMW in this)
            {
                // The argument's UseAbsoluteTime picks the rule for every item, whatever each
                // item's own mode. If the argument is itself in the collection, it counts itself.
                if (simProcessMapWorkload.UseAbsoluteTime)
                {
                    // Rebuilt from whole fields to drop fractions of a second, so 09:00:05.250 and
                    // 09:00:05.900 match, while 09:00:05 and 09:00:06 do not.
                    DateTime expectedAbsoluteStartTimeWithoutSeconds = new DateTime(
                        sPMW.StartTime.Year,
                        sPMW.StartTime.Month,
                        sPMW.StartTime.Day,
                        sPMW.StartTime.Hour,
                        sPMW.StartTime.Minute,
                        sPMW.StartTime.Second);
                    DateTime startAbsoluteStartTimeWithoutSeconds = new DateTime(
                        simProcessMapWorkload.StartTime.Year,
                        simProcessMapWorkload.StartTime.Month,
                        simProcessMapWorkload.StartTime.Day,
                        simProcessMapWorkload.StartTime.Hour,
                        simProcessMapWorkload.StartTime.Minute,
                        simProcessMapWorkload.StartTime.Second);
                    if (expectedAbsoluteStartTimeWithoutSeconds == startAbsoluteStartTimeWithoutSeconds)
                    {
                        count++;
                    }
                }
                else
                {
                    if (sPMW.TimeToStartInMins == simProcessMapWorkload.TimeToStartInMins)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Gets a value indicating whether a work load is due or not
        /// </summary>
        /// <param name="currentTime">The time to check against.</param>
        /// <returns>A SimProcessMapWorkload that is due, otherwise null.</returns>
        public SimProcessMapWorkload CheckIfWorkloadIsDue(DateTime currentTime)
        {
            // Returns the first due workload in collection order, so after SortByActualStartTime
            // the earliest start wins. Returns null when none is due or the collection is empty.
            foreach (SimProcessMapWorkload sPMW in this)
            {
                if (sPMW.IsDue(currentTime))
                {
                    return sPMW;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the NoOfJobsExpectedToCreate for all the work loads
        /// </summary>
        /// <returns>Returns the NoOfJobsExpectedToCreate</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        public long GetNoOfJobsExpectedToCreate()
        {
            // Summed as long, so adding many int counts cannot overflow.
            long count = 0;
            foreach (SimProcessMapWorkload sPMW in this)
            {
                count = count + sPMW.NoOfJobsExpectedToCreate;
            }

            return count;
        }

        /// <summary>
        /// Reset all the work loads to the start time
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        public void Reset()
        {
            foreach (SimProcessMapWorkload sPMW in this)
            {
                sPMW.Reset();
            }
        }

        /// <summary>
        /// Sort the collection by the actual start times
        /// </summary>
        public void SortByActualStartTime()
        {
            // Sorts a temporary copy by ActualStartTime, as CompareTo defines, then refills this
            // collection with the same instances in the new order.
            SimProcessMapWorkloadCollection simProcessMapWorkloadCollection = new SimProcessMapWorkloadCollection();
            simProcessMapWorkloadCollection.AddRange(this);
            simProcessMapWorkloadCollection.Sort();
            Clear();
            Assign(simProcessMapWorkloadCollection);
        }
        #endregion
    }
}
