/*
 * Checks thin client licenses by counting stored user sessions that still hold a seat. It adjusts
 * that count for the session being opened or closed and passes the total to the license manager.
 * Whether a session holds a seat depends on its module and how recently it was updated.
 * LocalClientService treats any exception from ValidateLicenses as insufficient licenses.
 */
using Galtarix.DORDALIX;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel.Common.Security;
using Galtarix.DORDALIX.Licensing;
using Galtarix.DORDALIX.Security;
using System;

namespace Galtarix.DORDALIX.Services.Implementation.ThinClient
{
    internal class ThinClientLicenseValidator
    {
        public void ValidateLicenses(ThinClientInfo info)
        {
            var userSessionDao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
            var thinClientLicensesUsed = 0;
            bool localClientSessionFound = false;
            foreach (var userSession in userSessionDao.GetAll())
            {
                // Runs only for local clients. It records whether the incoming server session is
                // already among the stored sessions, comparing the IDs as exact, case-sensitive
                // strings.
                if (!localClientSessionFound && info.LocalClient && userSession.Session != null)
                {
                    if (userSession.Session.SessionID.ToString().Equals(info.ServerSessionID))
                    {
                        localClientSessionFound = true;
                    }
                }
                
                // Every session's Options are decrypted and parsed to learn its module, even after
                // the match above has been found.
                var options = UserSessionOptionsXml.FromXml(SecureDataHelper.DecryptXmlData(userSession.Options));
                if (UserSessionRequiresLicense(options.Application, userSession.Updated))
                {
                    thinClientLicensesUsed++;
                }
            }

            // Example: 3 stored sessions need a seat. A logout passes 2, a new login whose session
            // was not found passes 4, and a local client whose session was found passes 3.
            // Non-local logins never set the flag, so they always add one.
            if (info.LogOut)
            {
                thinClientLicensesUsed--;                
            }
            else if (!localClientSessionFound)
            {
                thinClientLicensesUsed++;
            }

            using (IDordalixLicenseManager licenseManager = DordalixLicenseFactory.GetLicenseManager())
            {
                licenseManager.VerifyThinClientLicenses(thinClientLicensesUsed);
            }
        }

        /// <summary>
        /// Interactive and LocalClient sessions count only if they were updated strictly after now
        /// minus their configured duration. For example, with 30 minutes and now at 12:00 UTC,
        /// 11:45 counts and 11:30 does not. Other modules never count. lastUpdated is compared with
        /// UtcNow, so it must be in UTC.
        /// </summary>
        internal static bool UserSessionRequiresLicense(DordalixSession.ModuleName module, DateTime lastUpdated)
        {
            var sysSettings = DataStorage.Settings.SettingsManager.Instance.DordalixSystem;
            switch (module)
            {
                case DordalixSession.ModuleName.Interactive:
                    return lastUpdated > (DateTime.UtcNow - sysSettings.ClientSessionDuration);
                case DordalixSession.ModuleName.LocalClient:
                    return lastUpdated > (DateTime.UtcNow - sysSettings.LocalClientLicenseDuration);
                default:
                    return false;
            }
        }
    }
}
