/*
 * Reads form, form template, theme, deployer, upgrade navigation and site records from the main
 * database and maps each result row into model objects. Every method follows the same path: it
 * checks any required arguments, creates a DatabaseAccessor on MainDBConnectionString, builds a
 * command from fixed or assembled SQL with id strings sent as binary parameters, reads rows
 * through a reader that is disposed afterwards, and converts column values by ordinal using the
 * invariant culture. A DbException is rethrown through ExceptionHandler as a system error carrying
 * ErrorCode.DBError, while argument and cast errors pass through unchanged. The methods share no
 * state beyond the connection string, so they can be called in any order. GetSite also hands the
 * loaded site to two further retrieval methods of this class.
 */
using System;
using System.Collections;
using System.Text;
using System.Data.Common;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Utilities;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Search;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Repository.SqlCommon
{
    
    public partial class FormCommonRepository : BaseRepository, IFormRepository
    {
        #region GetFormTemplatesUsingFormReference
        /// <summary>
        /// Gets a collection of form template identities using a form reference
        /// </summary>
        /// <param name="formReference">The form reference</param>
        /// <returns>A collection of FormTemplateIdentity items</returns>
        /// <exception cref="ArgumentNullException">Parameter is null</exception>
        /// <exception cref="ArgumentException">Parameter is empty</exception>
        public FormTemplateIdentityCollection GetFormTemplatesUsingFormReference(FormReference formReference)
        {   
            // Both checks run before any database work, so a null reference or an empty
            // ReferenceId fails with the validator's exception and never reaches the SQL.
            ArgumentValidator.ValidateForNotNull("formsReference", formReference);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formsReference Id", formReference.ReferenceId);

            // Created before the query, so a reference with no matching rows returns an empty
            // collection rather than null.
            FormTemplateIdentityCollection formTemplateIdentities = new FormTemplateIdentityCollection();
            
            // The innermost query takes MAX(VERSION) per template ID, and joining it back to
            // FORM_TEMPLATE on ID and VERSION recovers the name of that latest row. The outer join
            // to FORM_REFERENCE then also matches on ID and VERSION, so a reference is counted
            // only when it points at the latest version. Example: template A has versions 1.0 and
            // 2.0; a reference to A 1.0 yields no row, while a reference to A 2.0 yields A, 2.0.
            const string sql =      @"SELECT LATESTFORMTEMPLATE.ID, LATESTFORMTEMPLATE.NAME, LATESTFORMTEMPLATE.VERSION 
                           FROM FORM_REFERENCE FR INNER JOIN 
                           (SELECT F1.ID, F1.NAME, F1.VERSION
                            FROM FORM_TEMPLATE F1 INNER JOIN (SELECT ID, MAX(VERSION) AS VERSION FROM FORM_TEMPLATE GROUP BY ID) F2 
                            ON F1.ID = F2.ID AND F1.VERSION = F2.VERSION) LATESTFORMTEMPLATE
                           ON FR.FORM_ID = LATESTFORMTEMPLATE.ID AND FR.VERSION = LATESTFORMTEMPLATE.VERSION
                           WHERE FR.REF_TYPE = @RefType
                           AND FR.REF_ID = @RefId";
            
            try 
            {
                // A new accessor is built on each call, and nothing is cached between calls.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sql);
                // The reference type enum is sent as its Int16 value. The string id is turned into
                // bytes by BinaryConverter for the binary REF_ID match, and ids read back from the
                // results go through the opposite conversion.
                dbAccessor.AddInParameter(cmd, "@RefType", DbType.Int16, (short)formReference.ReferenceType);
                dbAccessor.AddInParameter(cmd, "@RefId", DbType.Binary, BinaryConverter.ConvertStringToByte(formReference.ReferenceId));


                // The using block disposes the reader even when a conversion inside the loop
                // throws.
                using (DatabaseReader reader = dbAccessor.ExecuteReader(cmd)) {
                    while(reader.Read()) {
                        FormTemplateIdentity fti = new FormTemplateIdentity();

                        // Ordinals follow the SELECT list: 0 is the id bytes, 1 the name and 2 the
                        // version. The invariant culture keeps the number conversion independent
                        // of the server's locale.
                        fti.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        fti.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        fti.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        formTemplateIdentities.Add(fti);
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is caught. It is passed to ExceptionHandler with
                // ErrorCode.DBError and the result is thrown, while cast or conversion failures
                // from the loop escape as they are.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError,ex);
            }

            return formTemplateIdentities;
        }
        #endregion

        #region RetrieveStyleList
        /// <summary>
        /// Loads every theme with its default button and calendar styles, sorted by name. It takes
        /// no input and returns an empty collection when THEME has no rows.
        /// </summary>
        public ThemeCollection RetrieveStyleList()
        {
            ThemeCollection themeCollection = new ThemeCollection();

            const string sql = @"SELECT NAME, DEFAULT_BUTTON_STYLE, DEFAULT_CALENDAR_STYLE
							from THEME ORDER BY NAME ASC";
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sql);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // Each row gets its own Theme and ThemeIdentity, and only the name is set
                        // on the identity. A NULL style column becomes an empty string through
                        // Convert.ToString, not null.
                        Theme theme = new Theme();
                        ThemeIdentity themeIdentity = new ThemeIdentity();
                        themeIdentity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        theme.ThemeIdentity = themeIdentity;
                        theme.DefaultButtonStyle = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        theme.DefaultCalendarStyle = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        
                        themeCollection.Add(theme);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, ex);
            }

            return themeCollection;
        }
        #endregion

        #region GetNavigationDataForUpgrade
        /// <summary>
        /// This method will be used only for upgrading navitation placeholders created
        /// on the FX server Pre V5.
        /// This method will be used to fetch data from TMP_SOLUTIONs_NAVIGATION table
        /// created during upgrade.
        /// This table stores the IDs of the temporarily created Life Cycle Navigation Form 
        /// which will hold the failed navigation placeholders.
        /// </summary>
        /// <returns>Hashtable containg NavigationId (int) and NavigationIdGuid(string)</returns>
        [SuppressMessage(@"Microsoft.Design", @"CA1024:UsePropertiesWhereAppropriate", Justification = @"This should be a method not a property")]
        public Hashtable GetNavigationDataForUpgrade()
        {
            // The table stays null until ExecuteReader has succeeded. A failure there leaves
            // through the DbException handler, so a normal return always carries a table, possibly
            // empty.
            Hashtable navigationIds = null;

            const string sql = @"SELECT NAVIGATION_ID, NAVIGATION_GUID FROM TMP_SOLUTION_NAVIGATION";
            
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sql);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(cmd))
                {
                    navigationIds = new Hashtable();

                    while (reader.Read())
                    {
                        int navigationId = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // The GUID column is stored as bytes and converted to a string. The cast
                        // expects a non-null binary value in every row.
                        string navigationIdGuid = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));

                        // Hashtable.Add throws ArgumentException if the same NAVIGATION_ID appears
                        // twice, and that exception is not turned into a DB error.
                        navigationIds.Add(navigationId, navigationIdGuid);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, ex);
            }
            return navigationIds;
        }
        #endregion

        #region RetrieveDeployers
        /// <summary>
        /// Retrieves the deployers from the database
        /// </summary>
        /// <returns>Deployers (DeployerEntityCollection)</returns>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:Correct spelling in method name", Justification = @"For Now no change in method name")]
        public DeployerEntityCollection RetrieveDeployers()
        {
            // As in the navigation lookup, this is assigned only after ExecuteReader succeeds, so
            // a successful call never returns null.
            DeployerEntityCollection deployerEntityCollection = null;

            // Rows are ordered by NAME, so the collection comes back sorted alphabetically as the
            // database compares names.
            const string sql = @"SELECT 
                                ID, 
                                NAME, 
                                FORMAT, 
                                ASSEMBLY_ID, 
                                ASSEMBLY_CLASS_NAME,
						    ASSEMBLY_LOAD_TYPE 
                            FROM 
                            DEPLOYER ORDER BY NAME ASC";

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sql);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(cmd))
                {
                    deployerEntityCollection = new DeployerEntityCollection();

                    while (reader.Read())
                    {
                        var deployerEntity = new DeployerEntity();

                        // Ordinals 0 to 5 follow the SELECT list. A NULL in a string column
                        // becomes an empty string, while the numeric id and load type columns must
                        // hold values that Convert can read.
                        deployerEntity.DeployerId = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        deployerEntity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        deployerEntity.Format = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        deployerEntity.AssemblyId = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        deployerEntity.AssemblyClassName = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // AssemblyLoadType is kept as the raw Int16 read from the row, with no
                        // mapping to any enum.
                        deployerEntity.AssemblyLoadType = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);

                        deployerEntityCollection.Add(deployerEntity);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, ex);
            }
            return deployerEntityCollection;
        }
        #endregion

        #region GetFormVersions
        /// <summary>
        /// Returns one summary for each stored version of the given form id, with lock holder,
        /// category, form type, last editor, comments and status. There is no ORDER BY, so the
        /// versions come back in whatever order the database returns them.
        /// </summary>
        public FormSummary2Collection GetFormVersions(FormIdentity formIdentity)
        {
            // validate input parameters
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            // The id must be non-empty because it is converted to bytes for the @FormId parameter
            // below.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formId ", formIdentity.Id);

            FormSummary2Collection formSummaryCollection = new FormSummary2Collection();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                // FORM_TYPE and CATEGORY are inner joins, so a version whose BASE_FORM_TYPE or
                // CATEGORY_ID has no matching row is dropped from the result. AW_RESOURCE is
                // joined twice under different aliases, once for the lock holder and once for the
                // last editor. Both are outer joins, so unlocked versions and editors with no
                // resource row still come back.
                const string sql = @"SELECT 
                                 FORM.ID,
                                 FORM.NAME, 
                                 FORM.VERSION,
                                 FORM.LOCKED_BY,
                                 TYPE.FORM_TYPE,
                                 FORM.CATEGORY_ID,
                                 CATEGORY.NAME,
                                 RESOURCE.RESOURCE_NAME,
                                 RESOURCE.RESOURCE_TYPE,
                                 AWRESOURCE.RESOURCE_NAME,
                                 FORM.LAST_MODIFIED_DATE_TIME,
                                 FORM.COMMENTS,
                                 FORM.STATUS
								 FROM  FORM_TYPE TYPE
                                    INNER JOIN 
                                    FORM FORM
                                          ON FORM.BASE_FORM_TYPE = TYPE.ID
                                    INNER JOIN 
                                      CATEGORY CATEGORY 
                                            ON FORM.CATEGORY_ID = CATEGORY.CATEGORY_ID
                                 LEFT OUTER JOIN AW_RESOURCE RESOURCE ON RESOURCE.RESOURCE_ID = FORM.LOCKED_BY
                                 LEFT OUTER JOIN AW_RESOURCE AWRESOURCE ON AWRESOURCE.RESOURCE_ID = FORM.LAST_MODIFIED_BY_USER
                                 WHERE FORM.ID = @FormId";

                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sql);
                // WHERE matches only on FORM.ID, so every version of that form matches and none is
                // preferred.
                dbAccessor.AddInParameter(cmd, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));                

                using (DatabaseReader reader = dbAccessor.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        FormSummary2 formSummary = new FormSummary2();

                        FormIdentity tmpFormIdentity = new FormIdentity();
                        // Ordinals 0 to 2 form the identity: id bytes, name and version.
                        tmpFormIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        tmpFormIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        tmpFormIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        formSummary.FormIdentity = tmpFormIdentity;

                        // LockedBy stays null when LOCKED_BY is NULL, so callers can test it for
                        // null to see whether this version is locked.
                        ResourceIdentity lockedByResourceIdentity = null;
                        if (!reader.IsDBNull(3))
                        {
                            lockedByResourceIdentity = new ResourceIdentity();
                            lockedByResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                            // Name and type are filled only when the lock-holder outer join found
                            // a resource row. Otherwise the identity carries just the Id from
                            // column 3.
                            if (!reader.IsDBNull(7))
                            {
                                lockedByResourceIdentity.Name = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                                Int16 ResourceTypeValue = Convert.ToInt16(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                                // The Int16 is written as an invariant string and parsed by
                                // Enum.Parse, which accepts numeric text. A stored 2 becomes "2"
                                // and then the ResourceType whose value is 2, even if no named
                                // member has that value.
                                lockedByResourceIdentity.ResourceType = (ResourceType)Enum.Parse(typeof(ResourceType), ResourceTypeValue.ToString(CultureInfo.InvariantCulture));
                            }
                        }
                        formSummary.LockedBy = lockedByResourceIdentity;

                        CategoryIdentity categoryIds = new CategoryIdentity();
                        // Category id and name come from the inner join, so both columns hold a
                        // row here. The id goes through the same byte-to-string conversion as the
                        // form id.
                        categoryIds.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
                        categoryIds.Name = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        formSummary.Category = categoryIds;

                        // FormType and FormStatus are plain casts from Int16, so an out-of-range
                        // stored number becomes an unnamed enum value instead of an error.
                        formSummary.FormType = (FormType)Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // Column 9 is the last editor's name from the second outer join. When no
                        // resource matched, Convert.ToString turns the DBNull into an empty
                        // string.
                        formSummary.LastModifiedByName = Convert.ToString(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        // LAST_MODIFIED_DATE_TIME must be non-null. Convert.ToDateTime on DBNull
                        // throws InvalidCastException, which the DbException handler does not
                        // catch.
                        formSummary.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        formSummary.Comments = Convert.ToString(reader.GetColumnValue(11), CultureInfo.InvariantCulture);
                        formSummary.Status = (FormStatus)Convert.ToInt16(reader.GetColumnValue(12), CultureInfo.InvariantCulture);

                        formSummaryCollection.Add(formSummary);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, ex);
            }

            return formSummaryCollection;
        }
        #endregion

        #region GetFormTemplateVersions
        /// <summary>
        /// Works like GetFormVersions for templates: one summary for each stored version of the
        /// template id, with lock holder and last editor. It has no category join, so templates are
        /// not dropped for a missing category.
        /// </summary>
        public FormTemplateSummaryCollection GetFormTemplateVersions(FormTemplateIdentity formTemplateIdentity)
        {
            // validate input parameters
            ArgumentValidator.ValidateForNotNull("formTemplateIdentity", formTemplateIdentity);
            // The id must be non-empty because it is converted to bytes for the @FormTemplateId
            // parameter.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formTemplateIdentity Id ", formTemplateIdentity.Id);

            FormTemplateSummaryCollection formTemplateSummaryCollection = new FormTemplateSummaryCollection();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                // FORM_TEMPLATE is the driving table with only outer joins, so every stored
                // version of the id appears, whether or not its lock holder or editor exists in
                // AW_RESOURCE.
                const string sql = @"SELECT FORM_TEMPLATE.ID, FORM_TEMPLATE.NAME,
                                 FORM_TEMPLATE.VERSION, 
                                 FORM_TEMPLATE.LOCKED_BY, RESOURCE.RESOURCE_NAME,
                                 FORM_TEMPLATE.CATEGORY_ID,
                                 AWRESOURCE.RESOURCE_NAME,
								 FORM_TEMPLATE.LAST_MODIFIED_DATE_TIME
								 FROM FORM_TEMPLATE
                                 LEFT OUTER JOIN AW_RESOURCE RESOURCE ON RESOURCE.RESOURCE_ID = FORM_TEMPLATE.LOCKED_BY
                                 LEFT OUTER JOIN AW_RESOURCE AWRESOURCE ON AWRESOURCE.RESOURCE_ID = FORM_TEMPLATE.LAST_MODIFIED_BY_USER
                                 WHERE FORM_TEMPLATE.ID = @FormTemplateId";
                
                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sql);
                dbAccessor.AddInParameter(cmd, "@FormTemplateId", DbType.Binary, BinaryConverter.ConvertStringToByte(formTemplateIdentity.Id));                

                using (DatabaseReader reader = dbAccessor.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        FormTemplateSummary formTemplateSummary = new FormTemplateSummary();

                        FormTemplateIdentity tmpFormTemplateIdentity = new FormTemplateIdentity();
                        tmpFormTemplateIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        tmpFormTemplateIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        tmpFormTemplateIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        formTemplateSummary.FormTemplateIdentity = tmpFormTemplateIdentity;

                        ResourceIdentity lockedByResourceIdentity = null;
                        // A NULL LOCKED_BY means unlocked and leaves LockedBy null. Unlike form
                        // versions, only the resource name is taken for a lock holder, not its
                        // type.
                        if (!reader.IsDBNull(3))
                        {
                            lockedByResourceIdentity = new ResourceIdentity();
                            lockedByResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                            if (!reader.IsDBNull(4))
                            {
                                lockedByResourceIdentity.Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                            }
                        }

                        formTemplateSummary.LockedBy = lockedByResourceIdentity;
                        // Ordinal 6 is the editor name from the second join, which becomes empty
                        // when there is no match. Ordinal 7 is the timestamp and must be non-null
                        // for Convert.ToDateTime.
                        formTemplateSummary.LastModifiedByName = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        formTemplateSummary.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(7), CultureInfo.InvariantCulture);

                        formTemplateSummaryCollection.Add(formTemplateSummary);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, ex);
            }

            return formTemplateSummaryCollection;
        }
        #endregion

        #region GetSites

        /// <summary>
        /// Returns list of SiteIdentities available in the system according to the filter provided.
        /// </summary>
        /// <param name="filter">The  filter item based on which the list of Forms must be returned. (Optional paramter)</param>
        /// <returns>List of FormIdentity available in the repository</returns>        
        [SuppressMessage(@"Microsoft.Design", @"CA1024:UsePropertiesWhereAppropriate", Justification = @"This should be a method not a property")]
        public SiteIdentityCollection GetSites(SiteFilter filter)
        {
            // Starts empty, so a query with no matching sites returns an empty collection.
            SiteIdentityCollection sitesIdentities = new SiteIdentityCollection();

            // A StringBuilder is used because a filter clause may be inserted between the base
            // SELECT and the ORDER BY.
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT ID, NAME FROM SITE");            

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);
                // Starts as an empty collection, so the check below sees a Count of 0 when no
                // filter is given. With a filter, the out argument replaces it with whatever the
                // generator produces.
                DatabaseParameterCollection sqlParameterCollection = new DatabaseParameterCollection();
                if (filter != null)
                {
                    // The site filter's category, search text and resource are copied onto a
                    // SearchTextFilter. The two column names tell the generator which SITE columns
                    // to match against.
                    SearchTextSqlGenerator searchTextSqlGenerator = new SearchTextSqlGenerator();
                    SearchTextFilter searchTextFilter = new SearchTextFilter();
                    searchTextFilter.Category = filter.Category;
                    searchTextFilter.SearchText = filter.SearchText;
                    searchTextFilter.Resource = filter.ResourceIdentity;

                    searchTextFilter.CategoryColumn = "SITE.CATEGORY_ID";
                    searchTextFilter.SearchColumn = "SITE.NAME";                    

                    // The generated clause is appended straight after FROM SITE, so any separating
                    // whitespace or WHERE keyword must come from the generator. The parameters it
                    // needs come back through the out collection.
                    sql.Append(searchTextSqlGenerator.GetCategoryWhereClauseForSearchText(searchTextFilter, out sqlParameterCollection));
                }
                // Appended last, because ORDER BY must follow any filter clause.
                sql.Append(" ORDER BY NAME ASC");

                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sql.ToString());

                // Parameters are attached only when the generator produced some. The null check
                // also covers an out value of null.
                if (sqlParameterCollection != null && sqlParameterCollection.Count > 0)
                {
                    dbAccessor.AddInParameters(cmd, sqlParameterCollection);
                }
                

                using (DatabaseReader reader = dbAccessor.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        SiteIdentity siteIdentity = new SiteIdentity();
                        siteIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        siteIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        sitesIdentities.Add(siteIdentity);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, ex);
            }

            return sitesIdentities;
        }
        #endregion

        #region GetRecentSites
        /// <summary>
        /// Returns the list of sites recently added by user without respect to category
        /// </summary>
        /// <param name="resourceIdentity">user who created the sites</param>
        public SiteIdentityCollection GetRecentSites(ResourceIdentity resourceIdentity)
        {
            // validate input parameters
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            // The resource id must be non-empty because it becomes the binary @LastModifiedByUser
            // parameter.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

            SiteIdentityCollection siteIdentityCollection = new SiteIdentityCollection();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                // Only the last-editor column is filtered, with no category condition, and TOP 15
                // with a descending timestamp keeps the newest. Example: if the user last edited
                // 20 sites, the 15 most recently modified come back, newest first.
                const string sql = @"SELECT TOP 15 ID, NAME FROM SITE 
							WHERE LAST_MODIFIED_BY_USER = @LastModifiedByUser ORDER BY LAST_MODIFIED_DATE_TIME DESC";
                
                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sql);
                dbAccessor.AddInParameter(cmd, "@LastModifiedByUser", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                using (DatabaseReader reader = dbAccessor.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        SiteIdentity siteIdentity = new SiteIdentity();
                        siteIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        siteIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        siteIdentityCollection.Add(siteIdentity);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, ex);
            }

            return siteIdentityCollection;
        }
        #endregion

        #region GetSite
        /// <summary>
        /// Return a Site instance containing all the Noun details.
        /// </summary>
        /// <param name="siteIdentity">SiteIdentity whose details are required.</param>
        /// <returns>Returns a Site instance containing all the Noun details.</returns>
        public Site GetSite(SiteIdentity siteIdentity) 
        {
            // validate input parameters
            ArgumentValidator.ValidateForNotNull("SiteIdentity", siteIdentity);

            // Stays null until a row is read. A missing row throws below instead of returning
            // null.
            Site siteItem = null;
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                // The LEFT JOIN keeps a site whose category row is missing. In that case column 3
                // is DBNull and the category name becomes an empty string.
                const string sql =      @"SELECT SITE.ID
                                      ,SITE.NAME
                                      ,SITE.CATEGORY_ID
                                      ,CATEGORY.NAME
                                      ,SITE.LAST_MODIFIED_BY_USER
                                      ,SITE.LAST_MODIFIED_DATE_TIME
                                      ,SITE.SETTINGS
                                      ,SITE.LOCKED_BY                             
                                  FROM SITE 
                                     LEFT JOIN CATEGORY CATEGORY 
                                          ON SITE.CATEGORY_ID = CATEGORY.CATEGORY_ID
                                  WHERE SITE.ID = @SiteId";

                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sql);
                dbAccessor.AddInParameter(cmd, "@SiteId", DbType.Binary, BinaryConverter.ConvertStringToByte(siteIdentity.Id));

                using (DatabaseReader reader = dbAccessor.ExecuteReader(cmd))
                {
                    // Only the first row is read, and any further rows for the same id are
                    // ignored.
                    if (reader.Read())
                    {
                        siteItem = new Site();
                        siteItem.SiteIdentity = new SiteIdentity();
                        // Ordinals 0, 2 and 4 are binary ids cast to byte arrays, so those columns
                        // are expected to be non-null. Only the editor's Id is set on
                        // LastModifiedUser, with no name lookup.
                        siteItem.SiteIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        siteItem.SiteIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        siteItem.CategoryIdentity = new CategoryIdentity();
                        siteItem.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(2));
                        siteItem.CategoryIdentity.Name = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        siteItem.LastModifiedUser = new ResourceIdentity();
                        siteItem.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(4));
                        siteItem.LastModifiedTime = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // SETTINGS holds XML that XmlConverter turns into SiteSettings. When the
                        // column is NULL, Settings stays unset, and that also decides whether
                        // languages are loaded below.
                        if (!reader.IsDBNull(6))
                        {
                            string settings = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                            siteItem.Settings = (SiteSettings)XmlConverter.ConvertFromXml(settings, typeof(SiteSettings));
                        }
                        // LockedBy remains null for an unlocked site, and only its Id is filled.
                        if (!reader.IsDBNull(7))
                        {
                            siteItem.LockedBy = new ResourceIdentity();
                            siteItem.LockedBy.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(7));
                        }

                    }
                    else
                    {
                        // An unknown site id raises a user-level SiteNotFoundInRepository error
                        // rather than returning null. The catch below handles only DbException.
                        throw ExceptionHandler.CreateUserException(ErrorCode.SiteNotFoundInRepository, null);
                    }
                }

                // These follow-up loads run after the using block has disposed the reader.
                // Languages are attached only when settings were present, because they are stored
                // on Settings.
                RetrieveSiteConfigurationDetails(siteItem);
                if (siteItem != null && siteItem.Settings != null)
                {
                    siteItem.Settings.SiteLanguages = RetrieveSiteLanguages(siteItem.SiteIdentity);
                }
            }
            catch (DbException ex)
            {
                // A DbException from the follow-up retrieval calls is wrapped here too, since they
                // run inside the same try block.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, ex);
            }

            return siteItem;
        }
        #endregion
    }
}
