/*
 * Adds a language selector to a simple form, round-trips the form through its XML, and checks that
 * the control is rebuilt as a language selector. Server settings are cached while the form is
 * built and converted, and removed before the assertions.
 */
using DalsaTix.Common.Caching;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Server;
using Xunit;

namespace Tests.CoreModel
{
    public class LanguageSelectorControlTests
    {
        [Fact]
        public void ALanguageSelectorAddedToAFormComesBackFromItsXmlAsALanguageSelector()
        {
            ServerSettingsCache.AddItem(new ServerSettings());
            Form form = FormFactory.CreateForm(FormType.SimpleForm, "Orders");
            form.FormIdentity.Id = "5F0C2D7A9C";
            var cell = new Cell { Id = "C1" };
            // The control is created against the form identity, whose id was set just above.
            cell.CellControls.Add(FormControlFactory.CreateControl(form.FormIdentity, FormControlType.LanguageSelector));
            var row = new Row { Id = "R1" };
            row.Cells.Add(cell);
            var column = new FormColumn { Id = "K1" };
            column.Rows.Add(row);
            form.Columns.Add(column);

            Form back;
            try
            {
                // The form is rebuilt through the same factory path that loads a stored form from
                // its type and XML.
                back = FormFactory.CreateFormBasedOnTypeAndData(form.FormType, FormFactory.ConvertFormToXml(form));
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }

            // Single also fails if the cell came back empty or with extra controls.
            FormControl control = Assert.Single(back.Columns[0].Rows[0].Cells[0].CellControls);
            Assert.IsType<LanguageSelectorControl>(control);
            // Both the runtime class and the ControlType property are checked, since either could
            // be wrong on its own.
            Assert.Equal(FormControlType.LanguageSelector, control.ControlType);
        }
    }
}
