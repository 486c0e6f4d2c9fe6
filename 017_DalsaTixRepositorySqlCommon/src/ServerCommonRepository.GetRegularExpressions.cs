/*
 * Reads configuration records for the server repository from the main database: navigation menus,
 * checklist template summaries, calendar time categories, site languages, regular expressions,
 * field formatters and global field validators. Each method opens a DatabaseAccessor on
 * MainDBConnectionString, builds a SQL text command and binds its inputs as parameters. It then
 * maps each reader row into a model object by column position. Binary key columns are turned into
 * strings with BinaryConverter when read, and string ids are turned back into bytes when bound. A
 * DbException raised inside each try block is rethrown as a system exception with
 * ErrorCode.DatabaseError, while other exceptions pass through unchanged.
 */
using System;
using System.Data;
using System.Globalization;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Text;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model; 
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Forms;

namespace DalsaTix.Repository.SqlCommon
{
	public partial class ServerCommonRepository : BaseRepository, IServerRepository
	{
        #region IServerRepository Members

        /// <summary>
        ///  Retrieves navigation menu for the provided identifier, if a record is not found an null the value is returned
        /// </summary>
        /// <param name="navigationMenuIdentity">The '<see cref="NavigationMenuIdentity"/>' object which embodies the unique id of the navigation.</param>
        /// <param name="getConfiguredLanguages">Indicates if the configured languages should be fetched.</param>
        /// <returns>A '<see cref="NavigationMenu"/>' instance.</returns>
        public NavigationMenu GetNavigationMenu(NavigationMenuIdentity navigationMenuIdentity, bool getConfiguredLanguages = false)
        {
            // Both the identity and its Id must be present, because the Id is converted to bytes
            // and bound as the only filter of the query.
            ArgumentValidator.ValidateForNotNull("navigationMenuIdentity", navigationMenuIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("navigationMenuId", navigationMenuIdentity.Id);

            // Stays null when no row matches, and that null is what the caller receives.
            NavigationMenu navigationMenu = null;

            try
            {
                // The column positions in this SELECT are the indexes read below, so CATEGORY_NAME
                // is index 8 even though it is mapped next to the category id; adding or
                // reordering columns means updating every GetColumnValue index.
                string query = @"SELECT NAV_ID, NAVIGATION.NAME, NAVIGATION.CATEGORY_ID, NAV_CONTROL_ID, NAVIGATION_DATA, LAST_MODIFIED_DATE_TIME, INTERNAL_MODIFIED_DATE_TIME,
							LAST_MODIFIED_BY_USER, C.NAME AS CATEGORY_NAME FROM NAVIGATION
                            INNER JOIN CATEGORY C ON C.CATEGORY_ID = NAVIGATION.CATEGORY_ID
                            WHERE NAV_ID = @NavigationId";

                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand command = db.GetSqlStringCommand(query);

                // NAV_ID is compared as binary, so the string id is converted to bytes before
                // binding.
                db.AddInParameter(command, "@NavigationId", DbType.Binary, BinaryConverter.ConvertStringToByte(navigationMenuIdentity.Id));

                using (DatabaseReader reader = db.ExecuteReader(command))
                {
                    // Written as a loop, so if more than one row came back, each later row would
                    // replace the menu built from the earlier one and only the last would be
                    // returned.
                    while (reader.Read())
                    {
                        navigationMenu = new NavigationMenu();

                        // NAV_ID and CATEGORY_ID come back as byte arrays and are stored in their
                        // string form, the reverse of the conversion used for the parameter.
                        navigationMenu.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        navigationMenu.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        navigationMenu.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                        navigationMenu.Category.Name = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture);

                        navigationMenu.Control.Id = Convert.ToInt32(reader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        string storedGzippedData = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // The NAVIGATION_DATA text is deserialized by XmlConverter into a
                        // treenodeentity tree that becomes the menu's NavigationData.
                        navigationMenu.NavigationData = (treenodeentity)XmlConverter.ConvertFromXml(storedGzippedData, typeof(treenodeentity));

                        // Guards the index into the tree: only when a root node list exists, holds
                        // at least one entry and that first entry has a child list are those
                        // children handed on.
                        if (navigationMenu.NavigationData.treenode != null && 
                                navigationMenu.NavigationData.treenode.Count > 0 &&
                                    navigationMenu.NavigationData.treenode[0].nodes != null)
                        {
                            // Only the children of the first root node are passed to
                            // UpdateSolutionFormName; any further root nodes are left as read.
                            this.UpdateSolutionFormName(navigationMenu.NavigationData.treenode[0].nodes);
                        }

                        navigationMenu.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                         
                        navigationMenu.InternalModifiedDate = Convert.ToDateTime(reader.GetColumnValue(6), CultureInfo.InvariantCulture);

                        // Automatic population is switched off before the name from the row is
                        // set, so the stored last-modified user name is what the returned menu
                        // carries.
                        navigationMenu.LastModifiedUser.AutomaticallyPopulate = false;
                        navigationMenu.LastModifiedUser.Name = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);

                    }
                }
            }
            catch (DbException dbEx)
            {
                // Only DbException is wrapped here; failures from the XML conversion or the casts
                // propagate as they are.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }

            // Runs after the reader is disposed and outside the try, so a database failure inside
            // GetConfiguredLanguages is not wrapped by this method's catch; it is skipped when no
            // menu was found, and the lookup uses the menu id with version 0.
            if (getConfiguredLanguages && navigationMenu != null)
                navigationMenu.ConfiguredLanguages = GetConfiguredLanguages(new LocalisationIdentity { Id = navigationMenuIdentity.Id, Version = 0 });

            return navigationMenu;
        }

        /// <summary>
        /// Gets a list of summaries with the essential checklist item information that is always required.
        /// </summary>
        /// <returns>Checklist item identity collection.</returns>
        public ChecklistItemIdentityCollection GetChecklistSummaries()
        {
            // Created before the query runs, so an empty template table yields an empty collection
            // rather than null.
            ChecklistItemIdentityCollection checklistItemIdentityCollection = new ChecklistItemIdentityCollection();
            try
            {
                // The NOLOCK table hint reads without taking shared locks, so rows being changed
                // by other transactions can be seen; the results are sorted by DISPLAY_TEXT.
                StringBuilder strQuery = new StringBuilder(@"SELECT NAME, DISPLAY_TEXT FROM CHECKLIST_TEMPLATE WITH (NOLOCK)
                            ORDER BY DISPLAY_TEXT ASC");

                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand command = db.GetSqlStringCommand(strQuery.ToString());

                using (DatabaseReader reader = db.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        ChecklistItemIdentity checklistItemIdentity = new ChecklistItemIdentity();
                        // Each entry carries only the NAME column, converted from bytes, as its
                        // Id; the cast requires that column to hold binary data.
                        checklistItemIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));

                        checklistItemIdentityCollection.Add(checklistItemIdentity);
                    }
                }

                return checklistItemIdentityCollection;
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        /// <summary>
        /// Retrieves time category based on category name.
        /// </summary>
        /// <param name="timeCategory">TimeCategory reference object.</param>
        /// <returns>Returns Time category object.</returns>
        public TimeCategory GetTimeCategory(TimeCategoryEntity timeCategory)
        {
            // Only the argument itself is checked; its Id is bound as a 32-bit integer as it
            // stands.
            ArgumentValidator.ValidateForNotNull("timeCategory", timeCategory);

            string strQuery = string.Empty;
            TimeCategory timeCategoryInfo = null;
            try
            {
                strQuery = @" SELECT NAME, DEBIT_OR_CREDIT, CATEGORY, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID 
						 FROM CALENDAR_TIME_CATEGORY WHERE TIME_CATEGORY_ID = @TimeCategoryID";

                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand command = db.GetSqlStringCommand(strQuery.ToString());

                db.AddInParameter(command, "@TimeCategoryId", DbType.Int32, timeCategory.Id);

                using (DatabaseReader reader = db.ExecuteReader(command))
                {
                    // A reader with no columns is reported as a gateway error rather than as an
                    // empty result; this exception is not a DbException, so it leaves the method
                    // without being rewrapped.
                    if (reader.FieldCount <= 0)
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.GatewayError, null);
                    }

                    // Only the first row is read, and when there is none the method returns null.
                    if (reader.Read())
                    {
                        timeCategoryInfo = new TimeCategory();

                        // Setting Time Category ID
                        timeCategoryInfo.Id = timeCategory.Id;
                        timeCategoryInfo.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // DEBIT_OR_CREDIT and CATEGORY are narrowed to Int16, so stored values
                        // must lie between -32768 and 32767 or Convert throws an
                        // OverflowException.
                        timeCategoryInfo.DebitOrCredit = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        timeCategoryInfo.Category = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        timeCategoryInfo.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(3),
                            CultureInfo.InvariantCulture);

                        // LAST_MODIFIED_RESOURCE_ID is binary and is kept in its string form; a
                        // database NULL here would fail the byte array cast.
                        timeCategoryInfo.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                    }

                    return timeCategoryInfo;
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        /// <summary>
        /// Retrieves the full list of configured time categories
        /// </summary>
        /// <returns>A '<see cref="TimeCategoryCollection"/>' instance</returns>
        public TimeCategoryCollection GetTimeCategories()
        {
            // Returned as is when the table is empty, so callers always get a collection.
            TimeCategoryCollection timeCategoryCollection = new TimeCategoryCollection();
            string strQuery = string.Empty;

            try
            {
                // Sorted by NAME, so the collection comes back in name order; the indexes read
                // below follow this column list.
                strQuery = @"SELECT TIME_CATEGORY_ID, NAME, DEBIT_OR_CREDIT, CATEGORY, LAST_MODIFIED_DATE,
						LAST_MODIFIED_RESOURCE_ID FROM CALENDAR_TIME_CATEGORY
						ORDER BY NAME";

                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand command = db.GetSqlStringCommand(strQuery.ToString());

                using (DatabaseReader reader = db.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        TimeCategory timeCategory = new TimeCategory();
                        // Unlike GetTimeCategory, the id comes from the row at index 0, which
                        // moves every other column one position to the right.
                        timeCategory.Id = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        timeCategory.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        timeCategory.DebitOrCredit = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        timeCategory.Category = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        timeCategory.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        timeCategory.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[]) reader.GetColumnValue(5));

                        timeCategoryCollection.Add(timeCategory);
                    }
                }

                return timeCategoryCollection;
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        /// <summary>
        /// Retrieves site languages.
        /// </summary>
        /// <param name="siteId">Site identifier.</param>
        /// <returns>Returns site language collection.</returns>
        public SiteLanguageCollection RetrieveSiteLanguages(int siteId)
        {
            // An unknown site id leaves this collection empty rather than raising an error.
            SiteLanguageCollection siteLanguageCollection = new SiteLanguageCollection();
            try
            {
                // The site id is bound as a parameter, so the same command text serves every site.
                StringBuilder strQuery = new StringBuilder(@"SELECT SITE_ID, LANGUAGE, NEUTRAL FROM SITE_LANGUAGE WHERE SITE_ID = @SiteId");

                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand command = db.GetSqlStringCommand(strQuery.ToString());

                db.AddInParameter(command, "@SiteId", DbType.Int32, siteId);

                using (DatabaseReader reader = db.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        SiteLanguage siteLanguage = new SiteLanguage();
                        siteLanguage.Language = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // Only a stored NEUTRAL value of exactly 1 marks the language as neutral;
                        // 0, 2 or any other number gives false.
                        siteLanguage.IsNeutral = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture) == 1;

                        siteLanguageCollection.Add(siteLanguage);
                    }
                }

                return siteLanguageCollection;
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        /// <summary>
        /// Gets the list of regular expressions
        /// </summary>
        /// <returns>A '<see cref="RegularExpressionCollection"/>' instance</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public RegularExpressionCollection GetRegularExpressions()
        {
            RegularExpressionCollection regularExpressionСollection = new RegularExpressionCollection();
            string strQuery = string.Empty;

            try
            {
                // There is no filter, so every stored regular expression is returned, sorted by
                // name.
                strQuery = @"SELECT ID, NAME, EXPRESSION FROM REGULAR_EXPRESSION ORDER BY NAME ASC";

                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand command = db.GetSqlStringCommand(strQuery.ToString());

                using (DatabaseReader reader = db.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        RegularExpression regularExpression = new RegularExpression();
                        // ID is binary and kept in its string form, while NAME and EXPRESSION are
                        // read as text.
                        regularExpression.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        regularExpression.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        regularExpression.Expression = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        regularExpressionСollection.Add(regularExpression);
                    }
                }

                return regularExpressionСollection;
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        /// <summary>
        /// Gets the list of regular expressions given the list of regular expression unique identifier.
        /// </summary>
        /// <param name="regularExpressionIds">The list of '<see cref="StringCollection"/>' regular expression unique identifier.</param>
        /// <returns>A '<see cref="RegularExpressionCollection"/>' instance.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public RegularExpressionCollection GetRegularExpressions(StringCollection regularExpressionIds)
        {
            // A null collection is rejected, but an empty one is accepted and handled below
            // without a query.
            ArgumentValidator.ValidateForNotNull("regularExpressionIds", regularExpressionIds);

            RegularExpressionCollection regularExpressionСollection = new RegularExpressionCollection();
            string strQuery = string.Empty;

            try
            {
                // Builds one placeholder per id so each value is bound as a parameter instead of
                // being pasted into the SQL; for three ids the text becomes "@Id0, @Id1, @Id2".
                StringBuilder idParameters = new StringBuilder();
                int parameterIndex = 0;
                foreach (string regularExpressionId in regularExpressionIds)
                {
                    // A separator goes before every placeholder except the first, so the list has
                    // no leading or trailing comma.
                    if (parameterIndex > 0)
                    {
                        idParameters.Append(", ");
                    }

                    idParameters.Append("@Id").Append(parameterIndex.ToString(CultureInfo.InvariantCulture));
                    parameterIndex++;
                }

                // With no ids the IN list would be empty, so the empty collection is returned
                // without contacting the database.
                if (parameterIndex == 0)
                {
                    return regularExpressionСollection;
                }

                // Only the generated placeholder names are concatenated into the SQL, never the id
                // values themselves.
                strQuery = @"SELECT ID, NAME, EXPRESSION FROM REGULAR_EXPRESSION WHERE ID IN (" + idParameters.ToString() + ") ORDER BY NAME ASC";

                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand command = db.GetSqlStringCommand(strQuery.ToString());

                // The counter restarts at 0 and the ids are enumerated again in the same order, so
                // each value is bound to the placeholder built for it; for example the second id
                // is bound to @Id1.
                parameterIndex = 0;
                foreach (string regularExpressionId in regularExpressionIds)
                {
                    // Each id is converted to bytes to match the binary ID column.
                    db.AddInParameter(command, "@Id" + parameterIndex.ToString(CultureInfo.InvariantCulture), DbType.Binary, BinaryConverter.ConvertStringToByte(regularExpressionId));
                    parameterIndex++;
                }
 
                // Rows come back in NAME order, not in the order the ids were given; ids with no
                // matching row are simply absent, and an id listed twice still matches its row
                // only once.
                using (DatabaseReader reader = db.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        RegularExpression regularExpression = new RegularExpression();
                        regularExpression.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        regularExpression.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        regularExpression.Expression = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        regularExpressionСollection.Add(regularExpression);
                    }
                }

                return regularExpressionСollection;
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        /// <summary>
        /// Gets the regular expressions given the regular expression identity
        /// </summary>
        /// <param name="regularExpressionIdentity">The '<see cref="RegularExpressionIdentity"/>' object.</param>
        /// <returns>A '<see cref="RegularExpression"/>' instance.</returns>
        public RegularExpression GetRegularExpression(RegularExpressionIdentity regularExpressionIdentity)
        {
            // Only the identity object is checked here; the check that it names something comes
            // after the accessor is created.
            ArgumentValidator.ValidateForNotNull("regularExpressionIdentity", regularExpressionIdentity);

            RegularExpression regularExpression = null; 
            string strQuery = string.Empty;

            try
            {
                // The WHERE clause is left open and is completed below with exactly one condition.
                strQuery = @"SELECT ID, NAME, EXPRESSION FROM REGULAR_EXPRESSION  WHERE ";

                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);
                // At least one of Id or Name must be set; with neither, a user exception with
                // BadRequest is thrown, and because it is not a DbException it is not rewrapped.
                if (string.IsNullOrEmpty(regularExpressionIdentity.Id) && string.IsNullOrEmpty(regularExpressionIdentity.Name))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.BadRequest);
                }

                // Id takes precedence: the name is used only when the id is null or empty; an Id
                // of "" with Name "Email" gives "WHERE  NAME = @Name".
                strQuery += string.IsNullOrEmpty(regularExpressionIdentity.Id) ? " NAME = @Name" : " ID = @Id";

                DatabaseCommand command = db.GetSqlStringCommand(strQuery.ToString());

                // Tests the same condition as the clause above, so the parameter that is bound
                // always matches the placeholder in the SQL.
                if (string.IsNullOrEmpty(regularExpressionIdentity.Id))
                {
                    db.AddInParameter(command, "@Name", DbType.String, regularExpressionIdentity.Name);
                }
                else
                {
                    db.AddInParameter(command, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(regularExpressionIdentity.Id));
                }

                using (DatabaseReader reader = db.ExecuteReader(command))
                {
                    // If several rows match, such as more than one with the same name, the last
                    // row read is returned; with no match the result stays null.
                    while (reader.Read())
                    {
                        regularExpression = new RegularExpression();
                        regularExpression.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        regularExpression.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        regularExpression.Expression = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }
                }

                return regularExpression;
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        /// <summary>
        /// Gets the list of field formatters configured for the '<see cref="Category"/>' at the
        /// given '<see cref="CategoryIdentity"/>'.
        /// </summary>
        /// <param name="categoryIdentity">The '<see cref="CategoryIdentity"/>' reference.</param>
        /// <returns>A '<see cref="FormatterSummary"/>' instance.</returns>
        public FormatterSummaryCollection GetFieldFormatters(CategoryIdentity categoryIdentity)
        {
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
            // The category Id must be non-empty because it decides below whether a filter is
            // applied at all.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", categoryIdentity.Id);

            FormatterSummaryCollection fieldFormatters = new FormatterSummaryCollection();
            string strQuery = string.Empty;

            try
            {
                strQuery = @"SELECT ID, NAME, FORMATTER_TYPE FROM FIELD_FORMATTER";

                // Records whether the WHERE clause was added, so the @Id parameter is bound only
                // when the SQL refers to it.
                bool isAll = true;
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);
                // When the category id equals this fixed id, compared ordinally and ignoring case,
                // no category filter is added and formatters from every category are returned; any
                // other id limits the rows to that CATEGORY_ID.
                if (string.Compare(categoryIdentity.Id, "DF6F07856D1D47BBB68F35901162EAD1", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    strQuery += " WHERE CATEGORY_ID = @Id";
                    isAll = false;
                }

                // ORDER BY is appended after the optional WHERE, so the SQL stays valid in both
                // forms.
                strQuery += " ORDER BY NAME";

                DatabaseCommand command = db.GetSqlStringCommand(strQuery.ToString());

                if (!isAll)
                {
                    db.AddInParameter(command, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryIdentity.Id));
                }

                using (DatabaseReader reader = db.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        FormatterIdentity formatterIdentity = new FormatterIdentity();
                        formatterIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        formatterIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        // Each row becomes a summary made of the formatter identity and its
                        // FORMATTER_TYPE narrowed to Int16.
                        fieldFormatters.Add(new FormatterSummary
                        {
                            Identity = formatterIdentity,
                            FormatterType = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture)
                        });
                    }
                }

                return fieldFormatters;
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        /// <summary>
        /// Gets the global field validator whose unique identifier or Name is specified. At least one of the 
        /// two properties in the '<see cref="ValidatorIdentity"/>' object must be specified.
        /// Id takes precedence over Name, if both are specified.
        /// </summary>
        /// <param name="validatorIdentity">The '<see cref="ValidatorIdentity"/>' object.</param>
        /// <returns>A '<see cref="GlobalFieldValidator"/>' instance.</returns>
        public GlobalFieldValidator GetFieldValidator(ValidatorIdentity validatorIdentity)
        {
            ArgumentValidator.ValidateForNotNull("validatorIdentity", validatorIdentity);

            // When both Id and Name are null or whitespace, the trimmed Id is null or empty at
            // this point, so it goes through the not-null-or-empty check with "Id" as the reported
            // argument name.
            if (string.IsNullOrWhiteSpace(validatorIdentity.Id) && string.IsNullOrWhiteSpace(validatorIdentity.Name))
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", validatorIdentity.Id == null ? null : validatorIdentity.Id.Trim());
            }

            // Created up front and returned even if no row matches, so a missing validator comes
            // back as an object with no identity set, not as null.
            GlobalFieldValidator globalFieldValidator = new GlobalFieldValidator();
            string strQuery = string.Empty;

            try
            {
                // The left outer join keeps a validator row even when LAST_MODIFIED_USER has no
                // matching AW_RESOURCE row; RESOURCE_NAME at index 7 then comes back as a database
                // NULL.
                strQuery = @"SELECT FIELD_VALIDATOR.ID, FIELD_VALIDATOR.NAME, FIELD_VALIDATOR.DATA_XML, FIELD_VALIDATOR.CATEGORY_ID, FIELD_VALIDATOR.LAST_MODIFIED_DATE, FIELD_VALIDATOR.LAST_MODIFIED_USER, FIELD_VALIDATOR.VALIDATOR_TYPE, RESOURCE.RESOURCE_NAME FROM FIELD_VALIDATOR LEFT OUTER JOIN AW_RESOURCE RESOURCE ON RESOURCE.RESOURCE_ID = FIELD_VALIDATOR.LAST_MODIFIED_USER ";
                // Id wins when both are set, as the summary states; the same test order is
                // repeated when binding parameters below so the placeholder and the bound
                // parameter agree.
                if (!string.IsNullOrWhiteSpace(validatorIdentity.Id))
                {
                    strQuery += "WHERE FIELD_VALIDATOR.ID = @Id";
                }
                else if (!string.IsNullOrWhiteSpace(validatorIdentity.Name))
                {
                    strQuery += "WHERE FIELD_VALIDATOR.NAME = @Name";
                }

                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand command = db.GetSqlStringCommand(strQuery);

                if (!string.IsNullOrWhiteSpace(validatorIdentity.Id))
                {
                    db.AddInParameter(command, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(validatorIdentity.Id));
                }
                else if (!string.IsNullOrWhiteSpace(validatorIdentity.Name))
                {
                    // The name is bound as a string parameter and must match FIELD_VALIDATOR.NAME
                    // as the database compares it.
                    db.AddInParameter(command, "@Name", DbType.String, Convert.ToString(validatorIdentity.Name, CultureInfo.InvariantCulture));
                }

                // Use a counter to keep track of the count of matching records found
                int loopCounter = 0;

                using (DatabaseReader reader = db.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // A second matching row, such as two validators sharing a name, raises a
                        // user exception with UnspecifiedError, and since it is not a DbException
                        // it leaves the method unwrapped.
                        if (loopCounter > 0)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.UnspecifiedError);
                        }
                            globalFieldValidator.Identity = new ValidatorIdentity();
                            globalFieldValidator.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                            globalFieldValidator.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            // The DATA_XML text is held until the validator type has been read,
                            // because that type decides which class it is deserialized into.
                            string storedData = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            globalFieldValidator.Category = new CategoryIdentity();
                            globalFieldValidator.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                            globalFieldValidator.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                            globalFieldValidator.LastModifiedUser = new ResourceIdentity();
                            globalFieldValidator.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
                            globalFieldValidator.LastModifiedUser.Name = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);                     
                            globalFieldValidator.Validator = new FieldValidator();
                            // VALIDATOR_TYPE is stored as a number, read as Int16 and cast to the
                            // FieldValidatorType enumeration to select the branch below.
                            globalFieldValidator.Validator.FieldValidatorType = (FieldValidatorType)Convert.ToInt16(reader.GetColumnValue(6), CultureInfo.InvariantCulture);

                            // For DateRange, NumberRange and RegularExpression the plain
                            // FieldValidator is replaced by the object deserialized from DATA_XML;
                            // any other type keeps the plain FieldValidator with only its type
                            // set.
                            switch (globalFieldValidator.Validator.FieldValidatorType)
                            {
                                case FieldValidatorType.DateRange:
                                    globalFieldValidator.Validator = (DateValidator)XmlConverter.ConvertFromXml(storedData, typeof(DateValidator));
                                    break;
                                case FieldValidatorType.NumberRange:
                                    globalFieldValidator.Validator = (StandardValidator)XmlConverter.ConvertFromXml(storedData, typeof(StandardValidator));
                                    break;
                                case FieldValidatorType.RegularExpression:
                                    globalFieldValidator.Validator = (RegularExpressionValidator)XmlConverter.ConvertFromXml(storedData, typeof(RegularExpressionValidator));
                                    break;
                            }

                            // Counted after the row is fully mapped, so the next loop iteration
                            // can tell that one match has already been taken.
                            loopCounter++;               
                    }

                    // Returned from inside the using block, so the reader is disposed after the
                    // result is produced.
                    return globalFieldValidator;
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        #endregion
    }
}
