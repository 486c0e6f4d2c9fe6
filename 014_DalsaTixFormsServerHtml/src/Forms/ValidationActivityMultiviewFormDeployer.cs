/*
 * Builds the client-side main code for a validation-activity form with several views. A
 * MultiviewFormDeployer, made from the same form, theme and target device, first gets the form's
 * navigation and writes its code into formOutput. The loader, init code and controllers from this
 * class's own base chain are then added to that shared output.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.FormsServer.Html.Forms
{
    public class ValidationActivityMultiviewFormDeployer : CaptureValidationActivityFormDeployer
    {
        public ValidationActivityMultiviewFormDeployer(Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(form, theme, formTargetDevice)
        {

        }

        protected override void DeployClientSideMainCode(string location, FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            var formDeployer = new MultiviewFormDeployer(Form, Theme, TargetDeviceForm);
            // If the form is not an IMultiviewForm, the as cast passes null on instead of
            // throwing.
            IMultiviewForm multiviewForm = Form as IMultiviewForm;
            formDeployer.GetFormNavigation(multiviewForm);
            formDeployer.DeployClientSideMainCode(location, formOutput, isDefaultSite, localisationStringsCollection, sessionVariables);

            AddLoader(formOutput, location, isDefaultSite);
            AddCEBPMInitCode(formOutput);
            AddControllers(formOutput);
            // Comes after every addition, so it works on the output once the other steps have
            // written to it.
            ReplaceClientSideMainCode(location, formOutput, isDefaultSite, localisationStringsCollection, sessionVariables);
        }

    }
}
