/*
 * Prepares a web role instance: points the process TMP and TEMP variables at one local resource
 * directory, then uses IIS ServerManager to send ASP.NET compilation temp files to another local
 * resource and to set sslFlags to SslNegotiateCert on three paths of the role's site. All IIS
 * edits are saved by a single CommitChanges call. Any exception along the way is caught, logged as
 * a system error and not rethrown.
 */
using System;
using static System.Environment;
using Microsoft.Web.Administration;
using Microsoft.WindowsAzure.ServiceRuntime;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Interfaces.Azure;

namespace DalsaTix.Azure.Common.Configuration
{
    public class WebRoleConfig : IWebRoleConfig
    {
        public void Configure()
        {
            try
            {
                // Get temp folder from local resource
                LocalResource localTempFolder = RoleEnvironment.GetLocalResource("AspNetTempFolder");

                // Environment variables set this way affect only this process and the processes it
                // starts, not the machine.
                string localTemp = RoleEnvironment.GetLocalResource("StartupTaskTempDir").RootPath;
                Logger.LogMessage("StartupTaskTempDir Root Path" + localTemp);
                SetEnvironmentVariable("TMP", localTemp);
                SetEnvironmentVariable("TEMP", localTemp);
                string temp = GetEnvironmentVariable("TMP");
                string temp2 = GetEnvironmentVariable("TEMP");
                Logger.LogMessage("TMP: " + temp);
                Logger.LogMessage("TEMP: " + temp2);

                // Configure web application
                using (ServerManager serverManager = new ServerManager())
                {
                    Site site = serverManager.Sites[RoleEnvironment.CurrentRoleInstance.Id + "_Web"]; //will only be the "Web" site
                    // Only the first application of the site has its web.config changed.
                    Application webApp = site.Applications[0];

                    Microsoft.Web.Administration.Configuration configWeb = webApp.GetWebConfiguration();
                    ConfigurationAttribute tempDirectory = ((ConfigurationElement)configWeb.GetSection("system.web/compilation")).Attributes["tempDirectory"];
                    tempDirectory.Value = localTempFolder.RootPath;

                    //fix SSL Endpoint on LinkedServerService.svc
                    var configPath = site.Name + "/Services/Sdk/LinkedServerService.svc";
                    // Access settings are written to applicationHost.config with a location path,
                    // so each sslFlags value applies only to that path under the site.
                    var config = serverManager.GetApplicationHostConfiguration();

                    var sslSection = config.GetSection("system.webServer/security/access", configPath);
                    sslSection.SetAttributeValue("sslFlags", "SslNegotiateCert");

                    //fix SSL Endpoing on /oauth/token
                    configPath = site.Name + "/oauth/token";

                    sslSection = config.GetSection("system.webServer/security/access", configPath);
                    sslSection.SetAttributeValue("sslFlags", "SslNegotiateCert");

                    //fix SSL Endpoing on /Services/Sdk/v1 service
                    configPath = site.Name + "/Services/Sdk/v1";

                    sslSection = config.GetSection("system.webServer/security/access", configPath);
                    sslSection.SetAttributeValue("sslFlags", "SslNegotiateCert");

                    // Nothing above reaches IIS until this commit, so an earlier exception leaves
                    // IIS unchanged, although TMP and TEMP have already been changed.
                    serverManager.CommitChanges();
                }
            }
            catch (Exception exception)
            {
                Logger.Log(LogMessage.SystemError, LogCategory.General, exception.ToString());
            }
        }
    }
}
