/*
 * Builds the column list, GROUP BY and ORDER BY fragments of a report query as strings from a
 * DisplayFieldCollection, walking each collection in order. The entity methods either quote each
 * field's display name in brackets or use EIV.fld_ columns, and they cast numeric aggregates to
 * decimal(36,2). GetDisplayFieldsSQLPartForGroupings and GetGroupBySQLPart instead map each field
 * type to a column expression and record the tables it needs in a list the caller shares. A
 * grouping level marks the first fields by position as grouping columns, and aggregates come from
 * GetFunctionPart or GetFunctionPartForEntities.
 */
using System;
using System.Collections;
using System.Globalization;
using DalsaTix.Core.Model.Server;

using System.Diagnostics.CodeAnalysis;
namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    /// <summary>
    /// This class generates all the sqlparts that are used to execute a report, that includes fields, where clause, sortby clause and group by clause
    /// </summary>
    public partial class ReportsSqlGenerator
    {
        #region  Private Methods

        /// <summary>
        /// This method generates the sql part that checks for the function for Narrative, dates and other reportfields, that are Entities
        /// </summary>
        /// <param name="field"></param>
        /// <param name="sqlPart"></param>
        /// <returns></returns>
        private string GetFunctionPartForEntities(DisplayField field, string sqlPart, bool graphicalReport)
        {
            // The function is copied to a local so the graphical branch below can force COUNT for
            // this one call without changing field.Function on the shared DisplayField.
            int function = field.Function;
            // Numeric types (Currency, Integer, Date, Decimal, Percentage) are wrapped in an
            // aggregate around a decimal(36,2) cast. For example, a field with Integer type and
            // AVG, given "EIV.fld_7", yields "AVG(cast(EIV.fld_7 AS decimal(36,2)))". COUNT is
            // cast here as well, unlike in GetFunctionPart.
            if (field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Currency || field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Integer
                || field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Date || field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Decimal || field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Percentage)
            {
                string sqlFinalPart = " ";
                switch (function)
                {
                    case (int)DalsaTix.Core.Model.Server.DisplayField.Functions.SUM: sqlFinalPart = "SUM(";
                        break;
                    case (int)DalsaTix.Core.Model.Server.DisplayField.Functions.AVG: sqlFinalPart = "AVG(";
                        break;
                    case (int)DalsaTix.Core.Model.Server.DisplayField.Functions.COUNT: sqlFinalPart = "COUNT(";
                        break;
                    case (int)DalsaTix.Core.Model.Server.DisplayField.Functions.MAX: sqlFinalPart = "MAX(";
                        break;
                    case (int)DalsaTix.Core.Model.Server.DisplayField.Functions.MIN: sqlFinalPart = "MIN(";
                        break;
                    case (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE: sqlFinalPart = "SUM(";
                        break; // This case is to handle old reports(scenario when function is none)
                }
                // GetCastForEntities has a case for each of the five types tested above, so on
                // this path the cast text is never empty and the bracket added next closes the one
                // opened by the aggregate.
                sqlFinalPart += this.GetCastForEntities(field.DataType, sqlPart);
                sqlFinalPart += ")"; 
                return sqlFinalPart;
            }
            // For other data types text, select and others: cast is not required
            else if (field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Text ||
                     field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Narrative
                     || field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.CheckboxList ||
                     field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Document ||
                     field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.DropDownList
                     || field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.MultiListBox ||
                     field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.SelectList ||
                     field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.User)
            {
                string sqlFinalPart = " ";
                // In a graphical report every text-like field is counted, whatever its stored
                // function. The column list builders pass true only for fields after the first, so
                // the first column never gets this override.
                if (graphicalReport)
                {
                    // If the report is Graphical only count can be used for fields that are text, rich text, select, and other
                    function = (int)DalsaTix.Core.Model.Server.DisplayField.Functions.COUNT;
                }
               
                // COUNT is the only aggregate recognised for text-like types. SUM, AVG, MAX or MIN
                // on such a field leave sqlFinalPart unused and end at the plain return below.
                switch (function)
                {   
                    case (int)DalsaTix.Core.Model.Server.DisplayField.Functions.COUNT:
                        sqlFinalPart = "COUNT(";
                        break;                       
                }
                // Without an aggregate the value is returned as it is, with no bracket added.
                if (function != (int)DalsaTix.Core.Model.Server.DisplayField.Functions.COUNT)
                {
                    return sqlPart;
                }
                sqlFinalPart += sqlPart;
                sqlFinalPart += ")"; 
                
                return sqlFinalPart;
            }
            // A data type in neither list comes back unchanged with no aggregate, whatever the
            // field's function. A new data type only gets aggregated once it is added to one of
            // the two conditions above.
            return sqlPart;
        }

        /// <summary>
        /// This method generates the sql part that casts the various datatypes to decimal(36,2) , that are entities
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="sqlPart"></param>
        /// <returns></returns>
        private string GetCastForEntities(int dataType, string sqlPart)
        {
            // For any data type other than the five listed cases the result is the empty string,
            // so callers must pass only numeric types, as GetFunctionPartForEntities does.
            string castPart = string.Empty;
            // All five cases build the same text, cast(expr AS decimal(36,2)). Date is included,
            // so date values are also turned into decimals before aggregation. For example,
            // "[Amount]" becomes "cast([Amount] AS decimal(36,2))".
            switch (dataType)
            {
                case (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Currency: castPart = "cast(";
                    castPart += sqlPart;
                    castPart += " AS ";
                    castPart += "decimal(36,2)";
                    castPart += ")";
                    break;
                case (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Integer: castPart = "cast(";
                    castPart += sqlPart;
                    castPart += " AS ";
                    castPart += "decimal(36,2)";
                    castPart += ")";
                    break;
                case (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Date: castPart = "cast(";
                    castPart += sqlPart;
                    castPart += " AS ";
                    castPart += "decimal(36,2)";
                    castPart += ")";
                    break;
                case (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Decimal: castPart = "cast(";
                    castPart += sqlPart;
                    castPart += " AS ";
                    castPart += "decimal(36,2)";
                    castPart += ")";
                    break;
                case (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Percentage: castPart = "cast(";
                    castPart += sqlPart;
                    castPart += " AS ";
                    castPart += "decimal(36,2)";
                    castPart += ")";
                    break;
            }
            return castPart;
        }

        /// <summary>
        /// This method checks whether there are any groupings in the report or not, can be checked via isGrouped for each DisplayFieldParameter
        /// </summary>
        /// <param name="displayFields"></param>
        /// <returns></returns>
        private bool HaveGroupings(DisplayFieldCollection displayFields)
        {
            // Returns true at the first field whose GroupBy flag is set and false for an empty
            // collection. The grouping level used by the clause builders is not considered here.
            foreach (DisplayField field in displayFields)
            {
                if (field.GroupBy)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This method generates the sql part that has the orderby clause for the report
        /// </summary>
        /// <param name="displayFields"></param>
        /// <returns></returns>
        private string GetEntityReportOrderBySQLPart(DisplayFieldCollection displayFields)
        {
            string sqlPart = string.Empty;
            // If there are no displayfields or the first displayfields's name is empty no point of generating an orderby clause

            if (displayFields == null || displayFields.Count == 0 || displayFields[0].Name == null || displayFields[0].Name.Length == 0)
            {
                return sqlPart;
            }

            // A variable to control the flow of the orderby columns, first column does not have a comma
            bool isFirstSortColumn = true;

            if (displayFields.Count > 0)
            {
                for (int i = 0; i < displayFields.Count; i++)
                {
                    // Fields whose SortBy is None are skipped, and the rest appear in collection
                    // order, so sort priority is position in displayFields. The guard above tests
                    // Name, while the clause is built from DisplayName.
                    if (displayFields[i].SortBy != (int)DalsaTix.Core.Model.Server.DisplayField.SortByType.None)
                    {
                        if (isFirstSortColumn)
                        {
                            //Enclose the display name in [] to mitigate truncation of the display name assign to the helper column when it contains unwanted characters  
                            sqlPart += " ORDER BY ";
                            // Trim drops outer spaces and each "]" is doubled, which is the T-SQL
                            // escape inside a bracketed identifier. For example, " Total [a] "
                            // becomes "[Total [a]]]". The entity GROUP BY and column list quote
                            // names the same way, so all three refer to one column.
                            sqlPart += "[" + displayFields[i].DisplayName.Trim().Replace("]", "]]") + "]";
                            isFirstSortColumn = false;
                            // Only Ascending gives ASC. Any other value that is not None,
                            // including values outside the named ones, gives DESC.
                            if (displayFields[i].SortBy == (int)DalsaTix.Core.Model.Server.DisplayField.SortByType.Ascending)
                            {
                                sqlPart += " ASC ";
                            }
                            else
                            {
                                sqlPart += " DESC ";
                            }
                        }
                        else
                        {
                            // Each later sorted column follows a comma with the same quoting and
                            // direction rule. Three sorted fields give " ORDER BY [A] ASC , [B]
                            // DESC , [C] ASC ".
                            sqlPart += ", ";
                            //Enclose the display name in [] to mitigate truncation of the display name assign to the helper column when it contains unwanted characters 
                            sqlPart += "[" + displayFields[i].DisplayName.Trim().Replace("]", "]]") + "]";
                            if (displayFields[i].SortBy == (int)DalsaTix.Core.Model.Server.DisplayField.SortByType.Ascending)
                            {
                                sqlPart += " ASC ";
                            }
                            else
                            {
                                sqlPart += " DESC ";
                            }
                        }
                    }
                }
            }
            // The result starts with a space so it can follow the preceding query text directly.
            // It is empty when no field has a sort direction.
            return sqlPart;
        }

        /// <summary>
        /// This method generates the sql part that has the groupby clause
        /// </summary>
        /// <param name="displayFields"></param>
        /// <returns></returns>
        private string GetEntityReportGroupBySQLPart(DisplayFieldCollection displayFields, int groupingLevel)
        {
            string sqlPart = string.Empty;
            // If there are no displayfields or the first displayfields's name is empty no point of generating a groupby clause

            if (displayFields == null || displayFields.Count == 0 || displayFields[0].Name == null || displayFields[0].Name.Length == 0)
            {
                return sqlPart;
            }


            // A variable to control the flow of the groupby columns, first column does not have a comma
            bool isFirstGroupColumn = true;

            if (displayFields.Count > 0)
            {
                for (int i = 0; i < displayFields.Count; i++)
                {
                    // A field is grouped when its GroupBy flag is set or its position is below
                    // groupingLevel. With groupingLevel 2 and GroupBy set only on the fourth of
                    // four fields, the clause is " GROUP BY [F1], [F2], [F4]". Unlike
                    // GetGroupBySQLPart, there is no haveGroups check, so a positive level alone
                    // produces a clause.
                    if (displayFields[i].GroupBy || i < groupingLevel)
                    {
                        if (isFirstGroupColumn)
                        {
                            //Enclose the display name in [] to mitigate truncation of the display name assign to the helper column when it contains unwanted characters 
                            sqlPart += " GROUP BY ";
                            sqlPart += "[" + displayFields[i].DisplayName.Trim().Replace("]", "]]") + "]";
                            isFirstGroupColumn = false;
                        }
                        else
                        {
                            // Later grouped columns follow a comma and use the same bracket
                            // quoting as the column list, so a name in both refers to the same
                            // column.
                            sqlPart += ", ";
                            //Enclose the display name in [] to mitigate truncation of the display name assign to the helper column when it contains unwanted characters 
                            sqlPart += "[" + displayFields[i].DisplayName.Trim().Replace("]", "]]") + "]";
                        }

                    }
                }
            }
            // Returns the empty string when no field qualifies, so with groupingLevel 0 and no
            // GroupBy flags the caller gets no GROUP BY.
            return sqlPart;

        }

        /// <summary>
        /// This method generates the sql part that has the displaycolumns, without any groupings
        /// </summary>
        /// <param name="displayFields"></param>
        /// <returns></returns>
        private string GetEntityDisplayFieldsSQLPartForGroupings(DisplayFieldCollection displayFields, string typeOfReport, int groupingLevel)
        {
            // Builds the comma-separated column list over bracket-quoted display names, the same
            // names GetEntityReportGroupBySQLPart and GetEntityReportOrderBySQLPart quote. Fields
            // below groupingLevel or with no function stay plain, and the rest are aggregated.
            string sqlPart = string.Empty;

            // flag variable to determine whether the field is first field or not, logic to add "," , if it is not the first field
            bool isFirstField = true;
            bool isGraphicalReport = false;
            // typeOfReport is compared with "GRAPHICAL" after upper-casing in the invariant
            // culture, so "Graphical" matches. Null or any other value takes the non-graphical
            // path.
            if (typeOfReport != null && typeOfReport.ToUpper(CultureInfo.InvariantCulture) == "GRAPHICAL")
            {
                isGraphicalReport = true;
            }
            // counter is the zero-based position of each field in the collection. It is compared
            // with groupingLevel to decide which columns are grouping columns.
            int counter = 0;
            foreach (DisplayField field in displayFields)
            {
                // The field is the first column, no need for a ',' separator
                if (isFirstField)
                {
                    // The first column is plain when its function is NONE or it lies within the
                    // grouping level. Otherwise it is aggregated with the graphical flag false, so
                    // the graphical override never applies to it.
                    if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                    {
                        sqlPart += "[" + field.DisplayName.Trim().Replace("]", "]]") + "]";
                    }
                    else
                    {
                        sqlPart += this.GetFunctionPartForEntities(field, "[" + field.DisplayName.Trim().Replace("]", "]]") + "]", false);
                    }
                    isFirstField = false;
                }
                else // Regular case, all fields are seperated by a "," delimiter
                {
                    // After the first column, a graphical report aggregates every field, including
                    // those within the grouping level. A non-graphical report applies the same
                    // NONE-or-grouping rule used for the first column.
                    if ((field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE && !isGraphicalReport) || (counter < groupingLevel  &&!isGraphicalReport))
                    {
                        sqlPart += ", ";
                        //Enclose the display name in [] to mitigate truncation of the display name assign to the helper column when it contains unwanted characters
                        sqlPart += "[" + field.DisplayName.Trim().Replace("]", "]]") + "]";
                    }
                    else
                    {
                        sqlPart += ", ";
                        // Example: a graphical report with groupingLevel 1 and fields Region
                        // (Text) then Amount (Currency, NONE) gives "[Region], SUM(cast([Amount]
                        // AS decimal(36,2)))", because NONE on a numeric entity field maps to SUM.
                        sqlPart += this.GetFunctionPartForEntities(field, "[" + field.DisplayName.Trim().Replace("]", "]]") + "]", isGraphicalReport);
                    }
                }
                // counter advances for every field, so the grouping level always refers to
                // collection position.
                counter++;
            } // End For
            return sqlPart;
        }


		/// <summary>
		/// Builds the column list for a non-entity report. Each field's type picks its column
		/// expression: a lookup, a metadata column, a table name or an EIV.fld_ column. Fields with
		/// no function or within the grouping level stay plain, and the rest go through
		/// GetFunctionPart or GetFunctionPartForEntities. Each type also adds the table it reads
		/// from to tables, which the caller supplies and keeps.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Predefined Names or values")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Predefined Names or values")]
        private string GetDisplayFieldsSQLPartForGroupings(DisplayFieldCollection displayFields, ref ArrayList tables, int groupingLevel, bool graphicalReport)
        {
            string sqlPart = string.Empty;

            // flag variable to determine whether the field is first field or not, logic to add "," , if it is not the first field
            bool isFirstField = true;
            // counter counts every field, including ones whose type matches no case, so
            // groupingLevel always counts positions in displayFields.
            int counter = 0;
            foreach (DisplayField field in displayFields)
            {
                // A field whose FieldType matches no case adds no text and no table. isFirstField
                // stays as it was, so the next matching field is still written without a leading
                // comma.
                switch (field.FieldType)
                {
                    case (int)ReportQueryObject.ReportQueryFieldType.Job:
                        // Check if the lookup is Job Owner, if it is then change the sql need to add a worker table to get the worker name, instead of directly adding Job.Job_owner_name
                        if (field.Lookup == "JB.JOB_OWNER_NAME")
                        {
                            // The field is the first column, no need for a ',' separator
                            if (isFirstField)
                            {
                                if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                                {
                                    // The plain form carries the alias Job_Owner_Name, but the
                                    // aggregated form has none. GetGroupBySQLPart writes WRK1.Name
                                    // itself, because GROUP BY in SQL Server cannot refer to a
                                    // select-list alias.
                                    sqlPart += "WRK1.Name AS Job_Owner_Name";
                                }
                                else
                                {
                                    sqlPart += this.GetFunctionPart(field, "WRK1.Name");
                                }
                                isFirstField = false;
                            }
                            else // Regular case, all fields are seperated by a "," delimiter
                            {
                                if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                                {
                                    sqlPart += ", ";
                                    sqlPart += "WRK1.Name AS Job_Owner_Name";
                                }
                                else
                                {
                                    sqlPart += ", ";
                                    sqlPart += this.GetFunctionPart(field, "WRK1.Name");
                                }
                            }
                            // LastIndexOf returning -1 means the name is absent, so this method
                            // adds each table name at most once however many fields use it.
                            if (tables.LastIndexOf("Job") == -1)
                            {
                                tables.Add("Job");
                            }
                            if (tables.LastIndexOf("Worker") == -1)
                            {
                                tables.Add("Worker");
                            }
                        }
                        else
                        {
                            if (isFirstField)
                            {
                                if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                                {
                                    // Other Job fields use their lookup expression, trimmed, as
                                    // the column.
                                    sqlPart += field.Lookup.Trim();
                                }
                                else
                                {
                                    sqlPart += this.GetFunctionPart(field, field.Lookup.Trim());
                                }
                                isFirstField = false;
                            }
                            else // Regular case, all fields are seperated by a "," delimiter
                            {
                                if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                                {         
                                    sqlPart += ", " + field.Lookup.Trim();
                                }
                                else
                                {
                                    sqlPart += ", " + this.GetFunctionPart(field, field.Lookup.Trim());
                                }
                            }
                            if (tables.LastIndexOf("Job") == -1)
                            {
                                tables.Add("Job");
                            }
                        }
                        break;
                    // Metadata fields address a positional column: FieldPosition 3 gives
                    // "MD.FIELD3VALUE". The number is formatted with the invariant culture so the
                    // digits do not vary by locale.
                    case (int)ReportQueryObject.ReportQueryFieldType.Metadata:
                        if (isFirstField)
                        {
                            if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                            {
                                sqlPart += "MD.FIELD";
                                sqlPart += field.FieldPosition.ToString(CultureInfo.InvariantCulture).Trim();
                                sqlPart += "VALUE";
                            }
                            else
                            {
                                // Aggregated metadata first replaces NULL with 0, and
                                // GetFunctionPart then casts it because the text contains
                                // MD.FIELD. SUM on a Currency field at position 3 gives "SUM(cast(
                                // ISNULL(MD.FIELD3VALUE,0) as decimal(12,2) ))".
                                string sqlPartSet = "ISNULL(MD.FIELD";
                                sqlPartSet += field.FieldPosition.ToString(CultureInfo.InvariantCulture).Trim();
                                sqlPartSet += "VALUE,0)";
                                sqlPart += this.GetFunctionPart(field, sqlPartSet);
                            }
                            isFirstField = false;
                        }
                        else // Regular case, all fields are seperated by a "," delimiter
                        {
                            if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                            {
                                sqlPart += ", ";
                                sqlPart += "MD.FIELD";
                                sqlPart += field.FieldPosition.ToString(CultureInfo.InvariantCulture).Trim();
                                sqlPart += "VALUE";
                            }
                            else
                            {
                                sqlPart += ", ";                           
                                string sqlPartSet = "ISNULL(MD.FIELD";
                                sqlPartSet += field.FieldPosition.ToString(CultureInfo.InvariantCulture).Trim();
                                sqlPartSet += "VALUE,0)";
                                sqlPart += this.GetFunctionPart(field, sqlPartSet);
                            }
                        }
                        // Every metadata field records the single table name Metadata, whatever
                        // its position.
                        if (tables.LastIndexOf("Metadata") == -1)
                        {
                            tables.Add("Metadata");
                        }
                        break;
                    // Activity, Worker, JobData1, JobData2, Resource and Milestone fields follow
                    // the same pattern as other Job fields: the trimmed lookup is the column and
                    // one matching table name is recorded.
                    case (int)ReportQueryObject.ReportQueryFieldType.Activity:
                        if (isFirstField)
                        {
                            if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                            {
                                sqlPart += field.Lookup.Trim();
                            }
                            else
                            {
                                sqlPart += this.GetFunctionPart(field, field.Lookup.Trim());
                            }
                            isFirstField = false;
                        }
                        else // Regular case, all fields are seperated by a "," delimiter
                        {
                            if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                            {
                                sqlPart += ", " + field.Lookup.Trim();
                            }
                            else
                            {
                                sqlPart += ", " + this.GetFunctionPart(field, field.Lookup.Trim());
                            }
                        }
                        if (tables.LastIndexOf("Activity") == -1)
                        {
                            tables.Add("Activity");
                        }

                        break;
                    case (int)ReportQueryObject.ReportQueryFieldType.Worker:
                        if (isFirstField)
                        {
                            if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                            {
                                sqlPart += field.Lookup.Trim();
                            }
                            else
                            {
                                sqlPart += this.GetFunctionPart(field, field.Lookup.Trim());
                            }
                            isFirstField = false;
                        }
                        else // Regular case, all fields are seperated by a "," delimiter
                        {
                            if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                            {
                                sqlPart += ", " + field.Lookup.Trim();
                            }
                            else
                            {
                                sqlPart += ", " + this.GetFunctionPart(field, field.Lookup.Trim());
                            }
                        }
                        if (tables.LastIndexOf("Worker") == -1)
                        {
                            tables.Add("Worker");
                        }
                        break;
                    case (int)ReportQueryObject.ReportQueryFieldType.JobData1:
                        if (isFirstField)
                        {
                            if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                            {
                                sqlPart += field.Lookup.Trim();
                            }
                            else
                            {
                                sqlPart += this.GetFunctionPart(field, field.Lookup.Trim());
                            }
                            isFirstField = false;
                        }
                        else
                        {
                            if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                            {
                                sqlPart += ", " + field.Lookup.Trim();
                            }
                            else
                            {
                                sqlPart += ", " + this.GetFunctionPart(field, field.Lookup.Trim());
                            }
                        }
                        if (tables.LastIndexOf("JobData1") == -1)
                        {
                            tables.Add("JobData1");
                        }
                        break;
                    case (int)ReportQueryObject.ReportQueryFieldType.JobData2:
                        if (isFirstField)
                        {
                            if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                            {
                                sqlPart += field.Lookup.Trim();
                            }
                            else
                            {
                                sqlPart += this.GetFunctionPart(field, field.Lookup.Trim());
                            }
                            isFirstField = false;
                        }
                        else
                        {
                            if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                            {
                                sqlPart += ", " + field.Lookup.Trim();
                            }
                            else
                            {
                                sqlPart += ", " + this.GetFunctionPart(field, field.Lookup.Trim());
                            }
                        }
                        if (tables.LastIndexOf("JobData2") == -1)
                        {
                            tables.Add("JobData2");
                        }
                        break;
                    case  (int)ReportQueryObject.ReportQueryFieldType.Resource:
                        if (isFirstField)
                        {
                            if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                            {
                                sqlPart += field.Lookup.Trim();
                            }
                            else
                            {
                                sqlPart += this.GetFunctionPart(field, field.Lookup.Trim());
                            }
                            isFirstField = false;
                        }
                        else // Regular case, all fields are seperated by a "," delimiter
                        {
                            if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                            {
                                sqlPart += ", " + field.Lookup.Trim();
                            }
                            else
                            {
                                sqlPart += ", " + this.GetFunctionPart(field, field.Lookup.Trim());
                            }
                        }
                        // Resource fields are recorded under the table name ResourceData rather
                        // than the field type name.
                        if (tables.LastIndexOf("ResourceData") == -1)
                        {
                            tables.Add("ResourceData");
                        }
                        break;
                    case (int)ReportQueryObject.ReportQueryFieldType.Milestone:
                        if (isFirstField)
                        {
                            if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                            {
                                sqlPart += field.Lookup.Trim();
                            }
                            else
                            {
                                sqlPart += this.GetFunctionPart(field, field.Lookup.Trim());
                            }
                            isFirstField = false;
                        }
                        else // Regular case, all fields are seperated by a "," delimiter
                        {
                            if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                            {
                                sqlPart += ", " + field.Lookup.Trim();
                            }
                            else
                            {
                                sqlPart += ", " + this.GetFunctionPart(field, field.Lookup.Trim());
                            }
                        }
                        if (tables.LastIndexOf("Milestone") == -1)
                        {
                            tables.Add("Milestone");
                        }
                        break;
                    case  (int)ReportQueryObject.ReportQueryFieldType.Checklist:
                        // The field is the first column, no need for a ',' separator
                        if (isFirstField)
                        {
                            if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                            {
                                // Checklist fields use the field's TableName as the column
                                // expression rather than its lookup.
                                sqlPart += field.TableName.Trim();
                            }
                            else
                            {
                                sqlPart += this.GetFunctionPart(field, field.TableName.Trim());
                            }
                            isFirstField = false;
                        }
                        else // Regular case, all fields are seperated by a "," delimiter
                        {
                            if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                            {
                                sqlPart += ", " + field.TableName.Trim();
                            }
                            else
                            {
                                sqlPart += ", " + this.GetFunctionPart(field, field.TableName.Trim());
                            }
                        }
                        if (tables.LastIndexOf("Checklists") == -1)
                        {
                            tables.Add("Checklists");
                        }
                        break;
                    case (int)ReportQueryObject.ReportQueryFieldType.Entity:

                        if (isFirstField)
                        {
                            if (field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE || counter < groupingLevel)
                            {
                                // Entity fields read the column fld_ followed by the field ID from
                                // the EIV alias; ID 12 gives "EIV.fld_12".
                                sqlPart += "EIV.fld_" + field.ID;
                            }
                            else
                            {
                                sqlPart += this.GetFunctionPartForEntities(field, "EIV.fld_" + field.ID, false);
                            }
                            isFirstField = false;
                        }
                        else // Regular case, all fields are seperated by a "," delimiter
                        {
                            // As in the entity column list, a graphical report aggregates every
                            // entity field after the first, and GetFunctionPartForEntities then
                            // forces COUNT for text-like types.
                            if ((field.Function == (int)DalsaTix.Core.Model.Server.DisplayField.Functions.NONE && !graphicalReport) || (counter < groupingLevel && !graphicalReport))
                            {
                                sqlPart += ", EIV.fld_" + field.ID;
                            }
                            else
                            {
                                sqlPart += ", " + this.GetFunctionPartForEntities(field, "EIV.fld_" + field.ID, graphicalReport);
                            }
                        }
                        // Entity fields record ResourceExtension as their table.
                        if (tables.LastIndexOf("ResourceExtension") == -1)
                        {
                            tables.Add("ResourceExtension");
                        }
                        break;
                } // End Switch
                counter++;
            } // End For
            // The string has no leading SELECT or comma. The caller also relies on tables, updated
            // through the ref parameter, to know which tables the selected columns need.
            return sqlPart;
        }


        /// <summary>
        /// This method generates the sql part that checks for the function
        /// </summary>
        /// <param name="field"></param>
        /// <param name="sqlPart"></param>
        /// <returns></returns>
        private string GetFunctionPart(DisplayField field, string sqlPart)
        {
            // updatedValue starts as the input and is replaced by a cast only for SUM, AVG, MAX
            // and MIN, so COUNT counts the raw expression.
            string updatedValue = sqlPart;
            // Every caller reaches this only when the function is not NONE, so unlike
            // GetFunctionPartForEntities there is no NONE case. For numeric types the expression
            // is wrapped in the chosen aggregate. MAX on an Integer field whose lookup has no
            // MD.FIELD text gives MAX(lookup) with no cast.
            if (field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Currency || field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Integer
                || field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Date || field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Decimal || field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Percentage)
            {
                string sqlFinalPart = " ";
                switch (field.Function)
                {
                    case (int)DalsaTix.Core.Model.Server.DisplayField.Functions.SUM: sqlFinalPart = "SUM(";
                        updatedValue = this.GenerateCorrectCast(updatedValue, field.DataType);
                        break;
                    case (int)DalsaTix.Core.Model.Server.DisplayField.Functions.AVG: sqlFinalPart = "AVG(";
                        updatedValue = this.GenerateCorrectCast(updatedValue, field.DataType);
                        break;
                    case (int)DalsaTix.Core.Model.Server.DisplayField.Functions.COUNT: sqlFinalPart = "COUNT(";
                        break;
                    case (int)DalsaTix.Core.Model.Server.DisplayField.Functions.MAX: sqlFinalPart = "MAX(";
                        updatedValue = this.GenerateCorrectCast(updatedValue, field.DataType);
                        break;
                    case (int)DalsaTix.Core.Model.Server.DisplayField.Functions.MIN: sqlFinalPart = "MIN(";
                        updatedValue = this.GenerateCorrectCast(updatedValue, field.DataType);
                        break;
                }
                sqlFinalPart += updatedValue;
                sqlFinalPart += ")";
                return sqlFinalPart;
            }
            // For other data types text, select and others: cast is not required
            else if (field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Text ||
                     field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Narrative
                     || field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.CheckboxList ||
                     field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.Document ||
                     field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.DropDownList
                     || field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.MultiListBox ||
                     field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.SelectList ||
                     field.DataType == (int)DalsaTix.Core.Model.Server.ReportField.StandardDataType.User)
            {
                // For text-like types only COUNT wraps the expression; the default case returns it
                // unchanged.
                string sqlFinalPart = " ";
                switch (field.Function)
                {
                    case (int)DalsaTix.Core.Model.Server.DisplayField.Functions.COUNT:
                        sqlFinalPart = "COUNT(";
                        break;
                    default:
                        return sqlPart;
                }
                sqlFinalPart += sqlPart;
                sqlFinalPart += ")";
                return sqlFinalPart;
            }
            // Types in neither list are returned unchanged.
            return sqlPart;
        }

        /// <summary>
        /// This method generates the correct cast
        /// </summary>
        /// <param name="updatedValue"></param>
        /// <param name="dataType"></param>
        /// <returns></returns>
        private string GenerateCorrectCast(string updatedValue, int dataType)
        {
            // Casts only expressions containing "MD.FIELD", matched case-sensitively, so lookups
            // from other tables are aggregated in their own type. Other input is returned as
            // given.
            string aggregateSqlValue = updatedValue;
            // This logic checks, if cast needs to be added (only for metdata values)
            if (updatedValue.IndexOf("MD.FIELD", StringComparison.Ordinal) > -1)
            {
                string castString = "cast( ";
                castString += updatedValue;
                castString += " as ";
                switch (dataType)
                {
                    // Currency and Decimal metadata values become decimal(12,2), narrower than the
                    // decimal(36,2) used for entity fields.
                    case (int)ReportField.StandardDataType.Currency:
                    case (int) ReportField.StandardDataType.Decimal: 
                        {
                        castString += "decimal(12,2) )";
                        }
                        break;
                    // Date, Integer and Percentage metadata values become int. Every caller passes
                    // one of the five numeric types, and each has a case, so the cast text is
                    // always closed.
                    case (int)ReportField.StandardDataType.Date:
                    case (int)ReportField.StandardDataType.Integer:
                    case (int)ReportField.StandardDataType.Percentage:
                        {
                            castString += "int )";
                        }
                        break;
                }
                aggregateSqlValue = castString;
            }
            return aggregateSqlValue;
        }

		/// <summary>
		/// Builds the GROUP BY for a non-entity report from the same type-to-column mapping as
		/// GetDisplayFieldsSQLPartForGroupings, writing expressions rather than aliases. A field is
		/// grouped when it is flagged, or when it is within groupingLevel while haveGroups is true.
		/// It is also grouped when a created or completed dummy field is present and it is not one
		/// itself.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Predefined Names or values")]
        private string GetGroupBySQLPart(DisplayFieldCollection displayFields, int groupingLevel, bool haveGroups)
        {
            string sqlPart = string.Empty;

            // If there are no displayfields or the first displayfields's name is empty no point of generating a groupby clause
            if (displayFields == null || displayFields.Count == 0 || displayFields[0].Lookup == null || displayFields[0].Lookup.Length == 0)
            {
                return sqlPart;
            }

            //// Check if the fields are date time custom fields, if not will break apart, there is no point of scanning through the rest of displayfields
            bool notDateCreatedOrCompletedField = true;
            bool isDateCreatedOrCompletedFieldPresent = false;
            // The scan stops at the first field named NUM_CREATED_DUMMY or NUM_COMPLETED_DUMMY,
            // leaving isDateCreatedOrCompletedFieldPresent true. If none is found, it ends false
            // after the last field.
            for (int i = 0; i < displayFields.Count && notDateCreatedOrCompletedField != false; i++)
            {
                isDateCreatedOrCompletedFieldPresent = this.IsCreatedOrCompletedField(displayFields[i]);
                if (isDateCreatedOrCompletedFieldPresent)
                {
                    notDateCreatedOrCompletedField = false;
                }
            }
            // A variable to control the flow of the groupby columns, first column does not have a comma
            bool isFirstGroupColumn = true;

            if (displayFields.Count > 0)
            {
                for (int i = 0; i < displayFields.Count; i++)
                {
                    // If it is date time custom field or if a report has groupings
                    bool notDateCreatedOrCompletedField1 = this.IsCreatedOrCompletedField(displayFields[i]);
                    // notDateCreatedOrCompletedField1 holds IsCreatedOrCompletedField for this
                    // field, so once a dummy field is present every non-dummy field is grouped.
                    // For example, fields Status then NUM_CREATED_DUMMY with groupingLevel 0 give
                    // a GROUP BY on Status alone, and the dummy stays out.
                    if (displayFields[i].GroupBy || ((i < groupingLevel && haveGroups != false) || (isDateCreatedOrCompletedFieldPresent && !notDateCreatedOrCompletedField1)))
                    {
                        // Metadata, Checklist and Entity fields have their own cases. Field types
                        // not listed add nothing and leave isFirstGroupColumn as it was.
                        switch (displayFields[i].FieldType)
                        {
                           case (int)ReportQueryObject.ReportQueryFieldType.Job:
                           case (int)ReportQueryObject.ReportQueryFieldType.Activity:
                           case (int)ReportQueryObject.ReportQueryFieldType.Worker:
                           case (int)ReportQueryObject.ReportQueryFieldType.JobData1:
                           case (int)ReportQueryObject.ReportQueryFieldType.JobData2:
                           case (int)ReportQueryObject.ReportQueryFieldType.Resource:
                           case (int)ReportQueryObject.ReportQueryFieldType.Milestone:

                                // The first qualifying field opens the clause with " GROUP BY ",
                                // and every later one is prefixed with a comma, whatever its type.
                                if (isFirstGroupColumn)
                                {
                                    sqlPart = sqlPart + " GROUP BY ";
                                    // The owner column is grouped by WRK1.Name, the expression
                                    // behind the Job_Owner_Name alias in the column list.
                                    if (displayFields[i].Lookup == "JB.JOB_OWNER_NAME")
                                    {
                                        sqlPart = sqlPart + "WRK1.Name";
                                    }
                                    else if (displayFields[i].Name == "NUM_CREATED_DUMMY" || displayFields[i].Name == "NUM_COMPLETED_DUMMY")
                                    {
                                        // For a dummy field, every "sum(" is removed from its
                                        // lookup, case-sensitively, and the last character of the
                                        // whole clause is cut off. A lookup "sum(expr)" therefore
                                        // becomes "expr".
                                        sqlPart += displayFields[i].Lookup.Replace("sum(", string.Empty).Trim();
                                        sqlPart = sqlPart.Substring(0, sqlPart.Length -1); 
                                    }
                                    else
                                    {
                                        sqlPart += displayFields[i].Lookup.Trim();
                                    }
                                    isFirstGroupColumn = false;
                                }
                                else
                                {
                                    sqlPart += ", ";
                                    if (displayFields[i].Lookup == "JB.JOB_OWNER_NAME")
                                    {
                                        sqlPart += "WRK1.Name";
                                    }
                                    else if (displayFields[i].Name == "NUM_CREATED_DUMMY" || displayFields[i].Name == "NUM_COMPLETED_DUMMY")
                                    {
                                        sqlPart += displayFields[i].Lookup.Replace("sum(", string.Empty).Trim();
                                        sqlPart = sqlPart.Substring(0, sqlPart.Length - 1); 
                                    }
                                    else
                                    {
                                        sqlPart += displayFields[i].Lookup.Trim();
                                    }
                                }
                                break;
                            // Metadata fields are grouped by the plain positional column, not the
                            // ISNULL or cast form used for aggregates, which matches their plain
                            // column in the list.
                            case (int)ReportQueryObject.ReportQueryFieldType.Metadata:
                                if (isFirstGroupColumn)
                                {
                                    sqlPart += " GROUP BY ";
                                    sqlPart += "MD.FIELD";
                                    sqlPart += displayFields[i].FieldPosition.ToString(CultureInfo.InvariantCulture).Trim();
                                    sqlPart += "VALUE";
                                    isFirstGroupColumn = false;
                                }
                                else
                                {
                                    sqlPart += ", ";
                                    sqlPart += "MD.FIELD";
                                    sqlPart += displayFields[i].FieldPosition.ToString(CultureInfo.InvariantCulture).Trim();
                                    sqlPart += "VALUE";
                                }
                                break;
                            // Checklist fields are grouped by their TableName, the same expression
                            // the column list uses.
                            case (int)ReportQueryObject.ReportQueryFieldType.Checklist:
                                if (isFirstGroupColumn)
                                {
                                    sqlPart += " GROUP BY ";
                                    sqlPart += displayFields[i].TableName.Trim();
                                    isFirstGroupColumn = false;
                                }
                                else
                                {
                                    sqlPart += ", ";
                                    sqlPart += displayFields[i].TableName.Trim();
                                }
                                break;
                            // Every entity field is grouped by EIV.[ATTRIBUTEVALUE] rather than
                            // the EIV.fld_ column used in GetDisplayFieldsSQLPartForGroupings.
                            case (int)ReportQueryObject.ReportQueryFieldType.Entity:
                                if (isFirstGroupColumn)
                                {
                                    sqlPart += " GROUP BY ";
                                    sqlPart += "EIV.[ATTRIBUTEVALUE]";
                                    isFirstGroupColumn = false;
                                }
                                else
                                {
                                    sqlPart += ", ";
                                    sqlPart += "EIV.[ATTRIBUTEVALUE]";
                                }
                                break;
                        }// End Switch
                    }
                }
            }
            // Returns the empty string when no field qualifies; otherwise the clause begins with a
            // space.
            return sqlPart;
        }

        /// <summary>
        /// This method checks if DisplayField is Created or Completed Date Time Custom field
        /// </summary>
        /// <param name="displayField"></param>
        /// <returns></returns>
        private bool IsCreatedOrCompletedField(DisplayField displayField)
        {
            // Names are matched exactly and case-sensitively, so a null Name or any other spelling
            // gives false.
            bool isCompleteOrCreateField = false;
            if (displayField.Name == "NUM_CREATED_DUMMY" || displayField.Name == "NUM_COMPLETED_DUMMY")
            {
                isCompleteOrCreateField = true;
            } 
            return isCompleteOrCreateField;
        }
        #endregion
    } // End Class
} // End Namespace
