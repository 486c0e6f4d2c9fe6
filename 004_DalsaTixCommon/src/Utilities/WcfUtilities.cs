using System;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalsaTix.Common.Utilities
{
    /// <summary>
    /// Helpers for the program's WCF services and the calls it makes.
    /// </summary>
    public static class WcfUtilities
    {
        private const string StrictTransportSecurity = "max-age=31536000; includeSubDomains";

        /// <summary>
        /// Lets outgoing calls use TLS 1.2, whatever the framework's default.
        /// </summary>
        public static void SetSecurityProtocol()
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// True when the operation being served came through a JSON endpoint: a web endpoint
        /// whose responses are JSON, or a request whose body is JSON.
        /// </summary>
        public static bool IsJsonEndpoint()
        {
            OperationContext context = OperationContext.Current;
            if (context != null && context.Host != null && context.EndpointDispatcher != null)
            {
                ServiceEndpoint endpoint = context.Host.Description.Endpoints.FirstOrDefault(candidate => candidate.Address.Uri == context.EndpointDispatcher.EndpointAddress.Uri);
                WebHttpBehavior webBehavior = endpoint != null ? endpoint.Behaviors.Find<WebHttpBehavior>() : null;
                if (webBehavior != null)
                {
                    return webBehavior.DefaultOutgoingResponseFormat == WebMessageFormat.Json;
                }
            }

            WebOperationContext webContext = WebOperationContext.Current;
            string contentType = webContext != null && webContext.IncomingRequest != null ? webContext.IncomingRequest.ContentType : null;
            return contentType != null && contentType.IndexOf("json", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// True when the text is a JSON object or array.
        /// </summary>
        public static bool IsJsonDataFormat(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            string trimmed = value.Trim();
            if (!(trimmed.StartsWith("{", StringComparison.Ordinal) && trimmed.EndsWith("}", StringComparison.Ordinal)) &&
                !(trimmed.StartsWith("[", StringComparison.Ordinal) && trimmed.EndsWith("]", StringComparison.Ordinal)))
            {
                return false;
            }

            try
            {
                JToken.Parse(trimmed);
                return true;
            }
            catch (JsonReaderException)
            {
                return false;
            }
        }

        /// <summary>
        /// Tells browsers to reach the service over HTTPS only (Strict-Transport-Security).
        /// </summary>
        public static void AddStrictTransportSecurityResponseHeader(Message reply)
        {
            if (reply == null)
            {
                return;
            }

            object property;
            HttpResponseMessageProperty responseProperty;
            if (reply.Properties.TryGetValue(HttpResponseMessageProperty.Name, out property))
            {
                responseProperty = (HttpResponseMessageProperty)property;
            }
            else
            {
                responseProperty = new HttpResponseMessageProperty();
                reply.Properties.Add(HttpResponseMessageProperty.Name, responseProperty);
            }

            responseProperty.Headers["Strict-Transport-Security"] = StrictTransportSecurity;
        }
    }
}
