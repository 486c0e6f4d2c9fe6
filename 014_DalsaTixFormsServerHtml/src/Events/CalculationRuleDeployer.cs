/*
 * Wraps one calculation rule's statement in a named client-side function. The template defines
 * calculationRule_ plus the rule Id, logs start and end, and runs the statement from
 * CalculationRuleBuilder inside try. On failure it redirects through the form's load-failure
 * handler while the form is loading, or otherwise reports the error, then calls ResumeFormLayouts.
 * Placeholders are filled with StringBuilder.Replace, which replaces every occurrence, so the
 * three name placeholders all receive the Id.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

using Agility.Common.Validation;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.Core.Model.Forms;

namespace DalsaTix.FormsServer.Html.Events
{
    /// <summary>
    /// Class to deploy the calculation rule
    /// </summary>
    public class CalculationRuleDeployer
    {
        private const string CalculationRuleName = "@CALCULATION_RULE_NAME@";
        private const string Settings = "@SETTINGS@";
        private const string Exceptions = "@EXCEPTION@";

        private const string Template = @"
                var calculationRule_@CALCULATION_RULE_NAME@ = function () {
                    Forms.Common.Common.LogMessage('@FormName@: Start of @CALCULATION_RULE_NAME@ : ');
                    try
                    {
                        @SETTINGS@
                    }
                    catch(err)
                    {
                        @EXCEPTION@
                    }
                Forms.Common.Common.LogMessage('@FormName@: End of @CALCULATION_RULE_NAME@ : ');
                };";
        
        /// <summary>
        /// Deploys the specified calculation rule.
        /// </summary>
        /// <param name="calculationRule">The calculation rule.</param>
        /// <returns>Builds the calculation rule string</returns>
        public StringBuilder Deploy(CalculationRule calculationRule)
        {
            ArgumentValidator.ValidateForNotNull("calculationRule", calculationRule);
            
            StringBuilder generatedCalculationRules = new StringBuilder();
            generatedCalculationRules.Append(Template);

            var builder = new CalculationRuleBuilder();
            string calculationRuleStatements = builder.BuildCalculation(calculationRule);

            // The rule Id goes inside double quotes as the argument of Ext.String.format, and the
            // caught error's message is appended.
            var exceptionMessage = String.Format(CultureInfo.InvariantCulture, "Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), \"{0}\") + err.message", calculationRule.Id);
            // The braces are passed as format arguments rather than written into the format
            // string, where they would be read as placeholders; the else block opened by {3} is
            // closed a few lines below.
            var catchMessage = String.Format(CultureInfo.InvariantCulture,
                    @"if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) 
                   {0} thisForm.onFormLoadFailure.Redirect(thisForm, {1}); 
                   {2} else {3}", '{', exceptionMessage, '}', '{');

            catchMessage = catchMessage + Environment.NewLine + GeneralConstants.GetErrorMessage(exceptionMessage);
            catchMessage = catchMessage + Environment.NewLine + "}";
            catchMessage = catchMessage + Environment.NewLine + "ResumeFormLayouts();" + Environment.NewLine;

            // The rule name is replaced before the statement and catch text go in, so that
            // inserted text is not scanned for the name placeholder.
            generatedCalculationRules.Replace(CalculationRuleName, calculationRule.Id);
            generatedCalculationRules.Replace(Settings, calculationRuleStatements);
            generatedCalculationRules.Replace(Exceptions, catchMessage);
            return generatedCalculationRules;
        }
    }
}
