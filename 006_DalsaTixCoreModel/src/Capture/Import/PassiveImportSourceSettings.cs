using DalsaTix.Core.Model.Resources;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Capture.Import
{
	#region abstract passive ImportSourceSettings

	/// <summary>
	///  Defines the base settings for a passive, or directly executed, import source.
	/// </summary>
	[DataContract]
	[XmlInclude(typeof(FileSourceSettings))]
	[KnownType(typeof(FileSourceSettings))]
	[XmlInclude(typeof(FaxServerImportSourceSettings))]
	[KnownType(typeof(FaxServerImportSourceSettings))]
	[XmlInclude(typeof(EmailImportSourceSettings))]
	[KnownType(typeof(EmailImportSourceSettings))]
    [XmlInclude(typeof(CloudFileImportSourceSettings))]
    [KnownType(typeof(CloudFileImportSourceSettings))]
	public class PassiveImportSourceSettings : ImportSourceSettings
	{
        /// <summary>
        /// The XmlInclude and KnownType pairs above must list every subclass, or the XML and data
        /// contract serializers reject it when it is sent typed as this base class.
        /// </summary>
        public PassiveImportSourceSettings()
        {
            // Starts as an empty string rather than null so a newly built source has a non-null id
            // before one is assigned; deserialized instances skip this constructor and can still
            // carry null.
            this.PassiveInputId = string.Empty;
        }
        /// <summary>
        /// Gets or sets an indicating specifying the amount time (seconds) to staggerer polling input source.
        /// 0 or less seconds interpreted as no staggering (default)
        /// </summary>
        [DataMember]
		public int PollCycleInSeconds { get; set; }

		/// <summary>
		///  Gets or sets the connection user name to use to access the file source repository.  This value
		/// will not be filled at run time, but is editable through the system administration interface.
		/// </summary>
		[DataMember]
		public string UserName { get; set; }

		/// <summary>
		///  Gets or sets the connection password to use to access the file source repository.  This value
		/// will not be filled at run time, but is editable through the system administration interface.
		/// </summary>
		[DataMember]
		public string Password { get; set; }

        /// <summary>
        /// Gets or sets the username secret. Used for secure access to file input
        /// </summary>
        [DataMember]
        public string UserNameSecret { get; set; }

        /// <summary>
        /// Gets or sets the password secret. Used for secure access to file input
        /// </summary>
        [DataMember]
        public string PasswordSecret { get; set; }

        /// <summary>
        /// Defines the options available for dealing with the UserName and password credentials for the given import source
        /// </summary>
        [DataMember]
        public DalsaTix.Core.Model.Enumerations.CredentialStorageType CredentialStorageType { get; set; }

        /// <summary>
        /// Indicates the password has been changed. This value will not be returned from the server, but is used to indicate to the
        /// server that the password (if entered) should be changed.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool PasswordChanged { get; set; }

        /// <summary>
        /// Defines the input's unique Id representing the configuration
        /// </summary>
        [DataMember]
        public string PassiveInputId { get; set; }

    }
	#endregion abstract passive ImportSourceSettings
}
