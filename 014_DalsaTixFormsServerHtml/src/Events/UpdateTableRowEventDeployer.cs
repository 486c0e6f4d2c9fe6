/*
 * Generates client-side JavaScript for an update-table-row form event. Deploy fills Template with
 * a function whose body, for each method parameter, reads a data value and writes it into the
 * selected row of the named table-like control, and registers it on the shared output through
 * AddUpdateRowEvents. DeployClientSideScript separately emits the statements that call that
 * function: language-conditioned variants first, then the default call. The form passed to the
 * constructor supplies the field and control types.
 */
using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

namespace DalsaTix.FormsServer.Html.Events
{
    ///<summary>
    /// UpdateTableRowEventDeployer
    ///</summary>
    public class UpdateTableRowEventDeployer : FormEventDeployer
    {
        /// <summary>
        /// Replaced by the event name after ReplaceCharacters, so one name serves the function
        /// identifier and both log lines.
        /// </summary>
        private const string UpdateRowEventName = "@UPDATE_ROW_EVENT_NAME@";
        private const string Settings = "@SETTINGS@";

        private const string Template =
            @"
                var updateRowEvent_@UPDATE_ROW_EVENT_NAME@ = function () {  
                    Forms.Common.Common.LogMessage('@FormName@: Start of @UPDATE_ROW_EVENT_NAME@ : ');
                    try
                      {
                    @SETTINGS@   
                       }
                     catch(err)
                       {
                         @EXCEPTION@
                       }
                  Forms.Common.Common.LogMessage('@FormName@: End of @UPDATE_ROW_EVENT_NAME@ : ');
                };
                @UpdateRowEvents@";

        /// <summary>
        /// Arguments are {0} the parameter Field, {1} its Subfield, {2} the subfield's control type
        /// and {3} the part of Field before the first dot; for Field "Orders.Qty" the script uses
        /// control Orders and column Qty.
        /// </summary>
        private static readonly string UpdateRowTemplateJs = "\tvar arrParams='{0}'; var field = arrParams.split('.'); var fieldValue = field[1]; var subFieldValue = thisForm.dataHelper.retrieveData('{1}', Forms.Constants.TYPE.{2}); var table = thisForm.controlManager.getControlByName('{3}');" + System.Environment.NewLine;
        /// <summary>
        /// Used for controls that are neither Capture nor Table; each value template writes only
        /// when a row is selected, unwraps an array to its first element and sets the first
        /// selected record.
        /// </summary>
        private static readonly string UpdateRowValueTemplateJs = "\tif(table.getSelectionModel().getSelection().length != 0) { if(Ext.isArray(subFieldValue)){ subFieldValue = subFieldValue[0]; } var selectedRow = table.getSelectedRecords(); selectedRow[0].set(fieldValue, subFieldValue);}" + System.Environment.NewLine;
        /// <summary>
        /// Capture controls write through setCellValue at rowRangeSelectionStartRow, doing nothing
        /// while that index is negative.
        /// </summary>
        private static readonly string UpdateRowValueTemplateCaptureJs = "\tif(table.rowRangeSelectionStartRow >= 0) { if(Ext.isArray(subFieldValue)){ subFieldValue = subFieldValue[0]; } table.setCellValue(table.rowRangeSelectionStartRow, fieldValue, subFieldValue); }" + System.Environment.NewLine;
        private static readonly string UpdateRowValueTemplateTouchJs = "\tif(table.getSelection().length != 0) { if(Ext.isArray(subFieldValue)){ subFieldValue = subFieldValue[0]; } var selectedRow = table.getSelectedRecords(); selectedRow[0].set(fieldValue, subFieldValue);}" + System.Environment.NewLine;
        /// <summary>
        /// {0} is the sanitized event name, optionally followed by _language_.
        /// </summary>
        private  static readonly string CallFunctionValue = "updateRowEvent_{0}();" + System.Environment.NewLine;


        private Core.Model.Forms.Form form;

        ///<summary>
        /// Constructor
        ///</summary>
        public UpdateTableRowEventDeployer(FormAction formEvent, FormControl formControl, Core.Model.Forms.Form form)
            : base(formEvent, formControl)
        {
            this.form = form;
        }

        ///<summary>
        ///Implements the Events Deployment
        ///</summary>
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);

            FormEventDeployerOutput eventOutput = base.Deploy(output);

            // With no FormEvent nothing is registered and only the base output is returned.
            if (FormEvent != null)
            {
                StringBuilder code = new StringBuilder();
                StringBuilder updateRowEventValue = new StringBuilder();
                code.Append(Template);

                code.Replace(UpdateRowEventName, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name));
                if (FormEvent.Method.Parameters != null)
                {
                    foreach (Core.Model.DotNet.Parameter para in FormEvent.Method.Parameters)
                    {
                        string controlSubtype = GeneralConstants.DetermineControlType(para.Subfield, form, false);
                        // The table control name is the first dot-separated segment of Field; a
                        // Field with no dot yields the whole string.
                        updateRowEventValue.AppendFormat(CultureInfo.InvariantCulture, string.Format(CultureInfo.InvariantCulture, UpdateRowTemplateJs, para.Field, para.Subfield, controlSubtype, para.Field.Split('.')[0]));
                        // The field's type string is compared with the enum member's name to
                        // choose the capture, table or generic selection statement.
                        if (form.GetFieldType(para.Field.Split('.')[0]) == System.Convert.ToString(Core.Model.Enumerations.FormControlType.Capture, CultureInfo.InvariantCulture))
                        {
                            updateRowEventValue.Append(UpdateRowValueTemplateCaptureJs);
                        }
                        else if (form.GetFieldType(para.Field.Split('.')[0]) == System.Convert.ToString(Core.Model.Enumerations.FormControlType.Table, CultureInfo.InvariantCulture))
                        {
                            updateRowEventValue.Append(UpdateRowValueTemplateTouchJs);
                        }
                        else
                        {
                            updateRowEventValue.Append(UpdateRowValueTemplateJs);
                        }
                    }
                }

                // Client expression that formats a localized message with the raw, unsanitized
                // event name and appends the caught error's message.
                string errorMessageTemplate = string.Format(CultureInfo.InvariantCulture, "Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), \"{0}\") + err.message", FormEvent.Identity.Name);
                // Braces are passed as arguments so they appear literally; while the form is
                // loading with a failure handler the script redirects with the message, otherwise
                // the else branch shows it via GetErrorMessage and is closed two lines below.
                string redirectOrMessage = string.Format(CultureInfo.InvariantCulture, "if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) \r\n                   {0} thisForm.onFormLoadFailure.Redirect(thisForm, {1}); \r\n                   {2} else {3}", "{", errorMessageTemplate, "}", "{");
                redirectOrMessage += System.Environment.NewLine + GeneralConstants.GetErrorMessage(errorMessageTemplate);
                redirectOrMessage += System.Environment.NewLine + "}";

                code.Replace(Settings, updateRowEventValue.ToString());
                code.Replace(ExceptionsPlaceholder, redirectOrMessage);
                // The function travels in its own FormDeployerOutput, not in the eventOutput
                // returned to the caller.
                FormDeployerOutput updateRowEventsOutPut = new FormDeployerOutput();
                updateRowEventsOutPut.ClientSideCode.Append(code.ToString());
                output.AddUpdateRowEvents(updateRowEventsOutPut);
            }

            return eventOutput;
        }

        ///<summary>
        ///Implements the Client Side Events
        ///</summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            // Calls the base Deploy, so no function body is generated here; FormEvent is used
            // without a null check and must be set.
            FormEventDeployerOutput updateRowEventsOutPut = base.Deploy(output);

            updateRowEventsOutPut.ClientSideCode.AddCodeStatement(DefaultVariable, IndentLevel.Zero);

            // First pass adds one level-1 condition per non-Default language; for event Save and
            // language French the call reads updateRowEvent_Save_French_() if ReplaceCharacters
            // leaves both names unchanged. The Default comparison is case-sensitive.
            foreach (var evtlang in FormEvent.Languages)
            {
                if (evtlang.Language != "Default")
                {
                    updateRowEventsOutPut.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel1, evtlang.Language.ToLowerInvariant(), string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(evtlang.Language) + "_")), IndentLevel.Zero);
                }
            }

            // Second pass uses FunctionCallConditionLevel2, so every level-1 statement precedes
            // every level-2 one.
            foreach (var evtlang in FormEvent.Languages)
            {
                if (evtlang.Language != "Default")
                {
                    updateRowEventsOutPut.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel2, evtlang.Language.ToLowerInvariant(), string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(evtlang.Language) + "_")), IndentLevel.Zero);
                }
            }

            // The unsuffixed call to the function built by Deploy comes last.
            updateRowEventsOutPut.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallDefault, string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name))), IndentLevel.Zero);
            
            return updateRowEventsOutPut;
        }
    }
}
