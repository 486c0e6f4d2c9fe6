/*
 * Builds a touch-enabled simple form holding a touch table with no columns and a mobile action
 * menu, then checks that ensuring field ids and string mappings produces mappings for the menu
 * item text and the table tooltip. Server settings are cached around the whole build and removed
 * in finally.
 */
using DalsaTix.Common;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.ActionMenus;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Server;
using Xunit;

namespace Tests.CoreModel
{
    public class FormStringMappingTests
    {
        [Fact]
        public void ATouchFormsStringsCoverAMenuItemWithoutConfirmationAndATouchTableWithoutColumns()
        {
            ServerSettingsCache.AddItem(new ServerSettings());
            try
            {
                Form form = FormFactory.CreateForm(FormType.SimpleForm, "Orders");
                form.FormIdentity.Id = "5F0C2D7A9E";
                // The control is created against the form's identity, so the form id must be set
                // first.
                var table = (TableControl)FormControlFactory.CreateControl(form.FormIdentity, FormControlType.TouchTable);
                // Columns is cleared deliberately, so the mapping pass must handle a table that
                // has no columns.
                table.Columns = null;
                table.ToolTip = "Lines";
                // The table reaches the form only through the chain cell, row, column, and each
                // level gets a fixed id.
                var cell = new Cell { Id = "C1" };
                cell.CellControls.Add(table);
                var row = new Row { Id = "R1" };
                row.Cells.Add(cell);
                var column = new FormColumn { Id = "K1" };
                column.Rows.Add(row);
                form.Columns.Add(column);
                form.TouchEnabled = true;
                form.MobileFormProperties = new MobileFormProperties();
                // The item has an id and a name but no confirmation settings.
                var item = new ActionMenuItem { ActionMenuItemIdentity = new ActionMenuItemIdentity { Id = "M1" }, Name = "Approve" };
                form.MobileFormProperties.ActionMenus.Add(new ActionMenu { ActionMenuItems = new ActionMenuItemCollection { item } });

                // The form store does this on every save (017 FormCommonRepository).
                form.EnsureFieldIdsAndStringMappings(FormTargetDevice.Desktop);

                // Mappings are looked up by control id and a lower-case property name, "text" for
                // a menu item.
                Assert.NotNull(form.StringMappingsCollection.FindStringMappingBasedOnControlIdAndProperty("M1", "text"));
                // table.Id is read after the call, so any id the call assigned to the table is the
                // one used in the lookup.
                Assert.NotNull(form.StringMappingsCollection.FindStringMappingBasedOnControlIdAndProperty(table.Id, "tooltip"));
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }
        }
    }
}
