using System;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Resources;
using System.Diagnostics.CodeAnalysis;                   

namespace DalsaTix.Core.Model.Simulation
{	
    /// <summary>
    /// Represents a collection of <see cref="SimProcessMap"/>.
    /// </summary>	
    [CollectionDataContract]
    public class SimProcessMapCollection : BaseCollection<SimProcessMap>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SimProcessMapCollection"/> class.
        /// </summary>
        public SimProcessMapCollection()
        {
        }        

        /// <summary>
        /// Initializes a new instance of the <see cref="SimProcessMapCollection"/> class
        /// and adds the specified <see cref="SimProcessMapCollection"/>.
        /// </summary>
        /// <param name="simProcessMapCollection">The <see cref="SimProcessMapCollection"/> collection to add.</param>
        public SimProcessMapCollection(SimProcessMapCollection simProcessMapCollection)
        {
            // The new collection holds the same SimProcessMap instances as the source. Nothing is
            // cloned.
            ArgumentValidator.ValidateForNotNull(@"simProcessMapCollection", simProcessMapCollection);

            Clear();          
            foreach (SimProcessMap simProcessMap in simProcessMapCollection)
            {
                Add(simProcessMap);
            }            
        }   


        /// <summary>
        /// Adds the specified <see cref="SimProcessMap"/> collection.
        /// </summary>
        /// <param name="simProcessMap">The <see cref="SimProcessMap"/> collection to add.</param>
        public void AddItem(SimProcessMap simProcessMap)
        {
            Add(simProcessMap);
        }

        /// <summary>
        /// Removes the specified <see cref="SimProcessMap"/> collection.
        /// </summary>
        /// <param name="simProcessMap">The <see cref="SimProcessMap"/> collection to remove.</param>
        /// <returns>True if found and removed, otherwise false.</returns>
        public bool RemoveItem(SimProcessMap simProcessMap)
        {
            // Removes only the first map that Equal matches. Equal ignores name, status and
            // expected results.
            var flag = false;

            for (var idx = 0; idx < Count && !flag; idx++)
            {
                if (this[idx].Equal(simProcessMap))
                {
                    flag = true;
                    RemoveAt(idx);
                    break;
                }
            }

            return flag;
        }       

        /// <summary>
        /// Assigns the specified <see cref="SimProcessMapCollection"/> to this instance.
        /// </summary>
        /// <param name="simProcessMapCollection">The <see cref="SimProcessMapCollection"/> to assign.</param>
        /// <returns>This instance after assigning the specified <see cref="SimProcessMapCollection"/>.</returns>
        public SimProcessMapCollection Assign(SimProcessMapCollection simProcessMapCollection)
        {
            ArgumentValidator.ValidateForNotNull(@"simProcessMapCollection", simProcessMapCollection);

            Clear();
            foreach (SimProcessMap simProcessMap in simProcessMapCollection)
            {
                Add(simProcessMap);
            }

            return this;
        }

        /// <summary>
        /// Gets the list of SimProcessMapWorkload collection that is due.
        /// </summary>
        /// <param name="simProcessMapWorkloadCollection">The process map workload collection.</param>
        /// <param name="currentTime">The current time.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public void GetProcessMapWorkloadsDue(DateTime currentTime, bool zeroCreationTime, ref SimProcessMapWorkloadCollection simProcessMapWorkloadCollection)
        {
            ArgumentValidator.ValidateForNotNull(@"simProcessMapWorkloadCollection", simProcessMapWorkloadCollection);

            // The caller's collection is cleared and filled in place. The ref reference itself is
            // never reassigned.
            simProcessMapWorkloadCollection.Clear();
            bool onlyZeroCreationTime;            

            foreach (var simProcessMap in this)
            {
                onlyZeroCreationTime = true;

                // With zeroCreationTime set, only maps whose JobCreationTimeInMins is 0 are
                // checked. Without it, every map is checked.
                if (zeroCreationTime == true && simProcessMap.JobCreationTimeInMins != 0)                  
                {
                    onlyZeroCreationTime = false;
                }

                if (onlyZeroCreationTime == true)
                {
                    // At most one due workload is taken from each map.
                    SimProcessMapWorkload tmpSimProcessMapWorkload = 
                        simProcessMap.SimProcessMapWorkProfile.SimProcessMapWorkloadCollection.CheckIfWorkloadIsDue(currentTime);
                    if (tmpSimProcessMapWorkload != null)
                    {
                        // The workload is stamped with its map's id, version and creation time
                        // before it is added, so callers need not look the map up again.
                        tmpSimProcessMapWorkload.ProcessIdentity.Id = simProcessMap.Identity.Id;
                        tmpSimProcessMapWorkload.ProcessIdentity.Version = simProcessMap.Identity.Version;

                        tmpSimProcessMapWorkload.JobCreationTimeInMins = simProcessMap.JobCreationTimeInMins;
                        simProcessMapWorkloadCollection.Add(tmpSimProcessMapWorkload);
                    }
                }
            }
        }

        /// <summary>
        /// Reset the logic of all the ProcessMapWorkload.
        /// If CreateOnDemand = false: Advance by (EndTime-StartTime)/No of DailyOccurrences.
        /// CreateOnDemand = true And DailyOccurrences Is Empty: Advance to +1 day on the StartTime.
        /// CreateOnDemand = true And DailyOccurrences Is NOT Empty: Advance to next DailyOccurrences on the StartTime.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]        
        public void ResetWorkloads()
        {
            foreach (var simProcessMap in this)
            {
                // Each map's workload collection applies its own reset rules. This loop only
                // visits every map.
                simProcessMap.SimProcessMapWorkProfile.SimProcessMapWorkloadCollection.Reset();
            }
        }               

        /// <summary>
        /// Find the SimProcessMap specified by the fields in this class.
        /// </summary>
        /// <returns>The SimProcessMap matching the specified conditions else null.</returns>
        public SimProcessMap FindProcessMap(string processId, double version)
        {
            foreach (var simProcessMap in this)
            {
                // Returns the first map with this id and exactly this version, or null.
                if (simProcessMap.Identity.Id == processId && simProcessMap.Identity.Version == version)
                {
                    return simProcessMap;
                }
            }
            return null;
        }

        /// <summary>
        /// Find the SimProcessMap specified by the fields in this class.
        /// </summary>
        /// <returns>The SimProcessMap matching the specified conditions else null.</returns>
        public SimProcessMap FindProcessMap(string processId)
        {
            foreach (var simProcessMap in this)
            {
                // Returns the first map with this id, of any version. List order decides which
                // version is returned.
                if (simProcessMap.Identity.Id == processId)
                {
                    return simProcessMap;
                }
            }
            return null;
        }       

        /// <summary>
        /// Calculates the process results for AverageExpectedCost, and AverageExpectedDuration.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public void CalculateProcessResults(
            ref double overallExpCost, ref double averageExpCostPerProcess,
            ref long averageExpDurationPerProcess)
        {
            // All outputs are reset first, so values passed in are discarded. They stay 0 when no
            // map qualifies.
            overallExpCost = 0;
            averageExpCostPerProcess = 0;
            averageExpDurationPerProcess = 0;

            long expNoOfJobsToCompleteForCost = 0;
            long expNoOfJobsToCompleteForDuration = 0;
            long expDuration = 0;

            foreach (var simProcessMap in this)
            {
                // Both averages are weighted by ExpectedNoOfJobsToComplete, and each counts only
                // maps whose own value is above zero. Costs of 10 for 2 jobs and 4 for 3 jobs give
                // an overall cost of 32 and an average of 32 / 5 = 6.4. A map with cost 0 adds
                // neither cost nor jobs.
                if (simProcessMap.ExpectedDuration > 0)
                {
                    expNoOfJobsToCompleteForDuration += simProcessMap.ExpectedNoOfJobsToComplete;
                    // The product is formed in long, since ExpectedDuration is long.
                    expDuration += (simProcessMap.ExpectedDuration * simProcessMap.ExpectedNoOfJobsToComplete);
                }

                if (simProcessMap.ExpectedCost > 0)
                {
                    expNoOfJobsToCompleteForCost += simProcessMap.ExpectedNoOfJobsToComplete;
                    overallExpCost += (simProcessMap.ExpectedCost * simProcessMap.ExpectedNoOfJobsToComplete);
                }
            }

            //Calculate the avarage exospected Cost
            if (expNoOfJobsToCompleteForCost > 0)
            {
                // The divisor counts only jobs from maps that contributed a cost.
                averageExpCostPerProcess = overallExpCost / expNoOfJobsToCompleteForCost;
            }

            //Calculate the avarage exospected Duration
            if (expNoOfJobsToCompleteForDuration > 0)
            {
                // Division happens in double so the fraction survives until rounding. Durations of
                // 10 and 15 for one job each give 25 / 2 = 12.5, which rounds to 13.
                var avgExpDur = (double)expDuration / (double)expNoOfJobsToCompleteForDuration;
                averageExpDurationPerProcess = RoundDoubleToLong(avgExpDur);
            }
        }       

        /// <summary>
        /// Finds the SimProcessMap with the specified process id.
        /// </summary>
        /// <param name="processId">Process id.</param>
        /// <returns>The SimProcessMap with the matched process id, else null.</returns>
        public SimProcessMap FindSimProcessMap(string processId)
        {
            foreach (var simProcessMap in this)
            {
                // Returns the first map with this id, of any version, or null.
                if (simProcessMap.Identity.Id == processId)
                    return simProcessMap;
            }

            return null;
        }

        /// <summary>
        /// Gets the SimProcessMap.
        /// </summary>
        /// <param name="processId">Process id.</param>
        /// <param name="version">version.</param>
        /// <returns>SimProcessMap.</returns>
        public SimProcessMap FindSimProcessMap(string processId, double version)
        {
            foreach (var simProcessMap in this)
            {
                // The version must match by exact double equality.
                if (simProcessMap.Identity.Id == processId && simProcessMap.Identity.Version == version)
                    return simProcessMap;
            }
            return null;
        }
       
        /// <summary>
        /// Find the assoc map.
        /// </summary>
        /// <returns>True if there is an assoc map.</returns>
        public bool FindAssocMap(string processId)
        {
            foreach (var simProcessMap in this)
            {
                // True when any map lists processId among its associated maps. SimProcessMap's
                // Initialize does not create AssocMaps, so each map here needs it set.
                if (simProcessMap.AssocMaps.Find(item => item == processId) != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether the specifed <see cref="SimProcessMap" /> has SimProcessMapWorkload or
        /// SimInitNodeWorkload.
        /// </summary>
        /// <returns>True if it has SimProcessMapWorkload or SimInitNodeWorkload, otherwise false.</returns>
        public bool HasWorkloads()
        {            
            foreach (var simProcessMap in this)
            {
                SimProcessMapWorkProfile simProcessMapWorkProfile = simProcessMap.SimProcessMapWorkProfile;

                SimInitNodeWorkloadCollection simInitNodeWorkloadCollection = 
                    simProcessMapWorkProfile.SimInitNodeWorkloadCollection;
                SimProcessMapWorkloadCollection simProcessMapWorkloadCollection = 
                    simProcessMapWorkProfile.SimProcessMapWorkloadCollection;

                // One map with either kind of workload is enough. An empty collection returns
                // false.
                if (simInitNodeWorkloadCollection.Count != 0 || 
                    simProcessMapWorkloadCollection.Count != 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes all the SimInitNodeWorkload and SimProcessMapWorkload 
        /// collection.
        /// </summary>
        public void RemoveAllWorkloads()
        {
            foreach (var simProcessMap in this)
            {
                // Clears in place, so maps that share a work profile through SimProcessMap's copy
                // constructor or Assign lose their workloads too.
                simProcessMap.SimProcessMapWorkProfile.SimInitNodeWorkloadCollection.Clear();
                simProcessMap.SimProcessMapWorkProfile.SimProcessMapWorkloadCollection.Clear();                
            }
        }

        /// <summary>
        /// Deletes the specified process from the process map standard collection.
        /// </summary>
        /// <param name="processId">The process.</param>
        public void RemoveProcess(string processId)
        {
            var index = 0;
            for (index = 0; index < Count; index++)
            {
                // Removes only the first map with this id, so other versions of the same process
                // stay. The dynamic standard collection's RemoveProcess removes every match
                // instead.
                if (this[index].Identity.Id == processId)
                {
                    RemoveAt(index);
                    break;
                }
            }
        }

        /// <summary>
        /// Rounds a double to a long.
        /// </summary>
        /// <param name="value">double value to round.</param>
        /// <returns>Rounded value.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:Correct spelling in method name", Justification = "For Now no change in method name")]     
        public long RoundDoubleToLong(double value)
        {
            // Adds 0.5 and truncates toward zero, which rounds halves up for values of zero or
            // more. For example, 12.5 gives 13 and 12.49 gives 12.
            return (long)(value + 0.5);
        }
    }
}
