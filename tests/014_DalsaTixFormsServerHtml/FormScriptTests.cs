/*
 * Deploys forms end to end the way the forms server does and checks the scripts it writes.
 * CreateNewJobForm builds a create-new-job form from the process inputs it is given, and Stored
 * round-trips any form through its string mappings and XML. DeployedScript runs the deployer for
 * the form's type into a temporary folder, checks the written script with node --check and for
 * leftover @…@ placeholders, and returns it. The other test classes call Stored and DeployedScript
 * as well. DeployedScript adds a ServerSettings item to ServerSettingsCache and removes it in its
 * finally block, so callers that need settings around their own code pair AddItem and RemoveItem
 * themselves.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DalsaTix.Common;
using DalsaTix.Common.Caching;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.FormsServer.Html.Forms.Deployer;
using Newtonsoft.Json;
using Tests.Common;
using Tests.Core;
using Xunit;

namespace Tests.FormsServerHtml
{
    /// <summary>
    /// Forms built by the form builders as the form service builds them for the designer, saved through the form service's
    /// contract and read back as the store keeps them, then deployed by the forms server: each deployed script holds no
    /// unfilled placeholder and parses as JavaScript.
    /// </summary>
    [Collection("Repositories")]
    public class FormScriptTests
    {
        /// <summary>
        /// The script the forms server deploys for the form (as HtmlFormsServer.DeployStandardForm does, with the deployer of
        /// the form's type), checked by a JavaScript parser (node --check); minified as saved, or as deployed before that.
        /// </summary>
        internal static string DeployedScript(Form form, FormTargetDevice device, bool unminified = false)
        {
            // A GUID in "N" format (32 hex digits) gives each call its own folder, so repeated
            // deployments never share files. The folder is deleted recursively in the finally
            // block.
            string folder = Path.Combine(Path.GetTempPath(), "formscript-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The item is added before the try, so the RemoveItem in finally pairs with exactly
            // this AddItem.
            ServerSettingsCache.AddItem(new ServerSettings());
            try
            {
                // The core's session variables that the forms' actions read.
                var sessionVariables = new SessionVariableCollection();
                // These four session variables reach the deployer twice: from the hosted
                // GetSessionVariables call and as a Deploy argument.
                sessionVariables.AddRange(new[] { "SESSION_ID", "RESOURCE_ID", "RESOURCE_NAME", "WORKQUEUE_FORM" }.Select(name => new SessionVariable { Identity = new SessionVariableIdentity { Name = name } }));
                FormDeployerOutput output;
                // The listener answers GetFormName with "Work queue" and CompileAssembly with an
                // empty error list. It is disposed once the output is saved.
                using (new CoreServiceListener().Host<IServerService>("ServerService").Host<IFormService>("FormService").On("GetSessionVariables", a => sessionVariables)
                    .On("GetFormName", a => "Work queue").On("CompileAssembly", a => new List<ErrorInfo>()))
                {
                    FormDeployer deployer = FormDeployerFactory.CreateFormDeployer(form.FormType, form, null, device);
                    deployer.SaveLocation = folder;
                    output = deployer.Deploy(form.FormIdentity.Name, DeployMode.Default, sessionVariables, false, false, new LocalisationStringsCollection());
                    // The output's FormIdentity is set from the form before Save writes the files.
                    output.FormIdentity = form.FormIdentity;
                    output.Save(folder, true);
                }

                // Single throws unless the folder holds exactly one .js file besides the *.main.js
                // one.
                string path = Directory.GetFiles(folder, "*.js").Single(f => !f.EndsWith(".main.js", StringComparison.Ordinal));
                // node must be on the PATH. Standard error is redirected so that its syntax errors
                // become the assertion message.
                var node = System.Diagnostics.Process.Start(new ProcessStartInfo("node", "--check \"" + path + "\"") { UseShellExecute = false, RedirectStandardError = true });
                // Standard error is read to the end before WaitForExit, so node cannot block on a
                // full pipe while the test waits.
                string errors = node.StandardError.ReadToEnd();
                node.WaitForExit();
                // A nonzero exit code fails the test with node's error text.
                Assert.True(node.ExitCode == 0, errors);
                string script = File.ReadAllText(path);
                // The pattern @[\w{}]+@ matches any placeholder left unreplaced, such as @Title@
                // or @DeployedFormName@ in the page template.
                Assert.DoesNotMatch("@[\\w{}]+@", script);
                // The unminified template is returned for the regex helpers in
                // FormLoadAndDisplayRuleTests; otherwise the minified file as saved is returned.
                return unminified ? output.ClientSideCode.Template : script;
            }
            finally
            {
                // This runs even when an assertion above failed, so the cache item and the
                // temporary folder never outlive the call.
                ServerSettingsCache.RemoveItem();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>The desktop create-new-job form of a process whose job takes the inputs, saved through the form service.</summary>
        private static Form CreateNewJobForm(params JobVariable[] inputs)
        {
            // A process summary alone; its inputs come from the hosted GetProcessInitialization2
            // below.
            var data = new BuildCNJFormData { Processes = new ProcessSummaryCollection { new ProcessSummary { Identity = new ProcessIdentity { Id = "0123456789ABCDEF0123456789ABCDEF", Name = "Claims" } } } };
            using (var session = new FormServiceSession())
            using (new RecordingDatabase())
            {
                // The params array is copied into the collection type that ProcessInitialization
                // takes.
                var variables = new JobVariableCollection();
                variables.AddRange(inputs);
                session.Services.Host<IProcessService>("ProcessService").On("GetProcessInitialization2", a => new ProcessInitialization { InputVariables = variables });
                FormBuilderFactory.CreateFormBuilder(FormType.NewJob, data).GenerateForm(FormServiceSession.Id);
                // The form is returned from inside the using blocks, so it is read back before the
                // session is disposed.
                return Stored(Assert.Single(session.Saved));
            }
        }

        /// <summary>The form as the store keeps it (with its string mappings) and the form service's GetForm reads it back (017 AddForm / GetForm).</summary>
        internal static Form Stored(Form form)
        {
            // Called on the given form before it is serialized; the conversion that follows builds
            // a new form of the same type from the XML.
            form.EnsureFieldIdsAndStringMappings(FormTargetDevice.Desktop);
            return FormFactory.CreateFormBasedOnTypeAndData(form.FormType, FormFactory.ConvertFormToXml(form));
        }

        /// <summary>
        /// Id and DisplayName are both the id; Value stays null unless one is given.
        /// </summary>
        private static JobVariable Input(string id, VariableType type, string value = null)
        {
            return new JobVariable { Id = id, DisplayName = id, VariableType = type, Value = value };
        }

        [Fact]
        public void TheCreateNewJobFormsInputsReadFromItsControlsAndTheSessionAreDeclaredWithTheirSource()
        {
            // Five scalar inputs of different types, so the script declares both control-sourced
            // and session-sourced inputs.
            Form form = CreateNewJobForm(Input("PAID", VariableType.Bool, "False"), Input("DUE", VariableType.Date), Input("RATE", VariableType.Double), Input("NOTE", VariableType.String), Input("COUNT", VariableType.Short));

            string script = DeployedScript(form, FormTargetDevice.Browser);
            // The optional space lets the pattern match with or without a space after the colon.
            Assert.Matches("inputType: ?Forms.Constants.TYPE.CONTROL", script);
            Assert.Matches("inputType: ?Forms.Constants.TYPE.SERVER_VARIABLE", script);
        }

        [Fact]
        public void TheBatchesAfterTheCreateNewJobFormsUploadsAndAfterAConditionAreCalled()
        {
            // Document and folder inputs carry their values as XML produced by their value types.
            Form form = CreateNewJobForm(
                Input("DOC", VariableType.Document, new DocumentVariableValue { DocumentType = "D1" }.GetValue(DataFormat.Xml)),
                Input("CLAIM", VariableType.Folder, new FolderVariableValue { FolderName = "Claim", FolderType = "F1" }.GetValue(DataFormat.Xml)));
            // The folder input gets a file-upload control named after CLAIM.
            Assert.Contains("fileUpload_for_CLAIM", DeployedScript(form, FormTargetDevice.Browser));

            // A button that closes the form when its Paid form variable is True.
            form = FormFactory.CreateForm(FormType.SimpleForm, "Orders");
            form.FormIdentity.Id = "5F0C2D7A9B";
            form.FormVariables.Add(new FormVariable { Identity = new FormVariableIdentity { Name = "Paid" }, VariableType = "Boolean", Value = "False" });
            // The condition compares the Paid form variable with the given literal "True".
            var begin = new BeginConditionAction { FiringCondition = new ConditionCollection { new Condition { Id = "Paid", ControlType = SourceControlType.FormVariable, Operator = "EQUALS", Source = ValueSource.Given, Value = "True" } } };
            var button = FormControlFactory.CreateControl(form.FormIdentity, FormControlType.Button);
            button.Name = "btnClose";
            // The array order places Close between BeginCondition and EndCondition, both in
            // form.Actions and in the Clicked event's action list. Find needs the new button to
            // have a Clicked event.
            foreach (var (action, type) in new[] { ((FormAction)begin, FormActionType.BeginCondition), (new CloseAction(), FormActionType.Close), (new EndConditionAction(), FormActionType.EndCondition) })
            {
                // Id and Name are the action type's enum name, for example "BeginCondition".
                action.Identity = new FormActionIdentity { Id = type.ToString(), Name = type.ToString(), ActionType = type };
                action.Languages = new EventLanguageCollection { new EventLanguage { Id = "Default", Language = "Default" } };
                form.Actions.Add(action);
                button.FormControlEvents.Find(e => e.EventType == FormEventType.Clicked).Actions.Add(new FormActionSummary { Identity = action.Identity });
            }

            // The cache holds settings only while the row, cell and column are built;
            // DeployedScript then adds and removes its own item.
            ServerSettingsCache.AddItem(new ServerSettings());
            var row = new Row { Id = "R1" };
            row.Cells.Add(new Cell { Id = "C1" });
            row.Cells[0].CellControls.Add(button);
            form.Columns.Add(new FormColumn { Id = "K1" });
            form.Columns[0].Rows.Add(row);
            ServerSettingsCache.RemoveItem();
            // The deployed condition refers to the Paid variable by name.
            Assert.Contains("Paid", DeployedScript(form, FormTargetDevice.Browser));
        }

        [Fact]
        public void ArrayXmlAndComplexInputsOfTheCreateNewJobFormAreReadFromNoControl()
        {
            // One string input and three inputs of array, XML and complex type.
            Form form = CreateNewJobForm(Input("NOTE", VariableType.String), Input("LINES", VariableType.Array), Input("DOCXML", VariableType.Xml), Input("CPLX", VariableType.Complex));

            // LINES must not appear anywhere in the script, neither as a control nor as an input.
            Assert.DoesNotContain("LINES", DeployedScript(form, FormTargetDevice.Browser));
        }

        [Fact]
        public void ADataObjectInputGetsAControlForEachFieldOfItsDataModelFilledFromAndWrittenBackToItsFormVariable()
        {
            var model = new DataModel { Identity = new DataModelIdentity { Id = "M1", Name = "Order" }, OwnerId = "elsewhere" };
            // One field of each of four types, named FieldF1 to FieldF4.
            foreach (var (id, type) in new[] { ("F1", DataModelFieldType.Text), ("F2", DataModelFieldType.Boolean), ("F3", DataModelFieldType.Number), ("F4", DataModelFieldType.Date) })
            {
                model.Data.Fields.Add(new DataModelField { Identity = new DataModelFieldIdentity { Id = id, Name = "Field" + id, DisplayName = "Field " + id }, Type = type });
            }

            Repositories.Register<IDataModelRepository>().On("GetDataModel", a => model);
            // AMOUNT and COUNT are plain inputs with values, alongside the data object.
            Form form = CreateNewJobForm(Input("ORDER", VariableType.DataObject, JsonConvert.SerializeObject(new DataObject { ModelIdentity = model.Identity })), Input("AMOUNT", VariableType.Number, "1.5"), Input("COUNT", VariableType.Long, "2"));

            // Field controls are named after the input and the field, for example ORDER plus
            // FieldF1 gives ORDER_FieldF1; the Text field becomes a text box.
            Assert.IsType<TextBoxControl>(form.GetFormControl("ORDER_FieldF1"));
            string script = DeployedScript(form, FormTargetDevice.Browser);
            // Each '.' matches any quote character around the control name.
            Assert.Matches("setData\\(.ORDER_FieldF1., ?0, ?", script);
            Assert.Matches("retrieveData\\(.ORDER_FieldF4., ?Forms.Constants.TYPE.CONTROL\\)", script);

            // The script sets up each control by name, so it must create them (the form's initialization threw before).
            foreach (string created in new[] { "createTextBox\\(.ORDER_FieldF1.", "createNumericTextBox\\(.ORDER_FieldF3.", "createNumericTextBox\\(.\\w*AMOUNT", "createTextBox\\(.\\w*COUNT" })
                Assert.Matches(created, script);
        }

        [Fact]
        public void TheDesktopAndMFPTakeActivityFormsAreDeployedTheMFPOneWithItsRedirectToTheOrigin()
        {
            Repositories.Register<IActivityRepository>();
            Repositories.Register<IProcessRepository>();
            Repositories.Register<INodeRepository>().On("GetNodes", a => new NodeSummaryCollection());
            // Empty nodes and variables leave SEEN as the only output the forms carry.
            Repositories.Register<IVariableRepository>().On("GetVariables2", a => new VariableCollection());
            var approve = new TakeActivityProcessActivityHelper
            {
                ProcessIdentity = new ProcessIdentity { Id = "5A1C6E0F2B3D4A5B8C9D0E1F2A3B4C5D", Name = "Loans" },
                Activity = new NodeIdentity { Id = 3, Name = "Approve" },
                InputVariables = new VariableCollection(),
                OutputVariables = new VariableCollection { new Variable { Identity = new VariableIdentity { Id = "SEEN", Name = "SEEN", DisplayName = "Seen" }, VariableType = VariableType.Bool } },
            };
            var data = new BuildTakeActivityFormData { Activities = new ObservableCollection<TakeActivityProcessActivityHelper> { approve } };

            List<Form> saved;
            using (var session = new FormServiceSession())
            {
                // Both builders take the same data; saved[0] is the desktop form and saved[1] the
                // MFP one.
                FormBuilderFactory.CreateFormBuilder(FormType.NewActivity, data).GenerateForm(FormServiceSession.Id);
                FormBuilderFactory.CreateFormBuilder(FormType.MFPTakeActivity, data).GenerateForm(FormServiceSession.Id);
                saved = session.Saved.Select(Stored).ToList();
            }

            Assert.Contains("saveactivity", DeployedScript(saved[0], FormTargetDevice.Browser));
            // The MFP form is deployed from its TabletForm, which holds the redirect to the
            // origin.
            Assert.Contains("RedirectToOrigin", DeployedScript(saved[1].TabletForm, FormTargetDevice.MFP));
        }
    }
}
