/*
 * Builds a diagnostic HTML page about the host and the calling session and writes it into a stream
 * the caller supplies. GenerateDiagnosticPage collects label/value pairs into lists and passes
 * each list to the HtmlTextWriterExtension helpers, which render them as tables inside one html
 * element. It must run inside a WCF web operation, because the port comes from the current
 * request's URI template match. The stream must be seekable, since it is rewound at the end so the
 * caller can read it.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.ActiveDirectory;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.Web.UI;
using Galtarix.DORDALIX.DataModel.Common.Security;
using Galtarix.DORDALIX.Utils;

namespace Galtarix.DORDALIX.Services.Implementation
{
    /// <summary>
    /// A simple utility which generates an text/html page
    /// for display in a web browser, listing information
    /// about the server and the request/initiator.
    /// </summary>
    public class DiagnosticUtil
    {
        /// <summary>
        /// Transmits diagnostic information to provided output stream.
        /// </summary>
        /// <param name="streamToWriteTo">This stream is used to collect/write server info</param>
        /// <param name="userSession">Information about the session that initialized diagnostic request</param>
        public static void GenerateDiagnosticPage(Stream streamToWriteTo, UserSession userSession)
        {
            // The writer is not disposed here, so the caller's stream stays open after the page is
            // written.
            var writer = new HtmlTextWriter(new StreamWriter(streamToWriteTo));
            var match =
                OperationContext.Current.IncomingMessageProperties["UriTemplateMatchResults"]
                    as UriTemplateMatch;

            var rows = new List<KeyValuePair<string, string>>();

            // top level <html>
            writer.RenderBeginTag(HtmlTextWriterTag.Html);

            // server info
            rows.Add(new KeyValuePair<string, string>("Server Name",
                string.Format("{0}.{1}", Dns.GetHostName(), IPGlobalProperties.GetIPGlobalProperties().DomainName)));
            // This is the port the request arrived on, taken from the URI template match of the
            // current operation.
            rows.Add(new KeyValuePair<string, string>("Server port", match.RequestUri.Port.ToString()));
            Domain domain = null;
            try
            {
                // This throws ActiveDirectoryObjectNotFoundException when the machine is not
                // joined to a domain. That case leaves domain null, so the rows below report False
                // and the machine name.
                domain = Domain.GetComputerDomain();
            }
            catch (ActiveDirectoryObjectNotFoundException) {}
            rows.Add(new KeyValuePair<string, string>("Is on domain", domain != null ? Boolean.TrueString : Boolean.FalseString));
            rows.Add(new KeyValuePair<string, string>("Domain", domain != null ? domain.Name : Environment.MachineName));
            rows.Add(new KeyValuePair<string, string>("Service User", Environment.UserDomainName + "\\" + Environment.UserName));
            if (DordalixEnvironment.IsTaldeRo)
            {
                rows.Add(new KeyValuePair<string, string>("Deployment Location", AzureEnvironment.IsAzureEnvironment ? "Azure" : "On-Premise"));
            }
            
            writer.AddDataTable("Server Info", rows);
            
            // session info
            if (userSession != null)
            {
                // A fresh list keeps the session table from repeating the server rows already
                // written.
                rows = new List<KeyValuePair<string, string>>();
                rows.Add(new KeyValuePair<string, string>("Session ID", userSession.Session.SessionID.ToString()));
                rows.Add(new KeyValuePair<string, string>("User ID", userSession.UserID));
                rows.Add(new KeyValuePair<string, string>("User Identity", userSession.Identity));
                rows.Add(new KeyValuePair<string, string>("User Name", userSession.Name));
                if (DordalixEnvironment.IsTaldeRo)
                {
                    // In TaldeRo, we must output the tenant identifier
                    rows.Add(new KeyValuePair<string, string>("Tenant ID", DordalixEnvironment.TenantCode));
                }
                writer.AddDataTable("Session Info", rows);
            }
            else
            {
                // With no session, only a heading and a placeholder line are written, not a table.
                writer.AddSectionHeading("Session Info");
                writer.WriteLine();
                writer.WriteLine("(HttpSession = NONE)");
            }

            writer.RenderEndTag();
            // Flush pushes the buffered text into the stream; without it the stream could be empty
            // or cut short when it is rewound.
            writer.Flush();
            streamToWriteTo.Seek(0, SeekOrigin.Begin);
        }
    }
}
