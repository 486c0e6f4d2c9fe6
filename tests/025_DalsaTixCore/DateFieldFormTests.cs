/*
 * Builds an MFP scan create-new-job form through FormBuilderFactory for a capture-enabled process
 * whose input variable is a Document of type D1. The process and capture configuration services
 * are faked inside a FormServiceSession. The builder resolves the document type through
 * GetDocumentType2 and turns its fields into tablet controls, which the test finds by field id in
 * the saved form.
 */
using System.Linq;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using Xunit;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

namespace Tests.Core
{
    [Collection("Repositories")]
    public class DateFieldFormTests
    {
        /// <summary>
        /// A process whose job starts with an Invoice document (a text field Vendor and a Date field Due, as the document
        /// type's designer stores them): its MFP scan create-new-job form has a text box for Vendor and a calendar for Due.
        /// </summary>
        [Fact]
        public void TheMFPScanCreateNewJobFormOfADocumentTypeWithADateFieldHasItsCalendar()
        {
            var invoice = new DocumentType();
            invoice.Identity = new DocumentTypeIdentity { Id = "D1", Name = "Invoice", Version = 1 };
            var fields = new FieldGroup { Name = "Main" };
            fields.Fields.Add(new SimpleField { Identity = new FieldIdentity { Id = "F1", Name = "Vendor" }, Name = "Vendor", FieldType = CaptureFieldType.Text });
            fields.Fields.Add(new SimpleField { Identity = new FieldIdentity { Id = "F2", Name = "Due" }, Name = "Due", FieldType = CaptureFieldType.Date });
            invoice.FieldGroups.Add(fields);
            // CaptureEnabled has to be true; with it false, the same build saves no form and
            // returns an error instead.
            var data = new BuildCNJFormData
            {
                Processes = new ProcessSummaryCollection { new ProcessSummary { Identity = new ProcessIdentity { Id = "0123456789ABCDEF0123456789ABCDEF", Name = "Invoices" }, CaptureEnabled = true } },
                InputVariables = new VariableCollection(),
            };

            using (var session = new FormServiceSession())
            {
                // The value is the DocumentVariableValue serialised as XML, and its DocumentType
                // D1 matches the Id of invoice, which is how the builder reaches Vendor and Due.
                var document = new JobVariable { Id = "DOC", DisplayName = "Doc", VariableType = VariableType.Document, Value = new DocumentVariableValue { DocumentType = "D1" }.GetValue(DataFormat.Xml) };
                // GetProcessCaptureSettings has to answer as well, here with an empty
                // classification group identity.
                session.Services.Host<IProcessService>("ProcessService").On("GetProcessInitialization2", a => new ProcessInitialization { InputVariables = new JobVariableCollection { document } })
                    .On("GetProcessCaptureSettings", a => new ProcessCaptureSettings { ClassificationGroup = new ClassificationGroupIdentity() });
                // Every GetDocumentType2 call returns invoice, whatever its arguments.
                session.Services.Host<ICaptureConfigurationService>("CaptureConfigurationService").On("GetDocumentType2", a => invoice);
                FormBuilderFactory.CreateFormBuilder(FormType.MFPScanCreateNewJob, data).GenerateForm(FormServiceSession.Id);

                // Controls are looked up by the fields' identity Ids, F1 and F2, which the builder
                // uses as control ids.
                var controls = Assert.IsType<MFPScanCNJForm>(Assert.Single(session.Saved).TabletForm).GetAllControlsOfForm();
                Assert.IsType<TouchTextBoxControl>(controls.Single(c => c.Id == "F1"));
                Assert.IsType<TouchCalendarControl>(controls.Single(c => c.Id == "F2"));
            }
        }
    }
}
