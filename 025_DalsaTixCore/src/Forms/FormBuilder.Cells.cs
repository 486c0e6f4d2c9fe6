using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.WorkQueueDefinitions;

namespace DalsaTix.Core.Forms
{
    public partial class FormBuilder
    {
        #region " Cell and Column Helpers "

        /// <summary>
        /// Gets the cell of the given name in row <paramref name="rowIndex"/> of the form's first
        /// column, or adds it there spanning <paramref name="totalWidth"/>. Missing rows up to that
        /// index are added first.
        /// </summary>
        protected Cell AddCell(Form form, string cellName, FormCellOrientation orientation, double totalWidth, int rowIndex, ref bool cellCreated)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            Row row = GetOrAddRow(form, rowIndex);
            Cell cell = row.Cells.FirstOrDefault(x => x.Name == cellName);
            cellCreated = cell == null;
            if (cell == null)
            {
                cell = CreateCell(form.FormLayout, cellName, row.Height, totalWidth, 100);
                cell.DisplayIndex = row.Cells.Count;
                cell.Orientation = (short)orientation;
                row.Cells.Add(cell);
            }

            return cell;
        }

        /// <summary>
        /// As <see cref="AddCell(Form, string, FormCellOrientation, double, int, ref bool)"/>.
        /// </summary>
        protected internal Cell AddCell(Form form, string cellName, FormCellOrientation orientation, double totalWidth, int rowIndex)
        {
            bool added = false;
            return AddCell(form, cellName, orientation, totalWidth, rowIndex, ref added);
        }

        /// <summary>
        /// Adds a cell that fills the given (new) row.
        /// </summary>
        protected void AddCell(Row row, Form form, FormTargetDevice target)
        {
            ArgumentValidator.ValidateForNotNull("row", row);
            ArgumentValidator.ValidateForNotNull("form", form);
            Cell cell = CreateCell(form.FormLayout, "Cell" + (form.GetAllCellControlsInForm().Count() + 1), row.Height, row.Width, 100);
            cell.DisplayIndex = row.Cells.Count;
            row.Cells.Add(cell);
        }

        /// <summary>
        /// Adds a cell to the row, filling its height or its width as the orientation says.
        /// </summary>
        protected Cell CreateCell(Row row, FormCellOrientation orientation)
        {
            ArgumentValidator.ValidateForNotNull("row", row);
            Cell cell = new Cell();
            cell.Id = BinaryConverter.GenerateGuid();
            cell.Name = "Cell" + row.DisplayIndex + "_" + row.Cells.Count;
            cell.DisplayIndex = row.Cells.Count;
            cell.Orientation = (short)orientation;
            cell.Height = row.Height;
            cell.Width = orientation == FormCellOrientation.Width ? row.Width : row.Width / (row.Cells.Count + 1);
            row.Cells.Add(cell);
            return cell;
        }

        /// <summary>
        /// Creates a new cell (not yet in a row) with the given size.
        /// </summary>
        protected Cell CreateCell(FormLayout formLayout, string cellName, double height, double width, double percentageWidth)
        {
            Cell cell = new Cell();
            cell.Id = BinaryConverter.GenerateGuid();
            cell.Name = cellName;
            cell.Height = height;
            cell.Width = width;
            cell.PercentageWidth = percentageWidth;
            cell.CellLayout = (short)formLayout;
            return cell;
        }

        /// <summary>
        /// Puts <paramref name="cell"/> in the form in place of the cell with its id or name, keeping
        /// that cell's controls, or adds it to row <paramref name="rowIndex"/> of the first column.
        /// </summary>
        protected void AddOrUpdateCell(Form form, ref Cell cell, string cellName, int rowIndex)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            string cellId = cell.Id;
            cell.Name = cellName;
            foreach (Row row in form.Columns.SelectMany(x => x.Rows))
            {
                int index = row.Cells.FindIndex(x => (!string.IsNullOrEmpty(cellId) && x.Id == cellId) || x.Name == cellName);
                if (index >= 0)
                {
                    Cell existing = row.Cells[index];
                    cell.Id = existing.Id;
                    cell.DisplayIndex = existing.DisplayIndex;
                    cell.CellControls = existing.CellControls;
                    row.Cells[index] = cell;
                    return;
                }
            }

            if (string.IsNullOrEmpty(cell.Id))
            {
                cell.Id = BinaryConverter.GenerateGuid();
            }

            Row targetRow = GetOrAddRow(form, rowIndex);
            cell.DisplayIndex = targetRow.Cells.Count;
            targetRow.Cells.Add(cell);
        }

        /// <summary>
        /// Adds a row holding one cell to the form's last column.
        /// </summary>
        protected void AddRowWithCellToColumn(Form form, FormLayout formLayout)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            FormColumn column = form.Columns[form.Columns.Count - 1];
            Row row = new Row();
            row.Id = BinaryConverter.GenerateGuid();
            row.DisplayIndex = column.Rows.Count;
            row.Width = column.Width;
            row.Height = 25;
            column.Rows.Add(row);
            Cell cell = CreateCell(formLayout, "Cell" + (row.DisplayIndex + 1), row.Height, row.Width, 100);
            row.Cells.Add(cell);
        }

        /// <summary>
        /// Gets the columns a work queue form of the given work type shows: the default work queue
        /// columns, then the fields of the work queue definition in their order.
        /// </summary>
        protected WorkQueueColumnIdentityCollection GetWorkQueueColumns(WorkQueueDefinitionIdentity workType)
        {
            WorkQueueColumnIdentityCollection columns = new WorkQueueColumnIdentityCollection();
            foreach (string columnName in DalsaTix.Core.Model.ServerConstants.WorkQueueQueryDefaultColumns)
            {
                columns.Add(new WorkQueueColumnIdentity { Name = columnName, DisplayName = columnName, UseColumn = true, IsDefaultColumn = true });
            }

            if (workType != null && !string.IsNullOrEmpty(workType.Id))
            {
                WorkQueueDefinition definition = new WorkQueueDefinitionReader().GetWorkQueueDefinition(workType);
                if (definition != null && definition.Fields != null)
                {
                    foreach (WorkQueueDefinitionField field in definition.Fields.OrderBy(x => x.Position))
                    {
                        columns.Add(new WorkQueueColumnIdentity { Name = field.Name, DisplayName = field.DisplayName, UseColumn = true, IsDefaultColumn = false, ColumnType = field.FieldType.ToString() });
                    }
                }
            }

            return columns;
        }

        private static Row GetOrAddRow(Form form, int rowIndex)
        {
            FormColumn column = form.Columns[0];
            while (column.Rows.Count <= rowIndex)
            {
                Row row = new Row();
                row.Id = BinaryConverter.GenerateGuid();
                row.DisplayIndex = column.Rows.Count;
                row.Width = column.Width;
                row.Height = 25;
                column.Rows.Add(row);
            }

            return column.Rows[rowIndex];
        }

        #endregion
    }
}
