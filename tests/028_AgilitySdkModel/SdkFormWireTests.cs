/*
 * Sends SDK forms through the generated SDK client over HTTP to a hosted SDK form service and
 * reads each one back. It then compares form classes and a flat list of controls and events before
 * and after. The core side is a session whose GetForm answers with the last saved form, so each
 * save must be followed by its own read before the next save. WithControls builds the forms, and
 * ControlsAndEvents turns a form into strings such as TextBoxControl c0, or c0 followed by an
 * event type.
 */
using System;
using System.Linq;
using System.ServiceModel;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Forms.Controls;
using Agility.Sdk.Model.Forms.Controls.CaptureControls;
using Tests.Common;
using Tests.Core;
using Xunit;
using SdkFormService = Agility.Sdk.Services.FormService;

namespace Tests.SdkModel
{
    /// <summary>
    /// SDK forms saved and read back through the SDK client (084) and the SDK form service (002) over WCF, at the
    /// client's address of tests/App.config; 002 calls the core's form service at a local listener, which answers
    /// GetForm with the core form last saved through it.
    /// </summary>
    [Collection("Repositories")]
    public class SdkFormWireTests
    {
        private static Form[] SaveAndReadBack(params Form[] forms)
        {
            // The core session and the SDK listener both live only inside this block, so every
            // save and read must finish before it closes.
            using (var session = new FormServiceSession())
            using (var sdk = new CoreServiceListener("http://localhost:18484/sdk/").Host<Agility.Sdk.Model.Interfaces.Services.IFormService>("FormService"))
            {
                // Answers every core GetForm with the most recent save, whatever identity is asked
                // for.
                session.Services.On("GetForm", a => session.Saved.Last());
                // The SDK listener forwards SaveForm and GetForm, with the call's arguments, to
                // new SDK FormService instances.
                sdk.On("SaveForm", a => new SdkFormService().SaveForm((string)a[0], (Form)a[1])).On("GetForm", a => new SdkFormService().GetForm((string)a[0], (FormIdentity)a[1]));
                // MaxReceivedMessageSize is raised to int.MaxValue so that a reply carrying a form
                // with its controls and events is not cut off by the binding's default limit.
                var client = new TaldeRo.Sdk.FormService(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue });
                // ToArray forces the deferred Select to run here, inside the using block; left
                // lazy, the saves and reads would run after the listener and session were
                // disposed.
                return forms.Select(form =>
                {
                    client.SaveForm(FormServiceSession.Id, form);
                    return client.GetForm(FormServiceSession.Id, form.FormIdentity);
                }).ToArray();
            }
        }

        /// <summary>The form with the controls given in one cell, each with the events it creates.</summary>
        private static Form WithControls(Form form, params Func<FormIdentity, FormControl>[] controls)
        {
            form.FormIdentity.Name = "Claims";
            var cell = new Cell();
            foreach (var create in controls)
            {
                // Name and Id both come from the cell's control count before each add, giving c0,
                // c1, c2 in the order of the arguments.
                FormControl control = create(form.FormIdentity);
                control.Name = control.Id = "c" + cell.CellControls.Count;
                control.CreateEvents();
                cell.CellControls.Add(control);
            }

            form.Columns = new FormColumnCollection { new FormColumn { Rows = new RowCollection { new Row { Cells = new CellCollection { cell } } } } };
            return form;
        }

        /// <summary>
        /// Lists the form's events first, then each control in column, row and cell order, as its
        /// class and name followed by one entry per control event. Both sides come out in the same
        /// order, so Assert.Equal can compare the arrays directly.
        /// </summary>
        private static string[] ControlsAndEvents(Form form) =>
            form.FormEvents.Select(e => "form " + e.EventType).Concat(form.Columns.SelectMany(c => c.Rows).SelectMany(r => r.Cells).SelectMany(c => c.CellControls)
                .SelectMany(c => new[] { c.GetType().Name + " " + c.Name }.Concat(c.FormControlEvents.Select(e => c.Name + " " + e.EventType)))).ToArray();

        [Fact]
        public void AnSdkFormOfEachKindCrossesTheWireWithItsControlsAndEvents()
        {
            // Distinct keeps one form per numeric form type value, and each form gets a text box
            // and a button.
            Form[] forms = typeof(Agility.Sdk.Model.FormType).GetFields().Select(f => (short)f.GetValue(null)).Distinct()
                .Select(type => WithControls(FormFactory.CreateForm(type, "Claims"), f => new TextBoxControl(f), f => new ButtonControl(f))).ToArray();

            Form[] readBack = SaveAndReadBack(forms);

            Assert.Equal(forms.Select(f => f.GetType()), readBack.Select(f => f.GetType()));
            Assert.Equal(forms.Select(ControlsAndEvents), readBack.Select(ControlsAndEvents));
        }

        [Fact]
        public void AFormWithADocumentReviewControlIsReadBackWithItsOtherControlsAndEvents()
        {
            Form form = WithControls(FormFactory.CreateForm(Agility.Sdk.Model.FormType.CaptureDocumentReviewActivity, "Review"), f => new TextBoxControl(f),
                f => new DocumentReviewCaptureControl(f) { VariablesView = new CaptureVariablesView { Columns = new FormColumnCollection() } }, f => new ButtonControl(f));

            Form readBack = SaveAndReadBack(form).Single();

            // The expected list drops every entry containing c1, which is the document review
            // control and its events. What remains, the form events plus c0 and c2 with their
            // events, must match the read-back.
            Assert.Equal(ControlsAndEvents(form).Where(e => !e.Contains("c1")), ControlsAndEvents(readBack));
        }
    }
}
