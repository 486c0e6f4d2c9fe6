using System;
using System.Linq;
using System.Transactions;

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Productivity;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Resource
{
    /// <summary>
    /// The resource reads the resource service makes for working time (each over the resource's
    /// business calendar, optionally the calendar of the group the resource is lent to), and the
    /// resource lists it hands on to the repository.
    /// </summary>
    public partial class ResourceReader
    {
        /// <summary>
        /// Loads the business calendar of the resource, merged over the global calendar. With the
        /// flag set, the on-loan group is named on the calendar, as the skill processor does.
        /// </summary>
        private static BusinessCalendar LoadCalendarForResource(ResourceIdentity resourceIdentity, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            var businessCalendar = new BusinessCalendar();
            businessCalendar.LoadData(resourceIdentity.Id);
            businessCalendar.UseOnLoanGroupResourceID = useOnLoanGroupResourceId;
            if (onLoanGroupResourceIdentity != null)
            {
                businessCalendar.OnLoanGroupResourceID = onLoanGroupResourceIdentity.Id;
            }

            return businessCalendar;
        }

        /// <summary>
        /// Builds a time period from the days, hours, minutes and seconds the calendar gives back.
        /// </summary>
        private static TimePeriod ToTimePeriod(long days, long hours, long minutes, long seconds)
        {
            var period = new TimePeriod();
            period.Days = (int)days;
            period.Hours = (int)hours;
            period.Minutes = (int)minutes;
            period.Seconds = (int)seconds;
            return period;
        }

        /// <summary>
        /// Working hours of the resource between the dates.
        /// </summary>
        public int GetWorkingHoursBetweenDatesForResource(ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId = false, ResourceIdentity onLoanGroupResourceIdentity = null)
        {
            long hours = 0;
            LoadCalendarForResource(resourceIdentity, useOnLoanGroupResourceId, onLoanGroupResourceIdentity).GetWorkingHoursBetweenDates(fromDate, toDate, ref hours);
            return (int)hours;
        }

        /// <summary>
        /// Working minutes of the resource between the dates.
        /// </summary>
        public int GetWorkingMinutesBetweenDatesForResource(ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId = false, ResourceIdentity onLoanGroupResourceIdentity = null)
        {
            long minutes = 0;
            LoadCalendarForResource(resourceIdentity, useOnLoanGroupResourceId, onLoanGroupResourceIdentity).GetWorkingMinutesBetweenDates(fromDate, toDate, ref minutes);
            return (int)minutes;
        }

        /// <summary>
        /// Working seconds of the resource between the dates.
        /// </summary>
        public int GetWorkingSecondsBetweenDatesForResource(ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId = false, ResourceIdentity onLoanGroupResourceIdentity = null)
        {
            long seconds = 0;
            LoadCalendarForResource(resourceIdentity, useOnLoanGroupResourceId, onLoanGroupResourceIdentity).GetWorkingSecondsBetweenDates(fromDate, toDate, ref seconds);
            return (int)seconds;
        }

        /// <summary>
        /// Whole working days of the resource between the dates.
        /// </summary>
        public int GetWorkingDaysBetweenDatesForResource(ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId = false, ResourceIdentity onLoanGroupResourceIdentity = null)
        {
            long days = 0;
            LoadCalendarForResource(resourceIdentity, useOnLoanGroupResourceId, onLoanGroupResourceIdentity).GetWorkingDaysBetweenDates(fromDate, toDate, ref days);
            return (int)days;
        }

        /// <summary>
        /// Working time of the resource between the dates, split into working days, hours,
        /// minutes and seconds.
        /// </summary>
        public TimePeriod GetWorkingTimeBetweenDatesForResource(ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId = false, ResourceIdentity onLoanGroupResourceIdentity = null)
        {
            long days = 0, hours = 0, minutes = 0, seconds = 0;
            BusinessCalendar calendar = LoadCalendarForResource(resourceIdentity, useOnLoanGroupResourceId, onLoanGroupResourceIdentity);
            calendar.GetWorkingTimeBetweenDates(fromDate, toDate, ref days, ref hours, ref minutes, ref seconds);
            TimePeriod period = ToTimePeriod(days, hours, minutes, seconds);
            long totalSeconds = 0;
            calendar.GetWorkingSecondsBetweenDates(fromDate, toDate, ref totalSeconds);
            period.TotalSeconds = (int)totalSeconds;
            period.TotalMinutes = (int)(totalSeconds / 60);
            return period;
        }

        /// <summary>
        /// The loan debits and credits of the resource between the dates.
        /// </summary>
        public void GetDebitsCreditsForResource(ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, ref TimeSpan debits, ref TimeSpan credits, bool useOnLoanGroupResourceId = false, ResourceIdentity onLoanGroupResourceIdentity = null)
        {
            LoadCalendarForResource(resourceIdentity, useOnLoanGroupResourceId, onLoanGroupResourceIdentity).GetDebitsCreditsForResource(fromDate, toDate, ref debits, ref credits);
        }

        /// <summary>
        /// Working seconds between the dates that the resource is on loan to the group.
        /// </summary>
        public int GetLoanedSecondsForResourceBetweenDates(ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupIdentity)
        {
            long seconds = 0;
            LoadCalendarForResource(resourceIdentity, true, onLoanGroupIdentity).GetLoanedSecondsBetweenDates(fromDate, toDate, ref seconds);
            return (int)seconds;
        }

        /// <summary>
        /// Working time between the dates that the resource is on loan to the group.
        /// </summary>
        public TimePeriod GetLoanedTimeForResourceBetweenDates(ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupIdentity)
        {
            long days = 0, hours = 0, minutes = 0, seconds = 0;
            LoadCalendarForResource(resourceIdentity, true, onLoanGroupIdentity).GetLoanedTimeBetweenDates(fromDate, toDate, ref days, ref hours, ref minutes, ref seconds);
            return ToTimePeriod(days, hours, minutes, seconds);
        }

        /// <summary>
        /// Splits working hours into working days, hours, minutes and seconds of the resource's calendar.
        /// </summary>
        public TimePeriod GetWorkingHoursBreakdownForResource(ResourceIdentity resourceIdentity, int hours)
        {
            long d = 0, h = 0, m = 0, s = 0;
            LoadCalendarForResource(resourceIdentity, false, null).GetWorkingHoursBreakdown(hours, ref d, ref h, ref m, ref s);
            return ToTimePeriod(d, h, m, s);
        }

        /// <summary>
        /// Splits working minutes into working days, hours, minutes and seconds of the resource's calendar.
        /// </summary>
        public TimePeriod GetWorkingMinutesBreakdownForResource(ResourceIdentity resourceIdentity, int minutes)
        {
            long d = 0, h = 0, m = 0, s = 0;
            LoadCalendarForResource(resourceIdentity, false, null).GetWorkingMinutesBreakdown(minutes, ref d, ref h, ref m, ref s);
            return ToTimePeriod(d, h, m, s);
        }

        /// <summary>
        /// Splits working seconds into working days, hours, minutes and seconds of the resource's calendar.
        /// </summary>
        public TimePeriod GetWorkingSecondsBreakdownForResource(ResourceIdentity resourceIdentity, int seconds)
        {
            long d = 0, h = 0, m = 0, s = 0;
            LoadCalendarForResource(resourceIdentity, false, null).GetWorkingSecondsBreakdown(seconds, ref d, ref h, ref m, ref s);
            return ToTimePeriod(d, h, m, s);
        }

        /// <summary>
        /// Whether the date and time is working time in the resource's calendar.
        /// </summary>
        public bool IsWorkingDateTimeForResource(ResourceIdentity resourceIdentity, DateTime dateToCheck)
        {
            return LoadCalendarForResource(resourceIdentity, false, null).IsWorkingTime(dateToCheck);
        }

        /// <summary>
        /// Whether the date is a working day in the resource's calendar.
        /// </summary>
        public bool IsWorkingDayForResource(ResourceIdentity resourceIdentity, DateTime dateToCheck)
        {
            return LoadCalendarForResource(resourceIdentity, false, null).IsWorkingDay(dateToCheck);
        }

        /// <summary>
        /// The date reached from fromDate after the working time of the resource.
        /// </summary>
        public DateTime GetFutureDateUsingWorkingTimeForResource(ResourceIdentity resourceIdentity, DateTime fromDate, int days, int hours, int minutes, int seconds)
        {
            return LoadCalendarForResource(resourceIdentity, false, null).GetFutureDateUsingWorkingTime(fromDate, days, hours, minutes, seconds);
        }

        /// <summary>
        /// The date reached from fromDate after the working days of the resource.
        /// </summary>
        public DateTime GetFutureDateUsingWorkingDaysForResource(ResourceIdentity resourceIdentity, DateTime fromDate, int days)
        {
            return LoadCalendarForResource(resourceIdentity, false, null).GetFutureDateUsingWorkingDays(fromDate, days);
        }

        /// <summary>
        /// The date reached from fromDate after the working hours of the resource.
        /// </summary>
        public DateTime GetFutureDateUsingWorkingHoursForResource(ResourceIdentity resourceIdentity, DateTime fromDate, int hours)
        {
            return LoadCalendarForResource(resourceIdentity, false, null).GetFutureDateUsingWorkingHours(fromDate, hours);
        }

        /// <summary>
        /// The date reached from fromDate after the working minutes of the resource.
        /// </summary>
        public DateTime GetFutureDateUsingWorkingMinutesForResource(ResourceIdentity resourceIdentity, DateTime fromDate, int minutes)
        {
            return LoadCalendarForResource(resourceIdentity, false, null).GetFutureDateUsingWorkingMinutes(fromDate, minutes);
        }

        /// <summary>
        /// The date reached from fromDate after the working seconds of the resource.
        /// </summary>
        public DateTime GetFutureDateUsingWorkingSecondsForResource(ResourceIdentity resourceIdentity, DateTime fromDate, int seconds)
        {
            return LoadCalendarForResource(resourceIdentity, false, null).GetFutureDateUsingWorkingSeconds(fromDate, seconds);
        }

        /// <summary>
        /// The date that lies the working time of the resource before fromDate.
        /// </summary>
        public DateTime GetPastDateUsingWorkingTimeForResource(ResourceIdentity resourceIdentity, DateTime fromDate, int days, int hours, int minutes, int seconds)
        {
            return LoadCalendarForResource(resourceIdentity, false, null).GetPastDateUsingWorkingTime(fromDate, days, hours, minutes, seconds);
        }

        /// <summary>
        /// The date that lies the working days of the resource before fromDate.
        /// </summary>
        public DateTime GetPastDateUsingWorkingDaysForResource(ResourceIdentity resourceIdentity, DateTime fromDate, int days)
        {
            return LoadCalendarForResource(resourceIdentity, false, null).GetPastDateUsingWorkingDays(fromDate, days);
        }

        /// <summary>
        /// The date that lies the working hours of the resource before fromDate.
        /// </summary>
        public DateTime GetPastDateUsingWorkingHoursForResource(ResourceIdentity resourceIdentity, DateTime fromDate, int hours)
        {
            return LoadCalendarForResource(resourceIdentity, false, null).GetPastDateUsingWorkingHours(fromDate, hours);
        }

        /// <summary>
        /// The date that lies the working minutes of the resource before fromDate.
        /// </summary>
        public DateTime GetPastDateUsingWorkingMinutesForResource(ResourceIdentity resourceIdentity, DateTime fromDate, int minutes)
        {
            return LoadCalendarForResource(resourceIdentity, false, null).GetPastDateUsingWorkingMinutes(fromDate, minutes);
        }

        /// <summary>
        /// The date that lies the working seconds of the resource before fromDate.
        /// </summary>
        public DateTime GetPastDateUsingWorkingSecondsForResource(ResourceIdentity resourceIdentity, DateTime fromDate, int seconds)
        {
            return LoadCalendarForResource(resourceIdentity, false, null).GetPastDateUsingWorkingSeconds(fromDate, seconds);
        }

        /// <summary>
        /// The working time of the resource between the dates (in the calendar of the on-loan
        /// group when one is given), and what is left of it for work allocation after the workload.
        /// </summary>
        public NetTimeForResource GetNetTimeBetweenDatesForResource(ResourceIdentity resourceIdentity, int workloadInSeconds, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupIdentity)
        {
            bool useOnLoanGroup = onLoanGroupIdentity != null && !string.IsNullOrEmpty(onLoanGroupIdentity.Id);
            int available = GetWorkingSecondsBetweenDatesForResource(resourceIdentity, fromDate, toDate, useOnLoanGroup, onLoanGroupIdentity);
            var netTime = new NetTimeForResource();
            netTime.TimeAvailableForWork = new TimePeriod(available);
            netTime.TimeFreeForWorkAllocation = new TimePeriod(Math.Max(0, available - workloadInSeconds));
            return netTime;
        }

        /// <summary>
        /// The time the resource is on loan to the group between the dates, and what is left of
        /// it after the workload.
        /// </summary>
        public NetTimeForResource GetLoanedTimeForResourcesBetweenDates(ResourceIdentity resourceIdentity, int workloadInSeconds, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroup)
        {
            int loaned = GetLoanedSecondsForResourceBetweenDates(resourceIdentity, fromDate, toDate, onLoanGroup);
            var netTime = new NetTimeForResource();
            netTime.TimeAvailableForWork = new TimePeriod(loaned);
            netTime.TimeFreeForWorkAllocation = new TimePeriod(Math.Max(0, loaned - workloadInSeconds));
            return netTime;
        }

        /// <summary>
        /// The team and on-loan resources able to take the activities between the dates.
        /// </summary>
        public AvailableResources GetAvailableResourcesWithSkillLevelForActivities(ResourceIdentity resourceIdentity, ActivityDataCollection activities, DateTime startDate, DateTime endDate)
        {
            return new ResourceSkillProcessor().GetAvailableResourcesForActivities(resourceIdentity, activities, startDate, endDate);
        }

        /// <summary>
        /// Resource summaries matching the filter, read through the repository.
        /// </summary>
        public ResourceSummaryCollection GetResources(ResourceFilter resourceFilter, ResourceIconSettings resourceIconSettings = null, int maxNumberToRetrieve = 0)
        {
            ResourceSummaryCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                result = RepositoryFactory.CreateResourceRepository().GetResources(resourceFilter, resourceIconSettings, maxNumberToRetrieve);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// One page of the resource summaries matching the filter; on the first fetch with the
        /// count of all matches.
        /// </summary>
        public ResourcesResult GetResources(ResourceFilter resourceFilter, ResourceIconSettings resourceIconSettings, int pageIndex, bool initialFetch)
        {
            var result = new ResourcesResult();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                IResourceRepository repository = RepositoryFactory.CreateResourceRepository();
                result.Resources = repository.GetResources(resourceFilter, resourceIconSettings, 0, pageIndex);
                result.PageSize = GlobalSettings.ServerSettings.ServerEntity.DesignerListPageSize;
                if (initialFetch)
                {
                    result.TotalCount = repository.GetResourcesCount(resourceFilter, resourceIconSettings);
                }
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// The worker resources among the resources matching the filter.
        /// </summary>
        public ResourceSummaryCollection GetWorkerResources(ResourceFilter resourceFilter)
        {
            var workers = new ResourceSummaryCollection();
            workers.AddRange(GetResources(resourceFilter).Where(r => r.Identity != null && r.Identity.ResourceType == ResourceType.Worker));
            return workers;
        }

        /// <summary>
        /// The worker resources of the filter's category, read through the repository.
        /// </summary>
        public ResourceSummaryCollection GetWorkerResourcesInCategory(ResourceFilter resourceFilter)
        {
            ResourceSummaryCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                result = RepositoryFactory.CreateResourceRepository().GetWorkerResourcesForCategory(resourceFilter);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// The resources in the system of the type the filter's resource names (all when none).
        /// </summary>
        public ResourceSummaryCollection GetResourcesInSystemOfType(ResourceFilter resourceFilter)
        {
            ResourceSummaryCollection all = GetResources(resourceFilter);
            if (resourceFilter == null || resourceFilter.ResourceIdentity == null)
            {
                return all;
            }

            var ofType = new ResourceSummaryCollection();
            ofType.AddRange(all.Where(r => r.Identity != null && r.Identity.ResourceType == resourceFilter.ResourceIdentity.ResourceType));
            return ofType;
        }

        /// <summary>
        /// Resource identities matching the filter, read through the repository.
        /// </summary>
        public ResourceIdentityCollection GetResourceIdentities(ResourceFilter resourceFilter)
        {
            ResourceIdentityCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                result = RepositoryFactory.CreateResourceRepository().GetResourceIdentities(resourceFilter);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Resources having the email address, read through the repository.
        /// </summary>
        public ResourceIdentityCollection GetResourceIdentitiesUsingEmailId(string emailId)
        {
            ResourceIdentityCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                result = RepositoryFactory.CreateResourceRepository().GetResourceIdentityUsingEmailId(emailId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Members of the group resource, read through the repository.
        /// </summary>
        public ResourceSummaryCollection GetGroupResourceMembers(ResourceIdentity resourceIdentity, int maxNumberToRetrieve = 0)
        {
            ResourceSummaryCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                result = RepositoryFactory.CreateResourceRepository().GetGroupResourceMembers(resourceIdentity, maxNumberToRetrieve);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Email addresses of the resources, read through the repository.
        /// </summary>
        public ResourceIdentityCollection GetResourcesEmailAddresses(ResourceIdentityCollection resources)
        {
            ResourceIdentityCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                result = RepositoryFactory.CreateResourceRepository().GetResourcesEmailAddresses(resources);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Resources matching the search criteria, read through the repository.
        /// </summary>
        public ResourceSummaryCollection GetResourcesUsingSearchCriteria(ResourceSearchFilter resourceSearchFilter)
        {
            ResourceSummaryCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                result = RepositoryFactory.CreateResourceRepository().GetResourcesUsingSearchCriteria(resourceSearchFilter);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// The supervisor of the resource, read through the repository.
        /// </summary>
        public ResourceIdentity GetSupervisorDetails(string resourceId)
        {
            ResourceIdentity result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                result = RepositoryFactory.CreateResourceRepository().GetSupervisor(resourceId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// The delegation of the delegator, read through the repository.
        /// </summary>
        public DelegateInfo RetrieveDelegationInfo(ResourceIdentity delegatorResource)
        {
            DelegateInfo result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                result = RepositoryFactory.CreateResourceRepository().RetrieveDelegationInfo(delegatorResource);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Whether the resource delegates its work to another one.
        /// </summary>
        public bool DoesResourceHaveADelegate(ResourceIdentity resourceId)
        {
            bool result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                result = RepositoryFactory.CreateResourceRepository().DoesResourceHaveADelegate(resourceId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Whether other resources delegate their work to the resource.
        /// </summary>
        public bool DoesResourceHaveDelegators(ResourceIdentity resourceId)
        {
            bool result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                result = RepositoryFactory.CreateResourceRepository().DoesResourceHaveDelegators(resourceId);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// All delegations, read through the repository.
        /// </summary>
        public DelegateInfoCollection GetDelegations()
        {
            DelegateInfoCollection result;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                result = RepositoryFactory.CreateResourceRepository().RetrieveAllDelegations();
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// The group resource with its servers, read through the repository.
        /// </summary>
        public WorkerGroupResource GetWorkerGroupResourceInfoWithServerNames(ResourceIdentity resourceIdentity)
        {
            return GetWorkerGroupResourceInfo(resourceIdentity);
        }

        /// <summary>
        /// The group resource with its servers and its category, read through the repository.
        /// </summary>
        public WorkerGroupResource GetGroupResInfoWithServerNamesAndCategory(ResourceIdentity resourceIdentity)
        {
            return GetWorkerGroupResourceInfo(resourceIdentity);
        }

        /// <summary>
        /// The federated security settings of the resource.
        /// </summary>
        public ResourceExtraSettingsSummary GetResourceFederatedSettings(ResourceIdentity resourceIdentity)
        {
            var summary = new ResourceExtraSettingsSummary();
            summary.Resource = resourceIdentity;
            summary.ResourceExtraSettings = GetResourceExtraSettings(resourceIdentity);
            return summary;
        }

        /// <summary>
        /// Productivity of the team: its live and history figures for the members and the
        /// resources on loan to it, with the team's totals.
        /// </summary>
        public TeamProductivityInfo GetTeamProductivityInfo(ResourceIdentity team)
        {
            ArgumentValidator.ValidateForNotNull("team", team);
            var info = new TeamProductivityInfo();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                IResourceRepository repository = RepositoryFactory.CreateResourceRepository();
                DateTime now = DateTime.Now;
                info.TeamResourcesInfo = repository.PopulateResourceHistoryInfo(team, now, repository.PopulateResourceLiveInfo(team, now));
                info.LoanedResourcesInfo = repository.PopulateLoanedHistoryInfo(team, now, repository.PopulateLoanedLiveInfo(team, now));
                info.TeamSummaryInfo = new TeamProductivitySummaryInfo();
                info.TeamSummaryInfo.Resource = new ResourceIdentity { Id = team.Id, Name = repository.GetResourceName(team) };
                info.TeamSummaryInfo.Category = repository.GetTeamCategoryId(team);
                transaction.Complete();
            }

            int completed = 0, targetSeconds = 0, actualSeconds = 0;
            foreach (ResourceProductivityInfo member in info.TeamResourcesInfo ?? new ResourceProductivityInfoCollection())
            {
                completed += member.TotalActivitiesCompleted;
                targetSeconds += member.ActivitiesCompletedTargetDuration == null ? 0 : member.ActivitiesCompletedTargetDuration.TotalSeconds;
                actualSeconds += member.ActivitiesCompletedActualDuration == null ? 0 : member.ActivitiesCompletedActualDuration.TotalSeconds;
            }

            info.TeamSummaryInfo.TotalActivitiesCompleted = completed;
            info.TeamSummaryInfo.ActivitiesCompletedTargetDuration = new TimePeriod(targetSeconds);
            info.TeamSummaryInfo.ActivitiesCompletedActualDuration = new TimePeriod(actualSeconds);
            return info;
        }
    }
}
