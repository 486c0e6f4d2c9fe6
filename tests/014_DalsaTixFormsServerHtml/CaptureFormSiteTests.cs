/*
 * Drives the forms site through a browser helper against hosted core services and checks the
 * capture-form scripts and the style sheet it serves. The first test registers repositories and
 * opens a session whose handlers forward form lookups to a real FormService. For a document type
 * and a folder type in each of four capture kinds, it gets the script from the site, from the SDK
 * and from the event-assembly compile request. It checks that each script parses under node and
 * names the three fields. The second test checks that a page's style-sheet link is answered from
 * the deployed site folder. Each test removes its site folder at the end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DalsaTix.Common;
using DalsaTix.Common.Caching;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Services;
using Tests.Common;
using Tests.Core;
using Xunit;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using SdkFormService = Agility.Sdk.Services.FormService;
using SdkSiteIdentity = Agility.Sdk.Model.Forms.SiteIdentity;

namespace Tests.FormsServerHtml
{
    /// <summary>
    /// The forms site (014) with 007's own FormService as its core, which builds a document or folder type's capture forms with
    /// the 025 builders; the capture store holds the document type Invoice and the folder type Claim.
    /// </summary>
    [Collection("Repositories")]
    public class CaptureFormSiteTests
    {
        private const string InvoiceId = "1A2B3C4D5E6F708192A3B4C5D6E7F801";
        private const string ClaimId = "2A2B3C4D5E6F708192A3B4C5D6E7F802";

        /// <summary>
        /// Builds one group, Main, with three fields: Number (text), Total (number) and Paid
        /// (boolean). Each is marked as a verification display field, and every generated script is
        /// expected to name all three.
        /// </summary>
        private static FieldGroup Fields()
        {
            var group = new FieldGroup { Name = "Main", Identity = new FieldGroupIdentity { Id = "G1" } };
            foreach (var (id, name, type) in new[] { ("F1", "Number", CaptureFieldType.Text), ("F2", "Total", CaptureFieldType.Number), ("F3", "Paid", CaptureFieldType.Boolean) })
            {
                var field = new SimpleField { Identity = new FieldIdentity { Id = id, Name = name }, Name = name, FieldType = type };
                field.Verification.IsVerificationDisplayField = true;
                group.Fields.Add(field);
            }

            return group;
        }

        /// <summary>
        /// Wraps a user exception with the given code into fault form, so a caller can read the
        /// code back with GetFaultExceptionCode.
        /// </summary>
        private static Exception Fault(ErrorCode code) => ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(code, null), true);

        /// <summary>
        /// The quote is put before each field name, so passing a double quote checks for a string
        /// literal that starts with that name.
        /// </summary>
        private static void AssertNamesTheFields(string script, string quote) => Assert.All(new[] { "Number", "Total", "Paid" }, field => Assert.Contains(quote + field, script));

        /// <summary>The form's script parses as JavaScript (node --check).</summary>
        private static void AssertParses(string script)
        {
            // Pipes the script to node --check on standard input. Closing the input lets node
            // finish, and standard error is read to the end before WaitForExit so a full pipe
            // cannot block the process and the errors can serve as the failure message.
            var node = Process.Start(new ProcessStartInfo("node", "--check") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardError = true });
            node.StandardInput.Write(script);
            node.StandardInput.Close();
            string errors = node.StandardError.ReadToEnd();
            node.WaitForExit();
            Assert.True(node.ExitCode == 0, errors);
        }

        [Fact]
        public void EachCaptureFormOfADocumentAndAFolderTypeIsAnsweredFromEachStartWithItsOwnScript()
        {
            // The store answers a name it lacks as 017 FormCommonRepository.GetFormIdentity does.
            Repositories.Register<IFormRepository>().On("GetFormIdentity", a => { throw ExceptionHandler.CreateUserException(ErrorCode.FormNameNotFound, null, ((FormIdentity)a[0]).Name); });
            Repositories.Register<ITransConfigRepository>();
            var invoice = new DocumentType { ParentDocumentType = new DocumentTypeIdentity { Id = "D0" } };
            invoice.Identity = new DocumentTypeIdentity { Id = InvoiceId, Name = "Invoice", Version = 1 };
            invoice.FieldGroups.Add(Fields());
            var claim = new FolderType { Name = "Claim", Identity = new FolderTypeIdentity { Id = ClaimId, Name = "Claim", Version = 1 } };
            claim.FieldGroups.Add(Fields());
            // A site folder of its own (the site's stamp), so no earlier run's files are answered.
            DateTime stamp = DateTime.Today.AddSeconds((int)DateTime.Now.TimeOfDay.TotalSeconds);
            string site;
            var browser = FormsServerDeployTests.OpenSite(out site);
            using (var session = new FormServiceSession())
            {
                GlobalSettings.ServerSettings.SystemSessionId = FormServiceSession.Id;
                var core = new FormService();
                // Configuration lookups return the invoice or claim type built above for their own
                // ids. Any other id throws the matching does-not-exist fault.
                session.Services.Host<ICaptureConfigurationService>("CaptureConfigurationService")
                    .On("GetDocumentType", a => ((DocumentTypeIdentity)a[1]).Id == InvoiceId ? invoice : throw Fault(ErrorCode.DocumentTypeDoesNotExist))
                    .On("GetFolderType", a => ((FolderTypeIdentity)a[1]).Id == ClaimId ? claim : throw Fault(ErrorCode.FolderTypeDoesNotExist));
                session.Services.Host<IServerService>("ServerService");
                // These handlers on the session services forward form-identity, generic-form and
                // script-name requests to the core FormService, so those answers come from real
                // code. Summaries, session variables and compilation get canned answers.
                session.Services.On("GetSiteSummary", a => new SiteSummary { SiteIdentity = new SiteIdentity { Name = "TaldeRoWorkspace" }, LastModifiedDate = stamp })
                    .On("GetSessionVariables", a => new SessionVariableCollection { new SessionVariable { Identity = new SessionVariableIdentity { Name = "SESSION_ID" } } })
                    .On("GetRuntimeFormSummary", a => new RuntimeFormSummary())
                    .On("CompileAssembly", a => new List<ErrorInfo>())
                    .On("GetFormIdentity", a => core.GetFormIdentity((string)a[0], (FormIdentity)a[1]))
                    .On("GetGenericDocumentOrFolderTypeForm", a => core.GetGenericDocumentOrFolderTypeForm((string)a[0], (string)a[1], (double)a[2], (FormType)a[3]))
                    .On("GetCaptureFormJSFileName", a => core.GetCaptureFormJSFileName((RuntimeFormIdentity)a[0], (FormType)a[1], (string)a[2], (double)a[3]));
                try
                {
                    // The stamp holds whole seconds only, so formatting it to seconds gives the
                    // exact folder name for the LastModifiedDate the site summary reports.
                    string folder = "forms/Deployed/TaldeRoWorkspace_" + stamp.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + "/";
                    // Each tuple holds the document form type, the folder form type, the capture
                    // name used in the form's name, and the prefix expected on the compiled
                    // assembly's file name.
                    var kinds = new[] { (FormType.DocumentScan, FormType.FolderScan, "Scan", "scan"), (FormType.DocumentValidation, FormType.FolderValidation, "Validation", "val"),
                        (FormType.DocumentVerification, FormType.FolderVerification, "Verification", "ver"), (FormType.DocumentDocumentReview, FormType.FolderDocumentReview, "DocumentReview", "doc") };
                    var scripts = new List<string>();
                    foreach (var (id, name, isFolder) in new[] { (InvoiceId, "Invoice", false), (ClaimId, "Claim", true) })
                    {
                        foreach (var (documentKind, folderKind, capture, assembly) in kinds)
                        {
                            FormType kind = isFolder ? folderKind : documentKind;
                            // The prefix is the form type's id, the type id and version 1, each
                            // followed by an underscore. The script a page names appends the type
                            // name and .formjs.
                            string fileName = FormConstants.GetFormTypeIdBasedOnFormType(kind) + "_" + id + "_1_";

                            // The forms site, asked for the script a page names (TYPEID_ID_VERSION_NAME.formjs).
                            string script = browser.Get(folder + fileName + name + ".formjs", string.Empty);
                            AssertParses(script);
                            AssertNamesTheFields(script, "\"");
                            scripts.Add(script);

                            // The SDK (084 through 002), which names no form.
                            var info = new SdkFormService().GetCaptureFormJSFileName((short)kind, id, 1, new SdkSiteIdentity { Name = "TaldeRoWorkspace" });
                            Assert.StartsWith(fileName, info.ClassName);
                            AssertParses(File.ReadAllText(info.FilePath));
                            AssertNamesTheFields(File.ReadAllText(info.FilePath), "\"");

                            // The core running an event of the form (name TYPE_KIND): the forms server builds the form's events assembly
                            // (the stand-in compiler writes none, so the event itself is not run).
                            Record.Exception(() => core.ExecuteFormEvents(new FormIdentity { Id = id, Name = name + "_" + capture, Version = 1 }, "Method_NumberConfirmFieldAction", new EventInputDataCollection(), "en", "en", "TaldeRoWorkspace", FormTargetDevice.Browser));
                            // In the last CompileAssembly call, argument 0 is the generated source
                            // and argument 1 is the assembly file name, for example scan_ then the
                            // type id, then _1_Assembly.dll for the scan kind.
                            var compiled = session.Services.CallsOf("CompileAssembly").Last();
                            Assert.Equal(assembly + "_" + id + "_1_Assembly.dll", compiled[1]);
                            AssertNamesTheFields((string)compiled[0], "\"");
                        }
                    }

                    // All eight scripts (two types times four kinds) must differ from one another.
                    Assert.Equal(scripts.Count, scripts.Distinct().Count());

                    // A type id that is neither a document nor a folder type's.
                    var error = Record.Exception(() => new SdkFormService().GetCaptureFormJSFileName((short)FormType.DocumentScan, "3A2B3C4D5E6F708192A3B4C5D6E7F803", 1, new SdkSiteIdentity { Name = "TaldeRoWorkspace" }));
                    // A DocumentScan request for an unknown id reaches the GetDocumentType
                    // handler, which throws for any id but the invoice's, so the SDK reports a
                    // missing document type.
                    Assert.Equal(ErrorCode.DocumentTypeDoesNotExist, ExceptionHandler.GetFaultExceptionCode(error));
                }
                finally
                {
                    // Resets dependency injection used during the run, then deletes the deployed
                    // site folder with rm -rf.
                    DependencyInjector.Uninitialize();
                    Process.Start("rm", "-rf \"" + site + "\"").WaitForExit();
                }
            }
        }

        [Fact]
        public void ThePagesStyleSheetIsAnsweredFromTheSiteFolderTheDeployerWrote()
        {
            ServerSettingsCache.AddItem(new ServerSettings());
            Form form = FormsServerDeployTests.OrdersForm();
            // The theme names Blue.css as its style sheet. The asset service answers any asset
            // request with a single CSS rule, which the served sheet must contain.
            var theme = new ThemeSummary { Identity = new ThemeIdentity { Id = "T1", Name = "Blue" }, LastModifiedDate = new DateTime(2026, 1, 2), DefaultAssociatedStyleSheetLocation = "Blue.css" };
            var summary = new RuntimeFormSummary { FormSummary = new FormSummary { FormIdentity = form.FormIdentity, FormType = FormType.SimpleForm }, SiteSummary = new SiteSummary { SiteIdentity = new SiteIdentity { Name = "TaldeRoWorkspace" }, ThemeSummary = theme } };
            string site;
            var browser = FormsServerDeployTests.OpenSite(out site);
            try
            {
                // CoreServices is given the Orders form, and asset-service, summary, theme-details
                // and asset handlers are added on top of it.
                using (FormsServerDeployTests.CoreServices(form).Host<IAssetService>("AssetService").On("GetRuntimeFormSummary", a => summary)
                    .On("RetrieveThemeDetails", a => new Theme { ThemeIdentity = theme.Identity, LastModifiedDate = theme.LastModifiedDate })
                    .On("GetAsset", a => new Asset { AssetData = Encoding.ASCII.GetBytes(".banner { color: navy; }") }))
                {
                    string page = browser.Get("forms/Orders.form", string.Empty);
                    // Captures the .formcss path and its query string from the page's
                    // single-quoted href, then requests that path with that query.
                    var link = Regex.Match(page, "href='([^']*\\.formcss)\\?([^']*)'");
                    Assert.Contains(".banner { color: navy; }", browser.Get("forms/" + link.Groups[1].Value, link.Groups[2].Value));
                    // Checks the status of the style-sheet request as well as its body.
                    Assert.Equal(200, browser.StatusCode);
                }
            }
            finally
            {
                // Removes the site folder and the server settings added at the start, even when an
                // assertion fails.
                Process.Start("rm", "-rf \"" + site + "\"").WaitForExit();
                ServerSettingsCache.RemoveItem();
            }
        }
    }
}
