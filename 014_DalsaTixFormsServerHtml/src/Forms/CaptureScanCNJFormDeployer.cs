/*
 * Deploys a capture scan form and generates the client-side script that drives its scan control.
 * Deploy first resolves script names for the form's folder type and document type through
 * HttpHandler and records them, along with the deploy folder, on the form itself; it then
 * continues with the base deployment. The overrides build the HTML template, an Ext.Loader
 * configuration block and a set of capture methods. Each generated block is written into a scratch
 * output, and its code then replaces a named placeholder, such as @Loader@ or @CaptureMethods@, in
 * the real output.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace DalsaTix.FormsServer.Html.Forms
{
    using DalsaTix.Core.Model.Server;
    using DalsaTix.FormsServer.Html.Forms.Deployer;

    /// <summary>
    /// Definition of the Form component deployer for a CaptureScanCNJ.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "CNJ",
        Justification = "This is the correct name for this class.")]
    public class CaptureScanCNJFormDeployer : CaptureFormDeployer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureScanCNJFormDeployer" /> class.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="theme">The theme.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        public CaptureScanCNJFormDeployer(Form form, Theme theme, FormTargetDevice formTargetDevice) : base(form, theme, formTargetDevice)
        {
        }

        /// <summary>
        /// Deploys Forms for Capture.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="deployMode">The deploy mode.</param>
        /// <param name="sessionVariables">The session variables.</param>
        /// <param name="isDefaultSite">if set to <c>true</c> [is default site].</param>
        /// <param name="localisationStringsCollection">The localisation strings collection.</param>
        /// <returns>The form deployer output.</returns>
        public override FormDeployerOutput Deploy(string folder, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            // The folder and document steps run before base.Deploy so that FolderJSName,
            // DocumentJSName and DeployedFormsLocation are already set on the form when the base
            // deployment runs.
            this.DeployFolderForm(folder);
            this.DeployDocumentForm(folder);
            return base.Deploy(folder, deployMode, sessionVariables, isDefaultSite, localisationStringsCollection);
        }

        /// <summary>
        /// Deploys the HTML markup.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="formOutput">The form output.</param>
        /// <param name="deployMode">The deploy mode.</param>
        /// <param name="sessionVariables">The session variables.</param>
        /// <param name="isDefaultSite">if set to <c>true</c> [is default site].</param>
        protected override void DeployHtmlMarkup(string location, FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite)
        {
            // A null formOutput is rejected here, before the markup deployer is built around it.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            var captureCNJHtmlMarkupDeployer = new DalsaTix.FormsServer.Html.Forms.Deployer.CaptureScanCNJHtmlMarkupDeployer(formOutput);
            // The template must be added before ReplaceHtmlMarkup runs, because that call fills
            // placeholders in the markup this step adds.
            captureCNJHtmlMarkupDeployer.AddHtmlTemplate(this.TargetDeviceForm, this.Form);
            this.ReplaceHtmlMarkup(location, formOutput, isDefaultSite, sessionVariables);
        }

        /// <summary>
        /// Adds the loader configuration.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="location">The location.</param>
        /// <param name="isDefaultSite">if set to <c>true</c> [is default site].</param>
        protected override void AddLoader(FormDeployerOutput formOutput, string location, bool isDefaultSite)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // This scratch output only collects the loader script text; its Code is copied into
            // formOutput afterwards rather than being deployed itself.
            var childFormOutput = new DeployerOutput();

            string relativeRootUrl = GeneralConstants.GetRelativeRootUrl(isDefaultSite);
            // The statements build one JavaScript object literal, and the indent levels only shape
            // its layout: Zero for the call, One for its keys, Two for the entries under paths.
            childFormOutput.ClientSideMainCode.AddCodeStatement("Ext.Loader.setConfig({", IndentLevel.Zero);
            childFormOutput.ClientSideMainCode.AddCodeStatement("enabled: true,", IndentLevel.One);
            childFormOutput.ClientSideMainCode.AddCodeStatement("paths: {", IndentLevel.One);
            childFormOutput.ClientSideMainCode.AddCodeStatement("CEBPM : './Forms/Controls/Capture',", IndentLevel.Two);

            // For example, if relativeRootUrl were "/app/" and location were "Site1/F1", the
            // emitted line would be DeployedForms : '/app/Deployed/Site1/F1',
            string deployedFormLocation = string.Format(CultureInfo.InvariantCulture, "DeployedForms : '{0}Deployed/{1}',", relativeRootUrl, location);
            childFormOutput.ClientSideMainCode.AddCodeStatement(deployedFormLocation, IndentLevel.Two);

            string formLocation = string.Format(CultureInfo.InvariantCulture, "Forms : '{0}Forms',", relativeRootUrl);
            childFormOutput.ClientSideMainCode.AddCodeStatement(formLocation, IndentLevel.Two);

            // This is the last entry in paths, so it has no trailing comma; the brace on the next
            // line closes paths with a comma because disableCaching follows it.
            string plugInLocation = string.Format(CultureInfo.InvariantCulture, "'Ext.ux' : '{0}Forms/Plugins/Extjs/ux'", relativeRootUrl);
            childFormOutput.ClientSideMainCode.AddCodeStatement(plugInLocation, IndentLevel.Two);
            childFormOutput.ClientSideMainCode.AddCodeStatement("},", IndentLevel.One);
            childFormOutput.ClientSideMainCode.AddCodeStatement("disableCaching:false", IndentLevel.One);
            childFormOutput.ClientSideMainCode.AddCodeStatement("});", IndentLevel.Zero);
            // The same generated text is used twice: it fills the @Loader@ placeholder in the main
            // client code, and it is also passed to AddLoaderToJS.
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Loader@", childFormOutput.ClientSideMainCode.Code);
            this.AddLoaderToJS(formOutput, childFormOutput.ClientSideMainCode.Code);
        }

        /// <summary>
        /// Replaces the capture specific placeholders.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        protected override void ReplaceCaptureSpecificPlaceholders(FormDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // The three capture-specific blocks are filled first, and the base replacements run
            // last, after them.
            this.AddControllers(formOutput);
            this.AddCEBPMInitCode(formOutput);
            this.AddCaptureMethods(formOutput);
            base.ReplaceCaptureSpecificPlaceholders(formOutput);
        }

        /// <summary>
        /// Adds the client side capture methods.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        private void AddCaptureMethods(FormDeployerOutput formOutput)
        {
            // Each Add call below appends to this scratch output in turn, so the call order sets
            // the order of the methods in the emitted script. The whole block then replaces
            // @CaptureMethods@ in formOutput's client-side code.
            var childFormOutput = new FormDeployerOutput();
            this.AddISODateStringMethod(childFormOutput);
            this.AddGenerateWingScanKey(childFormOutput);
            this.AddInitializeEnvironmentMethod(childFormOutput);
            // "ScanControl" here matches the control name that initializeEnvironment looks up
            // through controlManager.getControlByName.
            this.AddInitializeScanProfilesMethod(childFormOutput, "ScanControl");
            this.AddInitializeContentMethod(childFormOutput, "ScanControl", true, true, -1);
            this.AddSetFocusToActivityTabControlMethod(childFormOutput);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@CaptureMethods@", childFormOutput.ClientSideCode.Code);
        }

        /// <summary>
        /// Adds the initialize environment method.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "We want to pass boolean value in lower case")]
        private void AddInitializeEnvironmentMethod(FormDeployerOutput formOutput)
        {
            // StartMethod and EndMethodWithComma produce an "initializeEnvironment: function()"
            // member that ends with a comma, so it can sit among the other methods in the same
            // object literal.
            formOutput.ClientSideCode.StartMethod("initializeEnvironment: function()", IndentLevel.One);
            formOutput.ClientSideCode.AddCodeStatement("var me = this;", IndentLevel.Two);
            // The WingScan key is emitted unquoted, so the client evaluates
            // me.generateWingScanKey() at run time. The barcode key below, by contrast, is wrapped
            // in quotes and is emitted as a fixed string literal.
            string wingScanLicensekey = @"me.generateWingScanKey()";
            formOutput.ClientSideCode.AddCodeStatement("var ScanControl = me.controlManager.getControlByName('ScanControl');", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("ScanControl.setBaseUrl(Forms.Common.Common.GetFormsLocation()+'/');", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("ScanControl.setTabIndex(300);", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("ScanControl.setWingScanLicenseKey(" + wingScanLicensekey + ");", IndentLevel.Two);
            const string barcodeLicenseKeyString = @"""BARCODE_LICENSE_KEY""";
            formOutput.ClientSideCode.AddCodeStatement("ScanControl.setBarcodeLicenseKey(" + barcodeLicenseKeyString + ");", IndentLevel.Two);
            // This flattens every column, row, cell and cell control of the form and keeps the
            // first control whose type is CreateNewJobScanCaptureControl. The lines that follow
            // read its properties directly, so the form is expected to contain such a control.
            var createNewJobScanCaptureControl = this.Form.Columns
                                                .SelectMany(column => column.Rows, (column, row) => new { column, row })
                                                .SelectMany(d => d.row.Cells, (d, cell) => new { d, cell })
                                                .SelectMany(d => d.cell.CellControls, (d, control) => new { d, control })
                                                .Where(d => d.control.ControlType == FormControlType.CreateNewJobScanCaptureControl)
                                                .Select(d => d.control).FirstOrDefault() as CreateNewJobScanCaptureControl;

            // bool.ToString() gives "True" or "False", and lowercasing turns it into a JavaScript
            // literal. For example, a true value emits
            // ScanControl.setDisableSplitDocumentConfirmation(true);
            formOutput.ClientSideCode.AddCodeStatement("ScanControl.setDisableSplitDocumentConfirmation(" + createNewJobScanCaptureControl.DisableSplitDocumentConfirmation.ToString().ToLowerInvariant() + ");", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("ScanControl.setDisableMergeDocumentConfirmation(" + createNewJobScanCaptureControl.DisableMergeDocumentConfirmation.ToString().ToLowerInvariant() + ");", IndentLevel.Two);
            formOutput.ClientSideCode.EndMethodWithComma("initializeEnvironment", IndentLevel.One);
        }

        /// <summary>
        /// Deploys the folder form.
        /// </summary>
        /// <param name="folder">The folder.</param>
        private void DeployFolderForm(string folder)
        {
            // The form is expected to be a CaptureScanCNJForm, because the cast result is used
            // without a null check.
            var captureCNJForm = this.Form as CaptureScanCNJForm;
            string folderTypeName = captureCNJForm.FolderTypeIdentity.Name;
            // An empty or null folder type name skips the whole step, so FolderJSName and
            // DeployedFormsLocation keep their earlier values.
            if (!string.IsNullOrEmpty(folderTypeName))
            {
                // The returned value becomes FolderJSName. Processing uses the folder type name
                // together with the form's site name.
                var handler = new HttpHandler();
                (this.Form as CaptureScanCNJForm).FolderJSName = handler.ProcessCaptureForm(folderTypeName, this.Form.SiteIdentity.Name);
                (this.Form as CaptureScanCNJForm).DeployedFormsLocation = folder;
            }
        }

        /// <summary>
        /// Deploys the document form.
        /// </summary>
        /// <param name="folder">The folder.</param>
        private void DeployDocumentForm(string folder)
        {
            var captureCNJForm = this.Form as CaptureScanCNJForm;
            // This mirrors DeployFolderForm but reads the document type. When both type names are
            // present, both steps write the same folder into DeployedFormsLocation.
            string docTypeName = captureCNJForm.DocTypeIdentity.Name;

            if (!string.IsNullOrEmpty(docTypeName))
            {
                // The returned value becomes DocumentJSName, computed from the document type name
                // and the form's site name.
                var handler = new HttpHandler();
                (this.Form as CaptureScanCNJForm).DocumentJSName = handler.ProcessCaptureForm(docTypeName, this.Form.SiteIdentity.Name);
                (this.Form as CaptureScanCNJForm).DeployedFormsLocation = folder;
            }
        }
    }
}
