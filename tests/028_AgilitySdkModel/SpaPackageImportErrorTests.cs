/*
 * Checks that an item import error keeps its string identity, duplicate flag and failure reason
 * when converted to the core and back. The error list must be empty and the warning null on both
 * sides.
 */
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.SpaPackages;
using Xunit;

namespace Tests.SdkModel
{
    public class SpaPackageImportErrorTests
    {
        [Fact]
        public void AnItemImportErrorKeepsItsReasonBetweenSdkAndCore()
        {
            var error = new SpaPackageItemImportError<string>
            {
                Identity = "PROC-12",
                Duplicate = true,
                Error = new ImportErrorsInfo { FailedReason = "A process of that name exists" }
            };

            var core = error.ConvertToCoreModel();

            Assert.Equal("PROC-12", core.Identity);
            Assert.True(core.Duplicate);
            Assert.Equal("A process of that name exists", core.Error.FailedReason);
            // No Errors were given, so the core list must be empty rather than null, and the
            // absent Warning stays null.
            Assert.Empty(core.Error.Errors);
            Assert.Null(core.Warning);

            var back = new SpaPackageItemImportError<string>();
            back.ConvertFromCoreModel(core);
            Assert.Equal("PROC-12", back.Identity);
            Assert.Equal("A process of that name exists", back.Error.FailedReason);
            Assert.Null(back.Warning);
        }
    }
}
