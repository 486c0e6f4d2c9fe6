#region using

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Tags;
using System.Diagnostics.CodeAnalysis;
using System.Data.Common;
using DayOfWeek = System.DayOfWeek;

#endregion

namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    /// <summary>
    /// Builds SQL fragments and their parameters; several methods return text that callers splice
    /// into a larger statement.
    /// </summary>
    public class CommonSqlGenerator
    {
        /// <summary>
        /// Formats the SQL value for wildcards.
        /// </summary>
        /// <param name="sqlValue">The SQL value.</param>
        /// <param name="useEscape">if set to <c>true</c> [use escape].</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId="1#", Justification="It is required")]
        public static string FormatSqlValueForWildcards(string sqlValue, ref bool useEscape)
        {
            // if string is null does not make sense to move futher
            if (string.IsNullOrEmpty(sqlValue))
            {
                // Null and empty are returned unchanged, and useEscape is left as the caller set
                // it.
                return sqlValue;
            }

            // Wildacard-Escape-Sequences: 
            // If the search text contains '%' (whole), this should escaped by '~%' and if '~%' should escaped by '~~%'
            // so first escape '~%' by '~~%' then replace '%' by '~%' and set useEscape to true
            if (sqlValue.Contains("~%") || sqlValue.Contains("%"))
            {
                // Order matters: doubling "~%" first means the next replace turns it into "~~~%",
                // so a literal "~" before "%" survives. Example: "a~%b" becomes "a~~%b" and then
                // "a~~~%b".
                sqlValue = sqlValue.Replace("~%", "~~%");
                // Every remaining "%" becomes "~%", so it is matched literally once the caller
                // applies "~" as the LIKE escape character.
                sqlValue = sqlValue.Replace("%", "~%");
                // useEscape is only ever set to true here, never cleared, so callers should pass
                // it in as false.
                useEscape = true; // even if no "ESCAPE x" clause is required in SQL for '~%' sequence
            }

            // If the search text contains '_' (single character), this should escaped by '~_' and if '~_' should escaped by '~~_'
            // so first escape '~_' by '~~_' then replace '_' by '~_' and set useEscape to true
            if (sqlValue.Contains("~_") || sqlValue.Contains("_"))
            {
                // Same two-step escaping as for "%", applied to "_" so that it is not taken as the
                // single-character wildcard.
                sqlValue = sqlValue.Replace("~_", "~~_");
                sqlValue = sqlValue.Replace("_", "~_");
                useEscape = true; // even if no "ESCAPE x" clause is required in SQL for '~_' sequence
            }

            // First handle wildcards in a meaningful sequence
            // 1st: "~{whatever}" has to be handled as verbatim text:
            //      '~*' should be handle as '*'
            //      '~?' should be handle as '?'
            //      '~~' should be handle as '~'
            // We need a string that certainly includes no verbatim sequence used for escpaing
            string guid = BinaryConverter.GenerateGuid();
            if (sqlValue.Contains("~*") || sqlValue.Contains("~?") || sqlValue.Contains("~~"))
            {
                // "~~", "~*" and "~?" are swapped for markers built around a fresh GUID, so the
                // '*' and '?' conversion below cannot touch them. "~~" is handled first so that in
                // "~~*" the "*" still becomes a wildcard.
                sqlValue = sqlValue.Replace("~~", "¿" + guid + "¿");
                sqlValue = sqlValue.Replace("~*", "¶" + guid + "¶");
                sqlValue = sqlValue.Replace("~?", "µ" + guid + "µ");
                useEscape = true; // even if no "ESCAPE x" clause is required in SQL for '~{whatever}' sequence
            }

            // 2nd: '*' should be replaced by '%' and '?' by '_'
            sqlValue = sqlValue.Replace('*', '%');
            // User wildcards become LIKE wildcards: "*" becomes "%" and "?" becomes "_". Example:
            // "ab*c?" becomes "ab%c_".
            sqlValue = sqlValue.Replace('?', '_');

            // And now restore the escaped sequences => '~*', '~~ and '~?'
            sqlValue = sqlValue.Replace("¿" + guid + "¿", "~~");
            // The markers are put back as their "~" forms, which the LIKE escape then turns into a
            // literal "*", "?" or "~".
            sqlValue = sqlValue.Replace("¶" + guid + "¶", "~*");
            sqlValue = sqlValue.Replace("µ" + guid + "µ", "~?");

            return sqlValue;
        }

        /// <summary>
        /// Takes the existing query and adds a condition on the column name to be in the guids passed.
        /// </summary>
        /// <param name="existingQuery">The existing query.</param>
        /// <param name="columnNameToCheckAgainst">The column name to check against.</param>
        /// <param name="guids">The guids.</param>
        /// <returns></returns>
        public string GenerateSqlForInQueryUsingGuids(string existingQuery, string columnNameToCheckAgainst, IEnumerable<string> guids)
        {
            // Only the guids argument is checked; existingQuery and the column name are appended
            // as they come.
            ArgumentValidator.ValidateForNotNull("guids", guids);

            var sqlBuilder = new StringBuilder(existingQuery);

            //add on the columnname to check against with the IN operator
            sqlBuilder.Append(" " + columnNameToCheckAgainst + " IN (");

            foreach (string guidStr in guids)
            {
                Guid guid;
                string formattedGuidStr;
                // Each value must parse as a GUID before its text is added to the query; the first
                // one that does not aborts with InvalidFormat, and no partial SQL is returned.
                if (Guid.TryParse(guidStr, out guid))
                {
                    formattedGuidStr = StringHelper.FormatGuidForAnyFormat(guidStr);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidFormat, null);                    
                }

                sqlBuilder.Append(formattedGuidStr);
                sqlBuilder.Append(", ");
            }

            //if we have actual guids to check against, then let's remove the last comma and space
            if (guids.Count() > 0)
            {
                // Removes the trailing ", ". An empty sequence leaves "column IN ()", which SQL
                // Server rejects.
                sqlBuilder.Remove(sqlBuilder.Length - 2, 2);
            }

            sqlBuilder.Append(") ");            

            return sqlBuilder.ToString();
        }

        /// <summary>
        /// Generates the SQL for in parmeters.
        /// </summary>
        /// <param name="inValues">The values.</param>
        /// <param name="inValuesDbType">Type of the values.</param>
        /// <param name="databaseParameters">The database parameters.</param>
        /// <param name="parameterStartCount">The number the parameter names start with.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Few APIs are using databaseInfoParameter but passing blank databaseParameters which can result in parmeter name clasing if databaseInfoParameterCollection already have parameters. In such situation we can pass new count")]
        public string GenerateSqlForInOperator(IEnumerable<object> inValues,
            DbType inValuesDbType,
            IList<DatabaseParameter> databaseParameters,
            long parameterStartCount = 0
            )
        {
            // Returns only the " IN (...)" part; the caller puts the column name in front of it.
            ArgumentValidator.ValidateForNotNull("inValues", inValues);

            // When null is passed, the parameters are added to a local list the caller never sees,
            // so the caller must pass a list to receive them.
            if (databaseParameters == null)
            {
                databaseParameters = new List<DatabaseParameter>();
            }

            var whereClauseStringBuilder = new StringBuilder();

            //add the in keyword
            whereClauseStringBuilder.Append(" IN (");

            const string paramNamePrefix = "DBParam";

            // Count() and ElementAt() run on every pass, which re-enumerates a lazy sequence;
            // callers should pass a materialised collection.
            for (int i = 0; i < inValues.Count(); i++)
            {
                var dbParam = new DatabaseParameter();
                // Names look like "@DBParam5@". Start from parameterStartCount so names do not
                // clash with parameters already in the caller's collection. Example: start 3 with
                // two values gives @DBParam3@ and @DBParam4@.
                dbParam.Name = "@" + paramNamePrefix + parameterStartCount + "@";
                dbParam.Value = inValues.ElementAt<object>(i);
                dbParam.DbType = inValuesDbType; // set the data type to the same
                databaseParameters.Add(dbParam);

                whereClauseStringBuilder.Append(dbParam.Name);
                whereClauseStringBuilder.Append(", ");

                parameterStartCount++;
            }

            // remove the last parameter token
            if (inValues.Count() > 0)
            {
                // With no values the result is " IN () ", which SQL Server rejects.
                whereClauseStringBuilder.Remove(whereClauseStringBuilder.Length - 2, 2);
            }

            // Add the closing paranthesis for IN clause
            whereClauseStringBuilder.Append(") ");

            return whereClauseStringBuilder.ToString();

        }

        /// <summary>
        /// Generates the SQL to join criteria.
        /// </summary>
        /// <param name="firstColumnName">The first column name.</param>
        /// <param name="firstOperandValues">The first operand values.</param>
        /// <param name="firstOperandDbType">Type of the first operand db.</param>
        /// <param name="secondColumnName">The second column name.</param>
        /// <param name="secondOperandValues">The second operand values.</param>
        /// <param name="secondOperandDbType">Type of the second operand db.</param>
        /// <param name="innerConditionalOperator">The inner conditional operator.</param>
        /// <param name="outerConditionalOperator">The outer conditional operator.</param>
        /// <param name="databaseParameters">The database parameters.</param>
        /// <returns></returns>
        public string GenerateSqlToJoinCriteria(string firstColumnName, IEnumerable<object> firstOperandValues, DbType firstOperandDbType, 
            string secondColumnName, IEnumerable<object> secondOperandValues, DbType secondOperandDbType,
            string innerConditionalOperator,
            string outerConditionalOperator,                
            IList<DatabaseParameter> databaseParameters)
        {            
            // Values are paired by position, so secondOperandValues must have at least as many
            // items as firstOperandValues, or ElementAt throws.
            ArgumentValidator.ValidateForNotNull("firstOperandValues", firstOperandValues);
            ArgumentValidator.ValidateForNotNull("secondOperandValues", secondOperandValues);

            // As with the IN list, a null list means the generated parameters are lost to the
            // caller.
            if (databaseParameters == null)
            {
                databaseParameters = new List<DatabaseParameter>();
            }

            var whereClauseStringBuilder = new StringBuilder();

            //add the opening parathesis
            whereClauseStringBuilder.Append(" (");

            // Each pair becomes "(col1 = p1 <inner> col2 = p2)", and the pairs are joined by
            // outerConditionalOperator. Example: inner "AND", outer "OR" gives "(a = x1 AND b =
            // y1) OR (a = x2 AND b = y2)".
            const string SingleJoinCondition = " ({0} = {1} {2} {3} = {4}) ";
            const string paramNamePrefix = "DBParam";

            //start the index with 1, so that @DBParam1@ is the first param name
            long paramIndex = 1;

            // Parameter numbering always restarts at 1, so it can clash with parameters already in
            // the given list. Empty input gives " () ", which is not a valid condition.
            for (int i = 0; i < firstOperandValues.Count(); i++)
            {
                if(i > 0)
                {                    
                    //before going to build add the conditional operator
                    whereClauseStringBuilder.Append(outerConditionalOperator);
                }

                //create the DatabaseParameters
                var paramOne = new DatabaseParameter();
                // Two parameters are used per pair: pair i takes @DBParam(2i+1)@ and
                // @DBParam(2i+2)@.
                paramOne.Name = "@" + paramNamePrefix + paramIndex + "@";
                paramOne.Value = firstOperandValues.ElementAt<object>(i);
                paramOne.DbType = firstOperandDbType;
                paramIndex++;

                var paramTwo = new DatabaseParameter();
                paramTwo.Name = "@" + paramNamePrefix + paramIndex + "@";
                paramTwo.Value = secondOperandValues.ElementAt<object>(i);
                paramTwo.DbType = secondOperandDbType;
                paramIndex++;
                
                databaseParameters.Add(paramOne);
                databaseParameters.Add(paramTwo);

                whereClauseStringBuilder.Append(string.Format(CultureInfo.InvariantCulture, SingleJoinCondition,
                    firstColumnName, paramOne.Name, innerConditionalOperator, secondColumnName, paramTwo.Name));
            }
                        
            //add a closing parantheses
            whereClauseStringBuilder.Append(") ");

            return whereClauseStringBuilder.ToString();
        }

        /// <summary>
        /// Joins the data table column names.
        /// </summary>
        /// <param name="dataTable">The data table.</param>
        /// <param name="excludedColumns">The list of the excluded columns (optional).</param>
        /// <returns></returns>
        public string JoinDataTableColumnNames(DataTable dataTable, List<string> excludedColumns)
        {
            // Column names are joined without quoting or brackets, so names that need delimiting
            // are emitted as they are.
            ArgumentValidator.ValidateForNotNull("dataTable", dataTable);
            ArgumentValidator.ValidateForNotNull("dataTable.Columns", dataTable.Columns);
            string columns = string.Empty;

            for (int index = 0; index < dataTable.Columns.Count; index++)
            {
                // excludedColumns is optional; when null, every column is listed. Matching uses
                // List.Contains, which is case-sensitive.
                if ((excludedColumns == null) || (!excludedColumns.Contains(dataTable.Columns[index].ColumnName)))
                {
                    columns = columns + dataTable.Columns[index].ColumnName + ",";
                }
            }

            // Removes the trailing comma. No columns, or all columns excluded, gives an empty
            // string.
            columns = columns.Trim(',');

            return columns;
        }

        /// <summary>
        /// Unlike the rule helpers, an empty collection returns an empty string with no
        /// placeholder, so the caller must not put it in an IN list without checking.
        /// </summary>
        public string GetCommaSeparatedTags(TagIdentityCollection tags)
        {
            ArgumentValidator.ValidateForNotNull("tags", tags);

            int tagCounter = 0;
            string str = string.Empty;

            foreach (TagIdentity t in tags)
            {                
                // Null names become '' and single quotes are doubled, so each tag stays a single
                // SQL literal.
                str = str + "'" + (t.Name ?? string.Empty).Replace("'", "''") + "'";
                if(tagCounter < tags.Count - 1)
                {
                    str += ",";
                }
                tagCounter++;
            }

            return str;
        }

        /// <summary>
        /// Returns an empty string for any TimeSeriesType with no case below.
        /// </summary>
        public string GetTimeSeriesSqlForDateTimeFields(string databaseColumn, GroupByFieldPositionInSql positionInSql, TimeSeriesType timeSeriesType)
        {
            string valueSql = string.Empty;

            switch (timeSeriesType)
            {
                case TimeSeriesType.Hour:
                    valueSql = "DATEPART(HOUR," + databaseColumn + ")";

                    break;
                case TimeSeriesType.DayOfMonth:
                    valueSql = "DATEPART(DAY," + databaseColumn + ")";
                    break;
                case TimeSeriesType.DayOfYear:
                    valueSql = "DATEPART(DAYOFYEAR," + databaseColumn + ")";
                    break;
                case TimeSeriesType.DayOfWeek:
                    //if we are using the date time field as a value, we should use the day name
                    if (positionInSql == GroupByFieldPositionInSql.Value)
                    {
                        //we have to do this because we cant do a computed column group by on a date/time field currently
                        valueSql = "CASE (DATEPART(WEEKDAY, " + databaseColumn + ") + @@DATEFIRST - 1) % 7 + 1 " +
                            "WHEN 1 THEN N'" + DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Sunday) + "' " +
                            "WHEN 2 THEN N'" + DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Monday) + "' " +
                            "WHEN 3 THEN N'" + DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Tuesday) + "' " +
                            "WHEN 4 THEN N'" + DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Wednesday) + "' " +
                            "WHEN 5 THEN N'" + DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Thursday) + "' " +
                            "WHEN 6 THEN N'" + DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Friday) + "' " +
                            "WHEN 7 THEN N'" + DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Saturday) + "' END";
                    }
                    else
                    {
                        //if we are using it in the group by, we should return the number
                        valueSql = "(DATEPART(WEEKDAY," + databaseColumn + ") + @@DATEFIRST - 1) % 7 + 1";
                    }
                    break;
                case TimeSeriesType.WeekOfYear:
                    valueSql = "DATEPART(WEEK," + databaseColumn + ")";
                    break;
                case TimeSeriesType.Month:
                    // Month names come from the current thread culture when the SQL is built, not
                    // from the database language. They are inserted without escaping quotes.
                    if (positionInSql == GroupByFieldPositionInSql.Value)
                    {
                        valueSql = "CASE DATEPART(MONTH, " + databaseColumn + ") " +
                            " WHEN 1 THEN N'" + DateTimeFormatInfo.CurrentInfo.GetMonthName(1) + "' " +
                            "WHEN 2 THEN N'" + DateTimeFormatInfo.CurrentInfo.GetMonthName(2) + "' " +
                            "WHEN 3 THEN N'" + DateTimeFormatInfo.CurrentInfo.GetMonthName(3) + "' " +
                            "WHEN 4 THEN N'" + DateTimeFormatInfo.CurrentInfo.GetMonthName(4) + "' " +
                            "WHEN 5 THEN N'" + DateTimeFormatInfo.CurrentInfo.GetMonthName(5) + "' " +
                            "WHEN 6 THEN N'" + DateTimeFormatInfo.CurrentInfo.GetMonthName(6) + "' " +
                            "WHEN 7 THEN N'" + DateTimeFormatInfo.CurrentInfo.GetMonthName(7) + "' " +
                            "WHEN 8 THEN N'" + DateTimeFormatInfo.CurrentInfo.GetMonthName(8) + "' " +
                            "WHEN 9 THEN N'" + DateTimeFormatInfo.CurrentInfo.GetMonthName(9) + "' " +
                            "WHEN 10 THEN N'" + DateTimeFormatInfo.CurrentInfo.GetMonthName(10) + "' " +
                            "WHEN 11 THEN N'" + DateTimeFormatInfo.CurrentInfo.GetMonthName(11) + "' " +
                            "WHEN 12 THEN N'" + DateTimeFormatInfo.CurrentInfo.GetMonthName(12) + "' END";
                    }
                    else
                    {
                        valueSql = "DATEPART(MONTH," + databaseColumn + ")";
                    }
                    break;
                case TimeSeriesType.Quarter:
                    if (positionInSql == GroupByFieldPositionInSql.Value)
                    {
                        // These labels lack the N prefix used for day and month names, so
                        // characters outside the database code page may be lost.
                        valueSql = "CASE DATEPART(QUARTER, " + databaseColumn + ") " +
                            " WHEN 1 THEN '" + Strings.GetString(StringName.ReportFilterQuarter1) + "' " +
                            "WHEN 2 THEN '" + Strings.GetString(StringName.ReportFilterQuarter2) + "' " +
                            "WHEN 3 THEN '" + Strings.GetString(StringName.ReportFilterQuarter3) + "' " +
                            "WHEN 4 THEN '" + Strings.GetString(StringName.ReportFilterQuarter4) + "' END";
                    }
                    else
                    {
                        valueSql = "DATEPART(QUARTER," + databaseColumn + ")";
                    }
                    break;
                case TimeSeriesType.Year:
                    valueSql = "DATEPART(YEAR," + databaseColumn + ")";
                    break;
            }

            return valueSql;
        }

        public string GetTimeDurationForDateTimeFields(string databaseColumn, TimeSeriesType timeSeriesType)
        {
            string valueSql = string.Empty;

            switch (timeSeriesType)
            {
                case TimeSeriesType.Hour:
                    valueSql = "DATEDIFF(HOUR," + databaseColumn + ", @DateTime)";

                    break;
                case TimeSeriesType.DayOfMonth:
                    valueSql = "DATEDIFF(DAY," + databaseColumn + ", @DateTime)";
                    break;                
                case TimeSeriesType.WeekOfYear:
                    valueSql = "DATEDIFF(WEEK," + databaseColumn + ", @DateTime)";
                    break;
                case TimeSeriesType.Month:                    
                    valueSql = "DATEDIFF(MONTH," + databaseColumn + ", @DateTime)";
                    break;              
                case TimeSeriesType.Year:
                    valueSql = "DATEDIFF(YEAR," + databaseColumn + ", @DateTime)";
                    break;
            }

            return valueSql;
        }

        /// <summary>
        /// Adds the pagination query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="pageIndex">Index of the page.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">
        /// query
        /// </exception>
        public static string AddPaginationQuery(string query, int pageIndex)
        {
            // The query must not be empty or whitespace.
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace(query, "query");

            // Append OFFSET/FETCH to the query, if the caller wants paginated results
            if (pageIndex > 0)
            {
                query += " OFFSET @RowsSkipped ROWS FETCH NEXT @PageSize ROWS ONLY";
            }

            return query;
        }

        /// <summary>
        /// Binds the pagination parameters.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="accessor">The accessor.</param>
        /// <param name="pageIndex">Index of the page.</param>
        /// <exception cref="System.ArgumentNullException">
        /// command
        /// or
        /// accessor
        /// </exception>
        public static void BindPaginationParameters(DatabaseCommand command, DatabaseAccessor accessor, int pageIndex)
        {
            ArgumentValidator.ValidateForNotNull("command", command);
            ArgumentValidator.ValidateForNotNull("accessor", accessor);

            // Uses the same pageIndex > 0 test as AddPaginationQuery, so parameters are bound
            // exactly when the OFFSET clause is present.
            if (pageIndex > 0)
            {
                // Calculate the total number of rows that we expect to skip
                accessor.AddInParameter(command, "@RowsSkipped", DbType.Int64, (pageIndex - 1) * DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.DesignerListPageSize);

                // We need to pass the entire query the page size since OFFSET traditionally
                // does not take a page size. This will allow us to always specify a number
                // of rows to return
                accessor.AddInParameter(command, "PageSize", DbType.Int32, DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.DesignerListPageSize);
            }
        }                
    }
}
