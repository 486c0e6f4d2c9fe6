/*
 * Generates the Ext JS class definition for a form header and gathers the column, variable,
 * on-load and event code that fills it. The constructor turns the model's columns and actions into
 * column and event deployers, held in the inherited Columns and Events collections. Deploy loads
 * the template through the virtual DeployClientSideCode and runs the other deploy steps. It then
 * merges every column's output into one FormDeployerOutput and hands that, together with the
 * session variable, form variable and on-load output, to the FormHeaderDeployerOutput it returns.
 * Subclasses swap in their own template by overriding DeployClientSideCode.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer.Events;
using DalsaTix.FormsServer.Html.Events;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.FormsServer.Html.Forms.Deployer;

namespace DalsaTix.FormsServer.Html.Header
{
    public class FormHeaderDeployer : FormDeployer
    {
        /// <summary>
        /// Aliases the Ext JS instance as thisForm, which the template's statements use to reach
        /// the form's control manager, variables, data helper and load-failure settings.
        /// </summary>
        private const string DeclareThisForm = "var thisForm = this;";

        private readonly string containerTemplate = @"
        Ext.define('Forms.Custom.HeaderForm', {
             extend: 'Ext.form.Panel',
             border: 0,
            layout:'hbox',
             style: { background: '@BackgroundColor@' },
             config: {
                controlManager: {},
                formVariables:  {},
                dataHelper:     {},
                onFormLoadFailure: {}
             },
             initComponent: function () {
                 @ThisFormDeclaration@

                 var isPreviewForm = !(Forms.Common.Common.GetKeyValue('formversion') == '');

                 // Create the Control Manager class - this is local to this form
                 thisForm.controlManager = Ext.create('Forms.ControlManager', {});

                 // Create the variable Manager class - this is local to this form
                 thisForm.formVariables = Ext.create('Forms.FormVariables', {});

                 // Create the data helper class - this is local to this form
                 thisForm.dataHelper = Ext.create('Forms.ControlDataHelper', {controlManager: thisForm.controlManager, variables: thisForm.formVariables});

                 // Create the OnFormloadFailure class - this is local to this form.
                 // This will hold the form details or origin to which the current form will be redirected to, on any exception on load
                 thisForm.onFormLoadFailure = Ext.create('Forms.OnFormLoadFailure', {redirectToForm: @RedirectToForm@, redirectToOrigin: @RedirectToOrigin@});
                 
                 /**** Helper function to get Add Session variables ****/
                 /* function to Add Session variables */
                 var AddSessionVariables = function () {
                    @SessionVariables@
                 }; 

                 /**** Helper function to get Add Form variables ****/ 
                 /* function to Add Form variables */ 
                 var AddFormVariables = function () { 
                    @FormVariables@ 
                 }; 

                 /* function to re initialize Form variable values */
                 var initializeFormVariables = function () {
                    @FormVariablesInitialization@
                 };

                 AddSessionVariables(); 

                 AddFormVariables(); 

                 @DisplayRules@
            
                 @CalculationRules@
            
                 @SamePageEvents@
                 
                 @JavaScriptEvents@

                 @DotNetEvents@
            
                 @WebServiceEvents@
            
                 @RedirectEvents@

                 @MessageBoxEvents@
            
                 @CloseEvents@
            
                 @ClearEvents@
            
                 @ClearSelectionEvents@
            
                 @FileUploadEvents@
            
                 @AddRowEvents@
            
                 @UpdateRowEvents@
            
                 @ResetFormVariableEvents@
            
                 @SetDeviceEvents@

                 @MFPScanEvents@

                 @MFPPrintEvents@

                 @ConditionEvaluatorEvents@

                 @ControlVariables@

                 @SimpleControlInitialization@

                 @Code@

                 ProcessQueryString(this.dataHelper); 
            
                 if(!isPreviewForm)
                 {
                    @OnLoad@
                 }

                 Ext.applyIf(this, {
                   items:[@AddControls@]
                 });

                 this.callParent(arguments);
             }
        });";

        /// <summary>
        /// Builds one FormColumnDeployer per model column, each given the full action list, and one
        /// event deployer per action except ExecuteStoredProcedure actions. Null Columns or Actions
        /// leave the matching collection empty, not null.
        /// </summary>
        public FormHeaderDeployer(Form formHeader, Theme theme, FormTargetDevice formTargetDevice)
            : base(formHeader, theme, formTargetDevice)
        {
            ArgumentValidator.ValidateForNotNull("formHeader", formHeader);

            Columns = new FormColumnDeployerCollection();
            if (formHeader.Columns != null)
            {
                foreach (var item in formHeader.Columns)
                {
                    Columns.Add(new FormColumnDeployer(item, formHeader.Actions, Form, theme, formTargetDevice));
                }
            }

            Events = new FormEventDeployerCollection();
            if (formHeader.Actions != null)
            {
                foreach (var act in formHeader.Actions)
                {
                    // Stored procedure actions get no event deployer here, though they still reach
                    // each column through formHeader.Actions.
                    if (act.Identity.ActionType != FormActionType.ExecuteStoredProcedure)
                    {
                        Events.Add(FormEventDeployerFactory.CreateFormEventDeployer(act.Identity.ActionType, act, null, Form, formTargetDevice, null, SessionVariables));
                    }
                }
            }
        }

        /// <summary>
        /// deployMode reaches only DeployEvents; each column is deployed with DeployMode.Preview
        /// and an empty folder whatever the arguments are.
        /// </summary>
        public override FormDeployerOutput Deploy(string folder, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            var formOutput = new FormHeaderDeployerOutput();

            // Called first so the template is loaded before the later steps and the Add calls
            // below write into the output.
            DeployClientSideCode(formOutput, sessionVariables);

            DeployServerSideCode(formOutput, sessionVariables);

            DeployDisplayRules(formOutput);

            DeployEvents(formOutput, deployMode, sessionVariables);

            DeployLanguageStrings(formOutput, sessionVariables);

            // Merges every column's template, variables, code, initialization and server code into
            // one output, keeping column order. With no columns it stays empty but is still passed
            // to the Add calls below.
            var formColumnoutput = new FormDeployerOutput();
            if (Columns != null)
            {
                foreach (var col in Columns)
                {
                    var columnOutput = col.Deploy(string.Empty, DeployMode.Preview, sessionVariables, isDefaultSite, null, TargetDeviceForm, false);
                    formColumnoutput.ClientSideCode.AddToTemplate(columnOutput.ClientSideCode.Template);
                    formColumnoutput.ClientSideCode.AddToVariable(columnOutput.ClientSideCode.Variable);

                    // Each column's code is indented at level three before it joins the merged
                    // code.
                    formColumnoutput.ClientSideCode.AddCodeStatement(columnOutput.ClientSideCode.Code, IndentLevel.Three);
                    formColumnoutput.ClientSideCode.AppendToInitialize(columnOutput.ClientSideCode.Initialization);
                    formColumnoutput.ServerSideCode.Code.Append(columnOutput.ServerSideCode.Code);
                }
            }

            var sessionVariablesDeployer = new SessionVariablesDeployer(sessionVariables);
            var sessionVariablesDeployerOutput = sessionVariablesDeployer.Deploy();
            formOutput.AddSessionVariablesOutput(sessionVariablesDeployerOutput, string.Empty);

            var formVariablesDeployer = new FormVariablesDeployer(Form);
            var formVariablesDeployerOutput = formVariablesDeployer.Deploy();
            // The same FormVariablesDeployer yields both the variable declarations and the
            // separate re-initialization code, and both are passed together to
            // AddFormFormVariablesOutput.
            var formVariablesInitializationDeployerOutput = formVariablesDeployer.DeployFormVariableInitializationCode();

            var formOnLoadDeployer = new FormOnLoadDeployer(Form);
            var formOnLoadDeployerOutput = formOnLoadDeployer.Deploy(TargetDeviceForm);

            formOutput.AddOnLoadEventActions(formOnLoadDeployerOutput);
            formOutput.AddFormFormVariablesOutput(formVariablesDeployerOutput, formVariablesInitializationDeployerOutput);
            // The merged column template text, not the merged code, becomes the control list.
            formOutput.AddControlList(formColumnoutput.ClientSideCode.Template.ToString());
            formOutput.AddFormControlVariablesOutput(formColumnoutput);
            formOutput.AddFormCodeOutput(formColumnoutput, TargetDeviceForm);
            formOutput.AddFormColumnsOutput(formColumnoutput);
            // RemoveTokens runs after every other Add call except AddFormEventCalls, so the event
            // calls are added after that pass.
            formOutput.RemoveTokens();
            formOutput.AddFormEventCalls(formColumnoutput);
            return formOutput;
        }

        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1308:NormalizeStringsToUppercase",
            Justification = "It is required")]
        protected virtual void DeployClientSideCode(FormHeaderDeployerOutput formOutput, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            formOutput.ClientSideCode.LoadFromTemplate(containerTemplate);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ThisFormDeclaration@", DeclareThisForm);

            // When the form uses the theme page color, the placeholder is emptied, giving
            // background: '' in the script.
            if (!Form.IsThemePageColor)
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@BackgroundColor@", GeneralConstants.ConvertColor(Form.BackgroundColor));
            }
            else
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@BackgroundColor@", string.Empty);
            }

            // Redirects to a named form only when one is set and its option is Yes. Otherwise
            // redirectToForm is an empty string and redirectToOrigin is true.
            if (Form.RedirectOnLoadErrorForm != null && Form.RedirectOnLoadErrorForm.RedirectOptions == UseRedirectOnLoadErrorForm.Yes)
            {
                // The form name is lowercased and suffixed, so a form named Orders gives
                // 'orders.form', quoted as a JavaScript string. The booleans are lowercased to the
                // literals true and false.
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@RedirectToForm@", "'" + Form.RedirectOnLoadErrorForm.FormIdentity.Name.ToString().ToLowerInvariant() + ".form'");
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@RedirectToOrigin@", bool.FalseString.ToLowerInvariant());
            }
            else
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@RedirectToForm@", "''");
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@RedirectToOrigin@", bool.TrueString.ToLowerInvariant());
            }
        }

        /// <summary>
        /// Only checks formOutput here; being virtual, it lets a subclass add language strings.
        /// </summary>
        protected virtual void DeployLanguageStrings(FormHeaderDeployerOutput formOutput, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
        }

        /// <summary>
        /// Only checks formOutput here and adds no server-side code; it is virtual like
        /// DeployLanguageStrings.
        /// </summary>
        protected virtual void DeployServerSideCode(FormHeaderDeployerOutput formOutput, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
        }

        /// <summary>
        /// Checks formOutput and writes nothing to it; being private, it cannot be overridden.
        /// </summary>
        private void DeployDisplayRules(FormDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
        }
    }
}
