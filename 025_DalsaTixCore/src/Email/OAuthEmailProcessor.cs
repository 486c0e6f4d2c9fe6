/*
 * Builds a MIME message from System.Net.Mail address and attachment collections and sends it with
 * MailKit over SMTP, signing in with an OAuth2 access token fetched from the core OAuth server
 * service. SendMailUsingToken copies recipients, subject, priority, body, custom headers and
 * attachments into a MimeMessage and a BodyBuilder, then connects, gets the token and
 * authenticates. HTML bodies go to AttachImagesAndSendMail on the same connected client, which
 * embeds local image files as inline parts before sending. Plain-text bodies are sent directly. In
 * both paths the message body is taken from the builder only after every attachment and body
 * rewrite is on it, because ToMessageBody builds the entity from what the builder holds at that
 * moment.
 */
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Email;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.References.WebServices;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net.Mail;
using System.Text.RegularExpressions;
using AttachmentCollection = System.Net.Mail.AttachmentCollection;
using SmtpClient = MailKit.Net.Smtp.SmtpClient;

namespace DalsaTix.Core.Email
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required")]
    public class OAuthEmailProcessor 
    {        
        /// <summary>
        /// The serverName argument is overwritten with the SMTP server name from
        /// emailServerSettings before connecting, while port is used as passed. Any failure after
        /// the client is created is logged and rethrown, so callers see the original exception.
        /// </summary>
        public void SendMailUsingToken(EmailServerSettings emailServerSettings, string emailFromAddress, string subject, string messageBody, MailAddressCollection toAddresses, MailAddressCollection ccAddresses, MailAddressCollection bccAddresses, AttachmentCollection attachments, MessagePriority mailPriority, bool isBodyHtml, string serverName, int port, HttpHeaderCollection customHeaders)
        {
            //http://www.mimekit.net/docs/html/M_MailKit_Net_Smtp_SmtpClient_Authenticate_3.htm          
            ArgumentValidator.ValidateForNotNull(nameof(toAddresses), toAddresses);
            // Recipient lists and attachments must be non-null but may be empty. customHeaders is
            // not checked here and may be null.
            ArgumentValidator.ValidateForNotNull(nameof(ccAddresses), ccAddresses);
            ArgumentValidator.ValidateForNotNull(nameof(bccAddresses), bccAddresses);
            ArgumentValidator.ValidateForNotNull(nameof(attachments), attachments);
            ArgumentValidator.ValidateForNotNull(nameof(emailServerSettings), emailServerSettings);

            using (MimeMessage message = new MimeMessage())
            {
                // Display names are dropped: only the bare address is used for the sender and,
                // below, for every recipient.
                MailboxAddress from = new MailboxAddress(string.Empty, emailFromAddress);
                message.From.Add(from);

                foreach (MailAddress mailAddress in toAddresses)
                {
                    message.To.Add(new MailboxAddress(string.Empty, mailAddress.Address));
                }

                foreach (MailAddress mailAddress in bccAddresses)
                {
                    message.Bcc.Add(new MailboxAddress(string.Empty, mailAddress.Address));
                }

                foreach (MailAddress mailAddress in ccAddresses)
                {
                    message.Cc.Add(new MailboxAddress(string.Empty, mailAddress.Address));
                }

                // The builder collects the single body part and all attachments. It is turned into
                // the message body only at send time.
                BodyBuilder bodyBuilder = new BodyBuilder();
                
                //// Add Subject
                message.Subject = subject;
                message.Priority = mailPriority;
                // Only one body part is produced, either HTML or text, never both as alternatives.
                if (isBodyHtml)
                {
                    bodyBuilder.HtmlBody = messageBody;
                }
                else
                {
                    bodyBuilder.TextBody = messageBody;
                }

                //Add Custom headers
                if (customHeaders != null)
                {
                    foreach (var item in customHeaders)
                    {
                        // A header name that is already present, such as one set by the steps
                        // above or an earlier custom header, is skipped rather than replaced.
                        // Among duplicate custom names, the first one wins.
                        if (!message.Headers.Contains(item.Name))
                        {
                            message.Headers.Add(item.Name, item.Value);
                        }
                    }
                }
               
                foreach (Attachment attachment in attachments)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // Each attachment's content is buffered into a byte array because the
                        // builder takes bytes. Reading starts at the stream's current position.
                        attachment.ContentStream.CopyTo(ms);
                        ms.Position = 0;
                        bodyBuilder.Attachments.Add(attachment.Name, ms.ToArray());
                    }
                }

                using (SmtpClient smtp = new SmtpClient())
                {
                    try
                    {
                        serverName = emailServerSettings.SmtpServerName;
                        // With Auto, MailKit picks implicit SSL or STARTTLS based on the port and
                        // what the server offers.
                        smtp.Connect(serverName, port, SecureSocketOptions.Auto);

                        string oauth2Token = string.Empty;

                        // The channel factory lives only for the token request. Only the access
                        // token string is kept after it is disposed.
                        using (CoreServiceChannelFactory<IOAuthServerService> authChannelFactory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
                        {
                            IOAuthServerService oauthService = authChannelFactory.CreateChannel();

                            OAuthServerIdentity oAuthId = emailServerSettings.SmtpCredentials.OAuthServerIdentity;
                            string sessionId = GlobalSettings.SystemSessionId;
                            // The token is requested under the global system session for the OAuth
                            // identity stored in the SMTP credentials.
                            var oAuthToken = oauthService.GetAccessToken(sessionId, oAuthId, 0);

                            oauth2Token = oAuthToken.AccessToken;
                        }

                        // XOAUTH2 pairs the configured SMTP user name with the bearer token. It
                        // must run after Connect and before Send.
                        var oauth2 = new SaslMechanismOAuth2(emailServerSettings.SmtpCredentials.UserName, oauth2Token);
                        smtp.Authenticate(oauth2);

                        if (isBodyHtml)
                        {
                            //// attach images if any are added into html body
                            AttachImagesAndSendMail(message, smtp, bodyBuilder, isBodyHtml);
                        }
                        else
                        {
                            if (message.From != null)
                            {
                                Logger.Log(Common.Logging.LogMessage.Debug, Common.Logging.LogCategory.Activity, "mailMessage.From.Address: " + from.Address);
                            }
                            else
                            {
                                Logger.Log(Common.Logging.LogMessage.Debug, Common.Logging.LogCategory.Activity, "mailMessage.From.Address: Is Null");
                            }

                            message.Body = bodyBuilder.ToMessageBody();
                            smtp.Send(message);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Only the stack trace is logged here. The exception then goes to the
                        // shared handler, and the bare throw keeps its original stack.
                        Logger.Log(Common.Logging.LogMessage.Debug, Common.Logging.LogCategory.Activity, "EMail Exception: " + ex.StackTrace);
                        ExceptionHandler.ProcessException(ex);
                        throw;
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Ok")]
        private void AttachImagesAndSendMail(MimeMessage message, SmtpClient smtp, BodyBuilder bodyBuilder, bool isBodyHtml)
        {
            ArgumentValidator.ValidateForNotNull(nameof(message), message);
            ArgumentValidator.ValidateForNotNull(nameof(message), smtp);
            // The extension match is case-sensitive. Because [^>]* is greedy, one match can span
            // several attributes within the same tag.
            var getNotImageRegex = new Regex("src[^>]*[^/].(?:jpeg|jpg|png|bmp|gif|tiff)(?:\"|')");
            Stream stream = null;
            try
            {
                string messageBody = isBodyHtml ? bodyBuilder.HtmlBody : bodyBuilder.TextBody;
                // The match set is computed once on the original body text, so later reassignments
                // of messageBody do not change which matches are visited.
                foreach (Match match in getNotImageRegex.Matches(messageBody))
                {
                    string imgContentId = Guid.NewGuid().ToString("N");
                    string fileName = match.Value;
                    fileName = fileName.Replace("src=", string.Empty);
                    fileName = fileName.Replace("\"", string.Empty);
                    fileName = fileName.Replace("'", string.Empty);
                    if (!fileName.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !fileName.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                    {
                        stream = new MemoryStream(File.ReadAllBytes(fileName));
                        string ext = Path.GetExtension(fileName).ToUpperInvariant().Replace(".", "-");
                        using (MemoryStream ms = new MemoryStream())
                        {
                            stream.CopyTo(ms);
                            ms.Position = 0;
                            // The content id lets the rewritten HTML point to this part through a
                            // cid: reference.
                            bodyBuilder.Attachments.Add(Path.GetFileName(fileName), ms.ToArray()).ContentId = imgContentId;
                        }

#pragma warning disable CA1062 // Validate arguments of public methods
                        // The rewrite goes back into whichever body property the text came from,
                        // so later matches and the final send see the updated body.
                        messageBody = messageBody.Replace(fileName, "cid:" + imgContentId);
#pragma warning restore CA1062 // Validate arguments of public methods

                        if (isBodyHtml)
                        {
                            bodyBuilder.HtmlBody = messageBody;
                        }
                        else
                        {
                            bodyBuilder.TextBody = messageBody;
                        }

                        stream.Position = 0;
                        stream.Flush();
                    }
                }

                ////set message body
                message.Body = bodyBuilder.ToMessageBody();
                smtp.Send(message);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
                stream = null;
            }
        }
    }
}
