/*
 * Deploys a verification activity form by reusing a multiview deployer for its main client-side
 * code, then adding inherited loader, initialisation and controller steps to the same output.
 */
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common;

namespace DalsaTix.FormsServer.Html.Forms
{
    /// <summary>
    /// Handles the deployment of html pages that render Activity MultiviewForm
    /// </summary>
    public class VerificationActivityMultiviewFormDeployer : CaptureVerificationActivityFormDeployer
    {
        /// <summary>
        /// Passes all three arguments to the base constructor unchanged.
        /// </summary>
        public VerificationActivityMultiviewFormDeployer(Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(form, theme, formTargetDevice)
            {
            }

        protected override void DeployClientSideMainCode(string location, FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            // A separate multiview deployer is built from this deployer's own form, theme and
            // target device.
            MultiviewFormDeployer multiViewFormDeployer = new MultiviewFormDeployer (this.Form, this.Theme, this.TargetDeviceForm);
            
            IMultiviewForm multiViewForm = this.Form as IMultiviewForm;
            // Navigation is gathered before the main code is deployed; deployMode is not passed
            // on.
            multiViewFormDeployer.GetFormNavigation(multiViewForm);
            multiViewFormDeployer.DeployClientSideMainCode(location, formOutput, isDefaultSite, localisationStringsCollection, sessionVariables);
            // These steps all write into the same formOutput after the multiview code, ending with
            // ReplaceClientSideMainCode.
            AddLoader(formOutput, location, isDefaultSite);
            this.AddCEBPMInitCode(formOutput);
            this.AddControllers(formOutput);
            ReplaceClientSideMainCode(location, formOutput, isDefaultSite, localisationStringsCollection, sessionVariables);
        }
    }
}
