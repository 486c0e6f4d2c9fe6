/*
 * Tests that FormBuilderFactory builds and saves create-new-job forms for a process whose inputs
 * include a document and a folder. FormServiceSession and RecordingDatabase are opened with using,
 * so both are disposed at the end of each test, and the forms saved during the session collect in
 * session.Saved. The scan test gives the inputs directly in BuildScanCNJFormData. The desktop test
 * takes them from a ProcessService answer and then checks the form's controls and form variables.
 */
using System;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// The scan and the desktop create-new-job forms of a process whose job starts with a document and a folder.
    /// </summary>
    [Collection("Repositories")]
    public class ScanCreateNewJobFormTests
    {
        [Fact]
        public void AProcessWithDocumentAndFolderInputsGetsItsScanCreateNewJobFormBuilt()
        {
            // The process has CaptureEnabled set, and the document and folder values are written
            // as XML with only their type set.
            var data = new BuildScanCNJFormData
            {
                Processes = new ProcessSummaryCollection { new ProcessSummary { Identity = new ProcessIdentity { Id = "0123456789ABCDEF0123456789ABCDEF", Name = "Claims" }, CaptureEnabled = true } },
                InputVariables = new VariableCollection
                {
                    new Variable { Identity = new VariableIdentity { Id = "DOC" }, VariableType = VariableType.Document, Value = new DocumentVariableValue { DocumentType = "D1" }.GetValue(DataFormat.Xml) },
                    new Variable { Identity = new VariableIdentity { Id = "FOLDER" }, VariableType = VariableType.Folder, Value = new FolderVariableValue { FolderType = "F1" }.GetValue(DataFormat.Xml) },
                },
            };

            // GenerateForm gets the static FormServiceSession.Id, not a value read from this
            // session instance.
            using (var session = new FormServiceSession())
            using (new RecordingDatabase())
            {
                // Past the check of the process's inputs the form is built and saved.
                FormBuilderFactory.CreateFormBuilder(FormType.ScanCreateNewJob, data).GenerateForm(FormServiceSession.Id);
                // Exactly one saved form is expected.
                Assert.Single(session.Saved);
            }
        }

        [Fact]
        public void TheDesktopCreateNewJobFormOfAProcessWithBoolDocumentAndFolderInputsHasACheckBoxAndTheirUploadControlsAndFormVariables()
        {
            // Only the process is given here; its inputs come from the process service below.
            var data = new BuildCNJFormData
            {
                Processes = new ProcessSummaryCollection { new ProcessSummary { Identity = new ProcessIdentity { Id = "0123456789ABCDEF0123456789ABCDEF", Name = "Claims" } } },
            };

            using (var session = new FormServiceSession())
            using (new RecordingDatabase())
            {
                // The process's job variables, with the codes a process map gives them.
                var inputs = new JobVariableCollection
                {
                    new JobVariable { Id = "PAID", DisplayName = "Paid", VariableType = VariableType.Bool, Value = "False" },
                    new JobVariable { Id = "DOC", DisplayName = "Doc", VariableType = VariableType.Document, Value = new DocumentVariableValue { DocumentType = "D1" }.GetValue(DataFormat.Xml) },
                    new JobVariable { Id = "FOLDER", DisplayName = "Folder", VariableType = VariableType.Folder, Value = new FolderVariableValue { FolderName = "Claim", FolderType = "F1" }.GetValue(DataFormat.Xml) },
                };
                // Hosts a ProcessService in the session whose GetProcessInitialization2 returns
                // the three job variables whatever its arguments.
                session.Services.Host<IProcessService>("ProcessService").On("GetProcessInitialization2", a => new ProcessInitialization { InputVariables = inputs });
                FormBuilderFactory.CreateFormBuilder(FormType.NewJob, data).GenerateForm(FormServiceSession.Id);

                var form = Assert.Single(session.Saved);
                // The Bool input is expected to become a check box.
                Assert.IsType<CheckBoxControl>(form.GetFormControl("PAID"));
                // The document and folder inputs each get a FileUploadControl, whose DocumentId or
                // FolderLocation names the variable it fills.
                Assert.Equal("DOC", Assert.IsType<FileUploadControl>(form.GetFormControl("DOC")).DocumentId.Name);
                Assert.Equal("FOLDER", Assert.IsType<FileUploadControl>(form.GetFormControl("FOLDER")).FolderLocation.Name);
                // The document and folder inputs are also expected among the form variables, under
                // their ids.
                Assert.Contains(form.FormVariables, v => v.Identity.Name == "DOC");
                Assert.Contains(form.FormVariables, v => v.Identity.Name == "FOLDER");
            }
        }
    }
}
