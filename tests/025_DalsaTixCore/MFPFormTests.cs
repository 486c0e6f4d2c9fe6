/*
 * Builds the MFP work queue, take activity, scan take activity and scan create-new-job forms
 * through FormBuilderFactory and inspects what reaches the form service. Each test opens a
 * FormServiceSession in a using block and passes its static Id to GenerateForm. session.Saved then
 * lists the saved forms in call order, and the index-based assertions rely on that order.
 * Repositories and hosted services are set up with On, which gives the answer for a named call.
 * These supply the process, node, variable and activity data the builders read. The "Repositories"
 * collection keeps xUnit from running these tests at the same time as other tests in that
 * collection.
 */
using System.Linq;
using System.Collections.ObjectModel;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    [Collection("Repositories")]
    public class MFPFormTests
    {
        /// <summary>
        /// Builds data for a single step, node 3 "Approve" of the Loans process, with empty input
        /// and output collections. The release flag sets BuildAndRelease, and the first test ties
        /// that flag to a Released rather than a Saved status. Callers may add variables to
        /// Activities[0].InputVariables before building.
        /// </summary>
        private static BuildTakeActivityFormData Approve(bool release)
        {
            var approve = new TakeActivityProcessActivityHelper
            {
                ProcessIdentity = new ProcessIdentity { Id = "5A1C6E0F2B3D4A5B8C9D0E1F2A3B4C5D", Name = "Loans" },
                Activity = new NodeIdentity { Id = 3, Name = "Approve" },
                InputVariables = new VariableCollection(),
                OutputVariables = new VariableCollection(),
            };
            return new BuildTakeActivityFormData { BuildAndRelease = release, Activities = new ObservableCollection<TakeActivityProcessActivityHelper> { approve } };
        }

        [Fact]
        public void TheMFPWorkQueueTakeActivityAndScanTakeActivityFormsAreSavedThroughTheFormServiceWithTheirDeviceControls()
        {
            // Registered with no On, so no call to this repository has a set answer.
            Repositories.Register<IActivityRepository>();
            var queue = new BuildWorkQueueFormData
            {
                WorkType = new WorkQueueDefinitionIdentity { Id = "W1", Name = "Orders" },
                WorkQueueColumns = new WorkQueueColumnIdentityCollection { new WorkQueueColumnIdentity { Name = "JobId", DisplayName = "Job", UseColumn = true, IsDefaultColumn = true, ColumnType = "1" } },
            };

            using (var session = new FormServiceSession())
            {
                // The order of these four calls fixes saved[0] to saved[3]: queue, unreleased take
                // activity, released take activity, then scan take activity.
                FormBuilderFactory.CreateFormBuilder(FormType.MFPWorkQueue, queue).GenerateForm(FormServiceSession.Id);
                FormBuilderFactory.CreateFormBuilder(FormType.MFPTakeActivity, Approve(false)).GenerateForm(FormServiceSession.Id);
                FormBuilderFactory.CreateFormBuilder(FormType.MFPTakeActivity, Approve(true)).GenerateForm(FormServiceSession.Id);
                FormBuilderFactory.CreateFormBuilder(FormType.MFPScanTakeActivity, Approve(true)).GenerateForm(FormServiceSession.Id);

                var saved = session.Saved;
                // Each GenerateForm call here adds exactly one saved form.
                Assert.Equal(4, saved.Count);
                Assert.Contains(Assert.IsType<MFPWorkQueueForm>(saved[0].TabletForm).GetAllControlsOfForm(), c => c is TouchTableControl);
                // saved[1] comes from Approve(false) and saved[2] from Approve(true), so only
                // BuildAndRelease differs between them.
                Assert.Equal(new[] { FormStatus.Saved, FormStatus.Released }, new[] { saved[1].Status, saved[2].Status });
                Assert.Contains(Assert.IsType<MFPTakeActivityForm>(saved[2].TabletForm).GetAllControlsOfForm(), c => c is TouchButtonControl);
                // The scan take activity form is saved as a CaptureScanActivityForm, and its
                // tablet form is checked separately below.
                Assert.IsType<CaptureScanActivityForm>(saved[3]);
                Assert.Contains(Assert.IsType<MFPScanTakeActivityForm>(saved[3].TabletForm).GetAllControlsOfForm(), c => c is TouchButtonControl);
            }
        }

        [Fact]
        public void TheMFPTakeActivityFormOfAStepWithBoolDateDoubleStringAndCurrencyVariablesIsSavedWithAControlForEach()
        {
            Repositories.Register<IActivityRepository>();
            // The step's process, read from the store: no nodes, no variables of its own.
            Repositories.Register<IProcessRepository>();
            // With no nodes or variables coming from the store, the step's controls can only come
            // from the five variables added below.
            Repositories.Register<INodeRepository>().On("GetNodes", a => new NodeSummaryCollection());
            Repositories.Register<IVariableRepository>().On("GetVariables2", a => new VariableCollection());
            var step = Approve(false);
            // The codes a process's variables carry.
            foreach (var v in new[] { ("Paid", VariableType.Bool), ("Due", VariableType.Date), ("Rate", VariableType.Double), ("Note", VariableType.String), ("Fee", VariableType.Currency) })
            {
                // Each tuple's first item serves as id, name and display name; for example,
                // ("Rate", Double) gives the variable Rate.
                step.Activities[0].InputVariables.Add(new Variable { Identity = new VariableIdentity { Id = v.Item1, Name = v.Item1, DisplayName = v.Item1 }, VariableType = v.Item2 });
            }

            using (var session = new FormServiceSession())
            {
                FormBuilderFactory.CreateFormBuilder(FormType.MFPTakeActivity, step).GenerateForm(FormServiceSession.Id);

                // Assert.Single fails unless exactly one form was saved.
                var tablet = Assert.IsType<MFPTakeActivityForm>(Assert.Single(session.Saved).TabletForm);
                // Control names are the variable id plus "_input". Bool maps to a check box and
                // Date to a calendar. Double, String and Currency map to text boxes of Decimal,
                // Unstructured and Amount field types.
                Assert.IsType<TouchCheckBoxControl>(tablet.GetFormControl("Paid_input"));
                Assert.IsType<TouchCalendarControl>(tablet.GetFormControl("Due_input"));
                Assert.Equal(FieldTypesTextBox.Decimal, Assert.IsType<TouchTextBoxControl>(tablet.GetFormControl("Rate_input")).FieldType);
                Assert.Equal(FieldTypesTextBox.Unstructured, Assert.IsType<TouchTextBoxControl>(tablet.GetFormControl("Note_input")).FieldType);
                Assert.Equal(FieldTypesTextBox.Amount, Assert.IsType<TouchTextBoxControl>(tablet.GetFormControl("Fee_input")).FieldType);
            }
        }

        [Fact]
        public void TheMFPScanCreateNewJobFormIsSavedThroughTheFormServiceWithABoolVariablesCheckBoxItsLoadEventAndStartPauseAndClearKeysWired()
        {
            // One capture-enabled process, Claims, with no input variables in the build data; its
            // variables come from the process service below.
            var data = new BuildCNJFormData
            {
                Processes = new ProcessSummaryCollection { new ProcessSummary { Identity = new ProcessIdentity { Id = "0123456789ABCDEF0123456789ABCDEF", Name = "Claims" }, CaptureEnabled = true } },
                InputVariables = new VariableCollection(),
            };

            using (var session = new FormServiceSession())
            {
                var paid = new JobVariable { Id = "PAID", DisplayName = "Paid", VariableType = VariableType.Bool, Value = "False" };
                // The session's hosted ProcessService returns a single Bool variable, PAID, from
                // GetProcessInitialization2. It returns capture settings with an empty
                // classification group identity.
                session.Services.Host<IProcessService>("ProcessService").On("GetProcessInitialization2", a => new ProcessInitialization { InputVariables = new JobVariableCollection { paid } })
                    .On("GetProcessCaptureSettings", a => new ProcessCaptureSettings { ClassificationGroup = new ClassificationGroupIdentity() });
                FormBuilderFactory.CreateFormBuilder(FormType.MFPScanCreateNewJob, data).GenerateForm(FormServiceSession.Id);

                var tablet = Assert.IsType<MFPScanCNJForm>(Assert.Single(session.Saved).TabletForm);
                Assert.Contains(tablet.GetAllControlsOfForm(), c => c.Name == "buttonScan");
                // Here the check box is named by the variable id alone, with no "_input" suffix.
                Assert.IsType<TouchCheckBoxControl>(tablet.GetFormControl("PAID"));
                // Find returns the first event of the given type, or null when there is none, in
                // which case reading Actions throws and the test fails. The Start key has two
                // actions and the Clear key one.
                Assert.Equal(2, tablet.FormEvents.Find(e => e.EventType == FormEventType.MFPStartButtonPressed).Actions.Count);
                Assert.Single(tablet.FormEvents.Find(e => e.EventType == FormEventType.MFPClearButtonPressed).Actions);
                Assert.Equal("GetScanVrsProfile", Assert.Single(tablet.FormEvents.Find(e => e.EventType == FormEventType.Loaded).Actions).Identity.Name);
                // Pause actions are compared in order: TerminateJob comes before RedirectToOrigin.
                Assert.Equal(new[] { "TerminateJob", "RedirectToOrigin" }, tablet.FormEvents.Find(e => e.EventType == FormEventType.MFPPauseButtonPressed).Actions.Select(x => x.Identity.Name));
            }
        }
    }
}
