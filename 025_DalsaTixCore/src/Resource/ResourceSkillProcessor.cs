/*
 * Works out which people can take a set of activities between two dates, and returns them as an
 * AvailableResources result with team entries and on-loan entries. Both public entry points read
 * the activities' highest skill and security thresholds, find the requesting resource's working
 * group and filter candidates by those levels. The first starts from the direct subordinates; the
 * second starts from the people rated for every process the activities use. Each candidate's
 * workload comes from a work queue overview and its working time from a business calendar. On-loan
 * people of the working group are read, adjacent rows for one person are merged, and the summed
 * loan minutes set TimeAvailable.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using System;
using System.Collections.Generic;
using System.Transactions;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Factories;

namespace DalsaTix.Core.Resource
{
    public partial class ResourceSkillProcessor
    {


        /// <summary>
        /// Builds availability for the direct subordinates of the resource, or for the resource
        /// alone when it has none, plus the on-loan people of its working group. The identity and
        /// the activities are validated as not null; the dates are passed on unchecked.
        /// </summary>
        public AvailableResources GetAvailableResourcesForActivities(ResourceIdentity resourceIdentity,
                                                                             ActivityDataCollection activities,
                                                                             DateTime startDate,
                                                                             DateTime endDate)
        {

            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("activities", activities);

            var outputResources = new AvailableResources();
            // GetRequiredDirectSubordinates always returns a new collection, deduplicated by Id
            // and sorted, so Count can be read without a null check.
            SubordinateCollection directSubordinates = GetRequiredDirectSubordinates(resourceIdentity);
            // With no subordinates the resource stands in for its own team, so a lone worker still
            // gets an availability entry. Only the Id is copied onto this entry, not the name.
            if (directSubordinates.Count == 0)
            {
                var item = new DalsaTix.Core.Model.Resources.Subordinate();
                item.Identity.Id = resourceIdentity.Id;
                directSubordinates.Add(item);
            }

            var activityReader = new Activities.ActivityReader();
            // Reduces all activities to their highest skill and security demand, so one pair of
            // thresholds applies to every candidate below.
            var thresHoldOutput = activityReader.GetAllActivitiesInfo(activities);
            // Filtering before the loop means the workload and calendar reads run only for people
            // who pass the level check. The collection is changed in place.
            this.FilterResourcesBasedOnSecurityAndServerSkillLevelUsageSetting(thresHoldOutput.MaxSkill, thresHoldOutput.MaxSecurity, directSubordinates);
            
            var queriedResourceIdentity = new ResourceIdentity();
            var resourceReader = new ResourceReader();
            // The working group, not the requesting resource, drives both the calendar settings
            // and the on-loan query. An empty group Id later skips the on-loan read.
            var resourceIdentityResult = resourceReader.GetWorkingGroupForResource(resourceIdentity.Id);
            queriedResourceIdentity.Id = resourceIdentityResult.Id;
           
            // Always true in this method, so every calendar lookup runs with the working group as
            // the on-loan group.
            bool useOnLoanGroupResourceIdentity = true;
            // Starts false and is set true only before the on-loan pass, where the loan duration
            // replaces the calendar time in TimeAvailable.
            bool addDuration = false;

          

            
            // Only Id and Name are copied, and GetAvailableResources reads nothing else from these
            // entries.
            ResourceProcessSkillLevelCollection resourceProcessSkillLevelCollection = new ResourceProcessSkillLevelCollection();
            foreach (var resource in directSubordinates)
            {
                var item = new ResourceProcessSkillLevel();
                item.Identity = new ResourceIdentity();
                item.Identity.Id = resource.Identity.Id;
                item.Identity.Name = resource.Identity.Name;
                resourceProcessSkillLevelCollection.Add(item);
            }
           

            outputResources.AvailableTeamResources = this.GetAvailableResources(useOnLoanGroupResourceIdentity, queriedResourceIdentity, resourceProcessSkillLevelCollection, startDate, endDate);

            // Stays null when the working group has no Id. In that case the merge is skipped, the
            // level filter returns at once on null, and GetOnLoanAvailableResources returns an
            // empty collection.
            ResourceOnLoanCollection availableOnLoanResources = null;
            if (!string.IsNullOrEmpty(queriedResourceIdentity.Id))
            {
                availableOnLoanResources = resourceReader.GetResourcesOnLoanBetweenDates(startDate, endDate, queriedResourceIdentity);

            }
            if(availableOnLoanResources!=null && availableOnLoanResources.Count>0)
            {
                // The merge must run before the filter and the timing, so that each person is
                // checked and timed once with one summed duration. Only neighbouring rows are
                // combined.
                MergeOnLoanEntriesForSameResource(ref availableOnLoanResources);
            }
          
            FilterResourcesBasedOnSecurityAndServerSkillLevelUsageSetting(thresHoldOutput.MaxSkill, thresHoldOutput.MaxSecurity, availableOnLoanResources);
            addDuration = true;

            // In these entries TimeAvailableTotalSeconds still comes from the calendar, while
            // TimeAvailable comes from the summed loan minutes.
            outputResources.OnLoanResources = this.GetOnLoanAvailableResources(useOnLoanGroupResourceIdentity, queriedResourceIdentity, availableOnLoanResources, startDate, endDate, addDuration);

      

            return outputResources;
        }

        /// <summary>
        /// Variant for process level skills. Candidates are the people rated for the processes the
        /// activities use, narrowed to the direct subordinates, or to the resource itself when it
        /// has none. Both reference arguments are validated as not null.
        /// </summary>
        public AvailableResources GetAvailableResourcesForActivitiesUsingProcessLevelSkill(ResourceIdentity resourceIdentity,
                                                                                                   ActivityDataCollection activities,
                                                                                                   DateTime startDate,
                                                                                                   DateTime endDate)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("activities", activities);

            // Collects one entry per person across all processes. ProcessIdCount records how many
            // of the distinct processes returned that person.
            var firstPassOutputAvailableResources = new ResourceAvailabilityCollection();
            var outputAvailableResources = new ResourceAvailabilityCollection();
            var outputResourcesOnLoan = new OnLoanResourceAvailabilityCollection();

            var activityReader = new Activities.ActivityReader();
            ActivityThresholdOutput thresHoldOutput = activityReader.GetAllActivitiesInfo(activities);

            var queriedResourceIdentity = new ResourceIdentity();
            var resourceReader = new ResourceReader();
            var workingResourceIdentity = resourceReader.GetWorkingGroupForResource(resourceIdentity.Id);
            queriedResourceIdentity.Id = workingResourceIdentity.Id;

            // Remembers processes already queried, so a process shared by several activities is
            // read only once. A process is queried only when FindStringBasedOnName gives null or
            // empty for its Id.
            StringCollection processIdList = new StringCollection();
            for (int counterIndex = 0; counterIndex < activities.Count; counterIndex++)
            {
                string processId = activities[counterIndex].ProcessId;
                if (string.IsNullOrEmpty(processIdList.FindStringBasedOnName(processId)))
                {
                    processIdList.Add(processId);
                    var internalProcessIdentity = new ProcessIdentity();
                    internalProcessIdentity.Id = processId;
                    // The extension method at the end of the file measures each person the
                    // repository rates for this process at MaxSkill. It uses the working group as
                    // the on-loan group for the calendars.
                    ResourceAvailabilityCollection inputAvailableResources = resourceReader.GetAvailableResourcesWithSkillLevelForProcess(queriedResourceIdentity, internalProcessIdentity,
                                                                                                                                                        thresHoldOutput.MaxSkill, startDate, endDate);

                    this.AppendAvailableResources(inputAvailableResources, firstPassOutputAvailableResources);
                }
            }

            // Example: activities use processes A, B and A, so two processes are listed. A person
            // returned for both A and B has ProcessIdCount 2 and stays; a person returned only for
            // A has 1 and is dropped. With one process every count is 1, so the step is skipped.
            if (processIdList.Count > 1)
            {
                if (firstPassOutputAvailableResources != null)
                {
                    if (firstPassOutputAvailableResources.Count > 0)
                    {
                        this.FilterResourcesBasedOnProcessCount(processIdList.Count, firstPassOutputAvailableResources);
                    }
                }
            }

            // Read after the process pass and used only to narrow the candidates already measured,
            // so no extra workload reads are made for subordinates outside the skilled list.
            SubordinateCollection requiredSubordinates = this.GetRequiredDirectSubordinates(resourceIdentity);
            bool addDuration = false;
            if (requiredSubordinates == null)
            {
                requiredSubordinates = new SubordinateCollection();
            }

            // Writes into outputAvailableResources. With subordinates, the output follows their
            // sorted order; without them, only the resource's own entry can appear.
            this.GetResourcesAvailableAfterFilter(resourceIdentity.Id, processIdList.Count, firstPassOutputAvailableResources, requiredSubordinates, outputAvailableResources);
            // The level filter runs after the narrowing, so resource details are fetched only for
            // the people who remain.
            this.FilterResourcesBasedOnSecurityAndServerSkillLevelUsageSetting(thresHoldOutput.MaxSkill, thresHoldOutput.MaxSecurity, outputAvailableResources);

            // Starts empty rather than null, so the Count checks below hold when no read happens.
            // The null checks also cover a read that gives null.
            var availableOnLoanResources = new ResourceOnLoanCollection();
            if (!string.IsNullOrEmpty(queriedResourceIdentity.Id))
            {
                availableOnLoanResources = resourceReader.GetResourcesOnLoanBetweenDates(startDate, endDate, queriedResourceIdentity);
                if (availableOnLoanResources!=null && availableOnLoanResources.Count>0)
                {
                    this.MergeOnLoanEntriesForSameResource(ref availableOnLoanResources);
                }
            }
            // Set before the on-loan overload is called, so each matched person takes
            // TimeAvailable from its summed loan minutes.
            addDuration = true;
            if(availableOnLoanResources!=null && availableOnLoanResources.Count >0)
            {
                // The collection is non-empty here, so the overload matches on-loan ids against
                // the first-pass entries. An on-loan person who was not returned for the processes
                // is left out.
                this.GetResourcesAvailableAfterFilter(resourceIdentity.Id, processIdList.Count, addDuration, firstPassOutputAvailableResources, availableOnLoanResources, outputResourcesOnLoan);
                this.FilterResourcesBasedOnSecurityAndServerSkillLevelUsageSetting(thresHoldOutput.MaxSkill, thresHoldOutput.MaxSecurity, outputResourcesOnLoan);
            }

            
            // Copies both lists into a new result with new identity objects, so callers do not
            // hold the identity objects of the working entries.
            return this.PrepareResourceInfo(outputAvailableResources, outputResourcesOnLoan);
        }

     

        /// <summary>
        /// Measures each listed resource with work queue totals for the period and working seconds
        /// from its business calendar. An empty list gives an empty collection. The list itself is
        /// validated as not null before the loop.
        /// </summary>
        public ResourceAvailabilityCollection GetAvailableResources(bool useOnLoanGroupResourceIdentity,
                                                                    ResourceIdentity onLoanGroupResourceIdentity,
                                                                    ResourceProcessSkillLevelCollection resourceProcessSkillLevelCollection,
                                                                    DateTime startDate,
                                                                    DateTime endDate)
        {
            // The on-loan group is validated only when it will be used. With the flag false, a
            // null group is allowed and the calendar gets no group Id.
            if (useOnLoanGroupResourceIdentity)
            {
                ArgumentValidator.ValidateForNotNull("onLoanGroupResourceIdentity", onLoanGroupResourceIdentity);
            }
            ArgumentValidator.ValidateForNotNull("resourceProcessSkillLevelCollection", resourceProcessSkillLevelCollection);

            var outputResourceAvailabilityCollection = new ResourceAvailabilityCollection();

            if (resourceProcessSkillLevelCollection != null)
            {
                foreach (ResourceProcessSkillLevel resourceProcessSkillLevel in resourceProcessSkillLevelCollection)
                {
                    string resourceId = resourceProcessSkillLevel.Identity.Id;
                    string resourceName = resourceProcessSkillLevel.Identity.Name;

                    // A new reader and filter are built for each resource, so the filter's
                    // ResourceId is set fresh for each person.
                    var workQueueReader = new WorkQueue.WorkQueueReader();
                    var jobActivityFilter = new JobActivityFilter();
                    jobActivityFilter.GetWorkloadData = true;
                    jobActivityFilter.GetWorkQueueDefinitionWorkloads = true;
                    jobActivityFilter.UseCombinedWorkQueue = false;
                    // Only the start date is flagged for use. EndDateTime is filled in, but
                    // UseEndDate is off.
                    jobActivityFilter.UseStartDate = true;
                    jobActivityFilter.UseEndDate = false;
                    jobActivityFilter.StartDateTime = startDate;
                    jobActivityFilter.EndDateTime = endDate;
                    jobActivityFilter.ResourceId.Id = resourceId;
                    jobActivityFilter.UseResourceId = true;
                    jobActivityFilter.GetIndividualWorkQueue = true;
                    var workQueueOverview = workQueueReader.GetWorkQueueOverview(resourceProcessSkillLevel.Identity, jobActivityFilter);

                    // Both stay zero when no overview comes back, so a person with no queue still
                    // gets an entry with zero workload.
                    int resourceIndividualWorkload = 0;
                    int resourceIndividualActivityCount = 0;

                    if (workQueueOverview != null)
                    {
                        resourceIndividualWorkload = workQueueOverview.IndividualWorkloadTotalSeconds;
                        resourceIndividualActivityCount = workQueueOverview.IndividualActivityCount;
                    }


                    // The on-loan flag and group are handed to the calendar as
                    // UseOnLoanGroupResourceID and OnLoanGroupResourceID.
                    int resourceTimeAvailable = this.GetWorkingSecondsBetweenDatesForResource(resourceId, startDate, endDate,useOnLoanGroupResourceIdentity, onLoanGroupResourceIdentity);

              
                    var resourceAvailability = new ResourceAvailability();
                    resourceAvailability.ResourceIdentity = new ResourceIdentity();
                    resourceAvailability.ResourceIdentity.Id = resourceId;
                    resourceAvailability.ResourceIdentity.Name = resourceName;
                    resourceAvailability.TimeAvailableTotalSeconds = resourceTimeAvailable;
                    // Both the raw seconds and a TimePeriod built from the same value are stored,
                    // so the two agree for team entries.
                    resourceAvailability.TimeAvailable = new TimePeriod(resourceAvailability.TimeAvailableTotalSeconds);
                    resourceAvailability.IndividualWorkLoadTotalSeconds = resourceIndividualWorkload;
                    resourceAvailability.IndividualWorkLoad = new TimePeriod(resourceAvailability.IndividualWorkLoadTotalSeconds);
                    resourceAvailability.IndividualActivityCount = resourceIndividualActivityCount;
                  

                    outputResourceAvailabilityCollection.Add(resourceAvailability);
                }
            }
            return outputResourceAvailabilityCollection;
        }

        /// <summary>
        /// On-loan counterpart of GetAvailableResources, with the same workload and calendar reads.
        /// With addDuration set, the loan minutes, not the calendar, give TimeAvailable. A null
        /// collection gives an empty result.
        /// </summary>
        private OnLoanResourceAvailabilityCollection GetOnLoanAvailableResources(bool useOnLoanGroupResourceIdentity,
                                                                                ResourceIdentity onLoanGroupResourceIdentity,
                                                                                ResourceOnLoanCollection resourceOnLoanCollection,
                                                                                DateTime startDate,
                                                                                DateTime endDate,
                                                                                bool addDuration)
        {
            var outputResourceAvailabilityCollection = new OnLoanResourceAvailabilityCollection();

            if (resourceOnLoanCollection != null)
            {
                foreach (ResourceOnLoan resourceOnLoan in resourceOnLoanCollection)
                {
                    string resourceId = resourceOnLoan.Identity.Id;
                    string resourceName = resourceOnLoan.Identity.Name;
                    long durationInMinutes = 0;
                    // Without addDuration the duration stays zero, and neither
                    // TotalDurationInMinutes nor TimeAvailable is filled in below.
                    if (addDuration)
                    {
                        durationInMinutes = resourceOnLoan.TotalDurationInMinutes;
                    }
                    

                    var workQueueReader = new WorkQueue.WorkQueueReader();
                    var jobActivityFilter = new JobActivityFilter();
                    jobActivityFilter.GetWorkloadData = true;
                    jobActivityFilter.GetWorkQueueDefinitionWorkloads = true;
                    jobActivityFilter.UseCombinedWorkQueue = false;
                    jobActivityFilter.UseStartDate = true;
                    jobActivityFilter.UseEndDate = false;
                    jobActivityFilter.StartDateTime = startDate;
                    jobActivityFilter.EndDateTime = endDate;
                    jobActivityFilter.ResourceId.Id = resourceId;
                    jobActivityFilter.UseResourceId = true;
                    jobActivityFilter.GetIndividualWorkQueue = true;
                    var workQueueOverview = workQueueReader.GetWorkQueueOverview(resourceOnLoan.Identity, jobActivityFilter);

                    long resourceIndividualWorkload = 0;
                    long resourceIndividualActivityCount = 0;

                    if (workQueueOverview != null)
                    {
                        resourceIndividualWorkload = workQueueOverview.IndividualWorkloadTotalSeconds;
                        resourceIndividualActivityCount = workQueueOverview.IndividualActivityCount;
                    }

                    long resourceTimeAvailable = 0;
                    resourceTimeAvailable = this.GetWorkingSecondsBetweenDatesForResource(resourceId, startDate, endDate, useOnLoanGroupResourceIdentity, onLoanGroupResourceIdentity);

                    var resourceAvailability = new OnLoanResourceAvailability();
                    resourceAvailability.ResourceIdentity = new ResourceIdentity();
                    resourceAvailability.ResourceIdentity.Id = resourceId;
                    resourceAvailability.ResourceIdentity.Name = resourceName;
                    // The long values are cast to int to fit the output fields, so they must stay
                    // within int range.
                    resourceAvailability.TimeAvailableTotalSeconds = (int)resourceTimeAvailable;
                    resourceAvailability.IndividualWorkLoadTotalSeconds = (int)resourceIndividualWorkload;
                    resourceAvailability.IndividualActivityCount = (int)resourceIndividualActivityCount;
                    if (addDuration)
                    {
                        resourceAvailability.TotalDurationInMinutes = (int)durationInMinutes;
                        // Example: a merged loan of 135 minutes gives TotalDurationInMinutes 135
                        // and a TimePeriod of 8100 seconds. TimeAvailableTotalSeconds still holds
                        // the calendar figure, so the two fields can differ.
                        resourceAvailability.TimeAvailable = new TimePeriod(resourceAvailability.TotalDurationInMinutes * 60);
                    }
                   
                   

                    

                    outputResourceAvailabilityCollection.Add(resourceAvailability);
                }
            }
            return outputResourceAvailabilityCollection;
        }

        /// <summary>
        /// Keeps, in place, only the entries whose ProcessIdCount equals processCount, that is,
        /// people returned for every distinct process. The kept entries are the same instances in
        /// their original order. An empty list is left as it is.
        /// </summary>
        private void FilterResourcesBasedOnProcessCount(int processCount, ResourceAvailabilityCollection availableResources)
        {
            ResourceAvailabilityCollection inputResourceAvailabilityList = null;
            var outputResourceAvailabilityList = new ResourceAvailabilityCollection();
            //START Filter the resources based on the process ID count
            inputResourceAvailabilityList = availableResources;
            if (inputResourceAvailabilityList.Count > 0)
            {
                foreach (ResourceAvailability resourceAvailability in inputResourceAvailabilityList)
                {
                    if (resourceAvailability.ProcessIdCount == processCount)
                    {
                        var resourceIdentity = new ResourceAvailability();
                        resourceIdentity = resourceAvailability;
                        outputResourceAvailabilityList.Add(resourceIdentity);
                    }

                }
                // Clearing and refilling the caller's collection, rather than returning a new one,
                // means the caller's reference sees the filtered result.
                availableResources.Clear();
                availableResources.AddRange(outputResourceAvailabilityList);
            }
        }

        /// <summary>
        /// Sums the loan minutes of consecutive rows for the same resource into one row, then
        /// splits each total into hours and minutes. Only neighbouring rows merge, so rows for one
        /// person with another person between them stay separate. The collection is changed in
        /// place, and the ref reference is never replaced.
        /// </summary>
        private void MergeOnLoanEntriesForSameResource(ref ResourceOnLoanCollection availableOnLoanResources)
        {
            int onLoanCount = availableOnLoanResources.Count;
            int counterIndex = 0;
            counterIndex = onLoanCount-1;
            // Walking from the end lets RemoveAt drop the later row without shifting rows not yet
            // visited, and lets a run collapse one step at a time. Example: X 30, X 45, X 60
            // becomes X 30, X 105, then X 135.
            for (; counterIndex >= 0; counterIndex--)
            {
                string compareResourceId = string.Empty;
                long comparedResourceDuration = 0;
                string baseResourceId = string.Empty;
                long baseResourceDuration = 0;
                // Index 0 has no predecessor, so the final pass of the loop does nothing.
                if (counterIndex > 0)
                {
                    compareResourceId = availableOnLoanResources[counterIndex].Identity.Id;
                    comparedResourceDuration = availableOnLoanResources[counterIndex].TotalDurationInMinutes;
                    baseResourceId = availableOnLoanResources[counterIndex-1].Identity.Id;
                    baseResourceDuration = availableOnLoanResources[counterIndex - 1].TotalDurationInMinutes;
                    if(compareResourceId == baseResourceId)
                    {
                        long newTotalDuration = 0;
                        newTotalDuration = comparedResourceDuration + baseResourceDuration;
                        availableOnLoanResources[counterIndex - 1].TotalDurationInMinutes = newTotalDuration;
                        availableOnLoanResources.RemoveAt(counterIndex);
                    }
                }
            }
            // Counted again because the merge may have removed rows.
            onLoanCount = availableOnLoanResources.Count;
            counterIndex = 0;
            for (; counterIndex < onLoanCount; counterIndex++)
            {
                short hours = 0;
                short minutes = 0;
                // Example: 135 minutes gives 2 hours, and 135 minus 120 gives 15 minutes. Both
                // values are cast to short.
                hours = (short) (availableOnLoanResources[counterIndex].TotalDurationInMinutes / 60);
                minutes = (short) (availableOnLoanResources[counterIndex].TotalDurationInMinutes -(hours * 60));
                availableOnLoanResources[counterIndex].DurationHours = hours;
                availableOnLoanResources[counterIndex].DurationMins = minutes;
            }
        }

        /// <summary>
        /// Loads the resource's business calendar, applies the on-loan group settings and returns,
        /// cast to int, the value the calendar writes into the ref argument. A null group leaves
        /// OnLoanGroupResourceID unset, but the use flag is still applied.
        /// </summary>
        private int GetWorkingSecondsBetweenDatesForResource(string resourceId,
                                                                DateTime fromDate,
                                                                DateTime toDate,
                                                                bool useOnLoanGroupResourceIdentity,
                                                                ResourceIdentity onLoanGroupResourceIdentity)
        {
            var businessCalendar = new BusinessCalendar();
            businessCalendar.LoadData(resourceId);
            // Set after LoadData and before GetWorkingSecondsBetweenDates, so the calculation runs
            // with these settings.
            businessCalendar.UseOnLoanGroupResourceID = useOnLoanGroupResourceIdentity;
            if (onLoanGroupResourceIdentity != null)
            {
                businessCalendar.OnLoanGroupResourceID = onLoanGroupResourceIdentity.Id;
            }
            long totalInMinutes = 0;
            businessCalendar.GetWorkingSecondsBetweenDates(fromDate, toDate,ref totalInMinutes);
            return (int)totalInMinutes;
        }

        /// <summary>
        /// On-loan overload. With no on-loan rows, it keeps only the requesting resource's
        /// first-pass entry, and only when its ProcessIdCount reaches processIdListCount. Otherwise
        /// it adds, in on-loan order, one entry for each on-loan row whose Id matches a first-pass
        /// entry, copying workload and calendar figures and, with addDuration, the loan time.
        /// </summary>
        private void GetResourcesAvailableAfterFilter(string resourceId, int processIdListCount, bool addDuration, ResourceAvailabilityCollection availableResources,
                                                                                                    ResourceOnLoanCollection subordinateCollection,
                                                                                                    OnLoanResourceAvailabilityCollection outputAvailableResources)
        {
            if (subordinateCollection.Count == 0)
            {

                for (int counterIndex = 0; counterIndex < availableResources.Count; counterIndex++)
                {

                    string subCounterIndexResourceIdentity = availableResources[counterIndex].ResourceIdentity.Id;

                    // The >= check lets the requesting resource through only when it was returned
                    // for every listed process.
                    if (availableResources[counterIndex].ProcessIdCount >= processIdListCount)
                    {
                        if (resourceId == subCounterIndexResourceIdentity)
                        {
                            var resourceAvailability = new OnLoanResourceAvailability();
                            resourceAvailability.IndividualActivityCount = availableResources[counterIndex].IndividualActivityCount;
                            resourceAvailability.IndividualWorkLoad = availableResources[counterIndex].IndividualWorkLoad;
                            resourceAvailability.IndividualWorkLoadTotalSeconds = availableResources[counterIndex].IndividualWorkLoadTotalSeconds;
                            resourceAvailability.TimeAvailable = availableResources[counterIndex].TimeAvailable;
                            resourceAvailability.TimeAvailableTotalSeconds = availableResources[counterIndex].TimeAvailableTotalSeconds;
                            resourceAvailability.ResourceIdentity = new ResourceIdentity();
                            resourceAvailability.ResourceIdentity.Id = availableResources[counterIndex].ResourceIdentity.Id;
                            resourceAvailability.ResourceIdentity.Name = availableResources[counterIndex].ResourceIdentity.Name;
                            outputAvailableResources.Add(resourceAvailability);
                        }
                    }
                }
            }
            else
            {
                for (int counterIndex = 0; counterIndex < subordinateCollection.Count; counterIndex++)
                {
                    string subordinateResourceIdentity = subordinateCollection[counterIndex].Identity.Id;
                    long durationInMinutes = 0;
                    if (addDuration)
                    {
                        durationInMinutes = subordinateCollection[counterIndex].TotalDurationInMinutes;
                    }

                    // First-pass ids are unique because AppendAvailableResources merges by Id, so
                    // each on-loan row adds at most one entry.
                    for (int subCounterIndex = 0; subCounterIndex < availableResources.Count; subCounterIndex++)
                    {

                        string subCounterIndexResourceIdentity = availableResources[subCounterIndex].ResourceIdentity.Id;

                        if (subordinateResourceIdentity == subCounterIndexResourceIdentity)
                        {
                            var resourceAvailability = new OnLoanResourceAvailability();
                            resourceAvailability.IndividualActivityCount = availableResources[subCounterIndex].IndividualActivityCount;
                            resourceAvailability.IndividualWorkLoad = availableResources[subCounterIndex].IndividualWorkLoad;
                            resourceAvailability.IndividualWorkLoadTotalSeconds = availableResources[subCounterIndex].IndividualWorkLoadTotalSeconds;
                            resourceAvailability.TimeAvailable = availableResources[subCounterIndex].TimeAvailable;
                            resourceAvailability.TimeAvailableTotalSeconds = availableResources[subCounterIndex].TimeAvailableTotalSeconds;
                            resourceAvailability.ResourceIdentity = new ResourceIdentity();
                            resourceAvailability.ResourceIdentity.Id = availableResources[subCounterIndex].ResourceIdentity.Id;
                            resourceAvailability.ResourceIdentity.Name = availableResources[subCounterIndex].ResourceIdentity.Name;

                            if (addDuration)
                            {
                                resourceAvailability.TotalDurationInMinutes = (int)durationInMinutes;
                                // Replaces the copied calendar TimeAvailable with the loan minutes
                                // times 60. TimeAvailableTotalSeconds keeps the copied calendar
                                // seconds.
                                resourceAvailability.TimeAvailable = new TimePeriod(resourceAvailability.TotalDurationInMinutes * 60);
                            }
                            outputAvailableResources.Add(resourceAvailability);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges one process's results into the running collection by resource Id. A person
        /// already present has ProcessIdCount raised by one; a new person gets a copy with count 1.
        /// The figures from the first process that returned a person are kept, and later reads only
        /// raise the count.
        /// </summary>
        private void AppendAvailableResources(ResourceAvailabilityCollection resources, ResourceAvailabilityCollection resourceAvailability)
        {

            for (int counterIndex = 0; counterIndex < resources.Count; counterIndex++)
            {
                string resourceId = resources[counterIndex].ResourceIdentity.Id;
                ResourceAvailability equalRecord = null;
                // Find is skipped on an empty collection, where it could not match anything.
                if (resourceAvailability.Count > 0)
                {
                    equalRecord = resourceAvailability.Find(item => item.ResourceIdentity.Id == resourceId);
                }
                if (equalRecord != null)
                {
                    equalRecord.ProcessIdCount++;
                }
                else
                {
                    equalRecord = new ResourceAvailability();
                    equalRecord.IndividualActivityCount = resources[counterIndex].IndividualActivityCount;
                    equalRecord.IndividualWorkLoad = resources[counterIndex].IndividualWorkLoad;
                    equalRecord.IndividualWorkLoadTotalSeconds = resources[counterIndex].IndividualWorkLoadTotalSeconds;
                    equalRecord.TimeAvailable = resources[counterIndex].TimeAvailable;
                    equalRecord.TimeAvailableTotalSeconds = resources[counterIndex].TimeAvailableTotalSeconds;
                    equalRecord.ResourceIdentity.Id = resources[counterIndex].ResourceIdentity.Id;
                    equalRecord.ResourceIdentity.Name = resources[counterIndex].ResourceIdentity.Name;
                    equalRecord.ProcessIdCount = 1;
                    resourceAvailability.Add(equalRecord);
                }
            }
        }

        /// <summary>
        /// Reads the direct subordinates of the resource with the filter flags set below, and
        /// copies each distinct Id once. Returns an empty collection, not null, when the reader
        /// gives null.
        /// </summary>
        private SubordinateCollection GetRequiredDirectSubordinates(ResourceIdentity resourceIdentity)
        {
            SubordinateCollection allSubordinates = new SubordinateCollection();

            var subordinateFilter = new SubordinateFilter();
            subordinateFilter.GetIndirectSubordinates = false;
            subordinateFilter.UseGroupSubordinates = true;
            subordinateFilter.UseManualWorkAllocationExclusion = false;
            subordinateFilter.IncludeUser = true;
            var resourceReader = new ResourceReader();
            SubordinateCollection subordinates = resourceReader.GetSubordinates(resourceIdentity, subordinateFilter);
            if (subordinates != null)
            {
                for (int counterIndex = 0; counterIndex < subordinates.Count; counterIndex++)
                {
                    int itemsListCount = allSubordinates.Count;
                    // resourceExists stays true when no earlier copy shares the Id, and only then
                    // is the row added. The inner loop stops at the first match.
                    bool resourceExists = true;
                    for (int innerCounterIndex = 0; resourceExists && innerCounterIndex < itemsListCount; innerCounterIndex++)
                    {
                        string comparedResourceId = subordinates[counterIndex].Identity.Id;
                        string baseResourceId = allSubordinates[innerCounterIndex].Identity.Id;
                        // A copied entry with an empty Id never counts as a match, so rows with
                        // empty Ids are all kept.
                        if (!string.IsNullOrEmpty(baseResourceId))
                        {
                            if (comparedResourceId == baseResourceId)
                            {
                                resourceExists = false;
                            }
                        }
                    }
                    if (resourceExists)
                    {
                        var item = new DalsaTix.Core.Model.Resources.Subordinate();
                        item.Identity.Id = subordinates[counterIndex].Identity.Id;
                        item.Identity.Name = subordinates[counterIndex].Identity.Name;
                        item.Identity.ResourceType = subordinates[counterIndex].Identity.ResourceType;
                        item.Identity.EmailAddress = subordinates[counterIndex].Identity.EmailAddress;
                        item.Server.Id = subordinates[counterIndex].Server.Id;
                        item.Server.Name = subordinates[counterIndex].Server.Name;
                        // Category fields are copied only when the source has a category;
                        // otherwise the copy keeps its own defaults.
                        if (subordinates[counterIndex].Server.CategoryIdentity != null)
                        {
     
                            item.Server.CategoryIdentity.Id = subordinates[counterIndex].Server.CategoryIdentity.Id;
                            item.Server.CategoryIdentity.Name = subordinates[counterIndex].Server.CategoryIdentity.Name;
                            item.Server.CategoryIdentity.Description = subordinates[counterIndex].Server.CategoryIdentity.Description;
                        }
                        item.ManagerialLevel = subordinates[counterIndex].ManagerialLevel;
                        item.EmailAddress = subordinates[counterIndex].EmailAddress;
                        allSubordinates.Add(item);
                    }
                }
            }
            // The order comes from the Subordinate type's own comparison. The team output of the
            // process level variant follows this order.
            allSubordinates.Sort();
            return allSubordinates;
        }

        /// <summary>
        /// Team overload. With no subordinates, only the requesting resource's entry is kept, and
        /// only when its ProcessIdCount reaches processIdListCount. Otherwise each subordinate in
        /// turn picks its matching first-pass entry, so the output follows subordinate order and
        /// people outside the team are left out.
        /// </summary>
        private void GetResourcesAvailableAfterFilter(string resourceId, int processIdListCount, ResourceAvailabilityCollection availableResources, 
                                                                                                    SubordinateCollection subordinateCollection,  
                                                                                                    ResourceAvailabilityCollection outputAvailableResources)
        {
            if (subordinateCollection.Count == 0)
            {
                
                for (int counterIndex = 0; counterIndex < availableResources.Count; counterIndex++)
                {

                    string subCounterIndexResourceIdentity = availableResources[counterIndex].ResourceIdentity.Id;

                    if (availableResources[counterIndex].ProcessIdCount >= processIdListCount)
                    {
                        if (resourceId == subCounterIndexResourceIdentity)
                        {
                            var resourceAvailability = new ResourceAvailability();
                            resourceAvailability.IndividualActivityCount = availableResources[counterIndex].IndividualActivityCount;
                            resourceAvailability.IndividualWorkLoad = availableResources[counterIndex].IndividualWorkLoad;
                            resourceAvailability.IndividualWorkLoadTotalSeconds = availableResources[counterIndex].IndividualWorkLoadTotalSeconds;
                            resourceAvailability.TimeAvailable = availableResources[counterIndex].TimeAvailable;
                            resourceAvailability.TimeAvailableTotalSeconds = availableResources[counterIndex].TimeAvailableTotalSeconds;
                            resourceAvailability.ResourceIdentity = new ResourceIdentity();
                            resourceAvailability.ResourceIdentity.Id = availableResources[counterIndex].ResourceIdentity.Id;
                            resourceAvailability.ResourceIdentity.Name = availableResources[counterIndex].ResourceIdentity.Name;
                            outputAvailableResources.Add(resourceAvailability);
                        }
                    }
                }
            }
            else
            {
                for (int counterIndex = 0; counterIndex < subordinateCollection.Count; counterIndex++)
                {
                    string subordinateResourceIdentity = subordinateCollection[counterIndex].Identity.Id;
                 
                    for (int subCounterIndex = 0; subCounterIndex < availableResources.Count; subCounterIndex++)
                    {

                        string subCounterIndexResourceIdentity = availableResources[subCounterIndex].ResourceIdentity.Id;

                        // There is no process count check here. With more than one process,
                        // FilterResourcesBasedOnProcessCount has already removed partial matches,
                        // and with one process every count is 1.
                        if (subordinateResourceIdentity == subCounterIndexResourceIdentity)
                        {
                            var resourceAvailability = new ResourceAvailability();
                            resourceAvailability.IndividualActivityCount = availableResources[subCounterIndex].IndividualActivityCount;
                            resourceAvailability.IndividualWorkLoad = availableResources[subCounterIndex].IndividualWorkLoad;
                            resourceAvailability.IndividualWorkLoadTotalSeconds = availableResources[subCounterIndex].IndividualWorkLoadTotalSeconds;
                            resourceAvailability.TimeAvailable = availableResources[subCounterIndex].TimeAvailable;
                            resourceAvailability.TimeAvailableTotalSeconds = availableResources[subCounterIndex].TimeAvailableTotalSeconds;
                            resourceAvailability.ResourceIdentity = new ResourceIdentity();
                            resourceAvailability.ResourceIdentity.Id = availableResources[subCounterIndex].ResourceIdentity.Id;
                            resourceAvailability.ResourceIdentity.Name = availableResources[subCounterIndex].ResourceIdentity.Name;
                            outputAvailableResources.Add(resourceAvailability);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps only the team members whose security level, and skill level when the server uses
        /// server level skills, meet the activities' thresholds.
        /// </summary>
        private void FilterResourcesBasedOnSecurityAndServerSkillLevelUsageSetting(short maxSkill, short maxSecurity, SubordinateCollection resources)
        {
            this.FilterResourcesBasedOnLevels(maxSkill, maxSecurity, resources, item => item.Identity);
        }

        /// <summary>
        /// Keeps only the on-loan people whose levels meet the activities' thresholds.
        /// </summary>
        private void FilterResourcesBasedOnSecurityAndServerSkillLevelUsageSetting(short maxSkill, short maxSecurity, ResourceOnLoanCollection resources)
        {
            this.FilterResourcesBasedOnLevels(maxSkill, maxSecurity, resources, item => item.Identity);
        }

        /// <summary>
        /// Keeps only the available people whose levels meet the activities' thresholds.
        /// </summary>
        private void FilterResourcesBasedOnSecurityAndServerSkillLevelUsageSetting(short maxSkill, short maxSecurity, ResourceAvailabilityCollection resources)
        {
            this.FilterResourcesBasedOnLevels(maxSkill, maxSecurity, resources, item => item.ResourceIdentity);
        }

        /// <summary>
        /// Keeps only the available on-loan people whose levels meet the activities' thresholds.
        /// </summary>
        private void FilterResourcesBasedOnSecurityAndServerSkillLevelUsageSetting(short maxSkill, short maxSecurity, OnLoanResourceAvailabilityCollection resources)
        {
            this.FilterResourcesBasedOnLevels(maxSkill, maxSecurity, resources, item => item.ResourceIdentity);
        }

        /// <summary>
        /// Removes, in place, the entries whose resource has a security level number above
        /// maxSecurity, or, with server level skill usage, a best skill level number above
        /// maxSkill. Level 1 is the highest, so a lower number meets a higher demand. A null
        /// collection is left alone.
        /// </summary>
        private void FilterResourcesBasedOnLevels<T>(short maxSkill, short maxSecurity, List<T> resources, Func<T, ResourceIdentity> identityOf)
        {
            if (resources == null || resources.Count == 0)
            {
                return;
            }

            // Read once per call. Under any other skill usage setting, only security decides.
            bool useSkill = GlobalSettings.ServerSettings.ResourceSkillUsage == DalsaTix.Core.Model.Enumerations.SkillUsage.ServerLevel;
            var resourceReader = new ResourceReader();
            resources.RemoveAll(
                item =>
                {
                    // One details read per entry. The lambda uses maxSkill, maxSecurity and
                    // useSkill captured from the call.
                    DalsaTix.Core.Model.Resources.Resource details = resourceReader.GetGenericResourceDetails(identityOf(item));
                    if (details == null)
                    {
                        // A resource whose details come back null is removed rather than kept.
                        return true;
                    }

                    // Example: with server level usage, maxSecurity 3 and maxSkill 2, a person
                    // with security 2 and skill 3 is removed by the skill test, and one with
                    // security 2 and skill 2 is kept.
                    return details.SecurityLevel > maxSecurity || (useSkill && details.SkillLevelMax > maxSkill);
                });
        }

        /// <summary>
        /// Copies every listed field of both lists into new entries with new ResourceIdentity
        /// objects. Duration and TotalDurationInMinutes are carried only for on-loan entries.
        /// </summary>
        private AvailableResources PrepareResourceInfo(ResourceAvailabilityCollection outputAvailableResources,OnLoanResourceAvailabilityCollection outputResourcesOnLoan)
        {
            var resourceInfo = new AvailableResources();

            foreach (ResourceAvailability forAvailableResource in outputAvailableResources)
            {
                var item = new ResourceAvailability();
                item.ResourceIdentity = new ResourceIdentity();
                item.ResourceIdentity.Id = forAvailableResource.ResourceIdentity.Id;
                item.ResourceIdentity.Name = forAvailableResource.ResourceIdentity.Name;
                item.TimeAvailableTotalSeconds = forAvailableResource.TimeAvailableTotalSeconds;
                item.IndividualWorkLoadTotalSeconds = forAvailableResource.IndividualWorkLoadTotalSeconds;
                item.IndividualActivityCount = forAvailableResource.IndividualActivityCount;
                item.TimeAvailable = forAvailableResource.TimeAvailable;
                item.IndividualWorkLoad = forAvailableResource.IndividualWorkLoad;
                resourceInfo.AvailableTeamResources.Add(item);
            }

            foreach (OnLoanResourceAvailability forAvailableResource in outputResourcesOnLoan)
            {
                var item = new OnLoanResourceAvailability();
                item.ResourceIdentity = new ResourceIdentity();
                item.ResourceIdentity.Id = forAvailableResource.ResourceIdentity.Id;
                item.ResourceIdentity.Name = forAvailableResource.ResourceIdentity.Name;
                item.TimeAvailableTotalSeconds = forAvailableResource.TimeAvailableTotalSeconds;
                item.IndividualWorkLoadTotalSeconds = forAvailableResource.IndividualWorkLoadTotalSeconds;
                item.IndividualActivityCount = forAvailableResource.IndividualActivityCount;
                item.TotalDurationInMinutes = forAvailableResource.TotalDurationInMinutes;
                item.TimeAvailable = forAvailableResource.TimeAvailable;
                item.IndividualWorkLoad = forAvailableResource.IndividualWorkLoad;
                item.Duration = forAvailableResource.Duration;
                resourceInfo.OnLoanResources.Add(item);
            }
            return resourceInfo;
        }



    }

    /// <summary>
    /// Availability reads of the resource reader that need the skill processor.
    /// </summary>
    public static class ResourceReaderAvailabilityExtensions
    {
        /// <summary>
        /// Gets the resources rated at or above the skill level for the process, with their
        /// workload and their working time between the dates, using the on-loan group, when one is
        /// given, for the calendars.
        /// </summary>
        public static ResourceAvailabilityCollection GetAvailableResourcesWithSkillLevelForProcess(this ResourceReader resourceReader, ResourceIdentity onLoanGroupResourceIdentity, ProcessIdentity processIdentity, short skillLevel, DateTime startDate, DateTime endDate)
        {
            // Validated because an extension method can be called on a null reader without failing
            // at the call itself.
            ArgumentValidator.ValidateForNotNull("resourceReader", resourceReader);
            ResourceProcessSkillLevelCollection skilledResources;
            // The repository read runs in a scope requested with TransactionScopeOption.Suppress,
            // so it is not enlisted in an ambient transaction. Complete is called before the scope
            // is disposed.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                skilledResources = RepositoryFactory.CreateResourceRepository().GetResourcesWithSkillLevelForProcess(processIdentity, skillLevel, false);
                transaction.Complete();
            }

            // A null repository result becomes an empty collection, so the not-null validation in
            // GetAvailableResources passes. A non-null group turns on the on-loan calendar
            // settings for every person measured.
            return new ResourceSkillProcessor().GetAvailableResources(onLoanGroupResourceIdentity != null, onLoanGroupResourceIdentity, skilledResources ?? new ResourceProcessSkillLevelCollection(), startDate, endDate);
        }
    }
}
