#region Usings

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.FormsServer.Common;

#endregion

namespace DalsaTix.FormsServer.Html.Events
{
    /// <summary>
    /// This class is used to generate the client code required for the same page events
    /// </summary>
    public class SamePageEventDeployer : FormEventDeployer
    {

        private const string SamepageEventName = "@SAME_PAGE_NAME@";
        private const string Settings = "@SETTINGS@";
        private const string Template = @"
                var samePageEvent_@SAME_PAGE_NAME@ = function () {
                 
                    Forms.Common.Common.LogMessage('@FormName@: Start of @SAME_PAGE_NAME@ : ');

                    try
                    {

                        @SETTINGS@    
                    }
                    catch(err)
                    {
                        @EXCEPTION@
                    }

                    Forms.Common.Common.LogMessage('@FormName@: End of @SAME_PAGE_NAME@ : ');

                };
                @SamePageEvents@";

        /// <summary>
        /// Initializes a new instance of the <see cref="SamePageEventDeployer" /> class.
        /// </summary>
        /// <param name="formEvent">The form event.</param>
        /// <param name="formControl">The form control.</param>
        public SamePageEventDeployer(FormAction formEvent, FormControl formControl) : base(formEvent, formControl) { }

        #region Public Methods

        /// <summary>
        /// This method is used to deploy the code for a same page event
        /// </summary>
        /// <param name="output">Parameter is of type FormDeployerOutput</param>
        /// <returns>Same page events for each object with placeholders</returns>
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);
           
            // The base output is what gets returned. The generated event function goes into output
            // through AddSamePageEvents instead.
            FormEventDeployerOutput eventDeployerOutput = base.Deploy(output);

            // check if event has settings
            if (FormEvent != null)
            {             
                // Each parameter reads into its own browser variable (value0, value1, ...), so
                // several settings in one function never share a variable.
                int parameterIndex = 0;
                StringBuilder template = new StringBuilder();
                StringBuilder eventSettings = new StringBuilder();

                // placeholders with event name and settings
                template.Append(Template);
                // The function name uses the name after ReplaceCharacters, so
                // DeployClientSideScript has to build its calls from the same form.
                template.Replace(SamepageEventName, FormEvent.Identity.Name.ReplaceCharacters());
                
                // Go through events settings
                foreach (Parameter parameter in FormEvent.Method.Parameters)
                 {
                     // build the settings
                     eventSettings.Append(BuildSettings(parameter, parameterIndex));

                     // increment                    
                     parameterIndex++;                    
                 }

                // localized error message for js usage
                string errorMessage = String.Format(CultureInfo.InvariantCulture,
                                                    "Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), \"{0}\") + err.message",
                                                    FormEvent.Identity.Name);
                // The braces are passed in as format arguments so the format string needs no
                // doubled braces. The result ends in "} else {", which leaves the else block open
                // until it is closed below.
                string exceptions = String.Format(CultureInfo.InvariantCulture,
                                                  @"if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) 
                   {0} thisForm.onFormLoadFailure.Redirect(thisForm, {1}); 
                   {2} else {3}",
                                                  "{", errorMessage, "}", "{");
                
                // The else branch, used when no form load is in progress, shows the localized
                // error text.
                exceptions += Environment.NewLine;
                exceptions += GeneralConstants.GetErrorMessage(errorMessage);
                exceptions += Environment.NewLine;
                    
                // end the if for the event exception 
                exceptions += "}";
                // This is emitted after the if/else, so layouts resume on both the redirect path
                // and the error path.
                exceptions += Environment.NewLine;

                // resume layout before error is displayed
                exceptions += "ResumeFormLayouts();" + Environment.NewLine;

                // Last set placeholders
                template.Replace(Settings, eventSettings.ToString());
                // Settings go in before the exception text, and both are in place before the code
                // is stored.
                template.Replace(ExceptionsPlaceholder, exceptions);

                // keep the output
                var deployerOutput = new FormDeployerOutput();

                // store the settings
                deployerOutput.ClientSideCode.Append(template.ToString());

                // store the event
                output.AddSamePageEvents(deployerOutput);

            }
            
            // Returned even when FormEvent is null, in which case no same-page function is added
            // to output.
            return eventDeployerOutput;
        }

        /// <summary>
        /// This method is used to generate the client context code for a same page event
        /// </summary>
        /// <param name="output">Parameter is of type FormDeployerOutput</param>
        /// <returns>Formatted client context code</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            // get next
            FormEventDeployerOutput eventDeployerOutput = base.Deploy(output);

            // build each language if any
            eventDeployerOutput.ClientSideCode.AddCodeStatement(DefaultVariable, IndentLevel.Level0);

            // Expects FormEvent to be set. Level-1 conditions are emitted for every language
            // first, then level-2, then the unconditional default call, so the default comes last.
            foreach (var language in FormEvent.Languages)
            {
                // The comparison is ordinal and case-sensitive, so only an entry named exactly
                // "Default" is skipped; the default call is added after both loops.
                if (language.Language != "Default")
                {
                    eventDeployerOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel1, language.Language.ToLowerInvariant(), String.Format(CultureInfo.InvariantCulture, CallFunctionValue, FormEvent.Identity.Name.ReplaceCharacters() + "_" + language.Language.ReplaceCharacters() + "_")), IndentLevel.Level0);
                }
            }

            // Second level same page event functions
            foreach (var language in FormEvent.Languages)
            {
                if (language.Language != "Default")
                {
                    eventDeployerOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel2, language.Language.ToLowerInvariant(), String.Format(CultureInfo.InvariantCulture, CallFunctionValue, FormEvent.Identity.Name.ReplaceCharacters() + "_" + language.Language.ReplaceCharacters() + "_")), IndentLevel.Level0);
                }
            }

            // If neither of the two existed, then process the default value
            eventDeployerOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, FunctionCallDefault, String.Format(CultureInfo.InvariantCulture, CallFunctionValue, FormEvent.Identity.Name.ReplaceCharacters())), IndentLevel.Level0);

            return eventDeployerOutput;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Emits two browser lines per parameter: read the subfield into value{index}, then write
        /// it to the field. For index 0 and field F this gives "var value0 = ...retrieveData(...)"
        /// followed by "setData('F', source, value0)".
        /// </summary>
        private string BuildSettings(Parameter parameter, int parameterIndex)
        {
            ArgumentValidator.ValidateForNotNull("parameter", parameter);

            StringBuilder eventSettings = new StringBuilder();

            // append the control value definition
            eventSettings.AppendFormat(CultureInfo.InvariantCulture, GetControlValue, parameterIndex, parameter.Subfield.ToString().FormatText(), parameter.ParamSubfieldSource.GetParameterSourceIndicator());

            // get the value from the subfield
            if (parameter.Selection)
            {
                // set the subfield value with dropdown                       // display = 2
                eventSettings.AppendFormat(CultureInfo.InvariantCulture, SetControlValueForDropdownSelection,
                                           parameter.Field.ToString(), (int)parameter.ParamSource, parameterIndex, (int)ItemType.Display);
            }
            else
            {
                //set the subfield value   
                eventSettings.AppendFormat(CultureInfo.InvariantCulture, SetControlValue,
                                                           parameter.Field.ToString(), (int)parameter.ParamSource, parameterIndex);
            }           

            return eventSettings.ToString();
        }

        #endregion

        #region Members

        /// <summary>
        /// {0} is the parameter index, {1} the formatted subfield and {2} the source indicator. The
        /// leading tabs only indent the generated script.
        /// </summary>
        private static readonly string GetControlValue = string.Concat("\tvar value{0} = thisForm.dataHelper.retrieveData('{1}', Forms.Constants.TYPE.{2});", Environment.NewLine);
        private static readonly string SetControlValue = string.Concat("\t\t\tthisForm.dataHelper.setData('{0}', {1}, value{2});", Environment.NewLine);
        /// <summary>
        /// The same as SetControlValue, with an added {3} for the item type that dropdown
        /// selections pass.
        /// </summary>
        private static readonly string SetControlValueForDropdownSelection = string.Concat("\t\t\tthisForm.dataHelper.setData('{0}', {1}, value{2}, {3});", Environment.NewLine);
        private static readonly string CallFunctionValue = string.Concat("samePageEvent_{0}();", Environment.NewLine);

        #endregion
    }
}
