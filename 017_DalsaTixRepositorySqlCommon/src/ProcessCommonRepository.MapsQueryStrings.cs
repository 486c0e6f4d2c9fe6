/*
 * Builds the SQL text that lists business process definitions (maps) a user may see. Each query
 * joins BUSINESS_PROCESS to its creator's resource row and returns one fixed column list. The
 * first method excludes forms and service processes, and the second keeps only one given process
 * type. Both choose a branch from whether a resource id is present, the access type and whether
 * all versions are wanted. They then append an optional category-access filter and an ORDER BY,
 * and the caller runs the returned string.
 */
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using Microsoft.Data.SqlClient;
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using DataColumn = System.Data.DataColumn;
using DataRow = System.Data.DataRow;
using DataTable = System.Data.DataTable;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// This repository is used to perform database specific business process definition operations using Sql. 
    /// </summary>
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        /// <summary>
        /// Returns a complete SELECT statement. Ids and enum numbers are formatted straight into
        /// the text, and the InvariantCulture formatting keeps the digits independent of the thread
        /// culture. Fragments are appended in a fixed order: FROM (plus the optional
        /// CATEGORY_ACCESS table), then WHERE, then the category filter, then the type exclusion,
        /// then ORDER BY. The filters begin with " AND", so they are only valid after a WHERE.
        /// </summary>
        private string SetupStringForGetMapsForUser(String resourceId, AccessType accessType, bool allVersions, bool useCategory, string categoryId)
        {


            StringBuilder sb = new StringBuilder();
            // The accessor is used here only for FormatGuid, which turns the raw id strings into
            // the literal form embedded in the SQL.
            DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

            // The empty/non-empty test further down is made on this formatted value, not on
            // resourceId itself.
            string id = db.FormatGuid(resourceId);
           // When no category filter is requested, the category id is never formatted and stays
           // empty.
           string categoryGuid = useCategory ? db.FormatGuid(categoryId) : string.Empty;

            string categoryFilter = string.Empty;
            string acctable = string.Empty;
            if (useCategory == true)
            {
                // The raw, unformatted categoryId is compared with this fixed literal, so a caller
                // passing the same id in another casing or with dashes takes the other branch.
                if (categoryId == "DF6F07856D1D47BBB68F35901162EAD1")
                { // AppNavigation Category - All resources can be found in here.
                    // This branch has no BP1.CATEGORY_ID = value term. A process matches whatever
                    // its category, as long as the user, or a group the user belongs to, has a
                    // CATEGORY_ACCESS row for that process's category.
                    categoryFilter = string.Format(CultureInfo.InvariantCulture, " AND BP1.CATEGORY_ID = CA.Category_ID AND (CA.RESOURCE_ID = {0} OR CA.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = {0})) ",
                        id);
                }
                else
                { // Not AppNavigation category - Find All - Any one has permissions to this category.

                    // Pins the process to the requested category and requires access to it.
                    // Placeholder {1} appears twice, so the same resource id is used for the
                    // direct match and the group-membership subquery.
                    categoryFilter = string.Format(CultureInfo.InvariantCulture, " AND BP1.CATEGORY_ID  = {0} AND BP1.CATEGORY_ID = CA.Category_ID AND (CA.RESOURCE_ID = {1} OR CA.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = {1})) ",
                   categoryGuid, id);
                }

                // This is added to FROM as a comma join. Without the categoryFilter conditions
                // that link CA to BP1, every process row would pair with every CATEGORY_ACCESS
                // row, so the two are always set together.
                acctable = ", CATEGORY_ACCESS CA ";
            };

            // Appended in every branch of this method after any category filter, so these two
            // process types never reach the result. The enum values are cast to numbers because
            // PROCESS_TYPE is compared numerically.
            string filterToExcludeFormsSlaas = string.Format(CultureInfo.InvariantCulture, " AND BP1.PROCESS_TYPE NOT IN({0}, {1})", (short)ProcessType.Form, (short)ProcessType.ServiceProcess);
            // With no resource id, no ACCESS_TOKEN join is made, and visibility is limited only by
            // status, version and the optional category access.
            if (string.IsNullOrEmpty(id))
            {
                if (accessType == AccessType.ReadAcl) // User has ReadAcl Access
                {
                    if (!allVersions) // Released versions 
                    {
                        // DISTINCT is added only when CATEGORY_ACCESS is joined. A user can reach
                        // a category both directly and through groups, which gives one CA row per
                        // path and repeats the process row.
                        string DISTINCT_CLAUSE = " DISTINCT ";
                        string distinctFilter = string.Empty;
                        if (useCategory == true)
                        {
                            distinctFilter = DISTINCT_CLAUSE; //Because we end up doing a Inner Join with Access_token in certain cases.
                        }
                        // The {oj ...} escape wraps a LEFT OUTER JOIN, so a process whose CREATOR
                        // has no AW_RESOURCE row is still returned, with a null RESOURCE_NAME.
                        sb = new StringBuilder(@"SELECT " + distinctFilter + @" BP1.PROCESS_ID, 
                                                                                        BP1.PROCESS_NAME,
                                                                                        BP1.CREATION_DATE,
                                                                                        BP1.CREATOR,
                                                                                        AW_RESOURCE.RESOURCE_NAME, 
                                                                                        BP1.LAST_MODIFY_RESOURCE,
                                                                                        BP1.TARGET_DURATION_IN_SECONDS,
                                                                                        BP1.DESCRIPTION,
                                                                                        BP1.HELP_TEXT,
                                                                                        BP1.VERSION,
                                                                                        BP1.CHANGE_DATE,
                                                                                        BP1.CATEGORY_ID,
                                                                                        BP1.SERVER_ID,
                                                                                        BP1.STATUS,
                                                                                        BP1.EXPECTED_COST,
                                                                                        BP1.PRIORITY,
                                                                                        BP1.TRANSACTIONAL,
                                                                                        BP1.ALLOCATION_ALGORITHM, 
                                                                                        BP1.STRAIGHT_THROUGH, 
                                                                                        BP1.DEFINITION_ID, 
                                                                                        BP1.BUDGET, 
                                                                                        BP1.DYNAMIC_BUDGET,
                                                                                        BP1.PROCESS_TYPE,
                                                                                        BP1.ASSOCIATED_CASE_PROCESS_ID,
                                                                                        BP1.PREFIX_VARIABLE_NAME    
                                                                                        FROM {oj BUSINESS_PROCESS BP1 LEFT OUTER JOIN AW_RESOURCE ON BP1.CREATOR = AW_RESOURCE.RESOURCE_ID}" + acctable);

                        // The correlated subquery keeps only the highest Released version of each
                        // process. For example, with versions 1 and 2 Released and 3 InEdit, only
                        // version 2 is returned. The short cast prints the same digits as the int
                        // casts used elsewhere.
                        sb.AppendFormat(CultureInfo.InvariantCulture, " WHERE BP1.STATUS = {0} AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP1.PROCESS_ID AND STATUS = {0})", (short)ProcessStatusType.Released);

                        // Ordering must come last because the category filter and type exclusion
                        // extend the WHERE clause.
                        string ORDER = " ORDER BY BP1.PROCESS_NAME ";
                        if (useCategory == true)
                        {
                            // The category filter is appended before the type exclusion. Both are
                            // ANDed onto the same WHERE, so their order changes the text but not
                            // the rows.
                            sb.Append(categoryFilter);
                            sb.Append(filterToExcludeFormsSlaas);
                            sb.Append(ORDER);
                        }
                        else
                        {
                            sb.Append(filterToExcludeFormsSlaas);
                            sb.Append(ORDER);
                        }

                    }
                    else // ALL versions
                    {
                        // This branch always uses DISTINCT, whether or not the category table is
                        // joined. Its WHERE clause is the same latest-Released-version test as the
                        // branch above.
                        sb = new StringBuilder(@"SELECT DISTINCT BP1.PROCESS_ID, BP1.PROCESS_NAME, BP1.CREATION_DATE, BP1.CREATOR, AW_RESOURCE.RESOURCE_NAME,  BP1.LAST_MODIFY_RESOURCE, BP1.TARGET_DURATION_IN_SECONDS, BP1.DESCRIPTION, BP1.HELP_TEXT, BP1.VERSION, BP1.CHANGE_DATE, BP1.CATEGORY_ID, BP1.SERVER_ID, BP1.STATUS, BP1.EXPECTED_COST, BP1.PRIORITY,BP1.TRANSACTIONAL, BP1.ALLOCATION_ALGORITHM,  BP1.STRAIGHT_THROUGH, BP1.DEFINITION_ID, BP1.BUDGET, BP1.DYNAMIC_BUDGET,BP1.PROCESS_TYPE,BP1.ASSOCIATED_CASE_PROCESS_ID,BP1.PREFIX_VARIABLE_NAME    FROM {oj BUSINESS_PROCESS BP1 LEFT OUTER JOIN AW_RESOURCE ON BP1.CREATOR = AW_RESOURCE.RESOURCE_ID} " + acctable);
                        /* Multiple entries are being returned so I added DISTINCT keyword in the where clause.  I am not sure why we are seeing this as we are testing it in Microsoft SQL SERVER 2005*/
                        sb.AppendFormat(CultureInfo.InvariantCulture, " WHERE BP1.STATUS = {0} AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP1.PROCESS_ID AND STATUS = {0}) ",
                            (int)ProcessStatusType.Released);

                        string ORDER = " ORDER BY BP1.PROCESS_NAME";

                        if (useCategory == true)
                        {

                            sb.Append(categoryFilter);
                            sb.Append(filterToExcludeFormsSlaas);
                            sb.Append(ORDER);
                        }
                        else
                        {
                            sb.Append(filterToExcludeFormsSlaas);
                            sb.Append(ORDER);
                        }
                    }
                }
                else if (!allVersions) // All users basic accessType , Released versions 
                {
                    // Taken when the resource id is empty and the access type is not ReadAcl.
                    // There is no DISTINCT here even when CATEGORY_ACCESS is joined, so repeated
                    // category-access paths can repeat a row.
                    sb = new StringBuilder(@"SELECT BP1.PROCESS_ID, BP1.PROCESS_NAME, BP1.CREATION_DATE, BP1.CREATOR,AW_RESOURCE.RESOURCE_NAME, BP1.LAST_MODIFY_RESOURCE, BP1.TARGET_DURATION_IN_SECONDS, BP1.DESCRIPTION, BP1.HELP_TEXT, BP1.VERSION, BP1.CHANGE_DATE, BP1.CATEGORY_ID, BP1.SERVER_ID, BP1.STATUS, BP1.EXPECTED_COST, BP1.PRIORITY, BP1.TRANSACTIONAL, BP1.ALLOCATION_ALGORITHM, BP1.STRAIGHT_THROUGH, BP1.DEFINITION_ID, BP1.BUDGET, BP1.DYNAMIC_BUDGET,BP1.PROCESS_TYPE,BP1.ASSOCIATED_CASE_PROCESS_ID,BP1.PREFIX_VARIABLE_NAME  FROM {oj BUSINESS_PROCESS BP1 LEFT OUTER JOIN AW_RESOURCE ON BP1.CREATOR = AW_RESOURCE.RESOURCE_ID} " + acctable);
                    // This fragment has no leading space; it relies on the trailing space of the
                    // FROM text or of acctable before it.
                    sb.AppendFormat(CultureInfo.InvariantCulture, "WHERE BP1.STATUS = {0} AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP1.PROCESS_ID AND STATUS = {0}) ",
                        (int)ProcessStatusType.Released);

                    string ORDER = " ORDER BY BP1.PROCESS_NAME";

                    if (useCategory == true)
                    {
                        sb.Append(categoryFilter);
                        sb.Append(filterToExcludeFormsSlaas);
                        sb.Append(ORDER);

                    }
                    else
                    {
                        sb.Append(filterToExcludeFormsSlaas);
                        sb.Append(ORDER);

                    }

                }
                else // ALL versions all users basic access
                {
                    // The all-versions branch without a user. acctable is appended separately, and
                    // the status test below has no MAX(VERSION) subquery.
                    sb = new StringBuilder("SELECT BP1.PROCESS_ID, BP1.PROCESS_NAME, BP1.CREATION_DATE, BP1.CREATOR, AW_RESOURCE.RESOURCE_NAME, BP1.LAST_MODIFY_RESOURCE, BP1.TARGET_DURATION_IN_SECONDS, BP1.DESCRIPTION, BP1.HELP_TEXT, BP1.VERSION, BP1.CHANGE_DATE, BP1.CATEGORY_ID, BP1.SERVER_ID, BP1.STATUS, BP1.EXPECTED_COST, BP1.PRIORITY, BP1.TRANSACTIONAL,BP1.ALLOCATION_ALGORITHM, BP1.STRAIGHT_THROUGH, BP1.DEFINITION_ID, BP1.BUDGET, BP1.DYNAMIC_BUDGET,BP1.PROCESS_TYPE,BP1.ASSOCIATED_CASE_PROCESS_ID,BP1.PREFIX_VARIABLE_NAME FROM {oj BUSINESS_PROCESS BP1 LEFT OUTER JOIN AW_RESOURCE ON BP1.CREATOR = AW_RESOURCE.RESOURCE_ID} ");
                    sb.Append(acctable);
                    // Every Released or InEdit row is kept, so one process can appear once per
                    // qualifying version.
                    sb.AppendFormat(CultureInfo.InvariantCulture, " WHERE (BP1.STATUS = {0} OR BP1.STATUS = {1}) ", (int)ProcessStatusType.Released, (int)ProcessStatusType.InEdit);

                    string ORDER = " ORDER BY BP1.PROCESS_NAME";

                    if (useCategory == true)
                    {

                        sb.Append(categoryFilter);
                        sb.Append(filterToExcludeFormsSlaas);
                        sb.Append(ORDER);

                    }
                    else
                    {
                        sb.Append(filterToExcludeFormsSlaas);
                        sb.Append(ORDER);
                    }
                }
            }
            else if (accessType == AccessType.Read)
            {
                if (!allVersions) // Released versions
                {
                    sb = new StringBuilder("SELECT DISTINCT BP1.PROCESS_ID, BP1.PROCESS_NAME, BP1.CREATION_DATE, BP1.CREATOR, AW_RESOURCE.RESOURCE_NAME, BP1.LAST_MODIFY_RESOURCE, " +
                                          "BP1.TARGET_DURATION_IN_SECONDS, BP1.DESCRIPTION, BP1.HELP_TEXT, BP1.VERSION, BP1.CHANGE_DATE, BP1.CATEGORY_ID, BP1.SERVER_ID, BP1.STATUS, BP1.EXPECTED_COST, " +
                                          "BP1.PRIORITY, BP1.TRANSACTIONAL, BP1.ALLOCATION_ALGORITHM, BP1.STRAIGHT_THROUGH, BP1.DEFINITION_ID, BP1.BUDGET,BP1.DYNAMIC_BUDGET ,BP1.PROCESS_TYPE," +
                                          "BP1.ASSOCIATED_CASE_PROCESS_ID,BP1.PREFIX_VARIABLE_NAME ");
                    // ACCESS_TOKEN is comma-joined here, and the WHERE conditions below tie it to
                    // the process id and version. acctable follows, so CATEGORY_ACCESS is joined
                    // as well when requested.
                    sb.Append("FROM {oj BUSINESS_PROCESS BP1 LEFT OUTER JOIN AW_RESOURCE ON BP1.CREATOR = AW_RESOURCE.RESOURCE_ID} , ACCESS_TOKEN ");
                    sb.Append(acctable);

                    // A token must match both the process id (OWNER_ID) and the exact version, so
                    // access is granted per version. Granting version 2 does not expose version 3.
                    string where = " WHERE BP1.STATUS = {0} AND BP1.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP1.PROCESS_ID AND STATUS = {0})" +
                                  "AND BP1.VERSION = ACCESS_TOKEN.VERSION AND BP1.PROCESS_ID = ACCESS_TOKEN.OWNER_ID AND ACCESS_TOKEN.ACCESS_TYPE = {1}  " +
                                  "AND (ACCESS_TOKEN.RESOURCE_ID= {2} OR ACCESS_TOKEN.RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = {2})) ";
                    where = string.Format(CultureInfo.InvariantCulture, where, (int)ProcessStatusType.Released, (int)accessType, id);
                    // DISTINCT in the SELECT collapses duplicates when the user holds a token
                    // directly and also through one or more groups for the same version.
                    sb.Append(where);

                    string ORDER = " ORDER BY BP1.PROCESS_NAME";

                    if (useCategory == true)
                    {

                        sb.Append(categoryFilter);
                        sb.Append(filterToExcludeFormsSlaas);
                        sb.Append(ORDER);

                    }
                    else
                    {
                        sb.Append(filterToExcludeFormsSlaas);
                        sb.Append(ORDER);
                    }

                }
                else // All versions
                {
                    // Same token join as the released branch, but the status accepts Released or
                    // InEdit without the latest-version subquery.
                    sb = new StringBuilder("SELECT DISTINCT BP1.PROCESS_ID, BP1.PROCESS_NAME, BP1.CREATION_DATE, BP1.CREATOR, AW_RESOURCE.RESOURCE_NAME, BP1.LAST_MODIFY_RESOURCE, " +
                        "BP1.TARGET_DURATION_IN_SECONDS, BP1.DESCRIPTION, BP1.HELP_TEXT, BP1.VERSION, BP1.CHANGE_DATE, BP1.CATEGORY_ID, BP1.SERVER_ID, BP1.STATUS, BP1.EXPECTED_COST, BP1.PRIORITY, " +
                        "BP1.TRANSACTIONAL, BP1.ALLOCATION_ALGORITHM,  BP1.STRAIGHT_THROUGH, BP1.DEFINITION_ID , BP1.BUDGET, BP1.DYNAMIC_BUDGET,BP1.PROCESS_TYPE," +
                        "BP1.ASSOCIATED_CASE_PROCESS_ID,BP1.PREFIX_VARIABLE_NAME ");
                    sb.Append("FROM {oj BUSINESS_PROCESS BP1 LEFT OUTER JOIN AW_RESOURCE ON BP1.CREATOR = AW_RESOURCE.RESOURCE_ID} , ACCESS_TOKEN ");
                    sb.Append(acctable);

                    string where = " WHERE (BP1.STATUS = {0} OR BP1.STATUS = {1}) AND  BP1.VERSION = ACCESS_TOKEN.VERSION " +
                                  "AND BP1.PROCESS_ID = ACCESS_TOKEN.OWNER_ID AND ACCESS_TOKEN.ACCESS_TYPE = {2}  " +
                                "AND (ACCESS_TOKEN.RESOURCE_ID= {3} OR ACCESS_TOKEN.RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = {3})) ";
                    where = string.Format(CultureInfo.InvariantCulture, where, (int)ProcessStatusType.Released, (int)ProcessStatusType.InEdit, (int)accessType, id);

                    sb.Append(where);

                    // This is the only ordering by id and version descending, so each process's
                    // versions come out newest first instead of sorted by name.
                    string ORDER = " ORDER BY BP1.PROCESS_ID, BP1.VERSION DESC";

                    if (useCategory == true)
                    {

                        sb.Append(categoryFilter);
                        sb.Append(filterToExcludeFormsSlaas);
                        sb.Append(ORDER);

                    }
                    else
                    {
                        sb.Append(filterToExcludeFormsSlaas);
                        sb.Append(ORDER);
                    }

                }
            }
            else if (!allVersions) // Users with Basic Access , Released Versions.
            {
                sb = new StringBuilder("SELECT DISTINCT BP1.PROCESS_ID, BP1.PROCESS_NAME, BP1.CREATION_DATE, BP1.CREATOR, AW_RESOURCE.RESOURCE_NAME, BP1.LAST_MODIFY_RESOURCE, " +
                    "BP1.TARGET_DURATION_IN_SECONDS, BP1.DESCRIPTION, BP1.HELP_TEXT, BP1.VERSION, BP1.CHANGE_DATE, BP1.CATEGORY_ID, BP1.SERVER_ID, BP1.STATUS, BP1.EXPECTED_COST, BP1.PRIORITY, " +
                    "BP1.TRANSACTIONAL,BP1.ALLOCATION_ALGORITHM, BP1.STRAIGHT_THROUGH, BP1.DEFINITION_ID, BP1.BUDGET,BP1.DYNAMIC_BUDGET," +
                    "BP1.PROCESS_TYPE,BP1.ASSOCIATED_CASE_PROCESS_ID,BP1.PREFIX_VARIABLE_NAME ");
                sb.Append("FROM {oj BUSINESS_PROCESS BP1 LEFT OUTER JOIN AW_RESOURCE ON BP1.CREATOR = AW_RESOURCE.RESOURCE_ID} , ACCESS_TOKEN ");
                sb.Append(acctable);

                // Same shape as the Read released branch: the latest Released version, plus a
                // token for that version whose type equals the caller's access type.
                string where = " WHERE BP1.STATUS = {0} AND BP1.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS " +
                              "WHERE PROCESS_ID = BP1.PROCESS_ID AND STATUS = {0}) AND BP1.VERSION = ACCESS_TOKEN.VERSION AND BP1.PROCESS_ID = ACCESS_TOKEN.OWNER_ID " +
                              "AND ACCESS_TOKEN.ACCESS_TYPE = {1}  AND (ACCESS_TOKEN.RESOURCE_ID= {2} OR ACCESS_TOKEN.RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = {2})) ";
                where = string.Format(CultureInfo.InvariantCulture, where, (int)ProcessStatusType.Released, (int)accessType, id);

                sb.Append(where);


                string ORDER = " ORDER BY BP1.PROCESS_NAME";

                if (useCategory == true)
                {

                    sb.Append(categoryFilter);
                    sb.Append(filterToExcludeFormsSlaas);
                    sb.Append(ORDER);
                }
                else
                {
                    sb.Append(filterToExcludeFormsSlaas);
                    sb.Append(ORDER);
                }

            }
            else // All versions Users with Basic Access
            {
                sb = new StringBuilder("SELECT DISTINCT BP1.PROCESS_ID, BP1.PROCESS_NAME, BP1.CREATION_DATE, BP1.CREATOR, AW_RESOURCE.RESOURCE_NAME, BP1.LAST_MODIFY_RESOURCE, " +
                    "BP1.TARGET_DURATION_IN_SECONDS, BP1.DESCRIPTION, BP1.HELP_TEXT, BP1.VERSION, BP1.CHANGE_DATE, BP1.CATEGORY_ID, BP1.SERVER_ID, BP1.STATUS, BP1.EXPECTED_COST, BP1.PRIORITY, " +
                    "BP1.TRANSACTIONAL, BP1.ALLOCATION_ALGORITHM,  BP1.STRAIGHT_THROUGH, BP1.DEFINITION_ID, BP1.BUDGET,BP1.DYNAMIC_BUDGET,BP1.PROCESS_TYPE," +
                    "BP1.ASSOCIATED_CASE_PROCESS_ID,BP1.PREFIX_VARIABLE_NAME ");
                // ACCESS_TOKEN is not in this FROM text; it is added at the start of the WHERE
                // fragment below, after acctable.
                sb.Append("FROM {oj BUSINESS_PROCESS  BP1 LEFT OUTER JOIN AW_RESOURCE ON BP1.CREATOR = AW_RESOURCE.RESOURCE_ID} ");
                sb.Append(acctable);

                // The leading " , ACCESS_TOKEN" continues the FROM list before the WHERE keyword.
                // Unlike the other branches, Disabled versions are also included alongside
                // Released and InEdit.
                string where = " , ACCESS_TOKEN where BP1.STATUS IN ({0}, {1}, {2}) AND BP1.VERSION = ACCESS_TOKEN.VERSION " +
                              "AND BP1.PROCESS_ID = ACCESS_TOKEN.OWNER_ID AND ACCESS_TOKEN.ACCESS_TYPE = {3}  AND (ACCESS_TOKEN.RESOURCE_ID= {4} OR " +
                              "ACCESS_TOKEN.RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = {4})) ";
                where = string.Format(CultureInfo.InvariantCulture, where, (int)ProcessStatusType.Released, (int)ProcessStatusType.Disabled, (int)ProcessStatusType.InEdit, (int)accessType, id);
                sb.Append(where);

                string ORDER = " ORDER BY BP1.PROCESS_NAME";
                if (useCategory == true)
                {

                    sb.Append(categoryFilter);
                    sb.Append(filterToExcludeFormsSlaas);
                    sb.Append(ORDER);
                }
                else
                {
                    sb.Append(filterToExcludeFormsSlaas);
                    sb.Append(ORDER);
                }

            }

            // If none of the branches had replaced it, the initial empty builder would give an
            // empty string; the if/else chain assigns a new builder on every path.
            return sb.ToString();
        }

        /// <summary>
        /// Builds the same style of query as SetupStringForGetMapsForUser, but keeps one process
        /// type instead of excluding forms and service processes. It shares the column list and
        /// category filter through the two helpers below. Fragments go in the order FROM, extra
        /// tables, WHERE, category filter, then ORDER BY.
        /// </summary>
        private string SetupStringForGetMapsForUserBasedOnType(String resourceId, AccessType accessType, ProcessType processType, bool allVersions, bool useCategory, string categoryId)
        {
            StringBuilder sb = new StringBuilder();
            DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            string filter = string.Empty;
            // Formatted once here for the token conditions. The category helper formats resourceId
            // again on its own.
            string id = db.FormatGuid(resourceId);
            string categoryFilter = string.Empty;
            string acctable = string.Empty;
            if (useCategory == true)
            {
                // The raw resourceId is passed, not id, because the helper applies FormatGuid
                // itself.
                categoryFilter = GetCategoryFilterForGetMapsForUser(categoryId, resourceId, db);
                acctable = ", CATEGORY_ACCESS CA ";
            };
            // Unlike the first method, this tests the raw resourceId, so the branch choice does
            // not depend on what FormatGuid returns.
            if (string.IsNullOrEmpty(resourceId))
            {
                if (accessType == AccessType.ReadAcl) // User has ReadAcl Access
                {
                    short statusReleased = (short)ProcessStatusType.Released;
                    if (!allVersions) // Released versions 
                    {
                        // DISTINCT is used only when CATEGORY_ACCESS is joined, to collapse rows
                        // repeated by several category-access paths for the same user.
                        string DISTINCT_CLAUSE = string.Empty;

                        if (useCategory == true)
                        {
                            DISTINCT_CLAUSE = " DISTINCT ";
                        }

                        sb = new StringBuilder(GetSelectClauseForGetMapsForUser(DISTINCT_CLAUSE));
                        // acctable is prefixed to the WHERE text, so the comma-joined
                        // CATEGORY_ACCESS lands in FROM. The select clause ends at the closing
                        // brace, and acctable or the leading space supplies the separator. The
                        // status test sits only inside the MAX(VERSION) subquery.
                        filter = string.Format(CultureInfo.InvariantCulture, acctable + " WHERE BP1.PROCESS_TYPE = {0} AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP1.PROCESS_ID AND STATUS = {1})",
                            (short)processType, statusReleased);

                        sb.Append(filter);

                        string ORDER = " ORDER BY BP1.PROCESS_NAME ";
                        if (useCategory == true)
                        {
                            sb.Append(categoryFilter);
                            sb.Append(ORDER);
                        }
                        else
                        {
                            sb.Append(ORDER);
                        }

                    }
                    else // ALL versions
                    {
                        // No DISTINCT is used here even when CATEGORY_ACCESS is joined.
                        sb = new StringBuilder(GetSelectClauseForGetMapsForUser(string.Empty));
                        // There is no MAX(VERSION) subquery, so every Released version of a
                        // matching process type can be returned, not just the latest.
                        filter = string.Format(CultureInfo.InvariantCulture, acctable + " WHERE BP1.PROCESS_TYPE = {0} AND PROCESS_ID = BP1.PROCESS_ID AND STATUS = {1}",
                            (int)processType, statusReleased);

                        sb.Append(filter);

                        string ORDER = " ORDER BY BP1.PROCESS_NAME";

                        if (useCategory == true)
                        {

                            sb.Append(categoryFilter);
                            sb.Append(ORDER);
                        }
                        else
                        {
                            sb.Append(ORDER);
                        }
                    }
                }
                else if (!allVersions) // All users basic accessType , Released versions 
                {
                    sb = new StringBuilder(GetSelectClauseForGetMapsForUser(string.Empty));
                    // The latest Released version of each process of the requested type, with no
                    // per-user token check because there is no resource id.
                    filter = string.Format(CultureInfo.InvariantCulture, acctable + " WHERE BP1.PROCESS_TYPE = {0} AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP1.PROCESS_ID AND STATUS = {1}) ",
                        (int)processType, (short)ProcessStatusType.Released);
                    sb.Append(filter);


                    string ORDER = " ORDER BY BP1.PROCESS_NAME";

                    if (useCategory == true)
                    {

                        sb.Append(categoryFilter);
                        sb.Append(ORDER);
                    }
                    else
                    {
                        sb.Append(ORDER);
                    }

                }
                else // ALL versions all users basic access
                {
                    sb = new StringBuilder(GetSelectClauseForGetMapsForUser(string.Empty));
                    // Only the process type is tested here; no status or version condition is
                    // applied, so rows of any status and every version qualify.
                    filter = string.Format(CultureInfo.InvariantCulture, acctable + " WHERE (BP1.PROCESS_TYPE = {0})",
                        (int)processType);

                    sb.Append(filter);

                    string ORDER = " ORDER BY BP1.PROCESS_NAME";

                    if (useCategory == true)
                    {

                        sb.Append(categoryFilter);
                        sb.Append(ORDER);
                    }
                    else
                    {
                        sb.Append(ORDER);
                    }
                }
            }
            else if (accessType == AccessType.Read)
            {
                if (!allVersions) // Released versions
                {
                    sb = new StringBuilder(GetSelectClauseForGetMapsForUser(string.Empty));

                    // ACCESS_TOKEN and then the optional CATEGORY_ACCESS are added to FROM before
                    // WHERE. The token must match the process id, the exact version and the Read
                    // access type, for the user or one of the user's groups.
                    string where = " , ACCESS_TOKEN " + acctable + " WHERE BP1.PROCESS_TYPE = {0} AND BP1.VERSION = (SELECT MAX(VERSION) " +
                                   "FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP1.PROCESS_ID AND STATUS = {1}) AND BP1.VERSION = ACCESS_TOKEN.VERSION AND BP1.PROCESS_ID = ACCESS_TOKEN.OWNER_ID " +
                                   "AND ACCESS_TOKEN.ACCESS_TYPE = {2}  AND (ACCESS_TOKEN.RESOURCE_ID= {3} OR ACCESS_TOKEN.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = {3})) ";
                    where = string.Format(CultureInfo.InvariantCulture, where, (int)processType, (int)ProcessStatusType.Released, (int)accessType, id);
                    // This SELECT has no DISTINCT, so a user holding tokens both directly and
                    // through groups can get the same version more than once.
                    sb.Append(where);

                    string ORDER = " ORDER BY BP1.PROCESS_NAME";

                    if (useCategory == true)
                    {

                        sb.Append(categoryFilter);
                        sb.Append(ORDER);
                    }
                    else
                    {
                        sb.Append(ORDER);
                    }
                }
                else // All versions
                {
                    sb = new StringBuilder(GetSelectClauseForGetMapsForUser(string.Empty));
                    // Requires a token for each returned version, but applies no status filter, so
                    // versions of any status with a matching token are listed.
                    filter = " , ACCESS_TOKEN " + acctable + " WHERE (BP1.PROCESS_TYPE ={0}) AND BP1.VERSION = ACCESS_TOKEN.VERSION " +
                                  "AND BP1.PROCESS_ID = ACCESS_TOKEN.OWNER_ID AND ACCESS_TOKEN.ACCESS_TYPE = {1}  AND (ACCESS_TOKEN.RESOURCE_ID= {2} OR " +
                                  "ACCESS_TOKEN.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = {2})) ";
                    filter = string.Format(CultureInfo.InvariantCulture, filter, (int)processType, (int)accessType, id);
                    sb.Append(filter);

                    string ORDER = " ORDER BY BP1.PROCESS_NAME ";

                    if (useCategory == true)
                    {

                        sb.Append(categoryFilter);
                        sb.Append(ORDER);
                    }
                    else
                    {
                        sb.Append(ORDER);
                    }

                }
            }
            else if (!allVersions) // Users with Basic Access , Released Versions.
            {
                sb = new StringBuilder(GetSelectClauseForGetMapsForUser(string.Empty));
                // The placeholders are not in argument order: {3} is the Released status inside
                // the subquery, while {1} and {2} are the access type and resource id. They must
                // stay aligned with the string.Format call below.
                filter = " , ACCESS_TOKEN " + acctable + " WHERE BP1.PROCESS_TYPE = {0} AND BP1.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS " +
                                  "WHERE PROCESS_ID = BP1.PROCESS_ID AND STATUS = {3}) AND BP1.VERSION = ACCESS_TOKEN.VERSION AND BP1.PROCESS_ID = ACCESS_TOKEN.OWNER_ID AND ACCESS_TOKEN.ACCESS_TYPE = {1}  " +
                                  "AND (ACCESS_TOKEN.RESOURCE_ID = {2} OR ACCESS_TOKEN.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = {2})) ";
                // For example, if the user's token exists only for version 2 and the latest
                // Released version is 3, the version test fails and that process is left out.
                filter = string.Format(CultureInfo.InvariantCulture, filter, (int)processType, (int)accessType, id, (int)ProcessStatusType.Released);
                sb.Append(filter);

                string ORDER = " ORDER BY BP1.PROCESS_NAME ";

                if (useCategory == true)
                {
                    sb.Append(categoryFilter);
                    sb.Append(ORDER);
                }
                else
                {
                    sb.Append(ORDER);
                }

            }
            else // All versions Users with Basic Access
            {
                sb = new StringBuilder(GetSelectClauseForGetMapsForUser(string.Empty));
                // Here acctable comes before ACCESS_TOKEN in the FROM list, which is the reverse
                // of the Read branches. The comma join gives the same rows either way.
                filter = acctable + " , ACCESS_TOKEN WHERE BP1.PROCESS_TYPE = {0} AND BP1.VERSION = ACCESS_TOKEN.Version " +
                                  "AND BP1.PROCESS_ID = ACCESS_TOKEN.OWNER_ID AND ACCESS_TOKEN.ACCESS_TYPE = {1}  AND (ACCESS_TOKEN.RESOURCE_ID= {2} OR " +
                                  "ACCESS_TOKEN.RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = {2})) ";
                filter = string.Format(CultureInfo.InvariantCulture, filter, (int)processType, (int)accessType, id);
                sb.Append(filter);

                // Every branch of this method orders by process name, with the category filter
                // placed between the WHERE conditions and this clause.
                string ORDER = " ORDER BY BP1.PROCESS_NAME ";

                if (useCategory == true)
                {
                    sb.Append(categoryFilter);
                    sb.Append(ORDER);
                }
                else
                {
                    sb.Append(ORDER);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns the category-access fragment, which starts with " AND" and joins the CA alias,
        /// so it must follow a WHERE clause and a FROM list that contains CATEGORY_ACCESS CA. The
        /// literal is compared with the raw categoryId, as in the first method.
        /// </summary>
        private string GetCategoryFilterForGetMapsForUser(string categoryId, string resourceId, DatabaseAccessor databaseAccessor)
        {
            string categoryFilter = string.Empty;
            if (categoryId == "DF6F07856D1D47BBB68F35901162EAD1")
            { // AppNavigation Category - All resources can be found in here.
                // Any category the user or their groups can access matches, because no specific
                // category id is required in this branch.
                categoryFilter = string.Format(CultureInfo.InvariantCulture, " AND BP1.CATEGORY_ID = CA.Category_ID AND (CA.RESOURCE_ID = {0} OR CA.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = {0})) ",
                    databaseAccessor.FormatGuid(resourceId));
            }
            else
            { // Not AppNavigation category - Find All - Any one has permissions to this category.

                // Both ids go through FormatGuid here. The resource id is placed twice via {1},
                // for the direct match and for the group-membership subquery.
                categoryFilter = string.Format(CultureInfo.InvariantCulture, " AND BP1.CATEGORY_ID  = {0} AND BP1.CATEGORY_ID = CA.Category_ID AND (CA.RESOURCE_ID = {1} OR CA.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = {1})) ",
               databaseAccessor.FormatGuid(categoryId), databaseAccessor.FormatGuid(resourceId));
            }

            return categoryFilter;

        }


        /// <summary>
        /// Shared SELECT and FROM text for the type-based queries, so every branch returns the same
        /// 25 columns in the same order. distinctFilter is inserted right after SELECT and is
        /// either empty or " DISTINCT ".
        /// </summary>
        private string GetSelectClauseForGetMapsForUser(string distinctFilter)
        {
            // The text ends at the closing brace of the outer-join escape with no trailing space,
            // so whatever is appended next must begin with a space or a comma.
            return "SELECT " + distinctFilter + " BP1.PROCESS_ID, BP1.PROCESS_NAME,BP1.CREATION_DATE,BP1.CREATOR,AW_RESOURCE.RESOURCE_NAME, " +
                "BP1.LAST_MODIFY_RESOURCE,BP1.TARGET_DURATION_IN_SECONDS,BP1.DESCRIPTION,BP1.HELP_TEXT,BP1.VERSION,BP1.CHANGE_DATE,BP1.CATEGORY_ID," +
                "BP1.SERVER_ID,BP1.STATUS,BP1.EXPECTED_COST,BP1.PRIORITY,BP1.TRANSACTIONAL,BP1.ALLOCATION_ALGORITHM, BP1.STRAIGHT_THROUGH, BP1.DEFINITION_ID, " +
                "BP1.BUDGET, BP1.DYNAMIC_BUDGET,BP1.PROCESS_TYPE,BP1.ASSOCIATED_CASE_PROCESS_ID,BP1.PREFIX_VARIABLE_NAME " +
                "FROM {oj BUSINESS_PROCESS BP1 LEFT OUTER JOIN AW_RESOURCE ON BP1.CREATOR = AW_RESOURCE.RESOURCE_ID}";
        }
    }
}
