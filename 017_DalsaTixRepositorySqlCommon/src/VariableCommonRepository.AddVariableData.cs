/*
 * Inserts one server variable into the VARIABLE table for a process and turns its value into the
 * text form that gets stored. AddVariableData binds every column, picks the stored form of the
 * value from the variable type, encrypts secure values with the global key and IV, and writes
 * fixed default ids when the grouping is missing or the category is unknown. When an import hits a
 * duplicate key, it compares types, updates through InternalUpdateServerVariable, or reports the
 * failure to the package result through AddImportPackageServerVariableError. When rollback is
 * allowed, it records new or modified items in the import's rollback log. PopulateVariableValue
 * separately rewrites a Variable's value in place into its stored string or XML form.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.Security;
using DalsaTix.Core.Variables;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Repository.SqlCommon
{        
    /// <summary>
    /// Represents the repository for the Server Schema's VARIABLE table.
    /// </summary>
    public partial class VariableCommonRepository : BaseRepository, IVariableRepository
    {
        #region Private Methods

        /// <summary>
        /// Add a new server variable.
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity for the Variable.</param>
        /// <param name="variableSummary">VariableSummary of the Variable being added.</param>
        /// <param name="isImport">Is the Variable being imported as part of the Import process.</param>
        /// <param name="supportSkin">Are the skin details supported.</param>
        /// <param name="overWrite"></param>
        /// <param name="spaPackageImportResult"></param>
        /// <returns>returns the variable if it is being updated</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
        private VariableSummary AddVariableData(ProcessIdentity processIdentity, VariableSummary variableSummary, bool isImport, bool supportSkin, bool overWrite = false, SpaPackageImportResult spaPackageImportResult = null)
        {
            // Returns null on every path but one. That path is an import that hits a duplicate
            // key, where CheckIfVarTypeIsTheSame reports a different type and no package result
            // was passed; the input summary itself is then returned for the caller to update. A
            // null processIdentity or variableSummary fails here, before any database work.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("variableSummary", variableSummary);

            VariableSummary variableSummaryToBeUpdated = null;
            // Rollback logging happens only when this server setting is on, the call is an import,
            // and the package result carries a RollbackLog. The null-conditional leaves
            // rollbackLog null when no package result is given.
            bool allowRollBack = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback;
            RollbackLog rollbackLog = spaPackageImportResult?.RollbackLog;
            
            bool supportSkinVariable = supportSkin;
            bool useAsSkinVariable = false;
            // Passed to InternalUpdateServerVariable on the overwrite path, and true only for
            // imports with rollback allowed.
            bool spaRollbackred = isImport && allowRollBack;
            // USE_AS_SKIN_VARIABLE is stored as true only when skins are supported and the type
            // passes IsValidRuleVariableType; in every other case it is false.
            if (supportSkinVariable && VariableValidator.IsValidRuleVariableType(variableSummary.VariableType))
            {
                useAsSkinVariable = true;
            }
            try
            {
                // The owner id is set to the process id on the caller's object before the insert,
                // so it stays changed even if the insert fails.
                variableSummary.Identity.OwnerId = processIdentity.Id;
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.RepositoryType);
                string query = @"INSERT INTO VARIABLE
								(OWNER_ID,VAR_ID,VERSION,VAR_TYPE,DYNAMIC, VAR_VALUE, DISPLAY_NAME,ENTITY_ID,CATEGORY_ID,USE_AS_SKIN_VARIABLE,IS_SECURE, DERIVED_EXPRESSION)
								VALUES (@PROCESSID, @VARIABLEID, @VERSION, @VARTYPE,@DYNAMIC, @VARVALUE, @DISPLAYNAME,@ENTITYID,@CATEGORY_ID,@USE_AS_SKIN_VARIABLE,@IsSecure, @DERIVED_EXPRESSION)";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

                // Process, entity and category ids are strings converted to binary with
                // BinaryConverter, while VAR_ID stays a string. VERSION comes from the process,
                // not from the variable.
                databaseAccessor.AddInParameter(databaseCommand, "@PROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@VARIABLEID", DbType.String, variableSummary.Identity.Id);
                databaseAccessor.AddInParameter(databaseCommand, "@VERSION", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(databaseCommand, "@VARTYPE", DbType.Int16, variableSummary.VariableType);
                databaseAccessor.AddInParameter(databaseCommand, "@USE_AS_SKIN_VARIABLE", DbType.Boolean, useAsSkinVariable);
                databaseAccessor.AddInParameter(databaseCommand, "@IsSecure", DbType.Boolean, variableSummary.IsSecure);
                databaseAccessor.AddInParameter(databaseCommand, "@DYNAMIC", DbType.Int16, variableSummary.Dynamic);

                // A null or empty derived expression is stored as SQL NULL rather than as an empty
                // XML value.
                if (!string.IsNullOrEmpty(variableSummary.DerivedExpression))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@DERIVED_EXPRESSION", DbType.Xml, variableSummary.DerivedExpression);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@DERIVED_EXPRESSION", DbType.Xml, DBNull.Value);
                }
                // Long and LongDate share this branch. An empty text form of the value gives NULL,
                // and a LongDate is converted to universal time before storing. A Long is stored
                // as invariant-culture text, encrypted first when secure.
                if (variableSummary.VariableType == VariableType.Long || variableSummary.VariableType == VariableType.LongDate)
                {
                    if (string.IsNullOrEmpty(Convert.ToString(variableSummary.Value, System.Globalization.CultureInfo.InvariantCulture)))
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@VARVALUE", DbType.String, DBNull.Value);
                    }
                    else if (variableSummary.VariableType == VariableType.LongDate)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@VARVALUE", DbType.String, VariableConverter.ConvertToUniversalTime(variableSummary.Value, VariableDateFormat.DateTime).ToString());
                    }
                    else if (variableSummary.Value != null)
                    {
                        if (variableSummary.IsSecure)
                        {
                            // Encryption replaces variableSummary.Value with the hex ciphertext.
                            // From then on the caller's object, the rollback log entry and any
                            // returned summary all hold the encrypted form.
                            variableSummary.Value = CryptoHelper.EncryptAsHexString(variableSummary.Value.ToString(), GlobalSettings.SecurityKey, ApplicationSettings.SecurityIV);
                            databaseAccessor.AddInParameter(databaseCommand, "@VARVALUE", DbType.String, Convert.ToString(variableSummary.Value, System.Globalization.CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(databaseCommand, "@VARVALUE", DbType.String, Convert.ToString(variableSummary.Value, System.Globalization.CultureInfo.InvariantCulture));
                        }
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@VARVALUE", DbType.String, DBNull.Value);
                    }
                }
                else if (variableSummary.VariableType == VariableType.Date)
                {
                    // Date values are converted to universal time as LongDate values are, but here
                    // only a null value gives NULL; an empty string is still handed to the
                    // converter.
                    if (variableSummary.Value != null)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@VARVALUE", DbType.String, VariableConverter.ConvertToUniversalTime(variableSummary.Value, VariableDateFormat.DateTime).ToString());
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@VARVALUE", DbType.String, DBNull.Value);
                    }
                }
                else if (variableSummary.Value != null)
                {
                    // Boolean values are stored as the text "1" or "0". bool.Parse accepts only
                    // true or false in any letter case and throws FormatException for other text
                    // such as "1". That exception is not a DbException, so neither catch below
                    // handles it.
                    if (variableSummary.VariableType == VariableType.Boolean)
                    {
                        if (bool.Parse(Convert.ToString(variableSummary.Value, System.Globalization.CultureInfo.InvariantCulture)))
                        {
                            string newBooleanValue = Convert.ToString((short)1, System.Globalization.CultureInfo.InvariantCulture);
                            databaseAccessor.AddInParameter(databaseCommand, "@VARVALUE", DbType.String, newBooleanValue);
                        }
                        else
                        {
                            string newBooleanValue = Convert.ToString((short)0, System.Globalization.CultureInfo.InvariantCulture);
                            databaseAccessor.AddInParameter(databaseCommand, "@VARVALUE", DbType.String, newBooleanValue);
                        }
                    }
                    else if (variableSummary.VariableType == VariableType.ComplexValue)
                    {
                        // A ComplexVariableValue object is never written to VAR_VALUE. Only a
                        // value of another kind, on a process at version 0, is stored as text;
                        // every other complex case stores NULL.
                        bool useXml = true;
                        ComplexVariable complexVariable = new ComplexVariable();
                        ComplexVariableValue complexValue = variableSummary.Value as ComplexVariableValue;
                        if (complexValue != null)
                        {
                            complexVariable.ComplexValue = complexValue;
                            useXml = false;
                        }
                        if ((processIdentity.Version == 0) && useXml)
                        {
                            databaseAccessor.AddInParameter(databaseCommand, "@VARVALUE", DbType.String, Convert.ToString(variableSummary.Value, System.Globalization.CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(databaseCommand, "@VARVALUE", DbType.String, DBNull.Value);
                        }
                    }
                    else if (variableSummary.VariableType == VariableType.JsonExpression && variableSummary.Value is JsonExpressionVariableValue)
                    {
                        // A JsonExpressionVariableValue is serialized to XML text. A
                        // JsonExpression type that holds any other kind of value falls through to
                        // the secure or plain text branches below.
                        databaseAccessor.AddInParameter(databaseCommand, "@VARVALUE", DbType.String, XmlConverter.ConvertToXml(variableSummary.Value));
                    }
                    else if (variableSummary.IsSecure && !string.IsNullOrEmpty(Convert.ToString(variableSummary.Value, System.Globalization.CultureInfo.InvariantCulture)))
                    {
                        // Secure values of the remaining types are encrypted only when their text
                        // is non-empty. An empty string is stored as an empty string, not as NULL.
                        variableSummary.Value = CryptoHelper.EncryptAsHexString(variableSummary.Value.ToString(), GlobalSettings.SecurityKey, ApplicationSettings.SecurityIV);
                        databaseAccessor.AddInParameter(databaseCommand, "@VARVALUE", DbType.String, Convert.ToString(variableSummary.Value, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@VARVALUE", DbType.String, Convert.ToString(variableSummary.Value, System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
                else
                {
                    // A null value of any type other than Long, LongDate or Date is stored as
                    // NULL.
                    databaseAccessor.AddInParameter(databaseCommand, "@VARVALUE", DbType.String, DBNull.Value);
                }

                databaseAccessor.AddInParameter(databaseCommand, "@DISPLAYNAME", DbType.String, variableSummary.Identity.DisplayName);
                // The grouping id is used only when the grouping, its identity and its id are all
                // present; otherwise a fixed default entity id is written.
                if (variableSummary.Grouping != null && variableSummary.Grouping.Identity != null && variableSummary.Grouping.Identity.Id != null)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ENTITYID", DbType.Binary, BinaryConverter.ConvertStringToByte(variableSummary.Grouping.Identity.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ENTITYID", DbType.Binary, BinaryConverter.ConvertStringToByte("4FEE4E069417475DAC5D2C2E5C95CA49"));
                }

                ICategoryRepository categoryRepository = RepositoryFactory.CreateCategoryRepository();
                // A category that has an id is checked through the category repository. An id that
                // is not found is replaced on the caller's object with a fixed default id before
                // binding. A missing category or an empty id stores NULL.
                if (variableSummary.Category != null && !string.IsNullOrEmpty(variableSummary.Category.Id))
                {
                    if (!categoryRepository.CheckCategoryIdExists(variableSummary.Category.Id))
                    {
                        //Category (Variables) unknown, Set to default
                        variableSummary.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                    }
                    databaseAccessor.AddInParameter(databaseCommand, "@CATEGORY_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(variableSummary.Category.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@CATEGORY_ID", DbType.Binary, DBNull.Value);
                }

                try
                {
                    // New items are logged only after the insert succeeds, so a failed or
                    // duplicate insert never lands in NewItems.
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                    if (isImport && allowRollBack && rollbackLog != null)
                    {
                        rollbackLog.InitializeNewItems();
                        rollbackLog.NewItems.AddUniqueServerVariable(variableSummary);                        
                    }
                }
                catch (DbException dbException)
                {
                    // A duplicate key is handled without throwing. Outside an import nothing more
                    // happens and null is returned. Inside an import, a type mismatch returns the
                    // summary only when no package result was passed, and a matching type is
                    // updated only when overWrite is set.
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.RepositoryType))
                    {
                        if (isImport)
                        {
                            if (!CheckIfVarTypeIsTheSame(processIdentity.Id, variableSummary))
                            {
                                variableSummaryToBeUpdated = variableSummary;
                                if (spaPackageImportResult != null)
                                {
                                    variableSummaryToBeUpdated = null;
                                }
                            }
                            else if (overWrite)
                            {
                                // The update's result, not the input summary, is added to
                                // ModifiedItems. This path checks allowRollBack but does not test
                                // isImport again, since it can only be reached during an import.
                                VariableSummary tempVariableSummary = this.InternalUpdateServerVariable(variableSummary, true, overWrite, spaRollbackred);
                                if (allowRollBack && rollbackLog != null)
                                {
                                    rollbackLog.InitializeModifiedItems();
                                    rollbackLog.ModifiedItems.AddUniqueServerVariable(tempVariableSummary);
                                }
                            }
                        }
                    }
                    else if (isImport && spaPackageImportResult != null)
                    {
                        // A database error other than a duplicate key, during a package import,
                        // becomes an error entry in the package result, and the method returns
                        // null instead of throwing.
                        this.AddImportPackageServerVariableError(spaPackageImportResult, false, variableSummary.Identity.Id, variableSummary.Identity.DisplayName, dbException.Message);
                    }
                    else
                    {
                        // This rethrow reaches the outer catch and is wrapped as a database system
                        // exception. So is any DbException raised inside this catch block, for
                        // example by InternalUpdateServerVariable.
                        throw;
                    }
                }

            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped here; validation, parsing and encryption failures
                // propagate as they were thrown.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionDatabaseError, dbException);
            }

            return variableSummaryToBeUpdated;
        }
       
        /// <summary>
        /// Adds the import Package Server Variable Error to the spaPackageImportResult
        /// </summary>
        /// <param name="spaPackageImportResult">The spaPackageImportResult</param>
        /// <param name="isWarning">true is a warning false for an error</param>
        /// <param name="variableId">The server variable id</param>
        /// <param name="variableName">The server variable name</param>
        /// <param name="errorMessage">The error message</param>
        private void AddImportPackageServerVariableError(SpaPackageImportResult spaPackageImportResult, bool isWarning, string variableId, string variableName, string errorMessage)
        {            
            // Builds one SpaPackageItemImportError per call and appends it to ServerVariables. The
            // warning form marks the entry as a duplicate, ignores errorMessage and fills in a
            // name-conflict message formatted with the variable name. The error form stores
            // errorMessage and leaves Duplicate unset. AddVariableData calls this with isWarning
            // set to false.
            if (isWarning)
            {
                SpaPackageItemImportError<VariableIdentity> importError = new SpaPackageItemImportError<VariableIdentity>
                {
                    Duplicate = true,
                    Identity = new VariableIdentity { DisplayName = variableName, Id = variableId },
                    Warning = new ImportWarningsInfo { ImportWarningType = ImportWarningType.PackagedServerVariableNameConflict, Warnings = new StringCollection() }
                };
                importError.Warning.Warnings.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.PackagedServerVariableNameConflict), variableName));
                spaPackageImportResult.ServerVariables.Add(importError);
            }
            else
            {
                SpaPackageItemImportError<VariableIdentity> importError = new SpaPackageItemImportError<VariableIdentity>
                {
                    Identity = new VariableIdentity { DisplayName = variableName, Id = variableId },                  
                    Error = new ImportErrorsInfo()
                };
                importError.Error.Errors.Add(errorMessage);
                spaPackageImportResult.ServerVariables.Add(importError);
            }
        }
       
        #endregion Private Methods

        #region Common Code

        /// <summary>
        /// Populates sql parameter for complex variable value and other data types
        /// </summary>
        /// <param name="variable">Server Variable information</param>
        private void PopulateVariableValue(Variable variable)
        {
            //Complex Variable Value 
            VariableType complexVariableType = VariableConverter.GetTypeOfValue(variable.Value, variable.VariableType);
            // Rewrites variable.Value in place, using both the type GetTypeOfValue detects for the
            // value and the declared VariableType. The detected type may be complex, the enum's
            // zero value or XmlDocument. If the declared type is also not nullable and the value
            // is not null, the value becomes member XML and the method returns at once. An
            // XmlDocument that skips this step ends up as an empty string.
            if (complexVariableType == VariableType.ComplexValue || complexVariableType == 0 || complexVariableType == VariableType.XmlDocument)
            {
                if (!VariableValidator.IsNullableVariableType(variable.VariableType) && variable.Value != null)
                {
                    ComplexVariable complexVariable = new ComplexVariable();
                    variable.Value = complexVariable.GenerateXMLFromComplexVariableMembers(variable.Value);
                    return;
                }
            }
            // A detected JsonExpression is converted to XML only when the value is a
            // JsonExpressionVariableValue. Any other value is left unchanged, and the string
            // conversion below is skipped.
            if (complexVariableType == VariableType.JsonExpression)
            {
                if (variable.Value is JsonExpressionVariableValue)
                {
                    variable.Value = XmlConverter.ConvertToXml(variable.Value);
                }
            }
            else if (complexVariableType != VariableType.XmlDocument)
            {
                // A declared ComplexValue that reaches this point was not turned into XML above,
                // and the variable is marked dynamic.
                if (variable.VariableType == VariableType.ComplexValue)
                {
                    variable.Dynamic = true;
                }
                //Other data type
                if (variable.Value != null)
                {
                    // Non-null values are converted to a string through ConvertVariableValue; a
                    // null value stays null.
                    variable.Value = (string)VariableConverter.ConvertVariableValue(variable.Value, VariableType.String, string.Empty, string.Empty, true, false, true, false, false, false, false);
                }
            }
            else
            {
                //Xml Document
                variable.Value = string.Empty;
            }
        }
        #endregion
    }
}
