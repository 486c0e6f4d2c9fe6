/*
 * Names a cell after the number of cells in the form's top-level columns.
 */
using System.Linq;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Server;
using System;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;

namespace DalsaTix.Core.Forms
{
    internal static class FormExtensions
    {
        public static void SetCellName(this Cell cellToSetName, Core.Model.Forms.Form parentForm)
        {
            var count = parentForm.Columns.SelectMany(column => column.Rows, (column, row) => new { column, row })
                      .SelectMany(a => a.row.Cells, (a, cell) => cell)
                      .Count();
            // Cells inside tab pages are not counted; with three counted cells the new name is
            // Cell4.
            cellToSetName.Name = "Cell" + (count + 1);
        }
    }
}
