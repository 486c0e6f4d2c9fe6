/*
 * Exposes tenant configuration operations that each validate the caller's session and then pass
 * straight to a new TenantConfigurationReader or TenantConfigurationWriter. Deleting or adding a
 * database server also requires a tenant management administrator, checked through
 * ValidateAdministrator. AddDBServer is the one operation that changes its input first: it gives a
 * new server an id and encrypts its passwords before the writer stores it. The three request token
 * operations take no session and call the writer directly. Every public method rethrows any
 * failure, including a rejected session, as the fault built by
 * ExceptionHandler.SafeProcessExceptionAsFault.
 */
using System;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Tenants;

namespace DalsaTix.Core.Services
{
    /// <summary>
    /// The tenant configuration operations of the contract that hand straight on to the tenant
    /// configuration reader and writer.
    /// </summary>
    public partial class TenantConfigurationService
    {
        public void UpdateTenant(string sessionId, DalsaTix.Core.Model.Tenants.Tenant tenant, bool calledFromRestApi)
        {
            try
            {
                // The identity from the session is passed to the writer as the resource making the
                // change. The other operations discard it.
                ResourceIdentity resourceIdentity = TenantSessionValidator.Validate(sessionId);
                // A new writer is created for each call, so no writer state is shared between
                // requests.
                new TenantConfigurationWriter().UpdateTenant(tenant, resourceIdentity);
            }
            catch (System.Exception ex)
            {
                // The handler builds the exception, and this line throws it. Session and argument
                // failures become faults here too.
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public void DeleteTenant(string sessionId, TenantIdentity tenantIdentity)
        {
            try
            {
                TenantSessionValidator.Validate(sessionId);
                // The writer deletes from a full Tenant rather than an identity, so the record is
                // read first.
                var tenant = new TenantConfigurationReader().GetTenant(tenantIdentity);
                new TenantConfigurationWriter().DeleteTenant(tenant);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public void UpdateTenantEnvironmentSeparateDB(string sessionId, TenantIdentity tenantIdentity, string environmentName)
        {
            try
            {
                TenantSessionValidator.Validate(sessionId);
                // Only the name is set on the environment identity, so the writer gets nothing
                // else to match on.
                var environment = new EnvironmentIdentity();
                environment.Name = environmentName;
                new TenantConfigurationWriter().UpdateTenantEnvironmentSeparateDB(tenantIdentity, environment);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public TenantDBServerIdentityCollection GetTenantDBServers(string sessionId)
        {
            try
            {
                TenantSessionValidator.Validate(sessionId);
                return new TenantConfigurationReader().GetTenantDBServers();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public int GetNoOfTenantsForDBServer(string sessionId, TenantDBServerIdentity tenantDBServerIdentity)
        {
            try
            {
                TenantSessionValidator.Validate(sessionId);
                return new TenantConfigurationReader().GetNoOfTenantsForDBServer(tenantDBServerIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public void DeleteDBServer(string sessionId, TenantDBServerIdentity tenantDBServerIdentity)
        {
            try
            {
                // A session that is valid but not an administrator's is rejected here, before the
                // writer is reached.
                ValidateAdministrator(sessionId);
                new TenantConfigurationWriter().DeleteDBServer(tenantDBServerIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public void AddDBServer(string sessionId, TenantDBServer tenantDBServer)
        {
            try
            {
                // The null check comes before the session check and before TenantServerIdentity is
                // read, so a null server fails as an argument error.
                ArgumentValidator.ValidateForNotNull("tenantDBServer", tenantDBServer);
                ValidateAdministrator(sessionId);

                // Stored as UpdateDBServer stores them (and GetDBServer's readers decrypt them): both passwords encrypted with the
                // server's id, which a new server is given here.
                if (string.IsNullOrEmpty(tenantDBServer.TenantServerIdentity.Id))
                {
                    // This must run before the two Encrypt calls, because the id is part of their
                    // input. With no id at this point, the passwords would be encrypted against an
                    // empty id, not against the id the server is stored under.
                    tenantDBServer.TenantServerIdentity.Id = BinaryConverter.GenerateGuid();
                }

                // A null or empty password is stored as given, not encrypted. This applies to both
                // passwords.
                if (!string.IsNullOrEmpty(tenantDBServer.DBCreatorPassword))
                {
                    tenantDBServer.DBCreatorPassword = PasswordEncryption.Encrypt(tenantDBServer.DBCreatorPassword, tenantDBServer.TenantServerIdentity.Id, ApplicationSettings.AesKey);
                }

                if (!string.IsNullOrEmpty(tenantDBServer.LoginCreatorPassword))
                {
                    tenantDBServer.LoginCreatorPassword = PasswordEncryption.Encrypt(tenantDBServer.LoginCreatorPassword, tenantDBServer.TenantServerIdentity.Id, ApplicationSettings.AesKey);
                }

                // The server object passed in is changed in place: it carries the new id and
                // encrypted passwords after this call.
                new TenantConfigurationWriter().AddDBServer(tenantDBServer);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Validates the session, whose user must be a tenant management administrator (as UpdateDBServer and GetDBServer
        /// require).
        /// </summary>
        private static void ValidateAdministrator(string sessionId)
        {
            // The id passed in comes from the resource identity returned for the session. An
            // invalid session therefore throws from Validate before IsAdminUser runs.
            if (!new TenantConfigurationReader().IsAdminUser(TenantSessionValidator.Validate(sessionId).Id))
            {
                // This is thrown outside any try, and the callers' catch blocks turn it into a
                // fault.
                throw ExceptionHandler.CreateUserException(ErrorCode.SystemManagement_InvalidOperationForCurrentUser, null);
            }
        }

        public WorkerTaskCollection TakeWorkerTasks(string sessionId, WorkerTaskFilter filter)
        {
            try
            {
                TenantSessionValidator.Validate(sessionId);
                return new TenantConfigurationWriter().TakeWorkerTasks(filter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public void ResetTimedOutWorkerTasks(string sessionId)
        {
            try
            {
                TenantSessionValidator.Validate(sessionId);
                new TenantConfigurationWriter().ResetTimedOutWorkerTasks();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public void LogOffInactiveUsers(string sessionId)
        {
            try
            {
                TenantSessionValidator.Validate(sessionId);
                // The users to log off are found first by the reader and then passed to the writer
                // as one collection.
                var inactiveUsers = new TenantConfigurationReader().GetResourcesExceededTimeout();
                // A null or empty result skips the writer entirely.
                if (inactiveUsers != null && inactiveUsers.Count > 0)
                {
                    new TenantConfigurationWriter().LogOffInactiveUsers(inactiveUsers);
                }
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public void DeleteRequestTokensExceededTimeout(string sessionId, int requestTokenTimeoutIntervalInMinutes)
        {
            try
            {
                TenantSessionValidator.Validate(sessionId);
                // The timeout in minutes is passed on unchanged. Its range is checked only by the
                // writer, not here.
                new TenantConfigurationWriter().DeleteRequestTokensExceededTimeout(requestTokenTimeoutIntervalInMinutes);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public StringCollection AddRequestTokens()
        {
            try
            {
                // Unlike the operations above, this one takes no session id and calls the writer
                // directly. Only its errors are converted to faults.
                return new TenantConfigurationWriter().AddRequestTokens();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public string AddRequestToken()
        {
            try
            {
                return new TenantConfigurationWriter().AddRequestToken();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public bool DeleteRequestToken(string requestToken)
        {
            try
            {
                // The bool comes straight from the writer and is returned unchanged.
                return new TenantConfigurationWriter().DeleteRequestToken(requestToken);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }
    }
}
