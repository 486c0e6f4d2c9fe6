/*
 * Builds the template that TableInterpolation matches against: one TableCellTemplate per cell of a
 * chosen base row, made from the words on the page inside each cell. InitFromTableRow collects
 * words and borders, widens a column to the widest cell in the other rows when those rows are
 * left-aligned with it, then raises each column's line count from the other rows through
 * CalculateMaximumTemplateCellHeights, and only afterwards computes each template's line offsets,
 * because CalculateLineSpan keeps the larger count. TableStart and FirstPage give the search its
 * starting point.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;

namespace Galtarix.CEBPM.DataLayer.Extensions.Logical
{
    [DebuggerDisplay("TableStart = {TableStart}, l/t/w/h = [{Left} / {Top} / {Width} / {Height}], CellCount = {CellTemplates.Count}")]
    internal class TableRowTemplate
    {
        private static readonly Logger Logger = Logger.GetDataLayerLogicalExtensionsLogger();
        private readonly IDocument _document;
        /// <summary>
        /// Largest left-edge difference for another row's cell to count as left-aligned with the
        /// base cell.
        /// </summary>
        private const int LeftAlignDifference = 10;

        public TableRowTemplate(IDocument document)
        {
            _document = document;
            CellTemplates = new List<TableCellTemplate>();
        }

        public int TableStart { get; private set; }
        public int FirstPage { get; private set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        public List<TableCellTemplate> CellTemplates { get; private set; }

        /// <summary>
        /// A base row with zero width or height leaves CellTemplates empty. startLine becomes the
        /// lowest line index of any word in the row and is the reference for every StartLineOffset.
        /// Column indexes count every cell, so a cell dropped for lacking area still uses its index
        /// and later templates keep the table's column numbers.
        /// </summary>
        public void InitFromTableRow(ITable table, int rowBaseIndex)
        {
            var baseRow = table.Rows[rowBaseIndex];
            CellTemplates.Clear();

            if (baseRow.Width == 0)
            {
                Logger.LogWarning(string.Format(System.Globalization.CultureInfo.InvariantCulture, "The width of the table row cannot be 0."));
                return;
            }

            if (baseRow.Height == 0)
            {
                Logger.LogWarning(string.Format(System.Globalization.CultureInfo.InvariantCulture, "The height of the table row cannot be 0."));
                return;
            }

            Left = baseRow.Left;
            Top = baseRow.Top;
            Width = baseRow.Width;
            Height = baseRow.Height;
            TableStart = baseRow.Top;
            FirstPage = baseRow.StartPage;
            var startLine = int.MaxValue;

            int colIndex = -1;
            foreach (var cell in baseRow.Cells)
            {
                colIndex += 1;
                var cellT = new TableCellTemplate();
                var words = GetWordsInTableCell(cell);
                foreach(var word in words)
                {
                    if (word.LineIndex < startLine)
                        startLine = word.LineIndex;
                }
                cellT.SetWords(words);
                cellT.ColumnIndex = colIndex;
                // Test if all cells below are left-aligned and use maximum width for alignment
                var maximumCellWidth = true;
                var maximumCellWidthValue = int.MinValue;
                foreach (var compareRow in table.Rows)
                {
                    if (compareRow == baseRow)
                        continue;
                    // ElementAt requires every other row to have at least colIndex + 1 cells.
                    var otherRowCell = compareRow.Cells.ElementAt(colIndex);
                    if (Math.Abs(otherRowCell.Left - cell.Left) > LeftAlignDifference)
                    {
                        maximumCellWidth = false;
                        break;
                    }
                    if (otherRowCell.Width > maximumCellWidthValue)
                    {
                        maximumCellWidthValue = otherRowCell.Width;
                    }
                }
                if (maximumCellWidth && maximumCellWidthValue > cellT.Border.Width)
                {
                    cellT.SetWidth(maximumCellWidthValue);
                }
                // Cells whose border has no area, such as cells without words, get no template.
                if (cellT.Border.Area() > 0)
                {
                    CellTemplates.Add(cellT);
                }
            }
            // Calculate max lines for templates not in first row
            if (CellTemplates.Count == 0)
            {
                return;
            }
            CalculateMaximumTemplateCellHeights(table, baseRow);
            foreach (var cellT in CellTemplates)
            {
                cellT.CalculateLineSpan(startLine);
            }
        }

        /// <summary>
        /// Reads words from the cell's page, or from page 0 when its PageIndex is out of range.
        /// Lines wholly above or below the cell are skipped, and a word is taken when
        /// HasIntersectionWith on the cell border, called with 0.5, returns true. Zero width or
        /// height gives an empty list.
        /// </summary>
        internal List<IWord> GetWordsInTableCell(ITableCell cell)
        {
            var words = new List<IWord>();
            if (cell.Width == 0 || cell.Height == 0)
            {
                return words;
            }
            int pageIndex = (cell.PageIndex >= 0 && _document.Pages.Count > cell.PageIndex) ? cell.PageIndex : 0;
            var cellBorder = new Border(cell.Left, cell.Top, cell.Width, cell.Height);
            foreach (var line in _document.Pages[pageIndex].TextLines)
            {
                // skip lines above and below cell
                if (line.Top + line.Height < cell.Top || line.Top > cell.Top + cell.Height)
                {
                    continue;
                }
                foreach (var word in line.Words)
                {
                    if (cellBorder.HasIntersectionWith(new Border(word.Left, word.Top, word.Width, word.Height), 0.5))
                    {
                        words.Add(word);
                    }
                }
            }
            return words;
        }

        /// <summary>
        /// For each column that has a template, raises MaximumNumberOfLines to the most lines
        /// covered by that column's cell in any other row.
        /// </summary>
        internal void CalculateMaximumTemplateCellHeights(ITable table, ITableRow excludedRow)
        {
            foreach (var row in table.Rows)
            {
                if (row == excludedRow)
                    continue;
                int colIndex = -1;
                foreach (var cell in row.Cells)
                {
                    colIndex++;
                    var templateCell = CellTemplates.FirstOrDefault(c => c.ColumnIndex == colIndex);
                    if (templateCell != null)
                    {
                        templateCell.MaximumNumberOfLines = Math.Max(templateCell.MaximumNumberOfLines, GetTextlineHeightOfTableCell(cell));
                    }
                }
            }
        }

        private int GetTextlineHeightOfTableCell(ITableCell tableCell)
        {
            if (tableCell.PageIndex < 0 || _document.Pages.Count <= tableCell.PageIndex)
            {
                return 1;
            }
            var textLineIndex = -1;
            int maxTop = int.MinValue;
            int minBottom = int.MaxValue;
            var cellInnerBottom = tableCell.Top + tableCell.Height;
            foreach (var textLine in _document.Pages[tableCell.PageIndex].TextLines)
            {
                textLineIndex++;
                if (tableCell.Top >= textLine.Top)
                {
                    maxTop = Math.Max(maxTop, textLineIndex);
                }
                if (cellInnerBottom <= textLine.Top + textLine.Height)
                {
                    minBottom = Math.Min(minBottom, textLineIndex);
                    break;
                }
            }
            if (minBottom == int.MaxValue)
            {
                minBottom = textLineIndex;
            }
            return Math.Max(1, minBottom - maxTop + 1);
        }
    }
}
