/*
 * Builds forms with the form builders inside a FormServiceSession, reads each one back through
 * FormScriptTests.Stored, deploys it with FormScriptTests.DeployedScript, and then cuts the
 * unminified script into pieces with regular expressions. OnFormLoad keeps only the code that runs
 * when the form loads, and OnButton keeps only the handler hooked to one named button. Each
 * assertion therefore proves a server event runs at that moment, not merely somewhere in the
 * script. Registered repositories and hosted core-service calls supply the data models, nodes,
 * variables and process inputs that the builders ask for.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using DalsaTix.Common;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using Newtonsoft.Json;
using Tests.Common;
using Tests.Core;
using Xunit;

namespace Tests.FormsServerHtml
{
    /// <summary>
    /// Forms built by the form builders, saved through the form service, stored and read back, then deployed by the forms
    /// server (as FormScriptTests): their load actions run in the function that runs when the form loads, their buttons run
    /// their actions, and the desktop work-queue form deploys.
    /// </summary>
    [Collection("Repositories")]
    public class FormLoadAndDisplayRuleTests
    {
        /// <summary>What runs when the form loads: its onFormLoad_ function and the batches it calls.</summary>
        private static string OnFormLoad(string script)
        {
            // The lazy [\s\S]*? crosses line breaks and stops at the first 'form_updated'
            // subscription after the declaration. With no match, Value is an empty string, so the
            // callers' Contains assertions fail instead of throwing.
            return Regex.Match(script, @"var onFormLoad_\w+ = function[\s\S]*?thisForm\.on\('form_updated'").Value;
        }

        /// <summary>What the button's click (tap on a touch form) runs: its handler and batches, up to where the script hooks it to the button.</summary>
        internal static string OnButton(string script, string button)
        {
            // The button name goes into the pattern unescaped, so it must be a plain identifier.
            // For "buttonComplete" the match runs from "var onButtonClick_buttonComplete_…" to
            // ".on('click', onButtonClick_buttonComplete".
            return Regex.Match(script, @"var onButton(Click|Tap)_" + button + @"_\w+ = function[\s\S]*?\.on\('(click|tap)', onButton(Click|Tap)_" + button).Value;
        }

        [Fact]
        public void TheCreateNewJobAndTakeActivityFormsRunTheirLoadActionsWhenTheyLoad()
        {
            // The single Text field F1 is what the ORDER data object below expands into a control
            // for.
            var model = new DataModel { Identity = new DataModelIdentity { Id = "M1", Name = "Order" }, OwnerId = "elsewhere" };
            model.Data.Fields.Add(new DataModelField { Identity = new DataModelFieldIdentity { Id = "F1", Name = "FieldF1", DisplayName = "Field F1" }, Type = DataModelFieldType.Text });
            // Every GetDataModel call returns this model, whatever its arguments.
            Repositories.Register<IDataModelRepository>().On("GetDataModel", a => model);
            Repositories.Register<IActivityRepository>();
            Repositories.Register<IProcessRepository>();
            // The take-activity builders get empty node and variable collections, so they add
            // nothing beyond the Approve activity's own empty inputs and outputs.
            Repositories.Register<INodeRepository>().On("GetNodes", a => new NodeSummaryCollection());
            Repositories.Register<IVariableRepository>().On("GetVariables2", a => new VariableCollection());
            // ORDER's value is a JSON data object that carries only the model's identity, pointing
            // at the model registered above.
            var inputs = new JobVariableCollection { new JobVariable { Id = "ORDER", DisplayName = "ORDER", VariableType = VariableType.DataObject, Value = JsonConvert.SerializeObject(new DataObject { ModelIdentity = model.Identity }) } };
            var approve = new TakeActivityProcessActivityHelper
            {
                ProcessIdentity = new ProcessIdentity { Id = "5A1C6E0F2B3D4A5B8C9D0E1F2A3B4C5D", Name = "Loans" },
                Activity = new NodeIdentity { Id = 3, Name = "Approve" },
                InputVariables = new VariableCollection(),
                OutputVariables = new VariableCollection(),
            };
            // The same helper feeds both take-activity builders below.
            var take = new BuildTakeActivityFormData { Activities = new ObservableCollection<TakeActivityProcessActivityHelper> { approve } };

            List<Form> saved;
            using (var session = new FormServiceSession())
            using (new RecordingDatabase())
            {
                // The process service answers the create-new-job builder's initialization request
                // with the ORDER input.
                session.Services.Host<IProcessService>("ProcessService").On("GetProcessInitialization2", a => new ProcessInitialization { InputVariables = inputs });
                // The indexes used below assume session.Saved keeps the order of these calls:
                // saved[0] is the new-job form, saved[1] the desktop take-activity form and
                // saved[2] the MFP one.
                FormBuilderFactory.CreateFormBuilder(FormType.NewJob, new BuildCNJFormData { Processes = new ProcessSummaryCollection { new ProcessSummary { Identity = new ProcessIdentity { Id = "0123456789ABCDEF0123456789ABCDEF", Name = "Claims" } } } }).GenerateForm(FormServiceSession.Id);
                FormBuilderFactory.CreateFormBuilder(FormType.NewActivity, take).GenerateForm(FormServiceSession.Id);
                FormBuilderFactory.CreateFormBuilder(FormType.MFPTakeActivity, take).GenerateForm(FormServiceSession.Id);
                saved = session.Saved.Select(FormScriptTests.Stored).ToList();
            }

            // The create-new-job form asks for its initial values (the data object with its fields), then fills the data object's controls.
            string load = OnFormLoad(FormScriptTests.DeployedScript(saved[0], FormTargetDevice.Browser, true));
            // InRange(i, 0, j) passes only if the init-variable request exists (index 0 or more)
            // and starts no later than the field fetch. For example, positions 120 and 340 pass,
            // and -1 for the first fails.
            Assert.InRange(load.IndexOf("serverEvent_getinitvarlist()", StringComparison.Ordinal), 0, load.IndexOf("dataObjectEvent_getfields_for_ORDER()", StringComparison.Ordinal));
            // The take-activity forms take the activity when they load; their Complete and Cancel buttons (touch buttons on the MFP) complete and cancel it.
            string desktop = FormScriptTests.DeployedScript(saved[1], FormTargetDevice.Browser, true), mfp = FormScriptTests.DeployedScript(saved[2].TabletForm, FormTargetDevice.MFP, true);
            Assert.Contains("serverEvent_takependingactivity()", OnFormLoad(desktop));
            Assert.Contains("serverEvent_takependingactivity()", OnFormLoad(mfp));
            Assert.Contains("serverEvent_activitycomplete()", OnButton(desktop, "buttonComplete"));
            Assert.Contains("serverEvent_activitycomplete()", OnButton(mfp, "buttonComplete"));
            Assert.Contains("serverEvent_cancelactivity()", OnButton(mfp, "buttonCancel"));
        }

        [Fact]
        public void TheDesktopWorkQueueFormDeploysWithItsDisplayRulesComparingWithTheirLiteralsAndAsksForItsWorkWhenItLoads()
        {
            // A work-queue form with one default Job column.
            var data = new BuildWorkQueueFormData
            {
                WorkType = new WorkQueueDefinitionIdentity { Id = "W1", Name = "Orders" },
                WorkQueueColumns = new WorkQueueColumnIdentityCollection { new WorkQueueColumnIdentity { Name = "JobId", DisplayName = "Job", UseColumn = true, IsDefaultColumn = true, ColumnType = "1" } },
            };
            Form form;
            using (var session = new FormServiceSession())
            {
                // This builder needs no repositories or recording database.
                FormBuilderFactory.CreateFormBuilder(FormType.WorkQueue, data).GenerateForm(FormServiceSession.Id);
                // Assert.Single fails unless exactly one form was saved.
                form = FormScriptTests.Stored(Assert.Single(session.Saved));
            }

            string script = FormScriptTests.DeployedScript(form, FormTargetDevice.Browser, true);
            Assert.Contains("var displayRule_showHideSearch", script);
            // The show-search checkbox value is compared with the quoted string literal 'true',
            // not a boolean.
            Assert.Contains("getControlByName('chkShowSearch').getControlData()) == 'true'", script);
            // Each fragment is prefixed with getControlByName(' in the loop, so the assertion
            // checks that the drop-down's value is converted to a string and then compared with a
            // quoted number.
            foreach (string priorityRule in new[] { "ddlPriorityType').getControlData().toString()) == '0'", "ddlPriority').getControlData().toString()) == '101'", "ddlJobPriority').getControlData().toString()) != '101'" })
                Assert.Contains("getControlByName('" + priorityRule, script);
            // The work queue is requested on load, and again by the refresh, back and next
            // buttons.
            Assert.Contains("serverEvent_getWorkQueue()", OnFormLoad(script));
            foreach (string button in new[] { "butRefresh", "butWorkQueueBack", "butWorkQueueNext" })
                Assert.Contains("serverEvent_getWorkQueue()", OnButton(script, button));
        }
    }
}
