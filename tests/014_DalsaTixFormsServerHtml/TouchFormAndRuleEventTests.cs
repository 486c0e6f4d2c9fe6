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
        private static Form BuiltAndStored(FormType type, BuildFormData data)
        {
            using (var session = new FormServiceSession())
            {
                session.Services.Host<IProcessService>("ProcessService")
                    .On("GetProcessInitialization2", a => new ProcessInitialization { InputVariables = new JobVariableCollection { new JobVariable { Id = "PAID", DisplayName = "Paid", VariableType = VariableType.Bool, Value = "False" }, new JobVariable { Id = "NOTE", DisplayName = "Note", VariableType = VariableType.String, Value = string.Empty } } })
                    .On("GetProcessCaptureSettings", a => new ProcessCaptureSettings { ClassificationGroup = new ClassificationGroupIdentity() });
                FormBuilderFactory.CreateFormBuilder(type, data).GenerateForm(FormServiceSession.Id);
                return FormScriptTests.Stored(Assert.Single(session.Saved));
            }
        }

        private static Variable Variable(string id, VariableType type)
        {
            return new Variable { Identity = new VariableIdentity { Id = id, Name = id, DisplayName = id }, VariableType = type };
        }

        /// <summary>What the control's change (a check box's check, a drop-down's selection) runs: its handler and batches, up to where the script hooks it to the control.</summary>
        private static string OnChange(string script, string control)
        {
            return Regex.Match(script, @"var on(CheckBoxChanged|SelectionChanged)_" + control + @"_\w+ = function[\s\S]*?\.on\('(change|select)', on(CheckBoxChanged|SelectionChanged)_" + control).Value;
        }

        [Fact]
        public void TheMFPTakeActivityFormCreatesAControlForEachInputAndOutputOfTheStep()
        {
            Repositories.Register<IActivityRepository>();
            Repositories.Register<IProcessRepository>();
            Repositories.Register<INodeRepository>().On("GetNodes", a => new NodeSummaryCollection());
            Repositories.Register<IVariableRepository>().On("GetVariables2", a => new VariableCollection());
            var approve = new TakeActivityProcessActivityHelper
            {
                ProcessIdentity = new ProcessIdentity { Id = "5A1C6E0F2B3D4A5B8C9D0E1F2A3B4C5D", Name = "Loans" },
                Activity = new NodeIdentity { Id = 3, Name = "Approve" },
                InputVariables = new VariableCollection { Variable("NOTE", VariableType.String), Variable("PAID", VariableType.Bool), Variable("RATE", VariableType.Double), Variable("DUE", VariableType.Date) },
                OutputVariables = new VariableCollection { Variable("OK", VariableType.Bool), Variable("REMARK", VariableType.String) },
            };

            Form form = BuiltAndStored(FormType.MFPTakeActivity, new BuildTakeActivityFormData { Activities = new ObservableCollection<TakeActivityProcessActivityHelper> { approve } });

            // takependingactivity's answer lands in these controls by name, and Complete reads the outputs from them.
            string script = FormScriptTests.DeployedScript(form.TabletForm, FormTargetDevice.MFP, true);
            foreach (string created in new[] { "TextBox\\('NOTE_input'", "CheckBox\\('PAID_input'", "NumericTextBox\\('RATE_input'", "CalendarControl\\('DUE_input'", "CheckBox\\('OK_output'", "TextBox\\('REMARK_output'" })
                Assert.Matches("controlManager\\.create" + created, script);
        }

        [Fact]
        public void TheMFPScanCreateNewJobFormCreatesItsVariablesControlsAndItsScanButtonCreatesTheJobAndScans()
        {
            var data = new BuildCNJFormData
            {
                Processes = new ProcessSummaryCollection { new ProcessSummary { Identity = new ProcessIdentity { Id = "0123456789ABCDEF0123456789ABCDEF", Name = "Claims" }, CaptureEnabled = true } },
                InputVariables = new VariableCollection(),
            };

            string script = FormScriptTests.DeployedScript(BuiltAndStored(FormType.MFPScanCreateNewJob, data).TabletForm, FormTargetDevice.MFP, true);
            Assert.Contains("controlManager.createCheckBox('PAID'", script);
            Assert.Contains("controlManager.createTextBox('NOTE'", script);
            string scan = FormLoadAndDisplayRuleTests.OnButton(script, "buttonScan");
            Assert.Contains("serverEvent_CreateNewJob()", scan);
            Assert.Contains("mfpScan_Scan(userData)", scan);
        }

        [Fact]
        public void TheDesktopWorkQueueFormRunsItsDisplayRulesWhenTheShowSearchBoxIsTickedAndAPriorityTypeIsPicked()
        {
            var data = new BuildWorkQueueFormData
            {
                WorkType = new WorkQueueDefinitionIdentity { Id = "W1", Name = "Orders" },
                WorkQueueColumns = new WorkQueueColumnIdentityCollection { new WorkQueueColumnIdentity { Name = "JobId", DisplayName = "Job", UseColumn = true, IsDefaultColumn = true, ColumnType = "1" } },
            };

            string script = FormScriptTests.DeployedScript(BuiltAndStored(FormType.WorkQueue, data), FormTargetDevice.Browser, true);
            Assert.Contains("displayRule_showHideSearch();", OnChange(script, "chkShowSearch"));
            Assert.Contains("displayRule_ShowHidePriorityControlsDisplayRule();", OnChange(script, "ddlPriorityType"));
        }
    }
}
