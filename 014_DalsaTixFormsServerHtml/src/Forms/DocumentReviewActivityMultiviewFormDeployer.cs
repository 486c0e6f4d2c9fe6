/*
 * Deploys a multiview document review form by overriding the client-side step of the capture
 * document review deployer. It hands main-code generation to a MultiviewFormDeployer built from
 * the same form, theme and target device, then adds the loader, init code and controllers to the
 * same output before main code is replaced.
 */
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Forms.Deployer;

namespace DalsaTix.FormsServer.Html.Forms
{
    public class DocumentReviewActivityMultiviewFormDeployer : CaptureDocumentReviewActivityFormDeployer
    {
        public DocumentReviewActivityMultiviewFormDeployer(Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(form, theme, formTargetDevice)
        {
        }

        protected override void DeployClientSideMainCode(string location, FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            // Deploys Form Client Side resources
            var multiviewFormDeployer = new MultiviewFormDeployer(Form, Theme, TargetDeviceForm);

            // The as cast yields null when the form does not implement IMultiviewForm, and that
            // value goes to GetFormNavigation unchanged.
            var multiviewForm = Form as IMultiviewForm;
            multiviewFormDeployer.GetFormNavigation(multiviewForm);

            // GetFormNavigation has already run on this same deployer instance before its main
            // code is written.
            multiviewFormDeployer.DeployClientSideMainCode(location, formOutput, isDefaultSite, localisationStringsCollection, sessionVariables);

            AddLoader(formOutput, location, isDefaultSite);

            //THinClient        
            AddCEBPMInitCode(formOutput);
            AddControllers(formOutput);

            //Replace main.js
            ReplaceClientSideMainCode(location, formOutput, isDefaultSite, localisationStringsCollection, sessionVariables);
        }
    }
}
