using Galtarix.Memphis.AzureAI;
using Galtarix.Memphis.Forms;
using Galtarix.Recognizer.Model;
using Galtarix.Recognizer.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Galtarix.PR.AzureAI.ViewModel
{
    /// <summary>
    /// Derived plugin page profile view model
    /// </summary>
    public class PageProfileViewModel : INotifyPropertyChanged, Galtarix.Recognizer.Interfaces.IPageRecogProfileViewModel
    {
        const int AZUREAI_PAGE_CONTEXT_ID = 7361;

        private IMpsRecogProfiles _profiles;
        private IMpsPageRecogProfileAzureAI _profile;

        /// <summary>
        /// Initialize the page profile view model
        /// There is no need to change already bound properties because the initialization occurs before the page settings view is created.
        /// </summary>
        public void Init(IMpsPageRecogProfile profile, IMpsRecogProfiles profiles, string productName)
        {
            // The cast throws InvalidCastException unless the profile is an AzureAI page profile.
            // Every getter reads _profile, so Init must run before binding.
            _profile = (IMpsPageRecogProfileAzureAI)profile;
            _profiles = profiles;
            // The list is filled before the selection is set, so the stored GUID can match an
            // entry in it.
            this.FallbackProfiles = PageRecogProfileSettingsViewModel.CreateFallbackProfileList(_profiles, _profile.GUID);
            // Assigning through the property also raises PropertyChanged and Modified during Init.
            this.SelectedFallbackProfile = _profile.FallbackProfileGuid;
        }

        /// <summary>
        /// Provide a page context Id.
        /// New context id because plug-in settings can be set at page level and at engine level.
        /// </summary>
        /// <returns>7361</returns>
        public int GetContextId()
        {
            return AZUREAI_PAGE_CONTEXT_ID;
        }

        /// <summary>
        /// Provide a fall back profile.
        /// Current page profile's fallback profile will be set.
        /// </summary>
        public void Save()
        {
            // This resolves the stored GUID to a profile object. It stores null when no profile in
            // the collection has that GUID, including the empty default.
            _profile.FallbackProfile = GetSelectedFallbackProfile();
        }

        /// <summary>
        /// Optional, for if view's datacontext needs to be updated.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notify parent that pp has been modified
        /// </summary>
        protected virtual void OnModified()
        {
            Modified?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Notifies parent that page profile settings have changed
        /// </summary>
        public event EventHandler Modified;

        /// <summary>
        /// Notify that a property value has changed
        /// </summary>
        /// <param name="propertyName">The name of the changed property</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Get supported api versions
        /// </summary>
        public List<string> ApiVersions { get { return _profile.SupportedApiVersions.ToList(); } }

        /// <summary>
        /// Shows version dropdown if not using a volume license
        /// </summary>
        public bool ShowVersions { get { return !_profile.UseVolumeLicense; } }

        /// <summary>
        /// Get/set whether to remove vertical text
        /// </summary>
        public bool RemoveVerticalText
        {
            get
            {
                return _profile.RemoveVerticalText;
            }
            set
            {
                // The profile is written before notifying, so handlers reading the property see
                // the new value. Each setter notifies even when the value is unchanged.
                _profile.RemoveVerticalText = value;
                OnPropertyChanged("RemoveVerticalText");
                OnModified();
            }
        }

        /// <summary>
        /// Get/set whether to enable raw data extraction
        /// </summary>
        public bool RawDataExtractionEnabled
        {
            get
            {
                return _profile.RawDataExtractionEnabled;
            }
            set
            {
                _profile.RawDataExtractionEnabled = value;
                OnPropertyChanged("RawDataExtractionEnabled");
                OnModified();
            }
        }

        /// <summary>
        /// Get/set the selected OCR API version
        /// </summary>
        public string SelectedApiVersion
        {
            get
            {
                return _profile.ApiVersion;
            }
            set
            {
                _profile.ApiVersion = value;
                OnPropertyChanged("SelectedApiVersion");
                OnModified();
            }
        }

        /// <summary>
        /// Get/set word separators
        /// </summary>
        public string WordSeparators
        {
            get
            {
                return _profile.WordSeparators;
            }
            set
            {
                _profile.WordSeparators = value;
                OnPropertyChanged("WordSeparators");
                OnModified();
            }
        }

        /// <summary>
        /// Get fallback profiles
        /// </summary>
        public List<Profile> FallbackProfiles { get; private set; }

        /// <summary>
        /// Get/set selected fallback profile
        /// </summary>
        public string SelectedFallbackProfile
        {
            get
            {
                return _selectedFallbackProfile;
            }
            set
            {
                _selectedFallbackProfile = value;
                OnPropertyChanged("SelectedFallbackProfile");
                OnModified();
            }
        }

        /// <summary>
        /// Returns the IMpsRecogProfile matching the selected fallback profile
        /// </summary>
        private Galtarix.Memphis.AzureAI.IMpsRecogProfile GetSelectedFallbackProfile()
        {
            // This is a linear search. With duplicate GUIDs, the first match wins.
            for (int i = 0; i < _profiles.Count; ++i)
            {
                Galtarix.Memphis.Forms.IMpsRecogProfile profile = _profiles[i];
                if (profile.GUID == this.SelectedFallbackProfile)
                    return (Galtarix.Memphis.AzureAI.IMpsRecogProfile)profile;
            }
            return null;
        }

        /// <summary>
        /// Starting empty rather than null keeps the getter non-null until Init assigns the stored
        /// GUID.
        /// </summary>
        private string _selectedFallbackProfile = string.Empty;
    }
}
