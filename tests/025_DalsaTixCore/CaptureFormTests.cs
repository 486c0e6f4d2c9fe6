/*
 * Generates capture forms through FormBuilderFactory inside a FormServiceSession, which collects
 * each form the builders save, and checks which forms and controls come out. Activity forms
 * (validation, verification, document review) are built from one quick-app activity node.
 * Document-type and folder-type builds ask the capture configuration service for the type and
 * yield four forms each. Each of those forms is also sent through XML and read back to check every
 * field's control. One case checks the error for an input variable without a display name, and the
 * device scan create-new-job form is checked for the actions on its form and field events.
 */
using System.Linq;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using Tests.Common;
using Xunit;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

namespace Tests.Core
{
    /// <summary>
    /// Shares the Repositories collection with the other activity tests, so none of these classes
    /// run at the same time.
    /// </summary>
    [Collection("Repositories")]
    public class CaptureFormTests
    {
        /// <summary>
        /// Builds one used quick-app activity node with the given name in process "Claims", whose
        /// single input is a document variable; the name reappears in errors such as
        /// "ServerExecuteAction_FormInvalid: Check".
        /// </summary>
        private static CaptureActivityNodeHelperCollection QuickAppActivity(string name)
        {
            // The display name is set here; a variable without one stops the form build, as the
            // test that adds "REF" shows.
            var document = new Variable { VariableType = VariableType.Document, Identity = new VariableIdentity { Id = "DOC", Name = "Doc", DisplayName = "Document" } };
            return new CaptureActivityNodeHelperCollection
            {
                new CaptureActivityNodeHelper
                {
                    UseNode = true,
                    IsQuickApp = true,
                    Node = new NodeSummary { Identity = new NodeIdentity { Id = 4, Name = name } },
                    Process = new ProcessIdentity { Id = "5A1C6E0F2B3D4A5B8C9D0E1F2A3B4C5D", Name = "Claims" },
                    InputVariables = new VariableCollection { document },
                    OutputVariables = new VariableCollection(),
                },
            };
        }

        /// <summary>
        /// Table fields need a TableField instance, and every other type gets a SimpleField.
        /// </summary>
        private static CaptureField Field(string id, string name, CaptureFieldType type)
        {
            var field = type == CaptureFieldType.Table ? new TableField() : (CaptureField)new SimpleField();
            field.Identity = new FieldIdentity { Id = id, Name = name };
            field.Name = name;
            field.FieldType = type;
            // Each field is marked for verification display, yet table fields still stay off
            // verification forms.
            field.Verification.IsVerificationDisplayField = true;
            return field;
        }

        [Fact]
        public void TheCaptureValidationVerificationAndReviewActivityFormsAreSavedWithTheirCaptureControls()
        {
            // Builders save through the session opened here, and its Saved list holds the forms in
            // build order.
            using (var session = new FormServiceSession())
            {
                // The three builds run in this order, so saved[0], saved[1] and saved[2] are the
                // validation, verification and review forms.
                FormBuilderFactory.CreateFormBuilder(FormType.CaptureValidation, new BuildValidationFormData { Nodes = QuickAppActivity("Check") }).GenerateForm(FormServiceSession.Id);
                FormBuilderFactory.CreateFormBuilder(FormType.CaptureVerification, new BuildVerificationFormData { Nodes = QuickAppActivity("Verify") }).GenerateForm(FormServiceSession.Id);
                FormBuilderFactory.CreateFormBuilder(FormType.CaptureDocumentReview, new BuildDocReviewFormData { CaptureActivities = QuickAppActivity("Review") }).GenerateForm(FormServiceSession.Id);

                var saved = session.Saved;
                Assert.Equal(3, saved.Count);
                Assert.IsType<ValidationCaptureControl>(Assert.IsType<CaptureValidationActivityForm>(saved[0]).GetFormControl("ValidationControl"));
                // The verification control is searched for among all controls of the form rather
                // than by name, and exactly one is expected.
                Assert.Single(Assert.IsType<CaptureVerificationActivityForm>(saved[1]).GetAllControlsOfForm().OfType<VerificationCaptureControl>());
                Assert.IsType<DocumentReviewCaptureControl>(Assert.IsType<CaptureDocumentReviewActivityForm>(saved[2]).GetFormControl("DocumentReviewControl"));
            }
        }

        [Fact]
        public void ADocumentTypesScanValidationVerificationAndReviewFormsAreSavedAndStoredWithTheControlOfEachFieldsType()
        {
            Repositories.Register<IFormRepository>();
            // Document type D1, version 1, has parent D0 and one field group of four fields, one
            // for each field type checked below.
            var invoice = new DocumentType { ParentDocumentType = new DocumentTypeIdentity { Id = "D0" } };
            invoice.Identity = new DocumentTypeIdentity { Id = "D1", Name = "Invoice", Version = 1 };
            var fields = new FieldGroup { Name = "Main" };
            fields.Fields.Add(Field("F1", "Number", CaptureFieldType.Text));
            fields.Fields.Add(Field("F2", "Paid", CaptureFieldType.Boolean));
            fields.Fields.Add(Field("F3", "Currency", CaptureFieldType.Choice));
            fields.Fields.Add(Field("F4", "Lines", CaptureFieldType.Table));
            invoice.FieldGroups.Add(fields);
            // All four forms are requested; for a document type the scan form comes out as
            // ManagedDocument, and for the folder type below as ScanForm.
            var data = new BuildDocumentTypeFormData { CreateScanForm = true, CreateValidationForm = true, CreateVerificationForm = true, CreateDocumentReviewForm = true };
            data.DocumentTypes = new DocumentTypeIdentityCollection { invoice.Identity };

            using (var session = new FormServiceSession())
            {
                // Every GetDocumentType2 call returns the invoice.
                session.Services.Host<ICaptureConfigurationService>("CaptureConfigurationService").On("GetDocumentType2", a => invoice);
                FormBuilderFactory.CreateFormBuilder(FormType.DocumentTypeCapture, data).GenerateForm(FormServiceSession.Id);

                var saved = session.Saved;
                Assert.Equal(new[] { FormType.ManagedDocument, FormType.ValidationForm, FormType.VerificationForm, FormType.DocumentReviewForm }, saved.Select(f => f.FormType).ToArray());
                // Each form as the store keeps and reads it (017 AddForm / GetForm).
                foreach (var form in saved.Select(f => Assert.IsType<DocumentForm>(FormFactory.CreateFormBasedOnTypeAndData(f.FormType, FormFactory.ConvertFormToXml(f)))))
                {
                    // Field types map to controls found by field id: Text to a text field, Boolean
                    // to a check box and Choice to a combo box.
                    Assert.IsType<TextFieldCaptureControl>(form.GetFormControlUsingId("F1"));
                    Assert.IsType<CheckBoxCaptureControl>(form.GetFormControlUsingId("F2"));
                    Assert.IsType<ComboBoxCaptureControl>(form.GetFormControlUsingId("F3"));
                    // Table fields are left off verification forms.
                    Assert.Equal(form.FormType != FormType.VerificationForm, form.GetFormControlUsingId("F4") is TableCaptureControl);
                }
            }
        }

        [Fact]
        public void AFolderTypesScanValidationVerificationAndReviewFormsAreSavedAndStoredWithTheCaptureControlOfEachFieldsType()
        {
            Repositories.Register<IFormRepository>();
            Repositories.Register<ITransConfigRepository>();
            var claim = new FolderType { Name = "Claim" };
            claim.Identity = new FolderTypeIdentity { Id = "FT1", Name = "Claim", Version = 1 };
            var fields = new FieldGroup { Name = "Main", Identity = new FieldGroupIdentity { Id = "G1" } };
            fields.Fields.Add(Field("F1", "Number", CaptureFieldType.Text));
            fields.Fields.Add(Field("F2", "Paid", CaptureFieldType.Boolean));
            fields.Fields.Add(Field("F3", "Currency", CaptureFieldType.Choice));
            fields.Fields.Add(Field("F4", "Lines", CaptureFieldType.Table));
            claim.FieldGroups.Add(fields);
            // The folder is passed as a summary holding only its identity, and the full type comes
            // from GetFolderType below.
            var data = new BuildFolderFormData { CreateScanForm = true, CreateValidationForm = true, CreateVerificationForm = true, CreateDocumentReviewForm = true, Folders = new FolderTypeSummaryCollection { new FolderTypeSummary { Identity = claim.Identity } } };

            using (var session = new FormServiceSession())
            {
                // GetFolderType returns the claim for any argument.
                session.Services.Host<ICaptureConfigurationService>("CaptureConfigurationService").On("GetFolderType", a => claim);
                try
                {
                    FormBuilderFactory.CreateFormBuilder(FormType.FolderTypeCapture, data).GenerateForm(FormServiceSession.Id);
                }
                finally
                {
                    // The capture store stand-in must not outlive this test (the capture store factory test resolves the real one).
                    DependencyInjector.Uninitialize();
                }

                var saved = session.Saved;
                // These are the same four forms as for a document type, except that the first is a
                // ScanForm; all four read back as FolderForm.
                Assert.Equal(new[] { FormType.ScanForm, FormType.ValidationForm, FormType.VerificationForm, FormType.DocumentReviewForm }, saved.Select(f => f.FormType).ToArray());
                foreach (var form in saved.Select(f => Assert.IsType<FolderForm>(FormFactory.CreateFormBasedOnTypeAndData(f.FormType, FormFactory.ConvertFormToXml(f)))))
                {
                    Assert.IsType<TextFieldCaptureControl>(form.GetFormControlUsingId("F1"));
                    Assert.IsType<CheckBoxCaptureControl>(form.GetFormControlUsingId("F2"));
                    Assert.IsType<ComboBoxCaptureControl>(form.GetFormControlUsingId("F3"));
                    Assert.Equal(form.FormType != FormType.VerificationForm, form.GetFormControlUsingId("F4") is TableCaptureControl);
                }
            }
        }

        [Fact]
        public void AnActivityVariableWithoutADisplayNameStopsTheCaptureFormWithAMessageNamingTheStep()
        {
            var nodes = QuickAppActivity("Check");
            // The added string variable has an id and a name but no display name.
            nodes[0].InputVariables.Add(new Variable { VariableType = VariableType.String, Identity = new VariableIdentity { Id = "REF", Name = "Ref" } });
            using (new FormServiceSession())
            {
                var error = Assert.Throws<UserException>(() => FormBuilderFactory.CreateFormBuilder(FormType.CaptureValidation, new BuildValidationFormData { Nodes = nodes }).GenerateForm(FormServiceSession.Id));
                // The message ends with the node name given to QuickAppActivity.
                Assert.Equal("ServerExecuteAction_FormInvalid: Check", error.Message);
            }
        }

        /// <summary>
        /// Builds the device scan create-new-job form for one capture-enabled process and returns
        /// the single form saved, so each caller gets a fresh build.
        /// </summary>
        private static CaptureDORDALIXScanCNJForm DeviceScanCreateNewJobForm()
        {
            var invoice = new DocumentType { ParentDocumentType = new DocumentTypeIdentity { Id = "D0" } };
            invoice.Identity = new DocumentTypeIdentity { Id = "D1", Name = "Invoice" };
            var fields = new FieldGroup { Name = "Main" };
            fields.Fields.Add(Field("F1", "Number", CaptureFieldType.Text));
            invoice.FieldGroups.Add(fields);
            // The document variable's value names document type D1, the invoice that
            // GetDocumentType2 returns.
            var document = new JobVariable { Id = "DOC", VariableType = VariableType.Document, Value = "<DocumentVariableValue><DocumentType>D1</DocumentType></DocumentVariableValue>" };
            var data = new BuildScanCNJFormData { Processes = new ProcessSummaryCollection { new ProcessSummary { Identity = new ProcessIdentity { Id = "0123456789ABCDEF0123456789ABCDEF", Name = "Claims" }, CaptureEnabled = true } } };

            using (var session = new FormServiceSession())
            {
                // The process service supplies the process's input variables, here only the
                // document, and capture settings with an empty classification group.
                session.Services.Host<IProcessService>("ProcessService").On("GetProcessInitialization2", a => new ProcessInitialization { InputVariables = new JobVariableCollection { document } })
                    .On("GetProcessCaptureSettings", a => new ProcessCaptureSettings { ClassificationGroup = new ClassificationGroupIdentity() });
                session.Services.Host<ICaptureConfigurationService>("CaptureConfigurationService").On("GetDocumentType2", a => invoice);
                FormBuilderFactory.CreateFormBuilder(FormType.DordalixScanCreateNewJob, data).GenerateForm(FormServiceSession.Id);

                return Assert.IsType<CaptureDORDALIXScanCNJForm>(Assert.Single(session.Saved));
            }
        }

        [Fact]
        public void TheDeviceScanCreateNewJobFormHangsItsJobAndFieldValidationActionsOnTheFormsEvents()
        {
            var form = DeviceScanCreateNewJobForm();
            // The form's ScanCreateNewJob event holds one action, DeviceScanCreateNewJobAction,
            // and its FormValidate event holds one action named "Validate_" plus the field name
            // "Number".
            Assert.Equal("DeviceScanCreateNewJobAction", Assert.Single(form.FormEvents.Find(e => e.EventType == FormEventType.ScanCreateNewJob).Actions).Identity.Name);
            Assert.Equal("Validate_Number", Assert.Single(form.FormEvents.Find(e => e.EventType == FormEventType.FormValidate).Actions).Identity.Name);
        }

        [Fact]
        public void TheDeviceScanCreateNewJobFormHangsAFieldsValidationOnTheFieldControlsTextChangedAndFieldValidateEvents()
        {
            var field = Assert.IsType<DordalixTextFieldControl>(DeviceScanCreateNewJobForm().GetFormControlUsingId("F1"));
            // Of the field control's events, exactly TextChanged and then FieldValidate carry
            // Validate_Number, in that order.
            Assert.Equal(new[] { FormEventType.TextChanged, FormEventType.FieldValidate }, field.FormControlEvents.Where(e => e.Actions.Any(x => x.Identity.Name == "Validate_Number")).Select(e => e.EventType).ToArray());
        }
    }
}
