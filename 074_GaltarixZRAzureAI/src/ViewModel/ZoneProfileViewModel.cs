/*
 * Backs the Azure AI zone profile editor, and Init must run before any property is read. Init
 * casts the given profile to its Azure AI form, builds the fallback list from the profile
 * collection and the profile's own GUID, and loads the current fallback selection. The API version
 * goes straight into the profile on each set. The fallback choice is kept only as a GUID string
 * until Save resolves it into a profile object. Every setter raises PropertyChanged for binding
 * and Modified for the host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Galtarix.Memphis.AzureAI;
using Galtarix.Memphis.Forms;
using Galtarix.Recognizer.Interfaces;
using Galtarix.Recognizer.Model;
using Galtarix.Recognizer.ViewModel;

namespace Galtarix.ZR.AzureAI.ViewModel
{
    public class ZoneProfileViewModel : INotifyPropertyChanged, IZoneRecogProfileViewModel
    {
        #region ContextIds
        const int AZUREAI_ZONE_CONTEXT_ID = 7362;
        #endregion

        #region Constructor
        public ZoneProfileViewModel()
        {
        }
        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler Modified;
        #endregion

        #region Variables
        /// <summary>
        /// GUID of the chosen fallback profile, not the profile itself; empty until Init copies
        /// FallbackProfileGuid.
        /// </summary>
        private string _selectedFallbackProfile = string.Empty;

        private IMpsZoneRecogProfileAzureAI _profile;
        private IMpsRecogProfiles _profiles;

        #endregion

        #region Properties
        public List<string> ApiVersions
        {
            get
            {
                // ToList builds a new list on each read.
                return this._profile.SupportedApiVersions.ToList();
            }
        }

        public bool ShowVersions
        {
            get
            {
                // Versions are offered only when the profile does not use a volume license.
                return !_profile.UseVolumeLicense;
            }
        }

        public string SelectedApiVersion
        {
            get
            {
                return _profile.ApiVersion;
            }
            set
            {
                _profile.ApiVersion = value;
                OnPropertyChanged();
                OnModified();
            }
        }

        public List<Profile> FallbackProfiles { get; private set; }

        public string SelectedFallbackProfile
        {
            get
            {
                return _selectedFallbackProfile;
            }
            set
            {
                _selectedFallbackProfile = value;
                OnPropertyChanged();
                OnModified();
            }
        }
        #endregion

        #region Private methods
        protected virtual void OnModified()
        {
            if (Modified != null)
            {
                Modified(this, EventArgs.Empty);
            }
        }

        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private Galtarix.Memphis.AzureAI.IMpsRecogProfile GetSelectedFallbackProfile()
        {
            // Linear search by GUID. It returns null when nothing matches, such as an empty
            // selection, and Save then assigns that null as the fallback.
            for (int i = 0; i < _profiles.Count; i++)
            {
                var profile = _profiles[i];
                if (profile.GUID == SelectedFallbackProfile)
                {
                    // The explicit cast throws if the matching entry does not implement the Azure
                    // AI profile interface.
                    return (Galtarix.Memphis.AzureAI.IMpsRecogProfile)profile;
                }
            }
            return null;
        }

        #endregion
        #region IRecogProfileViewModel Members

        public void Init(IMpsZoneRecogProfile profile, IMpsRecogProfiles profiles)
        {
            this._profile = (IMpsZoneRecogProfileAzureAI) profile;
            this._profiles = profiles;
            this.FallbackProfiles = ZoneRecogProfileSettingsViewModel.CreateFallbackProfileList(this._profiles, this._profile.GUID);
            // Going through the property setter raises PropertyChanged and Modified during Init
            // itself.
            this.SelectedFallbackProfile = this._profile.FallbackProfileGuid;
        }

        public int GetContextId()
        {
            return AZUREAI_ZONE_CONTEXT_ID;
        }

        public void Save()
        {
            // Only the fallback is written here, because the API version setter already wrote to
            // the profile.
            this._profile.FallbackProfile = GetSelectedFallbackProfile();
        }

        #endregion

    }
}
