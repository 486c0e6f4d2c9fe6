namespace DalsaTix.Core.Model.Integration.Garrotix
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// The user settings for the signing e-mail.
    /// </summary>
    [SuppressMessage(
    "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Needed", MessageId = "Garrotix")]
    [DataContract]
    public class GarrotixUserSettings
    {
        /// <summary>
        /// Initializes a new instance of the GarrotixUserSettings class.
        /// </summary>
        public GarrotixUserSettings()
        {
        }

        #region Properties

        /// <summary>
        /// Gets or sets Email subject
        /// </summary>
        [DataMember]
        public string EmailSubject { get; set; }

        /// <summary>
        /// Gets or sets Email message
        /// </summary>
        [DataMember]
        public string EmailMessage { get; set; }

        #endregion Properties
    }
}
