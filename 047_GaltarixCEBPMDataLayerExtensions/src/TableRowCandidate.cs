/*
 * Groups the cell candidates matched for one possible table row and keeps their combined border
 * and the first and last line index they cover. AddCell widens these as cells arrive;
 * RemoveEmptyCells, used after words have been trimmed, drops empty cells and rebuilds the border
 * from what is left. StartPage stays -1 until a caller sets it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions.Logical
{
    [DebuggerDisplay("StartPage = {StartPage}, LineSpan = {LineSpan}, Cells = {Cells.Count}, Border={Border}, Text = {GetText()}")]
    internal class TableRowCandidate
    {
        private readonly List<TableCellCandidate> _cells;
        public TableRowCandidate()
        {
            StartPage = -1;
            _cells = new List<TableCellCandidate>();
            Border = new Border(0, 0, 0, 0);
            StartLineIndex = int.MaxValue;
            EndLineIndex = int.MinValue;
        }

        public int StartPage { get; set; }

        public ReadOnlyCollection<TableCellCandidate> Cells
        {
            get { return _cells.AsReadOnly(); }
        }

        public int LineSpan { get; private set; }

        public Border Border { get; private set; }

        public int StartLineIndex { get; private set; }
        public int EndLineIndex { get; private set; }

        public void AddCell(TableCellCandidate cell)
        {
            // update border
            CalculateBorder(cell);
            // update linespan
            if (StartLineIndex > cell.StartLineIndex)
            {
                StartLineIndex = cell.StartLineIndex;
            }
            if (EndLineIndex < cell.EndLineIndex)
            {
                EndLineIndex = cell.EndLineIndex;
            }
            var newLineSpan = (EndLineIndex - StartLineIndex) + 1;
            if (newLineSpan > LineSpan)
            {
                LineSpan = newLineSpan;
            }
            _cells.Add(cell);
        }

        public string GetText()
        {
            return string.Join(" ", Cells.Select(c => WordHelper.GetText(c.Words)));
        }

        /// <summary>
        /// Rebuilds Border from the remaining cells but leaves StartLineIndex, EndLineIndex and
        /// LineSpan as they were.
        /// </summary>
        public void RemoveEmptyCells()
        {
            _cells.RemoveAll(c => c.Words.Count == 0);
            Border = new Border(0, 0, 0, 0);
            foreach (TableCellCandidate cell in this.Cells)
            {
                CalculateBorder(cell);
            }
        }

        /// <summary>
        /// Cells whose border has no area are ignored; the first cell with area replaces the border
        /// outright and later ones expand it, so the zero box from the constructor is never merged
        /// in.
        /// </summary>
        private void CalculateBorder(TableCellCandidate cell)
        {
            var cellBorder = WordHelper.GetBorder(cell.Words);
            if (cellBorder.Area() > 0)
            {
                this.Border = (this.Border.Area() == 0) ? cellBorder : this.Border.Expanded(cellBorder);
            }
        }
    }
}
