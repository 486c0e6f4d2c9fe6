/*
 * Builds and sends an outgoing email from an EmailInfo description, and separately reads the email
 * settings of a process node's notification. SendEmail sorts the From, To, CC and Bcc fields into
 * literal addresses and resource ids. It looks up the addresses of all collected ids in one
 * resource service call, then gathers attachments from file paths, byte arrays or capture
 * documents and folders, and works out priority and body format. It then picks the SMTP host and
 * port and hands off either to OAuthEmailProcessor, when the configured credentials carry an OAuth
 * server identity, or to sendMailUsingCredentials. That method builds a MailMessage, sends it
 * through SmtpClient, and first inlines local images into HTML bodies through
 * AttachImagesAndSendMail. GetFormattedEmailSettings fills a notification's subject, content and
 * url from process variables.
 */
#define CODE_ANALYSIS
#pragma warning disable 1591

namespace DalsaTix.Core.Email
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Net.Mail;
    using System.Net.Security;
    using System.Text.RegularExpressions;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Security;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.CaseProcesses;
    using DalsaTix.Core.Model.Email;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.References.WebServices;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Rules;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Nodes;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Variables;
    using MimeKit;
    using AttachmentCollection = System.Net.Mail.AttachmentCollection;
 
    /// <summary>
    /// Declares no fields, so all state lives in the locals of each call and nothing carries over
    /// between calls.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required")]
    public class EmailProcessor
    {
        /// <summary>
        /// Throws ArgumentException when the sender is absent, is empty, is neither an all-hex id
        /// nor a valid address, or is an id whose looked-up resource has no email address.
        /// smtpServerName may be "host" or "host:port". When the email server settings name a
        /// server, that server and its port replace whatever the argument gave.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose Objects Before Losing Scope", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need to have a lot of conditions for all different activity types")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "email is failing but no error is logged to get the information adding this")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Adhoc", Justification = "This spelling is OK")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmantainableCode", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "All related methods should be here.")]
        public void SendEmail(EmailInfo emailInfo, string smtpServerName)
        {
            ArgumentValidator.ValidateForNotNull("emailInfo", emailInfo);
            // Attachments are collected in the collection of a separate new MailMessage and later
            // copied into the message that is actually sent.
            AttachmentCollection attachmentCollection = new MailMessage().Attachments;
            string senderEmail = string.Empty;
            MailAddressCollection toAddresses = new MailAddressCollection();
            MailAddressCollection bccAddresses = new MailAddressCollection();
            MailAddressCollection ccAddresses = new MailAddressCollection();
            MailPriority mailPriority = MailPriority.Normal;
            string emailSubject = string.Empty;
            string messageBody = string.Empty;
            MessagePriority messagePriority = MessagePriority.Normal;
            // Set only when the sender is a resource id; the lookup loop below matches it against
            // returned resources to fill senderEmail.
            string createdUserId = string.Empty;
            // These three lists hold the resource ids named in the To, CC and Bcc fields. The
            // shared resources collection holds each distinct id once, so a single service call
            // can resolve all of them.
            StringCollection toColleagues = new StringCollection();
            StringCollection ccUsers = new StringCollection();
            StringCollection bccColleagues = new StringCollection();
            ResourceIdentityCollection resources = new ResourceIdentityCollection();

            //// Get the From Address list
            ////List Created User if exists
            if (emailInfo.FromField != null && emailInfo.FromField[0] != null)
            {
                // With RecipientType 0 the sender text is classified by its form. With any other
                // type it is taken as a resource id with no format check.
                if (emailInfo.FromField[0].RecipientType == 0)
                {
                    if (string.IsNullOrEmpty(Convert.ToString(emailInfo.FromField[0].EmailTarget, CultureInfo.InvariantCulture)))
                    {
                        throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.EmailSenderNotConfigured));
                    }
                    // A value made only of hex digits, such as "3fa9", is treated as a resource
                    // id; anything containing other characters, such as "@" or ".", must pass the
                    // address-format check instead. The empty case cannot reach here because it
                    // was rejected just above.
                    if (Regex.IsMatch(Convert.ToString(emailInfo.FromField[0].EmailTarget, CultureInfo.InvariantCulture), "^[A-Fa-f0-9]*$", RegexOptions.IgnoreCase))
                    {
                        var res = new ResourceIdentity
                        {
                            Id = Convert.ToString(emailInfo.FromField[0].EmailTarget, CultureInfo.InvariantCulture)
                        };

                        if (!resources.Exists(r => r.Id == res.Id))
                        {
                            resources.Add(res);
                        }

                        // Remembered so that the address returned for this id by the resource
                        // lookup becomes the From address.
                        createdUserId = Convert.ToString(emailInfo.FromField[0].EmailTarget, CultureInfo.InvariantCulture);
                    }
                    else if (ValidationHelper.ValidateEmailAddressFormat(Convert.ToString(emailInfo.FromField[0].EmailTarget, CultureInfo.InvariantCulture)))
                    {
                        senderEmail = Convert.ToString(emailInfo.FromField[0].EmailTarget, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // The sender is neither an id nor a well-formed address, so no From
                        // address can be produced.
                        throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.EmailSenderIdNotDefined));
                    }
                }
                else
                {
                    var res = new ResourceIdentity
                    {
                        Id = Convert.ToString(emailInfo.FromField[0].EmailTarget, CultureInfo.InvariantCulture)
                    };

                    resources.Add(res);
                    createdUserId = Convert.ToString(emailInfo.FromField[0].EmailTarget, CultureInfo.InvariantCulture);
                }
            }
            else
            {
                // Reached when FromField is null or its first entry is null.
                throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.EmailSenderNotConfigured));
            }

            // Literal addresses go straight into toAddresses, while resource ids go into
            // toColleagues and the shared resources set for the lookup below.
            this.GetRecipientValues(emailInfo.ToField, toAddresses, ref toColleagues, ref resources);

            //// Do a search and replace on Subject--
            emailSubject = DotNetRuleFormatter.ReplaceIdWithValueInDotNetRuleText(emailInfo.Subject, false);

            //// Do a search and replace on Email body--
            messageBody = DotNetRuleFormatter.ReplaceIdWithValueInDotNetRuleText(emailInfo.Body, true);

            // CC and Bcc add to the same resources set as To, so one lookup covers ids from every
            // field.
            this.GetRecipientValues(emailInfo.CCField, ccAddresses, ref ccUsers, ref resources);
            this.GetRecipientValues(emailInfo.BccField, bccAddresses, ref bccColleagues, ref resources);

            // The resource service is contacted only when at least one id was collected; otherwise
            // senderEmail and the address lists stay as filled above.
            if (resources.Count > 0)
            {
                using (var resourceServiceChannelFactory = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    // An id that the service does not return, or returns without an address, adds
                    // no recipient. Only the sender id raises an error when its address is empty.
                    ResourceIdentityCollection resEmailAdds = resourceServiceChannelFactory.CreateChannel().GetResourcesEmailAddresses(GlobalSettings.SystemSessionId, resources);

                    if (resEmailAdds != null)
                    {
                        foreach (var res in resEmailAdds)
                        {
                            if (!string.IsNullOrEmpty(createdUserId) && createdUserId == res.Id)
                            {
                                if (string.IsNullOrEmpty(res.EmailAddress))
                                {
                                    throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.EmailSenderNotConfigured));
                                }

                                senderEmail = res.EmailAddress;
                            }

                            // A resource named in more than one field is added to every field that
                            // lists it.
                            if (toColleagues.Contains(res.Id))
                            {
                                if (!string.IsNullOrEmpty(res.EmailAddress))
                                {
                                    toAddresses.Add(res.EmailAddress);
                                }
                            }

                            if (ccUsers.Contains(res.Id) && !string.IsNullOrEmpty(res.EmailAddress))
                            {
                                ccAddresses.Add(res.EmailAddress);
                            }

                            if (bccColleagues.Contains(res.Id) && !string.IsNullOrEmpty(res.EmailAddress))
                            {
                                bccAddresses.Add(res.EmailAddress);
                            }
                        }
                    }
                }
            }

            if (emailInfo.Attachments != null)
            {
                foreach (EmailAttachment attachment in emailInfo.Attachments)
                {
                    string file_path = string.Empty;
                    if (attachment.Attachment != null)
                    {
                        // Attachments other than Document and Folder hold either file paths or raw
                        // bytes. GetAttachment turns each path into the file to read and returns
                        // null for blank entries, which are skipped.
                        if (attachment.AttachmentType != AttachmentType.Document && attachment.AttachmentType != AttachmentType.Folder)
                        {
                            // Each array element is one path; for example, a three-element array
                            // whose middle entry is blank yields two attachments.
                            if (attachment.Attachment is object[])
                            {
                                for (int i = 0; i < ((object[])attachment.Attachment).Length; i++)
                                {
                                    file_path = GetAttachment(Convert.ToString(((object[])attachment.Attachment)[i], CultureInfo.InvariantCulture));
                                    if (!string.IsNullOrWhiteSpace(file_path))
                                    {
                                        Attachment attach = new Attachment(file_path);
                                        attachmentCollection.Add(attach);
                                    }
                                }
                            }
                            else if (attachment.Attachment is object[,])
                            {
                                // Every cell of a two-dimensional table is visited row by row, so
                                // a 2 by 3 table can yield up to six file attachments.
                                for (int i = 0; i < ((object[,])attachment.Attachment).GetLength(0); i++)
                                {
                                    for (int j = 0; j < ((object[,])attachment.Attachment).GetLength(1); j++)
                                    {
                                        file_path = GetAttachment(Convert.ToString(((object[,])attachment.Attachment)[i, j], CultureInfo.InvariantCulture));
                                        if (!string.IsNullOrWhiteSpace(file_path))
                                        {
                                            Attachment attach = new Attachment(file_path);
                                            attachmentCollection.Add(attach);
                                        }
                                    }
                                }
                            }
                            else if (attachment.Attachment is byte[])
                            {
                                // The bytes are wrapped in a stream, and the attachment name
                                // starts as the extension derived from the MIME type. The display
                                // name is then inserted in front, so an extension of ".pdf" and a
                                // Name of "report" give "report.pdf".
                                Attachment attach = new Attachment(new MemoryStream((byte[])attachment.Attachment), MimeAssistant.GetFileExtension(attachment.MimeType));
                                attach.Name = attach.Name.Insert(0, attachment.Name);
                                attachmentCollection.Add(attach);
                            }
                            else
                            {
                                // Any other value is converted to a string and treated as a single
                                // path.
                                file_path = GetAttachment(Convert.ToString(attachment.Attachment, CultureInfo.InvariantCulture));
                                if (!string.IsNullOrWhiteSpace(file_path))
                                {
                                    Attachment attach = new Attachment(file_path);
                                    attachmentCollection.Add(attach);
                                }
                            }
                        }
                        else
                        {
                            // For Document, the attachment value is a document id, and its file
                            // data is fetched from the capture document service. A null result
                            // throws EmailAttachmentNotFound instead of sending without it.
                            if (attachment.AttachmentType == AttachmentType.Document)
                            {
                                using (CoreServiceChannelFactory<ICaptureDocumentService> captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                                {
                                    DocumentSourceFile document = captureDocumentServiceChannelFactory.CreateChannel().GetDocumentFileData2(GlobalSettings.SystemSessionId, attachment.Attachment.ToString(), true, null);

                                    if (document != null)
                                    {
                                        Attachment attach = new Attachment(document.SourceFile, MimeAssistant.GetFileExtension(document.MimeType));
                                        attach.Name = attach.Name.Insert(0, document.DisplayName);
                                        attachmentCollection.Add(attach);
                                    }
                                    else
                                    {
                                        throw ExceptionHandler.CreateUserException(ErrorCode.EmailAttachmentNotFound, null);
                                    }
                                }
                            }

                            // For Folder, the value is a folder id, and every document in the
                            // folder is fetched with the same channel. Documents whose file data
                            // comes back null are skipped, but a missing or empty folder throws
                            // EmailFolderItemsNotFound.
                            if (attachment.AttachmentType == AttachmentType.Folder)
                            {
                                using (CoreServiceChannelFactory<ICaptureDocumentService> captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                                {
                                    ICaptureDocumentService captureDocumentService = captureDocumentServiceChannelFactory.CreateChannel();
                                    CaptureObject capture = new CaptureObject { FolderId = attachment.Attachment.ToString() };
                                    Folder folder = captureDocumentService.GetFolder(GlobalSettings.SystemSessionId, null, capture);

                                    if (folder != null && folder.Documents != null && folder.Documents.Count > 0)
                                    {
                                        foreach (Document document in folder.Documents)
                                        {
                                            DocumentSourceFile docSource = captureDocumentService.GetDocumentFileData2(GlobalSettings.SystemSessionId, document.Id, true, null);
                                            if (docSource != null)
                                            {
                                                Attachment attach = new Attachment(docSource.SourceFile, MimeAssistant.GetFileExtension(docSource.MimeType));
                                                attach.Name = attach.Name.Insert(0, docSource.DisplayName);
                                                attachmentCollection.Add(attach);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        throw ExceptionHandler.CreateUserException(ErrorCode.EmailFolderItemsNotFound, null);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // A dynamic importance is parsed case-insensitively by MailPriority name, so "high"
            // gives High, and an unknown name makes Enum.Parse throw. A fixed importance is cast
            // by number, which relies on EmailPriority and MailPriority sharing numeric values.
            if (emailInfo.Importance == EmailPriority.Dynamic)
            {
                mailPriority = (MailPriority)Enum.Parse(typeof(MailPriority), emailInfo.DynamicImportance, true);
                // The MessagePriority form is what the OAuth path uses; the credentials path takes
                // the MailPriority instead.
                messagePriority = this.GetMessagePriorityFromMailPriority(mailPriority);
            }
            else
            {
                mailPriority = (MailPriority)emailInfo.Importance;
                messagePriority = this.GetMessagePriorityFromMailPriority(mailPriority);
            }

            // HTML is the default; only a fixed or dynamic Text format switches it off, and an
            // unknown dynamic format name makes Enum.Parse throw.
            bool isBodyHtml = true;
            if (emailInfo.Format == EmailFormat.Dynamic)
            {
                EmailFormat emailFormat = (EmailFormat)Enum.Parse(typeof(EmailFormat), emailInfo.DynamicFormat, true);

                if (emailFormat == EmailFormat.Text)
                {
                    isBodyHtml = false;
                }
            }
            else if (emailInfo.Format == EmailFormat.Text)
            {
                isBodyHtml = false;
            }

            EmailServerSettings emailServerSettings = GlobalSettings.GetEmailServerSettings();

            string serverName = smtpServerName;
            string host = null;
            int port = 0;
            // A caller-supplied "host:port" is split here, and its port is checked to lie between
            // 1 and 65535.
            if (serverName != null && serverName.Length > 0)
            {
                this.SetSMTPServerAndPort(serverName, ref host, ref port);
                smtpServerName = host;
            }
            bool isOAuth = false;
            // When the settings name a server, their host and port win over the argument, and the
            // configured port is checked against the same 1 to 65535 range.
            if (emailServerSettings != null && emailServerSettings.SmtpServerName != null && emailServerSettings.SmtpServerName.Length != 0)
            {
                host = emailServerSettings.SmtpServerName;
                port = emailServerSettings.SmtpPortNumber;
                this.ValidatePort(Convert.ToString(port, CultureInfo.InvariantCulture));

                // OAuth is chosen only when the configured server exists and its credentials carry
                // an OAuth server identity with a non-empty id.
                if (emailServerSettings.SmtpCredentials.OAuthServerIdentity != null && !string.IsNullOrEmpty(emailServerSettings.SmtpCredentials.OAuthServerIdentity.Id))
                {
                    isOAuth = true;
                }
            }

            // Both senders receive the same resolved addresses, attachments, host, port and custom
            // headers.
            if (isOAuth)
            {
                var oemail = new OAuthEmailProcessor();
                oemail.SendMailUsingToken(emailServerSettings, senderEmail, emailSubject, messageBody, toAddresses, ccAddresses, bccAddresses, attachmentCollection, messagePriority, isBodyHtml, host, port, emailInfo.CustomHeaders);
            }
            else
            {
                this.sendMailUsingCredentials(emailServerSettings, emailSubject, messageBody, senderEmail, toAddresses, ccAddresses, bccAddresses, attachmentCollection, mailPriority, isBodyHtml, host, port, emailInfo.CustomHeaders);
            }
        }

        /// <summary>
        /// This method return the message priority from E-mail priority
        /// </summary>
        /// <param name="mailPriority">Mail Priority and this attribute contain the email priority</param>        
        private MessagePriority GetMessagePriorityFromMailPriority(MailPriority mailPriority)
        {
            MessagePriority messagePriority;

            // High maps to Urgent and Low maps to NonUrgent; Normal and any other value map to
            // Normal.
            switch (mailPriority)
            {
                case MailPriority.High:
                    messagePriority = MessagePriority.Urgent;
                    break;
                case MailPriority.Low:
                    messagePriority = MessagePriority.NonUrgent;
                    break;
                case MailPriority.Normal:
                default:
                    messagePriority = MessagePriority.Normal;
                    break;
            }

            return messagePriority;
        }

        /// <summary>
        /// Disposing the MailMessage at the end of the using block also disposes the attachments
        /// copied into it, including the streams built in SendEmail. An exception from sending is
        /// logged, passed to ExceptionHandler, and rethrown.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need to have a lot of conditions for all different activity types")]
        private void sendMailUsingCredentials(
        EmailServerSettings emailServerSettings,
        string subject,
        string messageBody,
        string fromAddress,
        MailAddressCollection toAddresses,
        MailAddressCollection ccAddresses,
        MailAddressCollection bccAddresses,
        AttachmentCollection attachments,
        MailPriority mailPriority,
        bool isBodyHtml,
        string serverName,
        int port, HttpHeaderCollection customHeaders)
        {
            using (var mailMessage = new MailMessage())
            {
                // MailAddress throws when fromAddress is empty or malformed, so the send stops
                // before any SMTP work is done.
                mailMessage.From = new MailAddress(fromAddress);

                foreach (MailAddress toAddress in toAddresses)
                {
                    mailMessage.To.Add(toAddress);
                }

                foreach (MailAddress bccAddress in bccAddresses)
                {
                    mailMessage.Bcc.Add(bccAddress);
                }

                foreach (MailAddress ccAddress in ccAddresses)
                {
                    mailMessage.CC.Add(ccAddress);
                }

                mailMessage.Subject = subject;
                mailMessage.Body = messageBody;
                mailMessage.Priority = mailPriority;
                mailMessage.IsBodyHtml = isBodyHtml;
                // The body is always encoded as UTF-8, whatever its format.
                mailMessage.BodyEncoding = System.Text.Encoding.UTF8;
                foreach (Attachment mailAttachment in attachments)
                {
                    mailMessage.Attachments.Add(mailAttachment);
                }

                // Custom headers are copied by name and value exactly as given.
                if (customHeaders != null)
                {
                    foreach (var h in customHeaders)
                    {
                        mailMessage.Headers.Add(h.Name, h.Value);
                    }
                }

                // Host and port from the default SmtpClient configuration are replaced only when a
                // non-blank host or a positive port was passed in.
                using (var smtp = new SmtpClient())
                {
                    if (!string.IsNullOrWhiteSpace(serverName))
                    {
                        smtp.Host = serverName;
                    }

                    if (port > 0)
                    {
                        smtp.Port = port;
                    }

                    // SSL, international delivery and credentials are applied only when the
                    // settings name a server; otherwise the client keeps its default
                    // configuration.
                    if (emailServerSettings != null && emailServerSettings.SmtpServerName != null && emailServerSettings.SmtpServerName.Length != 0)
                    {
                        if (emailServerSettings.InternationalCharacterSupport)
                        {
                            smtp.DeliveryFormat = SmtpDeliveryFormat.International;
                        }

                        // With Windows authentication, no credentials are set here. Otherwise, the
                        // stored password is decrypted with a salt derived from the server id and
                        // the global security key before being used.
                        if (!emailServerSettings.SmtpCredentials.UseWindowsAuthentication)
                        {
                            string userName = emailServerSettings.SmtpCredentials.UserName;
                            string encryptedPassword = emailServerSettings.SmtpCredentials.Password;
                            string saltValue = PasswordEncryption.GetAesSaltValue(GlobalSettings.ServerId);
                            string decryptedPasswordString = PasswordEncryption.DecryptPassword(encryptedPassword, saltValue, GlobalSettings.SecurityKey);
                            // The logs record host, port, user name and SSL state, but never the
                            // decrypted password.
                            Logger.Log(LogMessage.ApplicationTrace, LogCategory.ApplicationTrace, "smtp.Host: " + serverName + " smtp.port: " + Convert.ToString(port, CultureInfo.InvariantCulture));
                            Logger.Log(LogMessage.ApplicationTrace, LogCategory.ApplicationTrace, "smtp.userName: " + userName);
                            smtp.Credentials = new System.Net.NetworkCredential(userName, decryptedPasswordString);
                            if (emailServerSettings.UseSsl)
                            {
                                Logger.Log(LogMessage.ApplicationTrace, LogCategory.ApplicationTrace, " emailServerSettings.UseSsl is TRUE");
                            }
                            else
                            {
                                Logger.Log(LogMessage.ApplicationTrace, LogCategory.ApplicationTrace, " emailServerSettings.UseSsl is FALSE");
                            }
                        }

                        // EnableSsl follows the settings whichever authentication mode is in use.
                        smtp.EnableSsl = emailServerSettings.UseSsl;
                    }

                    try
                    {
                        // HTML messages are sent inside AttachImagesAndSendMail after their local
                        // images are embedded; text messages are sent directly.
                        if (isBodyHtml)
                        {
                            this.AttachImagesAndSendMail(mailMessage, smtp);
                        }
                        else
                        {
                            if (mailMessage.From != null)
                            {
                                Logger.Log(LogMessage.ApplicationTrace, LogCategory.ApplicationTrace, "mailMessage.From.Address: " + mailMessage.From.Address);
                            }
                            else
                            {
                                Logger.Log(LogMessage.ApplicationTrace, LogCategory.ApplicationTrace, "mailMessage.From.Address: Is Null");
                            }

                            smtp.Send(mailMessage);
                        }

                        // Runs only after a successful send, and closes the pooled connections of
                        // the client's service point.
                        smtp.ServicePoint.CloseConnectionGroup(smtp.ServicePoint.ConnectionName);
                    }
                    catch (Exception ex)
                    {
                        // Only the stack trace is logged here. The bare throw keeps the original
                        // exception and stack for the caller.
                        Logger.Log(LogMessage.ApplicationTrace, LogCategory.ApplicationTrace, "EMail Exception: " + ex.StackTrace);
                        ExceptionHandler.ProcessException(ex);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Embeds locally stored images into an HTML body, then sends the message once through the
        /// given client. Each local image source is read from disk, attached under a new content
        /// id, and referenced as "cid:" plus that id; http and https sources are left as links.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Ok")]
        public void AttachImagesAndSendMail(MailMessage message, SmtpClient smtp)
        {
            ArgumentValidator.ValidateForNotNull("message", message);
            ArgumentValidator.ValidateForNotNull("message", smtp);
            // The extension alternatives are matched case-sensitively, followed by a closing
            // quote. For example, src="C:\img\logo.png" is matched whole, and stripping "src=" and
            // the quotes below leaves C:\img\logo.png.
            Regex r = new Regex("src[^>]*[^/].(?:jpeg|jpg|png|bmp|gif|tiff)(?:\"|')");
            Stream imageStream = null;
            try
            {
                foreach (Match match in r.Matches(message.Body))
                {
                    // The "N" format gives 32 hex digits without hyphens, used as the content id
                    // that the body will reference.
                    string imageContentId = Guid.NewGuid().ToString("N");

                    string imageSource = match.Value;
                    imageSource = imageSource.Replace("src=", string.Empty);
                    imageSource = imageSource.Replace(@"""", string.Empty);
                    imageSource = imageSource.Replace("'", string.Empty);

                    // Only sources that are not http or https URLs are read from the file system;
                    // File.ReadAllBytes throws if the path does not exist.
                    if (!imageSource.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !imageSource.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                    {
                        imageStream = new MemoryStream(File.ReadAllBytes(imageSource));

                        // The attachment name and media type come from the upper-cased extension.
                        // For logo.png, the extension ".png" becomes "-PNG" as the name and
                        // "image/PNG" as the media type.
                        var imageAttachment = new Attachment(imageStream, Path.GetExtension(imageSource).ToUpperInvariant().Replace(".", "-"), "image/" + Path.GetExtension(imageSource).ToUpperInvariant().Replace(".", string.Empty));
                        imageAttachment.ContentId = imageContentId;

                        message.Attachments.Add(imageAttachment);
                        // Every occurrence of the path in the body is rewritten to the cid
                        // reference, so the HTML points at the embedded attachment.
                        message.Body = message.Body.Replace(imageSource, "cid:" + imageContentId);
                        imageStream.Position = 0;
                        imageStream.Flush();
                    }
                }

                // Sent once after all images are attached, whether or not any images were found.
                smtp.Send(message);
            }
            finally
            {
                if (imageStream != null)
                {
                    imageStream.Close();
                }
            }
        }

        /// <summary>
        /// Returns null when the node has no notification, and returns it unchanged when SendEmail
        /// is off. Otherwise, each of the subject, content and url variables with a non-empty id is
        /// read in one pass, and its value replaces the matching text. The associated-file query
        /// can then be appended to the url.
        /// </summary>
        public ActivityNotification GetFormattedEmailSettings(ProcessIdentity processIdentity, NodeIdentity nodeIdentity, string variablesOwnerId, CaseIdentity caseIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
            // Node id and process version must not be negative; zero is accepted.
            ArgumentValidator.ValidateNumberForNegative("NodeId", nodeIdentity.Id);
            ArgumentValidator.ValidateNumberForNegative("Version", (long)processIdentity.Version);

            ActivityNotification notification = null;

            NodeReader reader = new NodeReader();

            notification = reader.GetActivityNotification(processIdentity, nodeIdentity);

            if (notification != null && notification.SendEmail)
            {
                bool isSubjectVarExist = false;
                bool isContentVarExist = false;
                bool isUrlVarExist = false;

                VariableCollection variables = new VariableCollection();

                // A variable with an empty id is not read, and the matching text keeps its stored
                // value.
                if (!string.IsNullOrEmpty(notification.SubjectVariable.Id))
                {
                    isSubjectVarExist = true;
                    variables.Add(new Variable { Identity = notification.SubjectVariable });
                }

                if (!string.IsNullOrEmpty(notification.ContentVariable.Id))
                {
                    isContentVarExist = true;
                    variables.Add(new Variable { Identity = notification.ContentVariable });
                }

                if (!string.IsNullOrEmpty(notification.UrlVariable.Id))
                {
                    isUrlVarExist = true;
                    variables.Add(new Variable { Identity = notification.UrlVariable });
                }

                // All chosen variables are resolved together in one reader call.
                if (variables.Count > 0)
                {
                    this.RetrieveEmailVariableValues(processIdentity, variablesOwnerId, caseIdentity, variables);
                }

                if (isSubjectVarExist)
                {
                    // A null variable value becomes an empty string through Convert.ToString.
                    Variable variable = variables.FindVariable(notification.SubjectVariable.Id);
                    notification.SubjectText = Convert.ToString(variable.Value, CultureInfo.InvariantCulture);
                }

                if (isContentVarExist)
                {
                    Variable variable = variables.FindVariable(notification.ContentVariable.Id);
                    notification.ContentText = Convert.ToString(variable.Value, CultureInfo.InvariantCulture);
                }

                if (isUrlVarExist)
                {
                    Variable variable = variables.FindVariable(notification.UrlVariable.Id);
                    notification.UrlText = Convert.ToString(variable.Value, CultureInfo.InvariantCulture);
                }

                // Appended after substitution, so the query is added to a url taken from a
                // variable as well.
                if (notification.AppendAssociatedFile)
                {
                    notification.UrlText = this.AppendAssocFileToUrl(processIdentity, nodeIdentity, notification.UrlText);
                }
            }

            return notification;
        }

        /// <summary>
        /// Splits on colons, so "smtp.local:587" sets the name and the port to 587, while
        /// "smtp.local" sets only the name and leaves the port untouched. Three or more parts throw
        /// SmtpServerSettingsInvalid, and a bad port throws from ValidatePort.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "SMTP")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "1#")]
        public void SetSMTPServerAndPort(string smtpServer, ref string smtpServerName, ref int port)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("smtpServer", smtpServer);

            string[] parts = smtpServer.Split(":".ToCharArray());

            if (parts.Length == 2)
            {
                smtpServerName = parts[0];
                port = this.ValidatePort(parts[1]);
            }
            else if (parts.Length == 1)
            {
                smtpServerName = parts[0];
            }
            else
            {
                throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.SmtpServerSettingsInvalid));
            }
        }

        /// <summary>
        /// The collections are changed in place. Literal addresses go into addressCollection, while
        /// resource ids go into listResourceIds and, once each, into listAll. Recipients whose type
        /// is neither 0 nor 1 add nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need to have a lot of conditions for all different activity types")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Adhoc", Justification = "This spelling is OK")]
        private void GetRecipientValues(RecipientCollection field, MailAddressCollection addressCollection, ref StringCollection listResourceIds, ref ResourceIdentityCollection listAll)
        {
            if (field != null)
            {
                foreach (Recipient recipient in field)
                {
                    string resourceFldValue = string.Empty;
                    resourceFldValue = Convert.ToString(recipient.EmailTarget, CultureInfo.InvariantCulture);

                    // A type 0 target may be an array, a two-dimensional table, or a single value,
                    // and each form is classified entry by entry as an id or an address.
                    if (recipient.RecipientType == 0)
                    {
                        if (recipient.EmailTarget != null)
                        {
                            if (recipient.EmailTarget is object[])
                            {
                                for (int i = 0; i < ((object[])recipient.EmailTarget).Length; i++)
                                {
                                    string resourceId = Convert.ToString(((object[])recipient.EmailTarget)[i], CultureInfo.InvariantCulture);

                                    if (!string.IsNullOrEmpty(resourceId))
                                    {
                                        // All-hex entries are treated as resource ids. Other
                                        // entries are added as addresses, parsed by
                                        // MailAddressCollection.Add, which throws on a malformed
                                        // address.
                                        if (Regex.IsMatch(resourceId, "^[A-Fa-f0-9]*$", RegexOptions.IgnoreCase))
                                        {
                                            var res = new ResourceIdentity
                                            {
                                                Id = resourceId
                                            };
                                            if (!listAll.Exists(r => r.Id == res.Id))
                                            {
                                                listAll.Add(res);
                                            }

                                            listResourceIds.Add(resourceId);
                                        }
                                        else
                                        {
                                            addressCollection.Add(resourceId);
                                        }
                                    }
                                }
                            }
                            else if (recipient.EmailTarget is object[,])
                            {
                                // Only the first row of the table is read; for a 2 by 3 table, the
                                // three cells of row 0 are used.
                                for (int j = 0; j < ((object[,])recipient.EmailTarget).GetLength(1); j++)
                                {
                                    string resourceId = Convert.ToString(((object[,])recipient.EmailTarget)[0, j], CultureInfo.InvariantCulture);

                                    if (!string.IsNullOrEmpty(resourceId))
                                    {
                                        if (Regex.IsMatch(resourceId, "^[A-Fa-f0-9]*$", RegexOptions.IgnoreCase))
                                        {
                                            var res = new ResourceIdentity
                                            {
                                                Id = resourceId
                                            };
                                            if (!listAll.Exists(r => r.Id == res.Id))
                                            {
                                                listAll.Add(res);
                                            }

                                            listResourceIds.Add(resourceId);
                                        }
                                        else
                                        {
                                            addressCollection.Add(resourceId);
                                        }
                                    }
                                }
                            }
                            else if (resourceFldValue != null && !string.IsNullOrEmpty(resourceFldValue))
                            {
                                // A single all-hex value is one resource id; anything else is read
                                // as a semicolon-separated address list.
                                if (Regex.IsMatch(resourceFldValue, "^[A-Fa-f0-9]*$", RegexOptions.IgnoreCase))
                                {
                                    var resource = new ResourceIdentity
                                    {
                                        Id = resourceFldValue
                                    };

                                    if (!listAll.Exists(r => r.Id == resource.Id))
                                    {
                                        listAll.Add(resource);
                                    }

                                    listResourceIds.Add(resourceFldValue);
                                }
                                else
                                {
                                    string[] emailAdds = this.SplitEmailAddresses(resourceFldValue, ";");

                                    foreach (string emailAdd in emailAdds)
                                    {
                                        if (!string.IsNullOrEmpty(emailAdd.Trim()))
                                        {
                                            addressCollection.Add(emailAdd.Trim());
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (Convert.ToInt16(recipient.RecipientType) == 1)
                    {
                        var res = new ResourceIdentity
                        {
                            Id = resourceFldValue
                        };
                        if (!listAll.Exists(r => r.Id == res.Id))
                        {
                            listAll.Add(res);
                        }

                        listResourceIds.Add(resourceFldValue);
                    }
                }
            }
        }

        /// <summary>
        /// The delimiter is used as a regular expression pattern; ";" has no special meaning there,
        /// so it splits literally.
        /// </summary>
        private string[] SplitEmailAddresses(string field, string delimiter)
        {
            return Regex.Split(field, delimiter);
        }

        /// <summary>
        /// Accepts only decimal digits and then checks the range. "587" returns 587, "58a" throws
        /// SmtpPortValueNonNumeric, and "70000" throws out-of-range.
        /// </summary>
        private int ValidatePort(string port)
        {
            var rgx = new Regex("^[0-9]+$");
            if (!rgx.IsMatch(port))
            {
                throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.SmtpPortValueNonNumeric), port);
            }

            return this.ValidatePortRange(port);
        }

        /// <summary>
        /// Converts the port and requires it to lie between 1 and 65535. A value too large for
        /// Int32, such as "99999999999", fails conversion and is reported as non-numeric.
        /// </summary>
        private int ValidatePortRange(string port)
        {
            int p = 0;
            try
            {
                p = Convert.ToInt32(port, CultureInfo.InvariantCulture);
                if ((p < 1) || (p > 65535))
                {
                    throw new ArgumentOutOfRangeException(ErrorStrings.GetErrorString(ErrorCode.SmtpPortValueOutOfRange, 1, 65535));
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // The out-of-range error is rethrown as it is, so the general handler below does
                // not wrap it as a non-numeric error.
                throw;
            }
            catch (Exception ex)
            {
                throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.SmtpPortValueNonNumeric), ex);
            }

            return p;
        }

        /// <summary>
        /// Fills the Value of each variable in the collection in place. Values are read for the
        /// given owner, process, case and this server, with version 0 in the variable filter.
        /// </summary>
        private void RetrieveEmailVariableValues(ProcessIdentity processIdentity, string variablesOwnerId, CaseIdentity caseIdentiy, VariableCollection variables)
        {
            if (variables.Count > 0)
            {
                VariableReader variableReader = new VariableReader();

                VariableFilter filter = new VariableFilter();
                filter.VariableIdentity = new VariableIdentity();
                filter.VariableIdentity.OwnerId = variablesOwnerId;
                filter.VariableIdentity.Version = 0;
                filter.ProcessIdentity = processIdentity;
                filter.AssociatedCase = caseIdentiy;
                filter.ServerId = GlobalSettings.ServerId;
                variableReader.GetValuesForVariables(filter, variables, false, true, true, true, true, null, null, true);
            }
        }

        /// <summary>
        /// Appends "?targetForm=" and the activity's associated file when one is set. For example,
        /// "page" with the file "Order" becomes "page?targetForm=Order", and a null url becomes
        /// just "?targetForm=Order".
        /// </summary>
        private string AppendAssocFileToUrl(ProcessIdentity pIdentity, NodeIdentity nIdentity, string urlstirng)
        {
            ProcessReader processReader = new ProcessReader();
            string hyperLink = string.Empty;
            ProcessActivity pActivity = processReader.GetActivityDetails(pIdentity, nIdentity.Id, out hyperLink);

            if (pActivity != null && !string.IsNullOrEmpty(pActivity.AssociatedFile))
            {
                urlstirng += "?targetForm=";
                urlstirng += pActivity.AssociatedFile;
            }

            return urlstirng;
        }

        /// <summary>
        /// Returns null for a blank value, so callers skip it. In a multitenant deployment, the
        /// value is resolved under the output folder's Generated Documents folder; elsewhere, the
        /// path is returned unchanged.
        /// </summary>
        private string GetAttachment(string attachment)
        {
            if (string.IsNullOrWhiteSpace(attachment))
            {
                return null;
            }
            else if (ApplicationSettings.IsMultitenantDeployment)
            {   // MT cloud lock it down to only acceptable output folder path -- OUTPUT folder
                // The root ends with a backslash, so the prefix check rejects a sibling folder
                // that shares the name prefix. A value such as "..\x.txt" resolves outside the
                // root and throws.
                var root = Path.GetFullPath(string.Concat(FileAccessor.GetOutputFolder, "Generated Documents", "\\"));
                if (!Path.GetFullPath(root + attachment).StartsWith(root, StringComparison.OrdinalIgnoreCase))
                {
                    throw new ArgumentException("The attachment path resolves to a location outside of the generated documents folder.", "attachment");
                }

                return string.Concat(FileAccessor.GetOutputFolder, "Generated Documents", "\\", attachment);
            }
            else
            {
                return attachment;
            }
        }
    }
}
#pragma warning restore 1591
