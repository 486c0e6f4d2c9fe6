/*
 * Checks the release data that scripts read. Index values can be looked up by source name or by a
 * position given as a string, and can be removed by position. For per-document custom storage
 * strings, a later set replaces an earlier one and an unknown name reads as an empty string.
 */
using System.Collections.Generic;
using DalsaTix.Export.ReleaseAdapter;
using Xunit;

namespace Tests.ExportReleaseAdapter
{
    public class ReleaseDataAdapterTests
    {
        [Fact]
        public void ScriptReadsIndexValuesByNameOrPositionAndKeepsCustomStorageStrings()
        {
            var release = new ReleaseDataAdapter { BatchName = "Invoices", CustomStorageString = new Dictionary<string, string>() };
            release.Values.Add(new ValueAdapter { SourceName = "InvoiceNumber", Value = "INV-1" }, "InvoiceNumber");
            release.Values.Add(new ValueAdapter { SourceName = "Total", Value = "12.50" }, "Total");

            object byName = "Total";
            // The string "0" selects the first value added, InvoiceNumber, rather than a value
            // named "0".
            object byPosition = "0";
            Assert.Equal("12.50", release.Values.Item(ref byName).Value);
            Assert.Equal("INV-1", release.Values.Item(ref byPosition).Value);
            release.Values.Remove(ref byPosition);
            Assert.Equal(1, release.Values.Count);

            release.set_DocumentCustomStorageString("Folder", "A");
            release.set_DocumentCustomStorageString("Folder", "B");
            Assert.Equal("B", release.get_DocumentCustomStorageString("Folder"));
            Assert.Equal(string.Empty, release.get_DocumentCustomStorageString("Missing"));
        }
    }
}
