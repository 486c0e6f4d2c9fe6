/*
 * Runs the form builders from FormBuilderFactory inside a FormServiceSession. The session's
 * Services fakes the process, capture configuration and form-save services, and its Saved list
 * records each form a builder stores. The tests check two outcomes: the BuildFormResultCollection
 * a build returns, which is empty on success and carries error messages otherwise, and the forms
 * saved, including the tablet form an MFP build attaches. Claims and Orders produce the
 * create-new-job and work-queue build data that several tests share. The regeneration tests feed
 * an existing form back through RegenerateForm.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DalsaTix.Common;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Events;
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
    /// <summary>
    /// Forms built and regenerated through the form builders as the form service runs them: the
    /// results they hand back and the forms they save.
    /// </summary>
    [Collection("Repositories")]
    public class FormBuilderGenerationMendsTests
    {
        /// <summary>
        /// One process with the given CaptureEnabled flag and a fixed id, and no input variables.
        /// </summary>
        private static BuildCNJFormData Claims(bool captureEnabled) => new BuildCNJFormData
        {
            Processes = new ProcessSummaryCollection { new ProcessSummary { Identity = new ProcessIdentity { Id = "0123456789ABCDEF0123456789ABCDEF", Name = "Claims" }, CaptureEnabled = captureEnabled } },
            InputVariables = new VariableCollection(),
        };

        /// <summary>
        /// One JobId column marked as the default, shown or hidden according to useColumn.
        /// </summary>
        private static BuildWorkQueueFormData Orders(bool useColumn) => new BuildWorkQueueFormData
        {
            WorkType = new WorkQueueDefinitionIdentity { Id = "W1", Name = "Orders" },
            WorkQueueColumns = new WorkQueueColumnIdentityCollection { new WorkQueueColumnIdentity { Name = "JobId", DisplayName = "Job", UseColumn = useColumn, IsDefaultColumn = true, ColumnType = "1" } },
        };

        [Fact]
        public void TheMFPScanCreateNewJobBuildOfAProcessWithoutCaptureReturnsItsErrorAndSavesNoForm()
        {
            using (var session = new FormServiceSession())
            {
                // Capture is off, so the MFP scan build stops and returns one result carrying an
                // error message.
                BuildFormResultCollection results = FormBuilderFactory.CreateFormBuilder(FormType.MFPScanCreateNewJob, Claims(false)).GenerateForm(FormServiceSession.Id);

                Assert.Empty(session.Saved);
                Assert.False(string.IsNullOrEmpty(Assert.Single(results).ErrorMessage));
            }
        }

        [Fact]
        public void TheMFPScanCreateNewJobFormGetsATextBoxForAStringInputVariableThatHasNoValue()
        {
            using (var session = new FormServiceSession())
            {
                // No Value is set, which is the case the text box must handle by staying empty.
                var note = new JobVariable { Id = "NOTE", DisplayName = "Note", VariableType = VariableType.String };
                session.Services.Host<IProcessService>("ProcessService").On("GetProcessInitialization2", a => new ProcessInitialization { InputVariables = new JobVariableCollection { note } })
                    .On("GetProcessCaptureSettings", a => new ProcessCaptureSettings { ClassificationGroup = new ClassificationGroupIdentity() });
                BuildFormResultCollection results = FormBuilderFactory.CreateFormBuilder(FormType.MFPScanCreateNewJob, Claims(true)).GenerateForm(FormServiceSession.Id);

                // An empty result collection means the build succeeded.
                Assert.Empty(results);
                var tablet = Assert.IsType<MFPScanCNJForm>(Assert.Single(session.Saved).TabletForm);
                // IsAssignableFrom accepts any TextBoxControl subtype for the NOTE control; its
                // Text has to be null or empty.
                Assert.True(string.IsNullOrEmpty(Assert.IsAssignableFrom<TextBoxControl>(tablet.GetFormControl("NOTE")).Text));
            }
        }

        [Fact]
        public void TheMFPWorkQueueFormIsBuiltWhenNoneOfItsColumnsIsShown()
        {
            // The activity repository only has to be registered; no call on it is set up.
            Repositories.Register<IActivityRepository>();
            using (var session = new FormServiceSession())
            {
                // With useColumn false the form has no shown column, yet it must still hold a
                // touch table.
                FormBuilderFactory.CreateFormBuilder(FormType.MFPWorkQueue, Orders(false)).GenerateForm(FormServiceSession.Id);

                Assert.Contains(Assert.IsType<MFPWorkQueueForm>(Assert.Single(session.Saved).TabletForm).GetAllControlsOfForm(), c => c is TouchTableControl);
            }
        }

        [Fact]
        public void TheMFPWorkQueueFormPlacesTheRefreshButtonCellAfterItsSpacerCell()
        {
            Repositories.Register<IActivityRepository>();
            using (var session = new FormServiceSession())
            {
                FormBuilderFactory.CreateFormBuilder(FormType.MFPWorkQueue, Orders(true)).GenerateForm(FormServiceSession.Id);

                var cells = Assert.IsType<MFPWorkQueueForm>(Assert.Single(session.Saved).TabletForm).GetAllCellControlsInForm();
                // The spacer cell gets DisplayIndex 0 and the refresh icon cell 1, so the icon
                // comes after the spacer.
                Assert.Equal(new[] { 0, 1 }, new[] { "refreshCellDummy", "refreshIconCell" }.Select(name => (int)cells.Single(c => c.Name == name).DisplayIndex).ToArray());
            }
        }

        [Fact]
        public void TheDesktopTakeActivityFormWithTheDesktopFormIncludedIsSavedAsItIsWhenNoFormIsStoredForTheStep()
        {
            Repositories.Register<IActivityRepository>();
            Repositories.Register<IProcessRepository>();
            // GetNodes and GetVariables2 return empty collections, so the builder works only from
            // the helper's own variables.
            Repositories.Register<INodeRepository>().On("GetNodes", a => new NodeSummaryCollection());
            Repositories.Register<IVariableRepository>().On("GetVariables2", a => new VariableCollection());
            // The input variable LABEL has to become a control named LABEL_input on the saved
            // form.
            var review = new TakeActivityProcessActivityHelper
            {
                ProcessIdentity = new ProcessIdentity { Id = "5A1C6E0F2B3D4A5B8C9D0E1F2A3B4C5D", Name = "Loans" },
                Activity = new NodeIdentity { Id = 3, Name = "Review" },
                InputVariables = new VariableCollection { new Variable { Identity = new VariableIdentity { Id = "LABEL", Name = "LABEL", DisplayName = "Label" }, VariableType = VariableType.String } },
                OutputVariables = new VariableCollection(),
            };
            // IncludeDesktopForm is true and there is a single activity, so exactly one form is
            // expected to be saved.
            var data = new BuildTakeActivityFormData { IncludeDesktopForm = true, Activities = new ObservableCollection<TakeActivityProcessActivityHelper> { review } };

            using (var session = new FormServiceSession())
            {
                FormBuilderFactory.CreateFormBuilder(FormType.NewActivity, data).GenerateForm(FormServiceSession.Id);

                Form form = Assert.Single(session.Saved);
                Assert.NotNull(form.GetFormControl("LABEL_input"));
                // The saved form is desktop only: it has no tablet form and its primary target is
                // not the tablet.
                Assert.Null(form.TabletForm);
                Assert.NotEqual(FormTargetDevice.Tablet, form.PrimaryForm);
            }
        }

        [Fact]
        public void TheMFPFormOfAFormPointReportsASaveTheFormServiceRefuses()
        {
            using (var session = new FormServiceSession())
            {
                // Every SaveForm call throws, so the builder's save fails.
                session.Services.On("SaveForm", a => throw new InvalidOperationException("The form store is not available."));
                BuildFormResultCollection results = FormBuilderFactory.CreateFormBuilder(FormType.MFPFormPoint, new BuildFormData { FormIdentity = new FormIdentity { Name = "Lobby" } }).GenerateForm(FormServiceSession.Id);

                // The exception's message is carried into the result's ErrorMessage, not thrown
                // out of GenerateForm.
                Assert.Contains("The form store is not available.", Assert.Single(results).ErrorMessage);
            }
        }

        [Fact]
        public void RegeneratingADocumentFormWhoseDocumentTypeIsNoLongerFoundSavesNothingAndReturnsAResult()
        {
            Repositories.Register<IFormRepository>();
            // The document form refers to capture document type D1.
            var form = new DocumentForm { CaptureReferenceId = "D1", FormType = FormType.ManagedDocument };
            form.FormIdentity = new FormIdentity { Id = "F1", Name = "Invoice_Scan", Version = 1 };

            using (var session = new FormServiceSession())
            {
                // The capture configuration service is hosted with no calls set up, so document
                // type D1 is not found.
                session.Services.Host<ICaptureConfigurationService>("CaptureConfigurationService");
                // RegenerateForm still returns a result object even though it saves no form.
                RegenerateFormsResult result = FormBuilderFactory.CreateFormBuilder(FormType.DocumentTypeCapture, new BuildDocumentTypeFormData()).RegenerateForm(FormServiceSession.Id, form, new RegenerateFormOptions());

                Assert.NotNull(result);
                Assert.Empty(session.Saved);
            }
        }

        [Fact]
        public void RegeneratingACreateNewJobFormWhoseButtonNoLongerCreatesTheJobPutsTheDocumentUploadBackOnTheButton()
        {
            // GetMapTypeAndVersion answers ProcessType.New for every process.
            Repositories.Register<IProcessRepository>().On("GetMapTypeAndVersion", a => ProcessType.New);
            var data = new BuildCNJFormData
            {
                Processes = new ProcessSummaryCollection { new ProcessSummary { Identity = new ProcessIdentity { Id = "0123456789ABCDEF0123456789ABCDEF", Name = "Claims" } } },
            };

            using (var session = new FormServiceSession())
            using (new RecordingDatabase())
            {
                // One Document input variable of type D1; the builder gives the create button an
                // upload action for it named fileUpload_for_DOC.
                var inputs = new JobVariableCollection
                {
                    new JobVariable { Id = "DOC", DisplayName = "Doc", VariableType = VariableType.Document, Value = new DocumentVariableValue { DocumentType = "D1" }.GetValue(DataFormat.Xml) },
                };
                session.Services.Host<IProcessService>("ProcessService").On("GetProcessInitialization2", a => new ProcessInitialization { InputVariables = inputs });
                FormBuilderFactory.CreateFormBuilder(FormType.NewJob, data).GenerateForm(FormServiceSession.Id);

                // The designer took every action off the create button's click.
                Form form = Assert.Single(session.Saved);
                // Finds the Clicked event of createNewJobButton on a given form; it is used first
                // on the saved form and then on the regenerated one.
                Func<Form, FormEvent> click = f => f.GetFormControl("createNewJobButton").FormControlEvents.First(e => e.EventType == FormEventType.Clicked);
                // Clearing the actions changes the saved form object in place before it is
                // regenerated.
                click(form).Actions.Clear();
                // With OverwriteExisting true, regeneration saves a second form, read back as
                // session.Saved[1].
                FormBuilderFactory.CreateFormBuilder(FormType.NewJob, data).RegenerateForm(FormServiceSession.Id, form, new RegenerateFormOptions { OverwriteExisting = true });

                // The regenerated button's click holds fileUpload_for_DOC again, rebuilt from the
                // document variable.
                Assert.Contains(click(session.Saved[1]).Actions, a => a.Identity.Name == "fileUpload_for_DOC");
            }
        }
    }
}
