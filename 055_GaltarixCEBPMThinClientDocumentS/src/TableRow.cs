using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Galtarix.CEBPM.DataLayer.Api;


namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    [Serializable]
    [DataContract]
    public class TableRow : Layout
    {
        #region Properties

        /// <summary>
        /// ID of the document layout table row.
        /// </summary>
        [DataMember(Name = "id", Order = 1)]
        public int Id
        {
            get;
            set;
        }

        /// <summary>
        /// Valid property of the document layout table row.
        /// </summary>
        [DataMember(Name = "valid", Order = 2)]
        public bool Valid { get; set; }

        /// <summary>
        /// Error description for row
        /// </summary>
        [DataMember(Name = "errorMsg", Order = 3)]
        public string ErrorDescription { get; set; }

        /// <summary>
        /// Page index on which the table row resides or starts.
        /// Deprecated, use StartPage and EndPage properties.
        /// </summary>
        [DataMember(Name = "p", Order = 4)]
        public int PageIndex { get; set; }

        /// <summary>
        /// Page index of the start page of the row.
        /// </summary>
        [DataMember(Name = "sp", Order = 5)]
        public int StartPage { get; set; }

        /// <summary>
        /// Page index of the end page of the row.
        /// </summary>
        [DataMember(Name = "ep", Order = 6)]
        public int EndPage { get; set; }

        /// <summary>
        /// List of cells in this table row.
        /// </summary>
        [DataMember(Name = "cells", Order = 7)]
        public IList<TableCell> Cells { get; set; }

        /// <summary>
        /// List of rectangles locations of table row, one rectangle per page row spans (at least one).
        /// </summary>
        [DataMember(Name = "rects", Order = 8)]
        public IList<PageRectangle> PageRectangles { get; set; }

        /// <summary>
        /// Application specific value which could be use to associate additional info with a table row.
        /// </summary>
        public int Tag { get; set; }

        #endregion


        /// <summary>
        /// Constructor.
        /// </summary>
        public TableRow()
        {
            // -1 marks a row with no DataLayer id or page yet; StartPage and EndPage stay 0 and
            // PageRectangles stays null.
            Id = -1;
            PageIndex = -1;
            ErrorDescription = string.Empty;
            Cells = new List<TableCell>();
        }


        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="dlRow">document layout table row from DataLayer.</param>
        /// <param name="resetDirty">if true, will reset all Dirty properties after copying data</param>
        internal TableRow(ITableRow dlRow, int rowIndex = 0, bool resetDirty = false, bool includeCells = true)
            : base(dlRow.Height, dlRow.Width, dlRow.Left, dlRow.Top)
        {
            Id = dlRow.Id;
            Valid = dlRow.Valid;
            // PageIndex is kept equal to StartPage so readers of the deprecated property still see
            // where the row begins.
            PageIndex = dlRow.StartPage;
            StartPage = dlRow.StartPage;
            EndPage = dlRow.EndPage;
            // Each rectangle is wrapped in a new PageRectangle, so the row does not hold the
            // DataLayer rectangle objects themselves.
            PageRectangles = dlRow.PageRectangles.Select(r => new PageRectangle(r)).ToList();
            ErrorDescription = dlRow.ErrorDescription;
            Tag = dlRow.Tag;

            int dlCellsCount = dlRow.Cells.Count();
            // The list is sized to the DataLayer cell count even when includeCells is false, in
            // which case it stays empty.
            Cells = new List<TableCell>(dlCellsCount);

            // Convert DataLayer cells to ThinClient cells.
            if (includeCells)
            {
                int cellIndex = 0;
                foreach (ITableCell dlCell in dlRow.Cells)
                {
                    // The row index and running cell index give each cell its grid position;
                    // cellIndex counts from zero in DataLayer order.
                    TableCell tcCell = new TableCell(dlCell, rowIndex, cellIndex++, resetDirty);
                    Cells.Add(tcCell);
                }
            }
        }


        /// <summary>
        /// Helper method that updates a DataLayer table row with property values from TableRow instance.
        /// </summary>
        /// <param name="dlRow">DataLayer table row to update.</param>
        /// <param name="dlCols">DataLayer table columns of the table.</param>
        /// <returns>The updated DataLayer table row.</returns>
        internal ITableRow UpdateDataLayer(ITableRow dlRow, ITableColumnsCollection dlCols)
        {
            // A row with null Cells writes nothing back and returns dlRow unchanged.
            if (Cells != null)
            {
                for (int i = 0; i < Cells.Count; i++)
                {
                    var tcCell = this.Cells[i];
                    // Cells are matched to DataLayer cells and columns by position, so dlRow.Cells
                    // and dlCols must hold at least as many entries as Cells, in the same order.
                    var dlCell = dlRow.Cells.ElementAt(i);
                    var dlCol = dlCols[i];

                    // The column type is passed so each cell can write its value in the form its
                    // column expects.
                    tcCell.UpdateDataLayer(dlCell, dlCol.ColumnType, false);
                }
            }

            return dlRow;
        }

        /// <summary>
        /// Sets the valid state and error description of a row and all its cells.
        /// </summary>
        /// <param name="dlRow">DataLayer table row type.</param>
        /// <param name="preserveExtractionConfident">if true, a valid row is left unchanged when setting it valid.</param>
        /// <param name="errorMsg">Error description used when the row is set invalid.</param>
        internal static void SetState(Galtarix.CEBPM.DataLayer.Api.ITableRow dlRow, bool isValid, bool preserveExtractionConfident, string errorMsg = null)
        {
            // The update is skipped only when preserveExtractionConfident is set, the row is
            // already valid and isValid is true; any request to mark the row invalid always runs,
            // so a confident valid row keeps its own cell states.
            if (!preserveExtractionConfident || !dlRow.Valid || !isValid)
            {
                var dlCells = dlRow.Cells;
                foreach (var dlCell in dlCells)
                {
                    // Set cell error state
                    dlCell.Valid = isValid;
                    // Clearing to an empty string rather than null keeps valid cells in step with
                    // the constructor default for ErrorDescription.
                    dlCell.ErrorDescription = isValid ? string.Empty : errorMsg;
                }

                // Set row error state
                dlRow.Valid = isValid;
                // When invalid and errorMsg is omitted, the row and its cells get a null
                // description.
                dlRow.ErrorDescription = isValid ? string.Empty : errorMsg;
            }
        }
    }
}
