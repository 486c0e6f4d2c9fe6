/*
 * Checks that an audit entry built with no resource survives a DataContractSerializer round trip
 * with its description intact.
 */
using System.IO;
using System.Runtime.Serialization;
using DalsaTix.Common.Audit;
using DalsaTix.Core.Model.Audit;
using Xunit;

namespace Tests.CoreModel
{
    public class AuditEntryTests
    {
        [Fact]
        public void AnEntryMadeWithoutAResourceIsSerialized()
        {
            var serializer = new DataContractSerializer(typeof(AuditEntry));
            var stream = new MemoryStream();

            serializer.WriteObject(stream, new AuditEntry(AuditEntryType.None, null) { AuditDescription = "Calendar changed" });
            // Rewinds the stream so ReadObject starts at the written data.
            stream.Position = 0;

            Assert.Equal("Calendar changed", ((AuditEntry)serializer.ReadObject(stream)).AuditDescription);
        }
    }
}
