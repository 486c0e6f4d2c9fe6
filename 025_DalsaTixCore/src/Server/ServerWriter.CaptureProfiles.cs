/*
 * Each method reads the server settings through a new ServerReader, changes one capture profile
 * list in memory, records the caller's Id as last modifier, and writes the whole settings object
 * back through UpdateServerSettings. The add methods hand the profile to AddUniqueProfile on the
 * matching collection. The update methods look up the stored profile by its Identity and put the
 * new object in its place. If validation or the lookup fails, the exception is thrown before
 * UpdateServerSettings, so nothing is written.
 */
namespace DalsaTix.Core.Server
{
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
    using DalsaTix.Core.Model.Capture.Separation;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;

    /// <summary>
    /// Adds and updates single separation and barcode/patch code profiles: the profile list of the
    /// server settings is changed and the settings are saved again.
    /// </summary>
    public partial class ServerWriter
    {
        public void AddSeparationProfile(SeparationProfile separationProfile, ResourceIdentity callerResource)
        {
            // Only the profile is checked. callerResource is used unchecked, so a null caller
            // fails when its Id is read, after the settings are loaded but before anything is
            // saved.
            ArgumentValidator.ValidateForNotNull("separationProfile", separationProfile);
            ServerSettings serverSettings = new ServerReader().GetServerSettings();
            serverSettings.ServerEntity.CaptureProfiles.SeparationProfiles.AddUniqueProfile(separationProfile);
            serverSettings.LastModifiedBy = callerResource.Id;
            UpdateServerSettings(serverSettings, callerResource, false);
        }

        public void UpdateSeparationProfile(SeparationProfile separationProfile, ResourceIdentity callerResource)
        {
            ArgumentValidator.ValidateForNotNull("separationProfile", separationProfile);
            ServerSettings serverSettings = new ServerReader().GetServerSettings();
            SeparationProfileCollection profiles = serverSettings.ServerEntity.CaptureProfiles.SeparationProfiles;
            // The match is by Identity, not by reference, so the argument can be a different
            // object from the stored one. If the match sits at index 2, the new object replaces
            // the entry at index 2, and the list order stays the same.
            SeparationProfile existingProfile = profiles.Find(separationProfile.Identity);
            if (existingProfile == null)
            {
                // Throwing here leaves the stored settings untouched, because the save below is
                // never reached.
                throw ExceptionHandler.CreateUserException(ErrorCode.SeparationProfileDoesNotExist);
            }

            profiles[profiles.IndexOf(existingProfile)] = separationProfile;
            serverSettings.LastModifiedBy = callerResource.Id;
            UpdateServerSettings(serverSettings, callerResource, false);
        }

        public void AddBarcodePatchcodeProfile(BarcodePatchcodeProfile barcodePatchcodeProfile, ResourceIdentity callerResource)
        {
            ArgumentValidator.ValidateForNotNull("barcodePatchcodeProfile", barcodePatchcodeProfile);
            ServerSettings serverSettings = new ServerReader().GetServerSettings();
            serverSettings.ServerEntity.CaptureProfiles.BarcodePatchcodeProfiles.AddUniqueProfile(barcodePatchcodeProfile);
            serverSettings.LastModifiedBy = callerResource.Id;
            UpdateServerSettings(serverSettings, callerResource, false);
        }

        public void UpdateBarcodePatchcodeProfile(BarcodePatchcodeProfile barcodePatchcodeProfile, ResourceIdentity callerResource)
        {
            ArgumentValidator.ValidateForNotNull("barcodePatchcodeProfile", barcodePatchcodeProfile);
            ServerSettings serverSettings = new ServerReader().GetServerSettings();
            BarcodePatchcodeProfileCollection profiles = serverSettings.ServerEntity.CaptureProfiles.BarcodePatchcodeProfiles;
            // This is the same lookup-and-replace as for separation profiles, with its own error
            // code when no profile matches.
            BarcodePatchcodeProfile existingProfile = profiles.Find(barcodePatchcodeProfile.Identity);
            if (existingProfile == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.BarcodePatchcodeProfileDoesNotExist);
            }

            profiles[profiles.IndexOf(existingProfile)] = barcodePatchcodeProfile;
            serverSettings.LastModifiedBy = callerResource.Id;
            UpdateServerSettings(serverSettings, callerResource, false);
        }
    }
}
