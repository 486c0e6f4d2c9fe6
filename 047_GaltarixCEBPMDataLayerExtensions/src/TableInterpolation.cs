/*
 * Extends a table by finding line groups on the document's pages that look like one chosen
 * template row and inserting them as new rows. Interpolate builds a TableRowTemplate from that
 * row, limits the search to lines before the end row when one is given, and collects candidates
 * page by page through FindTableRowCandidates and FindNextMatchingLines, which calls
 * CellMatchesLine for every template cell. The candidates are then trimmed, filtered by distance
 * and duplicates, and inserted in page and top order. The _document field is set by Interpolate
 * and read by FindNextMatchingLines, so that method relies on Interpolate having run on the same
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;

namespace Galtarix.CEBPM.DataLayer.Extensions.Logical
{
    internal class TableInterpolation
    {
        private static readonly Logger Logger = Logger.GetDataLayerLogicalExtensionsLogger();
        /// <summary>
        /// Largest vertical gap allowed between consecutive lines inside one cell.
        /// </summary>
        private const int MaximumCellSpacing = 150;
        /// <summary>
        /// Largest gap allowed between the bottom of the last accepted row and the top of the next
        /// one on the same page.
        /// </summary>
        private const int MaximumLineDistance = 300;
        private IDocument _document;

        public static TableCellCandidate CellMatchesLine(TableCellTemplate cellTemplate, IPage page, int textLineStartIndex)
        {
            var cell = new TableCellCandidate();
            var lines = page.TextLines;
            var maxIndex = Math.Min(textLineStartIndex + cellTemplate.MaximumNumberOfLines, lines.Count);
            for (var i = textLineStartIndex; i < maxIndex; i++)
            {
                var line = lines[i];
                if (i > textLineStartIndex)
                {
                    // check interline spacing
                    var line1 = lines[i - 1];
                    // The gap is this line's top minus the previous line's bottom; a larger gap
                    // ends the match, so a cell does not reach into unrelated text further down.
                    var space = line.Top - (line1.Top + line1.Height);
                    if (space > MaximumCellSpacing)
                    {
                        return null;
                    }
                }
                foreach (var w in line.Words.Where(cellTemplate.OverlapsWithWord).ToList().OrderBy(w => w.Left))
                {
                    cell.AddWord(w);
                }
            }
            if (cell.Words.Count == 0)
            {
                return null;
            }
            if (cellTemplate.CellTypeMatches(cell.Words))
            {
                cell.TypeMatches = true;
            }
            return cell;
        }

        /// <summary>
        /// Throws for a table without rows. endRowIndex sets the stop point only when it is a valid
        /// row after the template row; otherwise lastPage and lastTop stay int.MaxValue and the
        /// search runs to the end of the document.
        /// </summary>
        public void Interpolate(IDocument doc, ITable table, int templateRowBaseIndex, int endRowIndex)
        {
            if (table.Rows.Count == 0)
            {
                throw ExceptionWrapper.CreateArgumentException(Properties.Resources.TableInterpolation_Interpolate_Table_must_contain_at_least_one_row, nameof(table));
            }
            _document = doc;
            // initialize table row template
            TableRowTemplate tableRowTemplate;
            using (Logger.StartNewActivity("Initialize table row template"))
            {
                tableRowTemplate = new TableRowTemplate(doc);
                tableRowTemplate.InitFromTableRow(table, templateRowBaseIndex);
            }
            // InitFromTableRow leaves no templates when the base row has zero width or height or
            // none of its cells has a border with area; nothing is inserted then.
            if (tableRowTemplate.CellTemplates.Count == 0)
            {
                Logger.LogWarning("Could not interpolate any cell templates from row {0}.", templateRowBaseIndex);
                return;
            }
            var lastPage = int.MaxValue;
            var lastTop = int.MaxValue;
            if (endRowIndex >= 0 && endRowIndex < table.Rows.Count && endRowIndex > templateRowBaseIndex)
            {
                var endRow = table.Rows[endRowIndex];
                lastPage = endRow.StartPage;
                lastTop = endRow.Top;
            }

            List<TableRowCandidate> rowCandidates;
            using (Logger.StartNewActivity("Find table row candidates"))
            {
                rowCandidates = FindTableRowCandidates(doc, tableRowTemplate, lastPage, lastTop);
            }
            using (Logger.StartNewActivity("Insert valid table row candidates into table."))
            {
                InsertValidTableRowsIntoTable(table, rowCandidates, tableRowTemplate);
            }
        }

        /// <summary>
        /// Tries every cell template at textLineIndex plus that template's own offset; a template
        /// without a match discards the whole row. StartPage comes from the page's position in
        /// _document. The row is kept when all but at most one cell pass the digit-ratio test, e.g.
        /// 3 of 4.
        /// </summary>
        public TableRowCandidate FindNextMatchingLines(int textLineIndex, IPage page, TableRowTemplate template)
        {
            var tableRow = new TableRowCandidate();
            foreach (var ct in template.CellTemplates)
            {
                if ((ct.StartLineOffset + textLineIndex) > page.TextLines.Count)
                {
                    return null;
                }
                var cellCandidate = CellMatchesLine(ct, page, textLineIndex + ct.StartLineOffset);
                if (cellCandidate != null)
                {
                    cellCandidate.ColumnIndex = ct.ColumnIndex;
                    tableRow.AddCell(cellCandidate);
                    tableRow.StartPage = _document.Pages.IndexOf(page);
                }
                else
                {
                    return null;
                }
            }
            // Only one successful match is not enough, however missing cells (use <template.CellTemplates.Count - 1 above) are
            if (tableRow.Cells.Count(x => x.TypeMatches) >= template.CellTemplates.Count - 1)
            {
                return tableRow;
            }
            return null;
        }

        /// <summary>
        /// Walks candidates in the order found. Each one is first trimmed so it does not reach into
        /// the next candidate and dropped if that left fewer cells than templates. On the same page
        /// as the last accepted candidate it is dropped when its top lies more than
        /// MaximumLineDistance below that candidate's bottom; on a new page the distance check is
        /// skipped.
        /// </summary>
        private static void InsertValidTableRowsIntoTable(ITable table, List<TableRowCandidate> rowCandidates, TableRowTemplate template)
        {
            // Line distance filter
            int previousCandidateIndex = -1;
            TableRowCandidate previousTableRowCandidate = null;
            int tableRowIndex = -1;
            var oldRowCount = table.Rows.Count;
            for (var candidateIndex = 0; candidateIndex < rowCandidates.Count; candidateIndex++)
            {
                var tableRowCandidate = rowCandidates[candidateIndex];
                LimitCandidatesRowSpan(tableRowCandidate, candidateIndex, rowCandidates);
                if (tableRowCandidate.Cells.Count != template.CellTemplates.Count)
                {
                    continue;
                }
                if (previousCandidateIndex == tableRowCandidate.StartPage && previousTableRowCandidate != null)
                {
                    if (tableRowCandidate.Border.Top - previousTableRowCandidate.Border.Bottom <= MaximumLineDistance)
                    {
                        // found table row
                    }
                    else
                    {
                        continue;
                    
                    }
                }
                else
                {
                    previousCandidateIndex = tableRowCandidate.StartPage;
                }
                previousTableRowCandidate = tableRowCandidate;
                // Advanced for every accepted candidate, including ones skipped below as already
                // present, and used as the lowest index GetTableRowInsertIndex will consider.
                tableRowIndex++;
                if (ContainsRow(table.Rows, tableRowCandidate))
                {
                    continue;
                }
                tableRowIndex = GetTableRowInsertIndex(table, tableRowIndex, tableRowCandidate);
                // Keeps the index within the valid insert range when the counter has run past the
                // row count.
                if (tableRowIndex > table.Rows.Count)
                {
                    tableRowIndex = table.Rows.Count;
                }
                InsertRow(table, tableRowIndex, tableRowCandidate);
            }
            Logger.LogVerbose("The table started with {0} rows and now has {1} rows. {2} rows were inserted.", oldRowCount, table.Rows.Count, table.Rows.Count - oldRowCount);
        }

        /// <summary>
        /// Fills the new row's cells by each candidate cell's ColumnIndex, so every ColumnIndex
        /// must be below the new row's cell count; columns without a template are not touched here.
        /// </summary>
        private static void InsertRow(ITable table, int tableRowIndex, TableRowCandidate tableRowCandidate)
        {
            var row = table.AddNewRow(tableRowIndex);
            foreach (var cell in tableRowCandidate.Cells)
            {
                var c = row.Cells.ElementAt(cell.ColumnIndex);
                c.Text = WordHelper.GetText(cell.Words);
                c.ExtractionConfident = true;
                var border = WordHelper.GetBorder(cell.Words);
                WordHelper.AssignBorder(c, border);
                c.PageIndex = tableRowCandidate.StartPage;
            }
        }

        /// <summary>
        /// A row counts as present when it starts on the candidate's page and its top falls between
        /// the candidate's top and bottom, inclusive.
        /// </summary>
        private static bool ContainsRow(IEnumerable<ITableRow> tableRows, TableRowCandidate tableRowCandidate)
        {
            return
                tableRows.Any(
                    tableRow =>
                    (tableRow.StartPage == tableRowCandidate.StartPage || tableRow.StartPage == tableRowCandidate.StartPage)
                    &&
                    (tableRow.Top >= tableRowCandidate.Border.Top && tableRow.Top <= tableRowCandidate.Border.Bottom)
                    );
        }

        /// <summary>
        /// Returns the first index from tableRowIndex on whose row is on a later page, or on the
        /// same page below the candidate's top, else the end. E.g. rows on pages 0, 0, 1 with tops
        /// 100, 400, 50 and a candidate on page 0 at top 250 give index 1.
        /// </summary>
        private static int GetTableRowInsertIndex(ITable table, int tableRowIndex, TableRowCandidate tableRowCandidate)
        {
            for (var i = tableRowIndex; i < table.Rows.Count; i++)
            {
                var tr = table.Rows[i];
                if (tr.StartPage > tableRowCandidate.StartPage)
                {
                    return i;
                }
                if (tr.StartPage >= tableRowCandidate.StartPage && tr.Top > tableRowCandidate.Border.Top)
                {
                    return i;
                }
            }
            return table.Rows.Count;
        }

        private static void LimitCandidatesRowSpan(TableRowCandidate tableRowCandidate, int rowCandidateIndex, List<TableRowCandidate> rowCandidates)
        {
            if (tableRowCandidate.LineSpan <= 1)
            {
                return;
            }

            var nextTableRowCandidate = rowCandidates.Count > (rowCandidateIndex + 1) ? rowCandidates[rowCandidateIndex + 1] : null;
            if (nextTableRowCandidate == null || tableRowCandidate.StartPage < nextTableRowCandidate.StartPage || nextTableRowCandidate.StartLineIndex > tableRowCandidate.EndLineIndex)
            {
                return;
            }
            foreach (var cell in tableRowCandidate.Cells)
            {
                cell.RemoveWordsBelowLine(nextTableRowCandidate.StartLineIndex);
            }
            tableRowCandidate.RemoveEmptyCells();
        }

        /// <summary>
        /// Scans pages from the template's first page and skips lines on that page whose bottom is
        /// above TableStart. Any line at or beyond the end point ends that page's scan, so later
        /// pages contribute nothing. Every other line index is tried as a row start, so candidates
        /// can overlap or repeat existing rows; LimitCandidatesRowSpan and ContainsRow handle that
        /// later.
        /// </summary>
        private List<TableRowCandidate> FindTableRowCandidates(IDocument doc, TableRowTemplate template, int lastPage, int lastTop)
        {
            var tableRows = new List<TableRowCandidate>();
            int currentPage = -1;
            foreach (var page in doc.Pages)
            {
                currentPage += 1;
                if (currentPage < template.FirstPage)
                {
                    continue;
                }
                for (int i = 0; i < page.TextLines.Count; i++)
                {
                    var tl = page.TextLines[i];
                    var bottom = tl.Top + tl.Height;

                    if(currentPage == template.FirstPage && bottom < template.TableStart)
                        continue; //Lines above table start in table start page

                    //Reached table end?
                    if (currentPage > lastPage || (currentPage == lastPage && tl.Top >= lastTop))
                		break;
                    
                    var tableRow = FindNextMatchingLines(i, page, template);
                    if (tableRow != null)
                    {
                        tableRows.Add(tableRow);
                    }
                }
            }
            Logger.LogVerbose("Found {0} table row candidates.", tableRows.Count);
            return tableRows;
        }
    }
}
