namespace DalsaTix.FormsServer.Html.Forms
{
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Deployer;
    using DalsaTix.FormsServer.Html.Forms.Deployer;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Defines form deployer for capture scan activity form
    /// </summary>
    public class CaptureScanActivityFormDeployer : CaptureFormDeployer
    {
        /// <summary>
        /// Form deployer for Capture scan activity form
        /// </summary>
        /// <param name="form">form model which contains all form data</param>
        /// <param name="theme">theme model represents the design</param>
        /// <param name="formTargetDevice">target device</param>
        public CaptureScanActivityFormDeployer(Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(form, theme, formTargetDevice)
        {
        }

        /// <summary>
        /// Deploys the capture scan activity form
        /// </summary>
        /// <param name="folder">location where form will be deployed</param>
        /// <param name="deployMode">specify deploymode - staging or production</param>
        /// <param name="sessionVariables">Session variable collection</param>
        /// <param name="isDefaultSite">indicates if deploy code for defaultsite or non-default site</param>
        /// <param name="localisationStringsCollection">Localisation strings collection</param>
        /// <returns>object with form deployer output</returns>
        public override FormDeployerOutput Deploy(
            string folder,
            DeployMode deployMode,
            SessionVariableCollection sessionVariables,
            bool isDefaultSite,
            LocalisationStringsCollection localisationStringsCollection)
        {
            return base.Deploy(folder, deployMode, sessionVariables, isDefaultSite, localisationStringsCollection);
        }

        /// <summary>
        /// Deploys HTML markup for a form
        /// </summary>
        /// <param name="location">application physical location where form will be deployed</param>
        /// <param name="formOutput">form deployer output</param>
        /// <param name="deployMode">specify deploymode - staging or production</param>
        /// <param name="sessionVariables">Session variable collection</param>
        /// <param name="isDefaultSite">indicates if deploy code for defaultsite or non-default site</param>
        protected override void DeployHtmlMarkup(string location, FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            var capturescanactivityHtmlMarkupDeployer = new CaptureScanActivityHtmlMarkupDeployer(formOutput);
            // The template must be added before ReplaceHtmlMarkup, since that step replaces
            // placeholders in it.
            capturescanactivityHtmlMarkupDeployer.AddHtmlTemplate(TargetDeviceForm, Form);
            ReplaceHtmlMarkup(location, formOutput, isDefaultSite, sessionVariables);
        }

        /// <summary>
        /// Adds loaders information
        /// </summary>
        /// <param name="formOutput">form deployer output</param>
        /// <param name="location">application physical location where form will be deployed</param>
        /// <param name="isDefaultSite">indicates if deploy code for defaultsite or non-default site</param>
        protected override void AddLoader(FormDeployerOutput formOutput, string location, bool isDefaultSite)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            var loaderdeployerOutput = new DeployerOutput();
            var relativeUrl = GeneralConstants.GetRelativeRootUrl(isDefaultSite);
            loaderdeployerOutput.ClientSideMainCode.AddCodeStatement("Ext.Loader.setConfig({", IndentLevel.Level0);
            loaderdeployerOutput.ClientSideMainCode.AddCodeStatement("enabled: true,", IndentLevel.Level1);
            loaderdeployerOutput.ClientSideMainCode.AddCodeStatement("paths: {", IndentLevel.Level1);
            loaderdeployerOutput.ClientSideMainCode.AddCodeStatement("CEBPM : './Forms/Controls/Capture',", IndentLevel.Level2);
            // With relativeUrl "/app/" and location "F1", this emits DeployedForms :
            // '/app/Deployed/F1',. The relative root differs between the default and non-default
            // site.
            var deployedFormsPath = string.Format(CultureInfo.InvariantCulture, "DeployedForms : '{0}Deployed/{1}',", relativeUrl, location);
            loaderdeployerOutput.ClientSideMainCode.AddCodeStatement(deployedFormsPath, IndentLevel.Level2);
            var formsPath = string.Format(CultureInfo.InvariantCulture, "Forms : '{0}Forms',", relativeUrl);
            loaderdeployerOutput.ClientSideMainCode.AddCodeStatement(formsPath, IndentLevel.Level2);
            // This is the last entry in the paths object, so it has no trailing comma before the
            // closing brace.
            var pluginPath = string.Format(CultureInfo.InvariantCulture, "'Ext.ux' : '{0}Forms/Plugins/Extjs/ux'", relativeUrl);
            loaderdeployerOutput.ClientSideMainCode.AddCodeStatement(pluginPath, IndentLevel.Level2);
            loaderdeployerOutput.ClientSideMainCode.AddCodeStatement("},", IndentLevel.Level1);
            // Ext JS then does not append a cache-busting parameter to each script request it
            // loads.
            loaderdeployerOutput.ClientSideMainCode.AddCodeStatement("disableCaching:false", IndentLevel.Level1);
            loaderdeployerOutput.ClientSideMainCode.AddCodeStatement("});", IndentLevel.Level0);
            // The same loader configuration fills the @Loader@ placeholder and is also passed to
            // AddLoaderToJS.
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Loader@", loaderdeployerOutput.ClientSideMainCode.Code);
            AddLoaderToJS(formOutput, loaderdeployerOutput.ClientSideMainCode.Code);
        }

        /// <summary>
        /// Replaces capture specific place holders
        /// </summary>
        /// <param name="formOutput">form deployer output</param>
        protected override void ReplaceCaptureSpecificPlaceholders(FormDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            AddControllers(formOutput);
            AddCEBPMInitCode(formOutput);
            AddCaptureMethods(formOutput);
            // The base replacement runs after the scan-specific placeholders have been filled.
            base.ReplaceCaptureSpecificPlaceholders(formOutput);
        }

        /// <summary>
        /// Adds capture methods
        /// </summary>
        /// <param name="formOutput">form deployer  output</param>
        private void AddCaptureMethods(FormDeployerOutput formOutput)
        {
            FormDeployerOutput captureMethods = new FormDeployerOutput();
            this.AddISODateStringMethod(captureMethods);
            this.AddGenerateWingScanKey(captureMethods);
            this.AddInitializeEnvironmentMethod(captureMethods);
            this.AddInitializeScanProfilesMethod(captureMethods, "ScanActivityControl");
            this.AddInitializeContentMethod(captureMethods, "ScanActivityControl", true, true, 29);
            this.AddSetFocusToActivityTabControlMethod(captureMethods);
            // The methods are built in a separate output and injected as one block at
            // @CaptureMethods@, in the order they were added.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@CaptureMethods@", captureMethods.ClientSideCode.Code);
        }

        /// <summary>
        /// Adds initialize Environment method to a form
        /// </summary>
        /// <param name="formOutput">Form deployer  output</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "We want to pass boolean value in lower case")]
        private void AddInitializeEnvironmentMethod(FormDeployerOutput formOutput)
        {
            formOutput.ClientSideCode.StartMethod("initializeEnvironment: function()", IndentLevel.Level1);
            formOutput.ClientSideCode.AddCodeStatement("var me = this;", IndentLevel.Level2);
            // This name must match the control name passed to the profile and content initializers
            // in AddCaptureMethods.
            formOutput.ClientSideCode.AddCodeStatement("var ScanActivityControl = me.controlManager.getControlByName('ScanActivityControl');", IndentLevel.Level2);
            // The trailing '/' lets the control append relative paths directly to the forms
            // location.
            formOutput.ClientSideCode.AddCodeStatement("ScanActivityControl.setBaseUrl(Forms.Common.Common.GetFormsLocation()+'/');", IndentLevel.Level2);
            formOutput.ClientSideCode.AddCodeStatement("ScanActivityControl.setTabIndex(300);", IndentLevel.Level2);
            // The key comes from generateWingScanKey at run time, so that method must be emitted
            // into the same object (see AddCaptureMethods).
            formOutput.ClientSideCode.AddCodeStatement("ScanActivityControl.setWingScanLicenseKey(me.generateWingScanKey());", IndentLevel.Level2);
            formOutput.ClientSideCode.AddCodeStatement("ScanActivityControl.setBarcodeLicenseKey(\"YOUR_BARCODE_LICENSE_KEY\");", IndentLevel.Level2);
            // Flattens columns, rows, cells and cell controls, and keeps only the first control of
            // type CreateNewActivity_ScanControl. If the form holds several, the rest are ignored
            // for these settings.
            var scanactivityControl = Form.Columns.SelectMany(column => column.Rows, (column, row) => new { column, row }).SelectMany(d => d.row.Cells, (d, cell) => new { d, cell })
                                       .SelectMany(d => d.cell.CellControls, (d, control) => new { d, control }).Where(d => d.control.ControlType == FormControlType.CreateNewActivity_ScanControl).Select(d => d.control).FirstOrDefault() as CreateNewActivityScanCaptureControl;
            // bool.ToString() yields "True" or "False", so it is lower-cased to emit a JavaScript
            // literal, e.g. setDisableSplitDocumentConfirmation(true);.
            formOutput.ClientSideCode.AddCodeStatement("ScanActivityControl.setDisableSplitDocumentConfirmation(" + scanactivityControl.DisableSplitDocumentConfirmation.ToString().ToLowerInvariant() + ");", IndentLevel.Level2);
            formOutput.ClientSideCode.AddCodeStatement("ScanActivityControl.setDisableMergeDocumentConfirmation(" + scanactivityControl.DisableMergeDocumentConfirmation.ToString().ToLowerInvariant() + ");", IndentLevel.Level2);
            // Each generated method is a member of one object literal, so it is closed with a
            // trailing comma.
            formOutput.ClientSideCode.EndMethodWithComma("initializeEnvironment", IndentLevel.Level1);
        }
    }
}
