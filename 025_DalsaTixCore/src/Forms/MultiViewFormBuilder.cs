using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Forms;
using System.Xml.Serialization;
using DalsaTix.Common;
using DalsaTix.Core.Model.Forms.BuildForms;

namespace DalsaTix.Core.Forms
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "Spelling is Ok")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "MultiView", Justification = "Spelling is Ok")]
    public class MultiViewFormBuilder : FormBuilder
    {
        private BuildMultiviewFormData buildFormData;

        public MultiViewFormBuilder(BuildFormData buildFormData)
        {
            // The "as" cast leaves this field null when the data passed in is any other
            // BuildFormData type; no exception is raised here.
            this.buildFormData = buildFormData as BuildMultiviewFormData;
        }

        private void AddColumnToForm(MultiviewForm newForm)
        {
            FormColumn column = new FormColumn();

            // The first column takes the full width less 5 for margins, e.g. a 600-wide form gives
            // 595.
            if (newForm.Columns.Count == 0)
            {
                // Just get as much width as possible on the first column...5 = account for margins
                column.Width = newForm.Width - 5;
            }
            else
            {
                // Just share the space evenly across each column...
                column.Width = newForm.Width / (newForm.Columns.Count + 1);
                foreach (FormColumn existingColumn in newForm.Columns)
                {
                    existingColumn.Width = column.Width;
                }
            }

            column.Height = newForm.Height;
            // Set before Add so indexes run 0, 1, 2 in insertion order.
            column.DisplayIndex = newForm.Columns.Count;
            column.BackgroundColor = newForm.BackgroundColor;

            // Now, add the column to the form...
            newForm.Columns.Add(column);
        }

        private void AddRowToColumn(Model.Forms.FormColumn column)
        {
            Row newRow = new Row();

            // Read before Add, so indexes run from 0.
            newRow.DisplayIndex = column.Rows.Count;
            // This padding was added because the table within has a 3 point border
            newRow.Width = column.Width - 3.5;
            newRow.Height = 90;

            column.Rows.Add(newRow);
        }
    }
}
