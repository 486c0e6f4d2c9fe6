/*
 * Produces the script statement that stores a calculation rule's result in its target. The value
 * expression comes from CalculationBuilder, or from a fixed current-date call for one special
 * token, and becomes '' when empty. The target source then selects a control, control property,
 * form variable or session variable setter. Target sources other than these three return an empty
 * string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;

namespace DalsaTix.FormsServer.Html.Events
{
    /// <summary>
    /// Builder class for calculation rule
    /// </summary>
    public class CalculationRuleBuilder
    {
        /// <summary>
        /// The control setters end with a semicolon, newline and tab; the form and session variable
        /// setters carry no terminator.
        /// </summary>
        private const string SetControlValue = "thisForm.controlManager.getControlByName('{0}').setControlData({1});\n\t";
        private const string SetPropertyValue = "thisForm.dataHelper.setData('{0}', 0, {1});\n\t";
        private const string SetFormVariableValue
                                                 = "thisForm.formVariables.getFormVariableByName('{0}').setVariableValue({1})";
        private const string SetSiteVariableValue
                                                 = "Forms.SessionVariables.setSessionVariable('{0}', {1})";
        
        /// <summary>
        /// Builds the calculation.
        /// </summary>
        /// <param name="calculationRule">The calculation rule.</param>
        /// <returns>The build string</returns>
        public string BuildCalculation(CalculationRule calculationRule)
        {
            ArgumentValidator.ValidateForNotNull("calculationRule", calculationRule);
            StringBuilder calculationStatements = new StringBuilder();
            string calcRuleString = string.Empty;
            if (calculationRule.Calculations != null)
            {
                // Matches only when there is exactly one calculation and its Id equals the encoded
                // Current Date token; CalculationBuilder is then skipped.
                if (calculationRule.Calculations.Count == 1
                    && calculationRule.Calculations[0].Id == "&lt;Start&gt;Current Date&lt;End&gt;") // to support BackWard Compatability to support Current Date constants to work for Date Data Type ONLY
                {
                    calculationStatements.Append("Forms.Common.Common.GetCurrentDate()");
                }
                else
                {
                    CalculationBuilder builder = new CalculationBuilder();
                    builder.BuildCalculationString(calculationRule.TargetDataType, calculationRule.Calculations, calculationStatements);
                }
            }
            

            // Covers both a null calculation list and a list that produced no text, so each setter
            // gets an argument, e.g. setControlData('').
            if (string.IsNullOrEmpty(calculationStatements.ToString()))
            {
                calculationStatements.Append("''");
            }

            if (calculationRule.TargetSource == ValueSource.Control)
            {
                // Only the second dot segment is checked. 'Name.IsValid', 'Name.ErrorMessage' and
                // 'Name.Label' go through dataHelper.setData with the full target, and any other
                // target, dotted or not, uses setControlData. Example: target 'Total' with value X
                // gives thisForm.controlManager.getControlByName('Total').setControlData(X);
                // followed by a newline and tab.
                string[] splitSource = calculationRule.Target.Split(new char[] { '.' });
                if (splitSource.Length > 1)
                {
                    if (splitSource[1] == "IsValid" || splitSource[1] == "ErrorMessage" || splitSource[1] == "Label")
                        calcRuleString = String.Format(CultureInfo.InvariantCulture, SetPropertyValue, calculationRule.Target, calculationStatements.ToString());
                    else
                        calcRuleString = String.Format(CultureInfo.InvariantCulture, SetControlValue, calculationRule.Target, calculationStatements.ToString());
                }
                else
                {
                    calcRuleString = String.Format(CultureInfo.InvariantCulture, SetControlValue, calculationRule.Target, calculationStatements.ToString());
                }
                
            }
            else if (calculationRule.TargetSource == ValueSource.FormVariable)
            {
                calcRuleString = String.Format(CultureInfo.InvariantCulture, SetFormVariableValue,
                                               calculationRule.Target, calculationStatements.ToString());
            }
            else if (calculationRule.TargetSource == ValueSource.SiteVariable)
            {
                calcRuleString = String.Format(CultureInfo.InvariantCulture, SetSiteVariableValue,
                                               calculationRule.Target, calculationStatements.ToString());
            }

            return calcRuleString;
        }
    }
}
