using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace Galtarix.DORDALIX.DataModel.Common.Setup
{
    /// <summary>
    /// Deploys the DORDALIX app on a Brivotix device: posts the app (its name, the URL it opens,
    /// its icon and certificates) to the device's app installation page.
    /// </summary>
    public static class BrivotixAppDeployer
    {
        public static void DeployBrivotixApp(string deviceIP, ItemType itemType, string iconFileName, string primaryCertFile,
            string additionalCertsFile, CsfUrlMap urlMap, string applicationName)
        {
            var app = new Dictionary<string, string>
            {
                { "name", applicationName },
                { "type", itemType.ToString() },
                { "url", urlMap.Url },
                { "icon", ReadBase64(iconFileName) },
                { "certificate", ReadBase64(primaryCertFile) },
                { "additionalCertificates", ReadBase64(additionalCertsFile) },
            };
            var request = (HttpWebRequest)WebRequest.Create(string.Format("https://{0}/csf/apps", deviceIP));
            request.Method = "POST";
            request.ContentType = "application/json";
            var body = Encoding.UTF8.GetBytes(new JavaScriptSerializer().Serialize(app));
            using (var stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            using (request.GetResponse())
            {
            }
        }

        private static string ReadBase64(string file)
        {
            return string.IsNullOrEmpty(file) || !File.Exists(file) ? null : Convert.ToBase64String(File.ReadAllBytes(file));
        }
    }

    /// <summary>
    /// Settings of the DORDALIX server read from the application configuration.
    /// </summary>
    public class DordalixSettings
    {
        private static readonly DordalixSettings Instance = new DordalixSettings();

        public static DordalixSettings Settings
        {
            get { return Instance; }
        }

        /// <summary>
        /// Seconds between two pings of a local client to its parent server.
        /// </summary>
        public string LocalClientPingInterval
        {
            get { return ConfigurationManager.AppSettings["LocalClientPingInterval"]; }
        }
    }
}
