using System;
using System.Linq;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.Server.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.ServerRepositorySql
{
    /// <summary>
    /// The document group and category each document type belongs to.
    /// </summary>
    public class DocumentTypeAccessorTests
    {
        [Fact]
        public void ADocumentGroupWithoutACategoryRowIsFound()
        {
            var invoice = new DocumentTypeIdentity { Id = new string('D', 32), Version = 0 };
            // Group id, version and name; no category (LEFT JOIN); document type id and name.
            using (new RecordingDatabase { Rows = command => RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(new string('A', 32)), 1.0m, "Invoices", DBNull.Value, DBNull.Value, BinaryConverter.ConvertStringToByte(invoice.Id), "Invoice") })
            {
                var group = new TransformationCommonRepository().GetDocumentTypeGroups(new DocumentTypeIdentityCollection { invoice }).Single();
                Assert.Equal("Invoices", group.DocumentGroup.Name);
            }
        }
    }
}
