/*
 * Builds forms through the builders inside a FormServiceSession whose hosted services answer with
 * a fixed process setup: job inputs PAID and NOTE plus any extra inputs, and a document type
 * Invoice with the text field Number. Each test then takes the single saved form and searches its
 * deployed script. MFP tests deploy the form's TabletForm for FormTargetDevice.MFP, and desktop
 * work-queue tests deploy the form itself for Browser. OnChange and
 * FormLoadAndDisplayRuleTests.OnButton cut one control's handler out of the script, so an
 * assertion sees only what that control runs. Tests that register repositories share the
 * "Repositories" collection.
 */
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using DalsaTix.Common;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using Tests.Common;
using Tests.Core;
using Xunit;

namespace Tests.FormsServerHtml
{
    /// <summary>
    /// The MFP forms' touch controls and buttons, and the desktop work-queue form's rules on its controls' changes, in the
    /// scripts that the forms server deploys for forms built by the builders, saved through the form service and read back
    /// (as FormScriptTests and FormLoadAndDisplayRuleTests).
    /// </summary>
    [Collection("Repositories")]
    public class TouchFormAndRuleEventTests
    {
        /// <summary>The form that the builder saves for a process whose job takes PAID, NOTE and the inputs (a document of the type Invoice, whose field is Number).</summary>
        private static Form BuiltAndStored(FormType type, BuildFormData data, params JobVariable[] inputs)
        {
            using (var session = new FormServiceSession())
            {
                // PAID is a Bool defaulting to "False" and NOTE is an empty String; the caller's
                // inputs are appended after them.
                var variables = new JobVariableCollection { new JobVariable { Id = "PAID", DisplayName = "Paid", VariableType = VariableType.Bool, Value = "False" }, new JobVariable { Id = "NOTE", DisplayName = "Note", VariableType = VariableType.String, Value = string.Empty } };
                variables.AddRange(inputs);
                // One group G1 holding one text field Number; the hosted GetDocumentType2 returns
                // this type whatever is asked for.
                var invoice = new DocumentType { Identity = new DocumentTypeIdentity { Id = "D1", Name = "Invoice" } };
                invoice.FieldGroups.Add(new FieldGroup { Identity = new FieldGroupIdentity { Id = "G1" }, Fields = { new SimpleField { Identity = new FieldIdentity { Id = "F1", Name = "Number" }, Name = "Number", FieldType = CaptureFieldType.Text } } });
                session.Services.Host<ICaptureConfigurationService>("CaptureConfigurationService").On("GetDocumentType2", a => invoice);
                // GetProcessInitialization2 hands the builder the variables above as the job's
                // inputs, and the capture settings carry an empty classification group.
                session.Services.Host<IProcessService>("ProcessService")
                    .On("GetProcessInitialization2", a => new ProcessInitialization { InputVariables = variables })
                    .On("GetProcessCaptureSettings", a => new ProcessCaptureSettings { ClassificationGroup = new ClassificationGroupIdentity() });
                // Every call to the hosted services made during generation is answered by the
                // handlers set up above.
                FormBuilderFactory.CreateFormBuilder(type, data).GenerateForm(FormServiceSession.Id);
                // Assert.Single fails if the builder saved no form or more than one.
                return FormScriptTests.Stored(Assert.Single(session.Saved));
            }
        }

        private static Variable Variable(string id, VariableType type)
        {
            // Id, name and display name are all the same string. The controls built for the
            // variable are then expected under that name with a suffix, e.g. NOTE_input.
            return new Variable { Identity = new VariableIdentity { Id = id, Name = id, DisplayName = id }, VariableType = type };
        }

        /// <summary>The deployed script of the MFP scan create-new-job form of a capture process whose job takes the inputs too.</summary>
        private static string ScanCreateNewJobScript(params JobVariable[] inputs)
        {
            // One capture-enabled process, Claims, with an empty InputVariables list here; the job
            // inputs come from the hosted ProcessService instead.
            var data = new BuildCNJFormData
            {
                Processes = new ProcessSummaryCollection { new ProcessSummary { Identity = new ProcessIdentity { Id = "0123456789ABCDEF0123456789ABCDEF", Name = "Claims" }, CaptureEnabled = true } },
                InputVariables = new VariableCollection(),
            };
            // The MFP test deploys only the TabletForm of the saved form.
            return FormScriptTests.DeployedScript(BuiltAndStored(FormType.MFPScanCreateNewJob, data, inputs).TabletForm, FormTargetDevice.MFP, true);
        }

        private static BuildWorkQueueFormData WorkQueue()
        {
            // One column, JobId, used and marked as default; both work-queue forms are built from
            // this.
            return new BuildWorkQueueFormData
            {
                WorkType = new WorkQueueDefinitionIdentity { Id = "W1", Name = "Orders" },
                WorkQueueColumns = new WorkQueueColumnIdentityCollection { new WorkQueueColumnIdentity { Name = "JobId", DisplayName = "Job", UseColumn = true, IsDefaultColumn = true, ColumnType = "1" } },
            };
        }

        /// <summary>What the control's change (a check box's check, a drop-down's selection) runs: its handler and batches, up to where the script hooks it to the control.</summary>
        private static string OnChange(string script, string control)
        {
            // Matches from the handler's declaration, e.g. var onCheckBoxChanged_chkShowSearch_1 =
            // function, lazily up to the first .on('change', onCheckBoxChanged_chkShowSearch. The
            // three alternations are independent of each other. With no match, the result is the
            // empty string, so the caller's Contains fails.
            return Regex.Match(script, @"var on(CheckBoxChanged|SelectionChanged)_" + control + @"_\w+ = function[\s\S]*?\.on\('(change|select)', on(CheckBoxChanged|SelectionChanged)_" + control).Value;
        }

        [Fact]
        public void TheMFPTakeActivityFormCreatesAControlForEachInputAndOutputOfTheStep()
        {
            // The take-activity builder reads through these repositories, with empty answers for
            // nodes and variables.
            Repositories.Register<IActivityRepository>();
            Repositories.Register<IProcessRepository>();
            Repositories.Register<INodeRepository>().On("GetNodes", a => new NodeSummaryCollection());
            Repositories.Register<IVariableRepository>().On("GetVariables2", a => new VariableCollection());
            // Each variable type is expected to give its own control kind: String a TextBox, Bool
            // a CheckBox, Double a NumericTextBox and Date a CalendarControl. Inputs get the
            // suffix _input and outputs _output.
            var approve = new TakeActivityProcessActivityHelper
            {
                ProcessIdentity = new ProcessIdentity { Id = "5A1C6E0F2B3D4A5B8C9D0E1F2A3B4C5D", Name = "Loans" },
                Activity = new NodeIdentity { Id = 3, Name = "Approve" },
                InputVariables = new VariableCollection { Variable("NOTE", VariableType.String), Variable("PAID", VariableType.Bool), Variable("RATE", VariableType.Double), Variable("DUE", VariableType.Date) },
                OutputVariables = new VariableCollection { Variable("OK", VariableType.Bool), Variable("REMARK", VariableType.String) },
            };

            // Only the activities are set; the complete-and-next button stays off.
            Form form = BuiltAndStored(FormType.MFPTakeActivity, new BuildTakeActivityFormData { Activities = new ObservableCollection<TakeActivityProcessActivityHelper> { approve } });

            // takependingactivity's answer lands in these controls by name, and Complete reads the outputs from them.
            string script = FormScriptTests.DeployedScript(form.TabletForm, FormTargetDevice.MFP, true);
            // Each pattern is appended to controlManager.create, e.g.
            // controlManager.createTextBox('NOTE_input'.
            foreach (string created in new[] { "TextBox\\('NOTE_input'", "CheckBox\\('PAID_input'", "NumericTextBox\\('RATE_input'", "CalendarControl\\('DUE_input'", "CheckBox\\('OK_output'", "TextBox\\('REMARK_output'" })
                Assert.Matches("controlManager\\.create" + created, script);
        }

        [Fact]
        public void TheMFPScanCreateNewJobFormCreatesItsVariablesControlsAndItsScanButtonCreatesTheJobAndScans()
        {
            // COUNT is a Short with value "3", added after the fixed PAID and NOTE.
            string script = ScanCreateNewJobScript(new JobVariable { Id = "COUNT", DisplayName = "Count", VariableType = VariableType.Short, Value = "3" });
            // PAID and NOTE come from the variables fixed in BuiltAndStored.
            Assert.Contains("controlManager.createCheckBox('PAID'", script);
            Assert.Contains("controlManager.createTextBox('NOTE'", script);
            // CreateNewJob reads the Short variable from its (Numeric) text box.
            Assert.Contains("controlManager.createNumericTextBox('COUNT'", script);
            // Only what buttonScan runs is searched. Both calls must be in it, but their order is
            // not checked.
            string scan = FormLoadAndDisplayRuleTests.OnButton(script, "buttonScan");
            Assert.Contains("serverEvent_CreateNewJob()", scan);
            Assert.Contains("mfpScan_Scan(userData)", scan);
        }

        [Fact]
        public void TheMFPScanCreateNewJobFormOfADocumentInputDeploysAndScansWhenItsFieldsValidateReturnedValid()
        {
            // The script parses and is minified as saved; the fields' check reads the IsValid that Validate_Number returns into the field.
            string script = ScanCreateNewJobScript(new JobVariable { Id = "DOC", DisplayName = "Doc", VariableType = VariableType.Document, Value = new DocumentVariableValue { DocumentType = "D1" }.GetValue(DataFormat.Xml) });
            // Takes the AreFieldsValid function from its declaration up to its first "{ return
            // true;".
            string check = Regex.Match(script, @"var conditionalEvent_AreFieldsValid = function[\s\S]*?\{\s*return true;").Value;
            // The check reads the Number field's IsValid from the control data and compares it
            // with 'True'.
            Assert.Contains("GetBoolValue(thisForm.dataHelper.retrieveData('Number.IsValid', Forms.Constants.TYPE.CONTROL)) == GetBoolValue('True')", check);
        }

        [Fact]
        public void TheDesktopWorkQueueFormRunsItsDisplayRulesWhenTheShowSearchBoxIsTickedAndAPriorityTypeIsPicked()
        {
            // The desktop work-queue form is deployed itself, not its TabletForm.
            string script = FormScriptTests.DeployedScript(BuiltAndStored(FormType.WorkQueue, WorkQueue()), FormTargetDevice.Browser, true);
            // Ticking chkShowSearch must run the search rule, and picking in ddlPriorityType must
            // run the priority rule.
            Assert.Contains("displayRule_showHideSearch();", OnChange(script, "chkShowSearch"));
            Assert.Contains("displayRule_ShowHidePriorityControlsDisplayRule();", OnChange(script, "ddlPriorityType"));
        }

        [Fact]
        public void TheWorkQueueSearchRuleHidesWhatItShowsWhenTheBoxIsUntickedAndTheTimeFormatRuleReadsTheFieldTypeVariable()
        {
            string script = FormScriptTests.DeployedScript(BuiltAndStored(FormType.WorkQueue, WorkQueue()), FormTargetDevice.Browser, true);
            // The rule's settings when the box is ticked, and (after its else on a line of its own) when it is not.
            string[] search = new Regex(@"\n\s*else \{").Split(Regex.Match(script, @"var displayRule_showHideSearch = [\s\S]*?End of showHideSearch").Value, 2);
            Assert.Contains("butConfigureControlVar.setVisible(false)", search[0]);
            Assert.Contains("txtActivityNameControlVar.setVisible(false)", search[1]);
            Assert.Contains("butConfigureControlVar.setVisible(true)", search[1]);
            // Checked against the whole script, not only the search rule.
            Assert.Contains("ConvertToString(thisForm.formVariables.getFormVariableByName('WQFieldType').value) == '7'", script);
        }

        [Fact]
        public void TheMFPWorkQueueFormDeploysWithItsTableAndItsRefreshTapClearsItAndAsksForTheWorkQueue()
        {
            // Only the activity repository is registered for the MFP work-queue builder.
            Repositories.Register<IActivityRepository>();

            string script = FormScriptTests.DeployedScript(BuiltAndStored(FormType.MFPWorkQueue, WorkQueue()).TabletForm, FormTargetDevice.MFP, true);
            Assert.Contains("controlManager.createTable('tableWorkQueue'", script);
            // butConfigure is the button whose tap does the refresh on this form. The clear and
            // the work-queue request must both be in its handler, but their order is not checked.
            string refresh = FormLoadAndDisplayRuleTests.OnButton(script, "butConfigure");
            Assert.Contains("clearEvent_clearWorkQueueTable()", refresh);
            Assert.Contains("serverEvent_getWorkQueue()", refresh);
        }
    }
}
