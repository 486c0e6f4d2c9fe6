using System;
using System.IO;
using System.ServiceModel.Web;
using System.Web.UI;
using Galtarix.DORDALIX.DataModel;
using Galtarix.DORDALIX.DataModel.Common.Security;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Utils.IO;
using Galtarix.DORDALIX.WCF;

namespace Galtarix.DORDALIX.Services.Implementation
{
    /// <summary>
    /// Root-page flow: a valid session cookie serves the main page. Without one, the user is sent
    /// to the form login page or to Windows sign-in, depending on the server setting.
    /// </summary>
    public abstract class WebPageServiceBase : RestHtmlServiceBase
    {
        protected abstract string GetFormLoginPagePath();

        protected abstract void VerifyIwaHost(Stream retStream);

        protected abstract Stream GetMainPage();

        protected Stream GetRootPageBase(string cookieName)
        {
            UserSession userSession = VerifyCookieSession(cookieName);
            // Verify if cookie contains a valid DORDALIX server session ID 
            // If yes and the cookie session ID was issued by web login page, redirect to main.html.
            if (userSession != null)
            {
                return GetMainPage();
            }

            // No DORDALIX server session ID in cookie, check if IWA is supported (ON/OFF) on DORDALIX server
            var streamToWriteTo = new MemoryStream();
            RedirectLogin(streamToWriteTo);
            return streamToWriteTo;
        }

        private void RedirectLogin(Stream retStream)
        {
            if (!SettingsManager.Instance.DordalixSystem.IsIntegratedWindowsAuthenticationEnabled)
            {
                var queryString = string.Empty;
                // redirect any query string information to the login page.
                // a query string will only contain scan profile information as this was
                // the only query string required by the older browser-based client.
                string requestUri =
                    WebOperationContext.Current.IncomingRequest.UriTemplateMatch.RequestUri.OriginalString;
                int indexOfQuestion = requestUri.IndexOf('?');
                // A question mark at index 0 cannot start a query, so only a later question mark
                // counts. The "?" itself is kept in the query string.
                if (indexOfQuestion > 0)
                {
                    queryString = requestUri.Substring(indexOfQuestion);
                }

                // IWA is switched OFF; redirect to web login page.
                var path = GetFormLoginPagePath() + queryString;
                RedirectRelative(path);
            }
            else
            {
                // IWA is switched ON, verify host with IWA   
                VerifyIwaHost(retStream);
            }
        }

        protected void GenerateLoginPage(Stream streamToWriteTo, string webFolder, string loginHtml)
        {
            var installationDirectory = DordalixPathUtil.GetInstallationDirectory();
            var webFolderPath = Path.Combine(installationDirectory, webFolder);
            var sourcePath = Path.Combine(webFolderPath, loginHtml);
            var content = string.Empty;
            // prevent the browser from caching the javascript and css files
            var removeCache = new Random().Next();
            using (var streamReader = new StreamReader(sourcePath))
            {
                content = streamReader.ReadToEnd();
                // Only references that end exactly in .js" or .css" are rewritten. Single-quoted
                // references, or ones that already have a query, stay unchanged.
                content = content.Replace(".js\"", ".js?removecache=" + removeCache + "\"")
                                 .Replace(".css\"", ".css?removecache=" + removeCache + "\"");
            }

            // The writer is not disposed, because disposing it would close the caller's stream.
            // Flush is needed before the stream is rewound.
            var htmlWriter = new HtmlTextWriter(new StreamWriter(streamToWriteTo));
            htmlWriter.Write(content);
            htmlWriter.Flush();
            // Rewinds the stream so WCF sends it from the start.
            streamToWriteTo.Seek(0, SeekOrigin.Begin);
        }
    }
}
