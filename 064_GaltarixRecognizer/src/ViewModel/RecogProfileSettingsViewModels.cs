/*
 * Builds the list a page or zone profile editor offers for choosing a fallback profile. The zone
 * version calls the page version, so both lists are built the same way.
 */
using System.Collections.Generic;
using Galtarix.Memphis.Forms;
using Galtarix.Recognizer.Model;
using Galtarix.Recognizer.Properties;

namespace Galtarix.Recognizer.ViewModel
{
    public static class PageRecogProfileSettingsViewModel
    {
        /// <summary>
        /// "No fallback" first, then every profile but the one being edited.
        /// </summary>
        public static List<Profile> CreateFallbackProfileList(IMpsRecogProfiles profiles, string profileGuid)
        {
            // The first entry has an empty GUID and an empty name, with the localized "(none)"
            // text as its description.
            var fallbackProfiles = new List<Profile> { new Profile(string.Empty, RecogProfileSettings_lng.NoFallbackProfile, string.Empty) };
            for (int i = 0; i < profiles.Count; i++)
            {
                var profile = profiles[i];
                // For example, profiles A, B, C edited at B give [(none), A, C]. If the GUID
                // matches no profile, every profile is listed.
                if (profile.GUID != profileGuid)
                {
                    fallbackProfiles.Add(new Profile(profile.GUID, profile.Description, profile.Name));
                }
            }

            return fallbackProfiles;
        }
    }

    public static class ZoneRecogProfileSettingsViewModel
    {
        public static List<Profile> CreateFallbackProfileList(IMpsRecogProfiles profiles, string profileGuid)
        {
            return PageRecogProfileSettingsViewModel.CreateFallbackProfileList(profiles, profileGuid);
        }
    }
}
