/*
 * Builds SQL text fragments for work queue definition queries: FIELDnVALUE column lists, matching
 * @FieldnValue parameter lists, ORDER BY column expressions and a WHERE fragment for field
 * filters. GenerateWhereClauseForFieldFilter is the main path. For each used filter it finds the
 * field definition by name with FindWorkQueueDefinitionFieldUsingName and maps the operator to
 * SQL. It then formats the column through GetDateFieldDefinitionClause or an ODBC CONVERT escape,
 * and the value through GetDateFieldFilterValue, FormatChoiceSearchParameterValues or
 * FormatNumericSqlValue. Filter values are written into the SQL text as literals, with single
 * quotes doubled. The only shared state is the TodayReserved constant, which
 * GetDateFieldFilterValue and IsDateExpression both use as the relative date prefix. Defining
 * CODE_ANALYSIS keeps the SuppressMessage attributes, since that attribute is conditional on this
 * symbol.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.VirtualFolders;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    /// <summary>
    /// SQL server specific tasks for WorkQueueDefinition
    /// </summary>
    public class WorkQueueDefinitionSqlGenerator
    {
        private const string TodayReserved = "@Today";

        /// <summary>
        /// Generates comma separated fields for the number of fields.
        /// </summary>
        /// <param name="fieldCount">The number of fields to return. Numbered from 1.</param>
        /// <returns>A string containing comma separated fields for the number of fields.</returns>
        public string GetCommaSeparatedFields(int fieldCount)
        {
            // Every field, the first included, gets a leading ", " so the result can be appended
            // straight after an existing column. For example, fieldCount 2 gives ",
            // LIVE_WORK_QUEUE_DEFINITION.FIELD1VALUE, LIVE_WORK_QUEUE_DEFINITION.FIELD2VALUE", and
            // zero or a negative count gives an empty string.
            StringBuilder commaSeparatedFields = new StringBuilder();
            for (int index = 1; index <= fieldCount; index++)
            {
                commaSeparatedFields.Append(", LIVE_WORK_QUEUE_DEFINITION.FIELD");
                commaSeparatedFields.Append(index);
                commaSeparatedFields.Append("VALUE");
            }
            return commaSeparatedFields.ToString();
        }

        /// <summary>
        /// Generates comma separated fields for the number of fields.
        /// </summary>
        /// <param name="fieldCount">The number of fields to return. Numbered from 1.</param>
        /// <param name="useLiveDB">Flag to indicate whether to use live DB or not.</param>
        /// <returns>A string containing comma separated fields for the number of fields.</returns>
        public string GetCommaSeparatedFields(int fieldCount, bool useLiveDB)
        {
            StringBuilder commaSeparatedFields = new StringBuilder();
            string tableName = string.Empty;

            // Only the table qualifier changes with the flag. The FIELDnVALUE column names are the
            // same for both tables, so the loop below is the same as in the one-argument overload.
            if (useLiveDB)
            {
                tableName = "LIVE_WORK_QUEUE_DEFINITION";
            }
            else
            {
                tableName = "FINISHED_JOB_META_DATA";
            }

            for (int index = 1; index <= fieldCount; index++)
            {
                commaSeparatedFields.Append(", " + tableName + ".FIELD");
                commaSeparatedFields.Append(index);
                commaSeparatedFields.Append("VALUE");
            }
            return commaSeparatedFields.ToString();
        }

        /// <summary>
        /// Generates SQL parameter names representing work queue fields for the number of fields.
        /// </summary>
        /// <param name="fieldCount">The number of fields to return. Numbered from 1.</param>
        /// <returns>A string containing comma separated parameter names for the number of fields.</returns>
        public string GetCommaSeparatedFieldParameterNames(int fieldCount)
        {
            // Uses the same numbering and the same leading ", " as GetCommaSeparatedFields, so
            // fieldCount 2 gives ", @Field1Value, @Field2Value", which lines up with the column
            // list position by position.
            StringBuilder commaSeparatedFields = new StringBuilder();
            for (int index = 1; index <= fieldCount; index++)
            {
                commaSeparatedFields.Append(", @Field");
                commaSeparatedFields.Append(index);
                commaSeparatedFields.Append("Value");
            }
            return commaSeparatedFields.ToString();
        }

        /// <summary>
        /// Gets the lowest number between the assigned work queue field count and the 
        /// max field value.
        /// </summary>
        /// <param name="fieldCount">The assigned work queue field count.</param>
        /// <param name="maxFieldCount">The max number of fields.</param>
        /// <returns>The lowest of the two parameter values.</returns>
        public short GetMaximumWorkQueueFieldCount(
            short fieldCount, short maxFieldCount)
        {
            // Equal values return fieldCount. For example, fieldCount 12 with maxFieldCount 10
            // returns 10, and 8 with 10 returns 8.
            if (fieldCount <= maxFieldCount)
            {
                return fieldCount;
            }

            return maxFieldCount;
        }

        /// <summary>
        /// Generates the where clause for field filters.
        /// </summary>
        /// <param name="workQueueDefinition">The work queue definition.</param>
        /// <param name="fieldFilter">The field filter.</param>
        /// <param name="parameters">The database parameters whose values should be updated by this function.</param>
        /// <returns>A string of the generated where clause.</returns>
        [SuppressMessage(
             "Microsoft.Maintainability",
             "CA1502:AvoidExcessiveComplexity",
             Justification = "This is okay")]
        [SuppressMessage(
             "Microsoft.Design",
             "CA1045:Does Not Require ReferenceParameter",
             Justification = "Required")]
        [SuppressMessage(
             "Microsoft.Usage",
             "CA1801:ReviewUnusedParameters",
             Justification = "Required")]
        public string GenerateWhereClauseForFieldFilter(WorkQueueDefinition workQueueDefinition, FieldFilter fieldFilter, ref DatabaseParameterInfoCollection parameters)
        {
            ArgumentValidator.ValidateForNotNull("workQueueDefinition", workQueueDefinition);
            ArgumentValidator.ValidateForNotNull("fieldFilter", fieldFilter);

            // An empty Filter collection, or one with no used entries, returns an empty string.
            // This keeps the " AND (" opener and the closing ")" together: both are written only
            // when at least one filter is used.
            if (!fieldFilter.Filter.Any(item => item.IsFieldUsed))
            {
                return string.Empty;
            }

            StringBuilder results = new StringBuilder();
            string logicalOperator;
            // Only LogicalOperatorType.Or gives OR. Any other operator value joins the conditions
            // with AND.
            if (fieldFilter.FilterOperator == LogicalOperatorType.Or)
            {
                logicalOperator = "OR";
            }
            else
            {
                logicalOperator = "AND";
            }

            // The first used filter is prefixed with " AND (" so the fragment joins a WHERE clause
            // the caller has already started. Later filters are prefixed with the logical
            // operator. For example, a String field at position 2 with Equals "Bob" and an Int
            // field at position 4 with GreaterThan "5", joined by Or, give roughly " AND (
            // FIELD2VALUE = N'Bob' OR { fn CONVERT(FIELD4VALUE,SQL_DECIMAL)} > { fn
            // CONVERT(5,SQL_DECIMAL)} )".
            bool first = true;
            foreach (FieldFilterInfo singleFilter in fieldFilter.Filter)
            {
                if (singleFilter.IsFieldUsed == false)
                {
                    continue;
                }

                // Convert.ToString turns a null Value into an empty string, so fieldValue starts
                // out non-null. Only the fixed-type step below can set it to null.
                string fieldValue = Convert.ToString(singleFilter.Value, CultureInfo.InvariantCulture);
                string conditionExpessionOperand = string.Empty;
                string fieldConditionExpression = string.Empty;
                string fieldValueExpression = string.Empty;
                // A probe field that carries only the filter Id as its name is swapped for the
                // matching definition field, matched ignoring case. Each used filter's Id must
                // name a field of the definition, because its FieldType and Position are read
                // below.
                WorkQueueDefinitionField workQueueField = new WorkQueueDefinitionField();
                workQueueField.Name = singleFilter.Id;

                workQueueField = this.FindWorkQueueDefinitionFieldUsingName(workQueueField, workQueueDefinition.Fields);

                // Equals and any operator not listed here fall through to "=".
                switch (singleFilter.OperatorValue)
                {
                    case OperatorType.IN:
                        {
                            conditionExpessionOperand = "IN";
                            break;
                        }

                    case OperatorType.GreaterThan:
                        {
                            conditionExpessionOperand = ">";
                            break;
                        }

                    case OperatorType.GreaterThanEqualTo:
                        {
                            conditionExpessionOperand = ">=";
                            break;
                        }

                    case OperatorType.LessThan:
                        {
                            conditionExpessionOperand = "<";
                            break;
                        }

                    case OperatorType.LessThanEqualTo:
                        {
                            conditionExpessionOperand = "<=";
                            break;
                        }

                    case OperatorType.NotEqualTo:
                        {
                            conditionExpessionOperand = "<>";
                            break;
                        }

                    case OperatorType.Like:
                        {
                            conditionExpessionOperand = "LIKE";
                            break;
                        }

                    case OperatorType.NotLike:
                        {
                            conditionExpessionOperand = "NOT LIKE";
                            break;
                        }

                    default:
                        {
                            conditionExpessionOperand = "=";
                            break;
                        }
                }

                // For the fixed types an empty value becomes null. Null marks a missing value, so
                // the quote-doubling and choice-list formatting below skip it.
                if (workQueueField.FieldType == VariableType.DateTimeFixed || workQueueField.FieldType == VariableType.StringFixed)
                {
                    if (string.IsNullOrEmpty(Convert.ToString(singleFilter.Value, CultureInfo.InvariantCulture)))
                    {
                        fieldValue = null;
                    }
                }

                // For a non-IN string comparison, single quotes are doubled so the value can sit
                // inside a quoted literal. For example, O'Neil becomes O''Neil.
                if ((workQueueField.FieldType == VariableType.String || workQueueField.FieldType == VariableType.StringFixed)
                    && singleFilter.OperatorValue != OperatorType.IN
                    && fieldValue != null)
                {
                    fieldValue = Convert.ToString(singleFilter.Value, CultureInfo.InvariantCulture).Replace("'", "''");
                }
                else if ((workQueueField.FieldType == VariableType.String
                          || (workQueueField.FieldType == VariableType.StringFixed && fieldValue != null))
                         && singleFilter.OperatorValue == OperatorType.IN)
                {
                    // For IN on strings the value is a comma-separated list, and each item is
                    // quoted separately. For example, a,b'c becomes 'a','b''c'.
                    fieldValue = this.FormatChoiceSearchParameterValues(Convert.ToString(singleFilter.Value, CultureInfo.InvariantCulture));
                }

                string andClause;
                if (first)
                {
                    andClause = " AND (";
                    first = false;
                }
                else
                {
                    andClause = logicalOperator;
                }

                switch (workQueueField.FieldType)
                {
                    case VariableType.Int:
                    case VariableType.Long:
                    case VariableType.Double:
                    case VariableType.Currency:
                    case VariableType.Decimal:
                    case VariableType.Boolean:
                    case VariableType.Number:
                    case VariableType.Persona:
                        {
                            // Numeric, boolean and persona columns are converted to SQL_DECIMAL so
                            // they compare as numbers; position 3 gives " { fn
                            // CONVERT(FIELD3VALUE,SQL_DECIMAL)} ". For IN, each comma-separated
                            // item is converted on its own, so "1,2" gives two CONVERT calls
                            // joined by a comma. Items that do not parse as numbers are quoted by
                            // FormatNumericSqlValue.
                            fieldConditionExpression = " { fn CONVERT(FIELD" + workQueueField.Position.ToString() + "VALUE,SQL_DECIMAL)} ";
                            fieldValueExpression = singleFilter.OperatorValue == OperatorType.IN && fieldValue != null
                                ? string.Join(",", fieldValue.Split(',').Select(item => " { fn CONVERT(" + this.FormatNumericSqlValue(item) + ",SQL_DECIMAL)}"))
                                : " { fn CONVERT(" + this.FormatNumericSqlValue(fieldValue) + ",SQL_DECIMAL)}";

                            // For booleans, "true" or "false" in any letter case is replaced by 1
                            // or 0. Any other value keeps the CONVERT expression, and the column
                            // side stays converted to decimal.
                            if (workQueueField.FieldType == VariableType.Boolean)
                            {
                                if (fieldValue.ToUpper(CultureInfo.InvariantCulture) == "FALSE")
                                {
                                    fieldValueExpression = "0";
                                }
                                else if (fieldValue.ToUpper(CultureInfo.InvariantCulture) == "TRUE")
                                {
                                    fieldValueExpression = "1";
                                }
                            }

                            break;
                        }

                    case VariableType.String:
                    case VariableType.StringFixed:
                    case VariableType.DateTime:
                    case VariableType.DateTimeFixed:
                        {
                            // String columns come back as " FIELDnVALUE". Date columns are wrapped
                            // as a Date or datetime expression, depending on the value and the
                            // operator.
                            fieldConditionExpression = this.GetDateFieldDefinitionClause(
                                workQueueField.Position,
                                singleFilter,
                                workQueueField.FieldType);

                            // For IN on strings, the list already quoted above is used as it is.
                            // For IN on dates, the whole value is converted as a single date or
                            // @Today expression, and an empty value becomes IS NULL.
                            if (singleFilter.OperatorValue == OperatorType.IN)
                            {
                                fieldValueExpression = fieldValue;

                                if (workQueueField.FieldType == VariableType.DateTime
                                    || workQueueField.FieldType == VariableType.DateTimeFixed)
                                {
                                    if (!string.IsNullOrEmpty(fieldValue))
                                    {
                                        fieldValueExpression = this.GetDateFieldFilterValue(fieldValue.Trim());
                                    }
                                    else
                                    {
                                        // Replacing "IN" here sends the condition down the non-IN
                                        // append path below, so no parentheses are written around
                                        // the blank value.
                                        conditionExpessionOperand = "IS NULL";
                                        fieldValueExpression = " ";
                                    }
                                }
                            }
                            else if (singleFilter.OperatorValue == OperatorType.Equals
                                     && string.IsNullOrEmpty(fieldValue)
                                     && workQueueField.FieldType == VariableType.DateTimeFixed)
                            {
                                // Only DateTimeFixed gets IS NULL for an empty Equals value. A
                                // plain DateTime with an empty value falls through to the quoted
                                // literal below.
                                conditionExpessionOperand = "IS NULL";
                                fieldValueExpression = " ";
                            }
                            else
                            {
                                if (workQueueField.FieldType == VariableType.DateTime
                                      || workQueueField.FieldType == VariableType.DateTimeFixed)
                                {
                                    if (!string.IsNullOrEmpty(fieldValue))
                                    {
                                        // This break leaves the switch case, so the plain quoted
                                        // literal below is not reached for a date that has a
                                        // value.
                                        fieldValueExpression = this.GetDateFieldFilterValue(fieldValue.Trim());

                                        break;
                                    }
                                }

                                if (workQueueField.FieldType == VariableType.String ||
                                            workQueueField.FieldType == VariableType.StringFixed)
                                {
                                    if (!string.IsNullOrEmpty(fieldValue))
                                    {
                                        // The N prefix makes a Unicode literal. The value already
                                        // has its single quotes doubled from the step above.
                                        fieldValueExpression = "N'" + fieldValue + "'";

                                        break;
                                    }
                                }

                                // Reached by strings with an empty value and by dates with a null
                                // or empty value. Both produce a plain quoted literal.
                                fieldValueExpression = "'" + fieldValue + "'";
                            }

                            break;
                        }

                    case VariableType.Time:
                    case VariableType.File:
                    case VariableType.ListLong:
                    case VariableType.ListString:
                    case VariableType.ListTable:
                    case VariableType.MultipleChoice:
                        {
                            // These types set no column or value text, so only the joining keyword
                            // and the operator are appended for them.
                            break;
                        }
                }

                // An IN operator puts the value list in parentheses, for example "FIELD2VALUE IN
                // ('a','b')". Every other operator is written with the value directly after it.
                if (conditionExpessionOperand.Equals("IN", StringComparison.OrdinalIgnoreCase))
                {
                    results.Append(andClause + fieldConditionExpression + " " + conditionExpessionOperand + " (" + fieldValueExpression + ") ");
                }
                else
                {
                    // Only string LIKE and NOT LIKE values go through wildcard formatting. When
                    // the helper reports through useEscape that it needs an escape character,
                    // ESCAPE '~' is added after the literal.
                    if (singleFilter.OperatorValue == OperatorType.Like ||
                        singleFilter.OperatorValue == OperatorType.NotLike)
                    {
                        if (workQueueField.FieldType == VariableType.String ||
                            workQueueField.FieldType == VariableType.StringFixed)
                        {
                            bool useEscape = false;
                            fieldValueExpression = CommonSqlGenerator.FormatSqlValueForWildcards(fieldValueExpression, ref useEscape);
                            if (useEscape)
                            {
                                fieldValueExpression += " ESCAPE '~' ";
                            }
                        }
                    }

                    results.Append(andClause + fieldConditionExpression + " " + conditionExpessionOperand + " " + fieldValueExpression + " ");
                }
            }

            // Closes the parenthesis opened by the first used filter. This line is reached only
            // after the early return has ruled out the case with no used filters.
            results.Append(")");
            return results.ToString();
        }

        /// <summary>
        /// Wraps a sort column so numeric and boolean types sort as decimals and date types as
        /// DATETIME, instead of as stored text. For example, "FIELD3VALUE" of type Int becomes "
        /// {fn CONVERT(FIELD3VALUE, SQL_DECIMAL)} ". String, list and other types, and any type not
        /// listed such as StringFixed, come back unchanged.
        /// </summary>
        public string GetWorkQueueFieldOrderBy(WorkQueueDefinitionField workQueueDefinitionField, string columnName)
        {
            ArgumentValidator.ValidateForNotNull("workQueueDefinitionField", workQueueDefinitionField);

            switch (workQueueDefinitionField.FieldType)
            {
                case VariableType.Int:
                case VariableType.Long:
                case VariableType.Double:
                case VariableType.Currency:
                case VariableType.Decimal:
                case VariableType.Boolean:
                case VariableType.Number:
                case VariableType.Persona:
                    {
                        columnName = " {fn CONVERT(" + columnName + ", SQL_DECIMAL)} ";
                        break;
                    }

                case VariableType.DateTime:
                case VariableType.DateTimeFixed:
                    {
                        columnName = " CAST(" + columnName + " AS DATETIME) ";
                        break;
                    }

                case VariableType.String:
                case VariableType.Time:
                case VariableType.File:
                case VariableType.ListLong:
                case VariableType.ListString:
                case VariableType.ListTable:
                case VariableType.MultipleChoice:
                    {
                        break;
                    }
            }

            return columnName;
        }

        public string GetDateFieldFilterValue(string fieldValue)
        {
            if (!string.IsNullOrEmpty(fieldValue))
            {
                string fieldValueExpression;
                // Checked before the expression case, so "@Today" alone has no offset. This
                // comparison ignores letter case, like IsDateExpression.
                if (string.Equals(fieldValue.Trim(), TodayReserved, StringComparison.OrdinalIgnoreCase))
                {
                    fieldValueExpression
                        = DatabaseAccessor.GetDateFieldSqlString("Date", "GETDATE()");
                }
                else if (this.IsDateExpression(fieldValue))
                {
                    // All spaces and tabs are removed, so "@Today - 7" becomes "@Today-7". The
                    // character at index 6 is then the operator ('-'), and the rest ("7") is
                    // parsed as the day count, giving "GETDATE() - 7". The text after the prefix
                    // must be one operator character followed by an integer, or Convert.ToInt64
                    // throws.
                    fieldValue = fieldValue.Replace(" ", string.Empty).Replace("\t", string.Empty);
                    char calculationOperand = fieldValue[TodayReserved.Length];
                    Int64 dayDifference = Convert.ToInt64(fieldValue.Substring(TodayReserved.Length + 1), CultureInfo.InvariantCulture);
                    fieldValueExpression
                        = DatabaseAccessor.GetDateFieldSqlString(
                            "Date",
                            "GETDATE() " + calculationOperand + " " + dayDifference);
                }
                else
                {
                    // A concrete date is parsed as a local DateTime, converted to database UTC
                    // time and written inside an ODBC {ts'...'} timestamp escape.
                    DateTime localFieldDatabaseValue = (DateTime)VariableConverter.ConvertVariableValue(fieldValue.Trim(), VariableType.DateTime);
                    fieldValueExpression = "{ts'"
                     + VariableConverter.ConvertToUniversalTime(localFieldDatabaseValue, VariableDateFormat.DatabaseUTCTime).ToString()
                     + "'}";
                }

                return fieldValueExpression;
            }

            return string.Empty;
        }

        public bool IsDateExpression(string dateFieldFilterValue)
        {
            if (string.IsNullOrEmpty(dateFieldFilterValue))
            {
                return false;
            }

            return dateFieldFilterValue.Trim().StartsWith(TodayReserved, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Match the work queue field instance from the 
        /// search template with an instance of a work queue field
        /// from the locked down list available in the database.
        /// </summary>
        /// <param name="workQueueField">The search template field.</param>
        /// <param name="sourceCollection">The list of available work queue fields to match.</param>
        /// <returns>A work queue field as viewed in the database.</returns>
        public WorkQueueDefinitionField FindWorkQueueDefinitionFieldUsingName(
            WorkQueueDefinitionField workQueueField,
            WorkQueueDefinitionFieldCollection sourceCollection)
        {
            // The name match ignores case. If several fields share a name, the first one in
            // collection order is returned. When no field matches, the method returns null.
            var workQueueDefinition = (from field in sourceCollection
                                       where field.Name.Equals(workQueueField.Name, StringComparison.OrdinalIgnoreCase)
                                       select field);

            if (workQueueDefinition != null
                && workQueueDefinition.Count<WorkQueueDefinitionField>() > 0)
            {
                return workQueueDefinition.First<WorkQueueDefinitionField>();
            }

            return null;
        }

        /// <summary>
        /// Gets SQL clause to describe date field, which could contain actual date or the default expression (@Today + - difference).
        /// </summary>
        /// <param name="fieldPosition">field position in the LIVE_WORK_QUEUE_DEFINITION table</param>
        /// <param name="dateFieldFilter">searchFilter</param>
        /// <param name="variableType">field type in the template</param>
        /// <returns>Date field clause.</returns>
        private string GetDateFieldDefinitionClause(
            short fieldPosition,
                FieldFilterInfo dateFieldFilter,
            VariableType variableType)
        {
            // For a date type whose filter value is an @Today expression, Equals, NotEqualTo and
            // IN compare the column as Date. Every other date comparison uses datetime. Non-date
            // types return the bare column name with a leading space.
            string fieldValueExpression = "FIELD" + fieldPosition.ToString() + "VALUE";
            if (variableType == VariableType.DateTime || variableType == VariableType.DateTimeFixed)
            {
                if (IsDateExpression(Convert.ToString(dateFieldFilter.Value, CultureInfo.InvariantCulture)))
                {
                    if (dateFieldFilter.OperatorValue == OperatorType.Equals
                        || dateFieldFilter.OperatorValue == OperatorType.NotEqualTo
                        || dateFieldFilter.OperatorValue == OperatorType.IN)
                    {
                        return DatabaseAccessor.GetWorkTypeDateFieldSqlString(fieldValueExpression, "Date");
                    }
                }

                return DatabaseAccessor.GetWorkTypeDateFieldSqlString(fieldValueExpression, "datetime");
            }

            return " " + fieldValueExpression;
        }

        /// <summary>
        /// Formats the choice search field instance values.
        /// </summary>
        /// <param name="choiceSearchValues">The choice search values.</param>
        /// <returns>A string containing a formatted list of choice values.</returns>
        private string FormatChoiceSearchParameterValues(string choiceSearchValues)
        {
            // Values are split on commas without trimming, and each is quoted with its inner
            // single quotes doubled. For example, "a, b" gives "'a',' b'". An empty input still
            // yields one item and returns "''".
            StringBuilder result = new StringBuilder();
            string[] choiceValues = choiceSearchValues.Split(new[] { ',' });
            int index = 1;
            foreach (string value in choiceValues)
            {
                result.Append("'");
                result.Append(value.Replace("'", "''"));
                result.Append("'");

                if (index < choiceValues.Length)
                {
                    result.Append(",");
                }

                index++;
            }

            return result.ToString();
        }

        /// <summary>
        /// Returns a numeric filter value as is, or as a quoted string literal when it is not a number.
        /// </summary>
        /// <param name="value">The filter value.</param>
        /// <returns>A value that is safe to place in the SQL text.</returns>
        private string FormatNumericSqlValue(string value)
        {
            // Null, and any text that decimal.TryParse accepts with NumberStyles.Float in the
            // invariant culture (such as "1.5", "-2" or "1e3"), is returned unchanged. Anything
            // else is quoted with its single quotes doubled. Because thousands separators are not
            // allowed, "1,5" becomes "'1,5'".
            decimal parsedValue;
            if (value == null || decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedValue))
            {
                return value;
            }

            return "'" + value.Replace("'", "''") + "'";
        }
    }
}
