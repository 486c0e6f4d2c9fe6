/*
 * Writes variable values to the VARIABLE table, or to FINISHED_JOB_VARIABLE in the archive
 * database. UpdateVariables is the batch entry point. It saves data object variables first. It
 * then sends every other variable through InternalUpdateVariable, which picks the complex or the
 * simple update path. While doing so it collects entity, capture and data backbone fields, and
 * processes them together only after every write.
 * UpdateSecureServerVariableValuesWithNewSecurityKey reads this server's secure variables,
 * decrypts them with the old key and writes them back encrypted with the new key.
 * UpdateVariableValue and UpdateVariableValue2 share one parameterized UPDATE builder, and
 * UpdateJobVariables writes a job's variables one row at a time.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Assets;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Variables;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    public partial class VariableCommonRepository : BaseRepository, IVariableRepository
    {
        #region IVariableRepository Members

        /// <summary>
        /// This method updates values in variables
        /// </summary>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1725:ParameterNamesShouldMatchBaseDeclaration",
            MessageId = "4#",
            Justification = "Name as per review comment")]
        [SuppressMessage(
          "Microsoft.Maintainability",
          "CA1506:AvoidExcessiveClassCoupling",
          Justification = "ok")]
        [SuppressMessage(
          "Microsoft.Design",
          "CA1026:DefaultParametersShouldNotBeUsed",
          Justification = "ok")]
        public void UpdateVariables(
            VariableFilter variableFilter,
            VariableCollection variableCollection,
            ResourceIdentity loggedOnResource,
            VariableCollection actualVariables = null,
            VariableCollection updatedDataObjectMappedVariables = null)
        {
            // Only the filter and the collection are checked; loggedOnResource, actualVariables
            // and updatedDataObjectMappedVariables are passed on as they are and may be null.
            ArgumentValidator.ValidateForNotNull("variableFilter", variableFilter);
            ArgumentValidator.ValidateForNotNull("variableCollection", variableCollection);
            // These three collections gather fields from every variable in the loop, so entity
            // events, capture processing and data backbone copying each run once per call over all
            // touched fields rather than once per variable.
            InstanceFieldCollection entityInstanceFieldCollection = new InstanceFieldCollection();
            RuntimeCaptureVariableFieldCollection captureVariableFieldCollection = new RuntimeCaptureVariableFieldCollection();
            RuntimeDataBackboneVariableFieldCollection dataBackboneVariableFieldCollection = new RuntimeDataBackboneVariableFieldCollection();
            // Holds the parent variable summaries returned by the data object save, keyed by field
            // id, and is passed to InternalUpdateVariable to avoid a database lookup for each
            // parent field.
            Dictionary<string, VariableSummary> parentVariableSummaries = null;
            try
            {                                                
                // Runs before the loop. Both collections are passed by ref, so the loop below
                // iterates whatever collection this call leaves in variableCollection.
                parentVariableSummaries = SaveDataObjectVariable(variableFilter, ref variableCollection, ref updatedDataObjectMappedVariables);
            }
            catch (OverflowException)
            {
                // An OverflowException from the data object save becomes a user-facing bad-format
                // error, and no inner exception is attached.
                throw ExceptionHandler.CreateUserException(ErrorCode.BadFormatDataInField, null);
            }
                
            foreach (Variable variable in variableCollection)
            {
                // Checklist item values are converted to a string and validated before this
                // variable's own write happens further down the loop.
                if (variable.VariableType == VariableType.ChecklistItemVariable)
                {
                    // Converts to String with every one of the seven trailing flags false; the
                    // process name and display name are passed along with the value.
                    string checklistValue = (string)VariableConverter.ConvertVariableValue(
                        variable.Value, VariableType.String, variableFilter.ProcessIdentity.Name, variable.Identity.DisplayName, false, false, false, false, false, false, false);
                    ChecklistVariableProcessor checklistVariableProcessor = new ChecklistVariableProcessor(string.Empty, checklistValue);
                    checklistVariableProcessor.ValidateRuntimeVariable();
                }

                // Data object fields are not written here; they were handled by
                // SaveDataObjectVariable above.
                if (variable.IsDataObjectField == false)
                {
                    // Wraps the variable together with the filter's context into the
                    // UpdateVariableValue object that the update path works on.
                    UpdateVariableValue currentVariable = InitializeUpdateVariableInfo(variableFilter, variable);

                    // The value is written, and its field collections merged, only when
                    // AddOrUpdateAssetData returns true; on false this variable is skipped
                    // entirely.
                    if (AddOrUpdateAssetData(actualVariables, variable, currentVariable))
                    {
                        // The shared parent summaries let a parent-field variable reuse a summary
                        // already loaded by the data object save.
                        InternalUpdateVariable(currentVariable, variableFilter.ProcessIdentity, parentVariableSummaries, actualVariables, updatedDataObjectMappedVariables);

                        //Now prepare entityInstanceFieldCollection for firing entity events
                        if (currentVariable.EntityInstanceFieldCollection.Count > 0)
                        {
                            // Fields touched by this variable's write are added to the call-wide
                            // list used for the post-update entity event.
                            entityInstanceFieldCollection.AddRange(currentVariable.EntityInstanceFieldCollection);
                        }
                        if (currentVariable.CaptureVariableFieldCollection.Count > 0)
                        {
                            captureVariableFieldCollection.AddRange(currentVariable.CaptureVariableFieldCollection);
                        }
                        if (currentVariable.DataBackboneVariableFieldCollection.Count > 0)
                        {
                            dataBackboneVariableFieldCollection.AddRange(currentVariable.DataBackboneVariableFieldCollection);
                        }
                    }
                }
            }

            //Entity Post Update Event needs to be fired for all the fields 
            //whose values is changed in this method
            if (entityInstanceFieldCollection.Count > 0)
            {
                // Fired once, after all variables are written, with every entity field gathered in
                // the loop.
                EntityFieldProcessing.FireEvent(entityInstanceFieldCollection, false);

                //When DataObject fields are updated through the Entity event, set the values in the original variable collection
                entityInstanceFieldCollection.SetValuesInvariableCollection(variableCollection);
            }

            // Fire the Capture Event for all the Capture Variable Fields in this method
            if (captureVariableFieldCollection.Count > 0)
            {                    
                // All capture fields are retrieved or updated in one call under the logged-on
                // resource, then their values are copied back into variableCollection so the
                // caller sees the results.
                CaptureVariableProcessor.RetrieveOrUpdateCaptureVariableFields(captureVariableFieldCollection, false, loggedOnResource, null);
                CaptureVariableProcessor.SetValuesInvariableCollection(captureVariableFieldCollection, variableCollection);
            }
                
            //DataBackbone Variable Management
            if (dataBackboneVariableFieldCollection.Count > 0)
            {
                // Data backbone fields only copy their values into variableCollection; no event or
                // processor call is made for them here.
                dataBackboneVariableFieldCollection.SetValuesInvariableCollection(variableCollection, false);
            }
        }

        /// <summary>
        /// This method should be called when server security key has changed, then all the values of server secure variables should be set with new key
        /// </summary>
        public void UpdateSecureServerVariableValuesWithNewSecurityKey(string oldSecurityKey, string newSecurityKey)
        {
            // Validation sits inside the try, but its exceptions are not DbException, so they
            // propagate unwrapped.
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("oldSecurityKey", oldSecurityKey);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("newSecurityKey", newSecurityKey);

                // One accessor serves every row update in the loop.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                //get list of variables with decrypted values
                VariableSummaryCollection variables = RetrieveSecureServerVariablesWithDecryptedValues(oldSecurityKey);

                // Each secure variable gets its own UPDATE statement, keyed by owner and variable
                // id.
                foreach (VariableSummary variable in variables)
                {
                    string query = @"UPDATE VARIABLE SET VAR_VALUE = @Var_value WHERE
										OWNER_ID = @OwnerId AND VAR_ID = @VarId";

                    DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                    // Null or empty values are written back unchanged. Only a non-empty plaintext
                    // is encrypted, using the new key and the same application IV that was used
                    // for decryption.
                    if (!string.IsNullOrEmpty(Convert.ToString(variable.Value, CultureInfo.InvariantCulture)))
                    {
                        variable.Value = CryptoHelper.EncryptAsHexString(Convert.ToString(variable.Value, CultureInfo.InvariantCulture), newSecurityKey, ApplicationSettings.SecurityIV);
                    }
                    dbAccessor.AddInParameter(dbCommand, "@Var_value", DbType.String, variable.Value);
                    // The owner is this server's id, which matches the rows selected by
                    // RetrieveSecureServerVariablesWithDecryptedValues. As a result, only
                    // server-owned secure variables are rewritten.
                    dbAccessor.AddInParameter(dbCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                    dbAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, variable.Identity.Id);
                    dbAccessor.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException ex)
            {
                // Only database failures become a DALFailed system exception; crypto or conversion
                // errors propagate as they are.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DALFailed, ex);
            }
        }

        /// <summary>
        /// Overwrites the bytes of an existing asset with the variable's value. The value must be a
        /// byte array, or the cast throws InvalidCastException.
        /// </summary>
        private void UpdateAssetData(string assetId, Variable currentVariable)
        {
            AssetWriter assetWriter = new AssetWriter();
            // The nested initializer sets Id on the Identity instance that Asset already holds
            // instead of creating a new identity object.
            Asset asset = new Asset { Identity = { Id = assetId }, AssetData = (byte[])currentVariable.Value };
            
            assetWriter.UpdateAssetData(asset);
        }

        /// <summary>
        /// Stores the variable's bytes as a new image asset with a freshly generated id and a fixed
        /// category, and returns that id to the caller.
        /// </summary>
        private string AddAssetData(Variable currentVariable)
        {
            AssetWriter assetWriter = new AssetWriter();
            Asset asset = new Asset
                              {
                                  Identity = {
                                                 Id = BinaryConverter.GenerateGuid(),
                                                 AssetType = AssetType.ImageAsset
                                             },
                                  Category = { Id = "201F370CA5164F76ADDD8EEEFF666AF7" },
                                  AssetData = (byte[])currentVariable.Value
                              };
            // The asset's name is set to the same generated value as its id.
            asset.Identity.Name = asset.Identity.Id;

            assetWriter.AddAsset(asset, false);

            return asset.Identity.Id;
        }

        /// <summary>
        /// This method returns server secure variables with decrypted values
        /// </summary>
        private VariableSummaryCollection RetrieveSecureServerVariablesWithDecryptedValues(string oldSecurityKey)
        {
            // The result is an empty collection when no row matches the query.
            VariableSummaryCollection variableCollection = new VariableSummaryCollection();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // Selects only rows that are secure, owned by this server and have a non-null
                // value, so variables that were never set are not touched by the re-encryption.
                string query =
                    @"SELECT VAR_ID, VAR_VALUE FROM VARIABLE WHERE IS_SECURE = 1 AND OWNER_ID = @OwnerId AND VAR_VALUE IS NOT NULL";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                dbAccessor.AddInParameter(dbCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        VariableSummary variable = new VariableSummary();
                        variable.Identity = new VariableIdentity();
                        // The id is trimmed of surrounding whitespace before it is stored; the
                        // later UPDATE matches VAR_ID against this trimmed string.
                        variable.Identity.Id = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();

                        string value = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        //if non empty string, then only decrypt the data
                        if (!string.IsNullOrEmpty(value))
                        {
                            // Decrypts the stored hex string using the old key and the application
                            // IV.
                            variable.Value = CryptoHelper.DecryptFromHexString(value, oldSecurityKey, ApplicationSettings.SecurityIV);
                        }
                        variableCollection.Add(variable);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DALFailed, ex);
            }
            return variableCollection;
        }

        /// <summary>
        /// Chooses the write path for one variable and returns whether the chosen path reported
        /// success. Form-related variables go to UpdateComplexVariable, and everything else, or
        /// anything whose parent field is a Document, goes to UpdateSimpleVariable.
        /// </summary>
        private bool InternalUpdateVariable(
          UpdateVariableValue variableInfo,
          ProcessIdentity processIdentity,
          Dictionary<string, VariableSummary> parentVariableSummaries,
          VariableCollection actualVariables = null,
          VariableCollection updatedDataObjectMappedVariables = null)
        {
            //step: first check whether the variable to update is of ParentField category; and Keyword should not
            //be rendered from runtime engine, e.g {ParentProcess.MyDataObject.Last_Name} or {PARENTPROCESS.MYDATAOBJECT.LAST_NAME}
            string fieldId = variableInfo.SimpleVariable.Identity.Id;
            // ProcessPotentialFieldId may rewrite fieldId and fill fieldType. While fieldType
            // stays empty, no parent summary is looked up and parentVariableSummary remains null.
            string fieldType = string.Empty;
            JobVariableProcessor.ProcessPotentialFieldId(variableInfo.SimpleVariable.BaseVariableType, ref fieldId, ref fieldType);

            VariableSummary parentVariableSummary = null;
            if (!string.IsNullOrEmpty(fieldType))
            {
                // Summaries already loaded by the data object save are reused before any database
                // query.
                if (parentVariableSummaries != null && parentVariableSummaries.ContainsKey(fieldId))
                {
                    parentVariableSummary = parentVariableSummaries[fieldId];
                }
                else
                {
                    // On a cache miss, a lookup is built for the parent field id using the owner
                    // and version of the variable being updated, and the summary is read from the
                    // database in XML form.
                    RetrieveVariableValue currentVariable = new RetrieveVariableValue();
                    currentVariable.SimpleVariable = new Variable();
                    currentVariable.SimpleVariable.Identity.Id = fieldId;
                    currentVariable.SimpleVariable.Identity.OwnerId = variableInfo.SimpleVariable.Identity.OwnerId;
                    currentVariable.SimpleVariable.Identity.Version = variableInfo.SimpleVariable.Identity.Version;
                    currentVariable.ReturnXmlForCaptureVariables = true;
                    currentVariable.RetrieveDataObjectJsonValue = false;
                    currentVariable.AbortOnError = false;
                    bool hideSecureVariableValue = false;
                    parentVariableSummary = this.SearchSimpleVariableInDB(currentVariable, DataFormat.Xml, string.Empty, true, true, null, false, null, ref hideSecureVariableValue);
                }
            }
            
            bool result = false;
            // The complex path applies to Form variables, and to variables whose value type is
            // Form or Attachment unless the variable itself is a Fax. For example, an Attachment
            // value on a Fax variable falls through to the simple path.
            if (variableInfo.SimpleVariable.VariableType == VariableType.Form ||
                ((variableInfo.SimpleVariable.TypeOfValue == VariableType.Form ||
                  variableInfo.SimpleVariable.TypeOfValue == VariableType.Attachment) && variableInfo.SimpleVariable.VariableType != VariableType.Fax))
            {
                // A parent summary of type Document sends even Form or Attachment values to the
                // simple path. With no parent summary, the complex path is taken.
                if ((parentVariableSummary != null && parentVariableSummary.VariableType != VariableType.Document) || parentVariableSummary == null)
                {
                    result = UpdateComplexVariable(variableInfo, processIdentity);
                    return result;
                }
            }
            
            // The parent summary found above, possibly null, is passed on together with the
            // caller's actual and mapped variable collections.
            result = UpdateSimpleVariable(variableInfo, processIdentity, actualVariables, updatedDataObjectMappedVariables, parentVariableSummary, true);

            return result;
        }

        /// <summary>
        /// Always targets the live database.
        /// </summary>
        public bool UpdateVariableValue(UpdateVariableValue updateVariable, VariableType[] additionalVarTypes, bool useDynamic, short dynamic)
        {
            return this.InternalUpdateVariableValue(updateVariable, additionalVarTypes, useDynamic, dynamic, true);
        }

        [
          SuppressMessage(
          "Microsoft.Design",
          "CA1026:DefaultParametersShouldNotBeUsed",
          Justification = "OK")]
        public bool UpdateVariableValue2(UpdateVariableValue updateVariable, VariableType[] additionalVarTypes, bool useDynamic, short dynamic, bool isLiveDB = true)
        {
            // Passing false for isLiveDB writes to the archive database's finished-job table
            // instead.
            return this.InternalUpdateVariableValue(updateVariable, additionalVarTypes, useDynamic, dynamic, isLiveDB);
        }

        /// <summary>
        /// Builds one UPDATE statement clause by clause and returns true when at least one row
        /// changed. The row is matched on owner, id and version, plus either the DYNAMIC flag or a
        /// list of variable types.
        /// </summary>
        private bool InternalUpdateVariableValue(UpdateVariableValue updateVariable, VariableType[] additionalVarTypes, bool useDynamic, short dynamic, bool isLiveDB = true)
        {
            // Id and owner id must be non-empty because both are part of the WHERE clause.
            ArgumentValidator.ValidateForNotNull("updateVariable", updateVariable);
            ArgumentValidator.ValidateForNotNull("updateVariable", updateVariable.SimpleVariable);
            ArgumentValidator.ValidateForNotNull("Identity", updateVariable.SimpleVariable.Identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variable ID", updateVariable.SimpleVariable.Identity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("owner ID", updateVariable.SimpleVariable.Identity.OwnerId);

            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString);
            string query = string.Empty;
            if (isLiveDB)
            {
                query += "UPDATE VARIABLE SET VAR_VALUE = @VarValue";
            }
            else
            {
                // Replaces the live accessor created above, so the archive connection is used for
                // the command.
                dbAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString);
                query += "UPDATE FINISHED_JOB_VARIABLE SET VAR_VALUE = @VarValue";
            }

            //Cate Id need have no value, pass the null for that case
            if (updateVariable.SimpleVariable.Category != null && !string.IsNullOrEmpty(updateVariable.SimpleVariable.Category.Id))
            {
                // Without a category id, the SET clause leaves CATEGORY_ID out and the stored
                // category keeps its current value.
                query += " , CATEGORY_ID = @CatId ";
            }

            query += " WHERE OWNER_ID = @OwnerId AND VAR_ID = @VarId AND VERSION = @Version ";
            if (useDynamic)
            {
                // With useDynamic set, the row is matched on the DYNAMIC column and the variable
                // type is not checked.
                query += " AND DYNAMIC= @Dynamic";
            }
            else
            {
                // Types are inlined as invariant integers. For example, a variable type of 3 with
                // additional types {5, 7} produces "AND  VAR_TYPE IN(3 ,5 ,7)", and a null
                // additional array leaves just "IN(3)".
                query += " AND  VAR_TYPE IN(" + ((int)updateVariable.SimpleVariable.VariableType).ToString(CultureInfo.InvariantCulture);

                if (additionalVarTypes != null)
                {
                    foreach (VariableType type in additionalVarTypes)
                    {
                        query += " ," + ((int)type).ToString(CultureInfo.InvariantCulture);
                    }
                }
                query += ")";
            }

            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);

            object varValue = new object();
            // The value is first converted to universal time under the profiled time format, and
            // both branches below write this converted value.
            varValue = VariableConverter.ConvertToUniversalTime(updateVariable.SimpleVariable.Value, VariableDateFormat.ProfiledTime);

            // The null test uses the original value, and null is stored as DBNull.
            if (updateVariable.SimpleVariable.Value == null)
            {
                dbAccessor.AddInParameter(dbCommand, "@VarValue", DbType.String, DBNull.Value);
            }
            else if (updateVariable.SimpleVariable.IsSecure)
            {
                // Secure values are encrypted with the global security key and stored as a hex
                // string.
                varValue = CryptoHelper.EncryptAsHexString(Convert.ToString(varValue, CultureInfo.InvariantCulture), GlobalSettings.SecurityKey, ApplicationSettings.SecurityIV);
                dbAccessor.AddInParameter(dbCommand, "@VarValue", DbType.String, varValue);
            }
            else
            {
                // Non-secure values are converted to their string form before being stored in the
                // string column.
                varValue = VariableConverter.ConvertVariableValue(varValue, VariableType.String, string.Empty, string.Empty, true, false, true, false, false, false, false);
                dbAccessor.AddInParameter(dbCommand, "@VarValue", DbType.String, varValue);
            }

            if (updateVariable.SimpleVariable.Category != null && !string.IsNullOrEmpty(updateVariable.SimpleVariable.Category.Id))
            {
                // The category parameter is added only when the CatId clause was added above, so
                // the parameters always match the query text.
                dbAccessor.AddInParameter(dbCommand, "@CatId", DbType.Binary, BinaryConverter.ConvertStringToByte(updateVariable.SimpleVariable.Category.Id));
            }

            dbAccessor.AddInParameter(dbCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(updateVariable.SimpleVariable.Identity.OwnerId));
            dbAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, updateVariable.SimpleVariable.Identity.Id);
            // Version is sent as a decimal to match the VERSION column comparison.
            dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, updateVariable.SimpleVariable.Identity.Version);
            if (useDynamic)
            {
                dbAccessor.AddInParameter(dbCommand, "@Dynamic", DbType.Int16, dynamic);
            }

            // Zero affected rows, for example because of a wrong version or a type not in the IN
            // list, yields false rather than an exception.
            int numberOfRows = dbAccessor.ExecuteNonQuery(dbCommand);
            if (numberOfRows <= 0)
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Writes each variable's value to the live VARIABLE row matching the given owner, version,
        /// id and type, issuing one UPDATE per variable.
        /// </summary>
        public void UpdateJobVariables(string ownerId, double version, VariableCollection variables)
        {
            ArgumentValidator.ValidateForNotNull("variables", variables);
            string query = string.Empty;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                foreach (Variable variableInfo in variables)
                {
                    //Skip the job variable event variable update as it doesn't make sense to update it
                    if (variableInfo.VariableType == VariableType.JobVarEvent)
                    {
                        // JobVarEvent variables are skipped and never written.
                        continue;
                    }
                    
                    // Runs before the parameters are built, so whatever value it leaves in
                    // variableInfo.Value is what gets stored.
                    PopulateVariableValue(variableInfo);
                    
                    query = "Update VARIABLE SET VAR_VALUE =  @VarValue WHERE OWNER_ID= @OwnerId AND VERSION =  @Version AND VAR_ID= @VarId AND VAR_TYPE= @VarType";
                    
                    DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                    dbAccessor.AddInParameter(dbCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));
                    dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, version);
                    dbAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, variableInfo.Identity.Id);
                    // The enum is stored as a 16-bit integer, which must match VAR_TYPE for the
                    // row to be found.
                    dbAccessor.AddInParameter(dbCommand, "@VarType", DbType.Int16, Convert.ToInt16(variableInfo.VariableType, CultureInfo.InvariantCulture));
                    // A null value is written as DBNull; any other value is passed as a string
                    // parameter as it is, with no encryption or conversion here.
                    if (variableInfo.Value != null)
                    {
                        dbAccessor.AddInParameter(dbCommand, "@VarValue", DbType.String, variableInfo.Value);
                    }
                    else
                    {
                        dbAccessor.AddInParameter(dbCommand, "@VarValue", DbType.String, DBNull.Value);
                    }
                    // The affected-row count is ignored, so a variable with no matching row is
                    // silently left unwritten.
                    dbAccessor.ExecuteNonQuery(dbCommand);
                }
            }
            catch (Exception e)
            {
                // Any failure inside the loop, not just database errors, is wrapped as DALFailed.
                // Rows written before the failure are not undone here.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DALFailed, e);
            }
        }

        #endregion

     
    }
}
