/*
 * Checks SDK build form data and form controls across the core conversion. A scan form's build
 * info coming from the core must keep its navigation and the form of each node. A capture control
 * going to the core must keep its id and name, and a button with no font must survive a round
 * trip.
 */
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Forms.Controls;
using Agility.Sdk.Model.Forms.Controls.CaptureControls;
using Xunit;
using CoreBuild = DalsaTix.Core.Model.Forms.BuildForms;
using CoreEnums = DalsaTix.Core.Model.Enumerations;

namespace Tests.SdkModel
{
    /// <summary>SDK build form data and form controls as they convert to and from the core model.</summary>
    public class SdkBuildFormAndControlConversionTests
    {
        [Fact]
        public void TheBuildInfoOfAScanFormReadsBackItsNavigationAndTheFormOfEachNode()
        {
            // The node helper carries the form that a node uses; only that form's name is checked
            // after conversion.
            var node = new CoreBuild.CaptureActivityNodeHelper
            {
                Node = new DalsaTix.Core.Model.Nodes.NodeSummary(),
                Process = new DalsaTix.Core.Model.Processes.ProcessIdentity { Id = "P1", Name = "Claims intake" },
                FormIdentity = new DalsaTix.Core.Model.Forms.FormIdentity { Id = "F9", Name = "Scan claim" }
            };
            var core = new CoreBuild.BuildFormInfo
            {
                FormType = CoreEnums.FormType.CaptureFormsDesigner,
                BuildFormData = new CoreBuild.BuildScanActivityFormData
                {
                    Navigation = new DalsaTix.Core.Model.Navigation.NavigationMenuIdentity { Id = "N1", Name = "Main menu" },
                    Nodes = new CoreBuild.CaptureActivityNodeHelperCollection { node }
                }
            };

            // The SDK info starts empty, so everything read afterwards comes from
            // ConvertFromCoreModel.
            var info = new Agility.Sdk.Model.Forms.BuildForms.BuildFormInfo();
            info.ConvertFromCoreModel(core);

            // The SDK side must pick the scan subtype of build form data, since only that subtype
            // exposes the navigation and nodes.
            var data = Assert.IsType<Agility.Sdk.Model.Forms.BuildForms.BuildScanActivityFormData>(info.BuildFormData);
            Assert.Equal("Main menu", data.Navigation.Name);
            Assert.Equal("Scan claim", Assert.Single(data.Nodes).FormIdentity.Name);
        }

        [Fact]
        public void ACaptureControlKeepsItsIdAndNameOnTheServer()
        {
            // The control type is the core CaptureTable value cast to short, the type the SDK
            // constructor takes.
            var control = new CaptureFormControl(new FormIdentity { Id = "F1", Name = "Claims" }, (short)CoreEnums.FormControlType.CaptureTable)
            {
                Id = "C3",
                Name = "claimCapture"
            };

            var core = control.ConvertToCoreModel();

            Assert.Equal("C3", core.Id);
            Assert.Equal("claimCapture", core.Name);
        }

        [Fact]
        public void AButtonSentWithoutAFontIsSavedAndReadBack()
        {
            var button = new ButtonControl(new FormIdentity { Id = "F1", Name = "Claims" }) { Id = "B1", Name = "submit", Text = "Submit", Font = null };

            var back = new ButtonControl();
            // Goes SDK to core and back with Font null; neither direction may fail, and the text
            // must come through.
            back.ConvertFromCoreModel(button.ConvertToCoreModel());

            Assert.Equal("Submit", back.Text);
        }
    }
}
