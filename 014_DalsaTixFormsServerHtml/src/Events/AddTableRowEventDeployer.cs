/*
 * Generates the JavaScript for an add-table-row action and the statements that call it. Deploy
 * takes the target table name from the first parameter's Field and looks that control up on the
 * form. A capture table gets a template that fires a table event with a data object; any other
 * table, or none found, gets one that adds values to the table's store. Deploy fills in one
 * settings block per parameter, the table lookup and the catch body, then hands the function to
 * output.AddRowEvents. DeployClientSideScript builds the calls to the function, named addRowEvent_
 * plus the cleaned event name, first for each non-default language and then for the default.
 */
namespace DalsaTix.FormsServer.Html.Events
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text;
    using Agility.Common.Validation;

    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Forms;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using CodeGenerators = DalsaTix.Common.CodeGenerators;

    /// <summary>
    /// Form event deployer for add rows action
    /// </summary>
    public class AddTableRowEventDeployer : FormEventDeployer
    {
        /// <summary>
        /// The client method template
        /// </summary>
        private const string AddRowEventName = "@ADD_ROW_EVENT_NAME@";

        /// <summary>
        /// The client method template
        /// </summary>
        private const string Settings = "@SETTINGS@";

        /// <summary>
        /// The client method template
        /// </summary>
        private const string FireEvent = "@FIREEVENT@";

        /// <summary>
        /// The client method template
        /// </summary>
        private const string Template =
                                          "\r\n                var addRowEvent_@ADD_ROW_EVENT_NAME@ = function () {  \r\n                    \r\n                    Forms.Common.Common.LogMessage('@FormName@: Start of  @ADD_ROW_EVENT_NAME@ : ');\r\n                    try\r\n                      {\r\n" +
                                          "\t\t\t\t\t    var sourceSelectedRowCount = new Array();\r\n" +
                                          "\t\t\t\t\t    var targetTableColumnNamesArray = new Array();\r\n" +
                                          "                        var paramsDataArray =new Array(); \r\n" +
                                          "                        @SETTINGS@   \r\n" +
                                          "                        var valuesArray = Forms.Common.Common.GetAddRowActionData(sourceSelectedRowCount, targetTableColumnNamesArray, paramsDataArray);\r\n" +
                                          "                        var store = table.getStore(); \r\n" +
                                          "                        store.add(valuesArray); \r\n" +
                                          "                       }\r\n" +
                                          "                     catch(err)\r\n                       {\r\n                         @EXCEPTION@\r\n                       }\r\n" +
                                          "\r\n                    Forms.Common.Common.LogMessage('@FormName@ : End of @ADD_ROW_EVENT_NAME@ : ');\r\n                };\r\n" +
                                          "                @AddRowEvents@";

        /// <summary>
        /// The client method template
        /// </summary> 
        private const string TemplateForCapture =
                                          "\r\n                var addRowEvent_@ADD_ROW_EVENT_NAME@ = function () {  \r\n\r\n                    Forms.Common.Common.LogMessage('@FormName@: Start of @ADD_ROW_EVENT_NAME@ : ');\r\n                    try\r\n                      {\r\n" +
                                          "\t\t\t\t\tvar sourceSelectedRowCount = new Array();\r\n" +
                                          "\t\t\t\t\tvar targetTableColumnNamesArray = new Array();\r\n" +
                                          "                    var paramsDataArray =new Array();  \r\n" +
                                          "                    @SETTINGS@   \r\n" +
                                          "                    var valuesArray = Forms.Common.Common.GetAddRowActionDataForCaptureTable(sourceSelectedRowCount, targetTableColumnNamesArray, paramsDataArray);\r\n" +
                                          "                    var data = {  \r\n                                 'columnNames' : targetTableColumnNamesArray,\r\n" +
                                          "                                 'fieldNames' : targetTableColumnNamesArray,\r\n                                 'values' : valuesArray,\r\n" +
                                          "                                 'replaceData' : false\r\n                               }\r\n\r\n\t  \t            @FIREEVENT@\r\n" +
                                          "                       }\r\n                     catch(err)\r\n                       {\r\n                         @EXCEPTION@\r\n                       }\r\n" +
                                          "\r\n                    Forms.Common.Common.LogMessage('@FormName@: End of @ADD_ROW_EVENT_NAME@: ');\r\n                };\r\n" +                                       
                                          "                @AddRowEvents@";

        private const string FireEventTemplate = "table.fireEvent('ta_add_populated_table_rows', table, data);";

        private const string GetTableTemplateJs = "var table = thisForm.controlManager.getControlByName('{0}');";


        /// <summary>
        /// The client method template for each of the row Add event.
        /// </summary>
        private static readonly string AddRowTemplateJs = "var arrParams{0}='{1}';" + Environment.NewLine +
                                                    "var arrParams{0}Data = thisForm.dataHelper.retrieveData('{2}',Forms.Constants.TYPE.{3});" + Environment.NewLine + 
                                                    "Forms.Common.Common.GetEachTargetColumnData(arrParams{0}, sourceSelectedRowCount, targetTableColumnNamesArray, paramsDataArray, arrParams{0}Data);" + Environment.NewLine;

        /// <summary>
        /// The message for calling the function.
        /// </summary>
        private static readonly string CallFunctionValue = "addRowEvent_{0}();" + Environment.NewLine;

        /// <summary>
        /// Used only in Deploy, to resolve the table name to a control and choose between the two
        /// templates.
        /// </summary>
        private readonly Form form;

        /// <summary>
        /// Initializes a new instance of the AddTableRowEventDeployer class
        /// </summary>
        /// <param name="formEvent">The form event to be deployed</param>
        /// <param name="formControl">The form control invoking the form event</param>
        /// <param name="form">The form being deployed.</param>
        public AddTableRowEventDeployer(FormAction formEvent, FormControl formControl, Form form)
            : base(formEvent, formControl)
        {
            // The base constructor receives only the event and control, so the form is kept here
            // for the later lookup.
            this.form = form;
        }

        /// <summary>
        /// Deploys the client method for the add rows event and adds it to the add row events of the output.
        /// </summary>
        /// <param name="output">The output object for the whole form deployer</param>
        /// <returns>A FormEventDeployerOutput object</returns>
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            // Required because the finished function is pushed onto this output object, not
            // returned.
            ArgumentValidator.ValidateForNotNull("output", output);

            // Stays empty when Parameters is null or yields no items, and that empty name is then
            // used for the control lookup and the table lookup.
            var tableName = string.Empty;
            // This base result is returned unchanged; the add-row function itself goes only to
            // output.AddRowEvents.
            var serverSideEvents = base.Deploy(output);
            // With no form event nothing is generated, and only the base result comes back.
            if (this.FormEvent != null)
            {
                // Holds the whole function text; placeholders are replaced in place on this
                // builder.
                StringBuilder addRowsTemplateToDisplay = new StringBuilder();
                // Collects the @SETTINGS@ body: the per-parameter blocks, followed by the table
                // lookup line.
                StringBuilder addRowsJsToDisplay = new StringBuilder();
                
                // Get the table name
                if (this.FormEvent.Method.Parameters != null)
                {
                    // Only the first parameter is read, because the loop breaks after one pass.
                    foreach (Parameter param in this.FormEvent.Method.Parameters)
                    {
                        // The text before the first dot is the table name; for example, Field
                        // "Orders.Quantity" gives "Orders", and a Field with no dot is used whole.
                        tableName = param.Field.Split('.')[0];

                        // Stops after the first parameter.
                        break;
                    }
                }

                // A null result falls through to the standard template, just like any non-capture
                // control type.
                var formControl = this.form.GetFormControl(tableName);
                
                // There are two flows (one fore capture table & the other normal), as capture table cannot handle datasets!
                // If the table is a capture table, we need to set the data to it differently!
                if (formControl != null && formControl.ControlType == FormControlType.CaptureTable)
                {
                    // The capture template passes columnNames, fieldNames, values and replaceData
                    // false to the table through an event instead of adding to a store.
                    addRowsTemplateToDisplay.Append(TemplateForCapture);
                    // Runs right after the append, so @FIREEVENT@ is present to replace; the
                    // standard template has no such placeholder.
                    addRowsTemplateToDisplay.Replace(FireEvent, FireEventTemplate);
                }
                else
                {
                    // The standard template adds the computed values straight to the table's
                    // store.
                    addRowsTemplateToDisplay.Append(Template);
                }
                
                // Fill in the header
                addRowsTemplateToDisplay.Replace(AddRowEventName, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name));
                
                // The second pass over the same parameters writes the data-gathering code; the
                // first pass only took the table name.
                if (this.FormEvent.Method.Parameters != null)
                {
                    //// Fill in the parameter map
                    int i = 1;
                    // i starts at 1, so the generated variables are arrParams1, arrParams1Data,
                    // arrParams2 and so on, one pair per parameter.
                    foreach (Parameter param in this.FormEvent.Method.Parameters)
                    {
                        // The indicator is written into the script as the Forms.Constants.TYPE
                        // member that retrieveData uses for this parameter's subfield.
                        string paramIndicator = GeneralConstants.GetParameterSourceIndicator(param.ParamSubfieldSource);
                        
                        // Fill in the body with the parameter values
                        addRowsJsToDisplay.AppendFormat(CultureInfo.InvariantCulture, AddRowTemplateJs, i.ToString(CultureInfo.InvariantCulture), param.Field, param.Subfield, paramIndicator);

                        // Keeps the JavaScript variable names unique across parameters; for
                        // example, the second parameter with Field "Orders.Qty" emits var
                        // arrParams2='Orders.Qty'; and reads arrParams2Data from its Subfield.
                        i++;
                    }

                    // The lookup is appended once, after every parameter block, and only when
                    // Parameters is not null.
                    addRowsJsToDisplay.AppendFormat(CultureInfo.InvariantCulture, string.Format(CultureInfo.InvariantCulture, GetTableTemplateJs, tableName));
                }
                // Builds a JavaScript expression, not a literal, from a localized format string
                // filled with the raw event name in double quotes and followed by the caught
                // error's message.
                string errorMessage = string.Format(CultureInfo.InvariantCulture, "Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), \"{0}\") + err.message", this.FormEvent.Identity.Name);
                // The same expression serves as the redirect argument and as the displayed error.
                string redirect = errorMessage;
                // The braces are passed in as format arguments so they are not read as format
                // items; the result opens an if block for a form still loading and ends with an
                // open else.
                string conditionalRedirection = string.Format(CultureInfo.InvariantCulture, "if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) \r\n                   {0} thisForm.onFormLoadFailure.Redirect(thisForm, {1}); \r\n                   {2} else {3}", "{", redirect, "}", "{");
                // Inside the else branch, the error is shown through
                // GeneralConstants.GetErrorMessage.
                conditionalRedirection = conditionalRedirection + Environment.NewLine + GeneralConstants.GetErrorMessage(errorMessage);
                // Closes the else block opened by the format string above.
                conditionalRedirection = conditionalRedirection + Environment.NewLine + "}";

                // Fill the parameters and exception if any                
                addRowsTemplateToDisplay.Replace(Settings, addRowsJsToDisplay.ToString());
                // Places the error handling inside the template's catch block; @FormName@ and
                // @AddRowEvents@ are left in the text as they are by this method.
                addRowsTemplateToDisplay.Replace(ExceptionsPlaceholder, conditionalRedirection);
                
                // The finished function is wrapped in its own output object so it can be collected
                // with the form's other add-row events.
                var deployerOutput = new FormDeployerOutput();
                // The text is appended as it stands, since it already carries its own indentation
                // and line breaks.
                deployerOutput.ClientSideCode.Append(addRowsTemplateToDisplay.ToString());

                // Append to  Add rows for the event
                output.AddRowEvents(deployerOutput);
            }

            // This is the base server-side result, whether or not a function was generated.
            return serverSideEvents;
        }
        
        /// <summary>
        /// Deploys the client side code (JavaScript) for the form event for add rows.
        /// And appends call to the client method in the html.
        /// </summary>
        /// <param name="output">The form deployer output object.</param>
        /// <returns>A FormEventDeployerOutput object</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            // Starts from the base output, then appends the call statements in a fixed order: the
            // default variable, the level-1 language calls, the level-2 language calls, and
            // finally the default call.
            var clientSideCodeHtml = base.Deploy(output);

            // Append default method call
            clientSideCodeHtml.ClientSideCode.AddCodeStatement(DefaultVariable, CodeGenerators.IndentLevel.Level0);

            // append localized method calls
            foreach (EventLanguage lang in this.FormEvent.Languages)
            {
                // Exact, case-sensitive comparison; only the language named exactly "Default" is
                // skipped here, and it is covered by the final default call.
                if (lang.Language != "Default")
                {
                    // Localized calls append "_", the cleaned language name and "_" to the
                    // function name; for example, event "AddRows" with language "French" gives
                    // addRowEvent_AddRows_French_();, guarded on "french", if ReplaceCharacters
                    // leaves both names unchanged.
                    clientSideCodeHtml.ClientSideCode.AddCodeStatement(
                        string.Format(
                           CultureInfo.InvariantCulture, 
                           FunctionCallConditionLevel1,
                           lang.Language.ToLowerInvariant(),
                           string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(lang.Language) + "_")),
                        CodeGenerators.IndentLevel.Level0);
                }
            }

            // add the manager method call here
            foreach (EventLanguage lang in this.FormEvent.Languages)
            {
                // Same languages and call names as the loop above, but formatted with the level-2
                // condition template, so each language appears once per level.
                if (lang.Language != "Default")
                {
                    // Placed after all level-1 statements, so every level-1 condition is written
                    // before any level-2 one.
                    clientSideCodeHtml.ClientSideCode.AddCodeStatement(
                        string.Format(
                           CultureInfo.InvariantCulture, 
                           FunctionCallConditionLevel2,
                           lang.Language.ToLowerInvariant(),
                           string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(lang.Language) + "_")),
                        CodeGenerators.IndentLevel.Level0);
                }
            }

            // add the default method call here
            clientSideCodeHtml.ClientSideCode.AddCodeStatement(
                   string.Format(CultureInfo.InvariantCulture, 
                                 FunctionCallDefault,
                                 string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name))), 
                   CodeGenerators.IndentLevel.Level0);

            // Holds only call statements; the function bodies they call are placed elsewhere,
            // through AddRowEvents in Deploy.
            return clientSideCodeHtml;
        }
    }
}
