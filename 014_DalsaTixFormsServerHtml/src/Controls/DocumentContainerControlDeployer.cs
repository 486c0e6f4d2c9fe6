using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// Contains functionality which is required to deploy document container control to the client.
    /// </summary>
    public class DocumentContainerControlDeployer : FormControlDeployer
    {
        private readonly string DocumentContainerControlJS =
            "\t\t\t var @ControlVarName@ = this.controlManager.createDocumentContainerControl('@Name@', '@Id@'); " + Environment.NewLine;

        /// <summary>
        /// {0} is the data item name and {1} is a Forms.Constants.TYPE member. The value is read on
        /// the client when the handler runs, not when the form is deployed.
        /// </summary>
        private const string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";
        private readonly string setSessionIdJS = "{0}.setSessionId({1}); " + Environment.NewLine;
        private readonly string setJobIdJS = "{0}.setJobId({1}); " + Environment.NewLine;
        private readonly string setCaseReferenceJS = "{0}.setCaseReference({1}); " + Environment.NewLine;
        private readonly string setOperationModeJS = "{0}.setOperationMode({1}); " + Environment.NewLine;
        /// <summary>
        /// The argument is wrapped in single quotes here. Callers pass the bare form name.
        /// </summary>
        private readonly string setUploadDocumentFormNameJS = "{0}.setUploadDocumentFormName('{1}'); " + Environment.NewLine;

        /// <summary>
        /// Initialises a new instance of the <see cref="DocumentContainerControlDeployer"/> class.
        /// </summary>
        /// <param name="cellOrientation">Cell orientation.</param>
        /// <param name="formControl">Form control definition.</param>
        /// <param name="events">Form events collection.</param>
        /// <param name="form">Form definition.</param>
        /// <param name="theme">Form theme.</param>
        /// <param name="formTargetDevice">FormTargetDevice.</param>
        public DocumentContainerControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Core.Model.Forms.Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
        }

        #region Overriden Methods

        /// <summary>
        /// Deploys document container control data to the client.
        /// </summary>
        /// <param name="formTargetDevice">FormTargetDevice.</param>
        /// <param name="isDefaultSite">Flag property for default site.</param>
        /// <returns>FormControlDeployerOutput.</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // Kept as the typed control for the client code and server events, after the base
            // deploy has produced the output.
            var documentContainerControl = this.FormControl as DocumentContainerControl;

            // Deploy the base form control data first.
            var formOutput = base.Deploy(formTargetDevice, isDefaultSite);

            // Deploy the client side code specific to document container control.
            this.DeployClientSideCode(formOutput, documentContainerControl, formTargetDevice, isDefaultSite);

            // Deploy server side events.
            this.DeployServerSideEvents(formOutput, documentContainerControl);

            return formOutput;
        }

        /// <summary>
        /// Modifies the visible state to consider Hidden flag defined at the top level.
        /// Document container control deployer retain its intrinsic visibility.
        /// </summary>
        /// <param name="formOutput">Form output object.</param>
        /// <param name="control">Form control object.</param>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag(Deployer.DeployerOutput formOutput, FormControl control)
        {
            // For document container control, we deploy control defined visibility as well as top level hidden flag.
            DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        #endregion

        /// <summary>
        /// Deploy javascript code for document container control to the client.
        /// </summary>
        /// <param name="formOutput">Form output object.</param>
        /// <param name="control">Form control object.</param>
        /// <param name="formTargetDevice">Form target device property.</param>
        /// <param name="isDefaultSite">Flag property for default site.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "isDefaultSite", Justification = "For Testing")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, DocumentContainerControl control, FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The output is checked here because the template is loaded into it and every
            // statement below is appended to it.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // Load control template code.
            formOutput.ClientSideCode.LoadFromTemplate(DocumentContainerControlJS);

            // Replace control name placeholder
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            // The id is prefixed with an underscore, so Id 12 becomes '_12' on the client.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);

            // Register event handler for setting DocumentContainerControl Properties.
            formOutput.ClientSideCode.AddCodeStatement("var setDocContainerProperties = function() {", IndentLevel.Three);
            // A missing parameter emits no setter at all. The client control then keeps its own
            // default.
            if (control.SessionId != null)
            {
                // Any source other than Form is bound to a data item and read at runtime. A Form
                // source emits the name itself as a quoted literal.
                if (control.SessionId.Source != ParameterSource.Form)
                {
                    // The session id passes true to DetermineControlType, while job id and case
                    // reference pass false.
                    string returnType = GeneralConstants.DetermineControlType(control.SessionId.Name, this.Form, true);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setSessionIdJS, this.ControlVariableName, string.Format(CultureInfo.InvariantCulture, DocumentContainerControlDeployer.GetControlValue, control.SessionId.Name, returnType)), IndentLevel.Four);
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setSessionIdJS, this.ControlVariableName, "'" + control.SessionId.Name + "'"), IndentLevel.Four);
                }
            }

            // Same rule as the session id: omitted when null, and read at runtime unless the
            // source is Form.
            if (control.JobId != null)
            {
                if (control.JobId.Source != ParameterSource.Form)
                {
                    string returnType = GeneralConstants.DetermineControlType(control.JobId.Name, this.Form, false);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setJobIdJS, this.ControlVariableName, string.Format(CultureInfo.InvariantCulture, DocumentContainerControlDeployer.GetControlValue, control.JobId.Name, returnType)), IndentLevel.Four);
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setJobIdJS, this.ControlVariableName, "'" + control.JobId.Name + "'"), IndentLevel.Four);
                }
            }

            // Same rule as the session id: omitted when null, and read at runtime unless the
            // source is Form.
            if (control.CaseReference != null)
            {
                if (control.CaseReference.Source != ParameterSource.Form)
                {
                    string returnType = GeneralConstants.DetermineControlType(control.CaseReference.Name, this.Form, false);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setCaseReferenceJS, this.ControlVariableName, string.Format(CultureInfo.InvariantCulture, DocumentContainerControlDeployer.GetControlValue, control.CaseReference.Name, returnType)), IndentLevel.Four);
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setCaseReferenceJS, this.ControlVariableName, "'" + System.Web.HttpUtility.JavaScriptStringEncode(control.CaseReference.Name) + "'"), IndentLevel.Four);
                }
            }

            // Closes the setDocContainerProperties function. Only the event handlers below call
            // it.
            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Three);

            // Register handler for onload event.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "thisForm.on('{0}', function(){{setDocContainerProperties();}}, thisForm, {{single:true}});", "OnLoadCompleted"), IndentLevel.Three);

            // Register handler for onformreloaded event.
            formOutput.ClientSideCode.AddCodeStatement("thisForm.on('OnInitialiseForm', function(){setDocContainerProperties();}, thisForm);", IndentLevel.Three);

            // Register handler for cleanup_form event.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "thisForm.on('cleanup_form', function(){{{0}.fireEvent('cleanup_form');}}, thisForm);", this.ControlVariableName), IndentLevel.Three);

            // The enum is cast to short so the script receives a number, not the member name.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setOperationModeJS, this.ControlVariableName, (short)control.OperationMode), IndentLevel.Three);

            if (!string.IsNullOrEmpty(control.UploadDocumentForm))
            {
                // The check matches ".form" anywhere in the name, so names already containing it
                // are left unchanged.
                if (control.UploadDocumentForm.Contains(".form"))
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setUploadDocumentFormNameJS, this.ControlVariableName, control.UploadDocumentForm), IndentLevel.Three);
                }
                else
                {
                    // A bare name gets the extension added, so "Upload" becomes 'Upload.form'.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setUploadDocumentFormNameJS, this.ControlVariableName, control.UploadDocumentForm + ".form"), IndentLevel.Three);
                }
            }
            else
            {
                // A null or empty name formats as an empty string, which emits
                // setUploadDocumentFormName('').
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setUploadDocumentFormNameJS, this.ControlVariableName, control.UploadDocumentForm), IndentLevel.Three);
            }

            // Show control depending upon its intrinsic visibility.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.ShowControlJS, this.ControlVariableName), IndentLevel.Three);

            // Deploy client side events.
            this.DeployClientSideEventCode(control, formOutput, formTargetDevice);

            // Runs after all statements have been added, so the item is registered under the same
            // variable name used in the script.
            formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
        }
    }
}
