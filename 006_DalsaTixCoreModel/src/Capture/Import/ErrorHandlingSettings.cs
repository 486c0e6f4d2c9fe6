/*
 * Groups import error-handling options. These cover reject-notification content and recipients,
 * retry counts for storage and direct imports, a message-connector service timeout, and separate
 * notification settings for successful, partial and failed imports. The constructor fills defaults
 * for objects created with new. Data-contract deserialization skips constructors, so payloads
 * missing these members leave them unset.
 */
using DalsaTix.Core.Model.Email;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Import
{
    [DataContract]
    public class ErrorHandlingSettings
    {
        public ErrorHandlingSettings()
        {
            // Three separate instances are created so that editing one outcome's notification does
            // not change the others.
            EmailImportOkNotification = new EmailNotificationImportSettings();
            EmailImportPartialNotification = new EmailNotificationImportSettings();
            EmailImportFailedNotification = new EmailNotificationImportSettings();
            MessageConnectorServiceTimeout = 1200; //set the default service timeout as 20 minutes
            // Default sender value for reject notifications when none is configured.
            RejectNotificationFromField = "no-reply@ta.import";
        }

        [DataMember]
        public bool RejectNotificationIncludeCompleteEmail { get; set; }

        [DataMember]
        public bool ImportExceptionPageOnFailedPreparation { get; set; }

        [DataMember]
        public bool RejectNotificationSendEmailToOriginator { get; set; }

        [DataMember]
        public string RejectNotificationRecipientList { get; set; }

        [DataMember]
        public short XmlErrorHandlingOption { get; set; }

        [DataMember]
        public string RejectNotificationFromField { get; set; }

        [DataMember]
        public bool RemoveAttachmentFromOriginalEmail { get; set; }

        [DataMember]
        public int MessageConnectorServiceTimeout { get; set; }

        /// <summary>
        /// The two retry settings are kept separately for storage and direct import paths.
        /// </summary>
        [DataMember]
        public short RetryOnImportErrorForStorage { get; set; }

        [DataMember]
        public short RetryOnImportErrorForDirect { get; set; }

        [DataMember]
        public EmailNotificationImportSettings EmailImportOkNotification { get; set; }

        [DataMember]
        public EmailNotificationImportSettings EmailImportPartialNotification { get; set; }

        [DataMember]
        public EmailNotificationImportSettings EmailImportFailedNotification { get; set; }
    }
}
