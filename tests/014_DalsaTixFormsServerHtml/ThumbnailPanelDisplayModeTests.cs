/*
 * Checks that an SDK verification capture control whose ThumbnailPanelDisplayMode is 2 reaches the
 * desktop client script as setUseSingleThumbnailPanel(false). The SDK control is converted to the
 * core model and handed to the control deployer factory together with a verification-page form of
 * the same identity and an empty action list. Server settings are cached, and the core server
 * service is hosted only around the factory call and the deploy.
 */
using DalsaTix.Common;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Controls;
using Tests.Common;
using Xunit;
using SdkVerificationControl = Agility.Sdk.Model.Forms.Controls.CaptureControls.VerificationCaptureControl;

namespace Tests.FormsServerHtml
{
    public class ThumbnailPanelDisplayModeTests
    {
        [Fact]
        public void VerificationControlSetToMultiplePanelsIsDeployedWithSeparatePanels()
        {
            // The designer sends the mode as the number of the server's enum (2: Multiple).
            var sdkControl = new SdkVerificationControl(new Agility.Sdk.Model.Forms.FormIdentity { Id = "5F0C2D7A9B", Name = "Verify", Version = 1 }) { Name = "VerificationControl", ThumbnailPanelDisplayMode = 2 };
            // The core form repeats the SDK control's form identity and sets the verification-page
            // type.
            var form = new Form { FormIdentity = new FormIdentity { Id = "5F0C2D7A9B", Name = "Verify", Version = 1 }, FormType = FormType.VerificationPage };

            // The capture deployers read the session variables from the core server service.
            ServerSettingsCache.AddItem(new ServerSettings());
            // The host lives only inside the using block, so it stops once the deploy and the
            // assertion are done.
            using (new CoreServiceListener().Host<IServerService>("ServerService"))
            {
                // The control is passed with index 0, an empty action collection and the Desktop
                // target.
                FormControlDeployer deployer = FormControlDeployerFactory.CreateFormControlDeployer(0, FormControlType.VerificationCaptureControl, sdkControl.ConvertToCoreModel(), new FormActionCollection(), form, null, FormTargetDevice.Desktop);
                FormControlDeployerOutput output = deployer.Deploy("Verify", DeployMode.Default, new SessionVariableCollection(), false, new LocalisationStringsCollection(), true, FormTargetDevice.Desktop);

                Assert.Contains(".setUseSingleThumbnailPanel(false);", output.ClientSideCode.Template);
            }

            // Removes the settings added above so that later tests find the cache without them.
            ServerSettingsCache.RemoveItem();
        }
    }
}
