/*
 * Builds SQL query text for reports from a Report object's display fields, saved filters and
 * runtime filters. GenerateTextReportSQLScript is the entry point. Entity reports go to a pivot
 * query over PI_ENTITY_INSTANCE_VIEW, and all other reports are built clause by clause (select
 * list, FROM, joins, WHERE, data access filter, GROUP BY, ORDER BY) through helpers in other parts
 * of this partial class. On the entity path, each filter field becomes a condition through
 * GetEntityReportFilterFieldsSQLPart, ConfigureEntityFilterField and FormatEntitySQLValue, and
 * week, month and year to date operators go through FormulateToDateFilter and the start-of-period
 * helpers. The entry point changes the Report it is given, so callers see its altered filter,
 * display and primary resource fields afterwards.
 */
namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using FieldType = DalsaTix.Core.Model.Server.FieldType;
    using DalsaTix.Core.Model.Variables;
    using DayOfWeek = System.DayOfWeek;

    public partial class ReportsSqlGenerator
    {
        #region Public Methods and Operators

        /// <summary>
        /// Generates the SQL statement that will be used to return the results of the report when the user initiates the direct execution of the report.
        /// </summary>
        /// <param name="sessionId">
        /// The Sessionid corresponding to the session of the user executing the report.
        /// </param>
        /// <param name="report">
        /// The report that is being executed.
        /// </param>
        /// <param name="dataAccessLevelRights">
        /// Specifies the level of data rights the user has when executing the report.
        /// </param>
        /// <param name="processIntelligenceConnection">
        /// The process Intelligence Connection.
        /// </param>
        /// <param name="subordinateDataAccessLevelRights">
        /// The Data Access Rights of subordinates with which the report is intended to be run.
        /// </param>
        /// <returns>
        /// SQL statement that will be used to return the results of the report when the user initiates the direct execution of the report.
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SQL", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Predefined Names or values")]
        public string GenerateTextReportSQLScript(string sessionId, Report report, short dataAccessLevelRights, bool processIntelligenceConnection, short subordinateDataAccessLevelRights)
        {
            // The report is dereferenced right away, so it is checked before anything else; the
            // statement text starts as "SELECT " and each later step appends to it.
            ArgumentValidator.ValidateForNotNull("reReportport", report);
            string genratedSql = "SELECT ";

            try
            {
                // One resource repository serves both the session validation below and the
                // subordinate lookup for the data access filter.
                IResourceRepository retrieveUserDetailsRepository = RepositoryFactory.CreateResourceRepository();

                // if its EntityReport
                if (report.ReportFlavour == (int)ReportFlavour.EntityReport)
                {
                    // Entity reports take their own path and return its text directly, so none of
                    // the later steps (status filters, session validation, data access filter) run
                    // for them.
                    genratedSql = this.GenerateEntityReportSQLScript(report);
                    return genratedSql;
                }

                SubordinateCollection subordinates = null;
                CategoryCollection categoriesAllowed = null;
                bool isGraphicalReport = false;
                // For a graphical report the display fields are replaced by just the legend and
                // value fields, so the select list has exactly those two columns; they are set
                // back to null at the end.
                if (report.TypeOfReport.ToUpper(CultureInfo.InvariantCulture) == "GRAPHICAL")
                {
                    DisplayFieldCollection graphicalFields = new DisplayFieldCollection();
                    graphicalFields.Add(report.LegendField);
                    graphicalFields.Add(report.ValueField);
                    report.DisplayFields = graphicalFields;
                    isGraphicalReport = true;
                }

                // Filled by the select-list builder with the tables its columns use, then read by
                // the FROM and JOIN builders, which is why the select list must be built first.
                ArrayList usedTables = new ArrayList();

                // A copy of the saved filters, so that the extra status conditions below are added
                // to a new collection before it replaces report.FilterFields.
                FilterFieldCollection filterFieldsForActivityStatus = new FilterFieldCollection();
                if (report.FilterFields != null)
                {
                    filterFieldsForActivityStatus.AddRange(report.FilterFields);
                }

                // activity columns without an activity status filter are limited to status 1 or 2
                bool addActivityStatusRange = false;
                // Any display column from PI_JOB_ACTIVITY turns on the default status range.
                if (report.DisplayFields != null && report.DisplayFields.Count > 0)
                {
                    foreach (DisplayField displayField in report.DisplayFields)
                    {
                        if (displayField.TableName == "PI_JOB_ACTIVITY")
                        {
                            addActivityStatusRange = true;
                        }
                    }
                }

                // An explicit ACTIVITY_STATUS filter on PI_JOB_ACTIVITY turns the default range
                // off again, so the user's own status filter is never combined with it.
                if (addActivityStatusRange && report.FilterFields != null && report.FilterFields.Count > 0)
                {
                    foreach (FilterField filterField in report.FilterFields)
                    {
                        if (filterField.TableName == "PI_JOB_ACTIVITY" && filterField.Name == "ACTIVITY_STATUS")
                        {
                            addActivityStatusRange = false;
                        }
                    }
                }

                if (addActivityStatusRange)
                {
                    // Two system filters are added: status = 1 with LogicalOperator OR, then
                    // status = 2 with AND. Together they give the text that the parenthesising
                    // step after the WHERE part looks for. Example: a report showing activity
                    // columns with no status filter ends up limited to status 1 or 2.
                    FilterField firstStatusField = new FilterField();
                    firstStatusField.ID = string.Empty;
                    firstStatusField.DisplayName = string.Empty;
                    firstStatusField.FieldType = (int)FieldType.SystemField;
                    firstStatusField.DataType = (int)DataType.Table;
                    firstStatusField.Lookup = "ACT.ACTIVITY_STATUS";
                    firstStatusField.TableName = "PI_JOB_ACTIVITY";
                    firstStatusField.Name = "ACTIVITY_STATUS";
                    firstStatusField.FieldPosition = 0;
                    firstStatusField.LogicalOperator = "OR";
                    firstStatusField.Operator = "=";
                    firstStatusField.Value = "1";
                    filterFieldsForActivityStatus.Add(firstStatusField);

                    FilterField secondStatusField = new FilterField();
                    secondStatusField.ID = string.Empty;
                    secondStatusField.DisplayName = string.Empty;
                    secondStatusField.FieldType = (int)FieldType.SystemField;
                    secondStatusField.DataType = (int)DataType.Table;
                    secondStatusField.Lookup = "ACT.ACTIVITY_STATUS";
                    secondStatusField.TableName = "PI_JOB_ACTIVITY";
                    secondStatusField.Name = "ACTIVITY_STATUS";
                    secondStatusField.FieldPosition = 0;
                    secondStatusField.LogicalOperator = "AND";
                    secondStatusField.Operator = "=";
                    secondStatusField.Value = "2";
                    filterFieldsForActivityStatus.Add(secondStatusField);
                }

                // This writes the copy back onto the caller's report, so the added status filters
                // stay on it after the call.
                report.FilterFields = filterFieldsForActivityStatus;

                if (string.IsNullOrEmpty(report.PrimaryResource))
                {
                    // A report with no primary resource gets "Created By" as its default, also
                    // written back onto the report.
                    report.PrimaryResource = "Created By";
                }

                // The grouping variant also takes the grouping level and the graphical flag. Both
                // variants fill usedTables through the ref parameter.
                if (this.HaveGroupings(report.DisplayFields))
                {
                    genratedSql += this.GetDisplayFieldsSQLPartForGroupings(report.DisplayFields, ref usedTables, report.GroupingLevel, isGraphicalReport);
                }
                else
                {
                    genratedSql += this.GetDisplayFieldsSQLPart(report.DisplayFields, ref usedTables);
                }

                genratedSql += " ";
                // The FROM clause is chosen from the tables collected while building the select
                // list.
                genratedSql += this.GetFromTableSQLPart(usedTables, report);

                genratedSql += " ";
                // The join builder also receives the statement built so far.
                genratedSql += this.GetJoinTablesSQLPart(usedTables, report, genratedSql);
                genratedSql += " ";

                ResourceIdentity userIdentity = new ResourceIdentity();
                bool isUserValidated = false;
                // The session is checked against one of two validation calls, chosen by the
                // connection flag. Both give back a user id and a validity flag.
                if (processIntelligenceConnection)
                {
                    var sessionIdentity = retrieveUserDetailsRepository.ValidateSessionPI(sessionId);
                    userIdentity.Id = sessionIdentity.UserId;
                    isUserValidated = sessionIdentity.ValidUser;
                }
                else
                {
                    var sessionIdentity = retrieveUserDetailsRepository.ValidateUserSession(sessionId);
                    userIdentity.Id = sessionIdentity.UserId;
                    isUserValidated = sessionIdentity.ValidUser;
                }

                if (!isUserValidated)
                {
                    // An invalid session stops generation; the outer catch turns a UserException
                    // into a system exception.
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidLogin, null);
                }

                // Generate the data ACL
                ICategoryRepository categoryRepository = RepositoryFactory.CreateCategoryRepository();

                // Subordinates and allowed categories are fetched only when a data access level is
                // set. Otherwise they stay null, and they are only used later under the same
                // condition.
                if (dataAccessLevelRights != (int)DataAccessLevel.None)
                {
                    // The filter asks for indirect and group subordinates and includes the user,
                    // so the user's own records fall under the data access filter too.
                    SubordinateFilter filter = new SubordinateFilter();
                    filter.GetIndirectSubordinates = true;
                    filter.UseGroupSubordinates = true;
                    filter.UseManualWorkAllocationExclusion = false;
                    filter.IncludeUser = true;

                    subordinates = retrieveUserDetailsRepository.GetSubordinates(userIdentity, filter);

                    CategoryFilter categoryFilter = new CategoryFilter();
                    var categorySummaryCollection = categoryRepository.RetrieveCategoriesForUser(userIdentity, true, categoryFilter);
                    categoriesAllowed = categorySummaryCollection.GetCategoryCollection();
                }

                // The WHERE text comes from the report's filter fields, which now include any
                // status conditions added above.
                string filterString = this.GetFilterFieldsSQLPart(report);

                // if filterString is empty and wqdefinitionname exisit
                if (string.IsNullOrEmpty(filterString) && genratedSql.Contains("MD."))
                {
                    // When there are no filters but the statement uses the MD alias, the rows are
                    // limited to the report's work queue definition, with quotes escaped. Example:
                    // a name O'Neil becomes 'O''Neil'.
                    filterString = "WHERE MD.DEFINITION_NAME = '" + EscapeSqlLiteral(report.WQDefName) + "'";
                }

                // The two status conditions are wrapped in parentheses because SQL binds AND
                // tighter than OR; without them an AND condition next to the pair would attach to
                // one status only. The match is exact, so it works only when the filter text has
                // this spacing.
                if (filterString.IndexOf("ACT.ACTIVITY_STATUS = 1  OR  ACT.ACTIVITY_STATUS = 2", StringComparison.Ordinal) >= 0)
                {
                    filterString = filterString.Replace("ACT.ACTIVITY_STATUS = 1  OR  ACT.ACTIVITY_STATUS = 2", "(ACT.ACTIVITY_STATUS = 1  OR  ACT.ACTIVITY_STATUS = 2)");
                }

                // When the statement uses the EIV alias, a definition id condition is added,
                // joined with WHERE or AND depending on whether filter text already exists.
                if (genratedSql.Contains("EIV."))
                {
                    if (string.IsNullOrEmpty(filterString))
                    {
                        filterString = " WHERE ";
                    }
                    else
                    {
                        filterString += " AND ";
                    }

                    // The definition id is written as a binary literal: "0x" followed by the
                    // TableName of the first entity field found.
                    filterString += "EIV.DEFINITIONID = 0x";

                    bool itemFound = false;

                    // first we check in display fields
                    foreach (DisplayField field in report.DisplayFields)
                    {
                        if (field.FieldType == (int)FieldType.EntityField)
                        {
                            filterString += field.TableName;
                            itemFound = true;
                            break;
                        }
                    }

                    // then in filter fields
                    if (!itemFound)
                    {
                        // Searched only when no display field was an entity field.
                        foreach (FilterField field in report.FilterFields)
                        {
                            if (field.FieldType == (int)FieldType.EntityField)
                            {
                                filterString += field.TableName;
                                itemFound = true;
                                break;
                            }
                        }
                    }

                    // then in runtime filter fields
                    if (!itemFound)
                    {
                        // Last place searched: the runtime filter fields.
                        foreach (FilterField field in report.RuntimeFilterFields)
                        {
                            if (field.FieldType == (int)FieldType.EntityField)
                            {
                                filterString += field.TableName;
                                itemFound = true;
                                break;
                            }
                        }
                    }
                }

                genratedSql += filterString;
                genratedSql += " ";

                // datlvl
                if (dataAccessLevelRights != (int)DataAccessLevel.None)
                {
                    // check for where
                    // check for and / AND
                    bool haveWhere = false;

                    // The whole statement built so far is searched for " WHERE ", so a WHERE from
                    // any earlier part decides whether the data access filter is joined with AND
                    // or starts its own WHERE.
                    if (genratedSql.IndexOf(" WHERE ", StringComparison.Ordinal) > -1)
                    {
                        haveWhere = true;
                    }

                    // generate filter:
                    string aclFilter = this.GenerateDataACLFilter(report, ref genratedSql, subordinates, categoriesAllowed, dataAccessLevelRights, subordinateDataAccessLevelRights);

                    // append filter:
                    if (!string.IsNullOrEmpty(aclFilter))
                    {
                        if (haveWhere)
                        {
                            genratedSql = genratedSql + " AND " + aclFilter + " ";
                        }
                        else
                        {
                            genratedSql = genratedSql + " WHERE " + aclFilter + " ";
                        }
                    }
                }
                else
                {
                    // Without a data access level, the statement is still passed by reference to
                    // the join helper, which can change it.
                    this.AddJoinsIfRequired(ref genratedSql);
                }

                // Groupings are checked again on the current display fields, which for graphical
                // reports are the legend and value pair set earlier.
                bool haveGroupings = this.HaveGroupings(report.DisplayFields);
                genratedSql += this.GetGroupBySQLPart(report.DisplayFields, report.GroupingLevel, haveGroupings);
                genratedSql += " ";
                genratedSql += this.GetOrderBySQLPart(report.DisplayFields);

                if (report.TypeOfReport.ToUpper(CultureInfo.InvariantCulture) == "GRAPHICAL")
                {
                    // The temporary legend and value list is removed from the report, so a
                    // graphical report leaves this method with no display fields.
                    report.DisplayFields = null;
                }
            }
            catch (UserException ex)
            {
                // Any UserException raised inside the try block, including ones from the
                // repositories, reaches the caller as a system exception with a database error
                // code that wraps the original.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return genratedSql;
        }

        /// <summary>
        /// This method returns a Filter Field sql Part for a Lookup Item
        /// </summary>
        /// <param name="sql">The SQL statement to rewrite.</param>
        /// <returns>The SQL statement with the status case expression replaced by the status column.</returns>
        public string GetFilterFieldForLookupItem(string sql)
        {
            // Only the first " WHERE " is used as an anchor. Then the first "(case JB.STATUS"
            // after it is found, and the text up to the following "end)" is replaced with the
            // plain JB.STATUS column. Example: "... WHERE (case JB.STATUS when 1 then 'Open' end)
            // = 'Open'" becomes "... WHERE  JB.STATUS  = 'Open'". Without a WHERE or a case
            // expression after it, the input is returned unchanged.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sql", sql);
            string filterSql = sql;
            int whereIndex = -1;
            int caseIndex = 0;
            int endIndex = 0;

            if (sql.IndexOf(" WHERE ", StringComparison.Ordinal) > -1)
            {
                whereIndex = sql.IndexOf(" WHERE ", StringComparison.Ordinal);
            }

            if (whereIndex > -1)
            {
                caseIndex = sql.IndexOf("(case JB.STATUS", whereIndex, StringComparison.Ordinal);
                if (caseIndex > -1)
                {
                    // Adding 4 skips past the "end)" text itself, so the remainder starts right
                    // after the closing parenthesis.
                    endIndex = sql.IndexOf("end)", caseIndex, StringComparison.Ordinal) + 4;

                    filterSql = sql.Substring(0, caseIndex);
                    filterSql += " JB.STATUS ";
                    filterSql += sql.Substring(endIndex, sql.Length - endIndex);
                }
            }

            return filterSql;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Escapes single quotes so that a value can be placed inside a SQL string literal.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// The escaped value, or null when the value is null.
        /// </returns>
        private static string EscapeSqlLiteral(string value)
        {
            // Doubling each single quote lets the value sit inside a quoted SQL literal. Example:
            // it's becomes it''s. A null value gives back null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds the delimited column name of a pivoted entity field.
        /// </summary>
        /// <param name="fieldId">
        /// The field id.
        /// </param>
        /// <returns>
        /// The delimited column name.
        /// </returns>
        private static string EntityFieldColumn(string fieldId)
        {
            // The id is wrapped in square brackets with any closing bracket doubled. Example: id
            // A]B gives [fld_A]]B]; a null id gives [fld_].
            return "[fld_" + (fieldId ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Determines whether a value is a binary literal made of "0x" followed by hexadecimal digits.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// True if the value is a binary literal.
        /// </returns>
        private static bool IsBinaryLiteral(string value)
        {
            // The "0x" prefix check is ordinal, so "0X1A" fails. The digit check accepts upper and
            // lower case.
            if (value == null || !value.StartsWith("0x", StringComparison.Ordinal))
            {
                return false;
            }

            // Every character after the prefix must be a hex digit. Example: "0x1aF" passes and
            // "0x1G" fails; "0x" alone passes because the loop has no characters to check.
            for (int i = 2; i < value.Length; i++)
            {
                if (!Uri.IsHexDigit(value[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The generate entity report SQL script.
        /// </summary>
        /// <param name="report">
        /// The report.
        /// </param>
        /// <returns>
        /// The SQL Script as string
        /// </returns>
        private string GenerateEntityReportSQLScript(Report report)
        {
            // Builds a PIVOT query that turns entity instance rows (one row per field value) into
            // one row per instance, with a column per field id. With groupings, the pivot becomes
            // a subquery inside an outer grouped SELECT. With no display fields, an empty string
            // is returned.
            bool hasGraphicalGrouping;
            string firstPart = string.Empty;
            string wrapperSection = string.Empty;

            if (report.DisplayFields != null && report.DisplayFields.Count > 0)
            {
                // Does it have grouping in it?
                hasGraphicalGrouping = this.HaveGroupings(report.DisplayFields);

                // Group by Secnario..
                if (hasGraphicalGrouping)
                {
                    // The outer SELECT for grouped reports is started here; the inner query is
                    // added to it further down.
                    wrapperSection += "SELECT ";
                    wrapperSection += this.GetEntityDisplayFieldsSQLPartForGroupings(report.DisplayFields, report.TypeOfReport, report.GroupingLevel);
                    wrapperSection += " FROM (";
                }

                firstPart += "SELECT ";
                string selectClause = string.Empty;

                // Each display field becomes fld_<ID> AS '<DisplayName>', with the name's quotes
                // escaped and a trailing comma.
                foreach (DisplayField displyfld in report.DisplayFields)
                {
                    string fieldLabel = string.Empty;
                    fieldLabel += "fld_";
                    fieldLabel += displyfld.ID;
                    fieldLabel += " AS '";

                    // In a graphical report, a second field whose quoted display name is already
                    // in the select list is labelled 'Value' instead, so the value column does not
                    // repeat the legend's name. The type comparison here is exact and
                    // case-sensitive.
                    if (report.TypeOfReport == "GRAPHICAL" && selectClause.LastIndexOf("'" + EscapeSqlLiteral(displyfld.DisplayName) + "'", StringComparison.Ordinal) > -1)
                    {
                        fieldLabel += "Value";
                    }
                    else
                    {
                        fieldLabel += EscapeSqlLiteral(displyfld.DisplayName);
                    }

                    fieldLabel += "'";
                    fieldLabel += ",";

                    // Without groupings every label is added, even repeats. With groupings, a
                    // label already present word for word is skipped.
                    if (!hasGraphicalGrouping || selectClause.IndexOf(fieldLabel, StringComparison.Ordinal) == -1)
                    {
                        selectClause += fieldLabel;
                    }
                }

                firstPart += selectClause;
                // Drops the trailing comma left by the last select entry.
                firstPart = firstPart.Substring(0, firstPart.Length - 1);
                // The pivot source takes only the instance id, definition id, value and field id.
                // MAX picks the value for each instance and field pair.
                firstPart += " FROM (SELECT instanceid, definitionid, attributevalue, FIELDID FROM PI_ENTITY_INSTANCE_VIEW) up ";
                firstPart += "PIVOT (MAX(ATTRIBUTEVALUE) FOR FIELDID IN (";

                string displayAndFilterFields = string.Empty;

                // The pivot IN list starts with the display fields as bare fld_<ID> names, each
                // listed once.
                foreach (DisplayField displyfld in report.DisplayFields)
                {
                    string fieldLabel = string.Empty;
                    fieldLabel = "fld_";
                    fieldLabel += displyfld.ID;
                    fieldLabel += ",";

                    if (displayAndFilterFields.LastIndexOf(fieldLabel, StringComparison.Ordinal) == -1)
                    {
                        displayAndFilterFields += fieldLabel;
                    }
                }

                if (report.FilterFields != null && report.FilterFields.Count > 0)
                {
                    foreach (FilterField filterfld in report.FilterFields)
                    {
                        // Filter fields join the IN list in bracketed [fld_<ID>] form. A field
                        // already listed in either form is skipped, so a column never appears
                        // twice in the pivot.
                        if (displayAndFilterFields.IndexOf("fld_" + filterfld.ID + ",", StringComparison.Ordinal) == -1
                            && displayAndFilterFields.IndexOf(EntityFieldColumn(filterfld.ID) + ",", StringComparison.Ordinal) == -1)
                        {
                            displayAndFilterFields += EntityFieldColumn(filterfld.ID);
                            displayAndFilterFields += ",";
                        }
                    }
                }

                if (report.RuntimeFilterFields != null && report.RuntimeFilterFields.Count > 0)
                {
                    foreach (FilterField filterfld in report.RuntimeFilterFields)
                    {
                        // Runtime filter fields go through the same check, so a column already
                        // added by a display or saved filter field is not listed again.
                        if (displayAndFilterFields.IndexOf("fld_" + filterfld.ID + ",", StringComparison.Ordinal) == -1
                            && displayAndFilterFields.IndexOf(EntityFieldColumn(filterfld.ID) + ",", StringComparison.Ordinal) == -1)
                        {
                            displayAndFilterFields += EntityFieldColumn(filterfld.ID);
                            displayAndFilterFields += ",";
                        }
                    }
                }

                firstPart += displayAndFilterFields;
                // Drops the trailing comma of the IN list before it is closed.
                firstPart = firstPart.Substring(0, firstPart.Length - 1);
                firstPart += " ) ) AS pvt where definitionid =  ";
                firstPart += "0x";
                // Rows are limited to the definition id written as a binary literal: "0x" followed
                // by the first display field's TableName.
                firstPart += report.DisplayFields[0].TableName;

                string filterFieldSQL = this.GetEntityReportFilterFieldsSQLPart(report);

                // The filter text is appended only if it is longer than one character.
                if (filterFieldSQL != null && filterFieldSQL.Length > 1)
                {
                    bool addAnd = false;
                    string fltrTrimmed = filterFieldSQL.Trim();

                    if (fltrTrimmed.Length > 3)
                    {
                        // If the trimmed filter text already begins with AND, no extra AND is
                        // added. Filter text of three characters or fewer is appended after just a
                        // space.
                        if (fltrTrimmed.Substring(0, 3).ToUpper(CultureInfo.InvariantCulture) == "AND")
                        {
                            addAnd = false;
                        }
                        else
                        {
                            addAnd = true;
                        }
                    }

                    if (addAnd)
                    {
                        firstPart += " AND ";
                    }
                    else
                    {
                        firstPart += " ";
                    }

                    firstPart += filterFieldSQL;
                }

                // If there is grouping then wrap the inner query in an outer query
                if (wrapperSection.Length > 0)
                {
                    wrapperSection += firstPart;
                    // The inner pivot query needs an alias in order to be a derived table. The
                    // outer GROUP BY comes after it.
                    wrapperSection += ") AS TaTstEntRep2011 ";
                    wrapperSection += this.GetEntityReportGroupBySQLPart(report.DisplayFields, report.GroupingLevel);
                }
                else
                {
                    wrapperSection = firstPart;
                }

                wrapperSection += " ";
                // The ORDER BY is appended in both the grouped and the plain shape.
                wrapperSection += this.GetEntityReportOrderBySQLPart(report.DisplayFields);
            }

            return wrapperSection;
        }

        /// <summary>
        /// The get entity report filter fields SQL part.
        /// </summary>
        /// <param name="report">
        /// The report.
        /// </param>
        /// <returns>
        /// The Filter field sql
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Predefined Names or values")]
        private string GetEntityReportFilterFieldsSQLPart(Report report)
        {
            // Saved filter fields are copied into a new collection, so the report's own collection
            // is never changed here and a null collection counts as empty.
            FilterFieldCollection filterFieldCollection = null;

            FilterFieldCollection rtFilterFields = null;

            // check for null
            FilterFieldCollection localFilterFields = new FilterFieldCollection();
            if (report.FilterFields != null)
            {
                localFilterFields.AddRange(report.FilterFields);
            }

            filterFieldCollection = localFilterFields;

            rtFilterFields = report.RuntimeFilterFields;
            string filterFieldStr = string.Empty;

            // With no saved filters, the runtime filters must include at least one usable entry,
            // or an empty string is returned. A usable entry has an IS NULL or IS NOT NULL
            // operator, or a non-empty operator together with a non-empty value.
            if (filterFieldCollection == null || filterFieldCollection.Count == 0)
            {
                if (rtFilterFields != null && rtFilterFields.Count > 0)
                {
                    bool allowFilter = false;
                    foreach (FilterField fltr in rtFilterFields)
                    {
                        if (fltr.Operator != null && (fltr.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NULL" || fltr.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NOT NULL"))
                        {
                            allowFilter = true;
                        }
                        else if (fltr.Operator != null && fltr.Operator.Length > 0 && fltr.Value != null
                          && fltr.Value.Length > 0)
                        {
                            allowFilter = true;
                        }
                    }

                    if (!allowFilter)
                    {
                        return filterFieldStr;
                    }
                }
            }

            string logicalOperator;

            if ((filterFieldCollection != null && filterFieldCollection.Count > 0) || (rtFilterFields != null && rtFilterFields.Count > 0))
            {
                logicalOperator = string.Empty;

                // Marks the first condition written, which gets no logical operator in front of
                // it.
                bool filterItem = true;

                if (filterFieldCollection != null && filterFieldCollection.Count > 0)
                {
                    foreach (FilterField filterFld in filterFieldCollection)
                    {
                        // Each saved condition is joined to the one before it using that previous
                        // field's LogicalOperator. Example: saved A (OR) then B gives "A OR B".
                        if (!filterItem)
                        {
                            filterFieldStr += " ";
                            filterFieldStr += logicalOperator;
                            filterFieldStr += " ";
                        }
                        else
                        {
                            filterItem = false;
                        }

                        // To-date operators become a date range; all other operators go through
                        // the normal column, operator and value formatting.
                        if (!this.IsToDateOperator(filterFld.Operator))
                        {
                            filterFieldStr += this.ConfigureEntityFilterField(filterFld);
                        }
                        else
                        {
                            filterFieldStr += this.FormulateToDateFilter(filterFld);
                        }

                        logicalOperator = filterFld.LogicalOperator;
                    }
                }

                if (rtFilterFields != null)
                {
                    bool allowFilter = false;
                    foreach (FilterField fltr in rtFilterFields)
                    {
                        if (fltr.Operator != null && (fltr.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NULL" || fltr.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NOT NULL"))
                        {
                            if (fltr.Operator != null && fltr.Operator.Length > 0)
                            {
                                allowFilter = true;
                            }
                        }
                        else if (fltr.Operator != null && fltr.Operator.Length > 0 && fltr.Value != null
                                 && fltr.Value.Length > 0)
                        {
                            allowFilter = true;
                        }
                    }

                    // If no runtime filter is usable, only the saved conditions built so far are
                    // returned.
                    if (!allowFilter)
                    {
                        return filterFieldStr;
                    }

                    if (filterFieldCollection != null && filterFieldCollection.Count > 0 && rtFilterFields != null
                      && rtFilterFields.Count > 0)
                    {
                        // When both saved and runtime filters exist, the first runtime condition
                        // is always joined with AND. This overrides the last saved field's
                        // LogicalOperator. Example: saved A (OR), runtime C gives "A AND C".
                        logicalOperator = " AND ";
                    }

                    foreach (FilterField filterFld in rtFilterFields)
                    {
                        // Runtime entries that are not usable (no operator, or an empty value with
                        // a comparison operator) are skipped completely. They neither add a
                        // condition nor change the operator used for the next one.
                        bool validFld = false;

                        if (filterFld.Operator != null && (filterFld.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NULL" || filterFld.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NOT NULL"))
                        {
                            if (filterFld.Operator != null && filterFld.Operator.Length > 0)
                            {
                                validFld = true;
                            }
                        }
                        else if (filterFld.Operator != null && filterFld.Operator.Length > 0 && filterFld.Value != null
                                 && filterFld.Value.Length > 0)
                        {
                            validFld = true;
                        }

                        if (validFld)
                        {
                            if (!filterItem)
                            {
                                filterFieldStr += " ";
                                filterFieldStr += logicalOperator;
                                filterFieldStr += " ";
                            }
                            else
                            {
                                filterItem = false;
                            }

                            if (!this.IsToDateOperator(filterFld.Operator))
                            {
                                filterFieldStr += this.ConfigureEntityFilterField(filterFld);
                            }
                            else
                            {
                                filterFieldStr += this.FormulateToDateFilter(filterFld);
                            }

                            // The next usable runtime condition will be joined using this field's
                            // LogicalOperator.
                            logicalOperator = filterFld.LogicalOperator;
                        }
                    }
                }
            }

            return filterFieldStr;
        }

        /// <summary>
        /// Builds "Lookup &gt;= start AND Lookup &lt;= now" for a to-date operator. The start is
        /// the beginning of the current week, month or year, based on DateTime.Now. Both ends are
        /// passed through VariableConverter.ConvertToUniversalTime before being quoted. The
        /// condition uses the field's Lookup expression, not the pivoted fld_ column that other
        /// entity conditions use.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "dtNow", Justification = "Predefined Names or values")]
        private string FormulateToDateFilter(FilterField field)
        {
            string retString = null;
            // The start defaults to the current time; the switch moves it back to the start of the
            // period. An operator outside the three cases keeps the start equal to now.
            DateTime dtUTCFrom = DateTime.Now;
            string oper = field.Operator;

            retString += " ";
            // The operator is upper-cased with the invariant culture, so "Month To Date" matches
            // the same as "MONTH TO DATE".
            switch (oper.ToUpper(CultureInfo.InvariantCulture))
            {
                case ("WEEK TO DATE"):
                    dtUTCFrom = this.GetStartOfWeekDateTime(dtUTCFrom);
                    break;
                case ("MONTH TO DATE"):
                    dtUTCFrom = this.GetStartOfMonthDateTime(dtUTCFrom);
                    break;
                case ("YEAR TO DATE"):
                    dtUTCFrom = this.GetStartOfYearDateTime(dtUTCFrom);
                    break;
            }

            retString += field.Lookup.Trim();
            retString += " >= ";
            retString += "'" + VariableConverter.ConvertToUniversalTime(dtUTCFrom, VariableDateFormat.DateTime).ToString() + "'";
            retString += " AND ";
            retString += field.Lookup.Trim();
            retString += " <= ";
            retString += "'" + VariableConverter.ConvertToUniversalTime(DateTime.Now, VariableDateFormat.DateTime).ToString() + "'";
            retString += " ";

            return retString;
        }

        /// <summary>
        /// The get start of week date time.
        /// </summary>
        /// <param name="dateFrom">
        /// The date from.
        /// </param>
        /// <returns>
        /// A DateTime instance of the given week
        /// </returns>
        private DateTime GetStartOfWeekDateTime(DateTime dateFrom)
        {
            // Weeks start on Monday: each day subtracts its distance back to Monday, and Monday
            // subtracts nothing. Example: a Thursday subtracts 3 days, and a Sunday subtracts 6.
            DayOfWeek dayOfWeek = dateFrom.DayOfWeek;
            int daysToSubtract = 0;

            if (dayOfWeek == DayOfWeek.Sunday)
            {
                daysToSubtract = 6;
            }
            else if (dayOfWeek == DayOfWeek.Saturday)
            {
                daysToSubtract = 5;
            }
            else if (dayOfWeek == DayOfWeek.Friday)
            {
                daysToSubtract = 4;
            }
            else if (dayOfWeek == DayOfWeek.Thursday)
            {
                daysToSubtract = 3;
            }
            else if (dayOfWeek == DayOfWeek.Wednesday)
            {
                daysToSubtract = 2;
            }
            else if (dayOfWeek == DayOfWeek.Tuesday)
            {
                daysToSubtract = 1;
            }

            // The time of day is reset to midnight before the days are subtracted, so the result
            // is Monday at 00:00.
            DateTime startOfWeekDate = new DateTime(dateFrom.Year, dateFrom.Month, dateFrom.Day, 0, 0, 0);
            TimeSpan subDaysTS = new TimeSpan(daysToSubtract, 0, 0, 0);
            startOfWeekDate = startOfWeekDate.Subtract(subDaysTS);
            return startOfWeekDate;
        }

        /// <summary>
        /// The get start of month date time.
        /// </summary>
        /// <param name="dateFrom">
        /// The date from.
        /// </param>
        /// <returns>
        /// A DateTime instance of the start of the month a given date falls in.
        /// </returns>
        private DateTime GetStartOfMonthDateTime(DateTime dateFrom)
        {
            // Keeps year and month, and sets day 1 at midnight.
            DateTime startOfMonthDate = new DateTime(dateFrom.Year, dateFrom.Month, 1, 0, 0, 0);
            return startOfMonthDate;
        }

        /// <summary>
        /// The get start of year date time.
        /// </summary>
        /// <param name="dateFrom">
        /// The date from.
        /// </param>
        /// <returns>
        /// A DateTime instance of the start of the year a given date falls in.
        /// </returns>
        private DateTime GetStartOfYearDateTime(DateTime dateFrom)
        {
            // Keeps the year only, giving January 1 at midnight.
            DateTime startOfYearDate = new DateTime(dateFrom.Year, 1, 1, 0, 0, 0);
            return startOfYearDate;
        }

        /// <summary>
        /// The configure entity filter field.
        /// </summary>
        /// <param name="field">
        /// The field.
        /// </param>
        /// <returns>
        /// A string containing the new filter field
        /// </returns>
        private string ConfigureEntityFilterField(FilterField field)
        {
            // Writes "<column> <operator> <value>": the column comes from the field ID through
            // EntityFieldColumn, and the operator is copied as given. Operator must not be null,
            // since it is upper-cased here.
            string retString = string.Empty;

            if (field.Operator.ToUpper(CultureInfo.InvariantCulture) == "LIKE" || field.Operator.ToUpper(CultureInfo.InvariantCulture) == "NOT LIKE")
            {
                if (field.DataType != (int)DataType.File && field.DataType != (int)DataType.Locale)
                {
                    if (field.DataType != (int)DataType.Xml)
                    {
                        // For LIKE comparisons, text columns are trimmed on both sides, so leading
                        // or trailing spaces in stored values do not stop a match.
                        retString = retString + "LTRIM(RTRIM(" + EntityFieldColumn(field.ID.Trim()) + "))";
                    }
                    else
                    {
                        // XML columns are first reduced to their text with the XQuery value()
                        // method, read as nvarchar(1000), and then trimmed.
                        retString = retString + "LTRIM(RTRIM(" + EntityFieldColumn(field.ID.Trim()) + ".value('(/)[1]','nvarchar(1000)')))";
                    }
                }
                else
                {
                    // File and Locale columns are compared without trimming.
                    retString = retString + EntityFieldColumn(field.ID.Trim());
                }
            }
            else
            {
                switch (field.DataType)
                {
                    case (int)DataType.Currency:
                    case (int)DataType.Decimal:
                    case (int)DataType.Integer:
                    case (int)DataType.LongInteger:
                        // Numeric columns are cast to decimal(12,2) so the pivoted value compares
                        // as a number. Example: stored "10" and "9" then order as 10 > 9, not as
                        // text.
                        retString = retString + "cast(" + EntityFieldColumn(field.ID.Trim()) + " as decimal(12,2))";
                        break;
                    default:
                        retString = retString + EntityFieldColumn(field.ID.Trim());
                        break;
                }
            }

            retString += " ";
            retString += field.Operator;
            // IS NULL and IS NOT NULL take no value, so nothing follows the operator for them.
            if (!(field.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NULL") && !(field.Operator.ToUpper(CultureInfo.InvariantCulture) == "IS NOT NULL"))
            {
                retString += " ";
                retString += this.FormatEntitySQLValue(field);
                retString += " ";
            }

            return retString;
        }

        /// <summary>
        /// The format entity SQL value.
        /// </summary>
        /// <param name="filterFld">
        /// The filter fld.
        /// </param>
        /// <returns>
        /// The SQL value to be executed in string format
        /// </returns>
        private string FormatEntitySQLValue(FilterField filterFld)
        {
            // Data types without a case here give an empty value.
            string retVal = string.Empty;
            string inVal = filterFld.Value;
            int dataType = filterFld.DataType;

            switch (dataType)
            {
                case (int)DataType.Boolean:
                    // Boolean input "true" (any case) or "1" becomes 'true', and "false" or "0"
                    // becomes 'false'. Surrounding spaces are ignored; any other text is quoted as
                    // it is.
                    if (inVal.Trim().ToUpper(CultureInfo.InvariantCulture) == "TRUE" || inVal.Trim() == "1")
                    {
                        retVal = "'true'";
                    }
                    else if (inVal.Trim().ToUpper(CultureInfo.InvariantCulture) == "FALSE" || inVal.Trim() == "0")
                    {
                        retVal = "'false'";
                    }
                    else
                    {
                        retVal = "'" + EscapeSqlLiteral(inVal) + "'";
                    }

                    break;
                case (int)DataType.Currency:
                case (int)DataType.Decimal:
                case (int)DataType.Integer:
                case (int)DataType.LongInteger:
                    double numericValue;
                    // A value that parses as a number (invariant culture, sign, decimal point and
                    // exponent allowed) is written unquoted; anything else is quoted and escaped.
                    // Example: "12.5" gives 12.5, while "1,200" gives '1,200' because thousands
                    // separators are not allowed by this style.
                    if (double.TryParse(inVal, NumberStyles.Float, CultureInfo.InvariantCulture, out numericValue))
                    {
                        retVal = inVal;
                    }
                    else
                    {
                        retVal = "'" + EscapeSqlLiteral(inVal) + "'";
                    }

                    break;
                case (int)DataType.Keyword:
                case (int)DataType.Locale:
                    // Keyword and Locale values are written only when they are 0x binary literals;
                    // any other value gives an empty string.
                    if (IsBinaryLiteral(inVal))
                    {
                        retVal = inVal;
                    }

                    break;
                case (int)DataType.Date:
                    // The value is read with SQL Server style 102 (yyyy.mm.dd) and written back
                    // with style 120. The varchar(19) is exactly the length of yyyy-mm-dd
                    // hh:mi:ss.
                    retVal = " convert(varchar(19),Convert(datetime,'" + EscapeSqlLiteral(inVal) + "',102),120)";
                    break;
                case (int)DataType.DateTime:
                case (int)DataType.File:
                case (int)DataType.Table:
                case (int)DataType.Text:
                case (int)DataType.Xml:
                    // These types are compared as quoted string literals with quotes escaped.
                    retVal = "'" + EscapeSqlLiteral(inVal) + "'";
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Determines if the given operator is a To date operator
        /// </summary>
        /// <param name="operatorString">
        /// The operator string.
        /// </param>
        /// <returns>
        /// True if the given operator is a To date operator
        /// </returns>
        private bool IsToDateOperator(string operatorString)
        {
            bool toDate = false;
            // Matching is case-insensitive through the invariant culture. The operator must not be
            // null.
            string upperOperator = operatorString.ToUpper(CultureInfo.InvariantCulture);

            // Only the three to-date operators return true, and they must match exactly after
            // upper-casing. Example: "Week to date" does, "week-to-date" does not.
            switch (upperOperator)
            {
                case ("WEEK TO DATE"):
                    toDate = true;
                    break;
                case ("MONTH TO DATE"):
                    toDate = true;
                    break;
                case ("YEAR TO DATE"):
                    toDate = true;
                    break;
            }

            return toDate;
        }
        #endregion
    }
}
