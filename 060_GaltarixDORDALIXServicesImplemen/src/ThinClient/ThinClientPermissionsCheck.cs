/*
 * Builds the current session's thin client permissions as a set of ThinClientPermission values,
 * converting each permission string except the four listed ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galtarix.DORDALIX;
using Galtarix.DORDALIX.DataModel.Common.Settings;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataModel.Helpers.Converters;
using Galtarix.DORDALIX.Security;

namespace Galtarix.DORDALIX.Services.Implementation.ThinClient
{
    internal class ThinClientPermissionsCheck
    {
        /// <summary>
        /// Matched exactly and case-sensitively. These strings are dropped before conversion and
        /// are never passed to PermissionConverter.
        /// </summary>
        private static string[] _byPassPermissions = new string[]
        {
            "Galtarix.Capture.Modules.Admin",
            "Galtarix.Capture.Modules.AdminUtility",
            "Galtarix.Capture.Modules.ReportViewer",
            "Galtarix.Capture.Security.Management"
        };

        /// <summary>
        /// Rebuilds the whole set from the current session on every call.
        /// </summary>
        public static bool HasPermission(ThinClientPermission permission)
        {
            HashSet<ThinClientPermission> permissions = GetUserPermissions();
            return permissions.Contains(permission);
        }

        public static HashSet<ThinClientPermission> GetUserPermissions()
        {
            HashSet<ThinClientPermission> permissions = new HashSet<ThinClientPermission>(); 

            foreach (string permission in DordalixSession.CurrentSession.Permissions)
            {
                if (_byPassPermissions.Contains(permission))
                {
                    continue;
                }
                // The set absorbs repeats, so strings that convert to the same value appear only
                // once.
                permissions.Add(PermissionConverter.Instance.GetEnum(permission));
            }

            return permissions;
        }
    }
}
