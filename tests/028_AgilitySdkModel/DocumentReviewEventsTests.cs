/*
 * Saves an SDK document review form through the SDK form service, which is routed to a real core
 * form service. It checks the control's events twice: in the form XML written to the recording
 * database, and after the core factory parses that XML again. Events are compared by their numeric
 * type in order, so a dropped, renamed or reordered event fails either check.
 */
using System.Linq;
using System.Xml.Linq;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Forms.Controls.CaptureControls;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Interfaces.Repository;
using Tests.Common;
using Tests.Core;
using Xunit;
using CoreForm = DalsaTix.Core.Model.Forms.Form;
using CoreFormFactory = DalsaTix.Core.Model.Forms.FormFactory;
using CoreFormService = DalsaTix.Core.Services.FormService;
using CoreFormEventType = DalsaTix.Core.Model.Enumerations.FormEventType;
using CoreFormType = DalsaTix.Core.Model.Enumerations.FormType;
using SdkFormService = Agility.Sdk.Services.FormService;

namespace Tests.SdkModel
{
    /// <summary>
    /// An SDK document review activity form holding a document review capture control with the events it
    /// creates, saved through the SDK's form service (002) to the core's (007) on 017's form repository.
    /// </summary>
    [Collection("Repositories")]
    public class DocumentReviewEventsTests
    {
        [Fact]
        public void ADocumentReviewControlsEventsAreStoredAndReadBackUnderTheirOwnNames()
        {
            Form form = FormFactory.CreateForm(Agility.Sdk.Model.FormType.CaptureDocumentReviewActivity, "Review");
            form.FormIdentity.Id = "5E4D3C2B1A0948F7A6B5C4D3E2F1A0B9";
            form.FormIdentity.Version = 1;
            // The variables view is given an empty column collection; CreateEvents then fills
            // FormControlEvents, the list both assertions compare against.
            var control = new DocumentReviewCaptureControl(form.FormIdentity) { Id = "C1", Name = "review", VariablesView = new CaptureVariablesView { Columns = new FormColumnCollection() } };
            control.CreateEvents();
            form.Columns = new FormColumnCollection { new FormColumn { Rows = new RowCollection { new Row { Cells = new CellCollection { new Cell { CellControls = { control } } } } } } };
            try
            {
                using (var session = new FormServiceSession())
                using (var database = new RecordingDatabase())
                {
                    // Stubs the server repository's database version call with a fixed answer for
                    // the save path.
                    Repositories.Register<IServerRepository>().On("GetProductDatabaseVersion", a => "11.2.0.0");
                    // Hands the core SaveForm call that reaches the session to a real core
                    // FormService, so the save goes on to the database layer that
                    // RecordingDatabase captures.
                    session.Services.On("SaveForm", a => new CoreFormService().SaveForm((string)a[0], (CoreForm)a[1], (SaveArtefactOptions)a[2]));

                    new SdkFormService().SaveForm(FormServiceSession.Id, form);

                    // Takes the XML from the @FormData parameter of the UPDATE FORM SET FORM_DATA
                    // command that the save issued.
                    string xml = (string)database.Parameter("UPDATE FORM SET FORM_DATA", "@FormData");
                    var written = XDocument.Parse(xml).Descendants("FormControl").Single(c => (string)c.Element("Name") == "review");
                    // The XML holds each EventType as its enum name, so Enum.Parse on the core
                    // FormEventType turns it back into a number to compare with the SDK event
                    // types.
                    Assert.Equal(control.FormControlEvents.Select(e => (int)e.EventType), written.Element("FormControlEvents").Elements("FormEvent").Select(e => (int)System.Enum.Parse(typeof(CoreFormEventType), (string)e.Element("EventType"))));
                    // Parsing with the core factory for the document review form type checks that
                    // the core can read its own written events, not only that they were written.
                    var readBack = CoreFormFactory.CreateFormBasedOnTypeAndData(CoreFormType.CaptureDocumentReviewActivityForm, xml).GetFormControl("review");
                    Assert.Equal(control.FormControlEvents.Select(e => (int)e.EventType), readBack.FormControlEvents.Select(e => (int)e.EventType));
                }
            }
            finally
            {
                DependencyInjector.Uninitialize();
            }
        }
    }
}
