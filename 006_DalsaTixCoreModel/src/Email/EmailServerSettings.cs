/*
 * Holds SMTP connection settings. Only the credentials object gets a default, created in both the
 * constructor and the deserialization callback, so it is non-null unless explicitly replaced.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Email
{
    [DataContract]
    public class EmailServerSettings
    {
        public EmailServerSettings()
        {
            Initialize();
        }

        [DataMember]
        public string SmtpServerName { get; set; }

        [DataMember]
        public EmailServerCredentials SmtpCredentials { get; set; }

        /// <summary>
        /// No default is set, so the port reads 0 until assigned, the server name reads null, and
        /// UseSsl and InternationalCharacterSupport read false.
        /// </summary>
        [DataMember]
        public int SmtpPortNumber { get; set; }

        [DataMember]
        public bool UseSsl { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eai", Justification = "OK")]
        [DataMember]
        public bool InternationalCharacterSupport { get; set; }

        private void Initialize()
        {
            SmtpCredentials = new EmailServerCredentials();
        }
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
