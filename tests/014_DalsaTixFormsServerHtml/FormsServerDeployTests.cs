using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using DalsaTix.Common;
using DalsaTix.Common.Caching;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.FormsServer.Html;
using Tests.Common;
using Xunit;

namespace Tests.FormsServerHtml
{
    public class FormsServerDeployTests
    {
        [Fact]
        public void AFormRequestedByNameIsDeployedToAPageWithItsControls()
        {
            ServerSettingsCache.AddItem(new ServerSettings());
            Form form = OrdersForm();

            using (CoreServices(form))
            {
                // As the forms server's handler asks for a form: by its name, on the default site.
                var request = new RuntimeFormIdentity { FormIdentity = new FormIdentity { Name = "Orders" }, SiteIdentity = new SiteIdentity { Name = "TaldeRoWorkspace" } };
                string pagePath = new HtmlFormsServer().GetForm(request, FormTargetDevice.Browser, null, new DeployOptions()).HtmlFilePath;

                string page = File.ReadAllText(pagePath);
                Assert.Contains("<title>", page);
                Assert.Contains("Orders_7E1C2D7A9B_0.main.formjs", page);
                string script = File.ReadAllText(Path.ChangeExtension(pagePath, ".js"));
                Assert.All(new[] { "txtName", "ddlKind", "btnSend" }, name => Assert.Contains(name, script));

                // A name the core does not know is looked for among the custom forms' scripts.
                request = new RuntimeFormIdentity { FormIdentity = new FormIdentity { Name = "Refunds" } };
                var error = Assert.Throws<UserException>(() => new HtmlFormsServer().GetForm(request, FormTargetDevice.Browser, null, new DeployOptions()));
                Assert.Equal(ErrorCode.NoFormInformationFoundInCore, Assert.IsType<UserException>(error.InnerException).ErrorCode);
            }

            ServerSettingsCache.RemoveItem();
        }

        [Fact]
        public void AFormPageAskedForByABrowserIsAnsweredWithItsScripts()
        {
            ServerSettingsCache.AddItem(new ServerSettings());
            Form form = OrdersForm();

            string site;
            var browser = OpenSite(out site);
            try
            {
                using (CoreServices(form))
                {
                    // The page at /forms/NAME.form, then the form's scripts that it names beside it (Deployed/SITE/NAME.formjs).
                    string page = browser.Get("forms/Orders.form", string.Empty);
                    Assert.Contains("<title>", page);
                    Func<string, List<string>> get = path => Regex.Matches(page, "src='(Deployed/[^/']*/" + path + "[^/']*\\.formjs)\\?([^']*)'").Cast<Match>()
                        .Select(script => browser.Get("forms/" + script.Groups[1].Value, script.Groups[2].Value)).ToList();
                    var scripts = get(string.Empty);
                    Assert.Equal(2, scripts.Count);
                    Assert.All(new[] { "txtName", "ddlKind", "btnSend" }, name => Assert.Contains(name, scripts[0]));
                    Assert.StartsWith("Ext.Loader.setConfig({enabled:!0,paths:{Forms:\"Forms\"", scripts[1]);

                    // The localisation script it names (Deployed/SITE/Loc/NAME.formjs): the core has no strings for this form, so
                    // none was written, the request redeploys the form and is answered "not found" (the page's Lang.Init names no
                    // locale); the redeploy rewrote the form's scripts for the same site, and they are answered as before.
                    Assert.Equal(string.Empty, Assert.Single(get("Loc/")));
                    Assert.Equal(404, browser.StatusCode);
                    scripts = get(string.Empty);
                    Assert.All(new[] { "txtName", "ddlKind", "btnSend" }, name => Assert.Contains(name, scripts[0]));
                    Assert.StartsWith("Ext.Loader.setConfig({enabled:!0,paths:{Forms:\"Forms\"", scripts[1]);
                }
            }
            finally
            {
                Process.Start("rm", "-rf \"" + site + "\"").WaitForExit();
                ServerSettingsCache.RemoveItem();
            }
        }

        /// <summary>
        /// The forms site as an ASP.NET application of its own, the tests' assemblies as its bin; its Web.config is the
        /// tests' configuration (the core services' addresses) with the site's settings that the handler reads.
        /// </summary>
        internal static Browser OpenSite(out string site)
        {
            site = Path.Combine(Path.GetTempPath(), "forms-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(site);
            string settings = "<add key='FormsRootFolder' value='forms' /><add key='TenantManagementUrl' value='TenantManagement' /><add key='ProcessDocumentsRootFolder' value='/taldero/documents/process' />";
            File.WriteAllText(Path.Combine(site, "Web.config"), File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).Replace("<appSettings>", "<appSettings>" + settings));
            Process.Start("ln", "-s \"" + AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "\" \"" + Path.Combine(site, "bin") + "\"").WaitForExit();
            return (Browser)ApplicationHost.CreateApplicationHost(typeof(Browser), "/", site);
        }

        internal static Form OrdersForm()
        {
            Form form = FormFactory.CreateForm(FormType.SimpleForm, "Orders");
            form.FormIdentity.Id = "7E1C2D7A9B";
            var cell = new Cell { Id = "C1" };
            foreach (var (name, type) in new[] { ("txtName", FormControlType.TextBox), ("ddlKind", FormControlType.DropDownList), ("btnSend", FormControlType.Button) })
            {
                var control = FormControlFactory.CreateControl(form.FormIdentity, type);
                control.Name = name;
                cell.CellControls.Add(control);
            }

            var kinds = (DropDownListControl)cell.CellControls[1];
            kinds.Items = new List<object>();
            kinds.StaticData = new StaticDataItemCollection { new StaticDataItem { DisplayText = "Small", Value = "S" }, new StaticDataItem { DisplayText = "Large", Value = "L" } };
            var row = new Row { Id = "R1" };
            row.Cells.Add(cell);
            var column = new FormColumn { Id = "K1" };
            column.Rows.Add(row);
            form.Columns.Add(column);
            return form;
        }

        internal static CoreServiceListener CoreServices(Form form)
        {
            return new CoreServiceListener().Host<IFormService>("FormService").Host<IServerService>("ServerService")
                .On("GetRuntimeFormSummary", a => !string.Equals(((RuntimeFormIdentity)a[1]).FormIdentity.Name, "Orders", StringComparison.OrdinalIgnoreCase) ? new RuntimeFormSummary()
                    : new RuntimeFormSummary { FormSummary = new FormSummary { FormIdentity = form.FormIdentity, FormType = FormType.SimpleForm }, SiteSummary = new SiteSummary { SiteIdentity = new SiteIdentity { Name = "TaldeRoWorkspace" } } })
                .On("GetForm", a => form).On("GetLocalisationStrings", a => new LocalisationStringsCollection()).On("CompileAssembly", a => new List<ErrorInfo>());
        }

        /// <summary>A browser on the forms site: each request is handed to the site's handler as ASP.NET hands it over.</summary>
        public sealed class Browser : MarshalByRefObject
        {
            public Browser()
            {
                ServerSettingsCache.AddItem(new ServerSettings { SystemSessionId = Tests.Core.FormServiceSession.Id });
            }

            public int StatusCode { get; private set; }

            public string Get(string page, string query)
            {
                var output = new StringWriter();
                HttpContext.Current = new HttpContext(new Request(page, query, output));
                new HttpHandler().ProcessRequest(HttpContext.Current);
                HttpContext.Current.Response.Flush();
                this.StatusCode = HttpContext.Current.Response.StatusCode;
                return output.ToString();
            }

            /// <summary>A request for a file of the site, read as the web host reads it: the whole path is the file's (no path info).</summary>
            private sealed class Request : SimpleWorkerRequest
            {
                public Request(string page, string query, TextWriter output)
                    : base(page, query, output)
                {
                }

                public override string GetFilePath() => this.GetUriPath();

                public override string GetPathInfo() => string.Empty;
            }
        }
    }
}
