/*
 * Checks that VarNamesAdapter lists field names with their enclosing braces removed and keeps
 * plain names unchanged, and that Wrap puts the braces back.
 */
using DalsaTix.Core.Model.Capture;
using DalsaTix.Export.VariablesAdapter;
using Xunit;

namespace Tests.ExportVariablesAdapter
{
    public class VarNamesAdapterTests
    {
        [Fact]
        public void FieldNamesAreListedUnwrapped()
        {
            var fields = new FieldSummaryCollection();
            fields.Add(new FieldSummary { Name = "{Invoice Number}" });
            fields.Add(new FieldSummary { Name = "Vendor" });

            var names = new VarNamesAdapter(fields);

            Assert.Equal(2, names.Count);
            Assert.Equal("Invoice Number", names[0]);
            Assert.Equal("Vendor", names[1]);
            Assert.Equal("{Vendor}", VarNamesAdapter.Wrap(names[1]));
        }
    }
}
