/*
 * Checks SDK process and package carriers as they convert. An associated file is filled from the
 * core, export options go to the core and back, and import options are converted from a new
 * object. Document export and rollback carriers are read from XML with their lists or identities
 * left out. Each test asserts that the members present survive and that absent parts come out as
 * empty or default values.
 */
using Agility.Sdk.Model.Package;
using Agility.Sdk.Model.Processes;
using Xunit;

namespace Tests.SdkModel
{
    /// <summary>SDK associated files, package options and process carriers as they convert.</summary>
    public class SdkProcessAndPackageOptionConversionTests
    {
        /// <summary>
        /// Namespace put on the root element of each message built from it in this class.
        /// </summary>
        private const string Sdk = "http://www.galtarix.com/agility/services/sdk";

        [Fact]
        public void AnAssociatedFileFromTheCoreFillsANewClientObject()
        {
            var core = new DalsaTix.Core.Model.Processes.ProcessActivityAssociatedFile
            {
                AssociatedFile = "help.pdf",
                ProcessActivity = new DalsaTix.Core.Model.Activities.ProcessActivityIdentity { ProcessId = "P1", NodeId = 3 },
            };

            var file = new ProcessActivityAssociatedFile();
            // The core node id 3 reaches the SDK as a short, which is why the expected value is
            // cast.
            file.ConvertFromCoreModel(core);

            Assert.Equal("P1", file.ProcessActivity.ProcessId);
            Assert.Equal((short)3, file.ProcessActivity.NodeId);
        }

        [Fact]
        public void ExportOptionsWithoutProcessOptionsComeBackFromTheCore()
        {
            // Only Processes is set, and the round trip through the core must keep the one process
            // and its name although no process options were given.
            var sent = new PackageExportOptions { Processes = new ProcessIdentityCollection { new ProcessIdentity { Id = "P1", Name = "Claims" } } };

            var options = new PackageExportOptions();
            options.ConvertFromCoreModel(sent.ConvertToCoreModel());

            Assert.Equal("Claims", Assert.Single(options.Processes).Name);
        }

        [Fact]
        public void ImportOptionsWithoutProcessOptionsGiveTheCoreDefaultOptions()
        {
            // A new SDK object with no process options must still give the core non-null
            // ProcessImportOptions.
            var core = new PackageImportOptions().ConvertToCoreModel();

            Assert.NotNull(core.ProcessImportOptions);
        }

        [Fact]
        public void DocumentExportOptionsSentWithoutAProcessListConvert()
        {
            // ExportResources and Path are sent but no process list.
            var options = SdkCaptureCarrierConversionTests.Read<ProcessDocumentExportOptions>("<ProcessDocumentExportOptions xmlns=\"" + Sdk + "\"><ExportResources>true</ExportResources><Path>out</Path></ProcessDocumentExportOptions>");

            var core = options.ConvertToCoreModel();

            Assert.True(core.ExportResources);
            Assert.Equal("out", core.Path);
        }

        [Fact]
        public void RollbackDataSentWithoutAProcessIdentityConverts()
        {
            // The message has an empty ProcessNotes element and no process identity, so the core
            // list must come out empty.
            var data = SdkCaptureCarrierConversionTests.Read<ProcessRollbackLogData>("<ProcessRollbackLogData xmlns=\"" + Sdk + "\"><ProcessNotes/></ProcessRollbackLogData>");

            var core = data.ConvertToCoreModel();

            Assert.Empty(core.ProcessNotes);
        }
    }
}
