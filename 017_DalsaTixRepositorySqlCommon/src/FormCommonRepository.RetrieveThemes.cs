/*
 * Reads form, adapter, style, theme, solution, process and business rule data from the main SQL
 * Server database for the form repository. Each method follows the same path: build a SQL string,
 * create a DatabaseAccessor on the main connection string, bind parameters, read rows through a
 * reader disposed by a using block, and map each row into a model object or a scalar. Identifiers
 * are held as strings in the model, turned into binary with BinaryConverter before they are sent,
 * and turned back into strings when rows are read. No state is shared between calls, and each
 * method opens its own accessor. Every method rethrows a DbException as a system exception
 * carrying ErrorCode.DatabaseError, while other exceptions pass through unchanged.
 */
using System;

using DalsaTix.Common.Database;
using Agility.Common.Validation;

using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Categories;
using System.Globalization;
using DalsaTix.Core.Model;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// This class represents the Common Repository to Validate
    /// the Process in the Processes table in the Database.
    /// </summary>
    /// <CodeReviewID>5849</CodeReviewID>
    public partial class FormCommonRepository : BaseRepository, IFormRepository
    {
        #region IFormRepository Members

        /// <summary>
        /// Methods to check whether the Process is exists or not
        /// </summary>
        /// <param name="processIdentity">process Identodentity</param>
        /// <returns>process existence or not</returns>
        /// <CodeReviewID>5849</CodeReviewID>
        public int IsProcessExists(ProcessIdentity processIdentity)
        {
            // Both the identity object and its Id are checked before any database work, so a null
            // or empty id is rejected here rather than reaching ConvertStringToByte.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            // Stays 0 if the reader yields no row, so the method returns 0 in that case rather
            // than failing.
            int count = 0;
            try
            {
                // A fresh accessor is built per call from the base class connection string;
                // nothing is cached between calls.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);

                // COUNT(*) without GROUP BY always returns exactly one row, even when no process
                // matches, so a single Read is enough and the result is 0 for an unknown id.
                string sqlStatement = "Select Count(*) from SOLUTION_PROCESS where PROCESS_ID = @ProcessId";

                // PROCESS_ID is compared against a binary parameter, so the string id is converted
                // to bytes before it is bound.
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                //Adds a new InParameter object to the command object.
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                //Executes the query and returns a System.Data.Common.DbDataReader object.
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    //check that resultant datareader is not empty.
                    if (dataReader.Read())
                    {
                        // Convert.ToInt32 accepts whatever boxed numeric type the provider returns
                        // for the count, for example a boxed 2 becomes the int 2.
                        count = Convert.ToInt32(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                // Only DbException is wrapped; cast or conversion errors from the mapping code
                // escape this handler unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return count;
        }

        /// <summary>
        /// Method to Retrieve the SubForm Types
        /// </summary>
        /// <param name="adapterId">adapter Id</param>
        /// <returns>list of sub forms</returns>
        /// <CodeReviewID>5849</CodeReviewID>
        public SubFormTypeCollection RetrieveSubFormTypes(string adapterId)
        {
            // Every path that reaches the return creates the collection first, so a successful
            // call never returns null; when no FORM_TYPE row matches the adapter, the result is an
            // empty collection.
            SubFormTypeCollection subFormTypeCollection = null;
            // The five columns are read by position 0 to 4 below, so their order here must match
            // those indexes; ORDER BY NAME makes the collection alphabetical as the database
            // collates it.
            string sqlStatement = @"SELECT ID, NAME, DESCRIPTION, FORM_PATH, FORM_TYPE 
						FROM FORM_TYPE WHERE ADAPTER_ID = @AdapterID ORDER BY NAME ASC";


            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                // ADAPTER_ID is matched as binary, so the adapter id string is converted to bytes
                // before binding.
                databaseAccessor.AddInParameter(dbCommand, "@AdapterID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(adapterId));

                // Created just before the reader opens, so an exception raised earlier leaves no
                // partial collection behind.
                subFormTypeCollection = new SubFormTypeCollection();
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // One SubFormType is produced per row, and rows are added in the order the
                    // query sorted them.
                    while (dataReader.Read())
                    {
                        SubFormType subFormType = new SubFormType();

                        // Column 0 is cast directly to byte[], so any value that is not a byte
                        // array raises InvalidCastException, which the DbException handler does
                        // not catch.
                        subFormType.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        subFormType.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        subFormType.Description = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        subFormType.FormPath = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // FORM_TYPE is read as a 32-bit integer; a value outside the Int32 range
                        // throws OverflowException.
                        subFormType.FormType = Convert.ToInt32(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        subFormTypeCollection.Add(subFormType);
                    }
                }

                return subFormTypeCollection;
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Method to Retrieve the BaseForms(Adapters) Information
        /// </summary>
        /// <returns>list of forms</returns>
        /// <CodeReviewID>5849</CodeReviewID>
        public FormTypeCollection RetrieveBaseFormTypes()
        {
            // Created before the try, so an empty ADAPTER table yields an empty collection rather
            // than null.
            FormTypeCollection formTypeCollection = new FormTypeCollection();
            // Every adapter row is read with no filter, which is why no parameters are bound to
            // this command.
            string sqlStatement = @"SELECT ID, NAME, ASSEMBLY_ID, ASSEMBLY_CLASS_NAME, ASSEMBLY_LOAD_TYPE
						FROM ADAPTER ORDER BY NAME ASC";

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {

                        FormsType formsType = new FormsType();

                        formsType.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        // Unlike RetrieveSubFormTypes, the text columns here are trimmed, so
                        // surrounding whitespace stored in NAME, ASSEMBLY_ID and
                        // ASSEMBLY_CLASS_NAME does not reach the model.
                        formsType.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        formsType.AssemblyId = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        formsType.AssemblyClassName = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        // ASSEMBLY_LOAD_TYPE is narrowed to Int16, so a stored value outside
                        // -32768 to 32767 throws OverflowException, which escapes the DbException
                        // handler.
                        formsType.AssemblyLoadType = Convert.ToInt16(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        formTypeCollection.Add(formsType);
                    }
                }
                return formTypeCollection;
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Method to Retrieve the Control Styles
        /// </summary>
        /// <param name="controlName">control Name</param>
        /// <returns>list of control styles</returns>
        /// <CodeReviewID>5849</CodeReviewID>
        public StyleCollection RetrieveControlStyles(string controlName)
        {
            StyleCollection styles = new StyleCollection();
            // The control is found by its name and linked to styles through control_style; an
            // unknown control name, or a control with no linked styles, gives an empty collection.
            string sqlStatement = @"select s.ID, s.style_name
							from control_style as cs inner join
							control as c on cs.control = c.id
							inner join style as s on cs.style = s.id
							where c.control_name = @ControlName 
							ORDER BY STYLE_NAME ASC";

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                //Retrieves a System.Data.Common.DbCommand object for the specified
                //SQL statement.

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                // The control name is bound as a string because the match is on the control_name
                // text column, not on a binary id.
                databaseAccessor.AddInParameter(dbCommand, "@ControlName", System.Data.DbType.String, controlName);
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        //populate style with values coming back from database
                        Style style = new Style();

                        // Style ids come back binary and are turned into strings the same way as
                        // the other ids in this class.
                        style.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        // Style names are trimmed before they are stored.
                        style.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                        styles.Add(style);
                    }
                }
                return styles;
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Method to Retrieve the SessionID
        /// </summary>
        /// <returns>session Id</returns>
        /// <CodeReviewID>5849</CodeReviewID>
        public string RetrieveSessionId()
        {
            // Remains empty if server_data has no rows, so callers receive string.Empty rather
            // than null.
            string sessionId = string.Empty;
            try
            {

                string sqlStatement = @"select system_session_id
							from server_data";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Each row overwrites sessionId, so if server_data ever holds several rows the
                    // last one read is returned.
                    while (dataReader.Read())
                    {
                        // system_session_id is cast to byte[] and turned into its string form.
                        sessionId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
            return sessionId;
        }           

        /// <summary>
        /// Method to Retrieve the Theme Information
        /// </summary>
        /// <param name="themeIdentity">theme Identity</param>
        /// <returns>theme</returns>
        /// <CodeReviewID>5849</CodeReviewID>
        public Theme RetrieveThemeDetails(ThemeIdentity themeIdentity)
        {
            // Only the identity object is checked here; its Id is passed to ConvertStringToByte as
            // it is.
            ArgumentValidator.ValidateForNotNull("ThemeIdentity", themeIdentity);

            // Stays null when no THEME row matches the id, so callers must handle a null result.
            Theme theme = null;

            // Nine columns are read by index 0 to 8, with STYLE_DATA at index 6 holding the theme
            // as XML; the inner join drops any theme whose CATEGORY_ID has no CATEGORY row, which
            // also returns null. Column 0 is selected but not read.
            string sqlStatement = @"SELECT THEME.ID, 
                                  THEME.NAME,
                                  CATEGORY.CATEGORY_ID,
                                  CATEGORY.Name, 
                                  THEME.LAST_MODIFIED_BY_USER, 
                                  THEME.LAST_MODIFIED_DATE_TIME,                                   
                                  THEME.STYLE_DATA, 
                                  THEME.DESCRIPTION,
                                  THEME.STYLESHEET_LOCATION
						FROM THEME AS THEME
                        INNER JOIN CATEGORY ON THEME.CATEGORY_ID = CATEGORY.CATEGORY_ID 
                        WHERE ID = @ThemeID";

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                //Retrieves a System.Data.Common.DbCommand object for the specified
                //SQL statement.

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                //Adds a new InParameter object to the command object.
                databaseAccessor.AddInParameter(dbCommand, "@ThemeID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(themeIdentity.Id));

                //Executes the query and returns a System.Data.Common.DbDataReader object.
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // ID is the match key, so one row is expected; if several came back, each
                    // would replace theme and the last one would be returned.
                    while (dataReader.Read())
                    {
                        // This blank Theme is kept only when STYLE_DATA is NULL; otherwise the
                        // deserialized object replaces it.
                        theme = new Theme();

                        //chk the column value of style data from db
                        if (!dataReader.IsDBNull(6))
                        {
                            // When STYLE_DATA exists the whole Theme is rebuilt from its XML.
                            // Identity and category are then always overwritten from the row,
                            // while user, date, description and stylesheet location are
                            // overwritten only when their columns are non-null, so otherwise the
                            // XML values remain.
                            theme = (Theme)XmlConverter.ConvertFromXml(Convert.ToString(dataReader.GetColumnValue(6), 
                                CultureInfo.InvariantCulture), typeof(Theme));
                        }
              
                        theme.ThemeIdentity = new ThemeIdentity();
                        // The id is copied from the argument rather than read from column 0, so
                        // the returned identity keeps the caller's string form of the id.
                        theme.ThemeIdentity.Id = themeIdentity.Id;
                        theme.ThemeIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        theme.CategoryIdentity = new CategoryIdentity();
                        // CATEGORY_ID is binary in the row and is converted to a string for the
                        // model.
                        theme.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(2));
                        theme.CategoryIdentity.Name = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        if (!dataReader.IsDBNull(4))
                        {
                            // A ResourceIdentity is created only when LAST_MODIFIED_BY_USER is
                            // present; it holds the stored name with AutomaticallyPopulate set to
                            // false.
                            theme.LastModifiedUser = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                            theme.LastModifiedUser.AutomaticallyPopulate = false;
                            theme.LastModifiedUser.Name = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            // The stored date is converted with the invariant culture, so a string
                            // value would be parsed the same way on any thread culture.
                            theme.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            theme.Description = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            // The stylesheet location, read from index 8, is stored as the theme's
                            // default associated stylesheet location.
                            theme.DefaultAssociatedStyleSheetLocation = Convert.ToString(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        }
                    }
                }

                return theme;
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Method to GetThemes Info for the given themeIds
        /// If getAll is true, returns all the themes available
        /// </summary>
        /// <param name="themeIds">themes</param>
        /// <param name="getAll">bool</param>
        /// <returns>list of Themes</returns>
        /// <CodeReviewID>5849</CodeReviewID>
        public ThemeCollection GetThemes(DalsaTix.Core.Model.StringCollection themeIds, bool getAll)
        {

            // themeIds must be non-null even when getAll is true, although the list is then
            // ignored.
            ArgumentValidator.ValidateForNotNull("themeIds", themeIds);

            // Returned empty by the early exit below, and otherwise filled once per row read.
            ThemeCollection themeCollection = new ThemeCollection();
            //Category name is also required for the search forms. So, the select command is modified accordinly.

            string sqlStatement = @"SELECT THEME.ID, THEME.NAME, THEME.CATEGORY_ID, CATEGORY.NAME,
							LAST_MODIFIED_BY_USER, LAST_MODIFIED_DATE_TIME, STYLESHEET_LOCATION, THEME.DESCRIPTION, THEME.STYLE_DATA							
                            FROM THEME INNER JOIN CATEGORY ON THEME.CATEGORY_ID = CATEGORY.CATEGORY_ID ";

            // Without getAll, an empty id list returns at once; this also prevents building "WHERE
            // ID IN ()", which SQL Server rejects as a syntax error.
            if (!getAll && themeIds.Count == 0)
            {
                return themeCollection;
            }

            if (!getAll)
            {
                // One named placeholder is built per id by position: for three ids the clause
                // becomes " WHERE ID IN (@ThemeId0, @ThemeId1, @ThemeId2)".
                System.Collections.Generic.List<string> themeIdParameters = new System.Collections.Generic.List<string>();
                for (int index = 0; index < themeIds.Count; index++)
                {
                    themeIdParameters.Add("@ThemeId" + index.ToString(CultureInfo.InvariantCulture));
                }
                // Only placeholders are concatenated into the SQL; the id values themselves are
                // bound as parameters further down.
                sqlStatement = sqlStatement + " WHERE ID IN (" + string.Join(", ", themeIdParameters) + ")";
            }
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                //Retrieves a System.Data.Common.DbCommand object for the specified
                //SQL statement.
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                if (!getAll)
                {
                    // These names must be built exactly as above so each placeholder receives its
                    // id, for example @ThemeId1 gets themeIds[1].
                    for (int index = 0; index < themeIds.Count; index++)
                    {
                        // IN matches each theme once, so duplicate ids do not produce duplicate
                        // themes; with no ORDER BY, result order is whatever the database returns,
                        // not the order of themeIds.
                        databaseAccessor.AddInParameter(dbCommand, "@ThemeId" + index.ToString(CultureInfo.InvariantCulture), System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(themeIds[index]));
                    }
                }
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        // The blank Theme stands when STYLE_DATA is NULL, just as in
                        // RetrieveThemeDetails.
                        Theme theme = new Theme();
                        // Column positions differ from RetrieveThemeDetails: here stylesheet
                        // location is 6, description 7 and STYLE_DATA 8, matching the SELECT list
                        // of this query.
                        if (!dataReader.IsDBNull(8))
                        {
                            theme = (Theme)XmlConverter.ConvertFromXml(Convert.ToString(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture), 
                                typeof(Theme));
                        }
                        theme.ThemeIdentity = new ThemeIdentity();
                        // Each row may be a different theme, so the id is taken from column 0
                        // rather than from an argument.
                        theme.ThemeIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        theme.ThemeIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        theme.CategoryIdentity = new CategoryIdentity();
                        theme.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(2));
                        theme.CategoryIdentity.Name = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        // Optional columns are applied only when non-null, so values carried in
                        // the XML survive when the corresponding column is empty.
                        if (!dataReader.IsDBNull(4))
                        {
                            theme.LastModifiedUser = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                            theme.LastModifiedUser.AutomaticallyPopulate = false;
                            theme.LastModifiedUser.Name = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }

                        if (!dataReader.IsDBNull(5))
                        {
                            theme.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            theme.DefaultAssociatedStyleSheetLocation = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            theme.Description = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        }
                        // One theme is added per row read.
                        themeCollection.Add(theme);
                    }
                }

                return themeCollection;
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Method to GetThemeIdentities based on the filter
        /// </summary>
        /// <param name="resourceId">string</param>
        /// <param name="filter">theme filter</param>
        /// <returns>list of theme identity</returns>
        /// <CodeReviewID>5849</CodeReviewID>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "It is ok for now")]
        public ThemeIdentityCollection GetThemeIdentities(string resourceId, ThemeFilter filter)
        {
            // The filter, its Category and the Category Id must all be non-null because the
            // category id decides the shape of the SQL; resourceId is not checked here.
            ArgumentValidator.ValidateForNotNull("filter", filter);
            ArgumentValidator.ValidateForNotNull("filter Category", filter.Category);
            ArgumentValidator.ValidateForNotNull("filter CategoryID", filter.Category.Id);
            // Returned empty when the resource has no access to any matching theme.
            ThemeIdentityCollection themes = new ThemeIdentityCollection();
            try
            {

                // A theme qualifies when CATEGORY_ACCESS lists the resource directly or lists any
                // group whose GROUP_MEMBERS row names the resource as a member. DISTINCT collapses
                // repeats: a theme reachable directly and through two groups would otherwise
                // appear three times.
                string sqlStatement = @"SELECT DISTINCT ID, NAME 
                            FROM THEME TH, CATEGORY_ACCESS CA 
                            WHERE TH.CATEGORY_ID = CA.CATEGORY_ID 
                                AND (
		                                CA.RESOURCE_ID = @ResourceId OR CA.RESOURCE_ID IN (
			                                SELECT GROUP_RESOURCE_ID 
			                                FROM GROUP_MEMBERS  
			                                WHERE MEMBER_RESOURCE_ID = @ResourceId)
	                                ) ";
                // For the fixed category id constant no category condition is added, so themes of
                // every accessible category are returned; any other id narrows results to that
                // category. This comparison ignores case.
                if (String.Compare(filter.Category.Id, "DF6F07856D1D47BBB68F35901162EAD1", StringComparison.OrdinalIgnoreCase)!=0)
                {
                    sqlStatement += " AND TH.CATEGORY_ID = @CategoryId ";
                }
                // ORDER BY is appended last so that it follows the optional category condition.
                sqlStatement += " ORDER BY NAME ASC ";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                //Retrieves a System.Data.Common.DbCommand object for the specified
                //SQL statement.

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                //Adds a new InParameter object to the command object.
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                // The category id is bound as binary only when it differs from the constant;
                // @ResourceId, used twice in the SQL, is bound once above.
                if (filter.Category.Id != "DF6F07856D1D47BBB68F35901162EAD1")
                {
                    databaseAccessor.AddInParameter(dbCommand, "@CategoryID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(filter.Category.Id));
                }

                //Executes the query and returns a System.Data.Common.DbDataReader object.
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Each row becomes a ThemeIdentity of id and name only; no style data is read
                    // by this query.
                    while (dataReader.Read())
                    {
                        ThemeIdentity theme = new ThemeIdentity();
                        // THEME ID is binary and is turned into its string form here.
                        theme.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        theme.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        themes.Add(theme);
                    }
                }

                return themes;
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Method to Retrieve the Themes Information
        /// </summary>
        /// <param name="filter">theme filter</param>
        /// <returns>theme collection</returns>
        /// <CodeReviewID>5849</CodeReviewID>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "It is ok for now")]
        public ThemeCollection RetrieveThemes(ThemeFilter filter)
        {
            // The category id must be non-null because it is compared with the constant three
            // times below.
            ArgumentValidator.ValidateForNotNull("filter", filter);
            ArgumentValidator.ValidateForNotNull("filter Category", filter.Category);
            ArgumentValidator.ValidateForNotNull("filter CategoryID", filter.Category.Id);

            // Stays empty when the selected category holds no themes.
            ThemeCollection themesColl = new ThemeCollection();
            // This query does not join CATEGORY. Each theme's category is taken from the filter
            // rather than from the row, except for the all-categories id, where the row's
            // CATEGORY_ID is used.
            string sqlStatement = @"SELECT ID, NAME, CATEGORY_ID, LAST_MODIFIED_BY_USER, LAST_MODIFIED_DATE_TIME, STYLE_DATA, DESCRIPTION, STYLESHEET_LOCATION                         
						FROM THEME {0} ORDER BY NAME ASC";

            try
            {
                // One accessor serves the whole call, and the statement is finished before the
                // command is built from it.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);

                // The {0} placeholder is filled with either the WHERE clause or an empty string;
                // string.Format requires that the SQL holds no other braces, or it throws
                // FormatException.
                if (filter.Category.Id != "DF6F07856D1D47BBB68F35901162EAD1")
                {
                    sqlStatement = string.Format(CultureInfo.InvariantCulture,sqlStatement, "WHERE CATEGORY_ID = @CategoryID");

                }
                else
                {
                    // With the constant id the statement becomes "FROM THEME  ORDER BY NAME ASC",
                    // reading every theme.
                    sqlStatement = string.Format(CultureInfo.InvariantCulture,sqlStatement, string.Empty);
                }

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                // The parameter is bound under the same condition that added the WHERE clause, so
                // the placeholder and its value always go together.
                if (filter.Category.Id != "DF6F07856D1D47BBB68F35901162EAD1")
                {
                    databaseAccessor.AddInParameter(dbCommand, "@CategoryID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(filter.Category.Id));
                }

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        Theme theme = new Theme();

                        if (!dataReader.IsDBNull(5))
                        {
                            // STYLE_DATA is at index 5 in this query, and the XML rebuilds the
                            // Theme before the row's columns are applied.
                            theme = (Theme)XmlConverter.ConvertFromXml(Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture), typeof(Theme));
                        }
                   
                        theme.ThemeIdentity = new ThemeIdentity();
                        theme.ThemeIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        theme.ThemeIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        theme.CategoryIdentity = new CategoryIdentity();
                        // For the constant id only Id is filled from column 2, so
                        // CategoryIdentity.Name is left unset in that case.
                        if (filter.Category.Id != "DF6F07856D1D47BBB68F35901162EAD1")
                        {
                            theme.CategoryIdentity = filter.Category;
                        }
                        else
                        {
                            theme.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(2));
                        }

                        // Null is tested by comparing with DBNull.Value rather than IsDBNull;
                        // either way an absent user leaves LastModifiedUser as the XML or the
                        // default left it.
                        if (dataReader.GetColumnValue(3) != DBNull.Value)
                        {
                            theme.LastModifiedUser = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                            theme.LastModifiedUser.Name = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            theme.LastModifiedUser.AutomaticallyPopulate = false;
                        }

                        if (dataReader.GetColumnValue(4) != DBNull.Value)
                        {
                            // The modification date is set only when the column is non-null.
                            theme.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }

                        if (!dataReader.IsDBNull(6))
                        {
                            theme.Description = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            theme.DefaultAssociatedStyleSheetLocation = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        }

                        // Themes are added in NAME order, as the query sorts them.
                        themesColl.Add(theme);
                    }
                }

                return themesColl;
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Method to Retrieve the Solution Id
        /// </summary>
        /// <param name="solutionName">solution Name</param>
        /// <returns>solution Id</returns>
        /// <CodeReviewID>5849</CodeReviewID>
        public int RetrieveSolutionId(string solutionName)
        {
            // Returns 0 when no SOLUTION row has the given name.
            int solutionId = default(int);
            string sqlStatement = "SELECT ID FROM SOLUTION WHERE NAME = @SolutionName";

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                // The name is bound as a string and matched by equality, under the database's
                // collation rules.
                databaseAccessor.AddInParameter(dbCommand, "@SolutionName", System.Data.DbType.String, solutionName);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Each row overwrites solutionId, so if several solutions share the name, the
                    // last one read wins.
                    while (dataReader.Read())
                    {
                        // ID is read as a 32-bit integer, unlike the binary ids used elsewhere in
                        // this class.
                        solutionId = Convert.ToInt32(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }

                return solutionId;
            }
            catch (System.Data.Common.DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
            }
        }

        /// <summary>
        /// Method to Retrieve the SolutionAssociatedProcessesInfo
        /// </summary>
        /// <returns>solutionAssociatedProcessesInfo</returns>
        /// <CodeReviewID>5849</CodeReviewID>
        public StringCollection GetSolutionAssociatedProcessesInfo(string siteId)
        {
            // siteId must be non-null and non-empty before it is converted to a binary parameter.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("siteId", siteId);           


            // One process id is added per SITE_PROCESS row; duplicates are kept, and without ORDER
            // BY the order is whatever the database returns.
            StringCollection processIds = new StringCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                string sqlSelectStatement = "SELECT S.PROCESS_ID FROM SITE_PROCESS S WHERE SITE_ID = @SiteId";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlSelectStatement);
                databaseAccessor.AddInParameter(dbCommand, "@SiteId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(siteId));

                using (DatabaseReader datareader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (datareader.Read())
                    {
                        // PROCESS_ID is binary and is turned into its string form before it is
                        // added.
                        string processId = BinaryConverter.ConvertByteToString((byte[])datareader.GetColumnValue(0));
                        processIds.Add(processId);
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
            // An empty collection is returned when the site has no linked processes.
            return processIds;
        }

        /// <summary>
        /// Method to check whether the businessRule is in use or not.
        /// </summary>
        /// <param name="businessRuleIdentity">BusinessRule Identity</param>
        /// <returns>business rule user status</returns>
        /// <CodeReviewID>5849</CodeReviewID>
        public bool IsBusinessRuleInUse(DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity businessRuleIdentity)
        {
            // Both the identity and its Id are required before the reference count is queried.
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("businessRuleId", businessRuleIdentity.Id);

            bool isInUse = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);

                // The count covers every FORM_REFERENCE row with this reference id and type, so a
                // rule referenced by several forms is counted once per reference row.
                string sqlStatement = @" SELECT COUNT(*) FROM FORM_REFERENCE 
                            WHERE REF_TYPE = @RefType
                            AND REF_ID = @RefId";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                databaseAccessor.AddInParameter(dbCommand, "@RefId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(businessRuleIdentity.Id));
                // The ref type is bound as the Int16 value 0; the parameters are bound by name, so
                // adding them in a different order from the SQL does not matter.
                databaseAccessor.AddInParameter(dbCommand, "@RefType", System.Data.DbType.Int16, (short)0);

                int iCount = 0;
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // COUNT(*) always yields one row, so this single Read picks up the count.
                    if (dbReader.Read())
                    {
                        iCount = Convert.ToInt32(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }

                // Any positive count means in use: two referencing rows give iCount 2 and the
                // method returns true, while 0 leaves false.
                if (iCount > 0)
                {
                    isInUse = true;
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return isInUse;            
        }

        #endregion
    }
}
