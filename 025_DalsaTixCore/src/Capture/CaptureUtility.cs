/*
 * Holds shared capture constants and a helper that resolves the user behind a session id by
 * delegating to SessionValidator.
 */
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using PermissionType = DalsaTix.Core.Model.Enumerations.PermissionType;
using Galtarix.CEBPM.DataLayer;
using DalsaTix.Core.Users;
using System.Diagnostics.CodeAnalysis;
using ActivityType = DalsaTix.Core.Model.Enumerations.ActivityType;

namespace DalsaTix.Core.Capture {
    internal static class CaptureUtility {
        #region Constants Declaration

        internal const string WebConfig = "Web.Config";

        internal const string DefaultFolderTypeId = "0BA56967F1FC42EC89758D4674149019";
        internal const string DefaultDocTypeId = "298D0A0CFE2342A4BB66E240E9E2967D";

        #endregion
        /// <summary>
        /// sessionId goes to Validate by ref, so any change Validate makes reaches only this
        /// method's copy and never the caller's string. validateLogonState is passed through, while
        /// the remaining arguments are fixed, including PermissionType.None.
        /// </summary>
        internal static ResourceIdentity GetUserId(string sessionId, bool validateLogonState = true)
        {
            return SessionValidator.Validate(ref sessionId, null, PermissionType.None, true, false, validateLogonState);
        }
    }
}
