using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    public class PackageImportTests
    {
        /// <summary>
        /// Builds a small FormInfo package with one form, F1 named Order entry, and the header,
        /// business rule and scan profile flags set. The argument goes just before the closing tag,
        /// so an empty string leaves out the version element and a ProductDatabaseVersion element
        /// adds one.
        /// </summary>
        private static string FormPackage(string productDatabaseVersion)
        {
            return "<FormInfo>" +
                "<IncludeHeader>true</IncludeHeader><IncludeBusinessRules>true</IncludeBusinessRules><IncludeScanProfiles>true</IncludeScanProfiles>" +
                "<Forms><FormIdentity><Id>F1</Id><Name>Order entry</Name></FormIdentity></Forms>" +
                productDatabaseVersion +
                "</FormInfo>";
        }

        private static void UseServerRepository(string databaseVersion)
        {
            // The registered IServerRepository answers GetProductDatabaseVersion with the given
            // version whatever its arguments; callers must Uninitialize the DependencyInjector
            // afterwards.
            Repositories.Register<IServerRepository>().On("GetProductDatabaseVersion", args => databaseVersion);
        }

        [Fact]
        public void AFormPackageIsReadIntoTheFormsAndTheContentFlagsToImport()
        {
            UseServerRepository("8.1.0.12");
            ImportFormData data;
            try
            {
                // This package has no version element, and the test expects it to be read.
                data = new FormImporterExporter(new ResourceIdentity()).GetFormsImportData(FormPackage(string.Empty));
            }
            finally
            {
                DependencyInjector.Uninitialize();
            }

            Assert.Equal("F1", Assert.Single(data.Forms).Id);
            Assert.Equal("Order entry", data.Forms[0].Name);
            Assert.True(data.HasHeaderForms);
            Assert.True(data.HasBusinessRules);
            Assert.True(data.HasScanProfiles);
            // FormPackage writes no navigation flag, so HasNavigations is expected to stay false.
            Assert.False(data.HasNavigations);
        }

        [Fact]
        public void AFormPackageFromANewerMajorOrMinorDatabaseVersionIsRefusedAndAnOlderOneIsRead()
        {
            UseServerRepository("8.1.0.12");
            var importer = new FormImporterExporter(new ResourceIdentity());
            UserException error;
            ImportFormData older;
            try
            {
                error = Assert.Throws<UserException>(() => importer.GetFormsImportData(FormPackage("<ProductDatabaseVersion>8.2.0.0</ProductDatabaseVersion>")));
                older = importer.GetFormsImportData(FormPackage("<ProductDatabaseVersion>7.9.5.0</ProductDatabaseVersion>"));
            }
            finally
            {
                DependencyInjector.Uninitialize();
            }

            Assert.Equal(ErrorCode.ImportNotSupported, error.ErrorCode);
            Assert.Single(older.Forms);
        }
    }
}
