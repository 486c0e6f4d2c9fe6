/*
 * Checks conversions of process variable associations, quick app filters, restful service
 * references, report export options and reports. Carriers read from XML with parts left out must
 * convert without failing and yield empty lists or non-null defaults. Carriers filled from core
 * objects must keep the members set there, including a null request body and nested process export
 * options.
 */
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.QuickApps;
using Agility.Sdk.Model.References.WebServices;
using Agility.Sdk.Model.Reports;
using Xunit;

namespace Tests.SdkModel
{
    /// <summary>SDK process, quick app, reference, report and resource carriers as they convert.</summary>
    public class SdkQuickAppReferenceAndReportConversionTests
    {
        /// <summary>
        /// Namespace put on the root element of each message built from it in this class.
        /// </summary>
        private const string Sdk = "http://www.galtarix.com/agility/services/sdk";

        [Fact]
        public void VariableAssociationsSentWithoutTheirListsConvert()
        {
            // Both association lists are absent from the message and must become empty core lists.
            var associations = SdkCaptureCarrierConversionTests.Read<ProcessVariableAssociations>("<ProcessVariableAssociations xmlns=\"" + Sdk + "\"/>");

            var core = associations.ConvertToCoreModel();

            Assert.Empty(core.MapAssociations);
            Assert.Empty(core.NodeAssociations);
        }

        [Fact]
        public void AQuickAppFilterSentWithoutACategoryConverts()
        {
            // With no category in the message, the core CategoryIdentity must still be non-null.
            var filter = SdkCaptureCarrierConversionTests.Read<QuickAppFilter>("<QuickAppFilter xmlns=\"" + Sdk + "\"><SearchText>Invoices</SearchText></QuickAppFilter>");

            var core = filter.ConvertToCoreModel();

            Assert.Equal("Invoices", core.SearchText);
            Assert.NotNull(core.CategoryIdentity);
        }

        [Fact]
        public void ARestfulServiceWithoutARequestBodyConvertsFromTheCore()
        {
            // A null Request on the core side must stay null on the SDK side rather than become an
            // empty object.
            var core = new DalsaTix.Core.Model.References.WebServices.RestfulServiceInfo { Uri = "https://example.test/orders", Request = null };
            var info = new RestfulServiceInfo();

            info.ConvertFromCoreModel(core);

            Assert.Equal("https://example.test/orders", info.Uri);
            Assert.Null(info.Request);
        }

        [Fact]
        public void ReportExportOptionsReadFromTheCoreKeepTheProcessOptions()
        {
            // The nested ProcessExportOptions must be converted, so ExportResources set on it is
            // readable from the SDK options.
            var core = new DalsaTix.Core.Model.Reports.ReportExportOptions
            {
                ExportAssociatedProcess = true,
                ProcessExportOptions = new DalsaTix.Core.Model.Processes.ProcessExportOptions { ExportResources = true },
            };
            var options = new ReportExportOptions();

            options.ConvertFromCoreModel(core);

            Assert.True(options.ProcessExportOptions.ExportResources);
        }

        [Fact]
        public void AReportKeepsItsPrimaryResourceOnARoundTrip()
        {
            var report = new Report();
            // PrimaryResource read from the core must be written back by ConvertToCoreModel.
            report.ConvertFromCoreModel(new DalsaTix.Core.Model.Server.Report { PrimaryResource = "Owner" });

            Assert.Equal("Owner", report.ConvertToCoreModel().PrimaryResource);
        }
    }
}
