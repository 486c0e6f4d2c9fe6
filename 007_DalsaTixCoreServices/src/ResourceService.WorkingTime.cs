using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Activation;
using System.Collections.Generic;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    public partial class ResourceService : DefaultServiceBehavior, IResourceService 
    {

        /// <summary>
        /// This method returns working time on the specified day for the resource.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource to be queried.</param>
        /// <param name="fromDate">The start of the date range.</param>
        /// <param name="toDate">The end of the date range.</param>
        /// <param name="useOnLoanGroupResourceId">Returns true to use working time if a resource is on loan.</param>
        /// <param name="onLoanGroupResourceIdentity">The loan group id identifying the resource sharing loan travates.</param>
        /// <returns>Returns an integer value in hours representing the countable working time on the specified day for the specified resource </returns>
        public int GetWorkingHoursBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity)
        {
            int returnValue = 0;
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                // The loan group identity is required only when the flag is set. With the flag
                // false, a null or empty loan group is accepted and passed on as it stands.
                if (useOnLoanGroupResourceId)
                {
                    ArgumentValidator.ValidateForNotNull("onLoanGroupResourceIdentity", onLoanGroupResourceIdentity);
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("onLoanGroupResourceIdentity Id", onLoanGroupResourceIdentity.Id);
                }
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                ArgumentValidator.ValidateForNotNull("toDate", toDate);

                // Arguments are checked before the session. A malformed request therefore fails on
                // its arguments even if the session is also invalid. The id is passed by ref, so
                // Validate may replace it.
                SessionValidator.Validate(ref sessionId);

                ResourceReader resourceReader = new ResourceReader();
                returnValue = resourceReader.GetWorkingHoursBetweenDatesForResource(resourceIdentity, fromDate, toDate, useOnLoanGroupResourceId, onLoanGroupResourceIdentity);
            }
            catch (Exception exception)
            {
                // Every failure inside the try, including argument and session checks, leaves as a
                // fault built by ExceptionHandler. The initial return value is therefore never
                // sent back after an error.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnValue;
        }

        /// <summary>
        /// This methods returns the loan debits and credits for the specified resource between the dates provided.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource to be queried.</param>
        /// <param name="fromDate">The start of the date range.</param>
        /// <param name="toDate">The end of the date range.</param>
        /// <param name="debits">The number of seconds in time debits for the resource.</param>
        /// <param name="credits">The number of seconds in time credits for the resource.</param>
        /// <param name="useOnLoanGroupResourceId">Set to true if an activity has an on loan group resource ID specified.</param>
        /// <param name="onLoanGroupResourceIdentity">The on loan group resource ID specified on an activity if available.</param>
        public void GetDebitsCreditsForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, ref TimeSpan debits, ref TimeSpan credits, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                // The loan group must be present only when the flag asks for it to be used.
                if (useOnLoanGroupResourceId)
                {
                    ArgumentValidator.ValidateForNotNull("onLoanGroupResourceIdentity", onLoanGroupResourceIdentity);
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("onLoanGroupResourceIdentity Id", onLoanGroupResourceIdentity.Id);
                }
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                ArgumentValidator.ValidateForNotNull("toDate", toDate);

                SessionValidator.Validate(ref sessionId);

                ResourceReader resourceReader = new ResourceReader();
                // Results go into locals first. The caller's debits and credits are assigned only
                // after the reader returns, so if it throws, the ref arguments keep the values the
                // caller passed in.
                TimeSpan debitsValue = new TimeSpan(0, 0, 0);
                TimeSpan creditsValue = new TimeSpan(0, 0, 0);

                resourceReader.GetDebitsCreditsForResource(resourceIdentity, fromDate, toDate, ref debitsValue, ref creditsValue, useOnLoanGroupResourceId, onLoanGroupResourceIdentity);

                // Reached only when the reader call completed without throwing.
                debits = debitsValue;
                credits = creditsValue;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// This method returns working time on the specified day for the resource.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource to be queried.</param>
        /// <param name="fromDate">The start of the date range.</param>
        /// <param name="toDate">The end of the date range.</param>
        /// <param name="useOnLoanGroupResourceId">Returns true to use working time if a resource is on loan.</param>
        /// <param name="onLoanGroupResourceIdentity">The loan group id identifying the resource sharing loan travates.</param>
        /// <returns>Returns an integer value in minutes representing the countable working time on the specified day for the specified resource.</returns>
        public int GetWorkingMinutesBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity)
        {
            int returnValue = 0;
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                // The loan group is required only when useOnLoanGroupResourceId is true.
                if (useOnLoanGroupResourceId)
                {
                    ArgumentValidator.ValidateForNotNull("onLoanGroupResourceIdentity", onLoanGroupResourceIdentity);
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("onLoanGroupResourceIdentity Id", onLoanGroupResourceIdentity.Id);
                }
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                ArgumentValidator.ValidateForNotNull("toDate", toDate);

                SessionValidator.Validate(ref sessionId);

                ResourceReader resourceReader = new ResourceReader();
                returnValue = resourceReader.GetWorkingMinutesBetweenDatesForResource(resourceIdentity, fromDate, toDate, useOnLoanGroupResourceId, onLoanGroupResourceIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnValue;
        }

        /// <summary>
        /// This method returns working time on the specified day for the resource.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource to be queried.</param>
        /// <param name="fromDate">The start of the date range.</param>
        /// <param name="toDate">The end of the date range.</param>
        /// <param name="useOnLoanGroupResourceId">Returns true to use working time if a resource is on loan.</param>
        /// <param name="onLoanGroupResourceIdentity">The loan group id identifying the resource sharing loan travates.</param>
        /// <returns>Returns an integer value in seconds representing the countable working time on the specified day for the specified resource.</returns>
        public int GetWorkingSecondsBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity)
        {
            int returnValue = 0;
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                ArgumentValidator.ValidateForNotNull("toDate", toDate);

                SessionValidator.Validate(ref sessionId);

                ResourceReader resourceReader = new ResourceReader();
                returnValue = resourceReader.GetWorkingSecondsBetweenDatesForResource(resourceIdentity, fromDate, toDate, useOnLoanGroupResourceId, onLoanGroupResourceIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnValue;
        }

        /// <summary>
        /// This method returns working time on the specified day for the resource.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource to be queried.</param>
        /// <param name="fromDate">The start of the date range.</param>
        /// <param name="toDate">The end of the date range.</param>
        /// <param name="onLoanGroupIdentity">The loan group id identifying the resource sharing loan travates.</param>
        /// <returns>Returns an integer value in seconds representing the working time that an on loan resource should show up as being on loan.</returns>
        public int GetLoanedSecondsForResourceBetweenDates(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupIdentity)
        {
            int returnValue = 0;
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                // This query needs a loan group in every case; there is no flag that makes it
                // optional here.
                ArgumentValidator.ValidateForNotNull("onLoanGroupIdentity", onLoanGroupIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("onLoanGroupIdentity Id", onLoanGroupIdentity.Id);
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                ArgumentValidator.ValidateForNotNull("toDate", toDate);

                SessionValidator.Validate(ref sessionId);

                ResourceReader resourceReader = new ResourceReader();
                returnValue = resourceReader.GetLoanedSecondsForResourceBetweenDates(resourceIdentity, fromDate, toDate, onLoanGroupIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnValue;
        }

        /// <summary>
        /// This method returns working time on the specified day for the resource.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource to be queried.</param>
        /// <param name="fromDate">The start of the date range.</param>
        /// <param name="toDate">The end of the date range.</param>
        /// <param name="onLoanGroupIdentity">The loan group id identifying the resource sharing loan travates.</param>
        public TimePeriod GetLoanedTimeForResourceBetweenDates(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupIdentity)
        {
            // The default TimePeriod is returned only if the reader call is skipped, which cannot
            // happen without an exception.
            TimePeriod returnValue = new TimePeriod();
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                // As with the seconds variant, the loan group is mandatory.
                ArgumentValidator.ValidateForNotNull("onLoanGroupIdentity", onLoanGroupIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("onLoanGroupIdentity Id", onLoanGroupIdentity.Id);
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                ArgumentValidator.ValidateForNotNull("toDate", toDate);

                SessionValidator.Validate(ref sessionId);

                ResourceReader resourceReader = new ResourceReader();
                returnValue = resourceReader.GetLoanedTimeForResourceBetweenDates(resourceIdentity, fromDate, toDate, onLoanGroupIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnValue;
        }
        /// <summary>
        /// This method retrieves working time on the specified day for the resource.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource to be queried.</param>
        /// <param name="hours">The hours to be converted to a break down of days:hours:minutes:seconds.</param>
        public TimePeriod GetWorkingHoursBreakdownForResource(string sessionId, ResourceIdentity resourceIdentity, int hours)
        {
            TimePeriod returnValue = new TimePeriod();
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);

                SessionValidator.Validate(ref sessionId);

                ResourceReader resourceReader = new ResourceReader();
                // hours is forwarded without a range check, so zero or negative values reach the
                // reader as they stand.
                returnValue = resourceReader.GetWorkingHoursBreakdownForResource(resourceIdentity, hours);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnValue;
        }

        /// <summary>
        /// This method converts minutes to a time break down.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource to be queried.</param>
        /// <param name="minutes">The minutes to be converted to a break down of days:hours:minutes:seconds.</param>
        public TimePeriod GetWorkingMinutesBreakdownForResource(string sessionId, ResourceIdentity resourceIdentity, int minutes)
        {
            TimePeriod returnValue = new TimePeriod();
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);

                SessionValidator.Validate(ref sessionId);

                ResourceReader resourceReader = new ResourceReader();
                // minutes is not range-checked before conversion.
                returnValue = resourceReader.GetWorkingMinutesBreakdownForResource(resourceIdentity, minutes);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnValue;
        }

        /// <summary>
        /// This method converts seconds to a time break down.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource to be queried.</param>
        /// <param name="seconds">The seconds to be converted to a break down of days:hours:minutes:seconds.</param>
        public TimePeriod GetWorkingSecondsBreakdownForResource(string sessionId, ResourceIdentity resourceIdentity, int seconds)
        {
            TimePeriod returnValue = new TimePeriod();
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);

                SessionValidator.Validate(ref sessionId);

                ResourceReader resourceReader = new ResourceReader();
                // seconds is not range-checked before conversion.
                returnValue = resourceReader.GetWorkingSecondsBreakdownForResource(resourceIdentity, seconds);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnValue;
        }

        /// <summary>
        /// This method checks if the date and time is within working hours
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource.</param>
        /// <param name="dateToCheck">The date and time to be checked.</param>
        /// <returns>True if the date is within working hours</returns>
        public bool IsWorkingDateTimeForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime dateToCheck)
        {
            bool returnValue = false;
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                ArgumentValidator.ValidateForNotNull("dateToCheck", dateToCheck);

                SessionValidator.Validate(ref sessionId);

                ResourceReader resourceReader = new ResourceReader();
                returnValue = resourceReader.IsWorkingDateTimeForResource(resourceIdentity, dateToCheck);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnValue;
        }

        /// <summary>
        /// This method checks if the day is a working day
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource.</param>
        /// <param name="dateToCheck">The date and time to be checked.</param>
        /// <returns>True if the day is a working day</returns>
        public bool IsWorkingDayForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime dateToCheck)
        {
            bool returnValue = false;
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                ArgumentValidator.ValidateForNotNull("dateToCheck", dateToCheck);

                SessionValidator.Validate(ref sessionId);

                ResourceReader resourceReader = new ResourceReader();
                returnValue = resourceReader.IsWorkingDayForResource(resourceIdentity, dateToCheck);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnValue;
        }

        /// <summary>
        /// This method returns the process skill levels for a specified resource
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource.</param>
        /// <returns>A collection of resource process skill levels</returns>
        public ResourceProcessSkillLevelCollection GetProcessSkillLevelsForResource(string sessionId, ResourceIdentity resourceIdentity)
        {
            // These checks run before the try block, so their exceptions bypass
            // ProcessExceptionAsFault and reach the caller unconverted. Moving them inside would
            // change the error the client sees.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

            ResourceProcessSkillLevelCollection returnValue = new ResourceProcessSkillLevelCollection();
            try
            {
                // The caller needs View permission under the combined process-related ACL flags,
                // not just a valid session. Every shown method that asks about process skill or
                // process availability uses this stricter check.
                SessionValidator.Validate(ref sessionId, false, (AclType.FlaggedBusinessProcesses | AclType.BusinessProcesses | AclType.AssignedBusinessProcesses | AclType.UserProgress), PermissionType.View);

                ResourceReader resourceReader = new ResourceReader();
                returnValue = resourceReader.GetProcessSkillLevelsForResource(resourceIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnValue;
        }

        /// <summary>
        /// This method returns the Rsource summaries for all members of a role.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The id of a role.</param>
        /// <returns>A resource summary collection</returns>
        public ResourceSummaryCollection GetResourceMembersOfRole(string sessionId, ResourceIdentity resourceIdentity)
        {
            // Validated outside the try, like the skill-level query, so an invalid role identity
            // is not turned into a fault by ExceptionHandler.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);
            
            ResourceSummaryCollection returnValue = new ResourceSummaryCollection();
            try
            {
                SessionValidator.Validate(ref sessionId);

                ResourceReader resourceReader = new ResourceReader();
                returnValue = resourceReader.GetResourceMembersOfRole(resourceIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnValue;
        }

        /// <summary>
        /// This method returns all resources for the current user.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourcesIdentity">The resources to be queried.</param>
        /// <returns>Returns a collection of Resources which contain as least the name, id, and fileReleaseTime of the resource</returns>
        public ResourceSummaryCollection GetAllWorkingGroups(string sessionId, ResourcesIdentity resourcesIdentity)
        {
            // Outside the try, so a null argument is not converted to a fault. Only the collection
            // itself is checked here, not any id within it.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourcesIdentity);
            ResourceSummaryCollection returnValue = new ResourceSummaryCollection();
            try
            {
                // The identity returned by the session check is the caller. Its id scopes which
                // working groups the reader returns.
                ResourceIdentity currentUser = SessionValidator.Validate(ref sessionId);
                ResourceReader resourceReader = new ResourceReader();
                returnValue = resourceReader.GetAllWorkingGroups(resourcesIdentity, currentUser.Id);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return returnValue;
        }

        /// <summary>
        /// Returns available resource with skill levels for activities.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="activities">The activities.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <returns>A collection of availability windows that have available resources attatched</returns>
        public AvailableResources GetAvailableResourcesWithSkillLevelForActivities(string sessionId, ActivityDataCollection activities, DateTime startDate, DateTime endDate)
        {
            // Only the collection is checked for null, and this happens outside the try. An empty
            // collection is passed through to the reader unchanged.
            ArgumentValidator.ValidateForNotNull("activities", activities);
            // Stays null unless the reader call returns. Any failure throws instead, so null is
            // never returned because of an error here.
            AvailableResources returnValue = null;
            try
            {
                // The caller's own identity, taken from the session, is handed to the reader
                // together with the activities.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                // Truncating to midnight and to 23:59:59 makes the query cover whole calendar
                // days. A start of 14:30 becomes 00:00:00 of the same day, and an end of 09:15
                // becomes 23:59:59 of its day. Both ends are inclusive, but the last second before
                // the next midnight is not covered.
                DateTime fromDateTime = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0);
                DateTime toDateTime = new DateTime(endDate.Year, endDate.Month, endDate.Day, 23, 59, 59);
                ResourceReader resourceReader = new ResourceReader();
                returnValue = resourceReader.GetAvailableResourcesWithSkillLevelForActivities(resourceIdentity, activities, fromDateTime, toDateTime);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnValue;
        }
        /// <summary>
        /// Returns available resources for a process. The resource is available in the timespan specified
        /// </summary>
        /// <param name="sessionId">The id of the session. The user must have permissions of the process player to use this method.</param>
        /// <param name="onLoanGroupResourceIdentity">The group whose resources will potentially be available</param>
        /// <param name="processIdentity">The process which the resource must be available to play</param>
        /// <param name="skillLevel">The skill level the resource must have to play the process</param>
        /// <param name="startDate">Start date for the time the resource must be available</param>
        /// <param name="endDate">End date for the time the resource must be available</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        public ResourceAvailabilityCollection GetAvailableResourcesWithSkillLevelForProcess(string sessionId, ResourceIdentity onLoanGroupResourceIdentity, ProcessIdentity processIdentity, short skillLevel, DateTime startDate, DateTime endDate)
        {
            // Only the process identity is checked, and this happens outside the try.
            // onLoanGroupResourceIdentity is handed to the reader without any check, so null
            // reaches the reader as it stands.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity Id", processIdentity.Id);
            // Assigned only from the reader; errors leave by the throw below.
            ResourceAvailabilityCollection returnCollection = null;
            try
            {
                // Same combined ACL and View requirement as the skill-level query, applied before
                // any dates are built.
                SessionValidator.Validate(ref sessionId, false, (AclType.FlaggedBusinessProcesses | AclType.BusinessProcesses | AclType.AssignedBusinessProcesses | AclType.UserProgress), PermissionType.View);
                // Same whole-day widening as the activity query: start goes to 00:00:00 and end
                // goes to 23:59:59 of their own days. Any time of day sent by the caller is
                // discarded.
                DateTime fromDateTime = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0);
                DateTime toDateTime = new DateTime(endDate.Year, endDate.Month, endDate.Day, 23, 59, 59);
                ResourceReader resourceReader = new ResourceReader();
                returnCollection = resourceReader.GetAvailableResourcesWithSkillLevelForProcess(onLoanGroupResourceIdentity, processIdentity, skillLevel, fromDateTime, toDateTime);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnCollection;
        }

        /// <summary>
        /// This method calculates the resource time in seconds between two dates factoring in shifts, days off and etc.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The id of the process that the entry belongs to.</param>
        /// <param name="workloadInSeconds">The specific workload for the resource in seconds. Use a null value if the resource did not perform the activity.</param>
        /// <param name="fromDate">The from date to calculate the resource work time from.</param>
        /// <param name="toDate">The to date to calculate the resource work timt from.</param>
        /// <param name="onLoanGroupIdentity">The on loan group that the resource belongs to. Set to null if the resource does not belong to an on loan group.</param>
        /// <returns>The time that the specified resource worked between the supplied dates.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "Need method to allow build to succeed")]
        public NetTimeForResource GetNetTimeBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, Int32 workloadInSeconds, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupIdentity)
        {
            NetTimeForResource returnValue = new NetTimeForResource();
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                ArgumentValidator.ValidateForNotNull("toDate", toDate);

                SessionValidator.Validate(ref sessionId);

                ResourceReader resourceReader = new ResourceReader();
                // workloadInSeconds and onLoanGroupIdentity are forwarded unchecked. A zero or
                // negative workload, or a null group, is left for the reader to interpret.
                returnValue = resourceReader.GetNetTimeBetweenDatesForResource(resourceIdentity, workloadInSeconds, fromDate, toDate, onLoanGroupIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnValue;
        }

        /// <summary>
        /// This method returns the loan debit and loan credit for a specified time
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource.</param>
        /// <param name="workloadInSeconds">The total activity time for the resource.</param>
        /// <param name="fromDate">The from date of the activity.</param>
        /// <param name="toDate">The to date of the activity.</param>
        /// <param name="onLoanGroup">The loan group resource.</param>
        /// <returns>A net time for resource object containing the number of seconds of loan debit and credit</returns>
        public NetTimeForResource GetLoanedTimeForResourcesBetweenDates(string sessionId, ResourceIdentity resourceIdentity, Int32 workloadInSeconds, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroup)
        {
            NetTimeForResource returnValue = new NetTimeForResource();
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                // A loan group is mandatory here, unlike GetNetTimeBetweenDatesForResource, which
                // passes its loan group on without checking it.
                ArgumentValidator.ValidateForNotNull("onLoanGroupIdentity", onLoanGroup);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("onLoanGroup Id", onLoanGroup.Id);
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                ArgumentValidator.ValidateForNotNull("toDate", toDate);

                SessionValidator.Validate(ref sessionId);

                ResourceReader resourceReader = new ResourceReader();
                returnValue = resourceReader.GetLoanedTimeForResourcesBetweenDates(resourceIdentity, workloadInSeconds, fromDate, toDate, onLoanGroup);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnValue;
        }

        /// <summary>
        /// This method returns the resource identities of a role
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="roleIdentity">The role to query.</param>
        /// <returns>A resource identity collection containing the identities of resources that are members of the specified role</returns>
        public ResourceIdentityCollection GetRoleMembers(string sessionId, ResourceIdentity roleIdentity)
        {
            ResourceIdentityCollection returnValue = new ResourceIdentityCollection();

            // Checked before the try, so a missing role id is not converted to a fault.
            ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("roleIdentity Id", roleIdentity.Id);

            try
            {
                SessionValidator.Validate(ref sessionId);

                // Reuses the role-member summary query and keeps only the identities, in the order
                // the reader returned them. An empty role yields an empty collection, not null.
                List<ResourceSummary> resourceSummaries = new ResourceReader().GetResourceMembersOfRole(roleIdentity);

                foreach (var summary in resourceSummaries)
                {
                    // Only the identity of each summary is kept; any other summary fields are
                    // dropped.
                    returnValue.Add(summary.Identity);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnValue;
        }
    }
}
