/*
 * Tests the logical-layer extension methods on a document. Making a field invalid makes the
 * document and its parent folder invalid until the field is valid again, and a validity change
 * clears the field's and the document's verification. Interpolation fills a table from its first
 * row, using the text lines set on the page. OpenDocument creates a document and locks its parent
 * folder exclusively. It then returns the folder's first document, so every change is made on a
 * document reached through that locked folder.
 */
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;
using Tests.DataLayer;
using Xunit;

namespace Tests.DataLayerLogical
{
    public class LogicalLayerTests
    {
        private static IDocument OpenDocument(out IRepository repository)
        {
            repository = TestRepository.Open();
            var id = TestRepository.NewDocument(repository).Id;
            // The document is reached through the folder opened with an exclusive lock, not
            // through the plain id lookup, so the folder in its ParentFolder is that locked
            // instance.
            var folder = repository.GetFolderById(repository.GetDocumentById(id).ParentFolder.Id, FolderLockType.Exclusive, "rules");
            return folder.Documents.First();
        }

        [Fact]
        public void InvalidFieldMakesDocumentAndFolderInvalidUntilValidAgain()
        {
            IRepository repository;
            var document = OpenDocument(out repository);
            var total = TestRepository.Field(document, "Total").Id;

            // The description is stored as the field's ErrorDescription, and invalidity spreads to
            // the document and its parent folder.
            document.SetFieldInvalid(total, "total missing", false);
            Assert.False(document.Valid);
            Assert.False(document.ParentFolder.Valid);
            Assert.Equal("total missing", TestRepository.Field(document, "Total").ErrorDescription);

            // Making the only invalid field valid again restores the validity of both the document
            // and the folder.
            document.SetFieldValid(total, false);
            Assert.True(document.Valid);
            Assert.True(document.ParentFolder.Valid);
        }

        [Fact]
        public void ValidityChangeDropsVerification()
        {
            IRepository repository;
            var document = OpenDocument(out repository);
            var total = TestRepository.Field(document, "Total").Id;

            document.SetFieldVerified(total);
            Assert.True(TestRepository.Field(document, "Total").Verified);

            // Even this overload without a description clears the verification of the field and of
            // the whole document.
            document.SetFieldInvalid(total, false);
            Assert.False(TestRepository.Field(document, "Total").Verified);
            Assert.False(document.Verified);
        }

        [Fact]
        public void InterpolatesTableRowsFromTheFirstRow()
        {
            IRepository repository;
            var document = OpenDocument(out repository);
            var page = document.Pages[0];
            page.SetTextLines(new ITextLine[]
            {
                TestRepository.Line(0, 100, 100, "Widget", 400, "12.50"),
                TestRepository.Line(1, 140, 100, "Gadget", 400, "7.25"),
                TestRepository.Line(2, 180, 100, "Gizmo", 400, "3.10"),
            });
            var items = TestRepository.Field(document, "Items");
            var first = items.Table.AddNewRow();
            SetCell(first.Cells.ElementAt(0), "Widget", 100);
            SetCell(first.Cells.ElementAt(1), "12.50", 400);

            document.InterpolateFromTableRow(items.Id);

            Assert.Equal(new[] { "Widget", "Gadget", "Gizmo" }, items.Table.Rows.Select(r => r.Cells.ElementAt(0).Text));
            Assert.Equal(new[] { "12.50", "7.25", "3.10" }, items.Table.Rows.Select(r => r.Cells.ElementAt(1).Text));
        }

        [Fact]
        public void RowReachingBelowTheLastLineCountsAsOneLine()
        {
            IRepository repository;
            var document = OpenDocument(out repository);
            var page = document.Pages[0];
            page.SetTextLines(new ITextLine[]
            {
                TestRepository.Line(0, 100, 100, "Widget", 400, "12.50"),
                TestRepository.Line(1, 140, 100, "Gadget", 400, "7.25"),
                TestRepository.Line(2, 180, 100, "Gizmo", 400, "3.10"),
            });
            var items = TestRepository.Field(document, "Items");
            var first = items.Table.AddNewRow();
            SetCell(first.Cells.ElementAt(0), "Widget", 100);
            SetCell(first.Cells.ElementAt(1), "12.50", 400);
            // the last row's cells reach below the last text line
            var last = items.Table.AddNewRow();
            // These cells start at 180 and are 40 high, so they end at 220, below the last line.
            // The result still has exactly three rows, not a duplicate Gizmo row.
            SetCell(last.Cells.ElementAt(0), "Gizmo", 100, 180, 40);
            SetCell(last.Cells.ElementAt(1), "3.10", 400, 180, 40);

            document.InterpolateFromTableRow(items.Id);

            Assert.Equal(new[] { "Widget", "Gadget", "Gizmo" }, items.Table.Rows.Select(r => r.Cells.ElementAt(0).Text));
        }

        /// <summary>
        /// Defaults place a cell 20 high at top 100 on page 0; the width is always 60.
        /// </summary>
        private static void SetCell(ITableCell cell, string text, int left, int top = 100, int height = 20)
        {
            cell.Text = text;
            cell.Left = left;
            cell.Top = top;
            cell.Width = 60;
            cell.Height = height;
            cell.PageIndex = 0;
        }
    }
}
