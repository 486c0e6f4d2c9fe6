/*
 * Writes variables to the database: plain and complex variables go into VARIABLE and
 * VARIABLE_MEMBERS, and skin rule links, skin process variables and session variables with their
 * localization strings each go to their own tables. Each public method validates its arguments,
 * then builds parameterised INSERT commands through a DatabaseAccessor and runs them one at a
 * time. AddVariableWithCategory and AddVariables both go through InternalAddVariable, which moves
 * on to SaveVariableMembers for complex definitions. AddSessionVariable moves on to
 * AddSessionVariableLocalization when the variable is localizable. Date values are normalized to
 * universal time before storage, and several methods write the normalized or defaulted values back
 * onto the objects passed in. In the skin and session methods, constraint violations become
 * UserException and other database errors become SystemException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Globalization;
using System.Text.RegularExpressions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Repository.SqlCommon
{
	public partial class VariableCommonRepository : BaseRepository, IVariableRepository
	{
        /// <summary>
        ///  Adds the variable to the database.
        /// </summary>
        /// <param name="variable">The variable.</param>
        /// <exception cref="SystemException"><c>SystemException</c>.</exception>
        public void AddVariableWithCategory(Variable variable)
        {
            // Validation runs before the try block, so argument failures reach the caller as
            // ArgumentValidator raises them rather than wrapped in the SystemException below.
            ArgumentValidator.ValidateForNotNull("variable", variable);
            ArgumentValidator.ValidateForNotNull("variable.Category", variable.Category);
            // Here the category and its Id are required. InternalAddVariable would accept a
            // missing category and store CATEGORY_ID as NULL.
            ArgumentValidator.ValidateStringForNotNullOrEmpty(
                "variable.Category.Id",
                variable.Category.Id);
            try
            {
                InternalAddVariable(variable);
            }
            catch (System.Exception e)
            {
                // Any failure is wrapped, including the SystemException that InternalAddVariable
                // has already raised, so a caller may see a SystemException nested inside another.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnexpectedError, e);
            }
        }

        /// <summary>
        /// Adds the skin theme and options variables with respect to the given skin.
        /// </summary>
        /// <param name="skin">The skin.</param>
        /// <exception cref="ArgumentException"><c>ArgumentException</c>.</exception>
        /// <exception cref="SystemException">Variable already exists.</exception>
        /// <exception cref="UserException">duplicate rule variable id.</exception>
        public void AddSkinRuleVariables(Skin skin)
        {
            // Only the skin is checked. RuleData and RuleInputs are read without checks, and a
            // failure there is not a DbException, so it leaves the method unwrapped.
            ArgumentValidator.ValidateForNotNull("skin", skin);

            try
            {
                // Each row links the skin, by process id and version plus skin id and version, to
                // one rule variable id. The same statement text is reused for every rule input.
                string sqlStatement = @"INSERT INTO PROCESS_SKIN_RULE_VARIABLE
                        (PROCESS_ID, PROCESS_VERSION, SKIN_ID, SKIN_VERSION, VAR_ID)
                        VALUES (@ProcessId, @ProcessVersion, @SkinId, @Version, @VarId)";

                // Each input gets its own accessor and command, so the inserts run one at a time.
                // When there are no rule inputs, nothing is written.
                foreach (RuleInput ruleInput in skin.RuleData.RuleInputs)
                {
                    DatabaseAccessor databaseAccessor
                        = new DatabaseAccessor(MainDBConnectionString, DatabaseType);

                    DatabaseCommand databaseCommand
                        = databaseAccessor.GetSqlStringCommand(sqlStatement);

                    // Identifier strings are stored as binary, so ProcessId and SkinId go through
                    // BinaryConverter before binding, while both versions bind as decimals.
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@ProcessId",
                        DbType.Binary,
                        BinaryConverter.ConvertStringToByte(skin.ProcessId));

                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@ProcessVersion",
                        DbType.Decimal,
                        skin.ProcessVersion);

                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@SkinId",
                        DbType.Binary,
                        BinaryConverter.ConvertStringToByte(skin.SkinId));

                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@Version",
                        DbType.Decimal,
                        skin.Version);

                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@VarId",
                        DbType.String,
                        ruleInput.Id);

                    // This runs once per input. If one insert throws, the loop stops and the
                    // remaining inputs are not attempted.
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (DbException dbException)
            {
                // The error code is UnexpectedError in both branches. Only the exception kind
                // differs: a unique-constraint violation becomes a UserException, and anything
                // else becomes a SystemException.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.UnexpectedError,
                        dbException);
                }

                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.UnexpectedError,
                    dbException);
            }
        }

        /// <summary>
        /// Adds the skin process variables for Variable Table.
        /// </summary>
        /// <param name="skin">The skin.</param>
        /// <exception cref="ArgumentException"><c>ArgumentException</c>.</exception>
        /// <exception cref="SystemException"><c>SystemException</c>.</exception>
        /// <exception cref="UserException"><c>UserException</c>.</exception>
        public void AddSkinVariables(Skin skin, DataFormat dataFormat)
        {
            // dataFormat is consulted only for JSONString values, where it decides whether the
            // text is converted to XML before storage.
            ArgumentValidator.ValidateForNotNull("skin", skin);

            try
            {
                // This writes into the same VARIABLE table as InternalAddVariable, but ENTITY_ID
                // and CATEGORY_ID are bound as NULL and IS_SECURE as false for every skin
                // variable.
                string sqlStatement = @"INSERT INTO VARIABLE
								(OWNER_ID,VAR_ID,VERSION,VAR_TYPE,
								DYNAMIC, VAR_VALUE, DISPLAY_NAME,ENTITY_ID,CATEGORY_ID,IS_SECURE)
								VALUES
								(@ProcessId, @VariableId, @Version, @VarType,
								@Dynamic, @VarValue, @DisplayName,@EntityID,@Category_ID,@IS_SECURE)";

                // A null list returns without writing anything. An empty list also writes nothing,
                // because the loop body never runs.
                if (skin.SkinProcessVariables == null) return;
                foreach (SkinVariable skinVariable in skin.SkinProcessVariables)
                {
                    DatabaseAccessor databaseAccessor
                        = new DatabaseAccessor(MainDBConnectionString, DatabaseType);

                    DatabaseCommand databaseCommand
                        = databaseAccessor.GetSqlStringCommand(sqlStatement);

                    // OWNER_ID is filled from the skin's SkinId, not its ProcessId, even though
                    // the parameter is named @ProcessId.
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@ProcessId",
                        DbType.Binary,
                        BinaryConverter.ConvertStringToByte(skin.SkinId));
                    // VAR_ID takes the variable identity's Id as text, while VERSION comes from
                    // skin.Version rather than from the variable identity's own version.
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@VariableId",
                        DbType.String,
                        skinVariable.VariableIdentity.Id);
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@Version",
                        DbType.Decimal,
                        skin.Version);
                    // VAR_TYPE receives the SimpleType enum value, bound as a 16-bit integer.
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@VarType",
                        DbType.Int16,
                        skinVariable.SimpleType);

                    // The DYNAMIC column has three cases. Version 0, or a ComplexDefinition or
                    // List type, stores the Dynamic property; any other versioned variable stores
                    // its SimpleType. Example: a TimeZoneDate variable at version 2 writes the
                    // TimeZoneDate value into DYNAMIC, while the same type at version 0 writes its
                    // Dynamic property.
                    if (skinVariable.VariableIdentity.Version == 0)
                    {
                        //If version is 0 it ill be a simple variable so we can use type . In MFC UI Dynamic,Type ,VariableType same 
                        databaseAccessor.AddInParameter(
                            databaseCommand,
                            "@Dynamic",
                            DbType.Int16,
                            skinVariable.Dynamic);
                    }
                    else if (skinVariable.SimpleType == SimpleVariableType.ComplexDefinition ||
                             skinVariable.SimpleType == SimpleVariableType.List)
                    {
                        // if complex definition 
                        databaseAccessor.AddInParameter(
                            databaseCommand,
                            "@Dynamic",
                            DbType.Int16,
                            skinVariable.Dynamic);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(
                            databaseCommand,
                            "@Dynamic",
                            DbType.Int16,
                            skinVariable.SimpleType);
                    }


                    // Convert.ToString turns a null value into an empty string, so a missing value
                    // reaches the switch below as empty text, never null. The blank checks there
                    // rely on this.
                    object skinVariableValue = skinVariable.VariableValue;
                    string skinVariableValueText = string.Empty;
                    // set the variable value as the fully qualified name if the var type is simple
                    if (skinVariableValue is SimpleVariable)
                    {
                        skinVariableValueText = Convert.ToString(
                            skinVariableValue,
                            CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        skinVariableValueText = Convert.ToString(
                            skinVariableValue,
                            CultureInfo.CurrentCulture);
                    }

                    // The switch decides how the text is stored. Date types are normalized to
                    // universal time in the Enterprise format, JSON may be converted to XML, and
                    // other types are stored as text with blank values written as NULL.
                    switch (skinVariable.SimpleType)
                    {
                        case SimpleVariableType.TimeZoneDate:
                            // Blank or whitespace-only time-zone dates are stored as NULL instead
                            // of being passed to the converter.
                            if (String.IsNullOrWhiteSpace(skinVariableValueText))
                            {
                                databaseAccessor.AddInParameter(
                                    databaseCommand,
                                    "@VarValue",
                                    DbType.String,
                                    DBNull.Value);
                            }
                            else
                            {
                                //  To convert the value to universal time
                                databaseAccessor.AddInParameter(
                                    databaseCommand,
                                    "@VarValue",
                                    DbType.String,
                                    VariableConverter.ConvertToUniversalTime(
                                        skinVariableValueText,
                                        VariableDateFormat.Enterprise)
                                    .ToString());
                            }
                            break;
                        // LocalDate has no blank check, unlike TimeZoneDate. Its text always goes
                        // through ConvertToUniversalTime, and the result's ToString is stored.
                        case SimpleVariableType.LocalDate:
                            // Universal time is already available in SimpleValue. Therefore VarValue
                            // saved in table in the server will be the Universal time recieved from the client.
                            databaseAccessor.AddInParameter(
                               databaseCommand,
                               "@VarValue",
                               DbType.String,
                               VariableConverter.ConvertToUniversalTime(
                                        skinVariableValueText,
                                        VariableDateFormat.Enterprise)
                                    .ToString());
                            break;
                        case SimpleVariableType.JSONString:
                            // The text is converted to XML by JsonConverter only when the incoming
                            // format is Json. In any other format it is stored as given, and empty
                            // text is not turned into NULL in this case.
                            if (dataFormat == DataFormat.Json)
                            {
                                databaseAccessor.AddInParameter(
                                        databaseCommand,
                                        "@VarValue",
                                        DbType.String,
                                        JsonConverter.ConvertToXml(skinVariableValueText));
                            }
                            else
                            {
                                databaseAccessor.AddInParameter(
                                    databaseCommand,
                                    "@VarValue",
                                    DbType.String,
                                    skinVariableValueText);
                            }
                            break;

                        default:
                            // Remaining types follow the general rule: whitespace-only text
                            // becomes NULL and anything else is stored unchanged. For example, "
                            // " stores NULL and "abc" stores "abc".
                            if (String.IsNullOrWhiteSpace(skinVariableValueText))
                            {
                                databaseAccessor.AddInParameter(
                                    databaseCommand,
                                    "@VarValue",
                                    DbType.String,
                                    DBNull.Value);
                            }
                            else
                            {
                                databaseAccessor.AddInParameter(
                                    databaseCommand,
                                    "@VarValue",
                                    DbType.String,
                                    skinVariableValueText);
                            }
                            break;
                    }

                    // The display name is bound as it stands. Unlike InternalAddVariable, this
                    // method applies no fallback to the id.
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@DisplayName",
                        DbType.String,
                        skinVariable.VariableIdentity.DisplayName);
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@EntityID",
                        DbType.Binary,
                        DBNull.Value);
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@Category_ID",
                        DbType.Binary,
                        DBNull.Value);
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@IS_SECURE",
                        DbType.Boolean ,
                        false);
                    // Each skin variable is inserted by its own command, and an exception stops
                    // the loop at the failing variable.
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (DbException dbException)
            {
                // The mapping matches AddSkinRuleVariables: a unique-constraint violation is
                // raised as a UserException and any other database error as a SystemException,
                // both with code UnexpectedError.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.UnexpectedError,
                        dbException);
                }

                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.UnexpectedError,
                    dbException);
            }
        }

        /// <summary>
        /// Adds the session instance variable.
        /// </summary>
        /// <param name="sessionVariable">Instance of SessionInstanceVariable.</param>
        /// <exception cref="ArgumentException"><c>ArgumentException</c>.</exception>
        /// <exception cref="UserException">Duplicate session instance variable id.</exception>
        /// <exception cref="UserException">Duplicate session instance variable Name.</exception>
        /// <exception cref="UserException">Name cannot contain whitespaces.</exception>
        public void AddSessionVariable(SessionVariable sessionVariable, bool isImport)
        {
            // Identity.Id must be non-empty because it is converted to the binary UNIQUE_ID. The
            // Name is not validated here; it is only stripped of whitespace below.
            ArgumentValidator.ValidateForNotNull("sessionVariable", sessionVariable);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(
                "sessionVariableId",
                sessionVariable.Identity.Id);

            // Column mapping: the whitespace-free Name goes into ID, the Identity.Id goes into
            // UNIQUE_ID as binary, and the variable's Value goes into DEFAULT_VALUE.
            string sqlStatement = @"INSERT INTO SESSION_VARIABLE (ID, DESCRIPTION, DEFAULT_VALUE, UNIQUE_ID, ISLOCALIZABLE, CATEGORY_ID, LAST_MODIFIED_DATE, IS_SECURE) 
						VALUES (@Name, @Description, @Value, @Id, @IsLocalizable, @CategoryId, @LastModifiedDateTime, @IsSecure)";

            try
            {
                // Every whitespace character is removed, not only leading and trailing ones, so
                // "Order Total" is stored as "OrderTotal". Identity.Name on the object is left
                // unchanged. A null name makes Regex.Replace throw ArgumentNullException, which
                // the DbException handler does not catch.
                string sessionVariableName = Regex.Replace(sessionVariable.Identity.Name, @"\s", string.Empty);

                DatabaseAccessor databaseAccessor
                    = new DatabaseAccessor(MainDBConnectionString, DatabaseType);

                DatabaseCommand addSessionInstanceVariableCommand
                    = databaseAccessor.GetSqlStringCommand(sqlStatement);

                databaseAccessor.AddInParameter(
                    addSessionInstanceVariableCommand,
                    "@Name",
                    DbType.String,
                    sessionVariableName);

                databaseAccessor.AddInParameter(
                    addSessionInstanceVariableCommand,
                    "@Description",
                    DbType.String,
                    sessionVariable.Description);

                databaseAccessor.AddInParameter(
                    addSessionInstanceVariableCommand,
                    "@Value",
                    DbType.String,
                    sessionVariable.Value);

                databaseAccessor.AddInParameter(
                    addSessionInstanceVariableCommand,
                    "@Id",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(sessionVariable.Identity.Id));

                // Existence is checked through a separately created category repository. Category
                // must be non-null here because its Id is read without a check.
                if (RepositoryFactory.CreateCategoryRepository().CheckCategoryIdExists(sessionVariable.Category.Id))
                {
                    databaseAccessor.AddInParameter(
                        addSessionInstanceVariableCommand,
                        "@CategoryId",
                        DbType.Binary,
                        BinaryConverter.ConvertStringToByte(sessionVariable.Category.Id));
                }
                else
                {
                    // When the category id is not found, the row gets a fixed fallback category
                    // identifier, converted to binary the same way as real ids.
                    databaseAccessor.AddInParameter(
                        addSessionInstanceVariableCommand,
                        "@CategoryId",
                        DbType.Binary,
                        BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"));
                }

                databaseAccessor.AddInParameter(
                    addSessionInstanceVariableCommand,
                    "@IsLocalizable",
                    DbType.Boolean,
                    sessionVariable.IsLocalizable);

                databaseAccessor.AddInParameter(
                   addSessionInstanceVariableCommand,
                   "@IsSecure",
                   DbType.Boolean,
                   sessionVariable.IsSecure);
                // On import the stored timestamp is kept to avoid conflicts; otherwise the current time is used.
                sessionVariable.LastModifiedDateTime = isImport ? sessionVariable.LastModifiedDateTime : System.DateTime.Now;
                // DateTime's default value lies below the range that the SQL datetime type
                // accepts, so an unset timestamp, which is possible on import, is replaced by
                // SqlDateTime.MinValue before binding. Both assignments change the caller's
                // object.
                sessionVariable.LastModifiedDateTime = sessionVariable.LastModifiedDateTime == default(DateTime)
                    ? SqlDateTime.MinValue.Value : sessionVariable.LastModifiedDateTime;
                databaseAccessor.AddInParameter(
                    addSessionInstanceVariableCommand,
                    "@LastModifiedDateTime",
                    DbType.DateTime,
                    sessionVariable.LastModifiedDateTime);

                // execute command
                databaseAccessor.ExecuteNonQuery(addSessionInstanceVariableCommand);
                // Localization is written only after the session row has been inserted, and always
                // under the language key "base"; the localized text is the variable's Value.
                if (sessionVariable.IsLocalizable)
                {
                    // This helper reports its failures as SystemException, not DbException, so
                    // they pass through the handler below unchanged.
                    AddSessionVariableLocalization(sessionVariable, "base");
                }
            }
            catch (DbException dbException)
            {
                // The two constraint checks map to distinct codes. A primary-key violation becomes
                // DuplicateSessionVariableId and a unique-constraint violation becomes
                // DuplicateSessionVariableName, and neither attaches the inner exception.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.DuplicateSessionVariableId,
                        null);
                }

                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.DuplicateSessionVariableName,
                        null);
                }

                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.UnexpectedError,
                    dbException);
            }
        }

        /// <summary>
        /// Adds the variables.
        /// </summary>
        /// <param name="variableCollection">The variable collection.</param>
        /// <exception cref="ArgumentException"><c>ArgumentException</c>.</exception>
        /// <exception cref="SystemException"><c>SystemException</c>.</exception>
        public void AddVariables(VariableCollection variableCollection)
        {
            // An empty collection writes nothing. Variables are inserted in enumeration order, and
            // the first failure stops the loop.
            ArgumentValidator.ValidateForNotNull("variableCollection", variableCollection);

            try
            {
                foreach (Variable variable in variableCollection)
                {
                    InternalAddVariable(variable);
                }
            }
            catch (System.Exception e)
            {
                // As in AddVariableWithCategory, the SystemException that InternalAddVariable
                // raises is wrapped again here.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnexpectedError, e);
            }
        }

        #region Private methods

        /// <summary>
        /// Adds the session instance variable localization entries to server.
        /// </summary>
        /// <param name="sessionVariable">Instance of SessionInstanceVariable.</param>
        /// <param name="language">Name of the language.</param>
        /// <exception cref="SystemException"><c>SystemException</c>.</exception>
        private void AddSessionVariableLocalization(SessionVariable sessionVariable, string language)
        {
            ArgumentValidator.ValidateForNotNull("sessionVariable", sessionVariable);
            // Identity is checked because its Id is the key of the localized string entry.
            ArgumentValidator.ValidateForNotNull("sessionVariable.Identity", sessionVariable.Identity);

            // This starts as an empty collection, but every branch below replaces or reuses it
            // before anything is written.
            LocalisedStringCollection localisedStringCollection = new LocalisedStringCollection();

            try
            {
                DatabaseAccessor databaseAccessor
                    = new DatabaseAccessor(MainDBConnectionString, DatabaseType);

                // Looking for record in UI_LOCALISATION
                string sqlStatement
                    = "SELECT LOCALISED_STRINGS FROM UI_LOCALISATION WHERE OWNER_ID = @OwnerId AND LANGUAGE = @Language";

                DatabaseCommand selectCommand
                    = databaseAccessor.GetSqlStringCommand(sqlStatement);

                // The lookup uses a fixed owner identifier, the same for every call, together with
                // the language. One row therefore holds the strings of every session variable for
                // that language.
                databaseAccessor.AddInParameter(
                    selectCommand,
                    "@OwnerId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte("BF6F07856D1D47CCC68F35901162EAD1"));

                databaseAccessor.AddInParameter(
                    selectCommand,
                    "@Language",
                    DbType.String,
                    language);

                // This is set only when the reader returns a row, and only the first row is read.
                bool recordFound = false;
                using (DatabaseReader selectReader
                    = databaseAccessor.ExecuteReader(selectCommand))
                {
                    if (selectReader.Read())
                    {
                        recordFound = true;
                        // The LOCALISED_STRINGS column is read as text with invariant culture and
                        // parsed into a collection by ResXDataGenerator.
                        localisedStringCollection
                            = ResXDataGenerator.GetLocalisedStringsFromXml(
                            Convert.ToString(selectReader.GetColumnValue(0), CultureInfo.InvariantCulture));
                    }
                }

                // There are three outcomes. An existing row with a parsed collection is updated, a
                // missing row is inserted, and an existing row whose parse returned null gets no
                // write at all.
                if (recordFound && localisedStringCollection != null)
                {
                    // Checking whether the localisation string id exists, If it does then we update
                    LocalisedString localisedString = localisedStringCollection.FindLocalisedStringBasedOnId(
                        sessionVariable.Identity.Id);

                    // Entries are matched by the session variable's Identity.Id. A new id is
                    // appended and an existing one has its value replaced, so repeated calls for
                    // the same variable keep a single entry.
                    if (localisedString == null)
                    {
                        localisedString = new LocalisedString();
                        localisedString.Id = sessionVariable.Identity.Id;
                        localisedString.Value = sessionVariable.Value;
                        localisedStringCollection.Add(localisedString);
                    }
                    else
                    {
                        localisedString.Value = sessionVariable.Value;
                    }


                    // The whole collection, not just the changed entry, is serialized back to ResX
                    // XML and written over the stored column.
                    string resXData
                        = ResXDataGenerator.GenerateFormResXData(localisedStringCollection);

                    // The update targets version 0 only, the same version used when the row is
                    // inserted in the branch below.
                    sqlStatement = "UPDATE UI_LOCALISATION SET LOCALISED_STRINGS = @LocalisedStrings" +
                                    " WHERE OWNER_ID = @Id AND VERSION = @Version AND LANGUAGE = @Language";

                    DatabaseCommand updateCommand
                        = databaseAccessor.GetSqlStringCommand(sqlStatement);

                    databaseAccessor.AddInParameter(
                        updateCommand,
                        "@Id",
                        DbType.Binary,
                        BinaryConverter.ConvertStringToByte("BF6F07856D1D47CCC68F35901162EAD1"));

                    databaseAccessor.AddInParameter(
                        updateCommand,
                        "@LocalisedStrings",
                        DbType.Xml,
                        resXData);

                    databaseAccessor.AddInParameter(
                        updateCommand,
                        "@Version",
                        DbType.Decimal,
                        0);
                    databaseAccessor.AddInParameter(
                        updateCommand,
                        "@Language",
                        DbType.String,
                        language);
                    databaseAccessor.ExecuteNonQuery(updateCommand);
                }
                else if (!recordFound)
                {
                    // No row exists for this language yet, so a fresh collection holding only this
                    // variable's string is stored as a new row at version 0 under the same fixed
                    // owner identifier.
                    localisedStringCollection = new LocalisedStringCollection();

                    // Create new record in UI_LOCALISATION for new language.
                    LocalisedString localisedString = new LocalisedString();
                    localisedString.Id = sessionVariable.Identity.Id;
                    localisedString.Value = sessionVariable.Value;

                    localisedStringCollection.Add(localisedString);

                    string resXData
                        = ResXDataGenerator.GenerateFormResXData(localisedStringCollection);

                    sqlStatement
                        = " INSERT INTO UI_LOCALISATION  " +
                                    "(OWNER_ID, LOCALISED_STRINGS, VERSION, LANGUAGE)" +
                                    "VALUES (@Id, @LocalisedStrings, @Version, @Language)";

                    DatabaseCommand insertCommand
                        = databaseAccessor.GetSqlStringCommand(sqlStatement);

                    databaseAccessor.AddInParameter(
                        insertCommand,
                        "@Id",
                        DbType.Binary,
                        BinaryConverter.ConvertStringToByte("BF6F07856D1D47CCC68F35901162EAD1"));

                    databaseAccessor.AddInParameter(
                        insertCommand,
                        "@LocalisedStrings",
                        DbType.Xml,
                        resXData);

                    databaseAccessor.AddInParameter(
                        insertCommand,
                        "@Version",
                        DbType.Decimal,
                        0);
                    databaseAccessor.AddInParameter(
                        insertCommand,
                        "@Language",
                        DbType.String,
                        language);
                    databaseAccessor.ExecuteNonQuery(insertCommand);
                }

            }
            catch (System.Exception exception)
            {
                // Any failure, whether from the database or from parsing, becomes a
                // SystemException.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnexpectedError, exception);
            }
        }

        /// <summary>
        ///  Adds the variable to the database.
        /// </summary>
        /// <param name="variable">The variable.</param>
        /// <exception cref="ArgumentException"><c>ArgumentException</c>.</exception>
        /// <exception cref="SystemException"><c>SystemException</c>.</exception>
        private void InternalAddVariable(Variable variable)
        {
            // Only the variable and its Identity are checked. OwnerId, Id and Version on the
            // identity are then read directly.
            ArgumentValidator.ValidateForNotNull("variable", variable);
            ArgumentValidator.ValidateForNotNull("variable.Identity", variable.Identity);

            string sqlStatement = string.Empty;

            try
            {
                DatabaseAccessor databaseAccessor
                    = new DatabaseAccessor(MainDBConnectionString, DatabaseType);

                // VAR_TYPE and DYNAMIC both receive the same converted VariableType value below.
                sqlStatement = @"INSERT INTO VARIABLE (OWNER_ID, ENTITY_ID, VAR_ID, VERSION, VAR_TYPE, VAR_VALUE, DISPLAY_NAME, DYNAMIC, CATEGORY_ID,IS_SECURE) 
								        VALUES(@OwnerId, @EntityId, @VarId, @Version, @VarType, @VarValue, @DisplayName, @Dynamic,@CategoryId,@IsSecure)";
                // A missing display name falls back to the id. The fallback is written onto the
                // variable object itself, so the caller sees it after the call.
                if (String.IsNullOrEmpty(variable.Identity.DisplayName))
                {
                    variable.Identity.DisplayName = variable.Identity.Id;
                }
                DatabaseCommand addVariableCommand
                    = databaseAccessor.GetSqlStringCommand(sqlStatement);

                databaseAccessor.AddInParameter(
                    addVariableCommand,
                    "@OwnerId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(variable.Identity.OwnerId));

                // ENTITY_ID is always the same fixed identifier converted to binary, whatever the
                // variable.
                databaseAccessor.AddInParameter(
                    addVariableCommand,
                    "@EntityId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte("4FEE4E069417475DAC5D2C2E5C95CA49"));

                databaseAccessor.AddInParameter(
                    addVariableCommand,
                    "@VarId",
                    DbType.String,
                    variable.Identity.Id);

                databaseAccessor.AddInParameter(
                    addVariableCommand,
                    "@Version",
                    DbType.Decimal,
                    variable.Identity.Version);

                // Convert.ToInt16 on the enum yields its underlying numeric value. A value outside
                // the Int16 range throws OverflowException, which the catch below wraps.
                databaseAccessor.AddInParameter(
                    addVariableCommand,
                    "@VarType",
                    DbType.Int16,
                    Convert.ToInt16(variable.VariableType, CultureInfo.InvariantCulture));

                databaseAccessor.AddInParameter(
                    addVariableCommand,
                    "@IsSecure",
                    DbType.Boolean,
                   variable.IsSecure);
                // To convert the value to universal time.
                variable.Value = VariableConverter.ConvertToUniversalTime(
                    variable.Value,
                    VariableDateFormat.UI);
                
                // The value has just been normalized to universal time with the UI date format and
                // written back to variable.Value. Only a null result becomes NULL, so an empty
                // string is stored as empty text, unlike the blank-to-NULL rule in
                // AddSkinVariables.
                if (variable.Value != null)
                {
                    databaseAccessor.AddInParameter(
                        addVariableCommand,
                        "@VarValue",
                        DbType.String,
                       variable.Value);
                }
                else
                {
                    databaseAccessor.AddInParameter(
                        addVariableCommand,
                        "@VarValue",
                        DbType.String,
                        DBNull.Value);
                }
                // Both the category and its Id must be present to bind a binary category id;
                // otherwise CATEGORY_ID is NULL.
                if (variable.Category != null && variable.Category.Id != null)
                {
                    databaseAccessor.AddInParameter(
                        addVariableCommand,
                        "@CategoryId",
                        DbType.Binary,
                       BinaryConverter.ConvertStringToByte(variable.Category.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(
                        addVariableCommand,
                        "@CategoryId",
                        DbType.Binary,
                        DBNull.Value);
                }

                databaseAccessor.AddInParameter(
                    addVariableCommand,
                    "@Dynamic",
                    DbType.Int16,
                    Convert.ToInt16(variable.VariableType, CultureInfo.InvariantCulture));

                databaseAccessor.AddInParameter(
                    addVariableCommand,
                    "@DisplayName",
                    DbType.String,
                    variable.Identity.DisplayName);

                // execute command
                databaseAccessor.ExecuteNonQuery(addVariableCommand);

                // Member rows are written only after the parent VARIABLE row has been inserted,
                // and only for ComplexDefinition values. The cast requires such a variable to be a
                // ComplexVariable instance.
                if (variable.TypeOfValue == VariableType.ComplexDefinition)
                {
                    // Save the variable members of the complex only if its not null.
                    SaveVariableMembers((ComplexVariable)variable);
                }
            }
            catch (System.Exception e)
            {
                // Failures from the parent insert, from the cast and from member inserts all
                // surface as one SystemException with code UnexpectedError.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnexpectedError, e);
            }
        }

        /// <summary>
        /// Save complex variable values into the database.
        /// </summary>
        /// <param name="complexVariable">Instance of ComplexVariable.</param>
        private void SaveVariableMembers(ComplexVariable complexVariable)
        {
            // A complex variable without a value table writes no member rows.
            if (complexVariable.ComplexValue != null)
            {
                // Row and column positions come from zero-based counters, not from properties of
                // the rows or cells. For example, two rows of three cells produce six inserts at
                // (0,0), (0,1), (0,2), (1,0), (1,1) and (1,2).
                int currentRow = 0;
                foreach (ComplexVariableRow row in complexVariable.ComplexValue.Rows)
                {
                    // The column counter restarts at zero for each row, so rows with different
                    // cell counts are numbered independently.
                    int currentColumn = 0;
                    foreach (ComplexVariableCell cell in row.Cells)
                    {
                        // A fresh accessor and command are created for every cell, so each member
                        // row is a separate insert.
                        DatabaseAccessor databaseAccessor
                            = new DatabaseAccessor(MainDBConnectionString, DatabaseType);

                        string sqlStatement = "INSERT INTO VARIABLE_MEMBERS (OWNER_ID,VERSION,VAR_ID,ROW_POSITION, COLUMN_POSITION, MEM_VAR_OWNER_ID, MEM_VAR_VERSION, MEM_VAR_ID, MEMBER_TYPE, MEM_VAR_VALUE)" +
										                        @"VALUES (@OwnerId, @VERSION, @VARIABLEID, @ROWPOSITION, @COLPOSITION, @MEMVAROWNERID, @MEMVARVERSION, @MEMVARID, @MEMBERTYPE, @MEMVARVALUE)";

                        DatabaseCommand saveVariableMemberCommand
                            = databaseAccessor.GetSqlStringCommand(sqlStatement);

                        // OWNER_ID receives the complex variable's own Identity.Id converted to
                        // binary, and VAR_ID receives the same id as text, so member rows are
                        // keyed by the parent's id and version.
                        databaseAccessor.AddInParameter(
                            saveVariableMemberCommand,
                            "@OwnerId",
                            DbType.Binary,
                            BinaryConverter.ConvertStringToByte(
                            complexVariable.Identity.Id));

                        databaseAccessor.AddInParameter(
                            saveVariableMemberCommand,
                            "@VERSION",
                            DbType.Decimal,
                            complexVariable.Identity.Version);

                        databaseAccessor.AddInParameter(
                            saveVariableMemberCommand,
                            "@VARIABLEID",
                            DbType.String,
                            complexVariable.Identity.Id);

                        // The int counters are bound as Int16 parameters.
                        databaseAccessor.AddInParameter(
                            saveVariableMemberCommand,
                            "@ROWPOSITION",
                            DbType.Int16,
                            currentRow);

                        databaseAccessor.AddInParameter(
                            saveVariableMemberCommand,
                            "@COLPOSITION",
                            DbType.Int16,
                            currentColumn);

                        // For a cell without a mapped variable, MEM_VAR_OWNER_ID gets the
                        // converter's result for an empty string, MEM_VAR_VERSION gets 0 and
                        // MEM_VAR_ID gets NULL. The three separate null checks must stay in step.
                        if (cell.MappedVariable != null)
                        {
                            databaseAccessor.AddInParameter(
                                saveVariableMemberCommand,
                                "@MEMVAROWNERID",
                                DbType.Binary,
                                BinaryConverter.ConvertStringToByte(cell.MappedVariable.OwnerId));
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(
                                saveVariableMemberCommand,
                                "@MEMVAROWNERID",
                                DbType.Binary,
                                BinaryConverter.ConvertStringToByte(string.Empty));
                        }

                        if (cell.MappedVariable != null)
                        {
                            // A mapped variable at version 0 stores 0, while any other mapped
                            // version is replaced by the parent complex variable's version. For
                            // example, a mapped version 3 inside a complex variable at version 5
                            // stores 5.
                            if (cell.MappedVariable.Version == 0)
                            {
                                databaseAccessor.AddInParameter(
                                    saveVariableMemberCommand,
                                    "@MEMVARVERSION",
                                    DbType.Decimal,
                                    cell.MappedVariable.Version);
                            }
                            else
                            {
                                databaseAccessor.AddInParameter(
                                    saveVariableMemberCommand,
                                    "@MEMVARVERSION",
                                    DbType.Decimal,
                                    complexVariable.Identity.Version);
                            }
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(
                                    saveVariableMemberCommand,
                                    "@MEMVARVERSION",
                                    DbType.Decimal,
                                    0);
                        }

                        if (cell.MappedVariable != null)
                        {
                            databaseAccessor.AddInParameter(
                                saveVariableMemberCommand,
                                "@MEMVARID",
                                DbType.String,
                                cell.MappedVariable.Id);
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(
                                saveVariableMemberCommand,
                                "@MEMVARID",
                                DbType.String,
                                DBNull.Value);
                        }

                        // MEMBER_TYPE is the cell's VariableType converted to its numeric value,
                        // the same conversion used for the parent's VAR_TYPE.
                        databaseAccessor.AddInParameter(
                            saveVariableMemberCommand,
                            "@MEMBERTYPE",
                            DbType.Int16,
                            Convert.ToInt16(cell.VariableType, CultureInfo.InvariantCulture));

                        // To convert the value to universal time.
                        cell.ExplicitValue = VariableConverter.ConvertToUniversalTime(
                            cell.ExplicitValue,
                            VariableDateFormat.UI);

                        // The explicit value has been normalized to universal time and written
                        // back to the cell. A null result is stored as NULL, and anything else is
                        // stored as text.
                        if (cell.ExplicitValue != null)
                        {
                            databaseAccessor.AddInParameter(
                                saveVariableMemberCommand,
                                "@MEMVARVALUE",
                                DbType.String,
                                cell.ExplicitValue);
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(
                                saveVariableMemberCommand,
                                "@MEMVARVALUE",
                                DbType.String,
                                DBNull.Value);
                        }

                        databaseAccessor.ExecuteNonQuery(saveVariableMemberCommand);

                        currentColumn++;
                    }

                    currentRow++;
                }
            }
        }

        /// <summary>
        /// Update Server Variable
        /// </summary>
        /// <param name="variableSummary">Instance of VariableSummary.</param>
        /// <param name="hasEncryptedSecureValue">HasEncryptedSecureValue.</param>
        /// <param name="overWrite">If true then only Secure Variable is overwritten</param>
        /// <returns>Instance of VariableSummary.</returns>
        private VariableSummary InternalUpdateServerVariable(VariableSummary variableSummary, bool hasEncryptedSecureValue = false, bool overWrite = false, bool getRollbackLogData = false)
        {
            // Only the summary is checked. The three flags are passed unchanged to the server
            // repository, and its result is returned as it is.
            ArgumentValidator.ValidateForNotNull("variableSummary", variableSummary);

            return RepositoryFactory.CreateServerRepository().UpdateServerVariable(variableSummary, hasEncryptedSecureValue, overWrite, getRollbackLogData);
        }

        # endregion
    }
}
