using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Server;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Forms.Deployer;

namespace DalsaTix.FormsServer.Html.Forms
{
    /// <summary>
    /// The CaptureDocumentReviewActivityFormDeployer class generate the internal representation of the
    /// expected output.
    /// </summary>
    /// <example>
    /// How to deploy the <see cref="DalsaTix.Core.Model.Forms.Form"/>:
    /// <code>
    ///   FormTargetDevice formTargetDevice = new FormTargetDevice(DeviceCategory.WebBrowser,
    ///                                                            DisplayOrientation.Auto,
    ///                                                            1024, 699,
    ///                                                            Language.English);
    ///
    ///    // create the deployer.
    ///    CaptureDocumentReviewActivityFormDeployer captureDocumentReviewActivityFormDeployer = new CaptureDocumentReviewActivityFormDeployer(form, theme, formTargetDevice);
    ///
    ///    // deploy in automatic mode.
    ///    FormDeployerOutput formOutput = captureDocumentReviewActivityFormDeployer.Deploy(folder, DeployMode.Create,
    ///                                                                                     sessionVariables,
    ///                                                                                     isDefaultSite,
    ///                                                                                     localisationStringsCollection);
    /// </code>
    /// </example>
    public class CaptureDocumentReviewActivityFormDeployer : CaptureFormDeployer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureDocumentReviewActivityFormDeployer"/>
        ///  class to deploy the form.
        /// </summary>
        /// <param name="form">Instance of the <see cref="DalsaTix.Core.Model.Forms.Form" />.</param>
        /// <param name="theme">Theme and font settings for the form.</param>
        /// <param name="formTargetDevice">The target device for the form.</param>
        public CaptureDocumentReviewActivityFormDeployer(Form form,
            Theme theme,
            FormTargetDevice formTargetDevice)
            : base(form, theme, formTargetDevice)
        {
        }

        /// <summary>
        /// It takes the information in the Form class and generates the full output.
        /// </summary>
        /// <param name="folder">Folder where the HTML file is created.</param>
        /// <param name="deployMode">Specified if the output should be replaced or created in other folder.</param>
        /// <param name="sessionVariables">A list of session variables.</param>
        /// <param name="isDefaultSite">Indicates if the deployment of the forms is for default site.</param>
        /// <param name="localisationStringsCollection">List of localisation strings used when deploying the form</param>
        /// <returns>Instance of <see cref="FormDeployerOutput"/>.</returns>
        /// <example>
        /// How to deploy the form.
        /// <code>
        ///    // deploy in automatic mode.
        ///    FormDeployerOutput formOutput = formDeployer.Deploy(folder, DeployMode.Create, sessionVariables, isDefaultSite, myLocalisationStrings);
        /// </code>
        /// </example>
        public override FormDeployerOutput Deploy(string folder, DalsaTix.Core.Model.Enumerations.DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            return base.Deploy(folder, deployMode, sessionVariables, isDefaultSite, localisationStringsCollection);
        }

        /// <summary>
        /// This operation deploys html markup file.
        /// </summary>
        /// <param name="location">Address/location of the form.</param>
        /// <param name="formOutput">Place holders containing the html and css content.</param>
        /// <param name="deployMode">Specified if the output should be replaced or created in other folder.</param>
        /// <param name="sessionVariables">List of session variables used when deploying the form</param>
        /// <param name="isDefaultSite">Indicates if the deployment of the forms is for default site.</param>
        protected override void DeployHtmlMarkup(string location, FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite)
        {
            // A null output is rejected before any markup deployer is built.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            CaptureDocumentReviewActivityHtmlMarkupDeployer html = new CaptureDocumentReviewActivityHtmlMarkupDeployer(formOutput);
            // The review template must be added to formOutput before ReplaceHtmlMarkup runs on it.
            html.AddHtmlTemplate(this.TargetDeviceForm, this.Form);

            this.ReplaceHtmlMarkup(location, formOutput, isDefaultSite, sessionVariables);
        }

        /// <summary>
        /// It adds code to rewires the ExtJs based on folder structure for writing new plugins.
        /// </summary>
        /// <param name="formOutput">Place holders containing the html and css content.</param>
        /// <param name="location">Address/location of the form.</param>
        /// <param name="isDefaultSite">Indicates if the deployment of the forms is for default site.</param>
        protected override void AddLoader(FormDeployerOutput formOutput, string location, bool isDefaultSite)
        {
            // A null output is rejected before any loader script is generated.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            DeployerOutput controlScript = new DeployerOutput();
            string formsLocation = GeneralConstants.GetRelativeRootUrl(isDefaultSite);
			
			// Builds the Ext.Loader.setConfig call as text. The indent levels only shape the
			// emitted script layout.
			controlScript.ClientSideMainCode.AddCodeStatement("Ext.Loader.setConfig({", IndentLevel.Level0);
            controlScript.ClientSideMainCode.AddCodeStatement("enabled: true,", IndentLevel.Level1);
            controlScript.ClientSideMainCode.AddCodeStatement("paths: {", IndentLevel.Level1);
            controlScript.ClientSideMainCode.AddCodeStatement("CEBPM : './Forms/Controls/Capture',", IndentLevel.Level2);

            // The deployed form's own scripts resolve under Deployed/<location>. For example, with
            // a root URL of "/" and a location of "Review", this emits DeployedForms :
            // '/Deployed/Review',.
            string deployedFormControlJS = string.Format(CultureInfo.InvariantCulture, "DeployedForms : '{0}Deployed/{1}',", formsLocation, location);
            controlScript.ClientSideMainCode.AddCodeStatement(deployedFormControlJS, IndentLevel.Level2);

            string coreFormControlJS = string.Format(CultureInfo.InvariantCulture, "Forms : '{0}Forms',", formsLocation);
            controlScript.ClientSideMainCode.AddCodeStatement(coreFormControlJS, IndentLevel.Level2);

            // This entry has no trailing comma because it is the last member of the paths object.
            // Any path added after it must add the comma here.
            string uxFormControlJS = string.Format(CultureInfo.InvariantCulture, "'Ext.ux' : '{0}Forms/Plugins/Extjs/ux'", formsLocation);
            controlScript.ClientSideMainCode.AddCodeStatement(uxFormControlJS, IndentLevel.Level2);
            controlScript.ClientSideMainCode.AddCodeStatement("},", IndentLevel.Level1);
            // With caching left on, the loader requests scripts without a cache-busting parameter,
            // so the browser can reuse them.
            controlScript.ClientSideMainCode.AddCodeStatement("disableCaching:false", IndentLevel.Level1);
            controlScript.ClientSideMainCode.AddCodeStatement("});", IndentLevel.Level0);
			
            // The same loader text fills the @Loader@ placeholder and is also passed to
            // AddLoaderToJS. Any change to the config affects both.
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Loader@", controlScript.ClientSideMainCode.Code);

            // script order is important: Loader script has to be added first
            AddLoaderToJS(formOutput, controlScript.ClientSideMainCode.Code);
        }

        /// <summary>
        /// Replaces form controller specific placeholders from the JavaScript.
        /// </summary>
        /// <param name="formOutput">Place holders containing the html and css content.</param>
        protected override void ReplaceCaptureSpecificPlaceholders(FormDeployerOutput formOutput)
        {
            // A null output is rejected before any placeholder work begins.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // Controllers, init code and capture methods fill their own placeholders before the
            // base class call runs.
            this.AddControllers(formOutput);
            this.AddCEBPMInitCode(formOutput);
            this.AddCaptureMethods(formOutput);

            base.ReplaceCaptureSpecificPlaceholders(formOutput);
        }

        /// <summary>
        /// Adds capture specific methods and method calls.
        /// </summary>
        /// <param name="formOutput">Form deployer output parts</param>
        private void AddCaptureMethods(FormDeployerOutput formOutput)
        {
            // This is a scratch output. Only its client-side code is used, to fill the
            // @CaptureMethods@ placeholder.
            FormDeployerOutput methods = new FormDeployerOutput();

            this.AddInitializeEnvironmentMethod(methods);
            this.AddInitializeContentMethod(methods, "DocumentReviewControl", false, false, 32);
            this.AddSetFocusToActivityTabControlMethod(methods);
           
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@CaptureMethods@", methods.ClientSideCode.Code);
        }

        /// <summary>
        /// Add initializeEnvironment method to the client side code.
        /// </summary>
        /// <param name="formOutput">Form deployer output parts</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "We want to pass boolean value in lower case")]
        private void AddInitializeEnvironmentMethod(FormDeployerOutput formOutput)
        {
            // The method is emitted as a member of an object literal. EndMethodWithComma closes it
            // with a comma so further members can follow.
            formOutput.ClientSideCode.StartMethod("initializeEnvironment: function()", IndentLevel.Level1);
            formOutput.ClientSideCode.AddCodeStatement("var me = this;", IndentLevel.Level2);
            // This name must match the "DocumentReviewControl" name passed to
            // AddInitializeContentMethod. Both refer to the same client control.
            formOutput.ClientSideCode.AddCodeStatement("var DocumentReviewControl = me.controlManager.getControlByName('DocumentReviewControl');", IndentLevel.Level2);
			// The trailing '/' is appended here, so the URL passed to setBaseUrl always ends with
			// a slash.
			formOutput.ClientSideCode.AddCodeStatement("DocumentReviewControl.setBaseUrl(Forms.Common.Common.GetFormsLocation()+'/');", IndentLevel.Level2);
            formOutput.ClientSideCode.AddCodeStatement("DocumentReviewControl.setTabIndex(300);", IndentLevel.Level2);

            // Walks columns, then rows, then cells, then cell controls, and takes the first
            // DocumentReviewControl found. Any later review controls on the form do not affect the
            // confirmation flags.
            DocumentReviewCaptureControl documentReviewCaptureControl = this.Form.Columns
                .SelectMany(column => column.Rows, (column, row) => new { column, row })
                .SelectMany(d => d.row.Cells, (d, cell) => new { d, cell })
                .SelectMany(d => d.cell.CellControls, (d, control) => new { d, control }).Where(d => d.control.ControlType == FormControlType.DocumentReviewControl)
                .Select(d => d.control).FirstOrDefault() as DocumentReviewCaptureControl;

            // The form must hold a DocumentReviewControl that is a DocumentReviewCaptureControl.
            // Otherwise the lookup above yields null and this line throws. bool.ToString() gives
            // "True" or "False", so it is lower-cased to emit the JavaScript literals true or
            // false.
            formOutput.ClientSideCode.AddCodeStatement("DocumentReviewControl.setDisableSplitDocumentConfirmation(" + documentReviewCaptureControl.DisableSplitDocumentConfirmation.ToString().ToLowerInvariant() + ");", IndentLevel.Level2);
            formOutput.ClientSideCode.AddCodeStatement("DocumentReviewControl.setDisableMergeDocumentConfirmation(" + documentReviewCaptureControl.DisableMergeDocumentConfirmation.ToString().ToLowerInvariant() + ");", IndentLevel.Level2);
            formOutput.ClientSideCode.EndMethodWithComma("initializeEnvironment", IndentLevel.Level1);
        }


    }
}
