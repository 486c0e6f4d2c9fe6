namespace DalsaTix.Core.Model.Forms
{
    using System;
    using System.Runtime.Serialization;

    #region SiteSettings
	/// <summary>
	/// Holds one SiteSettingsData per device plus the site languages. None of these is null after
	/// construction or deserialization, unless the payload sends nil.
	/// </summary>
	[DataContract]
	public class SiteSettings
	{
        ///<summary>
        /// Creates an instance of SiteSettings class.
        /// </summary>
        public SiteSettings()
        {	
            // Defaults come from Initialize because DataContractSerializer skips this constructor.
            Initialize();
		}

        #region Properties

        /// <summary>
        /// Gets or sets desktop SiteSettingsData for the SiteSettings.
        /// </summary>
        [DataMember]
        public SiteSettingsData DesktopSite
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets tablet SiteSettingsData for the SiteSettings.
        /// </summary>
        [DataMember]
        public SiteSettingsData TabletSite
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets mobile SiteSettingsData for the SiteSettings.
        /// </summary>
        [DataMember]
        public SiteSettingsData MobileSite
        {
            get;
            set;
        }
        #endregion
        /// <summary>
        /// Gets or sets SiteLanguageCollection for the SiteSettings.
        /// </summary>
        [DataMember()]
        public SiteLanguageCollection SiteLanguages
        {
            get;
            set;
        }
        /// <summary>
        /// Function to initialize site setting properites
        /// </summary>
        private void Initialize() {
          // Each device gets its own instance, so editing one device's settings never changes
          // another's.
          DesktopSite= new SiteSettingsData();
          TabletSite = new SiteSettingsData();
          MobileSite = new SiteSettingsData();
            // Replaced as a whole when the payload contains SiteLanguages.
            SiteLanguages = new SiteLanguageCollection();
        }

        /// <summary>
        /// Called on deserialization.
        /// Initializes Object.
        /// </summary>
        /// <param name="context">Streaming Context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // A device missing from the payload keeps an empty SiteSettingsData instead of null.
            Initialize();
        }
    }
    #endregion
}
