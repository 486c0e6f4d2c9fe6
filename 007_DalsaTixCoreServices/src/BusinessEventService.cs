using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.BusinessEvents;
using DalsaTix.Core.Categories;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Upgrade;
using DalsaTix.Core.Users;
using System;
using System.ServiceModel.Activation;
using System.Xml;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Hosting allows ASP.NET compatibility mode but does not require it, so the service can run
    /// with or without the ASP.NET pipeline.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	public class BusinessEventService : DefaultServiceBehavior, IBusinessEventService
	{
        #region IEventService Members

        /// <summary>
        /// An operation which gets Event Definition Identity on the basis of passed event definition identity
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="eventDefinitionIdentity">Event Definition Identity for which we want to find out the Event Definition</param>
        /// <returns>Returns matching Event Definition Identity</returns>
        public EventDefinitionIdentity GetEventDefinitionIdentity(string sessionId, EventDefinitionIdentity eventDefinitionIdentity)
        {
            // The null check runs outside the try block, so a null identity raises the validator's
            // exception directly instead of passing through ExceptionHandler as a fault.
            ArgumentValidator.ValidateForNotNull("eventDefinitionIdentity", eventDefinitionIdentity);
            try
            {
                // Only See permission on any ACL is required here, which is lower than the
                // UpdateEvents/Update needed by the add, update, delete and read operations below.
                SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.See);
                eventDefinitionIdentity = new BusinessEventReader().GetEventDefinitionIdentity(eventDefinitionIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return eventDefinitionIdentity;
        }
        /// <summary>
        /// An operation which adds a new Event Definition
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="eventDefinition">Event Definition which we want to add</param>
        /// <returns>Returns newly added Event Definition Identity</returns>
        public EventDefinitionIdentity AddEventDefinition(string sessionId, EventDefinition eventDefinition)
        {
            var eventDefinitionIdentity = new EventDefinitionIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("eventDefinition", eventDefinition);
                // sessionId is passed by ref, so the value left by Validate is the one in effect
                // afterwards. The returned resource identity is passed to the writer as the acting
                // resource.
                var resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                eventDefinitionIdentity = new BusinessEventWriter().AddEventDefinition(resourceIdentity, eventDefinition, false);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return eventDefinitionIdentity;
        }
        /// <summary>
        /// An operation which updates existing Event Definition 
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="eventDefinition">Event Definition which we want to update</param>
        /// <param name="overwrite">A boolean flag which tells whether we want to overwrite the existing Event Definition whose same resource can be found or not</param>
        public void UpdateEventDefinition(string sessionId, EventDefinition eventDefinition, bool overwrite)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("eventDefinition", eventDefinition);
                var resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                // overwrite is passed through unchanged, and the writer decides what happens when
                // a matching definition exists.
                new BusinessEventWriter().UpdateEventDefinition(resourceIdentity, eventDefinition, overwrite, false);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        /// <summary>
        /// An operation which deletes existing Event Definition 
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="eventDefinitionIdentity">Event Definition Identity which we want to delete</param>
        public void DeleteEventDefinition(string sessionId, EventDefinitionIdentity eventDefinitionIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("eventDefinitionIdentity", eventDefinitionIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                // Delete requires the UpdateEvents ACL with Update permission, the same as add and
                // update.
                new BusinessEventWriter().DeleteEventDefinition(eventDefinitionIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// An operation which deletes multiple Event Definition
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="categoryIdentity">Category whose all Event Definition needs to be deleted</param>        
        public void DeleteEventDefinitions(string sessionId, CategoryIdentity categoryIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                // Removes every event definition in the given category, without an
                // identity-by-identity check here.
                new BusinessEventWriter().DeleteEventDefinitions(categoryIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        /// <summary>
        /// An operation which gets Event Definitions based on passed Session Identifier and Event Definition Filter
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="eventDefinitionFilter">Event Definition filter on the basis of which resulting collection needs to be restricted</param>
        /// <returns>Returns Event Definition Collection matching with the criteria specified in Event Definition Filter</returns>
        public EventDefinitionCollection GetEventDefinitions(string sessionId, EventDefinitionFilter eventDefinitionFilter)
        {
            ArgumentValidator.ValidateForNotNull("eventDefinitionFilter", eventDefinitionFilter);
            var eventDefinitionCollection = new EventDefinitionCollection();
            try
            {
                // Any ResourceIdentity sent by the caller in the filter is overwritten with the
                // resource resolved from the session, and category access is checked for that
                // resource before the read. Changing the order would run the access check against
                // the caller's value.
                eventDefinitionFilter.ResourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                new CategoryAccessor().CheckCategoryAccess(eventDefinitionFilter.CategoryIdentity, eventDefinitionFilter.ResourceIdentity);
                eventDefinitionCollection = new BusinessEventReader().GetEventDefinitions(eventDefinitionFilter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return eventDefinitionCollection;
        }
        /// <summary>
        /// An operation which gets Event Definition on the basis of passed Session Identifier and Event Definition Identity
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="eventDefinitionIdentity">Event Definition Identity for which we want to retrieve the Event Definition</param>
        /// <returns>Returns Event Definition matching with the passed Event Definition Identity</returns>
        public EventDefinition GetEventDefinition(string sessionId, EventDefinitionIdentity eventDefinitionIdentity)
        {
            var eventDefinition = new EventDefinition();
            try
            {
                ArgumentValidator.ValidateForNotNull("eventDefinitionIdentity", eventDefinitionIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                eventDefinition = new BusinessEventReader().GetEventDefinition(eventDefinitionIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return eventDefinition;
        }
        /// <summary>
        /// An Operation which checks whether Event Definition with passed Event Definition Identity exists
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="eventDefinitionIdentity">Event Definition Identity for which we want to check the Event Definition existence</param>
        /// <returns>Returns True if Event Definition exists else return False</returns>
        public bool DoesEventDefinitionExists(string sessionId, EventDefinitionIdentity eventDefinitionIdentity)
        {
            var doesEventDefinitionExist = false;
            try
            {
                ArgumentValidator.ValidateForNotNull("eventDefinitionIdentity", eventDefinitionIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                doesEventDefinitionExist = new BusinessEventReader().DoesEventDefinitionExists(eventDefinitionIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return doesEventDefinitionExist;
        }
        /// <summary>
        /// An operation which processes event matching with passed Job Activity Identity
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="jobActivityIdentity">Job Activity Identity on the basis of which operation needs to process the event</param>
        /// <param name="associatedJob">Job associated with the event</param>
        /// <param name="variables">Variable Collection to process alert</param>
        /// <returns>Returns Alert Definition Identity Collection which are associated with the event</returns>
        public AlertDefinitionIdentityCollection ProcessBusinessEvent(string sessionId, JobActivityIdentity jobActivityIdentity, CaseIdentity associatedJob, VariableCollection variables)
        {
            var alertDefinitionIdentityCollection = new AlertDefinitionIdentityCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                // Only See permission is needed to run the event. associatedJob and variables are
                // not null-checked here and are passed through as given.
                SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.See);
                alertDefinitionIdentityCollection = new BusinessEventReader().ProcessBusinessEvent(jobActivityIdentity, associatedJob, variables);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return alertDefinitionIdentityCollection;
        }

        public AlertDefinitionIdentityCollection ProcessBusinessEventForState(string sessionId, JobStateSummary jobStateSummary, VariableCollection variables)
        {
            var alertDefinitionIdentityCollection = new AlertDefinitionIdentityCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("JobStateSummary", jobStateSummary);
                SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.See);
                // The case identity is taken from the state summary itself, so the summary alone
                // decides which job the alerts are run for.
                alertDefinitionIdentityCollection = new BusinessEventReader().ProcessBusinessEventForState(jobStateSummary, jobStateSummary.CaseIdentity, variables);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return alertDefinitionIdentityCollection;
        }
        #endregion
        #region IAlertService Members
        /// <summary>
        /// An operation which gets Alert Definition Identity on the basis of passed Alert Definition Identity
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="alertDefinitionIdentity">AlertDefinition Identity for which we want to retrieve AlertDefinition Identity</param>
        /// <returns>Returns matching Alert Definition Identity</returns>
        public AlertDefinitionIdentity GetAlertDefinitionIdentity(string sessionId, AlertDefinitionIdentity alertDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("alertDefinitionIdentity", alertDefinitionIdentity);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.See);
                alertDefinitionIdentity = new BusinessEventReader().GetAlertDefinitionIdentity(alertDefinitionIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return alertDefinitionIdentity;
        }
        /// <summary>
        /// An operation which adds a new Alert Definition
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="alertDefinition">Alert Definition which we want to add</param>
        /// <returns>Returns newly added Alert Definition Identity</returns>
        public AlertDefinitionIdentity AddAlertDefinition(string sessionId, AlertDefinition alertDefinition)
        {
            var alertDefinitionIdentity = new AlertDefinitionIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("alertDefinition", alertDefinition);
                var resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                var businessEventWriter = new BusinessEventWriter();
                // LastModifiedDate is set to the server's local time, replacing any value sent by
                // the caller.
                alertDefinition.LastModifiedDate = DateTime.Now;
                alertDefinitionIdentity = businessEventWriter.AddAlertDefinition(resourceIdentity, alertDefinition, false);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return alertDefinitionIdentity;
        }
        /// <summary>
        /// An operation which updates existing Alert Definition 
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="alertDefinition">Alert Definition which we want to update</param>
        /// <param name="overwrite">A boolean flag which tells whether we want to overwrite the existing Alert Definition whose same resource can be found or not</param>
        public void UpdateAlertDefinition(string sessionId, AlertDefinition alertDefinition, bool overwrite)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("alertDefinition", alertDefinition);
                var resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                new BusinessEventWriter().UpdateAlertDefinition(resourceIdentity, alertDefinition, overwrite, false);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        /// <summary>
        /// An operation which deletes existing Alert Definition 
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="alertDefinitionIdentity">Alert Definition Identity on which operation needs to be peformed.</param>
        public void DeleteAlertDefinition(string sessionId, AlertDefinitionIdentity alertDefinitionIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("alertDefinitionIdentity", alertDefinitionIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                new BusinessEventWriter().DeleteAlertDefinition(alertDefinitionIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        /// <summary>
        /// An operation which gets Alert Definitions based on passed Session Identifier and Alert Definition Filter
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="alertDefinitionFilter">Alert Definition filter on the basis of which resulting collection needs to be restricted</param>
        /// <returns>Returns Alert Definition Collection matching with the criteria specified in Alert Definition Filter</returns>
        public AlertDefinitionCollection GetAlertDefinitions(string sessionId, AlertDefinitionFilter alertDefinitionFilter)
        {
            var alertDefinitions = new AlertDefinitionCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("alertDefinitionFilter", alertDefinitionFilter);
                // The filter's ResourceIdentity is replaced by the session's resource, and
                // category access is checked before any alert definitions are read.
                alertDefinitionFilter.ResourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                new CategoryAccessor().CheckCategoryAccess(alertDefinitionFilter.CategoryIdentity, alertDefinitionFilter.ResourceIdentity);
                alertDefinitions = new BusinessEventReader().GetAlertDefinitions(alertDefinitionFilter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return alertDefinitions;
        }
        /// <summary>
        /// An operation which gets Alert Definition on the basis of passed Session Identifier and Alert Definition Identity
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="alertDefinitionIdentity">Alert Definition Identity for which we want to retrieve the Alert Definition</param>
        /// <returns>Returns Alert Definition</returns>
        public AlertDefinition GetAlertDefinition(string sessionId, AlertDefinitionIdentity alertDefinitionIdentity)
        {
            var alertDefinition = new AlertDefinition();
            try
            {
                ArgumentValidator.ValidateForNotNull("alertDefinitionIdentity", alertDefinitionIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                alertDefinition = new BusinessEventReader().GetAlertDefinition(alertDefinitionIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return alertDefinition;
        }
        /// <summary>
        /// An Operation which checks whether Alert Definition with passed Alert Definition Identity exists
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="alertDefinitionIdentity">Alert Definition Identity for which we want to check the Alert Definition existence</param>
        /// <returns>Returns True if Alert Definition exists else return False</returns>
        public bool DoesAlertDefinitionExists(string sessionId, AlertDefinitionIdentity alertDefinitionIdentity)
        {
            var doesAlertDefinitionExist = false;
            try
            {
                ArgumentValidator.ValidateForNotNull("alertDefinitionIdentity", alertDefinitionIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                doesAlertDefinitionExist = new BusinessEventReader().DoesAlertDefinitionExists(alertDefinitionIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return doesAlertDefinitionExist;
        }

        public void ProcessAlerts(string sessionId, AlertDefinitionIdentity alertDefinitionIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("alertDefinitionIdentity", alertDefinitionIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.See);
                // Running alerts requires only See permission, the same as processing business
                // events.
                new BusinessEventReader().ProcessAlerts(alertDefinitionIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

        }
        #endregion

        #region ITargetDefinitionService Members
        /// <summary>
        /// An operation which gets Target Definition Identity on the basis of passed Target Definition Identity
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="targetDefinitionIdentity">Target Definition Identity for which we want to retrieve Target Definition Identity</param>
        /// <returns>Returns matching Target Definition Identity</returns>
        public TargetDefinitionIdentity GetTargetDefinitionIdentity(string sessionId, TargetDefinitionIdentity targetDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("targetDefinitionIdentity", targetDefinitionIdentity);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.See);
                targetDefinitionIdentity = new BusinessEventReader().GetTargetDefinitionIdentity(targetDefinitionIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return targetDefinitionIdentity;
        }
        /// <summary>
        /// An operation which adds a new Target Definition
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="targetDefinition">Target Definition which we want to add</param>
        /// <returns>Returns newly added Target Definition Identity</returns>
        public TargetDefinitionIdentity AddTargetDefinition(string sessionId, TargetDefinition targetDefinition)
        {
            var targetDefinitionIdentity = new TargetDefinitionIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("targetDefinition", targetDefinition);
                var resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                var businessEventWriter = new BusinessEventWriter();
                // LastModifiedDate is stamped with the server's local time, replacing the caller's
                // value.
                targetDefinition.LastModifiedDate = DateTime.Now;
                targetDefinitionIdentity = businessEventWriter.AddTargetDefinition(resourceIdentity, targetDefinition, false);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return targetDefinitionIdentity;
        }
        /// <summary>
        /// An operation which updates existing Target Definition 
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="targetDefinition">Target Definition which we want to update</param>
        /// <param name="overwrite">A boolean flag which tells whether we want to overwrite the existing Target Definition whose same resource can be found or not</param>
        public void UpdateTargetDefinition(string sessionId, TargetDefinition targetDefinition, bool overwrite)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("targetDefinition", targetDefinition);
                var resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                new BusinessEventWriter().UpdateTargetDefinition(resourceIdentity, targetDefinition, overwrite, false);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// An operation which deletes existing Target Definition 
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="targetDefinitionIdentity">Target Definition Identity on which operation needs to be peformed.</param>
        public void DeleteTargetDefinition(string sessionId, TargetDefinitionIdentity targetDefinitionIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("targetDefinitionIdentity", targetDefinitionIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                new BusinessEventWriter().DeleteTargetDefinition(targetDefinitionIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        /// <summary>
        /// An operation which delets Target Definitions on the basis of passed Session Identifier and Category Identity
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="categoryIdentity">Category Identity whose target definitions need to be deleted</param>
        public void DeleteTargetDefinitions(string sessionId, CategoryIdentity categoryIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                // Removes every target definition in the given category.
                new BusinessEventWriter().DeleteTargetDefinitions(categoryIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// An operation which gets Target Definitions based on passed Session Identifier and Target Definition Filter
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="targetDefinitionFilter">Target Definition filter on the basis of which resulting collection needs to be restricted</param>
        /// <returns>Returns Target Definition Collection matching with the criteria specified in Target Definition Filter</returns>
        public TargetDefinitionCollection GetTargetDefinitions(string sessionId, TargetDefinitionFilter targetDefinitionFilter)
        {
            var targetDefinitionCollection = new TargetDefinitionCollection();
            ArgumentValidator.ValidateForNotNull("targetDefinitionFilter", targetDefinitionFilter);
            try
            {
                // The filter's ResourceIdentity is replaced with the resource resolved from the
                // session before the read.
                targetDefinitionFilter.ResourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                targetDefinitionCollection = new BusinessEventReader().GetTargetDefinitions(targetDefinitionFilter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return targetDefinitionCollection;
        }

        /// <summary>
        /// An operation which gets Target Definition on the basis of passed Session Identifier and TargetDefinition Identity
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="targetDefinitionIdentity">Target Definition Identity for which we want to retrieve the Target Definition </param>
        /// <returns>Returns Target Definition</returns>
        public TargetDefinition GetTargetDefinition(string sessionId, TargetDefinitionIdentity targetDefinitionIdentity)
        {
            var targetDefinition = new TargetDefinition();
            try
            {
                ArgumentValidator.ValidateForNotNull("eventDefinitionIdentity", targetDefinitionIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                targetDefinition = new BusinessEventReader().GetTargetDefinition(targetDefinitionIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return targetDefinition;
        }
        /// <summary>
        /// An Operation which checks whether Target Definition with passed Target Definition Identity exists
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="targetDefinitionIdentity">Target Definition Identity for which we want to check the Target Definition existence</param>
        /// <returns>Returns True if Target Definition exists else return False</returns>
        public bool DoesTargetDefinitionExists(string sessionId, TargetDefinitionIdentity targetDefinitionIdentity)
        {
            var doesTargetDefinitionExist = false;
            try
            {
                ArgumentValidator.ValidateForNotNull("targetDefinition", targetDefinitionIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);
                doesTargetDefinitionExist = new BusinessEventReader().DoesTargetDefinitionExists(targetDefinitionIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return doesTargetDefinitionExist;
        }
        #endregion

        #region IBusinessEventService Members
        /// <summary>
        /// An operation which imports business alerts
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="alertsToImport">Business Alerts which we want to import</param>
        /// <param name="exportedProcessCollection">Exported processes associated with the business alerts</param>
        /// <param name="overwrite">A boolean flag which tells whether existing Business Alert whose resource can be found will be overwritten</param>
        /// <param name="importAlertAssociatedProcesses">A boolean flag which tells whether we want to import process associated with business alert.</param>
        /// <returns>Returns ImportAlertsResult instances which provides information such as errors that occured while importing business alert and process collection which are associated with alert id and returns alert Id which was successfully imported</returns>
        public ImportAlertsResult ImportBusinessAlerts(string sessionId, ExportedAlertCollection alertsToImport, ExportedProcessCollection exportedProcessCollection, bool overwrite, bool importAlertAssociatedProcesses)
        {
            // The null check is outside the try block, so a null collection is not converted to a
            // fault here.
            ArgumentValidator.ValidateForNotNull("alertsToImport", alertsToImport);
            var importAlertsResult = new ImportAlertsResult();
            try
            {
                // The session is validated once for the whole batch. The sessionId left by
                // Validate is the one handed to every per-alert import.
                SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);//Set to have modify access for importing the business alert 
                foreach (var alert in alertsToImport)
                {
                    // Alert XML that uses the element name AlertDefinitionDataCriteria is
                    // rewritten to AlertDefinitionCriteria before import. The opening and closing
                    // tags are both replaced so the document stays well formed, and the importer
                    // only ever sees the AlertDefinitionCriteria name.
                    if (alert.Xml.Contains("<AlertDefinitionDataCriteria>"))
                    {
                        alert.Xml = alert.Xml.Replace("<AlertDefinitionDataCriteria>", "<AlertDefinitionCriteria>");
                        alert.Xml = alert.Xml.Replace("</AlertDefinitionDataCriteria>", "</AlertDefinitionCriteria>");
                    }
                    // Each alert is imported separately, and its alert and process errors are
                    // appended to one combined result. An exception from any alert ends the loop,
                    // so alerts after it are not imported, while those before it remain imported.
                    var importAlertsResultTemp = new ImportExportHelper().ImportBusinessAlert(sessionId, alert.Xml, overwrite, exportedProcessCollection, importAlertAssociatedProcesses);
                    importAlertsResult.AlertImportErrors.Errors.AddRange(importAlertsResultTemp.AlertImportErrors.Errors);
                    importAlertsResult.ProcessImportErrors.AddRange(importAlertsResultTemp.ProcessImportErrors);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return importAlertsResult;
        }

        /// <summary>
        /// An operation which imports business targets
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="targetsToImport">Business Targets which we want to import</param>
        /// <param name="overwrite">A boolean flag which tells whether existing Business Target whose resource can be found will be overwritten</param>
        /// <returns>Returns errors that occured while importing business targets</returns>
        public ImportErrorsInfo ImportBusinessTargets(string sessionId, ExportedTargetCollection targetsToImport, bool overwrite)
        {
            // The null check sits outside the try block, so a null collection raises the
            // validator's exception without fault conversion.
            ArgumentValidator.ValidateForNotNull("targetsToImport", targetsToImport);
            ImportErrorsInfo targetImportErrorsInfo = null;
            try
            {
                // The session is validated once before the loop, and the same sessionId is used
                // for every target import.
                SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);//Set to have modify access for importing the business target 
                foreach (var target in targetsToImport)
                {
                    var xmlTargetsToImport = target.Xml;
                    var xmlDocContent = new XmlDocument();
                    // LoadXml throws on malformed XML. The exception is converted to a fault
                    // below, and targets already imported in earlier iterations stay imported.
                    xmlDocContent.LoadXml(xmlTargetsToImport);
                    var nodes = xmlDocContent.GetElementsByTagName("GeneratedSql");
                    // When the GeneratedSql text starts at position 0 with SELECT
                    // (case-insensitive) and contains no WITH (NOLOCK), the whole target XML is
                    // first passed through Target.Import, and that result is what gets parsed
                    // below. The first GeneratedSql element is read without a count check, so
                    // every target XML is expected to contain at least one.
                    if (nodes[0].InnerXml.IndexOf("SELECT", StringComparison.OrdinalIgnoreCase) == 0 && nodes[0].InnerXml.IndexOf("WITH (NOLOCK)", StringComparison.OrdinalIgnoreCase) == -1)
                        xmlTargetsToImport = new Target().Import(xmlTargetsToImport);

                    var importExportHelper = new ImportExportHelper();
                    var targetImportErrorsInfoTemp = new ImportErrorsInfoCollection();
                    // Two shapes of target XML are accepted. A document containing
                    // ArrayOfExportTargetsAndEvents is read as a collection and each entry is
                    // imported. Any other document is read as a single ExportTargetsAndEvents.
                    if (xmlTargetsToImport.Contains("ArrayOfExportTargetsAndEvents"))
                    {
                        foreach (var targetToImport in (ExportTargetsAndEventsCollection)XmlConverter.ConvertFromXml(xmlTargetsToImport, typeof(ExportTargetsAndEventsCollection)))
                        {
                            targetImportErrorsInfoTemp.Add(importExportHelper.ImportBusinessTarget(sessionId, targetToImport, overwrite));
                        }
                    }
                    else
                    {
                        var xmlData = new XmlData(xmlTargetsToImport);
                        var targetToImport = new ExportTargetsAndEvents();
                        targetToImport.ConvertFromXml(xmlData);
                        targetImportErrorsInfoTemp.Add(importExportHelper.ImportBusinessTarget(sessionId, targetToImport, overwrite));
                    }

                    // Null entries are targets that imported without errors. The result stays null
                    // until the first non-null entry, so when nothing failed, callers receive null
                    // rather than an empty ImportErrorsInfo.
                    foreach (var importErrorsInfo in targetImportErrorsInfoTemp)
                    {
                        if (importErrorsInfo != null)
                        {
                            if (targetImportErrorsInfo == null) targetImportErrorsInfo = new ImportErrorsInfo();
                            targetImportErrorsInfo.Errors.AddRange(importErrorsInfo.Errors);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return targetImportErrorsInfo;
        }
        /// <summary>
        /// An operation which imports business events
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="eventsToImport">Business Events which we want to import</param>
        /// <param name="overwrite">A boolean flag which tells whether existing Business Event whose resource can be found will be overwritten</param>
        /// <returns>Returns errors that occured while importing business events</returns>
        public ImportErrorsInfo ImportBusinessEvents(string sessionId, ExportedEventCollection eventsToImport, bool overwrite)
        {
            // The null check is outside the try block. Its reported parameter name is the one
            // passed here, not eventsToImport.
            ArgumentValidator.ValidateForNotNull("importEventInfoCollection", eventsToImport);
            ImportErrorsInfo importEventsInfo = null;
            try
            {
                // The session is validated once, and that sessionId is reused for every event in
                // the batch.
                SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);//Set to have modify access for importing the business event 
                foreach (var xmlEvent in eventsToImport)
                {
                    var importErrorsInfo = new ImportExportHelper().ImportBusinessEvent(sessionId, xmlEvent.Xml, overwrite);
                    // A null result means this event imported without errors. importEventsInfo
                    // stays null unless at least one event reported errors, so callers must handle
                    // a null return.
                    if (importErrorsInfo != null)
                    {
                        if (importEventsInfo == null) importEventsInfo = new ImportErrorsInfo();
                        importEventsInfo.Errors.AddRange(importErrorsInfo.Errors);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return importEventsInfo;
        }

        /// <summary>
        /// An operation which Export Business Event to xml
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="eventsToExport">Events Identity which we want to export</param>
        /// <returns>Returns XmlString which holds exported event information in xml</returns>
        public ExportedEventCollection ExportEvents(string sessionId, EventDefinitionIdentityCollection eventsToExport)
        {
            ArgumentValidator.ValidateForNotNull("eventsToExport", eventsToExport);
            var exportedEvents = new ExportedEventCollection();
            try
            {
                // Only See permission is checked here. Each ExportBusinessEvent call below then
                // checks update rights itself.
                SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.See);//Set to have view access for exporting the business event 
                foreach (var eventDefinitionIdentity in eventsToExport)
                {
                    // Duplicate identities are exported only once. The check compares the file
                    // name built from the Id plus ".xml", so two identities with the same Id count
                    // as duplicates. Output keeps the order in which each Id first appears.
                    if (exportedEvents.Find((ExportedEvent x) => x.FileName == eventDefinitionIdentity.Id + ".xml") == null)
                    {
                        var exportedEvent = ExportBusinessEvent(sessionId, eventDefinitionIdentity);
                        exportedEvents.Add(exportedEvent);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return exportedEvents;
        }

        /// <summary>
        /// An operation which Export Business Alerts to xml
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="alertsToExport">Alerts Identity which we want to export</param>
        /// <returns>Returns XmlString which holds exported alert information in xml</returns>
        public ExportedAlertCollection ExportAlerts(string sessionId, AlertDefinitionIdentityCollection alertsToExport, AlertExportOptions alertExportOptions)
        {
            ArgumentValidator.ValidateForNotNull("eventsToExport", alertsToExport);
            ExportedAlertCollection exportedAlerts = new ExportedAlertCollection();
            try
            {
                // Alert export requires update rights, while event and target list exports only
                // check See at this level.
                SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);//Set to have modify access for exporting the business alert 
                foreach (var alertDefinitionIdentity in alertsToExport)
                {
                    // Duplicates are detected by the file name Id plus ".xml", as in ExportEvents,
                    // so repeated alert Ids are exported once.
                    if (exportedAlerts.Find((ExportedAlert x) => x.FileName == alertDefinitionIdentity.Id + ".xml") == null)
                    {
                        var exportedAlert = ExportAlert(sessionId, alertDefinitionIdentity, alertExportOptions);
                        exportedAlerts.Add(exportedAlert);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return exportedAlerts;
        }

        /// <summary>
        /// An operation which Export Business Targets to xml
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="targetsToExport">Targets Identity which we want to export</param>
        /// <returns>Returns XmlString which holds exported target information in xml</returns>
        public ExportedTargetCollection ExportTargets(string sessionId, TargetDefinitionIdentityCollection targetsToExport)
        {
            ArgumentValidator.ValidateForNotNull("targetsToExport", targetsToExport);
            ExportedTargetCollection exportedTargetCollection = new ExportedTargetCollection();
            try
            {
                // Only See permission is checked here, but each ExportBusinessTarget call checks
                // update rights again.
                SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.See);//Set to have view access for exporting the business target 

                foreach (var targetDefinitionIdentity in targetsToExport)
                {
                    // Duplicates are detected by the file name Id plus ".xml", so each target Id
                    // is exported once, in order of first appearance.
                    if (exportedTargetCollection.Find((ExportedTarget x) => x.FileName == targetDefinitionIdentity.Id + ".xml") == null)
                    {
                        var exportTarget = ExportBusinessTarget(sessionId, targetDefinitionIdentity);
                        exportedTargetCollection.Add(exportTarget);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return exportedTargetCollection;
        }

        /// <summary>
        /// An operation which Export Business Event to xml
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="eventToExport">Event Identity which we want to export</param>
        /// <returns>Returns XmlString which holds exported event information in xml</returns>
        public ExportedEvent ExportBusinessEvent(string sessionId, EventDefinitionIdentity eventToExport)
        {
            ArgumentValidator.ValidateForNotNull("eventToExport", eventToExport);
            var exportedEvent = new ExportedEvent();
            var exportTargetsAndEvents = new ExportTargetsAndEvents();
            // This method is public and also called from ExportEvents. It validates the session
            // itself because it can be called directly, and GetEventDefinition validates once more
            // with the same rights. Unlike the list export, exceptions here are not converted to
            // faults by this method.
            SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);//Set to have modify access for exporting the business event 
            var xmlEvent = GetEventDefinition(sessionId, eventToExport);
            exportTargetsAndEvents.EventDefinition = xmlEvent;
            if (exportTargetsAndEvents.EventDefinition != null)
            {
                // NodeMappings is cleared on the fetched definition before serialisation, so node
                // mappings never appear in exported event XML.
                exportTargetsAndEvents.EventDefinition.NodeMappings = null;
            }
            var xmlData = new XmlData();
            exportTargetsAndEvents.ConvertToXml(xmlData);
            exportedEvent.Xml = xmlData.Xml;
            // The file name is the event Id plus ".xml", for example "42.xml" for Id "42".
            // ExportEvents relies on this exact form to skip duplicates.
            exportedEvent.FileName = eventToExport.Id + ".xml";
            return exportedEvent;
        }

        /// <summary>
        /// An operation which Export Business Targets to xml
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="targetToExport">Target Identity which we want to export</param>
        /// <returns>Returns XmlString which holds exported target information in xml</returns>
        public ExportedTarget ExportBusinessTarget(string sessionId, TargetDefinitionIdentity targetToExport)
        {
            ArgumentValidator.ValidateForNotNull("targetToExport", targetToExport);
            var exportedTarget = new ExportedTarget();
            var exportTargetsAndEvents = new ExportTargetsAndEvents();
            // The session is validated for update rights even though ExportTargets only requires
            // See. A caller of ExportTargets therefore also needs update rights for each target,
            // because this method is what performs the export.
            SessionValidator.Validate(ref sessionId, false, AclType.UpdateEvents, PermissionType.Update);//Set to have modify access for exporting the business target 
            var xmlTarget = GetTargetDefinition(sessionId, targetToExport);
            exportTargetsAndEvents.TargetDefinition = xmlTarget;

            // An event is attached only when the target has a non-empty EventId. Otherwise the
            // exported XML carries the target alone.
            if (xmlTarget != null && !string.IsNullOrEmpty(xmlTarget.EventId))
            {
                var xmlEvent = GetEventDefinition(sessionId, xmlTarget.EventDefinitionIdentity);
                exportTargetsAndEvents.EventDefinition = xmlEvent;
                if (exportTargetsAndEvents.EventDefinition != null)
                {
                    // Node mappings are left out of the exported event, the same as in
                    // ExportBusinessEvent.
                    exportTargetsAndEvents.EventDefinition.NodeMappings = null;
                }
            }

            var xmlData = new XmlData();
            exportTargetsAndEvents.ConvertToXml(xmlData);
            exportedTarget.Xml = xmlData.Xml;
            // The file name is the target Id plus ".xml", which ExportTargets compares to detect
            // duplicates.
            exportedTarget.FileName = targetToExport.Id + ".xml";
            return exportedTarget;
        }

        /// <summary>
        /// An operation which Export Business Alert to xml
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="alertToExport">Alert Identity which we want to export</param>
        /// <param name="alertExportOptions">Alert Export Options: used to include associated process in exported alert</param>
        /// <returns>Returns XmlString which holds exported alert information in xml</returns>
        private ExportedAlert ExportAlert(string sessionId, AlertDefinitionIdentity alertToExport, AlertExportOptions alertExportOptions)
        {
            ArgumentValidator.ValidateForNotNull("alertToExport", alertToExport);
            var exportedAlert = new ExportedAlert();
            // This method is private and does no session check of its own. Callers validate first,
            // and GetAlertDefinition validates again.
            var exportTargetsAndEvents = new ExportTargetsAndEvents();
            var xmlAlert = GetAlertDefinition(sessionId, alertToExport);
            // Before export, GeneratedSql is emptied and LastModifiedBy is replaced by
            // LastModifiedById. CreateNewJob is forced to true whenever the alert names a process.
            // These changes apply only to the fetched copy that is serialised here.
            xmlAlert.GeneratedSql = string.Empty;
            xmlAlert.LastModifiedBy = xmlAlert.LastModifiedById;
            if (!string.IsNullOrEmpty(xmlAlert.ProcessId)) xmlAlert.CreateNewJob = true;
            exportTargetsAndEvents.AlertDefinitionData = xmlAlert;

            // The linked event definition is embedded only when EventId is non-empty, and its node
            // mappings are removed, as for events and targets.
            if (!string.IsNullOrEmpty(xmlAlert.EventId))
            {
                var xmlEvent = GetEventDefinition(sessionId, xmlAlert.EventDefinitionIdentity);
                exportTargetsAndEvents.EventDefinition = xmlEvent;
                if (exportTargetsAndEvents.EventDefinition != null)
                {
                    exportTargetsAndEvents.EventDefinition.NodeMappings = null;
                }
            }
            // Alerts are serialised through XmlConverter, whereas events and targets use
            // ConvertToXml with XmlData. The XML shapes can therefore differ between alert exports
            // and the other two.
            exportedAlert.Xml = XmlConverter.ConvertToXml(exportTargetsAndEvents);
            // The file name is the alert Id plus ".xml", which ExportAlerts compares to skip
            // duplicate Ids.
            exportedAlert.FileName = alertToExport.Id + ".xml";

            // ExportedProcess stays null unless the options ask for the associated process and the
            // alert has a ProcessId.
            ExportedProcessCollection exportedProcessCollection = null;
            //Add associated process
            if (alertExportOptions.ExportAssociatedProcess && !string.IsNullOrEmpty(xmlAlert.ProcessId))
            {
                ProcessIdentity processIdentity = new ProcessIdentity();
                processIdentity.Id = xmlAlert.ProcessId;
                // The process summary is looked up with Version 0, and the identity returned in
                // that summary, not this one, is what gets exported.
                processIdentity.Version = 0;
                ProcessService processService = new ProcessService();
                var processSummary = processService.GetProcessSummary(sessionId, processIdentity);
                // The process export runs with the same session and the caller-supplied process
                // export options. Any exception it throws propagates out of this method.
                exportedProcessCollection = processService.ExportProcess(sessionId, processSummary.Identity, alertExportOptions.ProcessExportOptions, null);
            }
            exportedAlert.ExportedProcess = exportedProcessCollection;


            return exportedAlert;
        }
        #endregion
    }
}
