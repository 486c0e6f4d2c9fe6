/*
 * Declares data-access contracts for the stored entities and implements each one on GenericDAO.
 * Each implementation reads every record with GetAll and then filters, sorts, counts or groups
 * them in memory with LINQ. Names, MAC addresses, host names, users and groups are compared with
 * ordinal case-insensitive matching, while IDs, IP addresses and unique IDs must match exactly.
 * Deletes loop over the matches and call Delete once per record, and timestamp updates set a UTC
 * time before calling Update. TransactionDAO and PageCollectionDAO override OnLoaded to attach
 * child collections and back-references, and DAOClassFactory returns a new DAO instance on every
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.DataModel.Common;
using Galtarix.DORDALIX.DataModel.Common.Document;
using Galtarix.DORDALIX.DataModel.Common.Process;
using Galtarix.DORDALIX.DataModel.Common.Security;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.Queue.Notifications;
using Notification = Galtarix.DORDALIX.DataModel.Common.Setup.Notification;
using Galtarix.DORDALIX.Services.Implementation.CustomVRS;

namespace Galtarix.DORDALIX.DataManager.Interfaces
{
    /// <summary>
    /// Look-ups of entities that have a unique name.
    /// </summary>
    public interface INameLookup<T> where T : class
    {
        /// <summary>
        /// Returns null when no entity has the name; NamedDAO ignores case when it compares names.
        /// </summary>
        T GetByName(string name);
        /// <summary>
        /// NamedDAO sorts with an ordinal case-insensitive comparer, so "alpha" and "Alpha" compare
        /// equal and keep their GetAll order relative to each other.
        /// </summary>
        IList<T> GetAllOrderByName();
    }

    public interface IDeviceDAO : IGenericDAO<Device>
    {
        int DeleteExpiredDevices(TimeSpan threshold, DeviceType deviceType);
        Device GetDeviceByUniqueID(string deviceId);
        Device GetDeviceByMACAddress(string macAddress);
        Device GetDeviceByHostname(string hostName);
        Device GetDeviceByIPAddress(string ipAddress);
        Device Refresh(Device device);
        void UpdateAccessedTime(Device device);

        /// <summary>
        /// Counts the licensed MFPs and the licensed mobile devices (those seen within the mobile
        /// session duration when it is given), and tells whether the given device is among them.
        /// </summary>
        Tuple<int, int, bool> GetLicensedDeviceCounts(Guid currentDeviceId, TimeSpan? mobileDeviceSessionDuration);
    }

    /// <summary>
    /// Shortcut lookups by GlobalID return dictionaries keyed by GlobalID, so two records with the
    /// same GlobalID make ToDictionary throw.
    /// </summary>
    public interface IShortcutDAO : IGenericDAO<Shortcut>, INameLookup<Shortcut>
    {
        IList<Shortcut> GetByGlobalIDs(IEnumerable<Guid> ids);
        IList<Shortcut> GetByGlobalIDs(IEnumerable<string> ids);
        Shortcut UpdateWithMerge(Shortcut shortcut);
        void DeleteByPrimaryKey(object id);
        IList<Shortcut> GetShortcutsByDestination(Destination destination);
        IList<Shortcut> GetAllServerShortcutsOrderByName();
        Dictionary<Guid, Shortcut> GetShortcutsAssignedToGroups(IEnumerable<string> groups);
        Dictionary<Guid, Shortcut> GetShortcutsAssignedToUser(string userIdentity);
        void DeletePersonalShortcutsByParent(Shortcut shortcut);
    }

    public interface IDestinationDAO : IGenericDAO<Destination>, INameLookup<Destination>
    {
        IList<Destination> GetByGlobalIDs(IEnumerable<Guid> ids);
        IList<Destination> GetByGlobalIDs(IEnumerable<string> ids);
        Destination UpdateWithMerge(Destination destination);
        void DeleteByPrimaryKey(object id);
        Dictionary<Guid, Destination> GetDestinationsAssignedToGroups(IEnumerable<string> groups);
        Dictionary<Guid, Destination> GetDestinationsAssignedToUser(string userIdentity);
    }

    public interface IPackageDAO : IGenericDAO<Package>, INameLookup<Package>
    {
        Package UpdateWithMerge(Package package);
    }

    public interface INotificationDAO : IGenericDAO<Notification>, INameLookup<Notification>
    {
        Notification UpdateWithMerge(Notification notification);
        void DeleteByPrimaryKey(object id);
        IList<Notification> GetNotificationsByShortcut(Shortcut shortcut);
        IList<Notification> GetNotificationByType(NotificationType type);
    }

    public interface IRoleDAO : IGenericDAO<Role>
    {
        Role UpdateWithMerge(Role role);
        void DeleteByPrimaryKey(object id);
        Dictionary<Guid, Role> GetRolesAssignedToGroups(IEnumerable<string> groups);
        Dictionary<Guid, Role> GetRolesAssignedToUser(string userIdentity);
    }

    public interface IProfileDAO : IGenericDAO<Profile>
    {
        /// <summary>
        /// The profile new devices get: the one named "Default", made on first use.
        /// </summary>
        Profile GetDefaultProfile();
    }

    public interface ISessionDAO : IGenericDAO<Session>
    {
    }

    public interface IDeviceSessionDAO : IGenericDAO<DeviceSession>
    {
        void UpdateTimestamp(DeviceSession deviceSession);
        DeviceSession GetDeviceSessionByUniqueID(string deviceSessionId);
        DeviceSession GetDeviceSessionByDeviceID(Device device);
        void DeleteOldSessions(DateTime olderThan);
    }

    public interface IUserSessionDAO : IGenericDAO<UserSession>
    {
        void UpdateTimestamp(UserSession userSession);
        UserSession UpdateWithMerge(UserSession userSession);
        UserSession GetUserSessionByUniqueID(string sessionId);
    }

    public interface IUserInfoDAO : IGenericDAO<UserInfo>
    {
        UserInfo GetByUserID(string userId);
        UserInfo GetByIdentity(string userIdentity);
    }

    public interface ITransactionDAO : IGenericDAO<Transaction>
    {
        /// <summary>
        /// Keys are user identities taken from each transaction's AssociatedUsers, and the value is
        /// how many transactions list that user.
        /// </summary>
        Dictionary<string, int> GetTranactionCountByUsers();
        IList<Transaction> GetTransactionsByUserID(string userIdentity, IEnumerable<StatusType> states = null);
        Transaction GetTransactionByUniqueID(string uniqueId);
        int GetTransactionCountByUserIdentity(string userIdentity, IEnumerable<StatusType> states);
    }

    public interface IPageCollectionDAO : IGenericDAO<PageCollection>
    {
        IList<PageCollection> GetPageCollectionsByTransactionID(Guid transactionId);
    }

    public interface IPageDAO : IGenericDAO<Page>
    {
        IList<Page> GetByGlobalIDs(IEnumerable<Guid> ids);
        IList<Page> GetPagesByCollectionID(Guid pageCollectionId);
    }

    public interface IPartialPageDAO : IGenericDAO<PartialPage>
    {
        List<PartialPage> GetPartialsForTransaction(Guid transactionId);
        void DeleteByTransactionID(Guid transactionId);
    }

    public interface IJobHistoryDAO : IGenericDAO<JobHistory>
    {
        void UpdateStatus(string jobUniqueId, StatusType status);
        void UpdateJobName(string jobUniqueId, string jobName);
        JobHistory GetByJobUniqueID(string jobUniqueId);

        /// <summary>
        /// Writes the history record of a job, made on its first report and updated after.
        /// </summary>
        void InsertOrUpdate(string jobUniqueId, string jobName, Guid transactionId, string deviceId, int pageCount, string destinationName,
            Guid destinationId, StatusType status, string userId, string userName, string userIdentity, string transactionName,
            JobHistoryType type, SourceType sourceType, string description, DateTime updated, DateTime created, string hostName, string module);

        IList<JobHistory> GetItemsByDeviceID(string deviceId, int count);
        IList<JobHistory> GetItemsBySource(string source, int count);
        IList<JobHistory> GetItemsByUser(string user, int count);
        IList<JobHistory> GetItemsByUserBySource(string user, string source, int count);
    }

    public interface IProcessDAO : IGenericDAO<Process>
    {
        /// <summary>
        /// An empty states list matches nothing, because a process is kept only when its Status is
        /// one of the given states.
        /// </summary>
        List<Process> GetProcessesForReview(OperationClass operationClass, bool newestFirst, params ProcessStatus[] states);
    }

    public interface IDeviceLogDAO : IGenericDAO<DeviceLog>
    {
        void DeleteOldLogs(DateTime olderThan);
    }

    public interface ISyncHistoryDAO : IGenericDAO<SyncHistory>
    {
        SyncHistory GetSyncHistory(string userId, string hostName);
        SyncHistory SaveOrUpdate(SyncHistory history);
    }

    public interface ICustomVrsMappingDAO : IGenericDAO<CustomVrsMapping>
    {
        CustomVrsMapping SearchByVendorAndModel(string vendor, string model);
    }
}

namespace Galtarix.DORDALIX.DataManager
{
    /// <summary>
    /// Entities looked up by their unique name.
    /// </summary>
    public class NamedDAO<T> : GenericDAO<T>, INameLookup<T> where T : ModelObjectWithName, new()
    {
        /// <summary>
        /// Scans every record and returns the first case-insensitive match, so duplicate names
        /// resolve to whichever comes first in GetAll. A null name matches an entity whose Name is
        /// null, because string.Equals treats two nulls as equal.
        /// </summary>
        public T GetByName(string name)
        {
            return GetAll().FirstOrDefault(o => string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public IList<T> GetAllOrderByName()
        {
            // OrderBy is a stable sort, so entities whose names differ only by case stay in GetAll
            // order.
            return GetAll().OrderBy(o => o.Name, StringComparer.OrdinalIgnoreCase).ToList();
        }
    }

    public class DeviceDAO : GenericDAO<Device>, IDeviceDAO
    {
        public Device GetDeviceByUniqueID(string deviceId)
        {
            // A null or empty ID returns null without reading the store; otherwise the ==
            // comparison is ordinal and case-sensitive.
            return string.IsNullOrEmpty(deviceId) ? null : GetAll().FirstOrDefault(d => d.DeviceID == deviceId);
        }

        public Device GetDeviceByMACAddress(string macAddress)
        {
            // The match ignores case but not separators: "AA-BB-CC" finds "aa-bb-cc", but
            // "AA:BB:CC" does not.
            return string.IsNullOrEmpty(macAddress) ? null : GetAll().FirstOrDefault(d => string.Equals(d.MacAddress, macAddress, StringComparison.OrdinalIgnoreCase));
        }

        public Device GetDeviceByHostname(string hostName)
        {
            return string.IsNullOrEmpty(hostName) ? null : GetAll().FirstOrDefault(d => string.Equals(d.HostName, hostName, StringComparison.OrdinalIgnoreCase));
        }

        public Device GetDeviceByIPAddress(string ipAddress)
        {
            return string.IsNullOrEmpty(ipAddress) ? null : GetAll().FirstOrDefault(d => d.IPAddress == ipAddress);
        }

        public void UpdateAccessedTime(Device device)
        {
            // UTC is written here, and DeleteExpiredDevices and GetLicensedDeviceCounts subtract
            // AccessedTime from DateTime.UtcNow.
            device.AccessedTime = DateTime.UtcNow;
            Update(device);
        }

        public int DeleteExpiredDevices(TimeSpan threshold, DeviceType deviceType)
        {
            // The age test is strict. With a 30-day threshold, a device last accessed 31 days ago
            // is deleted, but one accessed exactly 30 days ago is kept. Only devices of the given
            // type are considered. The list is built in full first so that its Count can be
            // returned after the deletes.
            var expired = GetAll().Where(d => d.DeviceType == deviceType && DateTime.UtcNow - d.AccessedTime > threshold).ToList();
            foreach (var device in expired)
            {
                Delete(device);
            }

            return expired.Count;
        }

        public Tuple<int, int, bool> GetLicensedDeviceCounts(Guid currentDeviceId, TimeSpan? mobileDeviceSessionDuration)
        {
            // Only licensed devices take part in either count.
            var licensed = GetAll().Where(d => d.Licensed).ToList();
            var mfps = licensed.Where(d => d.DeviceType == DeviceType.MFP).ToList();
            // When no duration is given, every licensed mobile is counted. With one hour, a mobile
            // last accessed two hours ago is left out, and so is one accessed exactly one hour
            // ago, because the test is strict.
            var mobiles = licensed.Where(d => d.DeviceType == DeviceType.Mobile &&
                (!mobileDeviceSessionDuration.HasValue || DateTime.UtcNow - d.AccessedTime < mobileDeviceSessionDuration.Value)).ToList();
            // Item1 is the MFP count, Item2 the mobile count, and Item3 tells whether
            // currentDeviceId is among the counted devices. For example, 3 licensed MFPs plus 5
            // licensed mobiles, of which 2 are recent, give (3, 2, x). A licensed mobile outside
            // the window gives false in Item3.
            return Tuple.Create(mfps.Count, mobiles.Count, mfps.Concat(mobiles).Any(d => d.GlobalID == currentDeviceId));
        }
    }

    public class ShortcutDAO : NamedDAO<Shortcut>, IShortcutDAO
    {
        public IList<Shortcut> GetShortcutsByDestination(Destination destination)
        {
            // The destination argument is dereferenced only for shortcuts that have a destination,
            // and matching is by GlobalID, not by object identity.
            return GetAll().Where(s => s.Destination != null && s.Destination.GlobalID == destination.GlobalID).ToList();
        }

        public IList<Shortcut> GetAllServerShortcutsOrderByName()
        {
            // Shortcuts with a ParentShortcut are the personal copies; only top-level ones are
            // kept, still in name order.
            return GetAllOrderByName().Where(s => s.ParentShortcut == null).ToList();
        }

        public Dictionary<Guid, Shortcut> GetShortcutsAssignedToGroups(IEnumerable<string> groups)
        {
            // A shortcut is returned when any one of its groups appears in the set, ignoring case.
            // A null groups argument makes the HashSet constructor throw ArgumentNullException.
            var set = new HashSet<string>(groups, StringComparer.OrdinalIgnoreCase);
            return GetAll().Where(s => s.AssociatedGroups != null && s.AssociatedGroups.Any(set.Contains)).ToDictionary(s => s.GlobalID);
        }

        public Dictionary<Guid, Shortcut> GetShortcutsAssignedToUser(string userIdentity)
        {
            // A user's shortcuts are those whose Namespace equals the user identity, ignoring
            // case.
            return GetAll().Where(s => string.Equals(s.Namespace, userIdentity, StringComparison.OrdinalIgnoreCase)).ToDictionary(s => s.GlobalID);
        }

        public void DeletePersonalShortcutsByParent(Shortcut shortcut)
        {
            // Removes only the children whose parent GlobalID matches; the parent shortcut itself
            // stays.
            foreach (var personal in GetAll().Where(s => s.ParentShortcut != null && s.ParentShortcut.GlobalID == shortcut.GlobalID))
            {
                Delete(personal);
            }
        }
    }

    public class DestinationDAO : NamedDAO<Destination>, IDestinationDAO
    {
        public Dictionary<Guid, Destination> GetDestinationsAssignedToGroups(IEnumerable<string> groups)
        {
            var set = new HashSet<string>(groups, StringComparer.OrdinalIgnoreCase);
            // Same rule as for shortcuts: one shared group, ignoring case, is enough to include a
            // destination.
            return GetAll().Where(d => d.AssociatedGroups != null && d.AssociatedGroups.Any(set.Contains)).ToDictionary(d => d.GlobalID);
        }

        public Dictionary<Guid, Destination> GetDestinationsAssignedToUser(string userIdentity)
        {
            return GetAll().Where(d => d.AssociatedGroups != null && d.AssociatedGroups.Contains(userIdentity, StringComparer.OrdinalIgnoreCase)).ToDictionary(d => d.GlobalID);
        }
    }

    public class PackageDAO : NamedDAO<Package>, IPackageDAO
    {
    }

    public class NotificationDAO : NamedDAO<Notification>, INotificationDAO
    {
        public IList<Notification> GetNotificationsByShortcut(Shortcut shortcut)
        {
            // A notification is tied to a shortcut when the shortcut's GlobalID appears in its
            // ShortcutIDs; a null list never matches.
            return GetAll().Where(n => n.ShortcutIDs != null && n.ShortcutIDs.Contains(shortcut.GlobalID)).ToList();
        }

        public IList<Notification> GetNotificationByType(NotificationType type)
        {
            // Filters on the Reason field.
            return GetAll().Where(n => n.Reason == type).ToList();
        }
    }

    public class RoleDAO : GenericDAO<Role>, IRoleDAO
    {
        public Dictionary<Guid, Role> GetRolesAssignedToGroups(IEnumerable<string> groups)
        {
            var set = new HashSet<string>(groups, StringComparer.OrdinalIgnoreCase);
            // One shared group is enough, and the result is keyed by GlobalID.
            return GetAll().Where(r => r.AssociatedGroups != null && r.AssociatedGroups.Any(set.Contains)).ToDictionary(r => r.GlobalID);
        }

        public Dictionary<Guid, Role> GetRolesAssignedToUser(string userIdentity)
        {
            // Looks in AssociatedUsers, ignoring case.
            return GetAll().Where(r => r.AssociatedUsers != null && r.AssociatedUsers.Contains(userIdentity, StringComparer.OrdinalIgnoreCase)).ToDictionary(r => r.GlobalID);
        }
    }

    public class ProfileDAO : GenericDAO<Profile>, IProfileDAO
    {
        public const string DefaultProfileName = "Default";

        public Profile GetDefaultProfile()
        {
            // The name test is ordinal and case-sensitive, so a profile named "default" is not
            // found, and another profile named "Default" is inserted.
            var profile = GetAll().FirstOrDefault(p => p.Name == DefaultProfileName);
            if (profile == null)
            {
                // The object returned by Insert is what callers get, with AllowLogon set to true.
                profile = Insert(new Profile { Name = DefaultProfileName, AllowLogon = true });
            }

            return profile;
        }
    }

    public class SessionDAO : GenericDAO<Session>, ISessionDAO
    {
    }

    public class DeviceSessionDAO : GenericDAO<DeviceSession>, IDeviceSessionDAO
    {
        public DeviceSession GetDeviceSessionByUniqueID(string deviceSessionId)
        {
            // A null or empty ID returns null without reading; otherwise the comparison is exact.
            return string.IsNullOrEmpty(deviceSessionId) ? null : GetAll().FirstOrDefault(s => s.DeviceSessionID == deviceSessionId);
        }

        public DeviceSession GetDeviceSessionByDeviceID(Device device)
        {
            // A device can have several sessions, and the one with the latest Updated wins.
            // Returns null when the device has none.
            return GetAll().Where(s => s.DeviceID == device.GlobalID).OrderByDescending(s => s.Updated).FirstOrDefault();
        }

        public void UpdateTimestamp(DeviceSession deviceSession)
        {
            // Writes UTC; DeleteOldSessions compares Updated against the caller's cutoff.
            deviceSession.Updated = DateTime.UtcNow;
            Update(deviceSession);
        }

        public void DeleteOldSessions(DateTime olderThan)
        {
            // The cutoff is strict, so a session updated exactly at olderThan is kept.
            foreach (var session in GetAll().Where(s => s.Updated < olderThan))
            {
                Delete(session);
            }
        }
    }

    public class UserSessionDAO : GenericDAO<UserSession>, IUserSessionDAO
    {
        public UserSession GetUserSessionByUniqueID(string sessionId)
        {
            Guid id;
            // Text that does not parse as a Guid returns null without reading the store. A parsed
            // Guid is matched against the linked Session's SessionID, and user sessions without a
            // Session are skipped.
            return Guid.TryParse(sessionId, out id) ? GetAll().FirstOrDefault(s => s.Session != null && s.Session.SessionID == id) : null;
        }

        public void UpdateTimestamp(UserSession userSession)
        {
            userSession.Updated = DateTime.UtcNow;
            Update(userSession);
        }
    }

    public class UserInfoDAO : GenericDAO<UserInfo>, IUserInfoDAO
    {
        public UserInfo GetByUserID(string userId)
        {
            // Compares UserID ignoring case. The first match wins, and a null userId matches a
            // record with a null UserID.
            return GetAll().FirstOrDefault(u => string.Equals(u.UserID, userId, StringComparison.OrdinalIgnoreCase));
        }

        public UserInfo GetByIdentity(string userIdentity)
        {
            return GetAll().FirstOrDefault(u => string.Equals(u.UserIdentity, userIdentity, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// Transactions are read with their documents and pages.
    /// </summary>
    public class TransactionDAO : GenericDAO<Transaction>, ITransactionDAO
    {
        /// <summary>
        /// Fills Documents with this transaction's page collections and points each one back at the
        /// transaction. Their TransactionID then returns this transaction's GlobalID, whatever
        /// their stored field holds.
        /// </summary>
        protected override Transaction OnLoaded(Transaction transaction)
        {
            transaction.Documents = new List<PageCollection>(new PageCollectionDAO().GetPageCollectionsByTransactionID(transaction.GlobalID));
            foreach (var document in transaction.Documents)
            {
                document.Transaction = transaction;
            }

            return transaction;
        }

        public Transaction GetTransactionByUniqueID(string uniqueId)
        {
            // Exact, case-sensitive comparison; returns null when no transaction has the ID.
            return GetAll().FirstOrDefault(t => t.UniqueID == uniqueId);
        }

        public Dictionary<string, int> GetTranactionCountByUsers()
        {
            // Each listed user counts once per listing. Transactions listing ["ann","Bob"] and
            // ["ANN"] give {"ann":2,"Bob":1}, and the key keeps the casing seen first.
            return GetAll().Where(t => t.AssociatedUsers != null).SelectMany(t => t.AssociatedUsers)
                .GroupBy(u => u, StringComparer.OrdinalIgnoreCase).ToDictionary(g => g.Key, g => g.Count());
        }

        public IList<Transaction> GetTransactionsByUserID(string userIdentity, IEnumerable<StatusType> states = null)
        {
            // A null states argument means any state, while an empty list means none. Results are
            // newest first by Created.
            var set = states == null ? null : new HashSet<StatusType>(states);
            return GetAll().Where(t => (set == null || set.Contains(t.State)) && t.AssociatedUsers != null && t.AssociatedUsers.Contains(userIdentity, StringComparer.OrdinalIgnoreCase))
                .OrderByDescending(t => t.Created).ToList();
        }

        public int GetTransactionCountByUserIdentity(string userIdentity, IEnumerable<StatusType> states)
        {
            // Here states is required: null makes the HashSet constructor throw, and an empty list
            // gives 0.
            var set = new HashSet<StatusType>(states);
            return GetAll().Count(t => set.Contains(t.State) && t.AssociatedUsers != null && t.AssociatedUsers.Contains(userIdentity, StringComparer.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// Page collections are read with their pages, in page order.
    /// </summary>
    public class PageCollectionDAO : GenericDAO<PageCollection>, IPageCollectionDAO
    {
        /// <summary>
        /// Loads the collection's pages in Ordinal order and points each one back at the
        /// collection, so their PageCollectionID follows it.
        /// </summary>
        protected override PageCollection OnLoaded(PageCollection collection)
        {
            collection.Pages = new List<Page>(new PageDAO().GetPagesByCollectionID(collection.GlobalID));
            foreach (var page in collection.Pages)
            {
                page.Document = collection;
            }

            return collection;
        }

        public IList<PageCollection> GetPageCollectionsByTransactionID(Guid transactionId)
        {
            // Used by TransactionDAO.OnLoaded to assemble a transaction's documents.
            return GetAll().Where(c => c.TransactionID == transactionId).ToList();
        }
    }

    public class PageDAO : GenericDAO<Page>, IPageDAO
    {
        public IList<Page> GetPagesByCollectionID(Guid pageCollectionId)
        {
            // Ordinal order defines page order in a collection; PageCollection.GetNextOrdinal
            // continues from the highest ordinal.
            return GetAll().Where(p => p.PageCollectionID == pageCollectionId).OrderBy(p => p.Ordinal).ToList();
        }
    }

    public class PartialPageDAO : GenericDAO<PartialPage>, IPartialPageDAO
    {
        public List<PartialPage> GetPartialsForTransaction(Guid transactionId)
        {
            // Sorted by message, then by image part, so parts (1,2), (2,1), (1,1) come back as
            // (1,1), (1,2), (2,1).
            return GetAll().Where(p => p.TransactionID == transactionId).OrderBy(p => p.MessageNumber).ThenBy(p => p.ImagePartNumber).ToList();
        }

        public void DeleteByTransactionID(Guid transactionId)
        {
            // Reuses the sorted query, so the deletes run in message and part order.
            foreach (var partial in GetPartialsForTransaction(transactionId))
            {
                Delete(partial);
            }
        }
    }

    public class JobHistoryDAO : GenericDAO<JobHistory>, IJobHistoryDAO
    {
        public JobHistory GetByJobUniqueID(string jobUniqueId)
        {
            return GetAll().FirstOrDefault(h => h.JobUniqueID == jobUniqueId);
        }

        public void InsertOrUpdate(string jobUniqueId, string jobName, Guid transactionId, string deviceId, int pageCount, string destinationName,
            Guid destinationId, StatusType status, string userId, string userName, string userIdentity, string transactionName,
            JobHistoryType type, SourceType sourceType, string description, DateTime updated, DateTime created, string hostName, string module)
        {
            // On the first report the record gets the caller's created time in both Created and
            // DateCreated. Later reports reuse the existing record, so the created argument no
            // longer changes it, while every field below is overwritten each time.
            var history = GetByJobUniqueID(jobUniqueId) ?? new JobHistory { JobUniqueID = jobUniqueId, Created = created, DateCreated = created };
            history.JobName = jobName;
            history.TransactionID = transactionId;
            history.DeviceID = deviceId;
            history.PageCount = pageCount;
            history.DestinationName = destinationName;
            history.DestinationID = destinationId;
            history.Status = status;
            history.UserID = userId;
            history.UserName = userName;
            history.UserIdentity = userIdentity;
            history.TransactionName = transactionName;
            history.Type = type;
            history.SourceType = sourceType;
            // Source stores the enum member's name, and the GetItemsBySource lookups compare
            // against that text ignoring case.
            history.Source = sourceType.ToString();
            history.Description = description;
            history.Updated = updated;
            history.HostName = hostName;
            history.Module = module;
            // DateSubmitted is set only for these three states; for any other state it keeps
            // whatever value it had.
            if (status == StatusType.COMPLETED || status == StatusType.Completed || status == StatusType.Submitted)
            {
                history.DateSubmitted = updated;
            }

            Insert(history);
        }

        /// <summary>
        /// Does nothing when no record has the ID. Updated becomes the current UTC time, not a
        /// caller-supplied time as in InsertOrUpdate.
        /// </summary>
        public void UpdateStatus(string jobUniqueId, StatusType status)
        {
            var history = GetByJobUniqueID(jobUniqueId);
            if (history != null)
            {
                history.Status = status;
                history.Updated = DateTime.UtcNow;
                Update(history);
            }
        }

        /// <summary>
        /// Does nothing when no record has the ID, and it leaves Updated unchanged.
        /// </summary>
        public void UpdateJobName(string jobUniqueId, string jobName)
        {
            var history = GetByJobUniqueID(jobUniqueId);
            if (history != null)
            {
                history.JobName = jobName;
                Update(history);
            }
        }

        /// <summary>
        /// Returns at most count records, newest Updated first; a count of zero or less returns an
        /// empty list.
        /// </summary>
        private IList<JobHistory> Latest(Func<JobHistory, bool> filter, int count)
        {
            return GetAll().Where(filter).OrderByDescending(h => h.Updated).Take(count).ToList();
        }

        public IList<JobHistory> GetItemsByDeviceID(string deviceId, int count)
        {
            // Device IDs must match exactly, including case.
            return Latest(h => h.DeviceID == deviceId, count);
        }

        public IList<JobHistory> GetItemsBySource(string source, int count)
        {
            return Latest(h => string.Equals(h.Source, source, StringComparison.OrdinalIgnoreCase), count);
        }

        public IList<JobHistory> GetItemsByUser(string user, int count)
        {
            // Matches on UserID, not UserIdentity, ignoring case.
            return Latest(h => string.Equals(h.UserID, user, StringComparison.OrdinalIgnoreCase), count);
        }

        public IList<JobHistory> GetItemsByUserBySource(string user, string source, int count)
        {
            return Latest(h => string.Equals(h.UserID, user, StringComparison.OrdinalIgnoreCase) && string.Equals(h.Source, source, StringComparison.OrdinalIgnoreCase), count);
        }
    }

    public class ProcessDAO : GenericDAO<Process>, IProcessDAO
    {
        public List<Process> GetProcessesForReview(OperationClass operationClass, bool newestFirst, params ProcessStatus[] states)
        {
            // Status must be one of the given states; the order is by Received, newest first when
            // asked, oldest first otherwise.
            var selected = GetAll().Where(p => p.CurrentOperationClass == operationClass && states.Contains(p.Status));
            return (newestFirst ? selected.OrderByDescending(p => p.Received) : selected.OrderBy(p => p.Received)).ToList();
        }
    }

    public class DeviceLogDAO : GenericDAO<DeviceLog>, IDeviceLogDAO
    {
        /// <summary>
        /// Any Created value set by the caller is replaced with the current UTC time, and
        /// DeleteOldLogs relies on that value.
        /// </summary>
        public override DeviceLog Insert(DeviceLog modelObject)
        {
            modelObject.Created = DateTime.UtcNow;
            return base.Insert(modelObject);
        }

        public void DeleteOldLogs(DateTime olderThan)
        {
            // The cutoff is strict, so a log created exactly at olderThan stays.
            foreach (var log in GetAll().Where(l => l.Created < olderThan))
            {
                Delete(log);
            }
        }
    }

    public class SyncHistoryDAO : GenericDAO<SyncHistory>, ISyncHistoryDAO
    {
        public SyncHistory GetSyncHistory(string userId, string hostName)
        {
            // Records without a Key are skipped; user and host must both match exactly, including
            // case.
            return GetAll().FirstOrDefault(h => h.Key != null && h.Key.UserID == userId && h.Key.HostName == hostName);
        }
    }

    public class CustomVrsMappingDAO : GenericDAO<CustomVrsMapping>, ICustomVrsMappingDAO
    {
        public CustomVrsMapping SearchByVendorAndModel(string vendor, string model)
        {
            // Both vendor and model are compared ignoring case, and the first match in GetAll
            // order wins.
            return GetAll().FirstOrDefault(m => string.Equals(m.Vendor, vendor, StringComparison.OrdinalIgnoreCase) && string.Equals(m.Model, model, StringComparison.OrdinalIgnoreCase));
        }
    }
}

namespace Galtarix.DORDALIX.DataManager.Coordinator
{
    using Galtarix.DORDALIX.DataManager;

    public partial class DAOClassFactory
    {
        /// <summary>
        /// Each getter builds a fresh DAO, so no instance is shared between callers.
        /// </summary>
        public IDeviceDAO GetDeviceDAO() { return new DeviceDAO(); }

        public IShortcutDAO GetShortcutDAO() { return new ShortcutDAO(); }

        public IDestinationDAO GetDestinationDAO() { return new DestinationDAO(); }

        public IPackageDAO GetPackageDAO() { return new PackageDAO(); }

        public INotificationDAO GetNotificationDAO() { return new NotificationDAO(); }

        public IRoleDAO GetRoleDAO() { return new RoleDAO(); }

        public IProfileDAO GetProfileDAO() { return new ProfileDAO(); }

        public ISessionDAO GetSessionDAO() { return new SessionDAO(); }

        public IDeviceSessionDAO GetDeviceSessionDAO() { return new DeviceSessionDAO(); }

        public IUserSessionDAO GetUserSessionDAO() { return new UserSessionDAO(); }

        public IUserInfoDAO GetUserInfoDAO() { return new UserInfoDAO(); }

        public ITransactionDAO GetTransactionDAO() { return new TransactionDAO(); }

        public IPageCollectionDAO GetPageCollectionDAO() { return new PageCollectionDAO(); }

        public IPageDAO GetPageDAO() { return new PageDAO(); }

        public IPartialPageDAO GetPartialPageDAO() { return new PartialPageDAO(); }

        public IJobHistoryDAO GetJobHistoryDAO() { return new JobHistoryDAO(); }

        public IProcessDAO GetProcessDAO() { return new ProcessDAO(); }

        public IDeviceLogDAO GetDeviceLogDAO() { return new DeviceLogDAO(); }

        public ISyncHistoryDAO GetSyncHistoryDAO() { return new SyncHistoryDAO(); }

        public ICustomVrsMappingDAO GetCustomVrsMappingDAO() { return new CustomVrsMappingDAO(); }
    }
}
