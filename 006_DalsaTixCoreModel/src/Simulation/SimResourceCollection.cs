/*
 * Holds the simulated resources and runs the per-step operations the simulation applies to all of
 * them. Query methods return new collections holding the same SimResource objects, so a change
 * made through a result also changes the resource here. UpdateResourcesWithSchedulesAboutToStart
 * and CalculateFinalStatusTime change statuses through SimResource.UpdateStatus, which is where
 * the time totals grow, and CalculateResourceResults then turns those totals into two whole-number
 * percentages. FindSimResource and RemoveResource match on Identity.Id, while RemoveItem matches
 * through SimResource.Equal, which also compares Productivity.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Core.Model.BusinessCalendars;

namespace DalsaTix.Core.Model.Simulation
{
    /// <summary>
    /// SimResourceCollection Class
    /// </summary>
    [CollectionDataContract]
    public class SimResourceCollection : BaseCollection<SimResource> 
    {
        /// <summary>
        /// Add resource to the collection
        /// </summary>
        /// <param name="simResource">resource Item</param>
        public void AddItem(SimResource simResource)
        {
            // Adds without any check, so the same object or another resource with the same Id can
            // appear more than once.
            this.Add(simResource);            
        }

        /// <summary>
        /// RemoveItem
        /// </summary>
        /// <param name="simResource">resource</param>
        /// <returns>true if item was removed; false if not</returns>
        public bool RemoveItem(SimResource simResource)
        {
            bool simulationDataFound = false;
            // At most one item is removed: the loop stops at the first match through both the flag
            // and the break.
            for (int index = 0; (index < this.Count) && !simulationDataFound; index++)
            {
                // Equal compares Id and Productivity, so this removes the first resource that
                // matches on both, which need not be the same object as the argument.
                if (this[index].Equal(simResource))
                {
                    simulationDataFound = true;
                    this.RemoveAt(index);
                    break;
                }
            }
            return simulationDataFound;
        }

        /// <summary>
        /// Assign
        /// </summary>
        /// <param name="simResourceCollection">instance of simResourceCollection</param>
        /// <returns></returns>
        public SimResourceCollection Assign(SimResourceCollection simResourceCollection)
        {
            ArgumentValidator.ValidateForNotNull("simResourceCollection", simResourceCollection);
            // Replaces the contents with the source's object references; the resources themselves
            // are not copied.
            this.Clear();

            foreach (SimResource resourceObj in simResourceCollection)
            {
                this.Add(resourceObj);
            }

            return this;
        }

        /// <summary>
        /// GetResourcesThatCompletedForStatus
        /// </summary>
        /// <param name="currentTime">currentTime</param>
        /// <param name="status">status to check on</param>
        /// <returns>SimResourceCollection</returns>
        public SimResourceCollection GetResourcesThatCompletedForStatus(System.DateTime currentTime, short status)
        {
            // The result holds the same SimResource objects as this collection, not copies.
            var simResourceCollection = new SimResourceCollection();
            foreach (SimResource simResource in this)
            {
                if (simResource.Status == status)
                {
                    // Uses <=, so a resource whose status is due to complete exactly at
                    // currentTime counts as completed.
                    if (simResource.StatusCompletedTime <= currentTime)
                    {
                        simResourceCollection.Add(simResource);
                    }
                }
            }
            return simResourceCollection;
        }


        /// <summary>
        /// CalculateResourceResults
        /// </summary>
        /// <param name="averagePercentResUtilVSAvail">averagePercentResUtilVSAvail</param>
        /// <param name="averagePercentResUtilVSTime">averagePercentResUtilVSTime</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        public void CalculateResourceResults(ref long averagePercentResUtilVSAvail, ref long averagePercentResUtilVSTime)
        {
            // Both outputs are reset first, so an empty collection returns 0 and 0.
            averagePercentResUtilVSAvail = 0;
            averagePercentResUtilVSTime = 0;
            long avgResUtilVsAvail = 0;
            long avgResUtilVsTime = 0;
            long avgResUtilVsTime1 = 0;

            foreach( SimResource simResource in this )
            {
                // The numerator counts Busy plus Creation minutes; the first denominator adds
                // Inactive minutes, and the second also adds Scheduled minutes.
                avgResUtilVsAvail += simResource.TimeSpentBusy + simResource.TimeSpentCreation;
                avgResUtilVsTime += ( simResource.TimeSpentBusy + simResource.TimeSpentCreation + simResource.TimeSpentInactive );
                avgResUtilVsTime1 += ( simResource.TimeSpentBusy + simResource.TimeSpentCreation + simResource.TimeSpentInactive + simResource.TimeSpentScheduled  );
            }

            double avgResUtilVsAvailDouble = 0.0;
            double avgResUtilVsTimeDouble = 0.0;
            double avgResUtilVsTime1Double = 0.0;
            if (this.Count > 0)
            {
                // Each sum is divided by the same count, so the ratios below equal the ratios of
                // the raw sums; the Count check only avoids dividing by zero on an empty
                // collection.
                avgResUtilVsAvailDouble = (double) avgResUtilVsAvail/(double) this.Count;
                avgResUtilVsTimeDouble = (double) avgResUtilVsTime/(double) this.Count;
                avgResUtilVsTime1Double = (double) avgResUtilVsTime1/(double) this.Count;                
            }
            double averagePercentResUtilVsAvailDouble = 0.0;
            double averagePercentResUtilVsTimeDouble = 0.0;
            // A zero denominator leaves that ratio at 0 instead of dividing by zero.
            if( avgResUtilVsTimeDouble > 0 )
            {
                averagePercentResUtilVsAvailDouble = avgResUtilVsAvailDouble / avgResUtilVsTimeDouble;
            }
            if( avgResUtilVsTime1Double > 0 )
            {
                averagePercentResUtilVsTimeDouble = avgResUtilVsAvailDouble / avgResUtilVsTime1Double;
            }
            // Ratios become percentages rounded half up. Example: resource A has busy 30, creation
            // 10, inactive 60, scheduled 0, and resource B has busy 20, creation 0, inactive 80,
            // scheduled 100. The sums are 60, 200 and 300, giving 30 for the first output and 20
            // for the second.
            averagePercentResUtilVSAvail = RoundDoubleToLong( averagePercentResUtilVsAvailDouble * 100 );
            averagePercentResUtilVSTime = RoundDoubleToLong( averagePercentResUtilVsTimeDouble * 100 );
        }
        
        /// <summary>
        /// Get Resources That Are Using Status
        /// </summary>
        /// <param name="status">status</param>
        /// <returns>SimResourceCollection</returns>
        public SimResourceCollection GetResourcesUsingStatus(short status)
        {
            var simResourceCollection = new SimResourceCollection();
            foreach (SimResource simResource in this)
            {
                if (simResource.Status == status)
                {
                    simResourceCollection.Add(simResource);
                }
            }
            return simResourceCollection;
        }

        /// <summary>
        /// Update Resources With Schedules About To Start
        /// </summary>
        /// <param name="currentTime">currentTime</param>
        /// <param name="useBusinessCalendar">useBusinessCalendar</param>
        /// <param name="businessCalendar">businessCalendar</param>
        /// <param name="finalTime">final Time</param>
        public void UpdateResourcesWithSchedulesAboutToStart(System.DateTime currentTime, bool useBusinessCalendar, BusinessCalendar businessCalendar, bool finalTime)
        {           
            // For each resource at most one schedule is acted on: the first in its collection
            // whose ActualStartTime equals currentTime exactly.
            foreach (SimResource simResource in this)
            {
                bool scheduleAboutToStart = false;
                // A placeholder instance is needed because CheckIfScheduleAboutToStart rejects a
                // null argument; it is replaced by the matching schedule when one is found.
                var scheduledSimResource = new SimResourceSchedule();
                scheduleAboutToStart = simResource.SimResourceScheduleCollection.CheckIfScheduleAboutToStart(currentTime, ref scheduledSimResource);
                // resource schedule about to start
                if (scheduleAboutToStart)
                {
                    System.DateTime scheduleEndCompletedTime = scheduledSimResource.ActualEndTime;
                    // On the final time step the scheduled status is set to complete at
                    // currentTime instead of at the schedule's end.
                    if (finalTime)
                    {
                        scheduleEndCompletedTime = currentTime;
                    }
                    // Moves the resource into status 4; UpdateStatus first charges the time since
                    // its last change to the status it is leaving.
                    simResource.UpdateStatus(4, currentTime, scheduleEndCompletedTime, useBusinessCalendar,
                                                 businessCalendar);
                }
            }                     
        }

        /// <summary>
        /// Calculate final status and time
        /// </summary>
        /// <param name="currentTime">currentTime</param>
        /// <param name="useBusinessCalendar">useBusinessCalendar</param>
        /// <param name="businessCalendar">businessCalendar</param>
        public void CalculateFinalStatusTime(System.DateTime currentTime, bool useBusinessCalendar, BusinessCalendar businessCalendar)
        {                      
            foreach (SimResource simResource in this)
            {
                // Resources whose status completes exactly at currentTime are left alone; every
                // other resource goes to status 2 with completion at currentTime, which charges
                // its open minutes to the status it was in.
                if (simResource.StatusCompletedTime != currentTime)
                {
                    simResource.UpdateStatus(2, currentTime, currentTime, useBusinessCalendar,
                                             businessCalendar);
                }
            }            
        }

        /// <summary>
        /// FindSimResource by Id
        /// </summary>
        /// <param name="resourceId">resource Id</param>
        /// <returns>SimResource</returns>
        public SimResource FindSimResource(string resourceId)
        {
            // Returns the first resource whose Identity.Id equals resourceId under the
            // case-sensitive string == comparison.
            return this.Find(testSimResource => testSimResource.Identity.Id == resourceId);
        }

        /// <summary>
        /// Sort by Resource Name
        /// </summary>
        public void SortByResourceName()
        {
            // Sorts a copy with SimResource.CompareTo, by name ignoring case, and then reloads
            // this collection from it; Assign clears the collection again before adding.
            var sortedSimResourceCollection = new SimResourceCollection();
            sortedSimResourceCollection.AddRange(this);
            sortedSimResourceCollection.Sort();
            this.Clear();
            this.Assign(sortedSimResourceCollection);
        }

        /// <summary>
        /// HasUnavailabilitySchedules
        /// </summary>
        /// <returns>bool indicating if any resource has schedule data</returns>
        public bool HasUnavailabilitySchedules()
        {
            foreach (SimResource simResource in this)
            {
                // Returns on the first resource with at least one schedule, so an empty collection
                // gives false.
                if (simResource.SimResourceScheduleCollection.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// RemoveAllSchedules
        /// </summary>
        public void RemoveAllSchedules()
        {
            foreach (SimResource simResource in this)
            {
                // Schedule collections can be shared between resources made by the copy
                // constructor or Assign, so clearing one here also empties the others that share
                // it.
                simResource.SimResourceScheduleCollection.Clear();
            }
        }

        /// <summary>
        /// RemoveResource
        /// </summary>
        /// <param name="resourceID"></param>
        public void RemoveResource(string resourceID)
        {
            // Walks backwards so that RemoveAt does not shift unvisited items; every resource with
            // a matching Id is removed, not only the first.
            for (int index = Count - 1; index >= 0; index--)
            {
                if (this[index].Identity.Id == resourceID)
                {
                    this.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// RoundDoubleToLong
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>Rounded double to long value</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:Correct spelling in method name", Justification = "For Now no change in method name")]
        public long RoundDoubleToLong(double value)
        {
            // Rounds half up by adding 0.5 and truncating: 29.5 gives 30 and 29.4 gives 29; for
            // negative input the truncation is toward zero, so -0.7 gives 0.
            return (long) (value + 0.5);
        }
    }
}
