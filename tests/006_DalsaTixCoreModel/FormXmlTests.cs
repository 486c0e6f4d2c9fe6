/*
 * Round-trips a simple form with three controls through its XML and checks that the controls come
 * back in order with their concrete types. A separate test checks how a capture control's toolbar
 * settings setter treats settings that lack undocked viewer commands.
 */
using DalsaTix.Common.Caching;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Server;
using Xunit;

namespace Tests.CoreModel
{
    public class FormXmlTests
    {
        [Fact]
        public void AFormWithControlsGoesToItsXmlAndBackWithTheControls()
        {
            // Cells and controls take their defaults from the server settings, also when the XML is read.
            ServerSettingsCache.AddItem(new ServerSettings());
            // The form id is set before any control is created, because each control is created
            // against the form's identity.
            Form form = FormFactory.CreateForm(FormType.SimpleForm, "Orders");
            form.FormIdentity.Id = "5F0C2D7A9B";
            var cell = new Cell { Id = "C1" };
            // The three control types are added in a set order, and the assertion below depends on
            // that order.
            cell.CellControls.Add(FormControlFactory.CreateControl(form.FormIdentity, FormControlType.TextBox));
            cell.CellControls.Add(FormControlFactory.CreateControl(form.FormIdentity, FormControlType.CaptureCheckBox));
            cell.CellControls.Add(FormControlFactory.CreateControl(form.FormIdentity, FormControlType.WorkQueue));
            var row = new Row { Id = "R1" };
            row.Cells.Add(cell);
            var column = new FormColumn { Id = "K1" };
            column.Rows.Add(row);
            form.Columns.Add(column);

            Form back;
            try
            {
                // Only the XML round trip sits inside the try, and the cache entry is removed
                // right after it.
                back = FormFactory.CreateFormBasedOnTypeAndData(form.FormType, FormFactory.ConvertFormToXml(form));
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }

            Assert.IsType<SimpleForm>(back);
            // Assert.Collection checks both the count and the order: exactly three controls, with
            // the capture checkbox coming back as CheckBoxCaptureControl.
            Assert.Collection(back.Columns[0].Rows[0].Cells[0].CellControls,
                control => Assert.IsType<TextBoxControl>(control),
                control => Assert.IsType<CheckBoxCaptureControl>(control),
                control => Assert.IsType<WorkQueueControl>(control));
        }

        [Fact]
        public void ACaptureControlKeepsItsUndockedViewerCommandsWhenSettingsWithoutThemAreAssigned()
        {
            var control = new CaptureFormControl();

            // First a settings object whose undocked command list is null is assigned, then a
            // freshly built one.
            control.ToolBarSettings = new ToolBarSettings { UndockedImageViewerToolBarCommands = null };
            control.ToolBarSettings = new ToolBarSettings();

            // The control's getter must still return a non-empty list after both assignments.
            Assert.NotEmpty(control.ToolBarSettings.UndockedImageViewerToolBarCommands);
        }
    }
}
