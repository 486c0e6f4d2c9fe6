/*
 * Implements the administrative review of failed export processes and the per-user housekeeping of
 * transactions. Each public method gets its DAOs from the default class factory. To find a
 * process's transaction, a method decrypts the process payload and deserialises it into
 * OperationDataXml. The method then lists, deletes, requeues or reassigns that work. Delete and
 * Retry return one bool per requested ID in request order, while Inbox returns a single message.
 * Failures inside their try blocks are logged rather than stopping the loop. Deletion goes through
 * DeleteTransaction, and the user methods also remove stored user information whose identity is no
 * longer in the identity store.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Administrative
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel.Activation;

    using Galtarix.Common.DataStorage;
    using Galtarix.Common.Logging;
    using Galtarix.Common.Security;
    using Galtarix.Common.Utils.Xml;
    using Galtarix.DORDALIX.DataManager.Coordinator;
    using Galtarix.DORDALIX.DataManager.Interfaces;
    using Galtarix.DORDALIX.DataModel.Common.Document;
    using Galtarix.DORDALIX.DataModel.Common.Process;
    using Galtarix.DORDALIX.DataModel.Common.Security;
    using Galtarix.DORDALIX.DataModel.WCF.Administrative;
    using Galtarix.DORDALIX.DataModel.WCF.Administrative.TransactionReview;
    using Galtarix.DORDALIX.DataModel.WCF.Administrative.TransactionReview.Request;
    using Galtarix.DORDALIX.DataStorage;
    using Galtarix.DORDALIX.Queue;
    using Galtarix.DORDALIX.Services.Contracts.Administrative;
    using Galtarix.DORDALIX.Security;

    /// <summary>
    /// TransactionReview service for Administrative Services
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class AdminTransactionReviewService : IAdminTransactionReviewService
    {
        /// <summary>
        /// Shared class-wide logger; only the per-item failures caught in the batch methods are
        /// written to it.
        /// </summary>
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(AdminTransactionReviewService));

        /// <summary>
        /// Retrieves all failed transactions and information about task failure
        /// </summary>
        /// <param name="includeQueued">Include queued tasks</param>
        /// <returns>AdminObjectListResponse with filled TransactionInfo list</returns>
        public AdminObjectListResponse<TransactionInfo> GetFailedTransactions(bool includeQueued)
        {
            var processDAO = DAOClassFactory.DefaultClassFactory.GetProcessDAO();
            // With includeQueued false only Error and Cancelled Export processes are fetched; true
            // also pulls in NotStarted ones, which the switch below shows as Queued or Error.
            List<Process> processes = includeQueued ? 
                processDAO.GetProcessesForReview(OperationClass.Export, true, 
                    ProcessStatus.Error,
                    ProcessStatus.Cancelled,
                    ProcessStatus.NotStarted) : 
                processDAO.GetProcessesForReview(OperationClass.Export, true, 
                    ProcessStatus.Error,
                    ProcessStatus.Cancelled);
            var adminTaskInfoList = new List<TransactionInfo>();
            var transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            foreach (var process in processes)
            {
                // The payload is stored encrypted and must be decrypted before it can be
                // deserialised; its TransactionID is the only link from the process to its
                // transaction.
                var unProtectPayload = SecureDataHelper.DecryptXmlData(process.Payload);
                var operationData = XmlSerializerUtil.FromXmlDataContract<OperationDataXml>(unProtectPayload);
                var transaction = transactionDAO.Get(operationData.TransactionID);
                // A process whose transaction no longer exists or has no documents is skipped, so
                // the returned list can be shorter than the process list.
                if (transaction != null && transaction.Documents.Any())
                {
                    // Location and page count come from the first document only.
                    var location = ScanJobService.GetJobResourceIdentifier(transaction.Documents[0]);
                    var pageCount = transaction.Documents[0].Pages.Count;
                    // Stays empty unless a status branch below records when the process was last
                    // updated.
                    var failureTime = string.Empty;
                    StatusType taskStatus;
                    // Cancelled maps to Cancelled with a failure time, NotStarted with attempts
                    // maps to Error with a time, NotStarted with none maps to Queued, Error maps
                    // to Failed, and InProgress maps to Export. The last three get no failure
                    // time, and any other status is shown as Unknown.
                    switch (process.Status)
                    {
                        case ProcessStatus.Cancelled:
                            taskStatus = StatusType.Cancelled;
                            // Converted to local time and formatted with the invariant culture as
                            // four-digit year, month, day and 24-hour hours, minutes and seconds,
                            // so the text does not vary with server culture.
                            failureTime = process.Updated.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss", 
                                System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case ProcessStatus.NotStarted:
                            // A process that RetryFailedTransactions has requeued carries Attempts
                            // = 1, so it shows here as Error with a failure time rather than as
                            // Queued.
                            if (process.Attempts > 0)
                            {
                                taskStatus = StatusType.Error;
                                failureTime = process.Updated.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss", 
                                    System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                taskStatus = StatusType.Queued;
                            }
                            break;
                        case ProcessStatus.Error:
                            taskStatus = StatusType.Failed;
                            break;
                        case ProcessStatus.InProgress:
                            taskStatus = StatusType.Export;
                            break;
                        default:
                            taskStatus = StatusType.Unknown;
                            break;
                    }

                    // StatusText is the enum name of taskStatus, so it always matches State.
                    // UserID is the first associated user, and only when there is none does it
                    // fall back to process.CreatedBy; an empty CreatedBy, or one that is exactly
                    // "Unknown" (case-sensitive), gives an empty string.
                    TransactionInfo transactionInfo = new TransactionInfo
                                                   {
                                                       ProcessID = process.ID,
                                                       DestinationName = operationData.ExportPackage.FriendlyDestinationName,
                                                       JobName = transaction.Name,
                                                       DateCreated = transaction.Created.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss", 
                                                           System.Globalization.CultureInfo.InvariantCulture),
                                                       StatusText = taskStatus.ToString(),
                                                       PageCount = pageCount,
                                                       State = taskStatus,
                                                       TransactionID = transaction.GlobalID.ToString(),
                                                       FailureTime = failureTime,
                                                       Location = location,
                                                       Error = process.ErrorMessage,
                                                       StackTrace = process.StackTrace,
                                                       UserID = transaction.AssociatedUsers.Count > 0 ? transaction.AssociatedUsers[0] : 
                                                       (string.IsNullOrEmpty(process.CreatedBy) || string.Equals(process.CreatedBy, "Unknown") ? 
                                                       string.Empty : process.CreatedBy),
                                                       OperationClass = process.CurrentOperationClass
                                                   };

                    // When a UserID is present and the authenticator resolves it to an identity,
                    // the value is replaced by process.CreatedBy, or by empty if that is blank;
                    // when resolution returns null, the earlier value is kept.
                    if (!string.IsNullOrEmpty(transactionInfo.UserID))
                    {
                        IAuthenticator security = SecurityFactory.GetAuthenticator();
                        // The token is disposable, so the using block releases it whether or not
                        // it resolved.
                        using (IAuthenticationToken identity = security.ResolveUserByIdentity(transactionInfo.UserID))
                        {
                            if (identity != null)
                            {
                                transactionInfo.UserID = string.IsNullOrEmpty(process.CreatedBy) ? string.Empty : 
                                    process.CreatedBy;
                            }
                        }
                    }
                    adminTaskInfoList.Add(transactionInfo);
                }
            }

            var list = new AdminObjectListResponse<TransactionInfo>() { AdminObjects = adminTaskInfoList };
            return list;
        }

        /// <summary>
        /// Deletes the selected transactions from the failed transactions list
        /// </summary>
        /// <param name="request">AdminDeleteProcessesRequest with list with process IDs to delete</param>
        /// <returns>AdminObjectListResponse</returns>
        public AdminObjectListResponse<bool> DeleteFailedTransactions(AdminDeleteProcessesRequest request)
        {
            // One bool is added per requested ID in request order, so callers match results to IDs
            // by position.
            var processDAO = DAOClassFactory.DefaultClassFactory.GetProcessDAO();
            var transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            var result = new List<bool>();
            foreach (var processID in request.ProcessIDs)
            {
                // Get sits outside the try, so an exception from Get itself is not caught here. A
                // null result instead fails on the payload read inside the try and is recorded as
                // false.
                var process = processDAO.Get(processID);
                // Set only once the payload has been read, so the warning names the transaction
                // only when the failure came after that point.
                Guid? transactionGuid = null;
                try
                {
                    // Commit is reached only if decrypting, loading, scheduling deletion and
                    // deleting the process all succeeded; any exception skips it and goes to the
                    // catch.
                    using (var context = TransactionContextFactory.CreateTransactionContext())
                    {
                        var unProtectPayload = SecureDataHelper.DecryptXmlData(process.Payload);
                        var operationData = XmlSerializerUtil.FromXmlDataContract<OperationDataXml>(unProtectPayload);
                        transactionGuid = operationData.TransactionID;
                        Transaction transaction = transactionDAO.Get(transactionGuid.Value);
                        // DeleteTransaction opens and commits its own context while this outer one
                        // is still open.
                        DeleteTransaction(transaction);
                        processDAO.Delete(process);
                        context.Commit();
                    }

                    result.Add(true);
                }
                catch (Exception ex)
                {
                    if (transactionGuid.HasValue)
                    {
                        Logger.Warn(ex, "Unable to delete process {0} and transaction {1}", processID, transactionGuid);
                    }
                    else
                    {
                        Logger.Warn(ex, "Unable to delete process {0}", processID);
                    }
                    result.Add(false);
                }
            }
            
            return new AdminObjectListResponse<bool> { AdminObjects = result };
        }

        /// <summary>
        /// Retries the selected transactions to be exported
        /// </summary>
        /// <param name="request">AdminRestartProcessesRequest with list with process IDs to restart</param>
        /// <returns>AdminObjectListResponse</returns>
        public AdminObjectListResponse<bool> RetryFailedTransactions(AdminRestartProcessesRequest request)
        {
            // Each requested ID yields one bool in request order; a missing process is reported as
            // false without touching the store.
            var processDAO = DAOClassFactory.DefaultClassFactory.GetProcessDAO();
            var result = new List<bool>();
            foreach (var processID in request.ProcessIDs)
            {
                var process = processDAO.Get(processID);
                if (process == null)
                {
                    result.Add(false);
                    continue;
                }
                // Status, attempt count and options are all changed on the loaded object and saved
                // together by the single Update below.
                process.Attempts = 1;
                process.Status = ProcessStatus.NotStarted;
                // When FromXml returns null, fresh default options are used, so the flag can still
                // be cleared and saved.
                var processOptions = ProcessOptionsXml.FromXml(process.Options);
                if (processOptions == null)
                {
                    processOptions = new ProcessOptionsXml();
                }
                // Resets the record that an internal-error notification was sent for this process.
                processOptions.InternalErrorNotificationSent = false;
                process.Options = processOptions.ToXml();

                try
                {
                    // Only Update is guarded; an exception from Get or from the options handling
                    // above propagates out of the method.
                    processDAO.Update(process);
                    result.Add(true);
                }
                catch (Exception ex)
                {
                    Logger.Warn(ex, "Unable to restart process {0}", processID);
                    result.Add(false);
                }
            }

            return new AdminObjectListResponse<bool> { AdminObjects = result };
        }

        /// <summary>
        /// Retrieves the number of transactions for each user
        /// </summary>
        /// <returns>AdminObjectListResponse with filled UserTransactionInfo list</returns>
        public AdminObjectListResponse<UserTransactionInfo> GetUserTransactionCounts()
        {
            // The counts come back as pairs of user identity (Key) and transaction count (Value),
            // fetched before the orphan purge below runs.
            var transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            var userCounts = transactionDAO.GetTranactionCountByUsers();
            var transactionInfoList = new List<UserTransactionInfo>();
            var allUsers = SecurityFactory.GetIdentityStore().AllUsers;

            // Stored user information for identities missing from the identity store is purged
            // before the response is built.
            DeleteOrphanedUserInfo(allUsers);

            foreach (var userCount in userCounts)
            {
                IAuthenticationToken user = null;
                // A linear search of allUsers runs for each counted identity; a count whose
                // identity matches no user gets an empty UserName but is still listed.
                foreach (IAuthenticationToken authToken in allUsers)
                {
                    if (authToken.Identity == userCount.Key)
                    {
                        user = authToken;
                        break;
                    }
                }

                var adminTaskInfo = new UserTransactionInfo
                                        {
                                            UserIdentity = userCount.Key,
                                            UserName = user != null ? user.UserID : "",
                                            TransactionCount = userCount.Value,
                                        };

                transactionInfoList.Add(adminTaskInfo);
            }

            return new AdminObjectListResponse<UserTransactionInfo> { AdminObjects = transactionInfoList };
        }

        /// <summary>
        /// Schedules deletion of a transaction and marks its job history as deleted
        /// </summary>
        /// <param name="transaction">Transaction to be deleted</param>
        private void DeleteTransaction(Transaction transaction)
        {
            // Scheduling the queue deletion and marking the job history Deleted commit together in
            // one context.
            using (var context = TransactionContextFactory.CreateTransactionContext())
            {
                QueueScheduler.Instance.ScheduleTransactionDeletion(transaction, false);
                var jobHistoryDAO = DAOClassFactory.DefaultClassFactory.GetJobHistoryDAO();
                jobHistoryDAO.UpdateStatus(transaction.UniqueID, StatusType.Deleted);
                context.Commit();
            }
        }

        /// <summary>
        /// Deletes all transactions associated for users
        /// </summary>
        /// <param name="request">List of users</param>
        /// <returns>Empty AdminObjectListResponse</returns>
        public AdminObjectListResponse<bool> DeleteTransactionsForUsers(AdminDeleteTransactionsByUserIDsRequest request)
        {
            // There is no error handling, so an exception from any lookup or deletion stops the
            // remaining users and transactions and propagates to the caller.
            var transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            foreach (var user in request.Users)
            {
                var transactions = transactionDAO.GetTransactionsByUserID(user);
                foreach (var transaction in transactions)
                {
                    DeleteTransaction(transaction);
                }
            }

            // The identity store is read after the deletions, and orphaned user information is
            // removed afterwards.
            var allUsers = SecurityFactory.GetIdentityStore().AllUsers;
            DeleteOrphanedUserInfo(allUsers);

            // The response carries no AdminObjects; success is signalled only by returning without
            // an exception.
            return new AdminObjectListResponse<bool>();
        }

        /// <summary>
        /// Deletes the user information of users that no longer exist. 
        /// </summary>
        /// <param name="allUsers">List of valid users</param>
        private void DeleteOrphanedUserInfo(List<IAuthenticationToken> allUsers)
        {
            // Identities are indexed for constant-time lookup; Dictionary.Add throws
            // ArgumentException if two tokens share an Identity, which aborts the cleanup.
            var userMap = new Dictionary<string, IAuthenticationToken>();
            foreach (IAuthenticationToken authToken in allUsers)
            {
                userMap.Add(authToken.Identity, authToken);
            }
            var userInfoDAO = DAOClassFactory.DefaultClassFactory.GetUserInfoDAO();
            {
                var userInfoList = userInfoDAO.GetAll();
                // Each orphan goes through DeleteUserInfo, which looks it up again by identity and
                // commits in its own context, so each deletion is committed on its own.
                foreach (var userInfo in userInfoList)
                {
                    if (!userMap.ContainsKey(userInfo.UserIdentity))
                    {
                        DeleteUserInfo(userInfo.UserIdentity);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the user information.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        private void DeleteUserInfo(string userID)
        {
            var userInfoDAO = DAOClassFactory.DefaultClassFactory.GetUserInfoDAO();
            // A null lookup means there is nothing to delete, and no context is opened.
            UserInfo userInfo = userInfoDAO.GetByIdentity(userID);
            if (userInfo != null)
            {
                using (var context = TransactionContextFactory.CreateTransactionContext())
                {
                    userInfoDAO.Delete(userInfo);
                    context.Flush();
                    context.Commit();
                }
            }
        }


        /// <summary>
        /// Preview and thumbnail images processing
        /// </summary>
        /// <param name="transaction">Transaction with documents and pages</param>
        /// <param name="blobStore">BlobStore for saving</param>
        private void PreviewAndThumbnailImages(Transaction transaction, IBlobStore blobStore)
        {
            // One PageCreator is reused for every document, and each document's pages are
            // processed into the given blob store.
            var pageCreator = new PageCreator();
            var docs = transaction.Documents;
            foreach (var doc in docs)
            {
                pageCreator.PreviewAndThumbnailImages(doc.Pages, blobStore);
            }
        }

        /// <summary>
        /// Reassigns failed export processes to a user's inbox. For each ID, the transaction gets
        /// previews and thumbnails and is given the resolved user. Its state and job history become
        /// ReadyForFormWork, its first page collection is noted with the failure, its runtime
        /// fields are made visible, and the process is deleted.
        /// </summary>
        public AdminObjectInfoResponse<string> InboxFailedTransactions(AdminInboxProcessesRequest request)
        {
            // One message is shared by all IDs and overwritten on each, so the returned text
            // reflects the last process handled, whether it succeeded or failed.
            string message = string.Empty;

            var processDAO = DAOClassFactory.DefaultClassFactory.GetProcessDAO();
            var transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            var pageCollectionDAO = DAOClassFactory.DefaultClassFactory.GetPageCollectionDAO();
            // The authenticator is obtained once, but the user is resolved again for every process
            // ID.
            IAuthenticator security = SecurityFactory.GetAuthenticator();
            foreach (var processID in request.ProcessIDs)
            {
                // As in deletion, a null process fails on the payload read inside the try and is
                // reported only through the message.
                var process = processDAO.Get(processID);
                Guid? transactionGuid = null;
                try
                {
                    using (var context = TransactionContextFactory.CreateTransactionContext())
                    {
                        var unProtectPayload = SecureDataHelper.DecryptXmlData(process.Payload);
                        var operationData = XmlSerializerUtil.FromXmlDataContract<OperationDataXml>(unProtectPayload);
                        transactionGuid = operationData.TransactionID;
                        Transaction transaction = transactionDAO.Get(transactionGuid.Value);

                        string identity = "";
                        // The token is disposed right after the identity is read, before any
                        // transaction changes are made.
                        using (IAuthenticationToken identityToken = security.ResolveUser(new AuthCredential() { UserId = request.UserID, AuthenticateOnly = true }))
                        {
                            if (!identityToken.IsAuthenticated)
                            {
                                message = ("User '" + request.UserID + "' no longer exists. Therefore this job(s) has not been sent to your inbox.");
                            }
                            else
                            {
                                identity = identityToken.Identity;
                                message = ("The selected jobs have been sent to the " + request.UserID + "’s inbox");
                            }
                        }
                        // If the user did not authenticate, identity stays empty, nothing below
                        // runs and Commit is never called, so the process is not deleted.
                        if (!string.IsNullOrEmpty(identity))
                        {
                            PreviewAndThumbnailImages(transaction, BlobStoreFactory.CreateBlobStore());
                            // Any existing associated users are replaced, leaving the resolved
                            // identity as the only one.
                            transaction.AssociatedUsers = new List<string>();
                            transaction.AssociatedUsers.Add(identity);
                            transaction.State = StatusType.ReadyForFormWork;
                            IList<PageCollection> pcs = pageCollectionDAO.GetPageCollectionsByTransactionID(transaction.GlobalID);
                            // Only the first page collection gets the note, prefixed with
                            // [FAILED]; First throws when the transaction has none, and that lands
                            // in the catch.
                            pcs.First().Note = "[FAILED]" + process.ErrorMessage;
                            // DestinationXml is stored encrypted, so it is decrypted,
                            // deserialised, changed and encrypted again before being assigned
                            // back.
                            ExportPackage exportPackage = XmlSerializerUtil.FromXmlDataContract<ExportPackage>(SecureDataHelper.DecryptXmlData(transaction.DestinationXml));
                            if (exportPackage.RuntimeFields != null && exportPackage.RuntimeFields.Count > 0)
                            {
                                foreach (var aField in exportPackage.RuntimeFields)
                                {
                                    aField.IsVisibleInThinClient = true;
                                }
                            }
                            transaction.DestinationXml = SecureDataHelper.EncryptXmlData(XmlSerializerUtil.ToXmlDataContract(exportPackage));
                            var jobHistoryDAO = DAOClassFactory.DefaultClassFactory.GetJobHistoryDAO();
                            jobHistoryDAO.UpdateStatus(transaction.UniqueID, StatusType.ReadyForFormWork);
                            processDAO.Delete(process);
                            context.Commit();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The loop continues with the next ID, and a later ID can overwrite this
                    // failure message.
                    Logger.Warn(ex, "Unable to send process {0} to the inbox", processID);
                    message = ("The selected jobs could not be sent to the " + request.UserID + "’s inbox");
                }
            }
            // The text is returned in ErrorMessage even when the jobs were sent successfully.
            return new AdminObjectInfoResponse<string> { ErrorMessage = message };
        }
    }
}
