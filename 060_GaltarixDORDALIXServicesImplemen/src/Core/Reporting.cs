/*
 * Turns administration and document events into audit lines. AuditWriter fixes the module, host
 * and user when it is built, and its Write puts every record into one logger at Info level. Each
 * record holds the concrete class name, module, user@host, action and details. AdminAudit and
 * OperationAuditBase give each event an action name and a short detail, mostly a name or global
 * ID. RPReporting.Reporting builds the writers, either from explicit actor values or from
 * DordalixSession.CurrentSession at the time of the call.
 */
using System.Collections.Generic;
using System.Linq;
using Galtarix.Common.Logging;
using Galtarix.DORDALIX.DataModel.Common.Document;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.Security;
using Notification = Galtarix.DORDALIX.DataModel.Common.Setup.Notification;

namespace Galtarix.DORDALIX.Reporting
{
    /// <summary>
    /// One audit record writer: who did what, from which module and host.
    /// </summary>
    public interface IRPReportingClient
    {
        /// <summary>
        /// The userId and userName logged here are those passed in, and they can differ from the
        /// writer's own UserId, for example on a failed logon.
        /// </summary>
        void Logon(string userId, string userName, bool succeeded);
        void Logoff();
    }

    /// <summary>
    /// Audit of the administration of the server.
    /// </summary>
    public interface IAdminAudit : IRPReportingClient
    {
        void DestinationAdd(Destination destination);
        void DestinationUpdate(Destination original, Destination updated);
        void DestinationRemove(Destination destination);
        void DestinationAddGroup(Destination destination, string group);
        void DestinationRemoveGroup(Destination destination, string group);
        void ShortcutAdd(Shortcut shortcut);
        void ShortcutUpdate(Shortcut original, Shortcut updated);
        void ShortcutRemove(Shortcut shortcut);
        void ShortcutAddGroup(Shortcut shortcut, string group);
        void ShortcutRemoveGroup(Shortcut shortcut, string group);
        void ClientPermissionsAdd(Role role);
        void ClientPermissionsUpdate(Role original, Role updated);
        void ClientPermissionsRemove(Role role);
        void ClientPermissionsAddUser(Role role, string user);
        void ClientPermissionsRemoveUser(Role role, string user);
        void ClientPermissionsAddGroup(Role role, string group);
        void ClientPermissionsRemoveGroup(Role role, string group);
        void NotificationAdd(Notification notification);
        void NotificationUpdate(Notification original, Notification updated);
        void NotificationRemove(Notification notification);
        void DeviceActivate(Device device);
        void DeviceDeactivate(Device device);
        void DeviceRemove(Device device);
        void SettingsUpdate(string settingName);
    }

    /// <summary>
    /// Writes audit records to the "Galtarix.DORDALIX.Reporting" log.
    /// </summary>
    public abstract class AuditWriter : IRPReportingClient
    {
        /// <summary>
        /// Static, so one logger serves every writer of every subclass.
        /// </summary>
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor("Galtarix.DORDALIX.Reporting");

        /// <summary>
        /// These values stay fixed for the writer's lifetime; a writer kept after the session
        /// changes still logs the old actor.
        /// </summary>
        protected AuditWriter(DordalixSession.ModuleName module, string hostName, string userId, string userName)
        {
            Module = module;
            HostName = hostName;
            UserId = userId;
            UserName = userName;
        }

        public DordalixSession.ModuleName Module { get; private set; }
        public string HostName { get; private set; }
        public string UserId { get; private set; }
        public string UserName { get; private set; }

        protected void Write(string action, string format, params object[] args)
        {
            // An AdminAudit for user "u1" on host "h" logging DestinationAdd of "Scans" gives
            // "AdminAudit [module] u1@h: DestinationAdd Scans". The details are formatted first,
            // so they must match their placeholders, or string.Format throws FormatException.
            Logger.Info("{0} [{1}] {2}@{3}: {4} {5}", GetType().Name, Module, UserId, HostName, action, string.Format(format, args));
        }

        public void Logon(string userId, string userName, bool succeeded)
        {
            Write("Logon", "{0} ({1}) {2}", userId, userName, succeeded ? "succeeded" : "failed");
        }

        public void Logoff()
        {
            // An empty detail leaves a trailing space after the action in the line.
            Write("Logoff", string.Empty);
        }
    }

    public class AdminAudit : AuditWriter, IAdminAudit
    {
        public AdminAudit(DordalixSession.ModuleName module, string hostName, string userId, string userName)
            : base(module, hostName, userId, userName)
        {
        }

        /// <summary>
        /// Add and group methods read the object's Name directly, so a null argument throws
        /// NullReferenceException.
        /// </summary>
        public void DestinationAdd(Destination destination) { Write("DestinationAdd", "{0}", destination.Name); }
        /// <summary>
        /// Update methods allow a null original, logged as empty, but read updated.Name directly.
        /// </summary>
        public void DestinationUpdate(Destination original, Destination updated) { Write("DestinationUpdate", "{0} -> {1}", original != null ? original.Name : null, updated.Name); }
        /// <summary>
        /// Remove methods allow a null argument and log an empty name.
        /// </summary>
        public void DestinationRemove(Destination destination) { Write("DestinationRemove", "{0}", destination != null ? destination.Name : null); }
        public void DestinationAddGroup(Destination destination, string group) { Write("DestinationAddGroup", "{0} {1}", destination.Name, group); }
        public void DestinationRemoveGroup(Destination destination, string group) { Write("DestinationRemoveGroup", "{0} {1}", destination.Name, group); }
        public void ShortcutAdd(Shortcut shortcut) { Write("ShortcutAdd", "{0}", shortcut.Name); }
        public void ShortcutUpdate(Shortcut original, Shortcut updated) { Write("ShortcutUpdate", "{0} -> {1}", original != null ? original.Name : null, updated.Name); }
        public void ShortcutRemove(Shortcut shortcut) { Write("ShortcutRemove", "{0}", shortcut != null ? shortcut.Name : null); }
        public void ShortcutAddGroup(Shortcut shortcut, string group) { Write("ShortcutAddGroup", "{0} {1}", shortcut.Name, group); }
        public void ShortcutRemoveGroup(Shortcut shortcut, string group) { Write("ShortcutRemoveGroup", "{0} {1}", shortcut.Name, group); }
        public void ClientPermissionsAdd(Role role) { Write("ClientPermissionsAdd", "{0}", role.Name); }
        public void ClientPermissionsUpdate(Role original, Role updated) { Write("ClientPermissionsUpdate", "{0} -> {1}", original != null ? original.Name : null, updated.Name); }
        public void ClientPermissionsRemove(Role role) { Write("ClientPermissionsRemove", "{0}", role != null ? role.Name : null); }
        public void ClientPermissionsAddUser(Role role, string user) { Write("ClientPermissionsAddUser", "{0} {1}", role.Name, user); }
        public void ClientPermissionsRemoveUser(Role role, string user) { Write("ClientPermissionsRemoveUser", "{0} {1}", role.Name, user); }
        public void ClientPermissionsAddGroup(Role role, string group) { Write("ClientPermissionsAddGroup", "{0} {1}", role.Name, group); }
        public void ClientPermissionsRemoveGroup(Role role, string group) { Write("ClientPermissionsRemoveGroup", "{0} {1}", role.Name, group); }
        public void NotificationAdd(Notification notification) { Write("NotificationAdd", "{0}", notification.Name); }
        public void NotificationUpdate(Notification original, Notification updated) { Write("NotificationUpdate", "{0} -> {1}", original != null ? original.Name : null, updated.Name); }
        public void NotificationRemove(Notification notification) { Write("NotificationRemove", "{0}", notification != null ? notification.Name : null); }
        /// <summary>
        /// Device records use DeviceID, not a name, and dereference device directly.
        /// </summary>
        public void DeviceActivate(Device device) { Write("DeviceActivate", "{0}", device.DeviceID); }
        public void DeviceDeactivate(Device device) { Write("DeviceDeactivate", "{0}", device.DeviceID); }
        public void DeviceRemove(Device device) { Write("DeviceRemove", "{0}", device.DeviceID); }
        /// <summary>
        /// Only the setting's name is logged, not its old or new value.
        /// </summary>
        public void SettingsUpdate(string settingName) { Write("SettingsUpdate", "{0}", settingName); }
    }

    /// <summary>
    /// Audit of the work done on documents.
    /// </summary>
    public class OperationAuditBase : AuditWriter
    {
        public OperationAuditBase(DordalixSession.ModuleName module, string hostName, string userId, string userName)
            : base(module, hostName, userId, userName)
        {
        }

        /// <summary>
        /// Document records identify work by GlobalID, with the name added for create and rename.
        /// </summary>
        public void CreateDocument(PageCollection document) { Write("CreateDocument", "{0} {1}", document.GlobalID, document.Name); }
        public void RenameDocument(PageCollection document) { Write("RenameDocument", "{0} {1}", document.GlobalID, document.Name); }
        /// <summary>
        /// Count() enumerates pages once while the line is written, so a lazy sequence is evaluated
        /// here.
        /// </summary>
        public void SplitDocument(PageCollection source, PageCollection target, IEnumerable<Page> pages) { Write("SplitDocument", "{0} -> {1} ({2} pages)", source.GlobalID, target.GlobalID, pages.Count()); }
        public void ScanPage(Page page) { Write("ScanPage", "{0}", page.GlobalID); }
        public void ImportPage(Page page) { Write("ImportPage", "{0}", page.GlobalID); }
        public void RotatePage(Page page) { Write("RotatePage", "{0}", page.GlobalID); }
        /// <summary>
        /// black true logs "black"; false logs "white".
        /// </summary>
        public void RedactPage(Page page, bool black) { Write("RedactPage", "{0} {1}", page.GlobalID, black ? "black" : "white"); }
        public void AnnotatePage(Page page) { Write("AnnotatePage", "{0}", page.GlobalID); }
        public void MergeDocument(PageCollection source, PageCollection target) { Write("MergeDocument", "{0} -> {1}", source.GlobalID, target.GlobalID); }
        /// <summary>
        /// The record holds the transaction's UniqueID and the destination name; a null destination
        /// is allowed and logs an empty name.
        /// </summary>
        public void ExportDocument(Transaction transaction, Destination destination, IEnumerable<DestinationField> fields) { Write("ExportDocument", "{0} -> {1}", transaction.UniqueID, destination != null ? destination.Name : null); }
    }

    /// <summary>
    /// The audit entry points; without arguments the actor is the current session's user.
    /// </summary>
    public static class RPReporting
    {
        public static class Reporting
        {
            public static IAdminAudit CreateAdminAudit()
            {
                // The actor is read from the session current at this call and then fixed in the
                // writer.
                var session = DordalixSession.CurrentSession;
                return new AdminAudit(session.Module, session.RemoteHostName, session.CurrentUserID, session.CurrentUserName);
            }

            /// <summary>
            /// Takes the actor directly instead of reading the current session.
            /// </summary>
            public static IAdminAudit CreateAdminAudit(DordalixSession.ModuleName module, string hostName, string userId, string userName)
            {
                return new AdminAudit(module, hostName, userId, userName);
            }

            public static OperationAuditBase CreateOperationAudit()
            {
                var session = DordalixSession.CurrentSession;
                // Same session snapshot as CreateAdminAudit, used for document operations.
                return new OperationAuditBase(session.Module, session.RemoteHostName, session.CurrentUserID, session.CurrentUserName);
            }

            public static OperationAuditBase CreateOperationAudit(DordalixSession.ModuleName module, string hostName, string userId, string userName)
            {
                // Takes the actor directly for document operations instead of reading the current
                // session.
                return new OperationAuditBase(module, hostName, userId, userName);
            }
        }
    }
}
