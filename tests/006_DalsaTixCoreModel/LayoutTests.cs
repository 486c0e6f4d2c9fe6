using DalsaTix.Core.Model.Dashboards;
using DalsaTix.Core.Model.Enumerations;
using Xunit;

namespace Tests.CoreModel
{
    public class LayoutTests
    {
        /// <summary>A template built with AddRow and AddColumn gives a dashboard layout with one control per column.</summary>
        [Fact]
        public void ALayoutIsBuiltFromATemplateMadeWithAddRowAndAddColumn()
        {
            var template = new LayoutTemplate("Two columns");
            template.AddRow(100);
            template.AddColumn(0, 50);
            template.AddColumn(0, 50);

            Assert.Equal(2, new Layout(template, FormFactor.Landscape).NumberOfControls);
        }

        /// <summary>A nested layout in the right half of an 800-wide dashboard keeps its row inside that half.</summary>
        [Fact]
        public void ANestedRowInTheRightColumnEndsAtTheDashboardsRightEdge()
        {
            var nested = new LayoutColumn(50, ColumnType.Layout);
            nested.Layout.Rows.Add(new LayoutRow(100) { Columns = { new LayoutColumn(100, ColumnType.Control) } });
            var layout = new Layout();
            layout.Rows.Add(new LayoutRow(100) { Columns = { new LayoutColumn(50, ColumnType.Control), nested } });

            layout.Resize(800, 600);

            LayoutRect row = nested.Layout.Rows[0].LayoutRect;
            Assert.Equal(new[] { 400.0, 800.0 }, new[] { row.Left, row.Right });
        }
    }
}
