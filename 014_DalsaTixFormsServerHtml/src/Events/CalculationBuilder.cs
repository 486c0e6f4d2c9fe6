/*
 * Turns a rule's calculation list into client-side script text appended to a caller's
 * StringBuilder. BuildCalculationString walks the calculations in order. For each one,
 * BuildCalculationElement makes a script expression that reads the operand (control data, form
 * variable, session variable or a literal), GetCalculationStatementFormatter picks a format string
 * from the target data type, and the element is appended after a tab. For non-date targets each
 * piece ends with its arithmetic operator, so consecutive pieces read as one expression. For
 * DateTime targets an operator opens an AddDays or SubtractDays call that a later piece with no
 * operator closes.
 */
using System;
using System.Globalization;
using System.Text;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Forms;

namespace DalsaTix.FormsServer.Html.Events
{
    /// <summary>
    /// Builder class for the calculations rule
    /// </summary>
    public class CalculationBuilder
    {
        /// <summary>
        /// Each piece is preceded by one tab; apart from the spaces inside the formatters, the
        /// pieces are joined with no separator.
        /// </summary>
        private const string TabStop = "\t";
        private const string ValueText = "thisForm.controlManager.getControlByName('{0}').getControlData()";
        private const string IsValidValueText
                                           = "thisForm.controlManager.getControlByName('{0}').isFieldValid";
        private const string ErrorMessageValueText
                                           = "thisForm.controlManager.getControlByName('{0}').blankText";
        private const string FormVariableValueText
                                                 = "thisForm.formVariables.getFormVariableByName('{0}').value";

        /// <summary>
        /// Used instead of ValueText for CalendarWithTime controls whose Id has no dot.
        /// </summary>
        private const string GetCalendarControlValue = "thisForm.controlManager.getControlByName('{0}').getCalculationData()";
        private const string SiteVariableValueText
                                                 = "Forms.SessionVariables.getSessionVariable('{0}')";

        /// <summary>
        /// This and SetSubtractControlValue have no closing parenthesis: the date formatter of a
        /// piece with an operator goes in as {0}, and the next piece's formatter supplies ",
        /// parseInt(...))" to finish the call.
        /// </summary>
        private const string SetAddControlValue
                                                   = "Forms.Common.Common.AddDays({0}";
        private const string SetSubtractControlValue
                                              = "Forms.Common.Common.SubtractDays({0}";
        /// <summary>
        /// {1} is the TYPE constant name; this class only passes CONTROL.
        /// </summary>
        private const string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";
        /// <summary>
        /// {0} and {1} are the first two dot segments of the Id.
        /// </summary>
        private const string GetControlData = "thisForm.dataHelper.retrieveData('{0}.{1}', Forms.Constants.TYPE.{2})";

        /// <summary>
        /// Builds the calculation string.
        /// </summary>
        /// <param name="targetDataType">Type of the target data type whether the target is a control or form variable or site else it will be target queryfield.</param>
        /// <param name="calculationList">The calculation list.</param>
        /// <param name="calculationBuilder">The builder object where the built statements are placed.</param>
        public void BuildCalculationString(SourceDataType targetDataType, CalculationCollection calculationList, StringBuilder calculationBuilder)
        {
            ArgumentValidator.ValidateForNotNull("calculationList", calculationList);
            ArgumentValidator.ValidateForNotNull("calculationBuilder", calculationBuilder);

            // DoesRuleHasOperator is evaluated once for the whole list and the same flag is passed
            // to every DateTime piece; non-DateTime targets never use it.
            var hasOperator = false;
            if (targetDataType == SourceDataType.DateTime)
            {
                hasOperator = calculationList.DoesRuleHasOperator();
            }
            
            // Pieces are appended in collection order, so the calculation order is the operand
            // order in the script; an empty list appends nothing.
            foreach (Calculation calculation in calculationList)
            {
                var source = DetermineSource(calculation);

                string calculationElement = BuildCalculationElement(source, calculation.Id, calculation.ControlType);

                if (targetDataType == SourceDataType.DateTime)
                {
                    BuildCalculationForDates(calculationBuilder, calculationElement, calculation, hasOperator);
                }
                else
                {
                    BuildCalculation(targetDataType, calculationBuilder, calculationElement, calculation);
                }
            }
        }

        /// <summary>
        /// Unlike BuildCalculation, no operator is formatted in; for dates the operator only
        /// selects the AddDays or SubtractDays wrapper.
        /// </summary>
        private void BuildCalculationForDates(StringBuilder calculationBuilder, string calculationElement,
                                              Calculation calculation, bool hasOperator)
        {
            calculationBuilder = calculationBuilder.Append(TabStop);
            var calculationStatementFormatter = GetCalculationStatementFormatter(SourceDataType.DateTime, calculation, hasOperator);
            calculationBuilder = calculationBuilder.AppendFormat(CultureInfo.InvariantCulture,
                                                                 calculationStatementFormatter, calculationElement);
        }

        private ValueSource DetermineSource(Calculation calculation)
        {
            return calculation.Source;
        }

        /// <summary>
        /// Returns the script expression that reads one operand. value is the calculation Id for
        /// controls and variables, or the literal itself for Given; a source with no case here,
        /// such as ValueSource.String, yields an empty string.
        /// </summary>
        private string BuildCalculationElement(ValueSource valueSource, string value, SourceControlType controlType)
        {
            var calculationElement = string.Empty;
            string[] splitSource;
            switch (valueSource)
            {
                case ValueSource.Control:
                    {
                        // Only the first two dot segments are examined, e.g. 'Name.IsValid' splits
                        // into 'Name' and 'IsValid'.
                        splitSource = value.Split(new char[] { '.' });
                        if (controlType == SourceControlType.Text || controlType == SourceControlType.DropDown || controlType == SourceControlType.CaptureInterface || controlType == SourceControlType.ServerDocument || controlType == SourceControlType.CalendarWithTime)
                        {
                            // A dotted Id on these control types never reaches the plain data read
                            // below: the break exits the switch, and a suffix other than the four
                            // handled ones leaves the element empty.
                            if (splitSource.Length > 1)
                            {
                                if (splitSource[1] == "IsValid")
                                {
                                    calculationElement = String.Format(CultureInfo.InvariantCulture, IsValidValueText, splitSource[0]);
                                }
                                else if (splitSource[1] == "ErrorMessage")
                                {
                                    calculationElement = String.Format(CultureInfo.InvariantCulture, ErrorMessageValueText, splitSource[0]);
                                }
                                else if(splitSource[1] == "Label")
                                {
                                    // Label passes the whole dotted Id, e.g. 'Name.Label' gives
                                    // retrieveData('Name.Label', Forms.Constants.TYPE.CONTROL).
                                    calculationElement = String.Format(CultureInfo.InvariantCulture, GetControlValue, value, "CONTROL");
                                }
                                else if(splitSource[1] == "CurrentQueryId" || splitSource[1] == "CurrentQueryName" || splitSource[1] == "CurrentQueryType")
                                {
                                    // Rebuilt from the first two segments, so any segments after
                                    // the second are dropped.
                                    calculationElement = String.Format(CultureInfo.InvariantCulture, GetControlData, splitSource[0],splitSource[1] , "CONTROL");
                                }

                                break;
                            }
                        }
                        
                        // Reached for undotted Ids on the listed types and for every Id on other
                        // control types, where the full value, dots included, goes into the
                        // template.
                        if(controlType == SourceControlType.CalendarWithTime)
                             calculationElement = String.Format(CultureInfo.InvariantCulture, GetCalendarControlValue, value);
                        else
                             calculationElement = String.Format(CultureInfo.InvariantCulture, ValueText, value);
                        break;
                    }

                case ValueSource.FormVariable:
                    {
                        calculationElement = String.Format(CultureInfo.InvariantCulture, FormVariableValueText, value);
                        break;
                    }

                case ValueSource.SiteVariable:
                    {
                        calculationElement = String.Format(CultureInfo.InvariantCulture, SiteVariableValueText, value);
                        break;
                    }

                case ValueSource.Given:
                    {
                        // Outer quotes are removed first. Single quotes are then escaped because
                        // Given values are placed inside '...' in the script.
                        value = (value.Length > 1 && CheckQuotes(value)) ? FormatQuotes(value) : value;
                        calculationElement = value.Replace("'", "\\'");
                        break;
                    }
            }

            return calculationElement;
        }

        /// <summary>
        /// An ignore-case comparison makes no difference for quote characters. A value that is a
        /// single quote character passes this check, which is why the caller also requires a length
        /// above one.
        /// </summary>
        private bool CheckQuotes(string value)
        {
            if ((value.StartsWith("\"", StringComparison.OrdinalIgnoreCase) && value.EndsWith("\"", StringComparison.OrdinalIgnoreCase))
                || (value.StartsWith("'", StringComparison.OrdinalIgnoreCase) && value.EndsWith("'", StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Drops the first and last characters, e.g. "abc" with its double quotes becomes abc; the
        /// caller's length check ensures at least two characters.
        /// </summary>
        private string FormatQuotes(string value)
        {
            string formattedValue = value;
            formattedValue = value.Substring(1);
            formattedValue = formattedValue.Substring(0, formattedValue.Length - 1);
            return formattedValue;
        }

        /// <summary>
        /// {1} receives ConvertOperator's result, so an unknown or absent operator ends the piece
        /// with nothing. Example: Float target, Control 'Price' with '*' and no parentheses gives a
        /// tab then '
        /// parseFloat(thisForm.controlManager.getControlByName('Price').getControlData()) *'.
        /// </summary>
        private void BuildCalculation(SourceDataType targetDataType, StringBuilder calculationBuilder, string calculationElement, Calculation calculation)
        {
            calculationBuilder = calculationBuilder.Append(TabStop);
            var calculationStatementFormatter = GetCalculationStatementFormatter(targetDataType, calculation);
            calculationBuilder = calculationBuilder.AppendFormat(CultureInfo.InvariantCulture, calculationStatementFormatter, calculationElement,ConvertOperator(calculation.Operator));
        }

        /// <summary>
        /// {0} is the operand and, except for DateTime, {1} is the operator. Given operands are
        /// wrapped in single quotes, and the calculation's parentheses are concatenated into the
        /// format string around the operand.
        /// </summary>
        private string GetCalculationStatementFormatter(SourceDataType targetDataType, Calculation calculation, bool hasOperator = false)
        {
            bool isValueById = calculation.Source == ValueSource.Given;
            string calculationStatementFormatter = string.Empty;
            switch (targetDataType)
            {
                case SourceDataType.Float:
                case SourceDataType.Integer:
                    calculationStatementFormatter = isValueById ? calculation.StartParenthesis + " parseFloat('{0}') " + calculation.EndParenthesis + " {1}" : calculation.StartParenthesis + " parseFloat({0})" + calculation.EndParenthesis + " {1}";
                    break;
                case SourceDataType.Long:
                    calculationStatementFormatter = isValueById ? calculation.StartParenthesis + " parseInt('{0}') " + calculation.EndParenthesis + " {1}" : calculation.StartParenthesis + " parseInt({0}) " + calculation.EndParenthesis + " {1}";
                    break;
                case SourceDataType.DateTime:
                    calculationStatementFormatter = isValueById ? calculation.StartParenthesis + " '{0}' " + calculation.EndParenthesis : calculation.StartParenthesis + " {0} " + calculation.EndParenthesis;

                    // With an operator in the list, a piece with '+' opens AddDays( and any other
                    // non-null operator opens SubtractDays(, while a piece with no operator
                    // supplies ", parseInt(n))". Trace: Control 'Start' with '+' then Given '5'
                    // gives 'Forms.Common.Common.AddDays( ...getControlData() ' then a tab and ',
                    // parseInt('5')) '.
                    if (hasOperator)
                    {
                        if (calculation.Operator != null)
                        {
                            if (calculation.Operator.Equals("+", StringComparison.OrdinalIgnoreCase))
                            {
                                // The inner formatter is passed as an argument, so its {0}
                                // survives this String.Format unchanged and is filled by the later
                                // AppendFormat.
                                calculationStatementFormatter = String.Format(CultureInfo.InvariantCulture,
                                                                              SetAddControlValue,
                                                                              calculationStatementFormatter);
                            }
                            else
                            {
                                calculationStatementFormatter = String.Format(CultureInfo.InvariantCulture,
                                                                              SetSubtractControlValue,
                                                                              calculationStatementFormatter);
                            }

                        }
                        else
                        {
                            calculationStatementFormatter = isValueById ? calculation.StartParenthesis + ", parseInt('{0}')) " + calculation.EndParenthesis : calculation.StartParenthesis + ", parseInt({0})) " + calculation.EndParenthesis;
                        }
                    }

                    break;

                default:
                    // Other target types put the operand in unconverted (quoted when Given),
                    // followed by the operator.
                    calculationStatementFormatter = isValueById ? calculation.StartParenthesis + " '{0}' " + calculation.EndParenthesis + " {1}" : calculation.StartParenthesis + " {0} " + calculation.EndParenthesis + " {1}";
                    break;

            }
            return calculationStatementFormatter;
        }

        /// <summary>
        /// Only the four arithmetic operators pass through; anything else, including null, which a
        /// string switch sends to default, becomes empty.
        /// </summary>
        private string ConvertOperator(string op)
        {
            switch (op)
            {
                case "+":
                case "-":
                case "/":
                case "*":
                    return op;
                default:
                    return string.Empty;
            }
        }
    }
}
