using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Forms.Deployer;

namespace DalsaTix.FormsServer.Html.Forms
{
    /// <summary>
    /// Deploys a form for one target device: the base output followed by the HTML markup for that
    /// device.
    /// </summary>
    public class DeviceFormDeployer : FormDeployer
    {
        public DeviceFormDeployer(Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(form, theme, formTargetDevice)
        {
        }

        /// <summary>
        /// Deploys the form.
        /// </summary>
        /// <param name="folder">Folder.</param>
        public override FormDeployerOutput Deploy(string folder, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            // Calls the seven-argument Deploy, always with runtimeAssemblyOnly true
            // and isCaptureActivity false, so it goes through the override below.
            return Deploy(folder, deployMode, sessionVariables, isDefaultSite, true, localisationStringsCollection, false);
        }

        /// <summary>
        /// Deploys the form.
        /// </summary>
        /// <param name="folder">Folder.</param>
        /// <param name="runtimeAssemblyOnly">Deploy as Runtime assembly only - No Html or Client Side resource dependency or Client Side Controller.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        public override FormDeployerOutput Deploy(
            string folder,
            DeployMode deployMode,
            SessionVariableCollection sessionVariables,
            bool isDefaultSite,
            bool runtimeAssemblyOnly,
            LocalisationStringsCollection localisationStringsCollection,
            bool isCaptureActivity = false)
        {
            var formOutput = new FormDeployerOutput();

            // Deploys ViewModel and Forms methods
            formOutput = base.Deploy(folder, deployMode, sessionVariables, isDefaultSite, true, localisationStringsCollection, false);
            // The markup is added to the same output object the base deploy returned, after the
            // view model and form methods are in it.
            DeployHtmlMarkup(folder, formOutput, deployMode, sessionVariables, isDefaultSite);

            return formOutput;
        }

        protected override void DeployHtmlMarkup(string location, FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite)
        {
            // A null output throws here, before any markup deployer is built.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            var markupDeployer = new DeviceFormHtmlMarkupDeployer(formOutput);
            // The markup depends only on the target device form and the form; the location, mode,
            // session and site arguments play no part in it.
            markupDeployer.AddHtmlTemplate(TargetDeviceForm, Form);
        }
    }
}
