/*
 * Generates the browser-side JavaScript that deletes the selected rows of a table control when a
 * delete-row action fires. Deploy fills a function template named after the action with a control
 * lookup, a delete statement chosen by the table's control type, and an error handler. It hands
 * that text to the form output through AddDeleteRowEvents. DeployClientSideScript separately emits
 * the statements that call that function, first per non-default language and then for the default,
 * using condition templates inherited from the base deployer.
 */
using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.FormsServer.Html;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.Core.Model.Factories;
using System;
using System.Linq;
using System.Text;
using System.Globalization;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;


namespace DalsaTix.FormsServer.Html.Events
{
    public class DeleteTableRowEventDeployer : DalsaTix.FormsServer.Html.Events.FormEventDeployer
    {
        #region Constants

        /// <summary>
        /// The '{0}' slot takes the table control's name, so each delete statement appended after
        /// it works on the local variable table.
        /// </summary>
        private static readonly string DeleteTableTemplateJs = "\tvar table = thisForm.controlManager.getControlByName('{0}');" + Environment.NewLine;
        /// <summary>
        /// Default grid deletion reads the selection model and removes the selected records from
        /// the store only when at least one row is selected.
        /// </summary>
        private static readonly string DeleteRowValueTemplateJs = "\t\t\t\tvar selectedRow = table.getSelectionModel().getSelection();" + Environment.NewLine + "\t\t\t\tif(selectedRow.length != 0)" + Environment.NewLine + "\t\t\t\t{" + Environment.NewLine + "\t\t\t\ttable.getStore().remove(selectedRow);" + Environment.NewLine + "\t\t\t\t}";
        /// <summary>
        /// For capture tables the script does not remove rows itself. It raises
        /// ta_delete_table_rows on the control, and only when rowSelections exists and is
        /// non-empty.
        /// </summary>
        private static readonly string DeleteRowValueTemplateCaptureJs = "\tif ((table.rowSelections !== undefined) && (table.rowSelections.length > 0)) { table.fireEvent('ta_delete_table_rows', table); }" + Environment.NewLine;
        /// <summary>
        /// Touch-table variant of the grid deletion, reading the selection through getSelections
        /// instead of a selection model.
        /// </summary>
        private static readonly string DeleteRowValueTemplateTouchJs = "\t\t\t\tvar selectedRow = table.getSelections();" + Environment.NewLine + "\t\t\t\tif(selectedRow.length != 0)" + Environment.NewLine + "\t\t\t\t{" + Environment.NewLine + "\t\t\t\ttable.getStore().remove(selectedRow);" + Environment.NewLine + "\t\t\t\t}";
        
        private const string DeleteRowEventName = "@DELETE_ROW_EVENT_NAME@";
        private const string Settings = "@SETTINGS@";
        private const string Template = @"
                var deleteRowEvent_@DELETE_ROW_EVENT_NAME@ = function () {  
                    try
                      {
                        @SETTINGS@   
                      }
                      catch(err)
                      {
                        @EXCEPTION@
                      }
                };
                @DeleteRowEvents@";
        /// <summary>
        /// DeployClientSideScript fills '{0}' with the cleaned action name, followed by a language
        /// suffix for non-default languages.
        /// </summary>
        private static readonly string CallFunctionValue = "deleteRowEvent_{0}();" + Environment.NewLine;

        #endregion Constants

        #region Private Members

        private Form form;

        #endregion Private Members

        public DeleteTableRowEventDeployer(FormAction formEvent, FormControl formControl, Form form)
            : base(formEvent, formControl)
        {
            this.form = form;
            
        }

        /// <summary>
        /// Deploy the event
        /// </summary>
        /// <param name="output"></param>
        /// <returns></returns>
        public override FormEventDeployerOutput Deploy(DalsaTix.FormsServer.Html.Forms.FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);

            // The caller receives the base output; the delete-row function goes into the shared
            // form output instead.
            FormEventDeployerOutput deployerOutput = base.Deploy(output);
            if (FormEvent != null)
            {
                StringBuilder deleteRowTemplate = new StringBuilder();
                StringBuilder saveParametersTemplate = new StringBuilder();

                deleteRowTemplate.Append(Template);
                deleteRowTemplate.Replace(DeleteRowEventName,GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name));

                DeleteTableRowAction tableRowEvent = FormEvent as DeleteTableRowAction;                
                // The action holds only the table's control name, so the control and its type are
                // looked up on the form.
                FormControl tableControl = form.GetFormControl(tableRowEvent.SelectedTable.ControlName);

                // If no control has that name, @SETTINGS@ is replaced with an empty string and the
                // generated function does nothing inside its try block.
                if (tableControl != null)
                {
                    saveParametersTemplate.AppendFormat(CultureInfo.InvariantCulture, string.Format(CultureInfo.InvariantCulture, DeleteTableTemplateJs, tableControl.Name));

                    if (tableControl.ControlType == FormControlType.TableCapture)
                    {
                        // TableCapture control.
                        saveParametersTemplate.Append(DeleteRowValueTemplateCaptureJs);
                    }
                    else if (tableControl.ControlType == FormControlType.ListStore)
                    {
                        // Touch Table
                        saveParametersTemplate.Append(DeleteRowValueTemplateTouchJs);
                    }
                    else
                    {
                        // For any other control we do the simple delete
                        saveParametersTemplate.Append(DeleteRowValueTemplateJs);
                    }                    
                }

                // Message expression evaluated in the browser: a localised format string filled
                // with the action name, with the caught error's message appended.
                string customWrap =
                    string.Format(CultureInfo.InvariantCulture, "Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), \"{0}\")" + " + err.message",
                    FormEvent.Identity.Name);

                // While the form is loading, the failure is handed to the load failure handler.
                string customJS = string.Format(CultureInfo.InvariantCulture,
                   "if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) \r\n" +
                   "                   {0} thisForm.onFormLoadFailure.Redirect(thisForm, {1}); \r\n" +
                   "                   {2} else {3}", "{", customWrap, "}", "{");

                // We need to put in the reply code and show the message
                customJS += Environment.NewLine;     
                // For failures outside form loading, the shared error-message script built from
                // the same message expression goes inside the else block.
                customJS += GeneralConstants.GetErrorMessage(customWrap);

                // We have to close off the else brace 
                customJS += Environment.NewLine;            
                customJS += "}";

                deleteRowTemplate.Replace(Settings, saveParametersTemplate.ToString());
              
                deleteRowTemplate.Replace(ExceptionsPlaceholder, customJS);

                Forms.FormDeployerOutput output1 = new Forms.FormDeployerOutput();
                output1.ClientSideCode.Append(deleteRowTemplate.ToString());
                output.AddDeleteRowEvents(output1);
            }
            return deployerOutput;
        }

        /// <summary>
        /// Deploys the script
        /// </summary>
        /// <param name="output"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(DalsaTix.FormsServer.Html.Forms.FormDeployerOutput output)
        {

            // Calls base.Deploy rather than this class's Deploy, so the delete-row function is not
            // built or added to the form output again here.
            FormEventDeployerOutput deployerOutput = base.Deploy(output);
            deployerOutput.ClientSideCode.AddCodeStatement(DefaultVariable, IndentLevel.Zero);

            foreach (EventLanguage language in FormEvent.Languages)
            {
                // The comparison with "Default" is exact. When ReplaceCharacters leaves the names
                // unchanged, action DelRow with language French gives
                // deleteRowEvent_DelRow_French_(); inside the level-one condition keyed by
                // "french".
                if (language.Language != "Default")
                    deployerOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel1, language.Language.ToLowerInvariant(), string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_")), IndentLevel.Zero);
            }
            // A second pass repeats the same calls under the level-two condition, so all level-one
            // statements come before any level-two one.
            foreach (EventLanguage language in FormEvent.Languages)
            {
                if (language.Language != "Default")
                    deployerOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel2, language.Language.ToLowerInvariant(), string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_")), IndentLevel.Zero);
            }
            // The unsuffixed call comes last, after both language passes.
            deployerOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallDefault, string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name))), IndentLevel.Zero);
            return deployerOutput;
        }

    }
}
