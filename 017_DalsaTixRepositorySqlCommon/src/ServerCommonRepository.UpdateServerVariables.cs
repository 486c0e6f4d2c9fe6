/*
 * Writes edits of server-side design data back to the main SQL Server database: web service
 * references, server variables and their XML expressions, entity definitions, and flow business
 * rule versions. Each method opens a DatabaseAccessor on MainDBConnectionString and builds a
 * parameterized SQL text command. String IDs from the model are bound as binary values, and the
 * command is executed. Database failures are turned into ExceptionHandler errors, mostly with
 * ErrorCode.EDBRP. When rollback capture is requested, the UPDATE text gains an OUTPUT DELETED
 * clause and runs through a reader helper, so the prior column values come back as an object the
 * caller can log. UpdateServerVariable may first call UpdateXmlExpressionVariable for XML
 * expression variables, and UpdateServerVariables hands each value to the variable repository.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaTix.Common.Database;
using Agility.Common.Validation;
using DalsaTix.Common.Security;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Variables;
using Microsoft.Data.SqlClient;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// ServerCommonRepository Class - Handles all db interaction for Server Common
    /// </summary>
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        #region Public Methods      

        /// <summary>
        /// This method checks whether the WebServiceReference is available in the database and edits it.
        /// </summary>
        /// <param name="webService"> WebService object, which is to be updated. </param>
        /// <param name="isImport">Boolean value indicating if Solution has been imported </param>
        /// <returns>Returns the updated webService.</returns>
        [SuppressMessage(
            "Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "In this case it is required")]
        public WebService EditWebServiceReference(WebService webService, bool isImport = false)
        {
            // Validates the argument before any database work; the name string passed here is the
            // one reported in the validation error.
            ArgumentValidator.ValidateForNotNull("webServiceIdentity", webService);
            // Stays null unless rollback data is captured, so callers get null back from an
            // ordinary edit.
            WebService editWebService = null;
            String spName = String.Empty;
            int value = 0;
            // Rollback capture happens only for imports on a server that allows solution rollback;
            // for example, AllowSolutionRollback true with isImport false gives false, and no
            // OUTPUT clause is added.
            bool getRollbackLogData = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && isImport;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand databaseCommand = null;
                // With OverwriteExisting, the update matches on WEBSERVICE_ID alone and replaces
                // the row whatever its last-modified time. The else branch adds an
                // optimistic-concurrency check on that timestamp.
                if (webService.OverwriteExisting)
                {
                    // spName holds inline SQL text, not a stored procedure name.
                    spName = "UPDATE WEBSERVICE SET NAME=@Name,URL=@URL,CATEGORY_ID=@CategoryId, DATETIME_LAST_MODIFIED=@ModifiedDateTime, \r\n" +
                                   "\t\t\t\t\tLAST_MODIFIED_BY=@ModifiedBy, SETTINGS_XML=@SettingsXml, LATEST_PROXY_DLL=@LatestDllName ";
                    if (getRollbackLogData)
                    {
                        // OUTPUT DELETED returns the row's values as they were before this update.
                        // The reader helper uses them to fill editWebService.
                        spName = spName + " OUTPUT\r\n" +
                                   "                                  DELETED.NAME, DELETED.CATEGORY_ID, DELETED.URL, DELETED.LATEST_PROXY_DLL, DELETED.SETTINGS_XML,\r\n" +
                                   "                                  DELETED.DATETIME_LAST_MODIFIED, DELETED.LAST_MODIFIED_BY";
                    }
                    // WHERE is appended after OUTPUT because T-SQL requires the OUTPUT clause to
                    // come before WHERE in an UPDATE statement.
                    spName = spName + " WHERE WEBSERVICE_ID=@WebServiceID";
                    databaseCommand = databaseAccessor.GetSqlStringCommand(spName);

                    // IDs are strings on the model but binary in the WEBSERVICE table, so each one
                    // goes through BinaryConverter before binding.
                    databaseAccessor.AddInParameter(databaseCommand, "@WebServiceID", DbType.Binary, BinaryConverter.ConvertStringToByte(webService.WebServiceIdentity.Id));
                    databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, webService.WebServiceIdentity.Name);
                    databaseAccessor.AddInParameter(databaseCommand, "@URL", DbType.String, Convert.ToString(webService.Url, CultureInfo.InvariantCulture));
                    // The new modification time comes from the local server clock, not UTC. The
                    // concurrency branch of a later edit compares against this stored value.
                    databaseAccessor.AddInParameter(databaseCommand, "@ModifiedDateTime", DbType.DateTime, System.DateTime.Now);
                    databaseAccessor.AddInParameter(databaseCommand, "@ModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(webService.LastModifiedResource.Id));
                    databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(webService.CategoryIdentity.Id));

                    // A missing settings entity is replaced by an empty one, so SETTINGS_XML
                    // always receives serialized XML. This also sets the property on the caller's
                    // object.
                    if (webService.WebServiceSettingsEntity == null)
                    {
                        webService.WebServiceSettingsEntity = new WebServiceSettingsEntity();
                    }
                    databaseAccessor.AddInParameter(databaseCommand, "@SettingsXml", DbType.String,
                            XmlConverter.ConvertToXml(webService.WebServiceSettingsEntity));
                    databaseAccessor.AddInParameter(databaseCommand, "@LatestDllName", DbType.String, webService.WebServiceIdentity.LatestProxyDllName);

                    if (getRollbackLogData)
                    {
                        // Only the Id is set up front. The reader helper fills in the old values
                        // from the OUTPUT row and returns the affected-row count.
                        editWebService = new WebService();
                        editWebService.WebServiceIdentity.Id = webService.WebServiceIdentity.Id;
                        value = ExecuteWebServiceDataReaderForUpdate(editWebService, databaseAccessor, databaseCommand);
                    }
                    else
                    {
                        // ExecuteNonQuery returns the number of updated rows, which the check
                        // after the branches relies on.
                        value = databaseAccessor.ExecuteNonQuery(databaseCommand);
                    }
                }
                else
                {
                    // Same assignments as the overwrite branch, but guarded by the timestamp the
                    // caller loaded.
                    spName = "UPDATE WEBSERVICE SET NAME=@Name,URL=@URL, CATEGORY_ID=@CategoryId, DATETIME_LAST_MODIFIED=@ModifiedDateTime, \r\n" +
                                   "\t\t\t\t\tLAST_MODIFIED_BY=@ModifiedBy, SETTINGS_XML=@SettingsXml, LATEST_PROXY_DLL=@LatestDllName ";
                    if (getRollbackLogData)
                    {
                        spName = spName + " OUTPUT\r\n" +
                                   "                                  DELETED.NAME, DELETED.CATEGORY_ID, DELETED.URL, DELETED.LATEST_PROXY_DLL, DELETED.SETTINGS_XML,\r\n" +
                                   "                                  DELETED.DATETIME_LAST_MODIFIED, DELETED.LAST_MODIFIED_BY";
                    }
                    // The row is updated only if DATETIME_LAST_MODIFIED still equals the caller's
                    // value. If someone saved in between, zero rows are affected.
                    spName = spName + " WHERE DATETIME_LAST_MODIFIED=@LastModidiedDateTime AND WEBSERVICE_ID=@WebServiceID";
                    databaseCommand = databaseAccessor.GetSqlStringCommand(spName);

                    databaseAccessor.AddInParameter(databaseCommand, "@WebServiceID", DbType.Binary, BinaryConverter.ConvertStringToByte(webService.WebServiceIdentity.Id));
                    databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, webService.WebServiceIdentity.Name);
                    databaseAccessor.AddInParameter(databaseCommand, "@URL", DbType.String, Convert.ToString(webService.Url, CultureInfo.InvariantCulture));
                    databaseAccessor.AddInParameter(databaseCommand, "@ModifiedDateTime", DbType.DateTime, System.DateTime.Now);
                    databaseAccessor.AddInParameter(databaseCommand, "@ModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(webService.LastModifiedResource.Id));
                    // The timestamp the caller read earlier is matched against the stored one.
                    databaseAccessor.AddInParameter(databaseCommand, "@LastModidiedDateTime", DbType.DateTime, webService.LastModifiedDate);
                    databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(webService.CategoryIdentity.Id));

                    if (webService.WebServiceSettingsEntity == null)
                    {
                        webService.WebServiceSettingsEntity = new WebServiceSettingsEntity();
                    }
                    databaseAccessor.AddInParameter(databaseCommand, "@SettingsXml", DbType.String,
                            XmlConverter.ConvertToXml(webService.WebServiceSettingsEntity));
                    databaseAccessor.AddInParameter(databaseCommand, "@LatestDllName", DbType.String, webService.WebServiceIdentity.LatestProxyDllName);

                    if (getRollbackLogData)
                    {
                        editWebService = new WebService();
                        editWebService.WebServiceIdentity.Id = webService.WebServiceIdentity.Id;
                        value = ExecuteWebServiceDataReaderForUpdate(editWebService, databaseAccessor, databaseCommand);
                    }
                    else
                    {
                        value = databaseAccessor.ExecuteNonQuery(databaseCommand);
                    }
                }

                // Zero affected rows means either the timestamp no longer matched or no row with
                // this ID exists. A follow-up SELECT tells the two apart. Both cases throw, so the
                // method returns only after a successful update.
                if (value < 1)
                {
                    //update failed because LastModifiedDate didn't match or it could be a new row. 
                    //write an sql statement to check the return value
                    spName = "SELECT NAME FROM WEBSERVICE WHERE WEBSERVICE_ID=@WebServiceID";
                    // The same accessor gets a fresh command; the earlier command and its
                    // parameters are not reused.
                    databaseCommand = databaseAccessor.GetSqlStringCommand(spName);

                    databaseAccessor.AddInParameter(databaseCommand, "@WebServiceID",
                        DbType.Binary, BinaryConverter.ConvertStringToByte(webService.WebServiceIdentity.Id));

                    using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        // A row found means the ID exists, so the mismatch was the timestamp and
                        // ErrorCode.ETS is raised. No row means the web service is not in the
                        // database, which raises a different error code.
                        if (reader.Read())
                        {
                            //this means that the request to update failed because of timestamp difference
                            throw ExceptionHandler.CreateSystemException(
                            ErrorCode.ETS, new UserException());
                        }
                        else
                        {
                            //this is a new web service, the last modified date should be NULL
                            throw ExceptionHandler.CreateSystemException(
                            ErrorCode.FAULT_WEBSERVICE_NOT_CONSISTENT_SOLUTION_FILE_NOT_UPDATED, new UserException());
                        }
                    }
                }
            }
            catch (SqlException sqlException)
            {
                // A unique-constraint violation becomes a user exception with EDRE. Any other
                // SqlException becomes a system exception with EDBRP.
                if (DatabaseAccessor.IsUniqueConstraintError(sqlException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.EDRE, sqlException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.EDBRP, sqlException);
                }
            }

            // Holds the pre-update values when rollback data was captured; otherwise null.
            return editWebService;
        }

        /// <summary>
        /// This method checks whether the variable is available in the database and edits it.
        /// </summary>
        /// <param name="variableSummary"> variable, which is to be edited. </param>
        /// <param name="hasEncryptedSecureValue">Boolean value indicating if the value is already encrypted.</param>
        /// <param name="overWrite">Boolean value indicating if it is to be overwritten.</param>
        /// <param name="getRollbackLogData">Boolean value indicating if it to capture data for rollback</param>
        /// <returns>The previous values of the variable when rollback data is captured; otherwise null.</returns>
        [SuppressMessage(
            "Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public VariableSummary UpdateServerVariable(VariableSummary variableSummary, bool hasEncryptedSecureValue, bool overWrite = false, bool getRollbackLogData = false)
        {
            // A null variableSummary is rejected before any SQL is built.
            ArgumentValidator.ValidateForNotNull("variableSummary", variableSummary);

            string spName = string.Empty;
            string varValText = string.Empty;

            VariableSummary setVariable = null;
            try
            {
                // The {0} placeholder becomes the VAR_VALUE assignment only when the value is to
                // be written. Otherwise the stored value is left untouched.
                spName = "UPDATE VARIABLE SET VAR_TYPE=@Var_type,DYNAMIC=@Dynamic,\r\n" +
                                        "\t\t\t\t\t\tDISPLAY_NAME=@Display_Name,CATEGORY_ID=@Category_ID,\r\n" +
                                        "\t\t\t\t\t\tENTITY_ID=@Entity_id,IS_SECURE = @IsSecure {0} ";
                // The value is written when overWrite is set or the model reports a changed value.
                // The same condition later decides whether @Var_value is bound, so the two checks
                // must stay in step with each other.
                if (overWrite || variableSummary.ValueChanged)
                    varValText = ",VAR_VALUE=@Var_value ";
                // For example, with overWrite false and ValueChanged false, {0} becomes empty and
                // the text ends at "IS_SECURE = @IsSecure" with no VAR_VALUE assignment.
                spName = string.Format(CultureInfo.InvariantCulture, spName, varValText);

                if (getRollbackLogData)
                {
                    // OUTPUT DELETED returns all listed pre-update columns, including VAR_VALUE,
                    // even when VAR_VALUE is not being changed.
                    spName = spName + " OUTPUT\r\n" +
                              "                              DELETED.VAR_TYPE, DELETED.DYNAMIC,DELETED.DISPLAY_NAME,\r\n" +
                              "                              DELETED.ENTITY_ID, DELETED.CATEGORY_ID, DELETED.IS_SECURE, DELETED.VAR_VALUE ";
                }
                // A variable row is identified by owner, version and variable id together.
                spName = spName + " WHERE OWNER_ID = @Owner_ID AND VERSION=@Version  AND VAR_ID=@Var_ID ";

                // processData carries only the owner id and version, which is the key
                // UpdateXmlExpressionVariable needs for its XML_EXPRESSION row.
                ProcessData processData = new ProcessData();
                processData.Identity.Id = variableSummary.Identity.OwnerId;
                processData.CurrentVersion = variableSummary.Identity.Version;

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(spName);

                string value = string.Empty;

                // When no simple type is set, it is derived from VariableType and written back
                // onto variableSummary.
                if (variableSummary.SimpleVariableType == SimpleVariableType.None)
                {
                    variableSummary.SimpleVariableType = VariableConverter.GetSimpleVariableTypeFromVariableType(variableSummary.VariableType);
                }

                // An XML expression variable with a non-empty value is saved to XML_EXPRESSION by
                // a separate command before this UPDATE runs. value stays empty here, so VAR_VALUE
                // receives an empty string if it is written. A null Value makes the ToString call
                // throw, and the catch below rethrows that as EDBRP.
                if (variableSummary.SimpleVariableType == SimpleVariableType.XmlExpression && !string.IsNullOrEmpty(variableSummary.Value.ToString()))
                {
                    // we are deserializing xml variables to preserve the xmlexpression element structure. Updating that to the database.
                    UpdateXmlExpressionVariable((XmlExpressionVariable)variableSummary.Value, processData);
                }
                else if (variableSummary.SimpleVariableType == SimpleVariableType.Report)
                {
                    // Report values are stored as their XML serialization.
                    value = XmlConverter.ConvertToXml(variableSummary.Value);
                }
                else if ((variableSummary.SimpleVariableType == SimpleVariableType.Attachment) || (variableSummary.SimpleVariableType == SimpleVariableType.Attachment_List))
                {
                    // A null or empty attachment value is stored as the string form of
                    // DBNull.Value and is not encrypted.
                    if (variableSummary.Value == null || string.IsNullOrEmpty(Convert.ToString(variableSummary.Value, CultureInfo.InvariantCulture)))
                    {
                        value = DBNull.Value.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (variableSummary.SimpleVariableType == SimpleVariableType.Attachment)
                    {
                        // A secure single attachment is encrypted to hex with the global key and
                        // IV, unless hasEncryptedSecureValue says it is already encrypted. This
                        // avoids encrypting a value twice.
                        value = (variableSummary.IsSecure && !hasEncryptedSecureValue)
                            ? CryptoHelper.EncryptAsHexString(Convert.ToString(variableSummary.Value, CultureInfo.InvariantCulture), GlobalSettings.SecurityKey, ApplicationSettings.SecurityIV)
                            : Convert.ToString(variableSummary.Value, CultureInfo.InvariantCulture);
                    }
                    else if (variableSummary.IsSecure && !hasEncryptedSecureValue)
                    {
                        // Attachment lists follow the same rule as single attachments: encrypt
                        // when secure and not yet encrypted.
                        value = CryptoHelper.EncryptAsHexString(Convert.ToString(variableSummary.Value, CultureInfo.InvariantCulture), GlobalSettings.SecurityKey, ApplicationSettings.SecurityIV);
                    }
                    else
                    {
                        value = Convert.ToString(variableSummary.Value, CultureInfo.InvariantCulture);
                    }
                }
                else if (variableSummary.SimpleVariableType == SimpleVariableType.Complex)
                {
                    // The string later bound to @Var_value is the text taken here. The conversion
                    // calls below act on variableSummary.Value itself, and their results are not
                    // assigned back to value.
                    value = Convert.ToString(variableSummary.Value, CultureInfo.InvariantCulture);
                    // Text in JSON format is treated as an older dynamic complex value and
                    // converted to the array format.
                    if (WcfUtilities.IsJsonDataFormat(value))
                    {   // Handle complex variable with old dynamic values of a project variable.
                        VariableConverter.ConvertJsonDynamicComplexValueToArrayFormat(variableSummary.Value);
                    }
                    else
                    {
                        VariableConverter.ConvertVariableValue(variableSummary.Value, VariableType.Complex, string.Empty, string.Empty,
                             false, false, false, false, false, false, false);
                    }
                }
                else if (variableSummary.SimpleVariableType == SimpleVariableType.DateTime)
                {
                    // DateTime values are converted to universal time with the
                    // day-month-year-hours-minutes-seconds format. The final ToString takes no
                    // culture argument, so it uses the current culture.
                    value = VariableConverter.ConvertToUniversalTime(variableSummary.Value, VariableDateFormat.DayMonthYearHoursMinutesSeconds).ToString();
                }
                else if (variableSummary.IsSecure && !hasEncryptedSecureValue && !string.IsNullOrEmpty(Convert.ToString(variableSummary.Value, CultureInfo.InvariantCulture)))
                {
                    value = CryptoHelper.EncryptAsHexString(Convert.ToString(variableSummary.Value, CultureInfo.InvariantCulture), GlobalSettings.SecurityKey, ApplicationSettings.SecurityIV);

                }
                else
                {
                    value = Convert.ToString(variableSummary.Value, CultureInfo.InvariantCulture);
                }

                // The variable type enum is stored as a 16-bit integer.
                databaseAccessor.AddInParameter(databaseCommand, "@Var_type", DbType.Int16, (Int16)variableSummary.VariableType);
                databaseAccessor.AddInParameter(databaseCommand, "@Dynamic", DbType.Int16, variableSummary.Dynamic);
                // Bound under exactly the condition that added VAR_VALUE to the SQL text.
                if (overWrite || variableSummary.ValueChanged)
                    databaseAccessor.AddInParameter(databaseCommand, "@Var_value", DbType.String, value);
                databaseAccessor.AddInParameter(databaseCommand, "@Display_Name", DbType.String, variableSummary.Identity.DisplayName);

                // The category id is checked against the database through the category repository.
                // A null, empty or unknown id falls back to a fixed category id, so CATEGORY_ID is
                // always set.
                ICategoryRepository repository = RepositoryFactory.CreateCategoryRepository();
                if (variableSummary.Category == null || string.IsNullOrEmpty(variableSummary.Category.Id) || !repository.CheckCategoryIdExists(variableSummary.Category.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Category_ID", DbType.Binary, BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Category_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(variableSummary.Category.Id));
                }
                // The presence of a full Grouping identity decides between the variable's entity
                // id and a fixed default entity id.
                if (variableSummary.Grouping != null && variableSummary.Grouping.Identity != null && variableSummary.Grouping.Identity.Id != null)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Entity_id", DbType.Binary, BinaryConverter.ConvertStringToByte(variableSummary.Entity.ID));
                }
                else
                    databaseAccessor.AddInParameter(databaseCommand, "@Entity_id", DbType.Binary, BinaryConverter.ConvertStringToByte("4FEE4E069417475DAC5D2C2E5C95CA49"));
                // The owner id is bound as binary, while @Var_ID below is bound as a string.
                databaseAccessor.AddInParameter(databaseCommand, "@Owner_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(variableSummary.Identity.OwnerId));
                // Version is converted to decimal to bind as DbType.Decimal.
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, Convert.ToDecimal(variableSummary.Identity.Version));
                databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", DbType.String, variableSummary.Identity.Id);
                databaseAccessor.AddInParameter(databaseCommand, "@IsSecure", DbType.Boolean, Convert.ToBoolean(variableSummary.IsSecure));

                // With rollback capture, the reader helper runs the UPDATE and builds a
                // VariableSummary from the OUTPUT row. Key fields are copied from the input.
                // ValueChanged is set, so passing this summary back to this method would include
                // VAR_VALUE in the update.
                if (getRollbackLogData)
                {
                    setVariable = ExecuteVariableReaderForUpdate(databaseAccessor, databaseCommand);
                    setVariable.Identity.OwnerId = variableSummary.Identity.OwnerId;
                    setVariable.Identity.Id = variableSummary.Identity.Id;
                    setVariable.ValueChanged = true;
                }
                else
                {
                    // The affected-row count is ignored, so an update that matches no row finishes
                    // without error.
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (Exception exception)
            {
                // Every failure in the try block, not only database errors, is rethrown as a
                // system exception with EDBRP.
                throw ExceptionHandler.CreateSystemException(ErrorCode.EDBRP, exception);
            }
            // Null unless rollback data was captured.
            return setVariable;
        }

        /// <summary>
        /// This method checks whether the server variables are available in the database and edits it.
        /// </summary>
        /// <param name="updatedVariables">Collection of server variables, which is to be updated.</param>
        /// <returns> void. </returns>
        public void UpdateServerVariables(VariableValueCollection updatedVariables)
        {
            // A null collection is rejected before the loop.
            ArgumentValidator.ValidateForNotNull("updatedVariables", updatedVariables);

            try
            {
                // The collection is cast to List<VariableValue>. Each item is updated in order
                // through a newly created variable repository, one call per item. No rollback of
                // earlier items happens here if a later one fails.
                foreach (VariableValue variable in (List<VariableValue>)updatedVariables)
                {
                    RepositoryFactory.CreateVariableRepository().UpdateServerVariableValue(variable);
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is translated, to a user exception with EDBRP; other exceptions
                // pass through unchanged.
                throw ExceptionHandler.CreateUserException(ErrorCode.EDBRP, dbException);
            }
        }

        /// <summary>
        /// This method checks whether the XmlExpressionVariable is available in the database and edits it.
        /// </summary>
        /// <param name="xmlExpressionVariable"> Xml Expression Variable, which is to be updated. </param>
        /// <param name="processData"> Data to identity the data which is to be updated. </param>
        /// <returns> void. </returns>
        public void UpdateXmlExpressionVariable(XmlExpressionVariable xmlExpressionVariable, ProcessData processData)
        {
            // Both arguments must be non-null; processData supplies the owner and version key.
            ArgumentValidator.ValidateForNotNull("xmlExpressionVariable", xmlExpressionVariable);
            ArgumentValidator.ValidateForNotNull("processData", processData);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // A single batch acts as an upsert: it updates the row when one exists for this
                // owner, version and expression id, and inserts a new row otherwise. That lets
                // callers use it for both new and existing expressions.
                string spName = "IF EXISTS(SELECT OWNER_ID FROM XML_EXPRESSION WHERE \r\n" +
                                                "\t\t\t\t\t\t\t\tOWNER_ID = @ProcessId AND VERSION = @Version AND EXPRESSION_ID = @ExpressionID)\r\n" +
                                                "\t\t\t\t\t\t\t\t\tUPDATE XML_EXPRESSION SET\r\n" +
                                                "\t\t\t\t\t\t\t\t\tVAR_ID = @VarId, XML_EXPRESSION = @XmlExpression, EXPRESSION_TYPE = @ExpressionType,\r\n" +
                                                "\t\t\t\t\t\t\t\t\tNAMESPACE = @Namespace,RESULT_FORMAT = @ResultFormat,\r\n" +
                                                "\t\t\t\t\t\t\t\t\tUSE_SCHEMA = @UseSchema, SCHEMA_TEXT = @SchemaText,\t\t\r\n" +
                                                "\t\t\t\t\t\t\t\t\tSCHEMA_VAR_ID = @SchemaVarId WHERE\r\n" +
                                                "\t\t\t\t\t\t\t\t\tOWNER_ID = @ProcessId AND VERSION = @Version AND EXPRESSION_ID = @ExpressionID\r\n" +
                                                "\t\t\t\t\t\t\t\tELSE\r\n" +
                                                "\t\t\t\t\t\t\t\t\tINSERT INTO XML_EXPRESSION\r\n" +
                                                "\t\t\t\t\t\t\t\t\t(OWNER_ID, VERSION, EXPRESSION_ID,\r\n" +
                                                "\t\t\t\t\t\t\t\t\tVAR_ID, XML_EXPRESSION, EXPRESSION_TYPE, NAMESPACE, \r\n" +
                                                "\t\t\t\t\t\t\t\t\tRESULT_FORMAT, USE_SCHEMA, SCHEMA_TEXT,\t\t\r\n" +
                                                "\t\t\t\t\t\t\t\t\tSCHEMA_VAR_ID)\r\n" +
                                                "\t\t\t\t\t\t\t\t\tVALUES\r\n" +
                                                "\t\t\t\t\t\t\t\t\t(@ProcessId, @Version, @ExpressionID,\r\n" +
                                                "\t\t\t\t\t\t\t\t\t@VarId, @XmlExpression, @ExpressionType,\r\n" +
                                                "\t\t\t\t\t\t\t\t\t@Namespace, @ResultFormat, \r\n" +
                                                "\t\t\t\t\t\t\t\t\t@UseSchema, @SchemaText, @SchemaVarId)";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(spName);

                // The owner id from processData is bound as binary. Together with version and
                // expression id, it forms the row key.
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary,
                                                                BinaryConverter.ConvertStringToByte(processData.Identity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, Convert.ToDecimal(processData.CurrentVersion));
                databaseAccessor.AddInParameter(databaseCommand, "@ExpressionID", DbType.String, Convert.ToString(xmlExpressionVariable.Identity.Id, CultureInfo.InvariantCulture));
                // SourceVariable is dereferenced directly, so the expression must have a source
                // variable set. The same holds for SchemaVariable below.
                databaseAccessor.AddInParameter(databaseCommand, "@VarId", DbType.String, Convert.ToString(xmlExpressionVariable.Expression.SourceVariable.Id, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(databaseCommand, "@XmlExpression", DbType.String, Convert.ToString(xmlExpressionVariable.Expression.ExpressionText, CultureInfo.InvariantCulture));
                // The expression type is bound as Int16, so its value must fit in a 16-bit
                // integer.
                databaseAccessor.AddInParameter(databaseCommand, "@ExpressionType", DbType.Int16, Convert.ToInt16(xmlExpressionVariable.Expression.ExpressionType, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(databaseCommand, "@Namespace", DbType.String, Convert.ToString(xmlExpressionVariable.Expression.NamespaceBindings, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(databaseCommand, "@ResultFormat", DbType.Int16, (Int16)xmlExpressionVariable.ReturnType);
                databaseAccessor.AddInParameter(databaseCommand, "@UseSchema", DbType.Int16, xmlExpressionVariable.Expression.UseSchema);
                databaseAccessor.AddInParameter(databaseCommand, "@SchemaText", DbType.String, xmlExpressionVariable.Expression.SchemaText);
                databaseAccessor.AddInParameter(databaseCommand, "@SchemaVarId", DbType.String, xmlExpressionVariable.Expression.SchemaVariable.Id);

                // The row count is not checked, because the IF/ELSE ensures either an update or an
                // insert runs.
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbException)
            {
                // Only DbException is translated, to a user exception with EDBRP.
                throw ExceptionHandler.CreateUserException(ErrorCode.EDBRP, dbException);
            }
        }
        /// <summary>
        /// This method checks whether the Entity Definition is available in the database and edits it.
        /// </summary>
        /// <param name="entityDefinition">Entity Definition</param>
        public void UpdateServerEntity(SPPEntityDefinition entityDefinition)
        {
            // A null entity definition is rejected before the query is built.
            ArgumentValidator.ValidateForNotNull("entityDefinition", entityDefinition);

            string sqlQuery = string.Empty;
            try
            {

                // Entity rows are keyed by owner, version and name. A rename sets NAME to the new
                // value while matching on the old one.
                sqlQuery = @"UPDATE ENTITY SET DESCRIPTION=@Description,CATEGORY_ID=@Category_ID,NAME=@NewName
							WHERE OWNER_ID = @Owner_ID AND VERSION=@Version  AND NAME=@OldName";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                databaseAccessor.AddInParameter(dbCommand, "@Description", DbType.String, entityDefinition.Description);
                // Category must be non-null here; its id is converted to binary without a
                // fallback.
                databaseAccessor.AddInParameter(dbCommand, "@Category_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinition.Category.Id));
                databaseAccessor.AddInParameter(dbCommand, "@NewName", DbType.String, entityDefinition.Identity.Name);
                // Owner and version come from the first entity variable, so VariableEntity must
                // hold at least one item and be a List<EntityVariable>.
                databaseAccessor.AddInParameter(dbCommand, "@Owner_ID", DbType.Binary,
                     BinaryConverter.ConvertStringToByte(((List<EntityVariable>)entityDefinition.VariableEntity)[0].Identity.OwnerId));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, Convert.ToDecimal(((List<EntityVariable>)entityDefinition.VariableEntity)[0].Identity.Version, CultureInfo.InvariantCulture));
                // The old name comes from Identity.ID and the new name from Identity.Name. When
                // they are equal, only description and category change.
                databaseAccessor.AddInParameter(dbCommand, "@OldName", DbType.String, entityDefinition.Identity.ID);
                // The row count is not checked; if no row matches, nothing changes and no error is
                // raised.
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (Exception exception)
            {
                // Any exception is rethrown as a system exception with EDBRP.
                throw ExceptionHandler.CreateSystemException(ErrorCode.EDBRP, exception);
            }
        }

        /// <summary>
        /// This method updates the VERSION filed in FLOW BUSINESS RULE table to latest process versions.
        /// </summary>        
        public void UpdateFlowBusinessRuleVersion()
        {
            string sqlQuery = string.Empty;
            try
            {
                // For every rule with RULE_TYPE 1, VERSION is set to the highest VERSION among
                // BUSINESS_PROCESS rows with the same PROCESS_ID and PROCESS_TYPE 5. For example,
                // process versions 1, 2 and 3 give VERSION 3. When no process row matches, MAX
                // yields NULL and that NULL is assigned.
                sqlQuery = @"UPDATE BUSINESS_RULE  SET VERSION=(SELECT MAX(BP.VERSION) FROM BUSINESS_PROCESS BP 
                        WHERE BP.PROCESS_ID=BUSINESS_RULE.PROCESS_ID AND BP.PROCESS_TYPE=5)
                        WHERE RULE_TYPE=1";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                // No parameters are needed; one statement updates all matching rules.
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (Exception exception)
            {
                // Any exception is rethrown as a system exception with EDBRP.
                throw ExceptionHandler.CreateSystemException(ErrorCode.EDBRP, exception);
            }
        }
        #endregion Public Methods
    }
}
