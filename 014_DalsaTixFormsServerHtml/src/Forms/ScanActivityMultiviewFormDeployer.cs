/*
 * Builds the client-side main code for a scan-activity form with several views. A separate
 * MultiviewFormDeployer, built from this form, theme and device, writes the multiview code into
 * formOutput first. This class then adds its loader, init code and controllers to that same
 * output.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.FormsServer.Html.Forms
{
    public class ScanActivityMultiviewFormDeployer : CaptureScanActivityFormDeployer
    {
        public ScanActivityMultiviewFormDeployer(Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(form, theme, formTargetDevice)
        {

        }

        protected override void DeployClientSideMainCode(string location, FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            var formDeployer = new MultiviewFormDeployer(Form, Theme, TargetDeviceForm);
            // The as cast yields null rather than throwing when the form does not implement
            // IMultiviewForm.
            IMultiviewForm multiviewForm = Form as IMultiviewForm;
            formDeployer.GetFormNavigation(multiviewForm);
            formDeployer.DeployClientSideMainCode(location, formOutput, isDefaultSite, localisationStringsCollection, sessionVariables);

            AddLoader(formOutput, location, isDefaultSite);
            AddCEBPMInitCode(formOutput);
            AddControllers(formOutput);
            // Runs last, once the loader, init code and controllers are already in formOutput.
            ReplaceClientSideMainCode(location, formOutput, isDefaultSite, localisationStringsCollection, sessionVariables);
        }       
    }
}
