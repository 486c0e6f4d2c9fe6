/*
 * Exposes note, productivity, skill-history, directory-sync, identity-lookup, working-time and
 * deactivation operations of the resource service, plus private helpers for subordinate lists,
 * password rules and group changes. Each public operation validates the session through
 * SessionValidator.Validate, which returns the caller's resource, then delegates to a freshly
 * created reader, writer or wrapper. Any exception raised inside an operation's try block is
 * passed through ExceptionHandler.ProcessExceptionAsFault, and the result is thrown. Argument
 * checks placed before a try block are not converted this way. No instance state is shared between
 * calls.
 */
namespace DalsaTix.Core.Services
{
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.ActiveDirectory;
    using DalsaTix.Core.Audit;
    using DalsaTix.Core.Integration;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.ActiveDirectory;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Audit;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Productivity;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Resource;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.Users;
    using DalsaTix.Core.WorkQueue;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Implementation for IResourceReader/IResourceWriter Services Operations.
    /// </summary>
    public partial class ResourceService : DefaultServiceBehavior, IResourceService
    {
        #region Public Methods

        /// <summary>
        /// Gets the productivity for team resources.
        /// </summary>
        /// <param name="sessionId">session Id.</param>
        /// <param name="team">The team.</param>
        /// <returns><see cref="TeamProductivityInfo"/></returns>
        public TeamProductivityInfo GetProductivityForTeamResources(string sessionId, ResourceIdentity team)
        {
            try
            {
                // The resource returned by validation is not used here, so nothing in this method
                // ties the requested team to the caller.
                SessionValidator.Validate(ref sessionId, false);

                // The reader's result is the source data. The returned object, result1, is rebuilt
                // from it: the team summary's identity and completed-activity figures are copied,
                // and both per-resource lists are rebuilt below.
                TeamProductivityInfo result = new ResourceReader().GetTeamProductivityInfo(team);

                TeamProductivityInfo result1 = new TeamProductivityInfo();
                result1.TeamSummaryInfo = new TeamProductivitySummaryInfo();
                result1.TeamSummaryInfo.Resource = new ResourceIdentity();
                result1.TeamSummaryInfo.Resource.Id = result.TeamSummaryInfo.Resource.Id;
                result1.TeamSummaryInfo.Resource.Name = result.TeamSummaryInfo.Resource.Name;
                result1.TeamSummaryInfo.TotalActivitiesCompleted = result.TeamSummaryInfo.TotalActivitiesCompleted;
                result1.TeamSummaryInfo.ActivitiesCompletedTargetDuration = result.TeamSummaryInfo.ActivitiesCompletedTargetDuration;
                result1.TeamSummaryInfo.ActivitiesCompletedTargetDuration.FormattedAsString = result.TeamSummaryInfo.ActivitiesCompletedTargetDuration.FormattedAsString;
                result1.TeamSummaryInfo.ActivitiesCompletedActualDuration = result.TeamSummaryInfo.ActivitiesCompletedActualDuration;
                result1.TeamSummaryInfo.ActivitiesCompletedActualDuration.FormattedAsString = result.TeamSummaryInfo.ActivitiesCompletedActualDuration.FormattedAsString;
                
                result1.TeamResourcesInfo = new ResourceProductivityInfoCollection();
                // AllocatedActivitiesDuration starts at zero and acts as a running total in
                // minutes while both loops run. It is split into hours and minutes only after the
                // loops finish.
                result1.TeamSummaryInfo.AllocatedActivitiesDuration = new TimePeriod(0);

                // One WorkQueueReader is reused for every resource queried, in both the team loop
                // and the loan loop.
                WorkQueueReader workQueueReader = new WorkQueueReader();

                // The loop runs only for a non-empty list. With no team or loaned resources, the
                // total stays at zero minutes and is later formatted as "00:00".
                if (result != null && result.TeamResourcesInfo != null && result.TeamResourcesInfo.Count > 0)
                {
                    foreach (var item in result.TeamResourcesInfo)
                    {
                        ResourceProductivityInfo rpInfo = new ResourceProductivityInfo();
                        rpInfo.ActivitiesCompletedActualDuration = item.ActivitiesCompletedActualDuration;
                        rpInfo.ActivitiesCompletedActualDuration.FormattedAsString = item.ActivitiesCompletedActualDuration.FormattedAsString;
                        rpInfo.ActivitiesCompletedActualDuration = item.ActivitiesCompletedActualDuration;
                        rpInfo.Resource = new ResourceIdentity();
                        rpInfo.Resource.Id = item.Resource.Id;
                        rpInfo.Resource.Name = item.Resource.Name;
                        rpInfo.ActivitiesCompletedTargetDuration = item.ActivitiesCompletedTargetDuration;
                        rpInfo.ActivitiesCompletedTargetDuration.FormattedAsString = item.ActivitiesCompletedTargetDuration.FormattedAsString;
                        rpInfo.TotalActivitiesCompleted = item.TotalActivitiesCompleted;

                        // The filter asks for the resource's own individual work queue workload,
                        // with no start or end date, limited to the category of the team summary.
                        JobActivityFilter filter = new JobActivityFilter();
                        filter.UseResourceId = true;
                        filter.ResourceId = item.Resource;
                        filter.GetWorkloadData = true;
                        filter.UseCombinedWorkQueue = false;
                        filter.GetIndividualWorkQueue = true;
                        filter.GetWorkQueueDefinitionWorkloads = true;
                        filter.UseStartDate = false;
                        filter.StartDateTime = null;
                        filter.UseEndDate = false;
                        filter.EndDateTime = null;
                        filter.UseCategory = true;
                        filter.Category = result.TeamSummaryInfo.Category;

                        // Only IndividualWorkloadTotalSeconds is read from the overview.
                        WorkQueueOverview workQueueOverview = workQueueReader.GetWorkQueueOverview(item.Resource, filter);
                        rpInfo.TotalActivitiesDuration = new TimePeriod();
                        // Takes whole hours from the workload seconds; the next line turns the
                        // seconds left below a full hour into minutes. For example, 9000 seconds
                        // gives Hours 2 and Minutes (9000 - 7200) / 60 = 30.
                        rpInfo.TotalActivitiesDuration.Hours = workQueueOverview.IndividualWorkloadTotalSeconds / 60 / 60;
                        rpInfo.TotalActivitiesDuration.Minutes = (workQueueOverview.IndividualWorkloadTotalSeconds - rpInfo.TotalActivitiesDuration.Hours * 60 * 60) / 60;

                        string time = string.Empty;
                        // Builds "HH:MM" text. Values below 10 get a leading zero, so 2 hours 5
                        // minutes gives "02:05". Hours of 10 or more are written in full, as in
                        // "125:30".
                        if (rpInfo.TotalActivitiesDuration.Hours < 10)
                        {
                            time = "0" + rpInfo.TotalActivitiesDuration.Hours.ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            time = rpInfo.TotalActivitiesDuration.Hours.ToString(CultureInfo.InvariantCulture);
                        }

                        time = time + ":";

                        if (rpInfo.TotalActivitiesDuration.Minutes < 10)
                        {
                            time = time + "0" + rpInfo.TotalActivitiesDuration.Minutes.ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            time = time + rpInfo.TotalActivitiesDuration.Minutes.ToString(CultureInfo.InvariantCulture);
                        }

                        rpInfo.TotalActivitiesDuration.FormattedAsString = time;

                        // Adds this resource's workload, as minutes, to the team's running total.
                        result1.TeamSummaryInfo.AllocatedActivitiesDuration.Minutes += workQueueOverview.IndividualWorkloadTotalSeconds / 60;
             
                        // add each resources
                        result1.TeamResourcesInfo.Add(rpInfo);
                    }
                }

                // loan resources
                result1.LoanedResourcesInfo = new ResourceProductivityInfoCollection();

                // Loaned resources go through the same steps as team members and add to the same
                // allocated total.
                if (result != null && result.LoanedResourcesInfo != null && result.LoanedResourcesInfo.Count > 0)
                {
                    foreach (var item in result.LoanedResourcesInfo)
                    {
                        ResourceProductivityInfo rpInfo = new ResourceProductivityInfo();
                        rpInfo.ActivitiesCompletedActualDuration = item.ActivitiesCompletedActualDuration;
                        rpInfo.ActivitiesCompletedActualDuration.FormattedAsString = item.ActivitiesCompletedActualDuration.FormattedAsString;
                        rpInfo.ActivitiesCompletedActualDuration.Hours = item.ActivitiesCompletedActualDuration.Hours;
                        rpInfo.ActivitiesCompletedActualDuration.Minutes = item.ActivitiesCompletedActualDuration.Minutes;
                        rpInfo.Resource = new ResourceIdentity();

                        // With a null Resource, the new identity keeps an empty Id and Name. The
                        // same item.Resource is still set as LoanResource and ResourceId and
                        // passed to GetWorkQueueOverview below.
                        if (item.Resource != null)
                        {
                            rpInfo.Resource.Id = item.Resource.Id;
                            rpInfo.Resource.Name = item.Resource.Name;
                        }

                        rpInfo.ActivitiesCompletedTargetDuration = item.ActivitiesCompletedTargetDuration;
                        rpInfo.ActivitiesCompletedTargetDuration.FormattedAsString = item.ActivitiesCompletedTargetDuration.FormattedAsString;
                        rpInfo.ActivitiesCompletedTargetDuration.Hours = item.ActivitiesCompletedTargetDuration.Hours;
                        rpInfo.ActivitiesCompletedTargetDuration.Minutes = item.ActivitiesCompletedTargetDuration.Minutes;

                        rpInfo.TotalActivitiesCompleted = item.TotalActivitiesCompleted;

                        // Unlike the team loop, this filter also sets UseLoanResource and
                        // LoanResource, so the work queue is queried for the resource as a loan.
                        JobActivityFilter filter = new JobActivityFilter();
                        filter.UseLoanResource = true;
                        filter.UseResourceId = true;
                        filter.LoanResource = item.Resource;
                        filter.ResourceId = item.Resource;
                        filter.GetWorkloadData = true;
                        filter.UseCombinedWorkQueue = false;
                        filter.GetIndividualWorkQueue = true;
                        filter.GetWorkQueueDefinitionWorkloads = true;
                        filter.UseStartDate = false;
                        filter.StartDateTime = null;
                        filter.UseEndDate = false;
                        filter.EndDateTime = null;
                        filter.UseCategory = true;
                        filter.Category = result.TeamSummaryInfo.Category;

                        WorkQueueOverview workQueueOverview = workQueueReader.GetWorkQueueOverview(item.Resource, filter);
                        rpInfo.TotalActivitiesDuration = new TimePeriod();
                        // Same hour and minute split and the same HH:MM formatting as for team
                        // members.
                        rpInfo.TotalActivitiesDuration.Hours = workQueueOverview.IndividualWorkloadTotalSeconds / 60 / 60;
                        rpInfo.TotalActivitiesDuration.Minutes = (workQueueOverview.IndividualWorkloadTotalSeconds - rpInfo.TotalActivitiesDuration.Hours * 60 * 60) / 60;

                        string time = string.Empty;
                        if (rpInfo.TotalActivitiesDuration.Hours < 10)
                        {
                            time = "0" + rpInfo.TotalActivitiesDuration.Hours.ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            time = rpInfo.TotalActivitiesDuration.Hours.ToString(CultureInfo.InvariantCulture);
                        }

                        time = time + ":";

                        if (rpInfo.TotalActivitiesDuration.Minutes < 10)
                        {
                            time = time + "0" + rpInfo.TotalActivitiesDuration.Minutes.ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            time = time + rpInfo.TotalActivitiesDuration.Minutes.ToString(CultureInfo.InvariantCulture);
                        }

                        rpInfo.TotalActivitiesDuration.FormattedAsString = time;

                        // add each resources
                        result1.LoanedResourcesInfo.Add(rpInfo);

                        // Loaned workload counts toward the team's allocated total as well.
                        result1.TeamSummaryInfo.AllocatedActivitiesDuration.Minutes += workQueueOverview.IndividualWorkloadTotalSeconds / 60;

                        // The same rpInfo instance is added to TeamResourcesInfo too. Each loaned
                        // resource therefore appears in both lists, and a change to one entry
                        // shows in the other.
                        result1.TeamResourcesInfo.Add(rpInfo);
                    }
                }

                // Splits the running minute total. For example, 150 minutes becomes Hours 150 / 60
                // = 2 and Minutes 150 - 120 = 30, formatted below as "02:30".
                result1.TeamSummaryInfo.AllocatedActivitiesDuration.Hours = result1.TeamSummaryInfo.AllocatedActivitiesDuration.Minutes / 60;
                result1.TeamSummaryInfo.AllocatedActivitiesDuration.Minutes = result1.TeamSummaryInfo.AllocatedActivitiesDuration.Minutes - result1.TeamSummaryInfo.AllocatedActivitiesDuration.Hours * 60;

                string time1 = null;
                if (result1.TeamSummaryInfo.AllocatedActivitiesDuration.Hours < 10)
                {
                    time1 = "0" + result1.TeamSummaryInfo.AllocatedActivitiesDuration.Hours.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    time1 = result1.TeamSummaryInfo.AllocatedActivitiesDuration.Hours.ToString(CultureInfo.InvariantCulture);
                }

                time1 = time1 + ":";

                if (result1.TeamSummaryInfo.AllocatedActivitiesDuration.Minutes < 10)
                {
                    time1 = time1 + "0" + result1.TeamSummaryInfo.AllocatedActivitiesDuration.Minutes.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    time1 = time1 + result1.TeamSummaryInfo.AllocatedActivitiesDuration.Minutes.ToString(CultureInfo.InvariantCulture);
                }

                result1.TeamSummaryInfo.AllocatedActivitiesDuration.FormattedAsString = time1;

                return result1;
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is passed through ProcessExceptionAsFault,
                // and what that returns is thrown, so callers get the converted form rather than
                // the raw exception.
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets the resource note count.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="status">The status.</param>
        /// <returns>integer representing the note count.</returns>
        public int GetResourceNoteCount(string sessionId, ResourceIdentity ownerId, short status)
        {
            int noteCount = 0;

            try
            {
                // The owner check runs before session validation, so a null owner is reported even
                // when the session is invalid.
                ArgumentValidator.ValidateForNotNull("ownerId", ownerId);

                SessionValidator.Validate(ref sessionId, false);

                // Only statuses 0, 1 and 2 are accepted. A value such as -1 or 3 raises
                // InvalidInput, which then goes through the catch below like any other error.
                if (status < 0 || status > 2)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInput);
                }

                // Call the business logic, to get the note count.
                noteCount = new ServerReader().GetNoteCount(ownerId.Id, status);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return noteCount;
        }

        /// <summary>
        /// Gets the notes.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="noteFilter">The note filter.</param>
        /// <returns>Instance of NoteCollection with the notes</returns>
        public NoteCollection GetNotes(string sessionId, ResourceIdentity ownerId, NoteFilter noteFilter)
        {
            NoteCollection notes = new NoteCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("ownerId", ownerId);

                // The caller's own resource, taken from the session, is kept for the ownership
                // check that follows.
                ResourceIdentity userResource = SessionValidator.Validate(ref sessionId, false);

                // Callers may read only their own notes. The ids are compared ordinally and
                // ignoring case, so "abc" and "ABC" match. When Validate returns null, this check
                // is skipped and the read goes ahead.
                if (userResource != null && string.Compare(userResource.Id, ownerId.Id, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UserNotAllowedToSeeNote);
                }

                // Call the business logic, to Get the notes.
                notes = new ServerReader().GetNotes(ownerId.Id, noteFilter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return notes;
        }

        /// <summary>
        /// Adds a new note for this owner.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="subject">The note subject.</param>
        /// <param name="noteText">The note text.</param>
        /// <returns>returns the newly added note id.</returns>
        public string AddNote(string sessionId, ResourceIdentity ownerId, string subject, string noteText)
        {
            string addedNoteId = string.Empty;

            try
            {
                // Owner, subject and text are all checked before the session. Subject and text
                // must each contain at least one non-whitespace character.
                ArgumentValidator.ValidateForNotNull("ownerId", ownerId);

                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("subject", subject);

                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("noteText", noteText);

                string creatorId = string.Empty;

                // A fixed note type id, passed to AddNote for every note created through this
                // method.
                string logNoteTypeId = "4DE75A7E7AB049B1BEDDF017D69FC1EB";

                // The creator always comes from the validated session, never from the arguments,
                // so the note is recorded under the caller's own resource.
                creatorId = SessionValidator.Validate(ref sessionId, false).Id;

                // Call the business logic, to Add the new note.
                addedNoteId = new ServerWriter().AddNote(creatorId, ownerId.Id, logNoteTypeId, subject, noteText);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return addedNoteId;
        }

        /// <summary>
        /// Updates the status of the note.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="noteIds">The note ids.</param>
        /// <param name="status">The status.</param>
        public void UpdateNotesStatus(string sessionId, NoteIdentityCollection noteIds, short status)
        {
            try
            {
                // Only the collection is checked for null. The status goes to UpdateNotes as
                // given, without the 0 to 2 range check that GetResourceNoteCount applies.
                ArgumentValidator.ValidateForNotNull("noteIds", noteIds);

                // The resource returned by validation is not used, so nothing here ties the notes
                // to the caller.
                SessionValidator.Validate(ref sessionId, false);

                // Call the business logic, to Update the status of the note.
                new ServerWriter().UpdateNotes(noteIds, status);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets the Skill level history by resource id and skill id.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="resourceIdentity">Resource id object</param>
        /// <param name="processIdentity">Process id object</param>
        /// <returns>SkillLevelHistoryCollection Object</returns>
        public SkillLevelHistoryCollection GetSkillLevelHistory(string sessionId, ResourceIdentity resourceIdentity, ProcessIdentity processIdentity)
        {
            // These checks sit outside the try block, so their exceptions reach the caller without
            // passing through ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            SkillLevelHistoryCollection skillLevelHistoryCollection = new SkillLevelHistoryCollection();

            try
            {
                SessionValidator.Validate(ref sessionId, false);

                // The empty collection created above is replaced by the audit reader's result.
                skillLevelHistoryCollection = new AuditReader().GetSkillLevelHistory(resourceIdentity, processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return skillLevelHistoryCollection;
        }

        /// <summary>
        /// Calls the LdapWrapper to synchronize the resources added, updated or deactivated in the directory.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="settings">The settings for accessing the directory.</param>
        /// <returns>Resulting list of actions for addition, update or deactivation of resources.</returns>
        public ActiveDirectorySynchronizationResult SynchronizeWithLdap(string sessionId, ActiveDirectorySynchronizationInput settings)
        {
            // This check is outside the try block, so a null settings object is not converted
            // through ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("settings", settings);

            ActiveDirectorySynchronizationResult result = null;

            try
            {
                // This Validate overload also requires Write permission of AclType.User, not only
                // a valid session. The validated resource is handed to LdapWrapper along with the
                // settings.
                ResourceIdentity user = SessionValidator.Validate(ref sessionId, false, AclType.User, PermissionType.Write);
                result = new LdapWrapper().Synchronize(user, settings);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return result;
        }
        
        /// <summary>
        /// Calls LdapWrapper to process the errors from the Active Directory synchronization.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="synchronizationData">The synchronization data.</param>
        /// <returns><see cref="LdapErrorProcessingResult"/>Describes the result from the errors processing.</returns>
        public LdapErrorProcessingResult ProcessLdapSynchronizationErrors(string sessionId, LdapErrorData synchronizationData)
        {
            // This check is outside the try block, like the one in SynchronizeWithLdap.
            ArgumentValidator.ValidateForNotNull("synchronizationData", synchronizationData);

            // The empty result is returned only if ProcessErrors returns, since any failure
            // throws.
            LdapErrorProcessingResult result = new LdapErrorProcessingResult();

            try
            {
                // Requires the same User and Write permission as SynchronizeWithLdap.
                ResourceIdentity user = SessionValidator.Validate(ref sessionId, false, AclType.User, PermissionType.Write);
                result = new LdapWrapper().ProcessErrors(user, synchronizationData);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return result;
        }    

        /// <summary>
        /// Gets the resource identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>Resource identity containing Name and Id.</returns>
        public ResourceIdentity GetResourceIdentity(string sessionId, ResourceIdentity resourceIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                SessionValidator.Validate(ref sessionId, false);
                // The reader's return value is not used. The caller gets back the same instance it
                // passed in, carrying whatever the reader set on it.
                new ResourceReader().GetResourceIdentity(resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return resourceIdentity;
        }

        /// <summary>
        /// Gets the resource federated settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>The federated settings of the resource.</returns>
        public ResourceExtraSettingsSummary GetResourceFederatedSettings(string sessionId, ResourceIdentity resourceIdentity)
        {
            ResourceExtraSettingsSummary resourceExtraSettingsSummary = new ResourceExtraSettingsSummary();

            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                SessionValidator.Validate(ref sessionId, false);
                // The empty summary created above is replaced by the reader's result.
                resourceExtraSettingsSummary = new ResourceReader().GetResourceFederatedSettings(resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return resourceExtraSettingsSummary;
        }

        /// <summary>
        /// Gets resource working time between dates.
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="resourceIdentity">Resource identity</param>
        /// <param name="fromDate">From Date</param>
        /// <param name="toDate">To Date</param>
        /// <param name="useOnLoanGroupResourceId">Whether to use On Loan Group Identity for resource calendar</param>
        /// <param name="onLoanGroupResourceIdentity">Loan group resource identity [or] resource's group identity that was lent</param>
        /// <returns>Working Time between desired dates</returns>
        public TimePeriod GetWorkingTimeBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity)
        {
            TimePeriod workingTimeBetweenDates = new TimePeriod();

            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                // The resource must be non-null and have a non-empty Id. The loan flag and
                // onLoanGroupResourceIdentity are passed through as given, without checks.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                ArgumentValidator.ValidateForNotNull("toDate", toDate);
                SessionValidator.Validate(ref sessionId, false);
                workingTimeBetweenDates = new ResourceReader().GetWorkingTimeBetweenDatesForResource(resourceIdentity, fromDate, toDate, useOnLoanGroupResourceId, onLoanGroupResourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return workingTimeBetweenDates;
        }

        /// <summary>
        /// Deactivate a resource.
        /// </summary>
        /// <param name="sessionId">Current context session id.</param>
        /// <param name="resourceId">The resource id to delete</param>
        /// <param name="lastModifiedResource">The resource which is updating the resource</param>
        public void DeactivateResource(string sessionId, string resourceId, ResourceIdentity lastModifiedResource)
        {
            try
            {
                // Requires Write permission of AclType.User. The session is validated once, before
                // any retry.
                SessionValidator.Validate(ref sessionId, false, AclType.User, PermissionType.Write);

                // Only the deactivation is retried. RetryHandler reruns the lambda, creating a new
                // ResourceWriter on each attempt, with RetryType.Database and up to the count in
                // ApplicationSettings.DatabaseRetryCount.
                RetryHandler.ExecuteAction(() => new ResourceWriter().DeactivateResource(resourceId, lastModifiedResource), RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        #endregion Public Methods

        /// <summary>
        /// Get the required subordinates.
        /// </summary>
        /// <param name="sessionId">The current session id.</param>
        /// <param name="resource">Resource identity object.</param>
        /// <returns>Resource result</returns>
        private SubordinateCollection GetRequiredDirectSubordinates(string sessionId, ResourceIdentity resource)
        {
            // Create a filter for getting the subordinates.
            SubordinateFilter filter = new SubordinateFilter();
            // Asks for direct subordinates only, with the user included, group subordinates used
            // and the manual work allocation exclusion turned off.
            filter.GetIndirectSubordinates = false;
            filter.IncludeUser = true;
            filter.UseGroupSubordinates = true;
            filter.UseManualWorkAllocationExclusion = false;

            // Get the subordinates
            SubordinateCollection subordinates = GetSubordinates(sessionId, resource, filter);

            // Filter out the duplicates from the list of subordinates returned by the business logic.
            SubordinateCollection subordinatesCollection = new SubordinateCollection();
            // A null result from GetSubordinates yields an empty collection.
            if (subordinates != null)
            {
                // Removes duplicates while keeping the first occurrence of each id, so ids A, B, A
                // give A, B. Every entry is compared against every entry kept so far.
                for (int subIndex = 0; subIndex < subordinates.Count; subIndex++)
                {
                    int valuesCount = subordinatesCollection.Count;
                    // identityFound stays true while no kept entry shares the id. A match sets it
                    // to false, which also ends the inner loop early.
                    bool identityFound = true;
                    for (int index = 0; identityFound && index < valuesCount; index++)
                    {
                        string subordinateWorkqueueId = subordinates[subIndex].Identity.Id;
                        string mergedValueId = subordinatesCollection[index].Identity.Id;
                        // A kept entry with a null or empty id never counts as a match, so entries
                        // without an id are all kept.
                        if (!string.IsNullOrEmpty(mergedValueId) && subordinateWorkqueueId == mergedValueId)
                        {
                            identityFound = false;
                        }
                    }

                    if (identityFound)
                    {
                        // Add the result to the colleciton.
                        Subordinate directSubordinate = new Subordinate();
                        directSubordinate.EmailAddress = subordinates[subIndex].EmailAddress;
                        directSubordinate.Identity = new ResourceIdentity();

                        if (subordinates[subIndex].Identity != null)
                        {
                            directSubordinate.Identity.Id = subordinates[subIndex].Identity.Id;
                            directSubordinate.Identity.Name = subordinates[subIndex].Identity.Name;
                            directSubordinate.Identity.ResourceType = subordinates[subIndex].Identity.ResourceType;
                            directSubordinate.Identity.EmailAddress = subordinates[subIndex].Identity.EmailAddress;
                        }

                        directSubordinate.ManagerialLevel = subordinates[subIndex].ManagerialLevel;
                        directSubordinate.Server = new DalsaTix.Core.Model.Server.ServerIdentity();

                        if (subordinates[subIndex].Server != null)
                        {
                            directSubordinate.Server.Id = subordinates[subIndex].Server.Id;
                            directSubordinate.Server.Name = subordinates[subIndex].Server.Name;
                        }

                        subordinatesCollection.Add(subordinates[subIndex]);
                    }
                }

                // Sort the subordinates collection.
                subordinatesCollection.Sort();
            }

            // The order comes from the collection's Sort, which is applied only after duplicates
            // are removed. A null input returns an empty, unsorted collection.
            return subordinatesCollection;
        }

        /// <summary>
        /// Validtes the password for special characters
        /// </summary>
        /// <param name="password">the password entered by the user</param>
        private void ValidatePassword(string password)
        {
            // System settings are read on every call, so a changed expression takes effect at the
            // next validation.
            ProcessReader reader = new ProcessReader();
            SystemSettings systemSettings = reader.GetSystemSettings();
            // An empty expression skips the pattern check. The blacklist check below runs in
            // either case.
            if (!string.IsNullOrEmpty(systemSettings.ServerSettings.PasswordRegularExpression.Expression))
            {
                // Regex.Match succeeds if the pattern matches anywhere in the password, so an
                // unanchored expression is satisfied by any matching substring.
                if (!Regex.Match(password, systemSettings.ServerSettings.PasswordRegularExpression.Expression).Success)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PasswordDoesNotMatchRegularExpression);
                }
            }

            // Runs after the pattern check, so a password that fails both reports the pattern
            // error.
            ValidationHelper.ValidatePasswordBlacklist(password);
        }

        /// <summary>
        /// Validates the groups that should be removed from the resource (AddToGroups + RemoveFromGroups).
        /// </summary>
        /// <param name="addToGroups">The groups to add the resource.</param>
        /// <param name="removeFromGroups">The groups from which to remove the resource.</param>
        /// <exception cref="UserFault">
        /// if the resource is added or removed from Administrators group.
        /// </exception>
        private void ValidateGroups(ResourceIdentityCollection addToGroups, ResourceIdentityCollection removeFromGroups)
        {
            // Null or empty lists pass. The fixed group id checked here is the same value that
            // UpdateResourcesFilter checks.
            if (addToGroups != null && addToGroups.Count > 0)
            {
                // The id match uses ==, which is exact and case-sensitive. Adding the resource to
                // that group is refused with UserFailedToJoinSpecialGroup.
                if (addToGroups.Find(x => x.Id == "7DF43CCDF24611D2804B00104B71BD15") != null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UserFailedToJoinSpecialGroup);
                }
            }

            if (removeFromGroups != null && removeFromGroups.Count > 0)
            {
                // Removing the resource from the same group is refused too, with the same error
                // code as joining.
                if (removeFromGroups.Find(x => x.Id == "7DF43CCDF24611D2804B00104B71BD15") != null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UserFailedToJoinSpecialGroup);
                }
            }
        }
    }
}
