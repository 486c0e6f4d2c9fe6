/*
 * Turns the advanced permissions of a shortcut or destination into one comma-separated string for
 * the thin client. A ClientButton is resolved through DestinationServiceHelper, preferring the
 * shortcut and falling back to the destination. A null item or a null permission list gives an
 * empty string.
 */
using System.Collections.Generic;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.WCF.Client;

namespace Galtarix.DORDALIX.Services.Implementation.ThinClient
{
    /// <summary>
    /// The activities (advanced permissions) that a destination or shortcut allows in the thin
    /// client, as a comma-separated list.
    /// </summary>
    public class ThinClientActivitiesPermissionsHelper
    {
        public static readonly ThinClientActivitiesPermissionsHelper Instance = new ThinClientActivitiesPermissionsHelper();

        public string GetActivitiesPermission(Shortcut shortcut)
        {
            return shortcut == null ? string.Empty : Join(shortcut.ShortcutOptions.AdvancedPermissions);
        }

        public string GetActivitiesPermission(Destination destination)
        {
            return destination == null ? string.Empty : Join(destination.DestinationOptions.AdvancedPermissions);
        }

        public string GetActivitiesPermission(ClientButton button)
        {
            var shortcut = DestinationServiceHelper.GetShortcut(button);
            // A button that resolves to a shortcut never reaches the destination lookup.
            return shortcut != null ? GetActivitiesPermission(shortcut) : GetActivitiesPermission(DestinationServiceHelper.GetDestination(button));
        }

        private static string Join(IEnumerable<string> permissions)
        {
            // For ["PageRotate", "DocumentMerge"] this gives "PageRotate,DocumentMerge"; an empty
            // list also gives an empty string.
            return permissions == null ? string.Empty : string.Join(",", permissions);
        }
    }
}
