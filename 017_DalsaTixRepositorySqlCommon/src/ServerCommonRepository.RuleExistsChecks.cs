/*
 * Reads field validators, .NET script activity details and scripting engine rows from the main
 * database, and runs existence and duplicate-name checks for themes, lookups, reporting tags and
 * business rules. Each method opens its own DatabaseAccessor on MainDBConnectionString, builds a
 * parameterised SQL text command, reads the rows by column position, and rethrows any DbException
 * as a system exception with ErrorCode.SQLError. Identifiers are held as strings in the model but
 * stored as binary columns, so every id passes through BinaryConverter in one direction or the
 * other. The methods share no state besides the connection string and can be called in any order;
 * the existence checks return true as soon as one matching row is read.
 */
#region Using Directives
using System;
using System.Data;
using System.Data.Common;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Scripting;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Security;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using Agility.Common.Validation;
#endregion


namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Class to handle the Common Resource Operations present in the database
    /// </summary>
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        #region Field Validators
        /// <summary>
        /// Gets the field validator identites.
        /// </summary>
        /// <param name="resourceIdentity">Identity of the resource.</param>
        /// <param name="categoryIdentity">Category identity.</param>
        /// <param name="specificValidators">The specific validators.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Category can be null")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Validators can be null")]
        public ValidatorSummaryCollection GetFieldValidators(ResourceIdentity resourceIdentity, CategoryIdentity categoryIdentity, ValidatorIdentityCollection specificValidators)
        {
            // The collection is created before the query runs, so a query that matches nothing
            // yields an empty collection rather than null.
            var results = new ValidatorSummaryCollection();
            var sqlQuery = string.Empty;
            var inSqlQuery = string.Empty;
            try
            {

                // The reader below reads columns by position 0 to 4, so the order of this SELECT
                // list must stay in step with those reads. The LEFT OUTER JOIN keeps validators
                // whose CATEGORY_ID has no matching CATEGORY row.
                sqlQuery = "SELECT FIELD_VALIDATOR.ID, FIELD_VALIDATOR.NAME, FIELD_VALIDATOR.CATEGORY_ID, CATEGORY.NAME, FIELD_VALIDATOR.VALIDATOR_TYPE FROM FIELD_VALIDATOR " +
                            "LEFT OUTER JOIN CATEGORY CATEGORY ON CATEGORY.CATEGORY_ID = FIELD_VALIDATOR.CATEGORY_ID";
                var sqlGenerator = new SearchTextSqlGenerator();
                // The filter tells the generator which column holds the category and which holds
                // the searchable name, and passes the caller's category and resource through as
                // they are; either may be null, as the suppression attributes note.
                var searchFilter = new SearchTextFilter()
                {
                    Category = categoryIdentity,
                    Resource = resourceIdentity,
                    CategoryColumn = "FIELD_VALIDATOR.CATEGORY_ID",
                    SearchColumn = "FIELD_VALIDATOR.NAME"
                };
                // Starts as null and is filled by the generator through the out argument; it must
                // be bound to the command later, or the placeholders in the generated clause would
                // have no values.
                var parameters = (DatabaseParameterCollection)null;
                // The generated category clause is appended directly after the join, before any id
                // restriction and before the ORDER BY, so the order in which these pieces are
                // concatenated matters.
                sqlQuery += sqlGenerator.GetCategoryWhereClauseForSearchText(searchFilter, out parameters);

                // A null or empty list of specific validators means no id restriction, so every
                // validator that passes the category filter is returned.
                if (specificValidators != null && specificValidators.Count > 0)
                {
                    var sqlGenerator2 = new CommonSqlGenerator();
                    // The id restriction is joined with AND, so it narrows whatever condition the
                    // category clause produced rather than replacing it. Only the Id of each
                    // requested validator is used; names are ignored.
                    inSqlQuery = " AND " + sqlGenerator2.GenerateSqlForInQueryUsingGuids(inSqlQuery, "ID", specificValidators.Select(x => x.Id));
                }
                else
                {
                    inSqlQuery = string.Empty;
                }
                // ORDER BY is appended last because it must follow every condition; the results
                // therefore come back sorted by validator name.
                sqlQuery += inSqlQuery + " ORDER BY FIELD_VALIDATOR.NAME";
                var database = new DatabaseAccessor(MainDBConnectionString);
                var dbCommand = database.GetSqlStringCommand(sqlQuery.ToString());
                // Parameters are bound only when the generator produced some, which is the case
                // whenever its clause contains placeholders.
                if (parameters != null && parameters.Count > 0)
                {
                    database.AddInParameters(dbCommand, parameters);
                }

                // Execute the command . . 
                using (var reader = database.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        var validator = new ValidatorSummary();
                        validator.Identity = new ValidatorIdentity();
                        // The binary ID column is turned back into the string form used by the
                        // model; the category id at position 2 is converted the same way.
                        validator.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        validator.Identity.Name = Convert.ToString(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        validator.Category = new CategoryIdentity();
                        validator.Category.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(2));
                        validator.Category.Name = Convert.ToString(reader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                        // VALIDATOR_TYPE is read as a 16-bit integer and cast to the enum; a C#
                        // enum cast does not check that the value is defined, so an unknown number
                        // still produces a FieldValidatorType value.
                        validator.ValidatorType = (FieldValidatorType)Convert.ToInt16(reader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                        results.Add(validator);
                    }
                }
            }
            catch (DbException exception)
            {
                // Only database errors are wrapped here; any other exception, such as a failed
                // cast of a column value, propagates unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLError, exception);
            }
            return results;
        }

        /// <summary>
        /// Fetches the Global Field Validator identies present in the database
        /// </summary>
        /// <returns>The Collection of Validator identies in the database</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        public GlobalFieldValidatorCollection GetFieldValidatorsByIdentities(StringCollection identityCollection, Boolean isCompare)
        {
            // A null collection is rejected, while an empty collection is allowed and leads to the
            // early return below.
            ArgumentValidator.ValidateForNotNull("identityCollection", identityCollection);
            var globalFieldValidatorsCollectionResult = new GlobalFieldValidatorCollection();
            var sqlQuery = string.Empty;
            try
            {
                // The names and values lists stay index-aligned. For three identities this builds
                // @Id0, @Id1 and @Id2, each paired with the binary form of the identity at the
                // same position.
                var identityParameterNames = new List<String>();
                var identityParameterValues = new List<Byte[]>();
                foreach (String identity in identityCollection)
                {
                    // The suffix is the current count before adding, so it runs 0, 1, 2 and keeps
                    // every parameter name unique; duplicate identities get separate parameters,
                    // but the IN test still returns each matching row once.
                    identityParameterNames.Add("@Id" + identityParameterNames.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    identityParameterValues.Add(BinaryConverter.ConvertStringToByte(identity));
                }
                // Returning early avoids building an IN clause with an empty list, which would not
                // be valid SQL.
                if (identityParameterNames.Count == 0)
                {
                    return globalFieldValidatorsCollectionResult;
                }
                // For three identities this gives "@Id0, @Id1, @Id2", which is placed inside the
                // IN parentheses.
                var commaSeperatedStringofResources = String.Join(", ", identityParameterNames);
                // The LEFT OUTER JOIN to AW_RESOURCE supplies the name of the last modifying user
                // and still returns validators whose user has no resource row. RESOURCE_NAME is at
                // position 7 and VALIDATOR_TYPE at position 6, which the reads below rely on.
                sqlQuery = "SELECT FIELD_VALIDATOR.ID, FIELD_VALIDATOR.NAME, FIELD_VALIDATOR.DATA_XML, FIELD_VALIDATOR.CATEGORY_ID, FIELD_VALIDATOR.LAST_MODIFIED_DATE, FIELD_VALIDATOR.LAST_MODIFIED_USER, FIELD_VALIDATOR.VALIDATOR_TYPE, RESOURCE.RESOURCE_NAME FROM FIELD_VALIDATOR " +
                             "LEFT OUTER JOIN AW_RESOURCE RESOURCE ON RESOURCE.RESOURCE_ID = FIELD_VALIDATOR.LAST_MODIFIED_USER \r\n                " +
                             "WHERE FIELD_VALIDATOR.ID  in ( " + commaSeperatedStringofResources + ") " +
                             "ORDER BY FIELD_VALIDATOR.NAME";

                var database = new DatabaseAccessor(MainDBConnectionString);
                var dbCommand = database.GetSqlStringCommand(sqlQuery.ToString());
                // Each placeholder is bound to its value by the shared index, as binary, matching
                // the names used in the IN list.
                for (var index = 0; index < identityParameterNames.Count; index++)
                {
                    database.AddInParameter(dbCommand, identityParameterNames[index], DbType.Binary, identityParameterValues[index]);
                }
                using (var reader = database.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        var globalFieldValidator = new GlobalFieldValidator();
                        globalFieldValidator.Identity = new ValidatorIdentity();
                        globalFieldValidator.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        globalFieldValidator.Identity.Name = Convert.ToString(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        // The XML definition is held as a string until the validator type is
                        // known, because the type decides which class it is deserialised into.
                        var sValidator = Convert.ToString(reader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                        globalFieldValidator.Category = new CategoryIdentity();
                        globalFieldValidator.Category.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(3));
                        globalFieldValidator.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                        globalFieldValidator.LastModifiedUser = new ResourceIdentity();
                        globalFieldValidator.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(5));
                        globalFieldValidator.LastModifiedUser.Name = Convert.ToString(reader.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture);
                        // A plain FieldValidator is created first only to carry the type read from
                        // the row; the switch then replaces it with the deserialised subclass.
                        globalFieldValidator.Validator = new FieldValidator();
                        globalFieldValidator.Validator.FieldValidatorType = (FieldValidatorType)Convert.ToInt16(reader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);
                        // Only Date, Standard and RegularExpression are deserialised; for any
                        // other type the plain FieldValidator holding just its type is kept and
                        // DATA_XML is not read into it.
                        switch (globalFieldValidator.Validator.FieldValidatorType)
                        {
                            case FieldValidatorType.Date:
                                globalFieldValidator.Validator = (DateValidator)XmlConverter.ConvertFromXml(sValidator, typeof(DateValidator));
                                break;

                            case FieldValidatorType.Standard:
                                globalFieldValidator.Validator = (StandardValidator)XmlConverter.ConvertFromXml(sValidator, typeof(StandardValidator));
                                break;

                            case FieldValidatorType.RegularExpression:
                                globalFieldValidator.Validator = (RegularExpressionValidator)XmlConverter.ConvertFromXml(sValidator, typeof(RegularExpressionValidator));
                                break;
                        }
                        globalFieldValidatorsCollectionResult.Add(globalFieldValidator);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLError, exception);
            }
            return globalFieldValidatorsCollectionResult;
        }
        #endregion

        /// <summary>
        /// Gets the VB script activity.
        /// </summary>
        /// <param name="processData">The process data.</param>
        /// <param name="scriptActivity">The VB script activity.</param>
        public void GetVBDotNetScriptActivity(ProcessData processData, VBDotNetScriptActivity scriptActivity)
        {
            // Both arguments are required because their identities supply every query parameter.
            ArgumentValidator.ValidateForNotNull("processData", processData);
            ArgumentValidator.ValidateForNotNull("vbScriptActivity", scriptActivity);

            try
            {
                // A row is identified by process version, node id, activity name, language and
                // process id together, so the same activity name can have separate rows for other
                // versions or nodes.
                var sqlQuery = @"
										SELECT SCRIPT, START_METHOD, CLASS_NAMESPACE
											FROM NET_SCRIPT_ACTIVITY_DETAIL 
											WHERE VERSION = @Version AND 
											NODE_ID = @NodeId AND 
											ACTIVITY_NAME = @ActivityName AND 
											LANG = @Language AND 
											PROCESS_ID = @ProcessID";

                var database = new DatabaseAccessor(MainDBConnectionString);
                var dbCommand = database.GetSqlStringCommand(sqlQuery.ToString());
                // The process version is bound as a decimal, while the node id below is bound as a
                // 16-bit integer.
                database.AddInParameter(dbCommand, "@Version", DbType.Decimal, processData.Identity.Version);
                database.AddInParameter(dbCommand, "@NodeId", DbType.Int16, scriptActivity.Identity.Id);
                database.AddInParameter(dbCommand, "@ActivityName", DbType.String, scriptActivity.Identity.Name);
                // The language parameter is always the constant 1, so only rows with LANG equal to
                // 1 are read.
                database.AddInParameter(dbCommand, "@Language", DbType.Int32, 1);
                database.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Identity.Id));

                using (var vbScriptActivityReader = database.ExecuteReader(dbCommand))
                {
                    // Only the first row is used. When no row matches, Script, StartMethod and
                    // ClassNamespace keep whatever values the activity already had.
                    if (vbScriptActivityReader.Read())
                    {
                        // Each value is trimmed, so padding stored in the column is not copied
                        // into the activity.
                        scriptActivity.Script = Convert.ToString(vbScriptActivityReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        scriptActivity.StartMethod = Convert.ToString(vbScriptActivityReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        scriptActivity.ClassNamespace = Convert.ToString(vbScriptActivityReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture).Trim();
                    }
                }
                // This runs after the reader is disposed and whether or not a detail row was
                // found, adding the standard activity variables to the same activity object. A
                // DbException from it is wrapped below like the others.
                RepositoryFactory.CreateActivityRepository().GetStandardActivityVariables(processData.Identity, scriptActivity);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLError, exception);
            }
        }

        /// <summary>
        /// Gets the list of Languages for the given scripting language
        /// </summary>
        /// <param name="language">The language.</param>
        /// <returns>The list of Languages for the given scripting language or all the languages</returns>
        public ScriptingLanguageCollection GetNormalScriptLanguages(String language)
        {
            var scriptingLanguages = (ScriptingLanguageCollection)null;
            var sqlQuery = String.Empty;
            try
            {
                var database = (DatabaseAccessor)null;
                var dbCommand = (DatabaseCommand)null;
                // "AllScripts" is matched ignoring case and returns every engine except CSHARP and
                // VBNET. Any other value, including null, takes the else branch and is used as an
                // exact engine name.
                if (String.Compare(language, "AllScripts", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Fetch the Script engines that are not managed . . 
                    sqlQuery = @"SELECT SCRIPT_ENGINE_NAME, SAMPLE_SCRIPT, PRELOAD_SCRIPT
								FROM SCRIPTING_ENGINE WHERE SCRIPT_ENGINE_NAME NOT IN ('CSHARP','VBNET')";

                    database = new DatabaseAccessor(MainDBConnectionString);
                    dbCommand = database.GetSqlStringCommand(sqlQuery.ToString());
                }
                else
                {
                    // Fetch the Sample Preload and Template Scripts for the language . .
                    sqlQuery = @"	SELECT SCRIPT_ENGINE_NAME, SAMPLE_SCRIPT, PRELOAD_SCRIPT
								FROM SCRIPTING_ENGINE WHERE SCRIPT_ENGINE_NAME = @Language";

                    database = new DatabaseAccessor(MainDBConnectionString);
                    dbCommand = database.GetSqlStringCommand(sqlQuery.ToString());
                    database.AddInParameter(dbCommand, "@Language", DbType.String, language);
                }

                // Created just before execution, so a language with no matching engine returns an
                // empty collection rather than null.
                scriptingLanguages = new ScriptingLanguageCollection();

                // Execute the command . . 
                using (var reader = database.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        var scriptingLanguage = new ScriptingLanguage();
                        scriptingLanguage.Identity = new ScriptingLanguageIdentity();
                        // The engine name is stored as the ProgId, SAMPLE_SCRIPT as the template
                        // script, and PRELOAD_SCRIPT as the data exchange script.
                        scriptingLanguage.Identity.ProgId = Convert.ToString(reader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                        scriptingLanguage.TemplateScript = Convert.ToString(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        scriptingLanguage.DataExchangeScript = Convert.ToString(reader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                        scriptingLanguages.Add(scriptingLanguage);
                    }
                }
                return scriptingLanguages;
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLError, exception);
            }
        }

        /// <summary>
        /// To Check theme already exist or not
        /// </summary>
        /// <param name="themeIdentity">Identity of the Theme</param>
        /// <returns>Does theme exist or not</returns>
        public Boolean DoesThemeExist(ThemeIdentity themeIdentity)
        {
            // A null identity is rejected before any database access.
            ArgumentValidator.ValidateForNotNull("themeIdentity", themeIdentity);
            try
            {
                var database = new DatabaseAccessor(MainDBConnectionString);
                // The query looks for a different theme with the same name, so a theme whose name
                // is saved unchanged under its own id does not count as existing.
                var sqlQuery = @" Select ID, NAME
									    FROM THEME
									    WHERE NAME = @Name AND ID <> @Id";
                var dbCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(dbCommand, "@Name", DbType.String, themeIdentity.Name);
                database.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(themeIdentity.Id));
                using (var reader = database.ExecuteReader(dbCommand))
                {
                    // Returns true on the first matching row without reading further; the selected
                    // columns themselves are never used.
                    if (reader.Read())
                    {
                        return true;
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLError, exception);
            }
            // Reached only when the query returns no row.
            return false;
        }
        
        /// <summary>
        /// To Check Whether List Name already exist for the same category or not
        /// </summary>
        /// <param name="lookupIdentity">Identity of the Lookup</param>
        /// <param name="categoryId">Category Id of the List to which the List to be added.</param>
        /// <returns>Returns true or false</returns>
        public Boolean DoesLookupNameAlreadyExist(LookupIdentity lookupIdentity, String categoryId)
        {
            ArgumentValidator.ValidateForNotNull("lookupIdentity", lookupIdentity);
            // The category id must be a non-empty string because it scopes the name check.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryId", categoryId);

            try
            {
                var database = new DatabaseAccessor(MainDBConnectionString);
                // The check is limited to one category, so the same list name in another category
                // is allowed, and the list's own id is excluded. For example, renaming a list to
                // "Regions" returns true only if another list in the same category is already
                // named "Regions".
                var sqlQuery = @" Select ID, NAME
									    FROM STATIC_DATA_LIST
									    WHERE NAME = @Name AND ID <> @Id AND CATEGORY_ID = @CategoryId";

                var dbCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(dbCommand, "@Name", DbType.String, lookupIdentity.Name);
                database.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(lookupIdentity.Id));
                database.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));

                using (var reader = database.ExecuteReader(dbCommand))
                {
                    // Returns true on the first row; whether more than one row matches does not
                    // change the result.
                    if (reader.Read())
                    {
                        return true;
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLError, exception);
            }
            return false;
        }
        
        /// <summary>
        /// To check Reporting Tag already exist or not
        /// </summary>
        /// <param name="reportingTag">Object of Reporting Tag</param>
        /// <returns>Returns true or false</returns>
        public Boolean DoesReportingTagExist(ReportingTag reportingTag)
        {
            // A null tag is rejected before any database access.
            ArgumentValidator.ValidateForNotNull("reportingTag", reportingTag);
            try
            {
                var database = new DatabaseAccessor(MainDBConnectionString);
                // As with themes, a tag matches only when another tag has the same name under a
                // different id, so a tag saved under its own name is not reported.
                var sqlQuery = @" Select ID, NAME
									    FROM REPORTING_TAG
									    WHERE NAME = @Name AND ID <> @Id";

                var dbCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(dbCommand, "@Name", DbType.String, reportingTag.Name);
                database.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(reportingTag.Id));

                using (var reader = database.ExecuteReader(dbCommand))
                {
                    // Returns true on the first row found.
                    if (reader.Read())
                    {
                        return true;
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLError, exception);
            }
            return false;
        }
        
        /// <summary>
        /// To Check the Name of Business Rule exist or not
        /// </summary>
        /// <param name="businessRuleIdentity">Identity object of Business Rule</param>
        /// <returns>Returns true or false</returns>
        public Boolean DoesBusinessRuleExist(BusinessRuleIdentity businessRuleIdentity)
        {
            // A null identity is rejected; when its Id is empty, Name must be non-null because it
            // is trimmed below.
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
            var sqlQuery = string.Empty;
            Boolean result = false;

            // This sets a flag on the caller's own identity object, and the change remains after
            // the method returns.
            businessRuleIdentity.AutomaticallyPopulate = false;
            try
            {
                sqlQuery = " SELECT NAME FROM BUSINESS_RULE WHERE ";
                // A non-empty Id makes this a lookup by UNIQUE_ID, and the name is ignored.
                // Otherwise the rule is looked up by its exact name.
                if (!string.IsNullOrEmpty(businessRuleIdentity.Id))
                {
                    sqlQuery += " UNIQUE_ID = @BusinessRuleID";
                }
                else
                {
                    sqlQuery += " NAME =@Name";
                }

                var database = new DatabaseAccessor(MainDBConnectionString);
                var dbCommand = database.GetSqlStringCommand(sqlQuery.ToString());
                // This test must match the one above so that the bound parameter matches the
                // placeholder chosen in the SQL text.
                if (!string.IsNullOrEmpty(businessRuleIdentity.Id))
                {
                    database.AddInParameter(dbCommand, "@BusinessRuleID", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRuleIdentity.Id));
                }
                else
                {
                    // The name is trimmed before binding, so " Approve " is searched for as
                    // "Approve"; names stored with surrounding spaces would not match.
                    database.AddInParameter(dbCommand, "@Name", DbType.String, businessRuleIdentity.Name.Trim());
                }

                using (var reader = database.ExecuteReader(dbCommand))
                {
                    // Any row, whichever version it belongs to, makes the result true.
                    if (reader.Read())
                    {
                        result = true;
                    }
                }
                return result;
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLError, exception);
            }
        }

        /// <summary>
        /// Determines whether the Business Rule Version exists
        /// </summary>
        /// <returns>True if exists else false.</returns>
        public Boolean BusinessRuleVersionExists(BusinessRuleIdentity businessRuleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
            // The rule Id is required because the check is on an exact pair of Id and version.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("businessruleId", businessRuleIdentity.Id);
            Boolean result = false;

            try
            {
                var sqlQuery = string.Empty;
                //Database creation
                var database = new DatabaseAccessor(MainDBConnectionString);
                //SQL Query
                sqlQuery = "SELECT UNIQUE_ID FROM BUSINESS_RULE" +
                        "	WHERE UNIQUE_ID = @BusinessRuleId AND VERSION = @Version";

                //init dbCommand
                var dbCommand = database.GetSqlStringCommand(sqlQuery);
                //we have added pamameters to the database
                database.AddInParameter(dbCommand, "@BusinessRuleId", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRuleIdentity.Id));
                // The version is bound as a double.
                database.AddInParameter(dbCommand, "@Version", DbType.Double, businessRuleIdentity.Version);

                //executing the SQL statement
                using (var reader = database.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        result = true;
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLError, exception);
            }
            catch (UserException)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Determines whether the Business Rule Name exists in the database
        /// </summary>
        /// <returns></returns>
        public Boolean BusinessRuleNameExists(BusinessRuleIdentity businessRuleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
            // Both Id and Name are required: the Id excludes the rule itself and the Name is what
            // is compared.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("businessRuleId", businessRuleIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("businessRuleName", businessRuleIdentity.Name);
            Boolean result = false;

            try
            {
                var sqlQuery = string.Empty;
                //Database creation
                var database = new DatabaseAccessor(MainDBConnectionString);
                //SQL Query
                sqlQuery = "SELECT NAME FROM BUSINESS_RULE WHERE {fn UCASE(NAME)} = @BusinessRuleName AND UNIQUE_ID != @BusinessRuleId";

                //init dbCommand
                var dbCommand = database.GetSqlStringCommand(sqlQuery);
                //we have added pamameters to the database
                database.AddInParameter(dbCommand, "@BusinessRuleId", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRuleIdentity.Id));
                // Invariant upper-casing keeps the parameter independent of the server's current
                // culture.
                database.AddInParameter(dbCommand, "@BusinessRuleName", DbType.String, businessRuleIdentity.Name.ToUpper(System.Globalization.CultureInfo.InvariantCulture));
                //executing the SQL statement
                using (var reader = database.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        result = true;
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLError, exception);
            }
            catch (UserException)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Determines whether the business rule is a duplicate with respect to the name
        /// </summary>
        /// <param name="businessRuleIdentity"></param>
        /// <param name="categoryIdentity"></param>
        /// <returns></returns>
        public Boolean IsDuplicateBusinessRuleName(BusinessRuleIdentity businessRuleIdentity, CategoryIdentity categoryIdentity)
        {
            // Stays false unless a matching row is read.
            var isDuplicate = false;
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);

            try
            {
                //Database Instance
                var database = new DatabaseAccessor(MainDBConnectionString);
                //SQL Statement 
                var sqlQuery = @"SELECT NAME FROM BUSINESS_RULE BR
                                WHERE UNIQUE_ID != @UniqueId AND NAME = @Name AND CATEGORY_ID = @CategoryId " +
                                                   " AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_RULE WHERE UNIQUE_ID = BR.UNIQUE_ID)";

                //Database Command
                var dbCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(dbCommand, "@UniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRuleIdentity.Id));
                // The name is trimmed before comparison, while stored names are compared as they
                // are.
                database.AddInParameter(dbCommand, "@Name", DbType.String, businessRuleIdentity.Name.Trim());
                database.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryIdentity.Id));
                using (var reader = database.ExecuteReader(dbCommand))
                {
                    // A single matching row is enough to mark the name as a duplicate.
                    if (reader.Read())
                    {
                        isDuplicate = true;
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLError, exception);
            }
            return isDuplicate;
        }
    }
}
