using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.ServiceModel.Web;
using Galtarix.DORDALIX.DataModel.Common.Settings;
using Galtarix.DORDALIX.Services.Contracts;

namespace Galtarix.DORDALIX.Services.Implementation
{
    /// <summary>
    /// Sets up internal HTTP redirects.
    /// For HTTP redirects to work, it must be added as an endpoint behavior to an endpoint
    /// (typically of the web programming model).
    /// </summary>
    class WebRedirector : IWebRedirector
    {
        /// <summary>
        /// Kept in file order, so the first matching template wins.
        /// </summary>
        private List<KeyValuePair<string, string>> _uriRedirections;

        public WebRedirector()
        {
            _uriRedirections = new List<KeyValuePair<string, string>>();
            // Read once per instance. Changes to the file take effect only when a new redirector
            // is created.
            LoadConfiguration("RedirectFilter.properties");
        }

        /// <summary>
        /// The path argument is not used. Matching uses the current WCF request, so this only works
        /// inside a web operation context.
        /// </summary>
        public void Redirect(string path)
        {
            //Adding HTTP redirect for default web page. 
            foreach (var entry in _uriRedirections)
            {
                // The second argument ignores trailing slashes when matching.
                UriTemplate uriTemplate = new UriTemplate(entry.Key, true);

                Uri baseUri = WebOperationContext.Current.IncomingRequest.UriTemplateMatch.BaseUri;
                Uri incomingRequest = WebOperationContext.Current.IncomingRequest.UriTemplateMatch.RequestUri;

                if (uriTemplate.Match(baseUri, incomingRequest) != null)
                {
                    string relativePath = entry.Value;

                    // Get the query string and append that to the url we are redirecting
                    string currentQueryString = WebOperationContext.Current.IncomingRequest.UriTemplateMatch.RequestUri.Query;
                    // The Query value includes its leading "?", so it is appended as is. For
                    // example, "/start.html" plus "?a=1" gives "/start.html?a=1".
                    if (!string.IsNullOrEmpty(currentQueryString))
                    {
                        relativePath = string.Format("{0}{1}", relativePath, currentQueryString);
                    }

                    // Found is HTTP 302, a temporary redirect, so clients do not cache the new
                    // location.
                    WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Found;
                    WebOperationContext.Current.OutgoingResponse.Location = relativePath;
                    break;
                }
            }
        }

        #region Private helpers

        private void LoadConfiguration(string fileName)
        {
            PropertiesFileParser propertiesFileParser = new PropertiesFileParser();
            PropertiesFile pf = propertiesFileParser.ParseFile(fileName);

            foreach (Property prop in pf.Properties)
            {
                string uri = prop.Name;
                string redirectLocation = prop.Value;
                _uriRedirections.Add(new KeyValuePair<string, string>(uri, redirectLocation));
            }
        }

        #endregion


        /// <summary>
        /// A POST is redirected the same way as a GET. The request body is not read, and the empty
        /// stream is returned only because the contract requires one.
        /// </summary>
        public Stream RedirectPost(string path, Stream stream)
        {
            Redirect(path);

            //Just a dummy to fill the signature.
            return new MemoryStream();
        }
    }
}
