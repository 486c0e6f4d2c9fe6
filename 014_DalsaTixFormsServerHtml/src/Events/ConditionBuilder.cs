/*
 * Turns a condition collection into a client-side boolean expression appended to a caller's
 * StringBuilder. For each condition, the left operand is built from the Id using a source derived
 * from the control type, and the right operand from Value using the condition's own source.
 * GetConditionStatementFormatter then picks a comparison template from field type, control type
 * and source, and ConvertOperator maps the word operator to a script operator. Each condition sits
 * in its own parentheses, conditions are joined by && or ||, and later lines are indented by three
 * tabs.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Forms;

namespace DalsaTix.FormsServer.Html.Events
{
    /// <summary>
    /// Class that builds the condition string
    /// </summary>
    public class ConditionBuilder
    {
       private const string TabStop = "\t";
       private const string ValueText = "thisForm.controlManager.getControlByName('{0}').getControlData()";
       /// <summary>
       /// Used for drop-down controls so their data is compared as text.
       /// </summary>
       private const string ValueText1 = "thisForm.controlManager.getControlByName('{0}').getControlData().toString()";
       private const string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";
       /// <summary>
       /// {1} is the property path after the first dot, inserted without quoting.
       /// </summary>
       private const string PropertyValue = "thisForm.controlManager.getControlByName('{0}').{1}";
        private const string FormVariableValueText 
                                                 = "thisForm.formVariables.getFormVariableByName('{0}').value";
        private const string SiteVariableValueText 
                                                 = "Forms.SessionVariables.getSessionVariable('{0}')";
        
        /// <summary>
        /// Builds the condition string.
        /// </summary>
        /// <param name="conditionList">The modeled conditions used for statement building.</param>
        /// <param name="conditionBuilder">The builder object where the built statements are placed.</param>
        public void BuildConditionString(ConditionCollection conditionList, StringBuilder conditionBuilder)
        {
            ArgumentValidator.ValidateForNotNull("conditionList", conditionList);
            ArgumentValidator.ValidateForNotNull("conditionBuilder", conditionBuilder);
            // conditionCount is both the index passed to BuildCondition, where zero means no
            // indent, and the test for whether another condition follows.
            int conditionCount = 0;
            foreach (Condition condition in conditionList)
            {
                conditionBuilder.Append(condition.StartParenthesis);
                var leftConditionSource = DetermineLeftSource(condition);
                var rightConditionSource = DetermineRightSource(condition);
                // Both operands use the same ControlType, so the dotted-value handling in
                // BuildConditionElement applies to the right-hand Value as well.
                var leftOfCondition = BuildConditionElement(leftConditionSource,
                    condition.Id, condition.ControlType);
                var rightOfCondition = BuildConditionElement(rightConditionSource,
                    condition.Value, condition.ControlType);
                BuildCondition(conditionBuilder, leftOfCondition, rightOfCondition, condition, conditionCount);
                conditionBuilder.Append(condition.EndParenthesis);
                // The last condition never gets a joining operator, and a blank operator between
                // two conditions leaves them side by side with nothing between.
                if (conditionCount + 1 < conditionList.Count && !string.IsNullOrWhiteSpace(condition.LogicalOperator))
                {
                    conditionBuilder.Append(GetLocicalOperator(condition.LogicalOperator));
                    conditionBuilder.AppendLine();
                }

                conditionCount++;
            }
        }

        private ValueSource DetermineLeftSource(Condition condition)
        {
            return FormConstants.GetValueSourceBasedOnSourceControlType(condition.ControlType);
        }

        private ValueSource DetermineRightSource(Condition condition)
        {
            return condition.Source;
        }

        /// <summary>
        /// Only the exact, case-sensitive text 'AND' gives &amp;&amp;; any other value, such as
        /// 'and' or 'OR', gives ||.
        /// </summary>
        private string GetLocicalOperator(string logicalOperator)
        {
            if (logicalOperator == "AND")
                return " && ";
            return " || ";
        }

        [SuppressMessage("Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private string BuildConditionElement(ValueSource valueSource, string value,SourceControlType sourceControlType)
        {
            string conditionElement = string.Empty;
            bool isFieldId = false;

            // isFieldId is set only for these five control types when the value contains a dot,
            // and only the Control case reads it.
            if (sourceControlType == SourceControlType.ServerDocument || sourceControlType == SourceControlType.Text ||
                sourceControlType == SourceControlType.DropDown || sourceControlType == SourceControlType.CaptureInterface ||
                sourceControlType == SourceControlType.CalendarWithTime)
            {
                if (value.Contains("."))
                {
                    isFieldId = true;    
                }
                
            }
            switch (valueSource)
            {
                case ValueSource.Control:
                    {
                        // These control types always address a named control plus a property path
                        // and go through BuildStatementForCaptureControl, which throws when the
                        // value has no usable dot.
                        if (sourceControlType == SourceControlType.WebServiceQueryField ||
                    sourceControlType == SourceControlType.SessionVariable ||
                    sourceControlType == SourceControlType.SharedStorage ||
                    sourceControlType == SourceControlType.UserVariable)
                        {
                            conditionElement = BuildStatementForCaptureControl(value);
                        }
                        else
                        {
                            if (sourceControlType == SourceControlType.ServerDocument || sourceControlType == SourceControlType.Text ||
                            sourceControlType == SourceControlType.DropDown || sourceControlType == SourceControlType.CaptureInterface ||
                            sourceControlType == SourceControlType.CalendarWithTime)
                            {
                                if (isFieldId)
                                {
                                    // Dotted values on the five listed types read the whole path,
                                    // e.g. 'Name.Label' gives retrieveData('Name.Label',
                                    // Forms.Constants.TYPE.CONTROL); the break skips the plain
                                    // read below.
                                    conditionElement = String.Format(CultureInfo.InvariantCulture, GetControlValue, value, "CONTROL");
                                    break;
                                }
                            }
                            if (sourceControlType == SourceControlType.DropDown)
                                conditionElement = String.Format(CultureInfo.InvariantCulture, ValueText1, value);
                            else
                                conditionElement = String.Format(CultureInfo.InvariantCulture, ValueText, value);
                        }
                        break;
                    }

                case ValueSource.FormVariable:
                    {
                        conditionElement = String.Format(CultureInfo.InvariantCulture, FormVariableValueText, value);
                        break;
                    }

                case ValueSource.SiteVariable:
                    {
                        conditionElement = String.Format(CultureInfo.InvariantCulture, SiteVariableValueText, value);
                        break;
                    }

                case ValueSource.Given:
                    {
                        // Quotes are stripped before FormatText. An unquoted null in any letter
                        // case becomes an empty element, while a quoted null keeps the text: NULL
                        // gives an empty string and "null" gives FormatText("null").
                        conditionElement = CheckQuotes(value) ? GeneralConstants.FormatText(FormatQuotes(value)) : GeneralConstants.FormatText(value);
                        if (string.Compare(value, "null", StringComparison.OrdinalIgnoreCase) == 0 && !CheckQuotes(value))
                            conditionElement = string.Empty;
                        break;
                    }

                case ValueSource.String:
                    {
                        // String values keep any surrounding quotes and go to FormatText
                        // unchanged.
                        conditionElement = GeneralConstants.FormatText(value);
                        break;
                    }
            }

            return conditionElement;
        }

        /// <summary>
        /// Splits at the dots: the first segment names the control and the rest, rejoined with
        /// dots, becomes the property path, e.g. 'Query1.Result.Name' gives
        /// thisForm.controlManager.getControlByName('Query1').Result.Name. A value with no dot, or
        /// one starting with a dot, raises the ValueSourceNotValid user exception.
        /// </summary>
        private string BuildStatementForCaptureControl(string value)
        {
            string capture = string.Empty;
            string property = string.Empty;
            bool isValidInput = false;

            if (value.IndexOf(".", StringComparison.Ordinal) > 0)
            {
                string[] splitSource = value.Split(new[] { '.' });
                if (splitSource.Length > 1)
                {
                    capture = splitSource[0];
                    property = string.Join(".", splitSource, 1, splitSource.Length - 1);
                    isValidInput = true;
                }
            }

            if (!isValidInput)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ValueSourceNotValid, null);
            }

            return String.Format(CultureInfo.InvariantCulture, PropertyValue, capture, property);

        }

        /// <summary>
        /// False for a single quote character alone, since it cannot both open and close the value.
        /// </summary>
        private bool CheckQuotes(string value)
        {
            if (value.Length > 1 && (value.StartsWith("\"", StringComparison.OrdinalIgnoreCase) && value.EndsWith("\"", StringComparison.OrdinalIgnoreCase))
                || value.Length > 1 && (value.StartsWith("'", StringComparison.OrdinalIgnoreCase) && value.EndsWith("'", StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Assumes CheckQuotes passed, which guarantees at least two characters.
        /// </summary>
        private string FormatQuotes(string value)
        {
            string formattedValue = value;
            formattedValue = value.Substring(1);
            formattedValue = formattedValue.Substring(0, formattedValue.Length - 1);
            return formattedValue;
        }

        /// <summary>
        /// Every condition after the first starts with three tabs; the template receives the left
        /// operand, converted operator and right operand as {0}, {1} and {2}.
        /// </summary>
        private void BuildCondition(StringBuilder conditionBuilder, string leftOfCondition, string rightOfCondition, Condition condition, int conditionIndex)
        {
                if (conditionIndex != 0)
                {
                    conditionBuilder.Append(TabStop);
                    conditionBuilder.Append(TabStop);
                    conditionBuilder.Append(TabStop);
                }
                var conditionStatementFormatter = GetConditionStatementFormatter(condition);
                conditionBuilder.AppendFormat(CultureInfo.InvariantCulture, conditionStatementFormatter, leftOfCondition,
                                              ConvertOperator(condition.Operator), rightOfCondition);
        }

        /// <summary>
        /// Gets the condition statement formatter based on the SourceDataType.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <returns>Condition statement formatter based on field type</returns>
        private string GetConditionStatementFormatter(Condition condition)
        {
            // A Given right operand is written inside single quotes wherever the templates differ
            // by source. Later checks override the field-type choice in order (CalendarWithTime
            // control, then CheckBox control, then a String source), so the last match wins.
            bool isValueById = (condition.Source == ValueSource.Given);
            string conditionStatementFormatter = string.Empty;
            switch (condition.FieldType)
            {
                case SourceDataType.Boolean:
                    if (isValueById)
                        conditionStatementFormatter = " GetBoolValue({0}) {1} GetBoolValue('{2}')";
                    else
                        conditionStatementFormatter = " GetBoolValue({0}) {1} GetBoolValue({2})";
                    break;

                case SourceDataType.Float:
                case SourceDataType.Integer:
                    // With operator 'Greater Than' and a Given right operand, this yields ' left >
                    // parseFloat('right')', a numeric comparison of the two formatted operands.
                    conditionStatementFormatter = isValueById ? " {0} {1} parseFloat('{2}')" : " {0} {1} parseFloat({2})";
                    break;

                case SourceDataType.Long:
                    conditionStatementFormatter = isValueById ? " {0} {1} parseInt('{2}')" : " {0} {1} parseInt({2})";
                    break;

                case SourceDataType.String:
                case SourceDataType.Text:
                case SourceDataType.DateTimeOffset:
                    conditionStatementFormatter = isValueById ? " Forms.Common.Common.ConvertToString({0}) {1} '{2}'" : " Forms.Common.Common.ConvertToString({0}) {1} Forms.Common.Common.ConvertToString({2})";
                    break;

                case SourceDataType.DateTime:
                    // A dotted Id is compared as strings. Otherwise both sides are compared by
                    // getTime(), with '' standing in for an empty value, and a Given date is first
                    // parsed by ConvertStringToDateObject.
                    if(condition.Id.Split(new char[] {'.'}).Length > 1)
                        conditionStatementFormatter = isValueById ? " Forms.Common.Common.ConvertToString({0}) {1} '{2}'" : " Forms.Common.Common.ConvertToString({0}) {1} Forms.Common.Common.ConvertToString({2})";
                    else
                        conditionStatementFormatter = isValueById ? " (({0})?{0}.getTime():'') {1} (('{2}')?Forms.Common.Common.ConvertStringToDateObject('{2}',false).getTime():'')" : " (({0})?{0}.getTime():'') {1} (({2})?{2}.getTime():'')";
                    break;
                default:
                    // Field types without a case leave the formatter empty; unless a later
                    // override applies, AppendFormat then adds nothing, and only the parentheses
                    // appear.
                    break;
            }

            // Applies whatever the field type, with the same dot-based choice as the DateTime
            // case.
            if (condition.ControlType == SourceControlType.CalendarWithTime)
            {
                if (condition.Id.Split(new char[] { '.' }).Length > 1)
                    conditionStatementFormatter = isValueById ? " Forms.Common.Common.ConvertToString({0}) {1} '{2}'" : " Forms.Common.Common.ConvertToString({0}) {1} Forms.Common.Common.ConvertToString({2})";
                else
                    conditionStatementFormatter = isValueById ? " (({0})?{0}.getTime():'') {1} (('{2}')?Forms.Common.Common.ConvertStringToDateObject('{2}',false).getTime():'')" : "(({0})?{0}.getTime():'') {1} (({2})?{2}.getTime():'')";
            }
            if (condition.ControlType == SourceControlType.CheckBox)
            {
                if (condition.FieldType == SourceDataType.String)
                {
                    // The check box's element is compared as text on the left side.
                    conditionStatementFormatter = isValueById ? " Forms.Common.Common.ConvertToString({0}) {1} '{2}'" : " Forms.Common.Common.ConvertToString({0}) {1} Forms.Common.Common.ConvertToString({2})";
                }
                else
                {
                    // For non-String fields a non-Given right operand is used unconverted rather
                    // than passed to ConvertToString.
                    conditionStatementFormatter = isValueById ? " Forms.Common.Common.ConvertToString({0}) {1} '{2}'" : " Forms.Common.Common.ConvertToString({0}) {1} {2}";
                }
            }
            
            // A String source uses both operands as already formatted, with no conversion or
            // quoting; both branches give the same template.
            if (condition.Source ==ValueSource.String)
                conditionStatementFormatter = isValueById ? " {0} {1} {2} " : " {0} {1} {2} ";

            return conditionStatementFormatter;
        }

        /// <summary>
        /// Matching ignores case through ToUpperInvariant, so 'equals' and 'Equals' both give ==;
        /// any unknown text gives an empty operator.
        /// </summary>
        private string ConvertOperator(string op)
        {
            switch (op.ToUpperInvariant())
            {
                case "EQUALS":
                    return "==";
                case "NOT EQUALS":
                    return "!=";
                case "GREATER EQUALS":
                    return ">=";
                case "LESSER THAN":
                    return "<";
                case "GREATER THAN":
                    return ">";
                case "LESSER EQUALS":
                    return "<=";
                default:
                    return string.Empty;
            }
        }
    
    }
}
