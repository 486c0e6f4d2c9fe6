/*
 * Updates existing rows in the main SQL Server database: connection strings, the license,
 * localisation strings, regular expressions, field formatters, field validators, business data and
 * import connections. Most methods check their arguments, open a new DatabaseAccessor on
 * MainDBConnectionString and run one parameterised command. Each catch turns a DbException into a
 * system exception, or into a user exception when it is a unique constraint error. The regular
 * expression, formatter, validator and import connection updates can add an OUTPUT DELETED clause
 * when rollback is allowed and an import overwrites, and a reader helper loads those prior values
 * into a new object that is returned; otherwise they return null. Without overwrite, the
 * formatter, validator and import connection updates match the stored last-modified time to whole
 * seconds, and zero affected rows is sorted into "changed meanwhile" or "deleted" by reading the
 * row again.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Model;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        #region Server Data

        /// <summary>
        /// Changes every CONNECTIONS row whose CONN_STRING equals the old value to the new value.
        /// The affected row count is ignored, so an old value that matches nothing returns without
        /// error.
        /// </summary>
        public void UpdateConnectionString(string connectionString, string oldConnectionString)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("oldConnectionString", oldConnectionString);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("connectionString", connectionString);

            string commandText = "UPDATE CONNECTIONS SET CONN_STRING = @ConnStr WHERE CONN_STRING = @sOldConnString";

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = accessor.GetSqlStringCommand(commandText);

                // Both strings are trimmed before binding, so the lookup uses the trimmed old
                // value and the stored new value has no surrounding whitespace.
                accessor.AddInParameter(cmd, "@ConnStr", DbType.String, connectionString.Trim());
                accessor.AddInParameter(cmd, "@sOldConnString", DbType.String, oldConnectionString.Trim());

                accessor.ExecuteNonQuery(cmd);

            }
            catch (DbException dbException)
            {
                // Only database failures are wrapped here; the argument checks above run outside
                // the try and throw their own exceptions.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbAccessFailure, dbException);
            }
        }

        /// <summary>
        /// The UPDATE has no WHERE clause, so the license is written to every SERVER_DATA row. Null
        /// is rejected, but an empty string passes the check and is stored.
        /// </summary>
        public void SaveLicense(string licenseKey)
        {
            ArgumentValidator.ValidateForNotNull("ProductLicense", licenseKey);

            string commandText = "UPDATE SERVER_DATA SET LICENSE = @LICENSE";

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = accessor.GetSqlStringCommand(commandText);

                accessor.AddInParameter(cmd, "@LICENSE", DbType.String, licenseKey);

                accessor.ExecuteNonQuery(cmd);

            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbAccessFailure, dbException);
            }
        }

        /// <summary>
        /// Merges the supplied strings into every language's localisation set except the base one,
        /// then saves the whole set. Forms at Version 1 or above load their strings through the
        /// supporting-language lookup, and lower versions use GetLocalisationStrings. In both
        /// branches the result replaces the empty collection created first.
        /// </summary>
        public void UpdateLocalisationStringsForSupportingLanguages(LocalisationIdentity localisationIdentity, LocalisedStringCollection localisedStringCollection)
        {
            ArgumentValidator.ValidateForNotNull("localisationIdentity", localisationIdentity);
            ArgumentValidator.ValidateForNotNull("localisedStringCollection", localisedStringCollection);

            LocalisationStringsCollection localisationStringsCollection = new LocalisationStringsCollection();//localisationStringsCollection contains all localised strings of all languages supported
            if (localisationIdentity.Version >= 1)
            {
                localisationStringsCollection = GetSupportingLanguageLocalisationStringsForForm(localisationIdentity);
            }
            else
            {
                localisationStringsCollection = GetLocalisationStrings(localisationIdentity);
            }

            foreach (LocalisationStrings localisationStrings in localisationStringsCollection)
            {
                // The comparison is ordinal and case-sensitive, so a language named "Base" or
                // "BASE" counts as a translation and is updated.
                if (String.Compare(localisationStrings.Language, "base", StringComparison.Ordinal) != 0)
                {
                    // Don't overwrite the base localisation strings.
                    localisationStrings.LocalisedStrings = UpdateLocalisedStrings(localisedStringCollection, localisationStrings.LocalisedStrings);
                }
            }

            // The base entry is saved too, unchanged, because the whole collection is written back
            // in one call.
            SaveLocalisationStrings(localisationIdentity, localisationStringsCollection);
        }

        /// <summary>
        /// Writes the expression's name and pattern by Id. The affected row count is not checked,
        /// so an Id with no row updates nothing and still returns normally. The method returns the
        /// prior values only when changes are captured, and null otherwise.
        /// </summary>
        public RegularExpression UpdateRegularExpression(RegularExpression expressionToUpdate, bool isImport, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("expressionToUpdate", expressionToUpdate);

            RegularExpression expressionToModify = null;

            try
            {
                // All three conditions must hold. For example, an import with overwrite false
                // gives false, so no OUTPUT clause is added and null is returned.
                bool shouldCaptureChanges = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && overwrite && isImport;

                string updateQuery = "UPDATE REGULAR_EXPRESSION SET NAME = @Name, EXPRESSION = @Expression ";

                if (shouldCaptureChanges)
                {
                    // SQL Server requires the OUTPUT clause between SET and WHERE in an UPDATE, so
                    // the WHERE text is appended only after this step. DELETED exposes the column
                    // values from before the update.
                    updateQuery += " OUTPUT\r\n" +
                                  "                                  DELETED.NAME, DELETED.EXPRESSION ";
                }

                updateQuery += " WHERE ID = @Id";

                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Ids are held as strings on the model and converted to bytes to bind against the
                // binary ID column.
                DatabaseCommand command = accessor.GetSqlStringCommand(updateQuery);

                /////////////////////////////////////////
                // Now populate the command parameters.
                /////////////////////////////////////////
                accessor.AddInParameter(command, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(expressionToUpdate.Identity.Id));
                accessor.AddInParameter(command, "@Name", DbType.String, expressionToUpdate.Identity.Name);
                accessor.AddInParameter(command, "@Expression", DbType.String, expressionToUpdate.Expression);


                if (shouldCaptureChanges)
                {
                    expressionToModify = new RegularExpression();
                    expressionToModify.Identity.Id = expressionToUpdate.Identity.Id;

                    // The helper runs the command and fills the new object, which holds only the
                    // Id, with the NAME and EXPRESSION the row had before this update.
                    ExecuteRegularExpressionDataReaderForUpdate(expressionToModify, accessor, command);
                }
                else
                {
                    accessor.ExecuteNonQuery(command);
                }
            }
            catch (DbException dbException)
            {
                // A unique constraint violation is reported to the user as an existing expression.
                // Every other database error becomes a generic access failure.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.RegularExpressionAlreadyExists, dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DbAccessFailure, dbException);
            }

            return expressionToModify;
        }

        /// <summary>
        /// Writes category, name, serialised formatter, type and audit fields for one formatter Id.
        /// It adds an optimistic concurrency check when overwrite is false, and returns the prior
        /// row values only when changes are captured.
        /// </summary>
        public FieldFormatter UpdateFieldFormatter(FieldFormatter fieldFormatter, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("fieldFormatter", fieldFormatter);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
            // Both the category and its Id are checked under the same argument name, because the
            // category Id is converted to bytes below.
            ArgumentValidator.ValidateForNotNull("categoryId", fieldFormatter.Category);
            ArgumentValidator.ValidateForNotNull("categoryId", fieldFormatter.Category.Id);

            FieldFormatter formatterToModify = null;

            try
            {
                bool shouldCaptureChanges = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && overwrite && isImport;

                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string updateQuery = "UPDATE FIELD_FORMATTER SET CATEGORY_ID = @CategoryId,\r\n" +
                                     "                    NAME = @Name,\r\n" +
                                     "                    DATA_XML = @DataXml,\r\n" +
									 "					LAST_MODIFIED_DATE = @LastModifiedDate, \r\n" +
									 "					LAST_MODIFIED_USER = @LastModifiedUser,\r\n" +
                                     "                    FORMATTER_TYPE = @FormatterType ";

                // The DELETED columns listed here are what
                // ExecuteFieldFormatterDataReaderForUpdate loads into the returned object, so this
                // list and that reader must stay in step.
                if (shouldCaptureChanges)
                {
                    updateQuery += " OUTPUT\r\n" +
                                  "                                  DELETED.NAME, DELETED.DATA_XML, DELETED.CATEGORY_ID, DELETED.LAST_MODIFIED_DATE, \r\n" +
                                  "                                  DELETED.LAST_MODIFIED_USER, DELETED.FORMATTER_TYPE";
                }

                updateQuery += " WHERE ID = @Id";

                if (!overwrite)
                {
                    // The stored time is truncated to whole seconds in SQL; for example,
                    // 10:15:30.457 compares as 10:15:30.000. If another save changed the time in
                    // the meantime, no row matches and zero rows are updated. When overwrite is
                    // true this condition is left out and the row is updated whatever its
                    // timestamp.
                    updateQuery += " AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @OriginalDateTimeModified";
                }

                DatabaseCommand command = accessor.GetSqlStringCommand(updateQuery);

                //////////////////////////////////////////
                // Load all of the parameters for this 
                // command from the system data object.
                //////////////////////////////////////////
                accessor.AddInParameter(command, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(fieldFormatter.Identity.Id));
                accessor.AddInParameter(command, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(fieldFormatter.Category.Id));
                accessor.AddInParameter(command, "@Name", DbType.String, fieldFormatter.Identity.Name);
                accessor.AddInParameter(command, "@DataXml", DbType.Xml, XmlConverter.ConvertToXml(fieldFormatter.Formatter));
                accessor.AddInParameter(command, "@FormatterType", DbType.Int16, (short)fieldFormatter.FormatterType);

                // An import keeps the source's own modified time when it has one.
                // default(DateTime) means unset, and in that case, and for every non-import save,
                // the server's local current time is used.
                if (isImport && fieldFormatter.LastModifiedDate != default(DateTime))
                {
                    accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, fieldFormatter.LastModifiedDate);
                }
                else
                {
                    accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                }

                // The caller's object is changed before the command runs, so LastModifiedUser
                // stays set even if the update then fails.
                fieldFormatter.LastModifiedUser = lastModifiedResource;

                accessor.AddInParameter(command, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));

                if (!overwrite)
                {
                    // This binds the LastModifiedDate the caller loaded, which is still unchanged
                    // here because the method never assigns it.
                    accessor.AddInParameter(command, "@OriginalDateTimeModified", DbType.DateTime, DateHelper.RemoveMilliseconds(fieldFormatter.LastModifiedDate));
                }

                int numberOfRowsUpdated = 0;
                if (shouldCaptureChanges)
                {
                    formatterToModify = new FieldFormatter();
                    // The capture object gets only the caller's Identity; the reader helper fills
                    // the rest from the OUTPUT row and returns the row count.
                    formatterToModify.Identity = fieldFormatter.Identity;
                    numberOfRowsUpdated = ExecuteFieldFormatterDataReaderForUpdate(formatterToModify, accessor, command);
                }
                else
                {
                    numberOfRowsUpdated = accessor.ExecuteNonQuery(command);
                }

                // Zero rows means the Id is missing or the timestamp check failed. Reading the
                // formatter again tells them apart: if it still exists, someone else saved it
                // first; if not, it was deleted. These user exceptions are not DbExceptions, so
                // they pass through the catch below unchanged.
                if (numberOfRowsUpdated <= 0)
                {
                    if (GetFieldFormatter(fieldFormatter.Identity) != null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.FailedToUpdateFormatterUpdated);
                    }

                    throw ExceptionHandler.CreateUserException(ErrorCode.FailedToUpdateFormatterDeleted);
                }
            }
            catch (DbException dbException)
            {
                // A unique constraint violation becomes the "formatter exists" user error.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FormatterExists, dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DbAccessFailure, dbException);
            }

            return formatterToModify;
        }

        /// <summary>
        /// Follows the same steps as UpdateFieldFormatter: capture switch, optional OUTPUT DELETED,
        /// whole-second timestamp check without overwrite, and re-reading to explain zero rows.
        /// Unlike that method, it does not check the category before using Category.Id.
        /// </summary>
        public GlobalFieldValidator UpdateFieldValidator(GlobalFieldValidator fieldValidator, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("fieldValidator", fieldValidator);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

            GlobalFieldValidator validatorToModify = null;

            try
            {
                bool shouldCaptureChanges = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && overwrite && isImport;

                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string updateQuery = "UPDATE FIELD_VALIDATOR SET CATEGORY_ID = @CategoryId,\r\n" +
                                     "                    NAME = @Name,\r\n" +
                                     "                    DATA_XML = @DataXml,\r\n" +
									 "					LAST_MODIFIED_DATE = @LastModifiedDate, \r\n" +
									 "					LAST_MODIFIED_USER = @LastModifiedUser,\r\n" +
                                     "                    VALIDATOR_TYPE = @ValidatorType ";

                if (shouldCaptureChanges)
                {
                    // These DELETED columns must match what
                    // ExecuteFieldValidatorDataReaderForUpdate reads into the returned validator.
                    updateQuery += " OUTPUT\r\n" +
                                  "                                  DELETED.NAME, DELETED.DATA_XML, DELETED.CATEGORY_ID, DELETED.LAST_MODIFIED_DATE,\r\n" +
                                  "                                  DELETED.LAST_MODIFIED_USER, DELETED.VALIDATOR_TYPE";
                }

                updateQuery += " WHERE ID = @Id";

                if (!overwrite)
                {
                    // Both sides are compared to whole seconds, as in the formatter update; with
                    // overwrite set, the row is written whatever its timestamp.
                    updateQuery += " AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @OriginalDateTimeModified";
                }

                DatabaseCommand command = accessor.GetSqlStringCommand(updateQuery);

                //////////////////////////////////////////
                // Load all of the parameters for this 
                // command from the system data object.
                //////////////////////////////////////////
                accessor.AddInParameter(command, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(fieldValidator.Identity.Id));
                accessor.AddInParameter(command, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(fieldValidator.Category.Id));
                accessor.AddInParameter(command, "@Name", DbType.String, fieldValidator.Identity.Name);
                accessor.AddInParameter(command, "@DataXml", DbType.Xml, XmlConverter.ConvertToXml(fieldValidator.Validator));
                // The stored type comes from the inner Validator, not from the wrapper, so it
                // always agrees with the serialised DATA_XML.
                accessor.AddInParameter(command, "@ValidatorType", DbType.Int16, (short)fieldValidator.Validator.FieldValidatorType);

                // The source timestamp is kept only for imports that carry one; otherwise the
                // local current time is stored.
                if (isImport && fieldValidator.LastModifiedDate != default(DateTime))
                {
                    accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, fieldValidator.LastModifiedDate);
                }
                else
                {
                    accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                }

                // The caller's object gets the new user before execution, whatever the outcome.
                fieldValidator.LastModifiedUser = lastModifiedResource;

                accessor.AddInParameter(command, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));

                if (!overwrite)
                {
                    accessor.AddInParameter(command, "@OriginalDateTimeModified", DbType.DateTime, DateHelper.RemoveMilliseconds(fieldValidator.LastModifiedDate));
                }

                int numberOfRowsUpdated = 0;
                if (shouldCaptureChanges)
                {
                    validatorToModify = new GlobalFieldValidator();
                    // Only the Id is copied onto the capture object's Identity; the reader fills
                    // the prior name, XML, category, audit fields and type.
                    validatorToModify.Identity.Id = fieldValidator.Identity.Id;
                    numberOfRowsUpdated = ExecuteFieldValidatorDataReaderForUpdate(validatorToModify, accessor, command);
                }
                else
                {
                    numberOfRowsUpdated = accessor.ExecuteNonQuery(command);
                }

                // On zero rows, an existing validator means the timestamp check failed, and a
                // missing one means it was deleted.
                if (numberOfRowsUpdated <= 0)
                {
                    if (GetFieldValidator(fieldValidator.Identity) != null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.FailedToUpdateValidatorUpdated);
                    }

                    throw ExceptionHandler.CreateUserException(ErrorCode.FailedToUpdateValidatorDeleted);
                }
            }
            catch (DbException dbException)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    // A unique constraint violation becomes the "validator exists" user error.
                    throw ExceptionHandler.CreateUserException(ErrorCode.ValidatorExists, dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DbAccessFailure, dbException);
            }

            return validatorToModify;
        }

        #endregion

        #region Settings

        /// <summary>
        /// Converts one business data value and writes it into the VARIABLE row for this rule and
        /// variable Id. It targets only the rule's highest VERSION, found over all variables of the
        /// owner. The affected row count is ignored.
        /// </summary>
        public void SaveBusinessData(BusinessRuleIdentity ruleIdentity, BusinessDataVariable updatedVariable)
        {
            ArgumentValidator.ValidateForNotNull("ruleIdentity", ruleIdentity);
            ArgumentValidator.ValidateForNotNull("updatedVariable", updatedVariable);

            try
            {
                string query = "UPDATE VARIABLE SET VAR_VALUE = @value WHERE OWNER_ID = @ownerId AND VAR_ID = @varId AND VERSION = (SELECT MAX(VERSION) FROM VARIABLE WHERE OWNER_ID = @ownerId)";

                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand cmd = accessor.GetSqlStringCommand(query);
                // The converted value is assigned back onto the caller's variable before binding,
                // so the caller holds exactly what is stored.
                updatedVariable.Value = VariableConverter.ConvertVariableValue(updatedVariable.Value, VariableType.BusinessData, string.Empty, string.Empty, true, false, true, false, false, false, false);

                accessor.AddInParameter(cmd, "@value", DbType.String, updatedVariable.Value);
                accessor.AddInParameter(cmd, "@ownerId", DbType.Binary, BinaryConverter.ConvertStringToByte(ruleIdentity.Id));
                // The variable Id is bound as a string, while the owner Id is converted to bytes
                // like the other binary keys.
                accessor.AddInParameter(cmd, "@varId", DbType.String, updatedVariable.Identity.Id);

                accessor.ExecuteNonQuery(cmd);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbAccessFailure, dbException);
            }
        }

        /// <summary>
        /// Loads the rule's release data, copies DecimalPrecision and IsDateExpression from each
        /// matching updated variable, and writes the serialised data back. Variable values are not
        /// copied. Rule variables with no match keep their settings, and updated variables absent
        /// from the rule are ignored.
        /// </summary>
        public void UpdateBusinessRuleData(BusinessRuleIdentity ruleIdentity, BusinessDataVariableCollection updatedVariables)
        {
            ArgumentValidator.ValidateForNotNull("ruleIdentity", ruleIdentity);
            ArgumentValidator.ValidateForNotNull("updatedVariable", updatedVariables);
            try
            {
                // we need to process all the business data 
                BusinessRuleData data = GetBusinessRule(ruleIdentity, true).ReleaseRuleData;

                data.BusinessData.ForEach(businessDataVariable =>
                {
                    // Find returns the first variable with the same Id, so a duplicate Id in
                    // updatedVariables after the first has no effect.
                    var updatedVariable = updatedVariables.Find(var => var.Identity.Id == businessDataVariable.Identity.Id);
                    if (updatedVariable != null)
                    {
                        businessDataVariable.DecimalPrecision = updatedVariable.DecimalPrecision;
                        businessDataVariable.IsDateExpression = updatedVariable.IsDateExpression;
                    }
                });
                
                // The version comes from the highest VERSION among VARIABLE rows owned by this
                // rule. If the rule has no such rows, MAX returns NULL, the comparison matches
                // nothing and no row is updated.
                string query = "UPDATE BUSINESS_RULE SET RULE_DATA = @RuleData WHERE PROCESS_ID = @ProcessId and VERSION = (SELECT MAX(VERSION) FROM VARIABLE WHERE OWNER_ID = @ownerId)";

                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand cmd = accessor.GetSqlStringCommand(query);

                accessor.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(ruleIdentity.Id));
                accessor.AddInParameter(cmd, "@RuleData", DbType.String, SerializeBusinessRule(data));
                // The same rule Id is bound twice: as the PROCESS_ID key and as the owner used in
                // the version subquery.
                accessor.AddInParameter(cmd, "@ownerId", DbType.Binary, BinaryConverter.ConvertStringToByte(ruleIdentity.Id));

                accessor.ExecuteNonQuery(cmd);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbAccessFailure, dbException);
            }
        }

        /// <summary>
        /// Checks the message connector URLs, then updates the connection row with the whole-second
        /// timestamp check when overwrite is false. It then deletes and re-adds the import sources.
        /// Passwords in the caller's settings are converted for storage and converted back in
        /// finally. When changes are captured, the returned object holds the prior row plus every
        /// source removed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required to pass as default parameter.")]
        public ImportConnection UpdateImportConnection(ImportConnection importConnection, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport, bool encryptPassword = true)
        {
            // Validate arguments.
            ArgumentValidator.ValidateForNotNull("importConnection", importConnection);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", importConnection.Identity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Name", importConnection.Identity.Name);

            ImportConnection importConnectionToModify = null;
            bool passwordsHaveBeenEncrypted = false;

            try
            {
                // Capturing requires the rollback setting, overwrite and an import; only then do
                // the delete helpers below return the rows they remove.
                bool shouldCaptureChanges = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && overwrite && isImport;

                // Check that the message connector urls are valid
                foreach (ImportMessageConnector messageConnector in importConnection.Settings.MessageConnectorCollection)
                {
                    // Any invalid connector URL aborts with a user error before any database
                    // write.
                    if (!IsValidMessageConnectorUrl(messageConnector.MessageConnectionUrl))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidMessageConnectorUrl);
                    }
                }

                // check that all the message connector urls are unique
                if (!IsMessageConnectorUrlUnique(importConnection))
                {
                    // The uniqueness check receives the whole connection and runs after every URL
                    // has passed, still before any write.
                    throw ExceptionHandler.CreateUserException(ErrorCode.MessageConnectorUrlNotUnique);
                }

                // Initialize the data accessor and command text.
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string updateQuery = "UPDATE IMPORT_CONNECTION SET \r\n" +
                                     "					NAME = @Name,\r\n" +
                                     "                    ACTIVE = @Active,\r\n" +
                                     "                    CONNECTION_SETTINGS = @ConnectionSettings,\r\n" +
                                     "					LAST_MODIFIED_DATE_TIME = @LastModifiedDate, \r\n" +
                                     "					LAST_MODIFIED_RESOURCE_ID = @LastModifiedUser ";

                if (shouldCaptureChanges)
                {
                    // The listed DELETED columns are what
                    // ExecuteImportConnectionDataReaderForUpdate loads into the capture object.
                    updateQuery += " OUTPUT\r\n" +
                                  "                                  DELETED.NAME, DELETED.ACTIVE, DELETED.CONNECTION_SETTINGS, DELETED.LAST_MODIFIED_DATE_TIME, DELETED.LAST_MODIFIED_RESOURCE_ID";
                }

                updateQuery += " WHERE ID = @Id";

                if (!overwrite)
                {
                    updateQuery += " AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE_TIME), LAST_MODIFIED_DATE_TIME) = @OriginalDateTimeModified";
                }

                DatabaseCommand command = accessor.GetSqlStringCommand(updateQuery);

                // Now populate the command parameters.
                accessor.AddInParameter(command, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(importConnection.Identity.Id));
                accessor.AddInParameter(command, "@Name", DbType.String, importConnection.Identity.Name);

                // The Active flag is stored as a 16-bit 1 or 0.
                if (importConnection.Active)
                {
                    accessor.AddInParameter(command, "@Active", DbType.Int16, 1);
                }
                else
                {
                    accessor.AddInParameter(command, "@Active", DbType.Int16, 0);
                }

                if (encryptPassword)
                {
                    string keyS = GetSecurityKey();

                    // We need to perform the encryption on the data that we are about to update (even though the system data used during the call
                    // to this function will have still have the decrypted passwords).
                    importConnection.GetStoredPasswords();
                    // The conversion changes the caller's settings in place. Its result is kept so
                    // that finally reverses it only if it reports that passwords were converted.
                    // Callers passing encryptPassword false store the settings exactly as given.
                    passwordsHaveBeenEncrypted = importConnection.Settings.ApplyPasswordConversion(importConnection.Identity.Id, true, keyS);
                }

                // Serialisation must follow the password conversion so the stored XML holds the
                // converted values.
                accessor.AddInParameter(command, "@ConnectionSettings", DbType.Xml, XmlConverter.ConvertToXml(importConnection.Settings));

                accessor.AddInParameter(command, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));

                if (!overwrite)
                {
                    // The caller's old LastModifiedDate is bound here before the next line
                    // replaces it. Swapping these steps would compare against the current time,
                    // and the check would fail.
                    accessor.AddInParameter(command, "@OriginalDateTimeModified", DbType.DateTime, DateHelper.RemoveMilliseconds(importConnection.LastModifiedDate));
                }

                // Unlike the formatter and validator updates, this always stores the current local
                // time, even for imports, and writes it onto the caller's object before the
                // command runs.
                importConnection.LastModifiedDate = DateTime.Now;
                accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, importConnection.LastModifiedDate);

                int numberOfRowsUpdated = 0;

                if (shouldCaptureChanges)
                {
                    importConnectionToModify = new ImportConnection();
                    importConnectionToModify.Identity = importConnection.Identity;
                    numberOfRowsUpdated = ExecuteImportConnectionDataReaderForUpdate(importConnectionToModify, accessor, command);
                }
                else
                {
                    numberOfRowsUpdated = accessor.ExecuteNonQuery(command);
                }

                if (numberOfRowsUpdated <= 0)
                {
                    // As in the other updates, an existing row means the timestamp check failed,
                    // and a missing one means it was deleted.
                    if (GetImportConnection(importConnection.Identity, true) != null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.FailedToUpdateImportConnectionUpdated);
                    }

                    throw ExceptionHandler.CreateUserException(ErrorCode.FailedToUpdateImportConnectionDeleted);
                }

                //Now we need to delete all existing ImportSources for this connection
                ImportSourceCollection sourcesToBeDeleted = DeleteImportSources(importConnection.Identity.Id, shouldCaptureChanges);
                // The sources returned by DeleteImportSources for this connection go into the
                // capture through AddUniqueData, which merges them into the capture's source list.
                if (importConnectionToModify != null)
                {
                    importConnectionToModify.ImportSources.AddUniqueData(sourcesToBeDeleted);
                }

                // When ImportSources is null, no sources are re-added after the delete above.
                if (importConnection.ImportSources != null)
                {
                    foreach (ImportSource importSource in importConnection.ImportSources)
                    {
                        // Each incoming source is first deleted by its own Id; any prior copy
                        // returned is added to the capture before the source is inserted under
                        // this connection's Id.
                        ImportSource importSourceToModify = DeleteImportSourceById(importSource.Identity.Id, shouldCaptureChanges);
                        if (importSourceToModify != null && importConnectionToModify != null)
                        {
                            importConnectionToModify.ImportSources.Add(importSourceToModify);
                        }

                        InternalAddImportSource(importSource, importConnection.Identity.Id);
                    }
                }
            }
            catch (DbException dbException)
            {
                // A unique constraint violation becomes the "import connection exists" user error.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ImportConnectionExists, dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DbAccessFailure, dbException);
            }
            finally
            {
                // Runs after success and after exceptions alike. If the method fails before the
                // conversion reports success, the flag stays false and nothing is reversed. The
                // key is fetched again rather than reused from the encryption step.
                if (importConnection != null && passwordsHaveBeenEncrypted == true)
                {
                    // The system data that was passed in should now return back to it's normal state (i.e. decrypted passwords).
                    string keyS = GetSecurityKey();
                    importConnection.Settings.ApplyPasswordConversion(importConnection.Identity.Id, false, keyS);
                }
            }

            // Null unless changes were captured; otherwise it holds the prior row values and the
            // removed import sources.
            return importConnectionToModify;
        }


        #endregion        
    }
}
