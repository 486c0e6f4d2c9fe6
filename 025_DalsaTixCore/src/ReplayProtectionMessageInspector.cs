/*
 * Enforces single-use request tokens on incoming WCF service calls and issues a fresh token with
 * replies. AfterReceiveRequest checks only when replay protection is enabled and the path is not a
 * beacon or tenant service. It lets through listed scan-agent actions and GET image paths;
 * otherwise it requires a RequestToken SOAP or HTTP header that the server or tenant configuration
 * service deletes, or a ValidateSession call carrying a system session. Its boolean result becomes
 * the correlation state, and BeforeSendReply adds a new token only when that state is true.
 * Rejected requests are thrown through ExceptionHandler.ProcessExceptionAsFault before the
 * operation runs.
 */
using System;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Web;
using System.Xml;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using ExceptionHandler = DalsaTix.Common.ErrorHandling.ExceptionHandler;
using DalsaTix.Common.Http;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Users;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace DalsaTix.Core
{
    public class ReplayProtectionMessageInspector : IDispatchMessageInspector
    {
        /// <summary>
        /// These are action suffixes exempt from token checks; they are consulted only when
        /// HttpUtilities.IsValidUrlForRequestTokens() is true, and are matched by case-insensitive
        /// EndsWith on the SOAP action, which is why each entry includes its service segment.
        /// </summary>
        private static readonly string[] _allowedExceptionMethods = new string[]
            {
                "CaptureRuntimeRestService/StoreBinaryData", //The scan agent puts these out of line.
                "CaptureRuntimeRestService/StoreChunk", //The performance controller sends these out of band on it's own thread
                "CaptureRuntimeRestService/MergeChunks",
                "CaptureRuntimeRestService/SaveBinaryMappings",
                "CaptureRuntimeRestService/RemoveSessionOrphans",
                "jobservice/RaiseAnonymousEvent", // This is the Bleed Service REST API endpoint
                "UserService/LogonWithPassword", // The user gets token using UserService/GetToken endpoint, then uses token to authenticate, this should be silent
                "jobservice/TerminateJob", // The BleedService needs this for it's internal house keeping
                "UserService/Logoff", // User should be able to log off
                "WindowsUserService/LogonWithWindowsAuthentication" // Windows Authentication should work not needing request tokens
            };

        /// <summary>
        /// These are request-path suffixes exempt for GET requests only; unlike the action list,
        /// they include the .svc segment because they are matched against the URL path.
        /// </summary>
        private static readonly string[] _allowedImageTagMethods = new string[]
            {
                "CaptureRuntimeRestService.svc/GetImage", //We allow this methods for image tags
                "CaptureRuntimeRestService.svc/GetPageRendition",//This is also for imaging but coming from Imaging BP
                "CaptureRuntimeRestService.svc/GetDocumentPagesAsTiff",//We allow this methods for image tags. This is also for download download original multi-page TIFF from Imaging BP
                "CaptureRuntimeRestService.svc/DownloadDocumentSource",//This is also for file service request for image tags .pdf/.tiff. This is also for download as PDF from Imaging BP
                "CaptureRuntimeRestService.svc/GetPageAsJpeg",//This is also for imaging
                "CaptureRuntimeRestService.svc/GetDocumentSource",
                "CaptureRuntimeRestService.svc/GetThumbnail",
            };

        /// <summary>
        /// Returns true when the request passes or needs no check; every path that sets success to
        /// false ends in a throw unless a system session restores it, so this method never returns
        /// false.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            bool success = true;
            if (UseReplayProtection())
            {
                if (!IsScanAgentService(request))
                {
                    if (!IsFromCaptureImageTags())
                    {
                        bool deleted = false;

                        bool hasRequestTokenHeader = false;

                        bool hasRequestTokenHttpHeader = false;

                        // The SOAP header is checked first, and the HTTP header only when the SOAP
                        // header is absent, so at most one of the two flags is set.
                        if (request != null && request.Headers != null)
                        {
                            hasRequestTokenHeader = request.Headers.FindHeader("RequestToken", string.Empty) >= 0;
                        }

                        // if no request token header, check the HTTP headers
                        if (!hasRequestTokenHeader)
                        {
                            hasRequestTokenHttpHeader = !string.IsNullOrEmpty(HttpContext.Current.Request.Headers.Get("RequestToken"));
                        }

                        string methodName = string.Empty;
                        // The method name is the last segment of the action, such as
                        // LogonWithPassword, and is used for the logon and validatesession
                        // exemptions below.
                        methodName = GetMethodNameFromRequest(request, methodName);

                        if (hasRequestTokenHeader || hasRequestTokenHttpHeader)
                        {
                            // In tenant management mode, the token is taken from the HTTP header
                            // and deleted through the tenant configuration service; otherwise it
                            // comes from whichever header was found and goes to the server
                            // service.
                            if (ApplicationSettings.IsTenantManagement)
                            {
                                string tokenFromHeader = HttpContext.Current.Request.Headers.Get("RequestToken");

                                using (CoreServiceChannelFactory<ITenantConfigurationService> tenantConfigurationServiceChannelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                                {
                                    ITenantConfigurationService tenantConfigurationService = tenantConfigurationServiceChannelFactory.CreateChannel();
                                    deleted = tenantConfigurationService.DeleteRequestToken(tokenFromHeader);
                                }
                            }
                            else
                            {
                                string tokenFromHeader = string.Empty;
                                if (hasRequestTokenHeader)
                                {
                                    tokenFromHeader = request.Headers.GetHeader<string>("RequestToken", string.Empty);
                                }
                                else if (hasRequestTokenHttpHeader)
                                {
                                    tokenFromHeader = HttpContext.Current.Request.Headers.Get("RequestToken");
                                }

                                using (CoreServiceChannelFactory<IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                                {
                                    IServerService serverService = serverServiceChannelFactory.CreateChannel();
                                    // The token is accepted only when DeleteRequestToken returns
                                    // true.
                                    deleted = serverService.DeleteRequestToken(tokenFromHeader);
                                }
                            }

                            if (hasRequestTokenHeader)
                            {
                                // For SOAP-header tokens, a failed delete is tolerated when the
                                // method name contains "logon" in any case, as in
                                // LogonWithPassword; HTTP-header tokens get no such exemption.
                                if (!deleted && !methodName.ToLower(CultureInfo.CurrentCulture).Contains("logon"))
                                {
                                    success = false;

                                    throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.Rest_RequestTokenFailure));
                                }
                            }
                            else // check HTTP header
                            {
                                if (hasRequestTokenHttpHeader && !deleted)
                                {
                                    success = false;

                                    throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.Rest_RequestTokenFailure));
                                }
                            }
                        }
                        else
                        {
                            // With no token at all, the call is rejected unless it is a
                            // ValidateSession call whose body carries a session that
                            // SessionValidator.IsSystemSession accepts.
                            success = false;

                            // check if it is validate session from a system session
                            if (!hasRequestTokenHttpHeader &&
                                !hasRequestTokenHeader &&
                                !string.IsNullOrEmpty(methodName) &&
                                methodName.ToLower(CultureInfo.CurrentCulture).Contains("validatesession"))
                            {
                                // Reading the body consumes the message, so request is passed by
                                // ref and replaced with a fresh copy for normal dispatch.
                                string sessionId = GetSessionIdFromBodyXML(ref request);

                                if (!string.IsNullOrEmpty(sessionId))
                                {
                                    // check session for system
                                    if (SessionValidator.IsSystemSession(sessionId))
                                    {
                                        success = true;
                                    }
                                }
                            }

                            if (!success)
                            {
                                throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.Rest_RequestTokenFailure));
                            }
                        }
                    }
                }
            }

            // For disabled or exempt cases success stays true, so BeforeSendReply still issues a
            // new token whenever replay protection applies to the path.
            return success;
        }

        /// <summary>
        /// Issues a new token only when the correlation state is the boolean true and replay
        /// protection applies; any other state, null included, issues none.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        public void BeforeSendReply(ref Message reply, object correlationState)
        {           
            bool correlationSuccess = false;
            if (correlationState is bool)
            {
                bool success = (bool)correlationState;
                correlationSuccess = success;
            }

            if (UseReplayProtection() & correlationSuccess)
            {
                // In tenant management mode, the new token is always returned as an HTTP response
                // header.
                if (ApplicationSettings.IsTenantManagement)
                {
                    using (CoreServiceChannelFactory<ITenantConfigurationService>  tenantConfigurationServiceChannelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                    {
                        ITenantConfigurationService tenantConfigurationService = tenantConfigurationServiceChannelFactory.CreateChannel();
                        HttpContext.Current.Response.AddHeader("RequestToken", tenantConfigurationService.AddRequestToken());
                    }
                }
                else
                {
                    using (CoreServiceChannelFactory<IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        IServerService serverService = serverServiceChannelFactory.CreateChannel();

                        string token = serverService.AddRequestToken();
                        
                        // A successful SOAP header add returns at once, so the token is placed in
                        // only one of the two locations; a null reply also ends in the HTTP
                        // fallback.
                        try
                        {
                            reply.Headers.Add(MessageHeader.CreateHeader("RequestToken", string.Empty, token));
                            return;
                        }
                        catch (System.Exception)
                        {
                            // If the header cannot be added to the reply at this point,
                            // fall back on adding it directly to the response headers.
                            HttpContext.Current.Response.AddHeader("RequestToken", token);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is checked on both receive and reply, so a beacon or tenant service request neither
        /// needs nor receives a token.
        /// </summary>
        private bool UseReplayProtection()
        {
            return ApplicationSettings.EnableReplayProtection && !IsBeaconOrTenantServiceRequest();
        }

        /// <summary>
        /// An action such as one ending in CaptureRuntimeRestService/StoreChunk matches regardless
        /// of case; when IsValidUrlForRequestTokens() is false, nothing is exempted here.
        /// </summary>
        private bool IsScanAgentService(Message request)
        {
            if (HttpUtilities.IsValidUrlForRequestTokens())
            {
                foreach (string methodName in _allowedExceptionMethods)
                {
                    if (request.Headers.Action.EndsWith(methodName, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Only GET requests are exempt, so a POST to the same image path still needs a token; path
        /// suffixes are compared case-insensitively.
        /// </summary>
        private bool IsFromCaptureImageTags()
        {
            if (HttpContext.Current.Request.HttpMethod == "GET")
            {
                foreach (string methodName in _allowedImageTagMethods)
                {
                    if (HttpContext.Current.Request.Path.EndsWith(methodName, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// We dont use the request tokens on the beacon service yet, because there is a race condition in the 
        /// beacon where it will return before the endpoint is registered in the database.  Until we fix that, 
        /// we need to disable beacon request tokens to avoid a bleed service crash.
        /// </summary>
        private bool IsBeaconOrTenantServiceRequest()
        {
            // Both sides are upper-cased, making the match case-insensitive. The tenant check has
            // no .svc suffix, so any path containing TenantService matches, and an empty or null
            // path is never exempt.
            var path = HttpContext.Current.Request.Path;
            if (!string.IsNullOrEmpty(path))
            {
                if (path.ToUpperInvariant().Contains("BeaconSERVICE.SVC".ToUpperInvariant()))
                {
                    return true;
                }
                if (path.ToUpperInvariant().Contains("TenantSERVICE".ToUpperInvariant()))
                {
                    return true;
                }
            }
            return false;
               
        }

        /// <summary>
        /// Returns the text after the last '/' of the action, so IUserService/LogonWithPassword
        /// gives LogonWithPassword. An action without '/' is returned whole because LastIndexOf
        /// gives -1, and a missing request, headers or action returns methodName unchanged.
        /// </summary>
        private static string GetMethodNameFromRequest(Message request, string methodName)
        {
            if ((request != null) && (request.Headers != null) && (request.Headers.Action != null))
            {
                // get method name 
                methodName = request.Headers.Action.Substring(request.Headers.Action.LastIndexOf("/", StringComparison.OrdinalIgnoreCase) + 1);
            }
            return methodName;
        }

        /// <summary>
        /// A message body can be read once, so the request is buffered; one copy is read here, and
        /// request is replaced with another copy. int.MaxValue sets the buffer limit to the largest
        /// int. Returns an empty string for an empty body, else the first body element as outer
        /// XML.
        /// </summary>
        private string GetBodyXMLFromRequest(ref Message request)
        {
            // Create copy of message so can operate on the request
            MessageBuffer messageBuffer = request.CreateBufferedCopy(int.MaxValue);
            Message message = messageBuffer.CreateMessage();
            request = messageBuffer.CreateMessage();

            using (messageBuffer)
            using (message)
            using (XmlDictionaryReader reader = message.GetReaderAtBodyContents())
            {
                if ((reader == null || reader.EOF))
                {
                    return string.Empty;
                }

                return reader.ReadOuterXml();
            }
        }

        /// <summary>
        /// This is a plain text search, not XML parsing: it takes the text between the first
        /// &lt;SessionId&gt; and the first &lt;/SessionId&gt;, matched case-insensitively, so
        /// &lt;SessionId&gt;s1&lt;/SessionId&gt; gives s1. Prefixed tags or tags with attributes
        /// are not found, and an end tag before the start tag yields an empty string.
        /// </summary>
        private string GetSessionIdFromBodyXML(ref Message request)
        {
            string bodyXml = this.GetBodyXMLFromRequest(ref request);

            string sessionId = string.Empty;

            if (!string.IsNullOrEmpty(bodyXml))
            {
                const string sessionIdStartTag = "<SessionId>";
                const string sessionIdEndTag = "</SessionId>";

                int sessionIdStart = bodyXml.IndexOf(sessionIdStartTag, StringComparison.OrdinalIgnoreCase);
                int sessionIdEnd = bodyXml.IndexOf(sessionIdEndTag, StringComparison.OrdinalIgnoreCase);
                if (sessionIdStart >= 0 && sessionIdEnd > sessionIdStart)
                {
                    sessionId = bodyXml.Substring(sessionIdStart + sessionIdStartTag.Length,
                                                       sessionIdEnd - (sessionIdStart + sessionIdStartTag.Length));
                }
            }

            return sessionId;
        }
    }
}
