using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Galtarix.Common.Logging;
using Galtarix.Common.Utils.Xml;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel.Common.Document;
using Galtarix.DORDALIX.DataModel.Common.Process;
using Galtarix.DORDALIX.DataModel.Common.Security;
using Galtarix.DORDALIX.DataModel.Common.Settings.Scan;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.Security;
using Notification = Galtarix.DORDALIX.DataModel.Common.Setup.Notification;

namespace Galtarix.DORDALIX.Queue
{
    /// <summary>
    /// The work queue of the server: processes are stored with their operation and status, and
    /// the queue workers take the oldest waiting one of an operation class.
    /// </summary>
    public class QueueScheduler
    {
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(QueueScheduler));

        public static readonly QueueScheduler Instance = new QueueScheduler();

        /// <summary>
        /// Raised when processes of an operation class are waiting, for the workers to wake up.
        /// </summary>
        public event Action<OperationClass> QueueKicked;

        /// <summary>
        /// Stores the process as waiting; high priority processes go before the others.
        /// </summary>
        public void Schedule(Process process, bool highPriority)
        {
            process.Status = ProcessStatus.NotStarted;
            process.Priority = highPriority ? 1 : 0;
            process.Received = DateTime.UtcNow;
            process.Updated = process.Received;
            if (string.IsNullOrEmpty(process.UniqueID))
            {
                process.UniqueID = Guid.NewGuid().ToString();
            }

            DAOClassFactory.DefaultClassFactory.GetProcessDAO().Insert(process);
            Logger.Debug("Scheduled process {0} ({1})", process.UniqueID, process.CurrentOperationClass);
        }

        public void KickQueue(OperationClass operationClass)
        {
            var handler = QueueKicked;
            if (handler != null)
            {
                handler(operationClass);
            }
        }

        /// <summary>
        /// The next waiting process of an operation class, taken (marked in progress), or null.
        /// </summary>
        public Process Dequeue(OperationClass operationClass)
        {
            var dao = DAOClassFactory.DefaultClassFactory.GetProcessDAO();
            var next = dao.GetAll().Where(p => p.CurrentOperationClass == operationClass && p.Status == ProcessStatus.NotStarted)
                .OrderByDescending(p => p.Priority).ThenBy(p => p.Received).FirstOrDefault();
            if (next != null)
            {
                next.Status = ProcessStatus.InProgress;
                next.Attempts++;
                next.Updated = DateTime.UtcNow;
                dao.Update(next);
            }

            return next;
        }

        /// <summary>
        /// Removes a page and its image files.
        /// </summary>
        public void SchedulePageDeletion(Page page, bool deleteImages)
        {
            if (deleteImages)
            {
                var blobStore = DataStorage.BlobStoreFactory.CreateBlobStore();
                foreach (var blob in new[] { page.OriginalFile, page.ProcessedFile, page.PreviewFile, page.ThumbnailFile })
                {
                    if (!string.IsNullOrEmpty(blob))
                    {
                        blobStore.DeleteBlob(blob);
                    }
                }
            }

            DAOClassFactory.DefaultClassFactory.GetPageDAO().Delete(page);
        }

        /// <summary>
        /// Removes a transaction with its documents, pages and waiting processes.
        /// </summary>
        public void ScheduleTransactionDeletion(Transaction transaction)
        {
            ScheduleTransactionDeletion(transaction, false);
        }

        /// <summary>
        /// Removes a transaction as above, and with deleteImages the image files of its pages too.
        /// </summary>
        public void ScheduleTransactionDeletion(Transaction transaction, bool deleteImages)
        {
            var factory = DAOClassFactory.DefaultClassFactory;
            foreach (var document in transaction.Documents ?? new List<PageCollection>())
            {
                foreach (var page in document.Pages ?? new List<Page>())
                {
                    SchedulePageDeletion(page, deleteImages);
                }

                factory.GetPageCollectionDAO().Delete(document);
            }

            foreach (var process in factory.GetProcessDAO().GetAll().Where(p => p.UniqueID == transaction.UniqueID && p.Status == ProcessStatus.NotStarted))
            {
                factory.GetProcessDAO().Delete(process);
            }

            factory.GetTransactionDAO().Delete(transaction);
        }
    }
}

namespace Galtarix.DORDALIX.Queue.Notifications
{
    public enum NotificationType
    {
        WhenJobSubmitted,
        WhenJobFailed,
        InternalError,
    }

    /// <summary>
    /// An e-mail to send for a notification.
    /// </summary>
    [DataContract]
    public class NotificationEmailXml
    {
        [DataMember] public Guid NotificationID { get; set; }
        [DataMember] public string TransactionUniqueID { get; set; }
        [DataMember] public string Subject { get; set; }
        [DataMember] public string Body { get; set; }
        [DataMember] public string UserIdentity { get; set; }
    }

    public static class NotificationManager
    {
        /// <summary>
        /// The e-mails of the enabled notifications for a received transaction.
        /// </summary>
        public static IEnumerable<NotificationEmailXml> BuildTransactionReceivedNotification(IEnumerable<Notification> notifications, OperationDataXml data,
            Transaction transaction, int pageCount)
        {
            return notifications.Where(n => n.Enabled && n.Reason == NotificationType.WhenJobSubmitted).Select(n => new NotificationEmailXml
            {
                NotificationID = n.GlobalID,
                TransactionUniqueID = transaction.UniqueID,
                Subject = string.Format("{0}: {1}", n.Name, transaction.Name),
                Body = string.Format("Job {0} was received with {1} page(s).", transaction.Name, pageCount),
                UserIdentity = data.UserIdentity,
            }).ToList();
        }
    }

    /// <summary>
    /// Queues notification e-mails as "Notification" processes for the mail workers.
    /// </summary>
    public class NotificationWorkItemProcessor
    {
        public static readonly NotificationWorkItemProcessor Instance = new NotificationWorkItemProcessor();

        public void Schedule(NotificationEmailXml notification)
        {
            QueueScheduler.Instance.Schedule(new Process
            {
                UniqueID = notification.TransactionUniqueID,
                CurrentOperationClass = OperationClass.Notification,
                Payload = SecureDataHelper.EncryptXmlData(XmlSerializerUtil.ToXmlDataContract(notification)),
            }, false);
        }
    }
}

namespace Galtarix.DORDALIX.DataModel.Common.Util
{
    public static class TransactionUtil
    {
        public static int GetTransactionPageCount(Transaction transaction)
        {
            return (transaction.Documents ?? new List<PageCollection>()).Sum(d => d.Pages == null ? 0 : d.Pages.Count);
        }
    }
}

namespace Galtarix.DORDALIX.DataModel.Common.Setup
{
    /// <summary>
    /// What a job history query selects.
    /// </summary>
    public enum JobHistoryLogQuery
    {
        PER_DEVICE,
        PER_SOURCE,
        PER_USER,
        PER_USER_BY_SOURCE,
        Today,
        ByUser,
        UserLogsWithTodayCheck,
    }

    public static class NameFormat
    {
        /// <summary>
        /// The name of a new transaction: the user, the host and the time.
        /// </summary>
        public static string MakeTransactionName(string userId, string hostName)
        {
            return string.Format("{0}_{1}_{2:yyyyMMddHHmmss}", string.IsNullOrEmpty(userId) ? "Scan" : userId, string.IsNullOrEmpty(hostName) ? "Device" : hostName, DateTime.Now);
        }
    }

    /// <summary>
    /// The destination credentials of a session: kept (encrypted) on the session, read back to
    /// fill the user name and password of a destination.
    /// </summary>
    public static class DestinationCredentials
    {
        public const string UserNameField = "UserName";
        public const string PasswordField = "Password";

        [DataContract]
        private class CachedCredentials
        {
            [DataMember] public Guid DestinationID { get; set; }
            [DataMember] public string UserName { get; set; }
            [DataMember] public string Password { get; set; }
        }

        private static bool IsCredential(DestinationField field)
        {
            return field.Name == UserNameField || field.Name == PasswordField;
        }

        public static void GetSession(string sessionId, ref UserSession session)
        {
            session = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO().GetUserSessionByUniqueID(sessionId);
        }

        /// <summary>
        /// The user session of the device's current session, or null.
        /// </summary>
        public static UserSession GetUserSession(Device device)
        {
            var deviceSession = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO().GetDeviceSessionByDeviceID(device);
            return deviceSession == null || deviceSession.Session == null ? null :
                DAOClassFactory.DefaultClassFactory.GetUserSessionDAO().GetUserSessionByUniqueID(deviceSession.Session.SessionID.ToString());
        }

        public static void SetCache(string sessionId, Guid destinationId, string userName, string password, string deviceId)
        {
            var sessionDao = DAOClassFactory.DefaultClassFactory.GetSessionDAO();
            var session = sessionDao.GetAll().FirstOrDefault(s => s.SessionID.ToString() == sessionId);
            if (session == null)
            {
                return;
            }

            session.DestinationID = destinationId;
            session.DestinationCredentials = SecureDataHelper.EncryptData(XmlSerializerUtil.ToXmlDataContract(
                new CachedCredentials { DestinationID = destinationId, UserName = userName, Password = password }));
            sessionDao.Update(session);
        }

        /// <summary>
        /// Fills the user name and password: from the credential fields when given, else from
        /// the session's cache for the destination, else from the destination's own options, else
        /// from the current user. Returns true when the destination needs a log-in with them.
        /// </summary>
        public static bool GetCache(string sessionId, Guid destinationId, DestinationOptionsXml options, ICollection<DestinationField> fields,
            ref string userName, ref string password, string deviceId)
        {
            var userField = fields == null ? null : fields.FirstOrDefault(f => f.Name == UserNameField);
            var passwordField = fields == null ? null : fields.FirstOrDefault(f => f.Name == PasswordField);
            if (userField != null && userField.Value != null && !string.IsNullOrEmpty(userField.Value.Value))
            {
                userName = userField.Value.Value;
                password = passwordField != null && passwordField.Value != null ? passwordField.Value.Value : null;
                return true;
            }

            var session = string.IsNullOrEmpty(sessionId) ? null :
                DAOClassFactory.DefaultClassFactory.GetSessionDAO().GetAll().FirstOrDefault(s => s.SessionID.ToString() == sessionId);
            if (session != null && session.DestinationID == destinationId && !string.IsNullOrEmpty(session.DestinationCredentials))
            {
                var cached = XmlSerializerUtil.FromXmlDataContract<CachedCredentials>(SecureDataHelper.DecryptData(session.DestinationCredentials));
                userName = cached.UserName;
                password = cached.Password;
                return false;
            }

            if (options != null && !string.IsNullOrEmpty(options.UserName))
            {
                userName = options.UserName;
                password = options.Password;
                return false;
            }

            if (options != null && options.UseAuthenticatedUserCredentials)
            {
                DordalixSession.GetCurrentSessionCredentialsHelper(ref userName, ref password);
            }

            return userField != null;
        }

        public static void MakeCredentialsReadOnly(IEnumerable<DestinationField> fields)
        {
            foreach (var field in fields.Where(IsCredential))
            {
                field.IsReadOnly = true;
            }
        }

        /// <summary>
        /// Empties the credential fields after a failed log-in.
        /// </summary>
        public static void InvalidCredentialCleanUp(IEnumerable<DestinationField> fields)
        {
            foreach (var field in fields.Where(IsCredential))
            {
                field.Value = new DestinationFieldValue { Value = string.Empty, IsValid = false };
            }
        }

        /// <summary>
        /// Puts the current user's name into an empty user name field.
        /// </summary>
        public static void SetDefaultCredentials(IEnumerable<DestinationField> fields)
        {
            var userField = fields.FirstOrDefault(f => f.Name == UserNameField);
            if (userField != null && (userField.Value == null || string.IsNullOrEmpty(userField.Value.Value)))
            {
                userField.Value = new DestinationFieldValue { Value = DordalixSession.CurrentSession.CurrentUserID };
            }
        }

        public static bool FieldsAreCredentialsOnly(IEnumerable<DestinationField> fields)
        {
            return fields != null && fields.All(IsCredential);
        }

        public static void SetErrorMessage(WCF.Administrative.AdminDestinationField field, string message)
        {
            if (field.Value == null)
            {
                field.Value = new WCF.Administrative.AdminDestinationFieldValue();
            }

            field.Value.IsValid = string.IsNullOrEmpty(message);
            field.Value.ValidationErrorMessage = message;
        }
    }
}

namespace Galtarix.DORDALIX.DataModel.Helpers
{
    /// <summary>
    /// The index data of a transaction.
    /// </summary>
    public static class DestinationXMLHelper
    {
        public const string ScanOperatorField = "ScanOperator";

        /// <summary>
        /// Records the current user as the scan operator of the job.
        /// </summary>
        public static void SetTransactionScanOperator(ExportPackage package)
        {
            if (package != null && string.IsNullOrEmpty(package.ScanOperator))
            {
                package.ScanOperator = DordalixSession.CurrentSession.CurrentUserID;
            }
        }

        public static string GetTransactionScanOperator(Transaction transaction)
        {
            if (string.IsNullOrEmpty(transaction.DestinationXml))
            {
                return null;
            }

            var package = XmlSerializerUtil.FromXmlDataContract<ExportPackage>(SecureDataHelper.DecryptXmlData(transaction.DestinationXml));
            return package == null ? null : package.ScanOperator;
        }

        /// <summary>
        /// Empties the values of the transaction's index fields.
        /// </summary>
        public static void ClearIndexFields(Transaction transaction)
        {
            if (string.IsNullOrEmpty(transaction.DestinationXml))
            {
                return;
            }

            var package = XmlSerializerUtil.FromXmlDataContract<ExportPackage>(SecureDataHelper.DecryptXmlData(transaction.DestinationXml));
            foreach (var field in package.RuntimeFields ?? new List<DestinationField>())
            {
                field.Value = new DestinationFieldValue { Value = string.Empty };
            }

            transaction.DestinationXml = SecureDataHelper.EncryptXmlData(XmlSerializerUtil.ToXmlDataContract(package));
        }
    }
}
