/*
 * Builds SQL text fragments for reports. It produces a WHERE clause from a report's saved and
 * runtime filter fields, and a comma-separated SELECT column list from its display fields.
 * GetFilterFieldsSQLPart merges the saved filters with an injected work-queue-definition
 * condition. It writes the saved filters in one parenthesised group and the usable runtime filters
 * in a second, rendering each condition through ConfigureFilterField, ConfigureEntityFilterField
 * or FormulateToDateFilter, with FormatSQLValue turning a value into a SQL literal or expression
 * by its data type. Any fragment that mentions the MD alias gets a trailing definition-name
 * condition, and GetDisplayFieldsSQLPart records in a caller-supplied list which table keys its
 * columns need, each key once.
 */
using System;
using System.Globalization;
using DalsaTix.Core.Model.Server;
using System.Collections;

namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    /// <summary>
    /// Generates Sql filters and other common snippets
    /// </summary>
    public partial class ReportsSqlGenerator
    {
        #region GetFilterFieldsSQLPart
        /// <summary>
        /// Returns the WHERE clause for the report, or an empty string when there is nothing to
        /// filter on. The "WHERE " keyword is part of the returned text. It is followed by the
        /// saved filters in parentheses, then the usable runtime filters in their own parentheses,
        /// then an MD definition-name condition when the text refers to that alias.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Predefined Names or values")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Predefined Names or values")]
        private string GetFilterFieldsSQLPart(Report report)
        {
            FilterFieldCollection filterFields = null;
            FilterFieldCollection tempFilterFields = null;
            // Copying into a fresh collection keeps the injected work-queue condition out of
            // report.FilterFields itself. Both branches create a collection, so filterFields is
            // never null from here on.
            if (report.FilterFields != null)
            {
                tempFilterFields = new FilterFieldCollection();
                tempFilterFields.AddRange(report.FilterFields);
            }
            else
            {
                tempFilterFields = new FilterFieldCollection();
            }

            // When a work queue definition name is set, an equality condition on
            // JB.WORK_QUEUE_DEF_NAME is appended as a standard field, unless a filter with that
            // lookup is already present. Being added last matters: the writer below closes the
            // saved-filter group just before a non-first field with this lookup and joins it with
            // AND.
            if (report.WQDefName != null && report.WQDefName.Length > 0)
            {
                FilterField filterfield = new FilterField();
                filterfield.ID = string.Empty;
                filterfield.DisplayName = string.Empty;
                filterfield.FieldType = Constants.STANDARD_FIELDS;
                filterfield.DataType = (int)SystemFieldDataTypes.Varchar;
                filterfield.Lookup = "JB.WORK_QUEUE_DEF_NAME";
                filterfield.TableName = "PI_JOB";
                filterfield.Name = "WORK_QUEUE_DEF_NAME";
                filterfield.FieldPosition = 0;
                filterfield.LogicalOperator = "AND";
                filterfield.Operator = "=";
                filterfield.Value = report.WQDefName;
                // Duplicates are detected by Lookup only, so a saved filter on the same column
                // keeps its own operator and value and no second condition is added.
                if (!tempFilterFields.ContainsFilterField(filterfield.Lookup))
                {
                    tempFilterFields.Add(filterfield);
                }
            }

            filterFields = tempFilterFields;
            // Runtime filters are read directly from the report and may be null; every use below
            // checks for that.
            FilterFieldCollection runtimeFilterFields = report.RuntimeFilterFields;

            string filterFieldsSQLPart = string.Empty;
            bool isDummyFilter = false;
            int noOfDummyFilters = 0;

            // Counts filters named NUM_CREATED_DUMMY or NUM_COMPLETED_DUMMY. These are never
            // written as SQL, and when every saved filter is one of them the saved set is treated
            // as empty.
            if (filterFields != null && filterFields.Count != 0)
            {
                foreach (FilterField field in filterFields)
                {
                    if (field.Name == "NUM_CREATED_DUMMY" || field.Name == "NUM_COMPLETED_DUMMY")
                    {
                        noOfDummyFilters++;
                    }
                }

                // For three saved fields that are all dummies, the count equals 3 and
                // isDummyFilter is set. Two dummies plus the injected work-queue field give 3
                // against 2, so the saved group is still written.
                if (filterFields.Count == noOfDummyFilters)
                {
                    isDummyFilter = true;
                }
            }


            // With no real saved filters, a non-empty runtime list that holds no usable entry
            // makes the method return an empty string at once. An entry is usable when its
            // operator is IS NULL or IS NOT NULL in any letter case, or when both operator and
            // value are non-empty. A value without an operator is not enough.
            if ((filterFields == null || filterFields.Count == 0 || isDummyFilter))
            {
                if (runtimeFilterFields != null && runtimeFilterFields.Count > 0)
                {
                    bool isValidFilter = false;
                    foreach (FilterField runtimefield in runtimeFilterFields)
                    {
                        if (runtimefield.Operator != null && (runtimefield.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NULL" || runtimefield.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NOT NULL"))
                        {
                            isValidFilter = true;
                        }
                        else if (runtimefield.Operator != null && runtimefield.Operator.Length > 0 && runtimefield.Value != null && runtimefield.Value.Length > 0)
                        {
                            isValidFilter = true;
                        }
                    }

                    if (!isValidFilter)
                    {
                        return filterFieldsSQLPart;
                    }
                }
            }

            // A WHERE clause is opened when there is a real saved filter or any runtime entry at
            // all. Runtime usability was checked above only when the saved set is empty, so it is
            // checked again below before runtime text is written.
            if ((filterFields != null && filterFields.Count > 0 && !isDummyFilter) || (runtimeFilterFields!=null && runtimeFilterFields.Count > 0))
            {
                filterFieldsSQLPart += "WHERE ";

                string logicalOperator = string.Empty;
                // first is shared by both loops, so the runtime group gets a joining operator only
                // when the saved group has already written a condition.
                bool first = true;
                //Filter fields.

                if (filterFields != null && filterFields.Count > 0 && !isDummyFilter)
                {
                    // Opens the saved-filter group, so that its internal ORs cannot bind with the
                    // work-queue or runtime conditions that follow.
                    filterFieldsSQLPart += "(";
                    foreach (FilterField field in filterFields)
                    {
                        if (field.Name != "NUM_CREATED_DUMMY" && field.Name != "NUM_COMPLETED_DUMMY")
                        {
                            // Each condition after the first is joined with the previous field's
                            // LogicalOperator, not its own. The last saved field's operator
                            // carries into the runtime section unless replaced there.
                            if (!first)
                            {
                                // Before the work-queue condition the saved group is closed and
                                // joined with AND. For saved conditions A OR B plus a queue name
                                // Q, the text reads roughly (A OR B) AND the queue condition on Q,
                                // which keeps the queue restriction outside the ORs.
                                if (field.Lookup == "JB.WORK_QUEUE_DEF_NAME")
                                {
                                    filterFieldsSQLPart += ") ";
                                    filterFieldsSQLPart += " AND ";
                                }
                                else
                                {
                                    filterFieldsSQLPart += " ";
                                    filterFieldsSQLPart += logicalOperator;
                                }
                                filterFieldsSQLPart += " ";
                            }
                            else
                            {
                                first = false;
                            }

                            // Most field types go through ConfigureFilterField. Extended fields
                            // are written inline against an MD.FIELD column, and extended typed
                            // fields go through ConfigureEntityFilterField. A to-date operator, as
                            // judged by IsToDateOperator, sends any of these types to
                            // FormulateToDateFilter instead.
                            switch (field.FieldType)
                            {
                                case Constants.STANDARD_FIELDS:
                                case 3:
                                case Constants.CALCULATED_FIELDS:
                                case Constants.FORMULA_FIELDS:
                                case Constants.EXPRESSION_FIELDS:
                                case Constants.EXTERNAL_FIELDS:
                                case Constants.COMPLEX_LOOKUP_FIELDS:
                                case Constants.CHECKLIST_FIELDS:
                                    if (IsToDateOperator(field.Operator) == false)
                                    {
                                        filterFieldsSQLPart += ConfigureFilterField(field);
                                    }
                                    else
                                    {
                                        filterFieldsSQLPart += FormulateToDateFilter(field);
                                    }
                                    break;
                                // Condition for Extended fields.
                                case Constants.EXTENDED_FIELDS:
                                    if (IsToDateOperator(field.Operator) == false)
                                    {
                                        filterFieldsSQLPart += " ";
                                        filterFieldsSQLPart += "MD.FIELD";
                                        // The column name is built from the position, so
                                        // FieldPosition 7 gives MD.FIELD7VALUE.
                                        filterFieldsSQLPart += field.FieldPosition.ToString(CultureInfo.InvariantCulture).Trim();
                                        filterFieldsSQLPart += "VALUE";
                                        filterFieldsSQLPart += " ";
                                        filterFieldsSQLPart += field.Operator;
                                        // IS NULL and IS NOT NULL take no right-hand value, so
                                        // FormatSQLValue is not called for them.
                                        if (!(field.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NULL" || field.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NOT NULL"))
                                        {
                                            filterFieldsSQLPart += " ";
                                            filterFieldsSQLPart += FormatSQLValue(field);
                                            filterFieldsSQLPart += " ";
                                        }
                                    }
                                    else
                                    {
                                        filterFieldsSQLPart += FormulateToDateFilter(field);
                                    }
                                    break;
                                // Extended typed fields keep the same to-date check but use their
                                // own renderer for ordinary operators.
                                case Constants.EXTENDED_TYPED_FIELDS:
                                    if (IsToDateOperator(field.Operator) == false)
                                    {
                                        filterFieldsSQLPart += ConfigureEntityFilterField(field);
                                    }
                                    else
                                    {
                                        filterFieldsSQLPart += FormulateToDateFilter(field);
                                    }
                                    break;
                            }

                            // Stored only after the condition is written, so it becomes the joiner
                            // before the next written condition rather than before this one.
                            logicalOperator = field.LogicalOperator;
                        }
                    }
                    
                    // The saved group is closed here only when no work-queue condition is written
                    // after the saved ones; otherwise it was closed before that condition. When
                    // report.FilterFields holds only dummies plus an injected queue name, the
                    // counts match, so the queue condition was written first without the ") AND"
                    // and the group is closed here instead.
                    if(report.WQDefName==null || report.WQDefName.Length==0 || report.FilterFields==null || report.FilterFields.Count==noOfDummyFilters)
                        filterFieldsSQLPart += ")";
                }


                // Runtime filter fields
                if (runtimeFilterFields != null)
                {
                    // Looks for at least one usable runtime entry, using the same rule as above.
                    // Without one, the saved part is returned as it stands, with the MD
                    // definition-name condition appended when needed.
                    bool runtimeFilterFound = false;
                    foreach (FilterField field in runtimeFilterFields)
                    {
                        if (field.Operator != null && (field.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NULL" || field.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NOT NULL"))
                        {
                            if (field.Operator != null && field.Operator.Length > 0)
                            {
                                runtimeFilterFound = true;
                            }
                        }
                        else if (field.Operator != null && field.Operator.Length > 0 && field.Value != null && field.Value.Length > 0)
                        {
                            runtimeFilterFound = true;
                        }
                    }

                    if (!runtimeFilterFound)
                    {
                        // Mirrors the final step of the method, because this early return skips
                        // it.
                        if (filterFieldsSQLPart.Contains("MD."))
                        {
                            filterFieldsSQLPart = filterFieldsSQLPart + " AND MD.DEFINITION_NAME = '" + EscapeSqlLiteral(report.WQDefName) + "'";
                        }

                        return filterFieldsSQLPart;
                    }
                    
                    // When saved filters exist, the runtime group is joined with AND whatever the
                    // last saved field's operator was. This also holds for a saved set of only
                    // dummies, but then first is still true and no joiner is written.
                    if (filterFields != null && filterFields.Count > 0 &&
                        runtimeFilterFields != null && runtimeFilterFields.Count > 0)
                    {
                        logicalOperator = " AND ";
                    }

                    // addBracket counts the runtime conditions written so far. It is used only to
                    // open the runtime parenthesis before the first written condition.
                    int addBracket = 0;
                    foreach (FilterField field in runtimeFilterFields)
                    {
                        bool validFilter = false;
                        // Runtime entries carrying the dummy names are skipped here even when they
                        // are usable.
                        if (field.Name != "NUM_CREATED_DUMMY" && field.Name != "NUM_COMPLETED_DUMMY")
                        {
                            if (field.Operator != null && (field.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NULL" ||
                                field.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NOT NULL"))
                            {
                                if (field.Operator != null && field.Operator.Length > 0)
                                    validFilter = true;
                            }
                            else if (field.Operator != null && field.Operator.Length > 0 && field.Value != null && field.Value.Length > 0)
                            {
                                validFilter = true;
                            }
                        
                            if (validFilter)
                            {
                                // The joiner is written before the opening parenthesis. Saved
                                // condition A with runtime conditions R1 and R2 therefore reads
                                // roughly (A) AND (R1 op R2), where op is R1's LogicalOperator.
                                if (!first)
                                {
                                    filterFieldsSQLPart += " ";
                                    filterFieldsSQLPart += logicalOperator;
                                    filterFieldsSQLPart += " ";
                                }
                                else
                                {
                                    first = false;
                                }

                                if (addBracket == 0)
                                {
                                    filterFieldsSQLPart += "(";
                                }
                                // Same rendering by field type as for the saved filters above.
                                switch (field.FieldType)
                                {
                                    case Constants.STANDARD_FIELDS:
                                    case 3:
                                    case Constants.CALCULATED_FIELDS:
                                    case Constants.FORMULA_FIELDS:
                                    case Constants.EXPRESSION_FIELDS:
                                    case Constants.EXTERNAL_FIELDS:
                                    case Constants.COMPLEX_LOOKUP_FIELDS:
                                    case Constants.CHECKLIST_FIELDS:
                                        if (IsToDateOperator(field.Operator) == false)
                                        {
                                            filterFieldsSQLPart += ConfigureFilterField(field);
                                        }
                                        else
                                        {
                                            filterFieldsSQLPart += FormulateToDateFilter(field);
                                        }
                                        break;
                                    // Condition for Extended fields.
                                    case Constants.EXTENDED_FIELDS:
                                        if (IsToDateOperator(field.Operator) == false)
                                        {
                                            filterFieldsSQLPart += " ";
                                            filterFieldsSQLPart += "MD.FIELD";
                                            filterFieldsSQLPart += field.FieldPosition.ToString(CultureInfo.InvariantCulture).Trim();
                                            filterFieldsSQLPart += "VALUE";
                                            filterFieldsSQLPart += " ";
                                            filterFieldsSQLPart += field.Operator;
                                            if (!(field.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NULL" || field.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NOT NULL"))
                                            {
                                                filterFieldsSQLPart += " ";
                                                filterFieldsSQLPart += FormatSQLValue(field);
                                                filterFieldsSQLPart += " ";
                                            }
                                        }
                                        else
                                        {
                                            filterFieldsSQLPart += FormulateToDateFilter(field);
                                        }
                                        break;
                                    case Constants.EXTENDED_TYPED_FIELDS:
                                        if (IsToDateOperator(field.Operator) == false)
                                        {
                                            filterFieldsSQLPart += ConfigureEntityFilterField(field);
                                        }
                                        else
                                        {
                                            filterFieldsSQLPart += FormulateToDateFilter(field);
                                        }
                                        break;
                                }

                                // Each runtime entry supplies the joiner for the next written
                                // runtime entry.
                                logicalOperator = field.LogicalOperator;
                                addBracket++;
                            }
                        }
                    }

                    // Closes the runtime group opened before its first written condition.
                    filterFieldsSQLPart += " )";
                }
            }

            // Any text containing "MD.", from extended fields or from lookups that use that alias,
            // gets an extra AND condition on MD.DEFINITION_NAME with WQDefName passed through
            // EscapeSqlLiteral. An empty fragment contains no alias, so an empty result stays
            // empty.
            if (filterFieldsSQLPart.Contains("MD."))
            {
                filterFieldsSQLPart = filterFieldsSQLPart + " AND MD.DEFINITION_NAME = '" + EscapeSqlLiteral(report.WQDefName) + "'";
            }
            
            return filterFieldsSQLPart;
        }
        #endregion

        #region FormatSQLValue
        /// <summary>
        /// Turns filterField.Value into the right-hand side of a comparison, choosing the form by
        /// DataType read as a SQLDBTypes value. A data type with no case gives an empty string. In
        /// this document it is only called for operators other than IS NULL and IS NOT NULL.
        /// </summary>
        private string FormatSQLValue(FilterField filterField)
        {
            string formattedValue = string.Empty;
            string val = filterField.Value;
            int dataType = filterField.DataType;

            switch (dataType)
            {
                case (int)SQLDBTypes.Bit:
                    // Bit accepts true and false in any letter case and with surrounding spaces,
                    // so " True " becomes 1 and "false" becomes 0. Any other text, such as 1, is
                    // passed through unquoted.
                    if (val.Trim().ToUpper(CultureInfo.InvariantCulture) == "TRUE")
                    {
                        formattedValue = "1";
                    }
                    else if (val.Trim().ToUpper(CultureInfo.InvariantCulture) == "FALSE")
                    {
                        formattedValue = "0";
                    }
                    else
                    {
                        formattedValue = val;
                    }
                    break;
                case (int)SQLDBTypes.VarChar:
                case (int)SQLDBTypes.NVarChar:
                    formattedValue = "'" + EscapeSqlLiteral(val) + "'";
                    break;
                // Numeric types are inserted exactly as given, without quotes.
                case (int)SQLDBTypes.Int:
                case (int)SQLDBTypes.Float:
                    formattedValue = val;
                    break;
                case (int)SQLDBTypes.VarBinary:
                case (int)SQLDBTypes.Image:
                    // Binary values are written as hex literals: 0x1F stays 0x1F and 1F becomes
                    // 0x1F. A VarBinary value whose lookup contains MD.FIELD and that lacks the
                    // prefix is quoted as a string instead.
                    if (val.StartsWith("0x", StringComparison.Ordinal))
                    {
                        formattedValue = val;
                    }
                    else if (dataType == (int)SQLDBTypes.VarBinary && filterField.Lookup.Contains("MD.FIELD"))
                    {
                        formattedValue = "'" + EscapeSqlLiteral(val) + "'";
                    }
                    else
                    {
                        formattedValue = "0x" + val;
                    }
                    break;
                //Format Mapping : datetime-->102; SqlDateTime-->102
                case (int)SQLDBTypes.DateTime:
                    // The value is parsed with SQL Server style 102 (yyyy.mm.dd) and written back
                    // as style 120 text, yyyy-mm-dd hh:mi:ss, which is exactly 19 characters.
                    // ConfigureFilterField writes DateTime columns in the same style-120 form, so
                    // both sides compare as strings of one layout.
                    formattedValue = " convert(varchar(19),Convert(datetime,'" + EscapeSqlLiteral(val)  + "',102),120)";                    
                    break;
                case (int)SQLDBTypes.Date:
                case (int)SQLDBTypes.SmallInt:
                case (int)SQLDBTypes.TinyInt:
                case (int)SQLDBTypes.NText:
                case (int)SQLDBTypes.Char:
                    // Within this group of types, ACT.JOB_ID is handled as a binary id with the
                    // same 0x prefixing as above, whatever its declared type.
                    if (filterField.Lookup == "ACT.JOB_ID")
                    {
                        if (val.StartsWith("0x", StringComparison.Ordinal))
                        {
                            formattedValue = val;
                        }
                        else
                        {
                            formattedValue = "0x" + val;
                        }
                    }
                    else if (filterField.Operator.ToUpper(CultureInfo.InvariantCulture) == "IN")
                    {
                        formattedValue = @"(SELECT NAME FROM [PI_WORKER] WHERE WORKER_ID IN 
                                                (SELECT WORKER_ID FROM [PI_GROUP_MEMBER] WHERE GROUP_ID IN
                                                    (SELECT GROUP_ID FROM [PI_GROUP] 
                                                       WHERE NAME = '" + EscapeSqlLiteral(val) + "')))";
                    }
                    else
                    {
                        // Every other value in this group is passed through EscapeSqlLiteral and
                        // wrapped in single quotes.
                        formattedValue = "'" + EscapeSqlLiteral(val) + "'";
                    }
                    break;
            }

            return formattedValue;
        }

        #endregion

        #region ConfigureFilterField
        /// <summary>
        /// Renders one condition as column, operator and value, picking the column expression from
        /// the field's table, name, data type and operator. Job STATUS and activity ACTIVITY_STATUS
        /// are special cases that map words to numeric codes. Every other field compares its
        /// Lookup, or a checklist column, against FormatSQLValue output. The result begins with a
        /// space, so it can follow a joiner directly.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Predefined Names or values")]
        private string ConfigureFilterField(FilterField field)
        {
            string filterField = string.Empty;

            string checklist = string.Empty;
            // For checklist fields, TableName selects one of three CLV columns, matched in any
            // letter case and rewritten in a fixed casing. Any other TableName leaves checklist
            // empty.
            if (field.FieldType == Constants.CHECKLIST_FIELDS)
            {
                if (field.TableName.ToUpper(CultureInfo.InvariantCulture) == "CLV.ITEMTEXT")
                {
                    checklist = "CLV.ItemText";
                }
                else if (field.TableName.ToUpper(CultureInfo.InvariantCulture) == "CLV.TEMPLATETEXT")
                {
                    checklist = "CLV.TemplateText";
                }
                else if (field.TableName.ToUpper(CultureInfo.InvariantCulture) == "CLV.TEMPLATECOLUMN")
                {
                    checklist = "CLV.TemplateColumn";
                }
            }

            // For Entity Fields
            if (field.TableName == "PI_JOB" && field.Name == "STATUS")
            {
                // Job status always compares the JB.STATUS column, ignoring the field's Lookup.
                filterField += " ";
                filterField += "JB.STATUS";
                filterField += " ";
                filterField += field.Operator;
                if (!(field.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NULL" || field.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NOT NULL"))
                {
                    filterField += " ";
                    // Job status accepts a word or its code in any letter case: LIVE or 0 gives 0,
                    // COMPLETED or 1 gives 1, TERMINATED or 2 gives 2. Any other value writes
                    // nothing after the operator.
                    switch (field.Value.ToUpper(CultureInfo.InvariantCulture))
                    {
                        case "LIVE":
                        case "0":
                            filterField += "0";
                            break;
                        case "COMPLETED":
                        case "1":
                            filterField += "1";
                            break;
                        case "TERMINATED":
                        case "2":
                            filterField += "2";
                            break;
                    }
                    filterField += " ";
                }
            }
            else if (field.TableName == "PI_JOB_ACTIVITY" && field.Name == "ACTIVITY_STATUS")
            {
                filterField += " ";
                filterField += "ACT.ACTIVITY_STATUS";
                filterField += " ";
                filterField += field.Operator;
                if (!(field.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NULL" || field.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NOT NULL"))
                {
                    filterField += " ";
                    // Activity status is matched case-sensitively: Performed or 1 gives 1, and
                    // Cancelled or 2 gives 2. Anything else, including performed in lower case,
                    // falls back to 1.
                    switch (field.Value)
                    {
                        case "Performed":
                        case "1":
                            filterField += "1";
                            break;
                        case "Cancelled":
                        case "2":
                            filterField += "2";
                            break;
                        default:
                            filterField += "1";
                            break;
                    }
                    filterField += " ";
                }
            }
            else
            {
                filterField += " ";
                // LIKE and NOT LIKE compare a column wrapped in LTRIM(RTRIM(...)), so leading or
                // trailing spaces in stored text are ignored; multi-enum and text-area types skip
                // the trim. XML columns are first read as text with
                // .value('(/)[1]','nvarchar(1000)'), the string value of the whole document cut to
                // 1000 characters.
                if (field.Operator.ToUpper(CultureInfo.InvariantCulture) == "LIKE" || field.Operator.ToUpper(CultureInfo.InvariantCulture) == "NOT LIKE")
                {
                    if (field.DataType != (int)SystemFieldDataTypes.ExtendedMultiEnum && field.DataType != (int)SystemFieldDataTypes.ExtendedTextArea)
                    {
                        if (field.DataType != (int)SystemFieldDataTypes.ExtendedXml)
                        {
                            if (field.FieldType == Constants.CHECKLIST_FIELDS)
                            {
                                filterField = filterField + "LTRIM(RTRIM(" + checklist.Trim() + "))";
                            }
                            else
                            {
                                filterField = filterField + "LTRIM(RTRIM(" + field.Lookup.Trim() + "))";
                            }
                        }
                        else
                        {
                            if (field.FieldType == Constants.CHECKLIST_FIELDS)
                            {
                                filterField = filterField + "LTRIM(RTRIM(" + checklist.Trim() + ".value('(/)[1]','nvarchar(1000)')))";
                            }
                            else
                            {
                                filterField = filterField + "LTRIM(RTRIM(" + field.Lookup.Trim() + ".value('(/)[1]','nvarchar(1000)')))";
                            }
                        }
                    }
                    else
                    {
                        if (field.FieldType == Constants.CHECKLIST_FIELDS)
                        {
                            filterField += checklist.Trim();
                        }
                        else
                        {
                            filterField += field.Lookup.Trim();
                        }
                    }
                }
                else if (field.DataType == (int)SystemFieldDataTypes.ExtendedXml)
                {
                    if (field.FieldType == Constants.CHECKLIST_FIELDS)
                    {
                        filterField = filterField + checklist.Trim() + ".value('(/)[1]','nvarchar(1000)')";
                    }
                    else
                    {

                        filterField = filterField + field.Lookup.Trim() + ".value('(/)[1]','nvarchar(1000)')";
                    }

                }
                else if (field.DataType == (int)SystemFieldDataTypes.DateTime)
                {
                    // DateTime columns become convert(varchar(19),<Lookup>,120), text in the form
                    // yyyy-mm-dd hh:mi:ss. Comparisons such as = or < are therefore made between
                    // strings of that layout.
                    string test = "convert(varchar(19),";

                    if (field.FieldType == Constants.CHECKLIST_FIELDS)
                        test += checklist.Trim();
                    else
                        test += field.Lookup.Trim();

                    test += ",120)";

                    filterField = filterField + test;
                }
                else
                {
                    // All remaining types compare the trimmed column name directly.
                    if (field.FieldType == Constants.CHECKLIST_FIELDS)
                    {
                        filterField += checklist.Trim();
                    }
                    else
                    {
                        filterField += field.Lookup.Trim();
                    }
                }
                filterField += " ";
                filterField += field.Operator;
                // Operators that take a value get FormatSQLValue output, padded with spaces on
                // both sides.
                if (!(field.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NULL" || field.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NOT NULL"))
                {
                    filterField += " ";
                    filterField += FormatSQLValue(field);
                    filterField += " ";
                }
            }

            return filterField;
        }
        #endregion

        #region GetDisplayFieldsSQLPart
        /// <summary>
        /// Returns the comma-separated SELECT column list for the display fields, in collection
        /// order. For each column it adds the key of the data source it needs to arrTables,
        /// skipping keys already present so each appears once. Fields of an unmatched FieldType add
        /// neither a column nor a comma. An empty collection gives an empty string and leaves
        /// arrTables unchanged.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Predefined Names or values")]
        private string GetDisplayFieldsSQLPart(DisplayFieldCollection displayFields, ref ArrayList arrTables)
        {
            string displayFieldsSQLPart = string.Empty;
            // first suppresses the comma before the first column written, so the list never starts
            // with ", ".
            bool first = true;

            foreach (DisplayField field in displayFields)
            {
                switch (field.FieldType)
                {
                    // Condition for Job Entity fields.
                    case Constants.STANDARD_FIELDS:
                        // The job owner column is replaced by a CASE expression that shows
                        // 'Unknown' when the WRK1 worker name is null, aliased Job_Owner_Name. It
                        // needs both the Job and the Worker keys.
                        if (field.Lookup == "JB.JOB_OWNER_NAME")
                        {
                            if (first)
                            {
                                displayFieldsSQLPart += "Case WHEN WRK1.Name IS NULL THEN 'Unknown' ELSE WRK1.Name END AS Job_Owner_Name";
                                first = false;
                            }
                            else
                            {
                                displayFieldsSQLPart += ", Case WHEN WRK1.Name IS NULL THEN 'Unknown' ELSE WRK1.Name END AS Job_Owner_Name";
                            }

                            // LastIndexOf returning -1 means the key is not yet in the list. The
                            // same check before every Add keeps arrTables free of duplicates,
                            // including keys left by earlier calls with the same list.
                            if (arrTables.LastIndexOf("Job") == -1)
                            {
                                arrTables.Add("Job");
                            }
                            if (arrTables.LastIndexOf("Worker") == -1)
                            {
                                arrTables.Add("Worker");
                            }
                        }
                        else
                        {
                            if (first)
                            {
                                displayFieldsSQLPart += field.Lookup.Trim();
                                first = false;
                            }
                            else
                            {
                                displayFieldsSQLPart = displayFieldsSQLPart + ", " + field.Lookup.Trim();
                            }
                            if (arrTables.LastIndexOf("Job") == -1)
                            {
                                arrTables.Add("Job");
                            }
                        }
                        break;

                    // Condition for Extended fields.
                    case Constants.EXTENDED_FIELDS:
                        // Extended fields select an MD.FIELD column by position, so position 4
                        // gives MD.FIELD4VALUE, and they require the Metadata key.
                        if (first)
                        {
                            displayFieldsSQLPart += "MD.FIELD";
                            displayFieldsSQLPart += field.FieldPosition.ToString(CultureInfo.InvariantCulture).Trim();
                            displayFieldsSQLPart += "VALUE";
                            first = false;
                        }
                        else
                        {
                            displayFieldsSQLPart += ", ";
                            displayFieldsSQLPart += "MD.FIELD";
                            displayFieldsSQLPart += field.FieldPosition.ToString(CultureInfo.InvariantCulture).Trim();
                            displayFieldsSQLPart += "VALUE";
                        }
                        if (arrTables.LastIndexOf("Metadata") == -1)
                        {
                            arrTables.Add("Metadata");
                        }
                        break;

                    // FieldType 3 selects its Lookup and registers the Activity key.
                    case 3:
                        if (first)
                        {
                            displayFieldsSQLPart += field.Lookup.Trim();
                            first = false;
                        }
                        else
                        {
                            displayFieldsSQLPart = displayFieldsSQLPart + ", " + field.Lookup.Trim();
                        }
                        if (arrTables.LastIndexOf("Activity") == -1)
                        {
                            arrTables.Add("Activity");
                        }
                        break;
                    // The calculated, formula, expression, external and complex-lookup cases
                    // differ only in the key they register: Worker, JobData1, JobData2,
                    // ResourceData and Milestone respectively.
                    case Constants.CALCULATED_FIELDS:
                        if (first)
                        {
                            displayFieldsSQLPart += field.Lookup.Trim();
                            first = false;
                        }
                        else
                        {
                            displayFieldsSQLPart = displayFieldsSQLPart + ", " + field.Lookup.Trim();
                        }

                        if (arrTables.LastIndexOf("Worker") == -1)
                        {
                            arrTables.Add("Worker");
                        }
                        break;
                    case Constants.FORMULA_FIELDS:
                        if (first)
                        {
                            displayFieldsSQLPart += field.Lookup.Trim();
                            first = false;
                        }
                        else
                        {
                            displayFieldsSQLPart = displayFieldsSQLPart + ", " + field.Lookup.Trim();
                        }
                        if (arrTables.LastIndexOf("JobData1") == -1)
                        {
                            arrTables.Add("JobData1");
                        }
                        break;
                    case Constants.EXPRESSION_FIELDS:
                        if (first)
                        {
                            displayFieldsSQLPart += field.Lookup.Trim();
                            first = false;
                        }
                        else
                        {
                            displayFieldsSQLPart = displayFieldsSQLPart + ", " + field.Lookup.Trim();
                        }
                        if (arrTables.LastIndexOf("JobData2") == -1)
                        {
                            arrTables.Add("JobData2");
                        }
                        break;
                    case Constants.EXTERNAL_FIELDS:
                        if (first)
                        {
                            displayFieldsSQLPart += field.Lookup.Trim();
                            first = false;
                        }
                        else
                        {
                            displayFieldsSQLPart = displayFieldsSQLPart + ", " + field.Lookup.Trim();
                        }
                        if (arrTables.LastIndexOf("ResourceData") == -1)
                        {
                            arrTables.Add("ResourceData");
                        }
                        break;
                    case Constants.COMPLEX_LOOKUP_FIELDS:
                        if (first)
                        {
                            displayFieldsSQLPart += field.Lookup.Trim();
                            first = false;
                        }
                        else
                        {
                            displayFieldsSQLPart = displayFieldsSQLPart + ", " + field.Lookup.Trim();
                        }
                        if (arrTables.LastIndexOf("Milestone") == -1)
                        {
                            arrTables.Add("Milestone");
                        }
                        break;
                    // Condition for Checklists fields.
                    case Constants.CHECKLIST_FIELDS:
                        {
                            // Checklist display fields take their column from TableName rather
                            // than Lookup, and register Checklists.
                            if (first)
                            {
                                displayFieldsSQLPart += field.TableName.Trim();
                                first = false;
                            }
                            else
                            {
                                displayFieldsSQLPart = displayFieldsSQLPart + ", " + field.TableName.Trim();
                            }
                            if (arrTables.LastIndexOf("Checklists") == -1)
                                arrTables.Add("Checklists");
                        }
                        break;
                    // XML columns in SELECT statement.
                    case Constants.EXTENDED_TYPED_FIELDS:
                        {
                            // Extended typed fields select the EIV.fld_ column for the field's ID,
                            // using the display name as alias. ID 12 with name Cost gives
                            // EIV.fld_12 AS 'Cost' and registers ResourceExtension; the alias
                            // passes through EscapeSqlLiteral.
                            string displayFieldXML = string.Empty;
                            displayFieldXML = displayFieldXML + "EIV.fld_" + field.ID;
                            displayFieldXML += " AS '" + EscapeSqlLiteral(field.DisplayName) + "'";
                            if (first)
                            {
                                displayFieldsSQLPart += displayFieldXML;
                                first = false;
                            }
                            else
                            {
                                displayFieldsSQLPart = displayFieldsSQLPart + ", " + displayFieldXML;
                            }
                            if (arrTables.LastIndexOf("ResourceExtension") == -1)
                            {
                                arrTables.Add("ResourceExtension");
                            }
                        }
                        break;
                }
            }
            // No trailing comma is ever written, so the result can be placed directly after
            // SELECT.
            return displayFieldsSQLPart;
        }
    }
    #endregion
}
