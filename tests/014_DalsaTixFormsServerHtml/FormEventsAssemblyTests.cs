/*
 * Tests the path from deploying a form to running its server-side events. Deploying makes the core
 * compile an events assembly, and the core's ExecuteFormEvents then runs actions from it.
 * OrdersForm wires a button's click to a .NET action that calls Shouter.Upper on the name text
 * box. CoreSession hosts a fake server service whose CompileAssembly goes to a real core
 * FormService, and Deploy writes the deployed files to a temporary folder and returns the form's
 * script. Capture tests build document and folder types in memory, serve them through a hosted
 * configuration service, and check the scripts and the assembly names compiled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DalsaTix.Common;
using DalsaTix.Common.Caching;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Services;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.FormsServer.Html.Forms.Deployer;
using Tests.Common;
using Tests.Core;
using Xunit;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using SdkFormService = Agility.Sdk.Services.FormService;

namespace Tests.FormsServerHtml
{
    /// <summary>The .NET component of the Orders form's button: the text it is given, shouted.</summary>
    public class Shouter
    {
        /// <summary>
        /// Upper-cases the text with the invariant culture and appends an exclamation mark, so
        /// "abc" gives "ABC!". That is the value the last test expects back in txtName. A null text
        /// throws.
        /// </summary>
        public string Upper(string text) => text.ToUpperInvariant() + "!";
    }

    /// <summary>
    /// A deployed form's server-side events: the forms server (014) has the core's CompileAssembly (007, with 025's compiler)
    /// build its events assembly, and the core's ExecuteFormEvents runs them from it.
    /// </summary>
    [Collection("Repositories")]
    public class FormEventsAssemblyTests
    {
        /// <summary>
        /// A fresh 32-character upper-case hex id with no dashes. Form ids made from it give every
        /// compiled assembly and temp folder a name no other run uses.
        /// </summary>
        private static string NewId() => Guid.NewGuid().ToString("N").ToUpperInvariant();

        /// <summary>The Orders form, its button's click running the Shouter on the name text box, into it.</summary>
        internal static Form OrdersForm()
        {
            // Settings are cached only while FormsServerDeployTests builds the base Orders form.
            ServerSettingsCache.AddItem(new ServerSettings());
            Form form = FormsServerDeployTests.OrdersForm();
            ServerSettingsCache.RemoveItem();
            // A new id with version 1 on every call, so the assembly the deploy builds is named
            // after this id and version.
            form.FormIdentity.Id = NewId();
            form.FormIdentity.Version = 1;
            // The action runs in the Default language only, so its one language entry is set
            // explicitly.
            var action = new DotNetAction { Identity = new FormActionIdentity { Id = "A1", Name = "Shout", ActionType = FormActionType.DotNet } };
            action.Languages = new EventLanguageCollection { new EventLanguage { Id = "Default", Language = "Default" } };
            // The method is Shouter.Upper, loaded from Tests.dll as a file and found through the
            // Shouter type's full name.
            action.Method = new Method { AssemblyName = "Tests.dll", AssemblyLoadType = "File", ClassName = typeof(Shouter).FullName, Name = "Upper", DupMethodNo = 1, Parameters = new ParameterCollection() };
            // The in parameter passes txtName's value as the text argument. The ret parameter
            // writes the return value back into txtName, so the action replaces the box's content
            // with its shouted form.
            action.Method.Parameters.Add(new Parameter { Direction = "in", Source = "form", Field = "txtName", DataType = "System.String", Name = "text" });
            action.Method.Parameters.Add(new Parameter { Direction = "ret", Source = "form", Field = "txtName", DataType = "System.String", Name = "Return Parameter" });
            form.Actions.Add(action);
            // Attaching the action's identity to the button's Clicked event is what makes the
            // deployed script call the action when the button is clicked.
            form.GetFormControl("btnSend").FormControlEvents.Find(e => e.EventType == FormEventType.Clicked).Actions.Add(new FormActionSummary { Identity = action.Identity });
            return form;
        }

        /// <summary>The core's form service at the tests' listener, compiling with 007's own CompileAssembly.</summary>
        internal static FormServiceSession CoreSession(FormService core)
        {
            // The session's id is stored as the system session id in the global settings before
            // the fake server service is hosted.
            var session = new FormServiceSession();
            GlobalSettings.ServerSettings.SystemSessionId = FormServiceSession.Id;
            // GetSessionVariables returns only SESSION_ID. CompileAssembly hands its first two
            // arguments, as strings, to the real core, so the assembly is actually built; the
            // second argument is the assembly's name.
            session.Services.Host<IServerService>("ServerService")
                .On("GetSessionVariables", a => new SessionVariableCollection { new SessionVariable { Identity = new SessionVariableIdentity { Name = "SESSION_ID" } } })
                .On("CompileAssembly", a => core.CompileAssembly((string)a[0], (string)a[1]));
            return session;
        }

        /// <summary>The form's script, as 014 deploys it (its events assembly is built with it).</summary>
        internal static string Deploy(Form form)
        {
            // A unique temp folder for each deploy. The finally block deletes it with all its
            // content, even when the deploy throws.
            string folder = Path.Combine(Path.GetTempPath(), "formevents-" + NewId());
            Directory.CreateDirectory(folder);
            try
            {
                FormDeployer deployer = FormDeployerFactory.CreateFormDeployer(form.FormType, form, null, FormTargetDevice.Browser);
                deployer.SaveLocation = folder;
                // The session variables come from the core through DeployerHelper, and in these
                // tests the fake hosted by CoreSession answers that call. Deploy therefore has to
                // run while such a session is open.
                FormDeployerOutput output = deployer.Deploy(form.FormIdentity.Name, DeployMode.Default, new DalsaTix.FormsServer.Html.Deployer.DeployerHelper().GetSessionVariablesFromCore(), false, false, new LocalisationStringsCollection());
                // The output gets the form's identity before Save writes the deployed files into
                // the folder.
                output.FormIdentity = form.FormIdentity;
                output.Save(folder, true);
                // Single fails unless exactly one .js file apart from the .main.js file was
                // written, and the text of that file is returned.
                return File.ReadAllText(Directory.GetFiles(folder, "*.js").Single(f => !f.EndsWith(".main.js", StringComparison.Ordinal)));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ADeployedFormsEventsAssemblyIsCompiledByTheCore()
        {
            Form form = OrdersForm();
            // Deploying inside the CoreSession is all that is needed: CompileAssembly reaches the
            // real core during the deploy.
            using (CoreSession(new FormService()))
            {
                Deploy(form);
            }

            // The check runs after the session is disposed. It looks for the core's output file,
            // named _ plus the form id, then the version 1 that OrdersForm sets, then
            // _Assembly.dll.
            Assert.True(File.Exists(Path.Combine(FileAccessor.GetFormAssembliesOutputFolder, "_" + form.FormIdentity.Id + "_1_Assembly.dll")));
        }

        [Fact]
        public void ACaptureFormsFieldConfirmRunsFromTheEventsAssemblyTheFormsServerBuiltForItsKind()
        {
            string invoiceId = NewId();
            // The form repository knows no form, so every GetFormIdentity lookup fails with
            // FormNotFound.
            Repositories.Register<IFormRepository>().On("GetFormIdentity", a => { throw ExceptionHandler.CreateUserException(ErrorCode.FormNotFound, null); });
            Repositories.Register<ITransConfigRepository>();
            // The invoice is a document type with a parent and a random id, so the assembly built
            // for it has a name no other run uses.
            var invoice = new DocumentType { ParentDocumentType = new DocumentTypeIdentity { Id = "D0" } };
            invoice.Identity = new DocumentTypeIdentity { Id = invoiceId, Name = "Invoice", Version = 1 };
            var group = new FieldGroup { Name = "Main", Identity = new FieldGroupIdentity { Id = "G1" } };
            // The single text field Number (F1) is what the confirm event below acts on.
            group.Fields.Add(new SimpleField { Identity = new FieldIdentity { Id = "F1", Name = "Number" }, Name = "Number", FieldType = CaptureFieldType.Text });
            invoice.FieldGroups.Add(group);
            var core = new FormService();
            using (var session = CoreSession(core))
            using (var sdk = new CoreServiceListener("http://localhost:18484/sdk/").Host<Agility.Sdk.Model.Interfaces.Services.ICaptureRuntimeService>("CaptureRuntimeService"))
            {
                // Only the invoice's id resolves to a document type. Any other id faults with
                // DocumentTypeDoesNotExist, and every folder type lookup faults with
                // FolderTypeDoesNotExist. The last assertion depends on both lookups failing.
                session.Services.Host<ICaptureConfigurationService>("CaptureConfigurationService")
                    .On("GetDocumentType", a => ((DocumentTypeIdentity)a[1]).Id == invoiceId ? invoice : throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.DocumentTypeDoesNotExist, null), true))
                    .On("GetFolderType", a => throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.FolderTypeDoesNotExist, null), true));
                // The form lookups go back to the same core object, so the event run gets the
                // invoice's generic form from the core itself.
                session.Services.On("GetRuntimeFormSummary", a => new RuntimeFormSummary())
                    .On("GetFormIdentity", a => core.GetFormIdentity((string)a[0], (FormIdentity)a[1]))
                    .On("GetGenericDocumentOrFolderTypeForm", a => core.GetGenericDocumentOrFolderTypeForm((string)a[0], (string)a[1], (double)a[2], (FormType)a[3]));
                try
                {
                    // The field's confirm action, with the inputs the script's serverEvent_NumberConfirmFieldAction gathers.
                    var input = new EventInputData { EventName = "NumberConfirmFieldAction" };
                    // Besides SESSION_ID, the inputs carry the field edit operation: batch session
                    // B1, document DOC1, isFolder false, field identity F1, field name Number and
                    // the new value 42.
                    foreach (var (name, value) in new (string, object)[] { ("SESSION_ID", FormServiceSession.Id), ("Number.fieldEditOperation.sessionId", "B1"), ("Number.fieldEditOperation.id", "DOC1"), ("Number.fieldEditOperation.isFolder", false), ("Number.fieldEditOperation.fieldIdentity", "F1"), ("Number.fieldEditOperation.field", "Number"), ("Number.fieldEditOperation.changes", "42") })
                    {
                        input.EventInputs.Add(new EventInput { Name = name, InputData = value });
                    }

                    var identity = new FormIdentity { Id = invoiceId, Name = "Invoice_Scan", Version = 1 };
                    // The event runs twice so that the second run has to reuse the assembly built
                    // by the first. The single CompileAssembly call checked below proves it does.
                    for (int run = 0; run < 2; run++)
                    {
                        // The form identity uses the invoice's id with the name Invoice_Scan, and
                        // the batch method name is the event name prefixed with Method_.
                        EventOutputDataCollection output = core.ExecuteFormEvents(identity, "Method_NumberConfirmFieldAction", new EventInputDataCollection { input }, "en", "en", string.Empty, FormTargetDevice.Browser);
                        // Each run must give exactly one output with exactly one event output,
                        // destined for INLINESCRIPT.
                        Assert.Equal("INLINESCRIPT", Assert.Single(Assert.Single(output).EventOutputs).Destination);
                    }

                    // Built once, under the name the forms server gives a scan form's events; the SDK was asked to confirm the field.
                    Assert.Equal(new object[] { "scan_" + invoiceId + "_1_Assembly.dll" }, session.Services.CallsOf("CompileAssembly").Select(a => a[1]).ToArray());
                    object[] confirm = sdk.CallsOf("ConfirmField2").Last();
                    // Arguments 0, 2, 3 and 4 of the last ConfirmField2 call must be the session
                    // id, DOC1, false and F1 from the inputs. Argument 1 is not checked.
                    Assert.Equal(new object[] { FormServiceSession.Id, "DOC1", false, "F1" }, new[] { confirm[0], confirm[2], confirm[3], confirm[4] });

                    // A type id that is neither a document nor a folder type's.
                    Assert.ThrowsAny<Exception>(() => core.ExecuteFormEvents(new FormIdentity { Id = NewId(), Name = "Invoice_Scan", Version = 1 }, "Method_NumberConfirmFieldAction", new EventInputDataCollection { input }, "en", "en", string.Empty, FormTargetDevice.Browser));
                }
                finally
                {
                    // Uninitialize runs even when an assertion fails, so dependencies set up
                    // during the event runs don't reach other tests.
                    DependencyInjector.Uninitialize();
                }
            }
        }

        [Fact]
        public void ACaptureFieldsConfirmAndForcedValidEventsCallItsActionsInTheDeployedScriptOfADocumentAndAFolderTypesForm()
        {
            // In this test, GetFormIdentity fails with FormNameNotFound and carries the requested
            // form's name.
            Repositories.Register<IFormRepository>().On("GetFormIdentity", a => { throw ExceptionHandler.CreateUserException(ErrorCode.FormNameNotFound, null, ((FormIdentity)a[0]).Name); });
            Repositories.Register<ITransConfigRepository>();
            var group = new FieldGroup { Name = "Main", Identity = new FieldGroupIdentity { Id = "G1" } };
            group.Fields.Add(new SimpleField { Identity = new FieldIdentity { Id = "F1", Name = "Number" }, Name = "Number", FieldType = CaptureFieldType.Text });
            var invoice = new DocumentType { ParentDocumentType = new DocumentTypeIdentity { Id = "D0" }, Identity = new DocumentTypeIdentity { Id = "D1", Name = "Invoice", Version = 1 } };
            var claim = new FolderType { Name = "Claim", Identity = new FolderTypeIdentity { Id = "C1", Name = "Claim", Version = 1 } };
            // The same group, holding field Number (F1), goes into both the document type D1 and
            // the folder type C1, so both generic forms get the same field control.
            invoice.FieldGroups.Add(group);
            claim.FieldGroups.Add(group);
            var core = new FormService();
            var forms = new List<Form>();
            using (var session = new FormServiceSession())
            {
                // Every folder type lookup returns Claim. Document type lookups return the invoice
                // only for D1 and fault for any other id.
                session.Services.Host<ICaptureConfigurationService>("CaptureConfigurationService").On("GetFolderType", a => claim)
                    .On("GetDocumentType", a => ((DocumentTypeIdentity)a[1]).Id == "D1" ? invoice : throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.DocumentTypeDoesNotExist, null), true));
                session.Services.On("GetFormIdentity", a => core.GetFormIdentity((string)a[0], (FormIdentity)a[1]));
                // Both generic forms are built while the session is open and are deployed only
                // after it closes.
                forms.Add(core.GetGenericDocumentOrFolderTypeForm(FormServiceSession.Id, "D1", 1, FormType.DocumentValidation));
                forms.Add(core.GetGenericDocumentOrFolderTypeForm(FormServiceSession.Id, "C1", 1, FormType.FolderValidation));
            }

            // The field control's confirmed and forced-valid events, as the capture runtime fires them, run the field's actions.
            Assert.All(forms.Select(form => FormScriptTests.DeployedScript(form, FormTargetDevice.Browser, true)), script =>
            {
                // The field control's id joins the field name and its identity, Number_F1.
                Assert.Contains("Number_F1.on('field_confirmed', onFieldConfirmed_Number, this);", script);
                // The negative lookahead stops the match at the next // method marker. The call to
                // serverEvent_NumberConfirmFieldAction() therefore has to be inside the batch
                // function itself, not in some later function.
                Assert.Matches("var onFieldConfirmed_Number_Batch1 = function((?!// method)[\\s\\S])*serverEvent_NumberConfirmFieldAction\\(\\)", script);
                Assert.Contains("Number_F1.on('field_forced_valid', onFieldForcedValid_Number, this);", script);
                Assert.Matches("var onFieldForcedValid_Number_Batch1 = function((?!// method)[\\s\\S])*serverEvent_NumberFieldForcedValidAction\\(\\)", script);
            });
        }

        [Fact]
        public void AButtonsDotNetActionRunsThroughTheBatchTheDeployedScriptCallsAndGivesItsResult()
        {
            Form form = OrdersForm();
            // The summary ties the form's identity to a simple form on a named site. The
            // repository and the hosted service both return this same summary.
            var summary = new RuntimeFormSummary { FormSummary = new FormSummary { FormIdentity = form.FormIdentity, FormType = FormType.SimpleForm }, SiteSummary = new SiteSummary { SiteIdentity = new SiteIdentity { Name = "TaldeRoWorkspace" } } };
            Repositories.Register<IFormRepository>().On("GetRuntimeFormSummary", a => summary);
            var core = new FormService();
            using (var session = CoreSession(core))
            {
                // The hosted form service returns this same form object and forwards
                // ExecuteFormEvents to the real core, casting all seven arguments in order.
                session.Services.On("GetRuntimeFormSummary", a => summary).On("GetForm", a => form).On("GetLocalisationStrings", a => new LocalisationStringsCollection())
                    .On("ExecuteFormEvents", a => core.ExecuteFormEvents((FormIdentity)a[0], (string)a[1], (EventInputDataCollection)a[2], (string)a[3], (string)a[4], (string)a[5], (FormTargetDevice)a[6]));
                try
                {
                    // The call the button's click makes in the deployed script (form id, name, version, device, batch method),
                    // sent as the script sends it, through the SDK's form service.
                    Match call = Regex.Match(Deploy(form), "executeExent\\([^,]*, ?['\"]([^'\"]*)['\"], ?['\"]([^'\"]*)['\"], ?['\"]([^'\"]*)['\"], ?(\\d+), ?['\"]([^'\"]*)");
                    Assert.True(call.Success);
                    var input = new Agility.Sdk.Model.Forms.Events.EventInputData { EventName = "Shout" };
                    input.EventInputs.Add(new Agility.Sdk.Model.Forms.Events.EventInput { Name = "txtName", InputData = "abc" });
                    // Sends those values the way the script does. The version is parsed with the
                    // invariant culture, the device as a short, and txtName is set to abc as the
                    // event's input.
                    var output = new SdkFormService().ExecuteFormEvents2(
                        new Agility.Sdk.Model.Forms.FormIdentity { Id = call.Groups[1].Value, Name = call.Groups[2].Value, Version = double.Parse(call.Groups[3].Value, System.Globalization.CultureInfo.InvariantCulture) },
                        call.Groups[5].Value, new Agility.Sdk.Model.Forms.Events.EventInputDataCollection { input }, "en", "en", short.Parse(call.Groups[4].Value, System.Globalization.CultureInfo.InvariantCulture));

                    var result = Assert.Single(Assert.Single(output).EventOutputs);
                    // The one output must write ABC!, Shouter's result for abc, into txtName. That
                    // shows the action ran from the compiled assembly and its ret parameter was
                    // applied.
                    Assert.Equal(new object[] { "txtName", "ABC!" }, new[] { result.Destination, result.OutputData });
                }
                finally
                {
                    // Uninitialize runs here too, even when the SDK call or an assertion fails.
                    DependencyInjector.Uninitialize();
                }
            }
        }
    }
}
