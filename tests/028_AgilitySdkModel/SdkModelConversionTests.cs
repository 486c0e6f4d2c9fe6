/*
 * Checks conversions between SDK and core models for case start data, an embedded page form
 * control, a package import result, and work allocation rule data and summaries. Some tests build
 * SDK objects and convert them to the core, and others start from core objects. The control and
 * import-result tests also convert back again to confirm that members survive both directions.
 * Rule data read from XML with optional members left out, and a summary with a null identity, show
 * that absent parts do not stop the conversion.
 */
using System;
using Agility.Sdk.Model.CaseProcesses;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Forms.Controls;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.WorkAllocation;
using Xunit;
using CoreControls = DalsaTix.Core.Model.Forms.Controls;
using CoreQuickApps = DalsaTix.Core.Model.QuickApps;
using CoreSpa = DalsaTix.Core.Model.SpaPackages;

namespace Tests.SdkModel
{
    public class SdkModelConversionTests
    {
        [Fact]
        public void ANewCaseCarriesItsStartDateAndInputVariablesToTheCore()
        {
            // The start date and one input variable named amount with value 42 must reach the core
            // unchanged, with the variable's name becoming its core Id.
            var init = new CaseInitialization
            {
                StartDate = new DateTime(2026, 3, 1, 9, 30, 0),
                InputVariables = new InputVariableCollection { new InputVariable("amount", 42) }
            };

            var core = init.ConvertToCoreModel();

            Assert.Equal(new DateTime(2026, 3, 1, 9, 30, 0), core.StartDate);
            Assert.Single(core.InputVariables);
            Assert.Equal("amount", core.InputVariables[0].Id);
            Assert.Equal(42, core.InputVariables[0].Value);
        }

        [Fact]
        public void AnEmbeddedPageControlRoundTripsThroughTheCoreControl()
        {
            // The form identity passed to the constructor must reach the core control as
            // FormIdentity.
            var control = new EmbeddedPageControl(new FormIdentity { Id = "F1", Name = "Claims" })
            {
                Id = "C7",
                Name = "statusPage",
                Url = "https://portal.local/status",
                Visible = true
            };

            // IsType checks the exact type, so the conversion must return the core
            // EmbeddedPageControl itself and set ControlType to EmbeddedPage.
            var core = Assert.IsType<CoreControls.EmbeddedPageControl>(control.ConvertToCoreModel());
            Assert.Equal("C7", core.Id);
            Assert.Equal("https://portal.local/status", core.Url);
            Assert.Equal(DalsaTix.Core.Model.Enumerations.FormControlType.EmbeddedPage, core.ControlType);
            Assert.Equal("Claims", core.FormIdentity.Name);

            // A fresh control filled from the core object must get back Name, Url and Visible.
            var back = new EmbeddedPageControl();
            back.ConvertFromCoreModel(core);
            Assert.Equal("statusPage", back.Name);
            Assert.Equal("https://portal.local/status", back.Url);
            Assert.True(back.Visible);
        }

        [Fact]
        public void TheQuickAppImportErrorOfAPackageImportReachesTheSdkResult()
        {
            var core = new CoreSpa.SpaPackageImportResult();
            // The core import error is generic over QuickAppIdentity. The SDK result must carry
            // its identity and Duplicate flag, and converting back must keep the identity Id.
            core.QuickApp = new CoreSpa.SpaPackageItemImportError<CoreQuickApps.QuickAppIdentity>
            {
                Identity = new CoreQuickApps.QuickAppIdentity { Id = "QA-9", Name = "Expenses" },
                Duplicate = true
            };

            var sdk = new Agility.Sdk.Model.SpaPackages.SpaPackageImportResult();
            sdk.ConvertFromCoreModel(core);

            Assert.Equal("QA-9", sdk.QuickApp.Identity.Id);
            Assert.Equal("Expenses", sdk.QuickApp.Identity.Name);
            Assert.True(sdk.QuickApp.Duplicate);
            Assert.Equal("QA-9", sdk.ConvertToCoreModel().QuickApp.Identity.Id);
        }

        [Fact]
        public void ARuleDataRowWithoutItsOptionalMembersConvertsToTheCore()
        {
            // FilterDetails is sent empty and the other optional members are left out, yet the
            // core FilterDetails must still be non-null.
            const string message = "<WorkAllocationRuleData xmlns=\"http://www.galtarix.com/agility/services/sdk\">"
                + "<ActivityName>Approve</ActivityName><FilterDetails /></WorkAllocationRuleData>";
            var data = SdkCaptureCarrierConversionTests.Read<WorkAllocationRuleData>(message);

            var core = data.ConvertToCoreModel();

            Assert.Equal("Approve", core.ActivityName);
            Assert.NotNull(core.FilterDetails);
        }

        [Fact]
        public void ARuleSummaryWithoutAnIdentityConvertsFromTheCore()
        {
            // A null Identity must not stop the rest, such as Description, from converting.
            var core = new DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleSummary { Identity = null, Description = "Night shift" };

            var summary = new WorkAllocationRuleSummary();
            summary.ConvertFromCoreModel(core);

            Assert.Equal("Night shift", summary.Description);
        }
    }
}
