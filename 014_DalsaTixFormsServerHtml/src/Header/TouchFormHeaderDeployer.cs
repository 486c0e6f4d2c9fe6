/*
 * Produces the touch version of the form header script. It reuses FormHeaderDeployer.Deploy
 * unchanged and differs in two places. The constructor rebuilds the column deployers through
 * FormColumnDeployerFactory, and DeployClientSideCode loads a touch template and takes its
 * background from the first cell. Because Deploy calls DeployClientSideCode virtually, the
 * override runs in place of the base template logic.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Deployer.Events;
using DalsaTix.FormsServer.Html.Events;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.FormsServer.Html.Forms.Deployer;

namespace DalsaTix.FormsServer.Html.Header
{
    public class TouchFormHeaderDeployer : FormHeaderDeployer
    {
        /// <summary>
        /// Same declaration as in the base class; it is private there, so it is repeated here.
        /// </summary>
        private const string DeclareThisForm = "var thisForm = this;";

        private readonly string containerMobileTemplate = @"
        Ext.define('Forms.Custom.HeaderForm', {
             extend: 'Ext.Panel',
             border: 0,
             style: { background: '@BackgroundColor@' },
             config: {
                controlManager: {},
                formVariables:  {},
                dataHelper:     {}
             },
             initialize: function () {
                 @ThisFormDeclaration@

                 var isPreviewForm = !(Forms.Common.Common.GetKeyValue('formversion') == '');

                 // Create the Control Manager class - this is local to this form
                 thisForm.controlManager = Ext.create('Forms.MobileControlManager', {});

                 // Create the variable Manager class - this is local to this form
                 thisForm.formVariables = Ext.create('Forms.FormVariables', {});

                 // Create the data helper class - this is local to this form
                 thisForm.dataHelper = Ext.create('Forms.ControlDataHelper', {controlManager: thisForm.controlManager, variables: thisForm.formVariables});
                 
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

                this.add([@AddControls@]
                 );

                 this.callParent(arguments);
             }
        });";

        /// <summary>
        /// The base constructor has already filled Columns and Events; both are replaced here, so
        /// the base lists are discarded. Columns come from FormColumnDeployerFactory instead of
        /// direct FormColumnDeployer construction.
        /// </summary>
        public TouchFormHeaderDeployer(Form formHeader, Theme theme, FormTargetDevice formTargetDevice)
            : base(formHeader, theme, formTargetDevice)
        {
            ArgumentValidator.ValidateForNotNull("formHeader", formHeader);

            Columns = new FormColumnDeployerCollection();
            if (formHeader.Columns != null)
            {
                foreach (var item in formHeader.Columns)
                {
                    Columns.Add(FormColumnDeployerFactory.CreateFormColumnDeployer(item, formHeader.Actions, Form, theme, formTargetDevice));
                }
            }

            Events = new FormEventDeployerCollection();
            if (formHeader.Actions != null)
            {
                foreach (var act in formHeader.Actions)
                {
                    // As in the base class, ExecuteStoredProcedure actions get no event deployer.
                    if (act.Identity.ActionType != FormActionType.ExecuteStoredProcedure)
                    {
                        // Events are created with the same arguments as in the base constructor,
                        // including the inherited SessionVariables.
                        Events.Add(FormEventDeployerFactory.CreateFormEventDeployer(act.Identity.ActionType, act, null, Form, formTargetDevice, null, SessionVariables));
                    }
                }
            }
        }

        /// <summary>
        /// Does not call the base method, so the theme page color rule and the redirect
        /// placeholders are not applied; the touch template has no redirect placeholders to fill.
        /// </summary>
        protected override void DeployClientSideCode(FormHeaderDeployerOutput formOutput, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // Loads the touch template first, because the placeholder replacements below depend on
            // it.
            formOutput.ClientSideCode.LoadFromTemplate(containerMobileTemplate);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ThisFormDeclaration@", DeclareThisForm);

            // The background comes from the first cell of the first row of the first column. It
            // is left empty if Columns, Rows or Cells is null or empty. IsThemePageColor is not
            // consulted.
            string backgroundColor = string.Empty;
            if (Form.Columns != null && Form.Columns.Count > 0 && Form.Columns[0].Rows != null && Form.Columns[0].Rows.Count > 0
                && Form.Columns[0].Rows[0].Cells != null && Form.Columns[0].Rows[0].Cells.Count > 0)
            {
                // Only this one cell's BackgroundColor is converted through
                // GeneralConstants.ConvertColor; other cells and the form's own BackgroundColor
                // are not used.
                backgroundColor = Constants.GeneralConstants.ConvertColor(Form.Columns[0].Rows[0].Cells[0].BackgroundColor);
            }

            // Replaced even when empty, so no literal @BackgroundColor@ is left in the script.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@BackgroundColor@", backgroundColor);
        }
    }
}
