/*
 * Deploys a Capture validation activity form as Ext JS client code by overriding steps of
 * CaptureFormDeployer. DeployHtmlMarkup adds the validation activity HTML template and then
 * replaces the markup placeholders. AddLoader builds an Ext.Loader.setConfig block and substitutes
 * it for the @Loader@ placeholder. ReplaceCaptureSpecificPlaceholders adds controllers, init code
 * and capture methods before the base placeholder replacement runs. The capture methods are
 * generated into a scratch FormDeployerOutput, and only its code text is spliced into
 * @CaptureMethods@.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Resources;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Common;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Forms.Deployer;

#pragma warning disable 436 //warning CEE1020: The type 'IDeploymentTracer' in 'Source\FormsServer\FormsServerMethodsCommon\Interfaces\IDeploymentTracer.cs' conflicts with the imported type 'DalsaTix.FormsServer.Common.Interfaces.IDeploymentTracer' in 'Source\FormsServer\FormsServerCommon\Interfaces\IDeploymentTracer.cs'. Using the type defined in source file 'Source\FormsServer\FormsServerMethodsCommon\Interfaces\IDeploymentTracer.cs
namespace DalsaTix.FormsServer.Html.Forms
{
    /// <summary>
    /// Knows how to deploy a single form with Ext js specific details.
    /// </summary>
    public class CaptureValidationActivityFormDeployer : CaptureFormDeployer
    {
        /// <summary>
        /// Creates instance of Capture Validation Activity form deployer.
        /// </summary>
        /// <param name="form">From to be deployed.</param>
        /// <param name="theme">Associated theme.</param>
        /// <param name="formTargetDevice">Target device information associated with the form.</param>
        public CaptureValidationActivityFormDeployer(Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(form, theme, formTargetDevice)
        {
        }

        /// <summary>
        /// Deploys this form.
        /// </summary>
        /// <returns>Deployment output.</returns>
        public override FormDeployerOutput Deploy(string folder, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            // Adds nothing to the base deployment, so any output specific to this form comes from
            // the overridden steps below.
            return base.Deploy(folder, deployMode, sessionVariables, isDefaultSite, localisationStringsCollection);
        }

        /// <summary>
        /// Deploys HTML mark up.
        /// </summary>
        /// <param name="location"></param>
        /// <param name="formOutput">Form output.</param>
        /// <param name="deployMode">deployMode</param>
        /// <param name="sessionVariables">Session Variables for the site</param>
        /// <param name="isDefaultSite">Is default site or not</param>
        protected override void DeployHtmlMarkup(String location, FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite)
        {
            // A null output is rejected here, before it reaches the markup deployer, which writes
            // into it.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            CaptureValidationActivityHtmlMarkupDeployer ValidateActivityFormHtmlDeployer =
                new CaptureValidationActivityHtmlMarkupDeployer(formOutput);
            // The template is written into formOutput before ReplaceHtmlMarkup runs, so the
            // replacement works on output that already contains the template.
            ValidateActivityFormHtmlDeployer.AddHtmlTemplate(TargetDeviceForm, Form);

            ReplaceHtmlMarkup(location, formOutput, isDefaultSite, sessionVariables);
        }

        /// <summary>
        /// Adds loader code.
        /// </summary>		
        /// <param name="formOutput">Form output.</param>
        /// <param name="location">Location of the deployed form.</param>
        /// <param name="isDefaultSite">Is default site or not</param>
        protected override void AddLoader(FormDeployerOutput formOutput, String location,bool isDefaultSite)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // A separate output acts as a scratch buffer, so the whole loader config can be read
            // back as one string and used twice below.
            DeployerOutput deployerOutput = new DeployerOutput();

            // Every path in the config is prefixed with this root, which depends on whether the
            // site is the default one.
            string relativeRootUrl = GeneralConstants.GetRelativeRootUrl(isDefaultSite);
            deployerOutput.ClientSideMainCode.AddCodeStatement("Ext.Loader.setConfig({", IndentLevel.None);
            deployerOutput.ClientSideMainCode.AddCodeStatement("enabled: true,", IndentLevel.One);
            deployerOutput.ClientSideMainCode.AddCodeStatement("paths: {", IndentLevel.One);
            deployerOutput.ClientSideMainCode.AddCodeStatement("CEBPM : './Forms/Controls/Capture',", IndentLevel.Two);

            // For example, if the root were "../" and location "Site1", this would emit
            // DeployedForms : '../Deployed/Site1', with its trailing comma because more entries
            // follow.
            String combinedPath = String.Format(CultureInfo.InvariantCulture, "DeployedForms : '{0}Deployed/{1}',", relativeRootUrl, location);
            deployerOutput.ClientSideMainCode.AddCodeStatement(combinedPath, IndentLevel.Two);

            String formsPath = String.Format(CultureInfo.InvariantCulture, "Forms : '{0}Forms',", relativeRootUrl);
            deployerOutput.ClientSideMainCode.AddCodeStatement(formsPath, IndentLevel.Two);

            //Ext UX code (example app) refers to Ext.ux.*
            String exmplAppPath = String.Format(CultureInfo.InvariantCulture, "'Ext.ux' : '{0}Forms/Plugins/Extjs/ux'", relativeRootUrl);
            // This is the last entry in the paths object, so it has no trailing comma, and any
            // entry added after it needs one.
            deployerOutput.ClientSideMainCode.AddCodeStatement(exmplAppPath, IndentLevel.Two);

            deployerOutput.ClientSideMainCode.AddCodeStatement("},", IndentLevel.One);
            // With caching left enabled, the browser can reuse the files the loader fetches
            // instead of requesting them with cache-busting parameters.
            deployerOutput.ClientSideMainCode.AddCodeStatement("disableCaching:false", IndentLevel.One);
            deployerOutput.ClientSideMainCode.AddCodeStatement("});", IndentLevel.None);

            // The same generated text fills the @Loader@ placeholder in the main code and is also
            // passed to AddLoaderToJS.
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Loader@", deployerOutput.ClientSideMainCode.Code);
            AddLoaderToJS(formOutput, deployerOutput.ClientSideMainCode.Code);
        }

        /// <summary>
        /// Replaces placeholders specific to Capture.
        /// </summary>
        /// <param name="formOutput">Deployment output.</param>
        protected override void ReplaceCaptureSpecificPlaceholders(FormDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The Capture placeholders for this form are filled first, and the base call comes
            // last to handle its own placeholders.
            AddControllers(formOutput);

            AddCEBPMInitCode(formOutput);
            AddCaptureMethods(formOutput);
            base.ReplaceCaptureSpecificPlaceholders(formOutput);
        }

        /// <summary>
        /// Adds Capture methods.
        /// </summary>
        /// <param name="formOutput">Deployment output.</param>
        private void AddCaptureMethods(FormDeployerOutput formOutput)
        {
            // A throwaway output collects the generated methods, so that only their code text is
            // inserted into formOutput.
            FormDeployerOutput tempFormOutput = new FormDeployerOutput();

            AddInitializeEnvironmentMethod(tempFormOutput);
            // Sets up content for the control named ValidationControl, the same name
            // initializeEnvironment looks up.
            AddInitializeContentMethod(tempFormOutput, "ValidationControl", false, false, 30);
            AddSetFocusToActivityTabControlMethod(tempFormOutput);

            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@CaptureMethods@", tempFormOutput.ClientSideCode.Code);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "We want to pass boolean value in lower case")]
        private void AddInitializeEnvironmentMethod(FormDeployerOutput formOutput)
        {
            // The method is emitted as a property of a JavaScript object literal, which is why it
            // is closed with EndMethodWithComma.
            formOutput.ClientSideCode.StartMethod("initializeEnvironment: function()", IndentLevel.One);

            formOutput.ClientSideCode.AddCodeStatement("var me = this;", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("var ValidationControl = me.controlManager.getControlByName('ValidationControl');", IndentLevel.Two);
            // The control's base URL is the forms location with a trailing slash appended.
            formOutput.ClientSideCode.AddCodeStatement("ValidationControl.setBaseUrl(Forms.Common.Common.GetFormsLocation()+'/');", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("ValidationControl.setTabIndex(300);", IndentLevel.Two);
            // Flattens columns into rows, rows into cells and cells into controls, then takes the
            // first control whose type is ValidationControl. The form must contain one, because
            // otherwise the as-cast yields null and the next line throws.
            var validationFormControl = Form.Columns.SelectMany(column => column.Rows, (column, row) => new { column, row }).SelectMany(d => d.row.Cells, (d, cell) => new { d, cell }).SelectMany(d => d.cell.CellControls, (d, control) => new { d, control }).Where(d => d.control.ControlType == FormControlType.ValidationControl).Select(d => d.control).FirstOrDefault() as ValidationCaptureControl;
            // bool.ToString gives "True" or "False", so it is lowercased to the JavaScript
            // literal, for example emitting setDisableSplitDocumentConfirmation(true);.
            formOutput.ClientSideCode.AddCodeStatement("ValidationControl.setDisableSplitDocumentConfirmation(" + validationFormControl.DisableSplitDocumentConfirmation.ToString().ToLowerInvariant() + ");", IndentLevel.Two);
            // Uses the same lowercasing as the split flag, so the merge setting also reaches the
            // client as a valid JavaScript boolean.
            formOutput.ClientSideCode.AddCodeStatement("ValidationControl.setDisableMergeDocumentConfirmation(" + validationFormControl.DisableMergeDocumentConfirmation.ToString().ToLowerInvariant() + ");", IndentLevel.Two);
            formOutput.ClientSideCode.EndMethodWithComma("initializeEnvironment", IndentLevel.One);
        }
    }
}
