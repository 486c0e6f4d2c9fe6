/*
 * Serves the local client's calls: sign-in, destination lookup, a server resource check, orphan
 * transaction checks and sync bookkeeping. Authenticate runs in a fixed order. It checks the
 * local-client install switch, then runs a license count that treats the request's server session
 * as already held, then authenticates against that existing session. A DordalixOperationContext is
 * attached to the current WCF operation around the license check and authentication. The other
 * methods each delegate to ThinClientService, the system resource checker or a data access object
 * from the default class factory, and the class keeps no fields.
 */
namespace Galtarix.DORDALIX.Services.Implementation.ThinClient
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using Galtarix.DORDALIX.Security;
    using Galtarix.DORDALIX.WCF;
    using DataModel = Galtarix.DORDALIX.DataModel.WCF.Thinclient;
    using Contracts = Galtarix.DORDALIX.Services.Contracts.ThinClient;
    using Utils = Galtarix.DORDALIX.Utils;
    using Galtarix.DORDALIX.Services.Implementation.Helper;
    using Galtarix.DORDALIX.Services.Implementation.Resources;
    using Galtarix.DORDALIX.DataModel.WCF.Synchronization;
    using Galtarix.DORDALIX.DataManager.Coordinator;
    using Galtarix.DORDALIX.DataManager.Interfaces;
    using Galtarix.DORDALIX.DataModel.Common.Process;

    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class LocalClientService : Contracts.ILocalClientService
    {
        /// <summary>
        /// Authenticates the current user and also is responsible for creating a Session ID
        /// using DORDALIX authentication service.
        /// </summary>
        public DataModel.LocalAuthenticateResponse Authenticate(DataModel.LocalAuthenticateRequest request)
        {
            ThinClientService thinClientService = new ThinClientService();
            // When the install switch is off, this returns ErrorCode -1 before any context or
            // license work is done.
            if (!thinClientService.IsLocalClientInstallEnabled())
            {
                return new DataModel.LocalAuthenticateResponse()
                {
                    ErrorCode = -1,
                    ErrorMessage = ThinClientResources.LocalClient_OracleError
                };
            }

            // First create a new DORDALIX service context
            DordalixOperationContext dordalixOperationContext = new DordalixOperationContext();
            // Added before license validation and authentication, and removed again just before
            // the final return.
            OperationContext.Current.Extensions.Add(dordalixOperationContext);
            DataModel.LocalAuthenticateResponse tempResponse = null;
          
            // Validate Available Licenses
            ThinClientLicenseValidator validator = new ThinClientLicenseValidator();
            try
            {
                // The request is checked as a local client with this server session. If that
                // session is already stored, the validator adds no extra seat for this login. Any
                // exception is reported as insufficient licenses, whatever its cause.
                validator.ValidateLicenses(new ThinClientInfo(true, request.ServerSessionID, logout: false));
            }
            catch
            {
                return new DataModel.LocalAuthenticateResponse()
                {
                    ErrorCode = -1,
                    ErrorMessage = ThinClientResources.InsufficientLicenses
                };
            }
            string sessionId = request.ServerSessionID;
            var authCredential = new Galtarix.Common.Security.AuthCredential()
            {
                UserId = request.UserID,
                Password = request.Password,
                AuthenticateOnly = false
            };
            // Only a null password selects negotiate authentication. An empty string is still sent
            // as a password.
            bool negotiate = request.Password == null;
            var authenticateResponse = WCFServiceBase.AuthenticateInternalStaticExistingSession(authCredential, DordalixSession.ModuleName.LocalClient, negotiate, ref sessionId, ref tempResponse);

            // The authentication call may fill tempResponse through its ref parameter. When it
            // does not, the result is built from authenticateResponse, using InvalidUserIdPassword
            // as the message when none was given.
            if (tempResponse == null)
            {
                tempResponse = new DataModel.LocalAuthenticateResponse();
                tempResponse.ErrorCode = authenticateResponse.ErrorCode;
                tempResponse.ErrorMessage = string.IsNullOrEmpty(authenticateResponse.ErrorMessage) ? "InvalidUserIdPassword" : authenticateResponse.ErrorMessage;
            }
            OperationContext.Current.Extensions.Remove(dordalixOperationContext);
            return tempResponse;
        }

        public DataModel.LookupResponse LookupDestination(string sessionID, DataModel.LookupRequest request)
        {
            ThinClientService thinClientService = new ThinClientService();
            return thinClientService.LookupDestination(sessionID, request);
        }

        public bool AreServerResourcesAvailable()
        {
            var systemResourcesCheckResult = DordalixSystemResourceChecker.CheckSystemResources();
            // Any code other than Success yields false.
            return systemResourcesCheckResult.Code == SystemResourcesCheckCode.Success;
        }

        /// <summary>
        /// This method determines what potential orphans (which can be local to the DC, or synced to the server and no longer on the DC)
        /// actually do not exist on the server.  We know that it exists somewhere on the DC but that is as much info as we have.
        /// </summary>
        public VerifyOrphanTransactionResponse VerifyOrphanTransactions(VerifyOrphanTransactionRequest request)
        {
            ITransactionDAO transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            VerifyOrphanTransactionResponse ret = new VerifyOrphanTransactionResponse()
            {
                OrphansNotFound = new System.Collections.Generic.List<Guid>()
            };
            // Iterate over the potential orphans, checking for them on the server
            foreach (Guid tranGuid in request.PotentialOrphanGuids)
            {
                // A null from Get means the server has no such transaction. Duplicate GUIDs are
                // checked and reported once for each occurrence. An empty request gives an empty
                // list.
                if (transactionDAO.Get(tranGuid) == null)
                {
                    // Determined to be an orphan
                    ret.OrphansNotFound.Add(tranGuid);
                }
            }

            return ret;
        }

        public void SyncStarted(string hostname, string userId, int numberOfTransactions)
        {
          ISyncHistoryDAO dao = DAOClassFactory.DefaultClassFactory.GetSyncHistoryDAO();
          SyncHistory history = dao.GetSyncHistory(userId, hostname);
          // Works as an upsert keyed by user and host. The transaction count is overwritten rather
          // than added to, and the date is set in UTC on both paths.
          if (history == null)
          {
            history = new SyncHistory();
            history.Key = new SyncHistoryKey() { HostName = hostname, UserID = userId };
            history.TransactionCount = numberOfTransactions;
            history.LastSyncDate = DateTime.UtcNow;
          }
          else
          {
            history.TransactionCount = numberOfTransactions;
            history.LastSyncDate = DateTime.UtcNow;
          }
          dao.SaveOrUpdate(history);
        }
    }
}
