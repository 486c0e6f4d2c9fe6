/*
 * Two private helpers for package operations: one validates a package's source-control checkout
 * state, and the other ends a session on another server. The checkout check runs only when source
 * control is enabled in the global settings, and any outcome is left to the reader's validation
 * call. The log-off helper opens a user-service channel to the given URL, calls LogOff once with
 * the session id, and then disposes the channel factory.
 */
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.SourceControl;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Newtonsoft.Json;
using DalsaTix.Common;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;
using DalsaTix.Core.Capture;
using System.Transactions;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Model;

namespace DalsaTix.Core.Services
{
    using Sdk = Agility.Sdk;
    public partial class PackageService : DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.IPackageService
    {

        /// <summary>
        /// Check if Item is checkedout or not
        /// </summary>
        /// <param name="spaPackageIdentity"></param>
        private void checkIfPackageIsCheckedOut(SpaPackageIdentity spaPackageIdentity)
        {
            // When source control is disabled, no validation happens and the method returns
            // without doing anything.
            if (Model.GlobalSettings.isSourceControlEnabled)
            {
                SourceControlReader sourceControlReader = new SourceControlReader();
                // Only the package Id is copied into the source-control identity; the item type is
                // supplied separately as Package.
                SourceControlItemIdentity identity = new SourceControlItemIdentity();
                identity.Id = spaPackageIdentity.Id;
                sourceControlReader.ValidateIfItemCheckedoutForUnlockOrDelete(identity, SourceControlItemType.Package, false);
            }
        }

        /// <summary>
        /// This service calls LogOff service over internally created channel
        /// </summary>
        /// <param name="targetServerSessionId"></param>
        /// <param name="URL"></param>
        /// <remarks> This method avoids, forcefully logout a refered Agility user, when referenced package export/import is initiated</remarks>
        private void LogOff(string targetServerSessionId, string URL)
        {
            // A null or empty session id skips the call entirely, so no channel is created.
            if (!string.IsNullOrEmpty(targetServerSessionId))
            {
                // The using block disposes the channel factory right after the single LogOff call,
                // so each call builds a new factory for the URL.
                using (SdkServiceChannelFactory<Sdk.Model.Interfaces.Services.IUserService> channel = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(URL, CaptureRuntimeProcessor.CreateBinding(URL, false, true, false)))
                {
                    var userChannel = channel.CreateChannel();
                    userChannel.LogOff(targetServerSessionId);
                }
            }
        }
    }
}
