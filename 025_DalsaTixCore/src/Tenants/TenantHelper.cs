/*
 * Sends one email through one of two SMTP clients, chosen by the configured authentication mode:
 * System.Net.Mail with a user name and password, or MailKit with an OAuth2 access token. Both
 * paths read the sender, the BCC list, the user name and the server setting from
 * ApplicationSettings, and use EmailProcessor to split that setting into host and port. The OAuth
 * path first requests a token, then rebuilds the caller's AlternateView as a MimeKit HTML body
 * with its linked resources as attachments before it connects.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Email;
using DalsaTix.Core.Integration.OAuth;
using DalsaTix.Core.Model.OAuthServer;
using MailKit.Security;
using MimeKit;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Net.Mail;

namespace DalsaTix.Core.Tenants
{
    public static class TenantHelper
    {
        /// <summary>
        /// The internal name of a tenant's production environment.
        /// </summary>
        public const string LiveEnvironment = "live";

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "needed")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "cloudapp")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "needed")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "needed")]
        public static void SendEmail(string toEmailAddress, string subject, AlternateView view)
        {
            // Only the view is checked, because both send paths read from it; a null or malformed
            // recipient address fails later, inside the mail library.
            ArgumentValidator.ValidateForNotNull(nameof(view), view);
            // Every mode other than OAuth, including any value added to the enumeration later,
            // falls through to user name and password sending.
            if (ApplicationSettings.SendMailAuthenticationMode == EmailAuthenticationMode.OAuth)
            {
                SendEmailUsingOAuth(toEmailAddress, subject, view);
            }
            else
            {
                SendEmailUsingBasicAuthentication(toEmailAddress, subject, view);
            }
        }

        private static void SendEmailUsingBasicAuthentication(string toEmailAddress, string subject, AlternateView view)
        {
            // These start empty and zero and are filled through the ref arguments from the single
            // server setting.
            string server = string.Empty;
            int port = 0;
            var emailProcessor = new EmailProcessor();
            emailProcessor.SetSMTPServerAndPort(ApplicationSettings.SendMailServer, ref server, ref port);

            using (var msg = new MailMessage())
            {
                msg.To.Add(toEmailAddress);
                msg.From = new MailAddress(ApplicationSettings.SendMailFromAddress);
                if (!string.IsNullOrEmpty(ApplicationSettings.SendMailBccList))
                {
                    // MailAddressCollection.Add accepts a comma-separated string, so the setting
                    // may list several BCC addresses.
                    msg.Bcc.Add(ApplicationSettings.SendMailBccList);
                }
                msg.Subject = subject;
                msg.AlternateViews.Add(view);
                using (var smtp = new SmtpClient(server))
                {
                    smtp.Credentials = new NetworkCredential(ApplicationSettings.SendMailUserName, ApplicationSettings.SendMailPassword);
                    // When no positive port was parsed, SmtpClient keeps its own default port.
                    if (port > 0)
                    {
                        smtp.Port = port;
                    }
                    smtp.EnableSsl = ApplicationSettings.SendMailEnableSsl;

                    if (ApplicationSettings.SendMailInternationalCharactersSupport)
                    {
                        // International delivery allows non-ASCII characters in addresses, and the
                        // send fails if the server does not support them.
                        smtp.DeliveryFormat = SmtpDeliveryFormat.International;
                    }

                    smtp.Send(msg);
                }
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "MimeKit.MimePart is owned by MimeMessage and disposed with the message. Disposing here causes runtime errors.")]
        private static void SendEmailUsingOAuth(string toEmailAddress, string subject, AlternateView view)
        {
            // The token is fetched before anything is built or connected, so a failed token
            // request throws without opening an SMTP connection.
            var accessToken = GetAccessToken();
            using (var message = new MimeMessage())
            {
                var builder = new BodyBuilder();
                message.From.Add(new MailboxAddress(string.Empty, ApplicationSettings.SendMailFromAddress));
                message.To.Add(new MailboxAddress(string.Empty, toEmailAddress));
                if (!string.IsNullOrEmpty(ApplicationSettings.SendMailBccList))
                {
                    message.Bcc.AddRange(InternetAddressList.Parse(ApplicationSettings.SendMailBccList));
                }
                message.Subject = subject;
                // The view's content is taken as HTML whatever its media type, and it is read from
                // the stream's current position. Disposing the reader also closes the view's
                // stream, so the view cannot be read again.
                using(var reader = new StreamReader(view.ContentStream))
                {
                   builder.HtmlBody = reader.ReadToEnd();
                }
                foreach (var linkedResource in view.LinkedResources)
                {
                    // Each linked resource is sent as an ordinary attachment named by its
                    // ContentId, not as an inline related part.
                    var image = new MimePart()
                    {
                        Content = new MimeContent(linkedResource.ContentStream, ContentEncoding.Default),
                        ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
                        FileName = linkedResource.ContentId
                    };
                    builder.Attachments.Add(image);
                }
                message.Body = builder.ToMessageBody();

                using (var client = new MailKit.Net.Smtp.SmtpClient())
                {
                    string server = string.Empty;
                    int port = 0;
                    var emailProcessor = new EmailProcessor();
                    emailProcessor.SetSMTPServerAndPort(ApplicationSettings.SendMailServer, ref server, ref port);

                    // Auto lets MailKit choose between implicit SSL and STARTTLS by port, and a
                    // port of zero makes MailKit use its default port.
                    client.Connect(server, port, SecureSocketOptions.Auto);

                    // The configured user name is sent with the token as the XOAUTH2 identity.
                    var oauth2 = new SaslMechanismOAuth2(ApplicationSettings.SendMailUserName, accessToken);
                    client.Authenticate(oauth2);
                    client.Send(message);
                    // Passing true sends QUIT so that the server closes the session cleanly.
                    client.Disconnect(true);
                }
            }
        }

        /// <summary>
        /// Builds a one-off server description from the SendMail OAuth settings and asks
        /// OAuthServerCommunicator for a token, including the configured scope in the request.
        /// </summary>
        private static string GetAccessToken()
        {
            string oAuthServerExcep = string.Empty;
            var serverInfo = new Model.OAuthServer.OAuthServer();
            serverInfo.Identity.AccessTokenUrl = ApplicationSettings.SendMailOAuthAccessTokenUrl;
            serverInfo.Settings.ClientId = ApplicationSettings.SendMailOAuthClientId;
            serverInfo.Settings.ClientSecret = ApplicationSettings.SendMailOAuthClientSecret;
            serverInfo.Settings.GrantType = Model.Enumerations.OAuthGrantType.Basic;
            serverInfo.Settings.IncludeScopeInTokenRequest = true;
            serverInfo.Settings.AccessScope = ApplicationSettings.SendMailOAuthScope;
            serverInfo.Settings.AuthenticationMethodType = Model.Enumerations.OAuthAuthenticationMethodType.Default;
            OAuthServerCommunicator serverCommunicator = new OAuthServerCommunicator();
            // Any error text from the token request comes back through oAuthServerExcep, and it
            // becomes the message of the exception below.
            var accessTokenInfo = serverCommunicator.GenerateAccessToken(serverInfo, false, out oAuthServerExcep);
            // A null or empty token is treated as failure and is raised as a user exception with
            // the UnknownError code.
            if (string.IsNullOrEmpty(accessTokenInfo.AccessToken))
            {
                throw ExceptionHandler.CreateUserExceptionWithErrorMessage(ErrorCode.UnknownError, null, oAuthServerExcep);
            }
            return accessTokenInfo.AccessToken;
        }
    }
}
