using System;
using System.Diagnostics;
using System.Web.Hosting;
using System.ServiceModel;
using System.ServiceModel.Activation;

using Agility.Common;
using Agility.Common.Validation;

using DalsaTix.Common.Audit;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Factories;

using DalsaTix.Core.Audit;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Users;

using DalsaTix.Common.Logging;
using DalsaTix.Common.Localization;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Service for managing audit entries
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class AuditService : DefaultServiceBehavior, IAuditService
    {   

        #region IAuditService Members

        /// <summary>
        /// Removes all audit log entries
        /// </summary>
        /// <exception cref="FaultException{KsException}">if there are errors in sending the query to the database.</exception>
        /// <exception cref="FaultException{DordalixException}">if there are errors in sending the query to the database.</exception>
        /// <param name="sessionId">required</param>
        public void RemoveAllAuditLogEntries(string sessionId)
        {
            try
            {
                // Validate the session 
                SessionValidator.Validate(ref sessionId);

                RetryHandler.ExecuteAction(
                    () =>
                    {
                        // Create the required audit writer and invoke the remove method
                        AuditWriter writer = new AuditWriter();
                        writer.RemoveAllAuditLogEntries();
                    },
                    RetryType.Database,
                    ApplicationSettings.DatabaseRetryCount
                );
            }
            catch (Exception ex)
            {
                // Process the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public void AddAuditEntryForProcess(string sessionId, string propertyName, ProcessSummary processSummary)
        {
            ResourceSummary resourceSummary;
            string serverId;
            ResourceIdentity resourceIdentity;
            ArgumentValidator.ValidateForNotNull("processSummary", processSummary);

            try
            {
                // Get a server reference
                serverId = string.Empty;

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // Create a communications channel
                    IServerService serverService = factory.CreateChannel();
                    serverId = serverService.GetServerId(sessionId);
                }
                resourceIdentity = SessionValidator.Validate(ref sessionId);

                ResourceService resourceService = new ResourceService();
                resourceSummary = resourceService.GetResourceSummary(sessionId, resourceIdentity);

                RetryHandler.ExecuteAction(
                    () =>
                    {
                        // Create the required audit writer and invoke the add method
                        AuditWriter writer = new AuditWriter();
                        AuditEntry auditEntry = new AuditEntry(AuditEntryType.ProcessAdministration, resourceIdentity);
                        writer.AddAuditEntry(auditEntry, propertyName, processSummary.Identity.Name, processSummary.Identity.Id, processSummary.Identity.Version, serverId, resourceSummary.Identity.Id, resourceSummary.Identity.Name);
                    },
                    RetryType.Database,
                    ApplicationSettings.DatabaseRetryCount
                );
            }
            catch (Exception ex)
            {
                // Process the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Add an audit entry
        /// </summary>
        /// <exception cref="FaultException{KsException}">if there are errors in sending the query to the database.</exception>
        /// <exception cref="FaultException{DordalixException}">if there are errors in sending the query to the database.</exception>
        /// <param name="sessionId">required</param>
        /// <param name="auditEntry">required</param>
        /// <param name="auditEntryParameters">optional</param>
        public void AddAuditEntry(string sessionId, AuditEntry auditEntry, params object[] auditEntryParameters)
        {
            try
            {
                // Validate the session 
                SessionValidator.Validate(ref sessionId);

                RetryHandler.ExecuteAction(
                    () =>
                    {
                        // Create the required audit writer and invoke the add method
                        AuditWriter writer = new AuditWriter();
                        writer.AddAuditEntry(auditEntry, auditEntryParameters);
                    },
                    RetryType.Database,
                    ApplicationSettings.DatabaseRetryCount
                );
            }
            catch (Exception ex)
            {
                // Process the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        #endregion IAuditService Members
    }
}
