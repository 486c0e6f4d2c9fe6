#pragma warning disable CA1806
#pragma warning disable CA1812
#pragma warning disable CA1822
#pragma warning disable CA1849
#pragma warning disable CA1861
#pragma warning disable CA1860
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Variables;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// VariableRepository
    /// </summary>
    public partial class VariableCommonRepository : BaseRepository, IVariableRepository
    {
        #region Provider Specific

        /// <summary>
        /// Update the variables
        /// </summary>
        /// <param name="variableFilter">VariableFilter</param>
        /// <param name="variables">VariableCollection</param>
        /// <param name="workQueueDefinitionIdentity">WorkQueueDefinitionIdentity</param>
        /// <param name="loggedOnResource">ResourceIdentity</param>
        /// <exception cref="ArgumentValidationException">Occurs when variables not valid.</exception>
        /// <exception cref="SystemException">Occurs when any other problems found.</exception>
        public void UpdateVariables(VariableFilter variableFilter, VariableCollection variables, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, ResourceIdentity loggedOnResource)
        {
            // Each variable is updated on its own; a failure on one stops the loop, leaving
            // earlier variables already written.
            ArgumentValidator.ValidateForNotNull("variables", variables);

            foreach (Variable variable in variables)
            {
                UpdateAWFVariable(variableFilter, variable, workQueueDefinitionIdentity, loggedOnResource);
            }
        }

        /// <summary>
        /// Update AWF variable
        /// </summary>
        /// <param name="variableFilter">VariableFilter</param>
        /// <exception cref="ArgumentValidationException">Occurs when variable filter is NULL</exception>
        /// <exception cref="ArgumentValidationException">Occurs when variable is NULL</exception>
        /// <exception cref="ArgumentValidationException">Occurs when variable identity is NULL</exception>
        /// <exception cref="ArgumentValidationException">Occurs when variable identity id is NULL / emptyor not valid</exception>
        /// <exception cref="ArgumentValidationException">Occurs when variable identity owner id is NULL / empty or not valid</exception>
        /// <exception cref="SystemException">Occurs when unable to open connection</exception>
        public void UpdateAWFVariable(VariableFilter variableFilter, Variable variable, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, ResourceIdentity loggedOnResource, VariableCollection mappedVariables = null)
        {
            ArgumentValidator.ValidateForNotNull("variableFilter", variableFilter);
            ArgumentValidator.ValidateForNotNull("variable", variable);
            ArgumentValidator.ValidateForNotNull("variable", variable.Identity);
            // Both the variable id and the owner id are required because rows are keyed by that
            // pair.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variable", variable.Identity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variable", variable.Identity.OwnerId);

            //Init the internal structure
            UpdateVariableValue internalStructure = InitializeUpdateVariableInfo(variableFilter, variable);

            bool result = false;

            // Complex handling is chosen either by the declared type or by the type resolved into
            // the internal structure, so a variable declared Simple that resolves to a complex or
            // system dynamic complex type still takes the complex path.
            if (variable.VariableType.Equals(VariableType.Complex) || internalStructure.SimpleVariable.TypeOfValue.Equals(VariableType.Complex) || internalStructure.SimpleVariable.TypeOfValue.Equals(VariableType.SystemDynamicComplex))
            {
                result = UpdateComplexVariable(internalStructure, variableFilter.ProcessIdentity);
            }
            else
            {
                result = InternalUpdateVariable(internalStructure, variableFilter.ProcessIdentity, null, null, mappedVariables);
            }

            // A false result means no row matched, reported as VariableNotFound; the linked-field
            // refreshes and the work queue update run only after a successful write.
            if (result)
            {
                // The job is identified by the variable's owner id, since job variables are owned
                // by their job.
                JobIdentity jobIdentity = new JobIdentity();
                jobIdentity.Id = internalStructure.SimpleVariable.Identity.OwnerId;

                #region  Entity field

                // Each linked-field block wraps the one updated variable in its own collection so
                // the stored field values are pushed back into that variable object.
                if (internalStructure.EntityInstanceFieldCollection.Count > 0)
                {
                    VariableCollection variableCollection = new VariableCollection();
                    variableCollection.Add(variable);

                    // Entity field events fire before the values are copied back, so the copied
                    // values reflect any change the event handlers make.
                    EntityFieldProcessing.FireEvent(internalStructure.EntityInstanceFieldCollection, false);

                    internalStructure.EntityInstanceFieldCollection.SetValuesInvariableCollection(variableCollection);
                }

                #endregion

                #region Capture Variable Field

                if (internalStructure.CaptureVariableFieldCollection.Count > 0)
                {
                   VariableCollection variableCollection = new VariableCollection();
                   variableCollection.Add(variable);

                   //Resource details should not reach the below code so passing null as resource for ResourceId and ResourceName
                   CaptureVariableProcessor.RetrieveOrUpdateCaptureVariableFields(internalStructure.CaptureVariableFieldCollection, false, loggedOnResource, null);
                   CaptureVariableProcessor.SetValuesInvariableCollection(internalStructure.CaptureVariableFieldCollection, variableCollection);
                }

                #endregion

                #region DataBackbone Variable Field

                if (internalStructure.DataBackboneVariableFieldCollection.Count > 0)
                {
                    VariableCollection variableCollection = new VariableCollection();
                    variableCollection.Add(variable);

                    // The false flag is passed the same way as for data object fields below; both
                    // only copy values into the variable collection.
                    internalStructure.DataBackboneVariableFieldCollection.SetValuesInvariableCollection(variableCollection, false);
                }

                #endregion

                #region DataObject variable field

                if (internalStructure.DataObjectVariableFieldCollection.Count > 0)
                {
                    VariableCollection variableCollection = new VariableCollection();
                    variableCollection.Add(variable);

                    internalStructure.DataObjectVariableFieldCollection.SetValuesInvariableCollection(variableCollection, false);
                }

                #endregion

                //Call Update WorkQueueDefinitionVariableForJob
                if (workQueueDefinitionIdentity != null && workQueueDefinitionIdentity.Id != null)
                {
                    RepositoryFactory.CreateWorkQueueDefinitionRepository().UpdateWorkQueueDefinitionVariableForJob(jobIdentity, workQueueDefinitionIdentity, variable);
                }
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.VariableNotFound, null, variable.Identity.Id);
            }
        }

        /// <summary>
        /// Updates information related to Xml variable
        /// </summary>
        /// <param name="xmlVariable">XmlVariable information</param>
        /// <param name="variableFilter">Filter to help in obtaining more information</param>
        /// <returns>True if the information was saved Successfully else returns false</returns>        
        public bool UpdateXmlVariable(XmlVariable xmlVariable, VariableFilter variableFilter)
        {
            ArgumentValidator.ValidateForNotNull("xmlVariable", xmlVariable);
            ArgumentValidator.ValidateForNotNull("variableFilter", variableFilter);

            // - Validate the xmlvariable
            ArgumentValidator.ValidateForNotNull("Identity", xmlVariable.Identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", xmlVariable.Identity.OwnerId);
            ArgumentValidator.ValidateForNotNull("Id", xmlVariable.ProcessSummary.Identity);
            // The process summary and its identity are required although only the owner id is
            // checked as a string; a null ProcessSummary fails before validation runs.
            ArgumentValidator.ValidateForNotNull("Id", xmlVariable.ProcessSummary.Identity.Id);

            try
            {
                // - Initializing the updateVariableValue and retrieveVariabelValue structure
                UpdateVariableValue internalStructure = InitializeUpdateVariableInfo(variableFilter, xmlVariable);
                RetrieveVariableValue retrieveVariableValue = new RetrieveVariableValue();

                // - Validating the variable type
                VariableValidator.ValidateVariableType(internalStructure.SimpleVariable);

                // - Calling the internal update method
                return InternalUpdateXMLVariable(internalStructure, retrieveVariableValue);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseErrorCode, ex);
            }
        }

        /// <summary>
        /// Updates simple Variable Value
        /// </summary>
        /// <param name="variable">Variable containing information like variable name, value etc.</param>
        /// <exception cref="ArgumentValidationException">Occurs if the variable is NULL.</exception>
        /// <exception cref="ArgumentValidationException">Occurs if the variable identity is NULL.</exception>
        /// <exception cref="ArgumentValidationException">Occurs if the variable identity id is NULL.</exception>
        /// <exception cref="ArgumentValidationException">Occurs if the variable identity owner id is NULL.</exception>
        /// <exception cref="SystemException">Occurs when a ADO.NET error or other DB issues found.</exception>
        public void UpdateSimpleVarValue(Variable variable, string workQueueDefinitionId)
        {
            try
            {
                // - Validating the input
                ArgumentValidator.ValidateForNotNull("variable", variable);
                ArgumentValidator.ValidateForNotNull("variableIdentity", variable.Identity);
                ArgumentValidator.ValidateForNotNull("OwnerId", variable.Identity.OwnerId);
                ArgumentValidator.ValidateForNotNull("variableIdentity", variable.Identity.Id);

                DatabaseAccessor accessor = new DatabaseAccessor(base.MainDBConnectionString);
                const string commandText = @"UPDATE VARIABLE SET VAR_VALUE = @VarValue WHERE
									OWNER_ID = @OwnerId AND VAR_ID = @VarId";

                //Create command
                DatabaseCommand command = accessor.GetSqlStringCommand(commandText);

                // The value is normalised to UTC before storing, and the normalised value is
                // written back into the caller's variable object as a side effect.
                variable.Value = VariableConverter.ConvertToUniversalTime(variable.Value, VariableDateFormat.DateTime);
                // A null value is sent as DBNull so the column is cleared instead of the parameter
                // being dropped.
                if (variable.Value == null)
                {
                    accessor.AddInParameter(command, "@VarValue", DbType.String, DBNull.Value);
                }
                else
                {
                    accessor.AddInParameter(command, "@VarValue", DbType.String, variable.Value);
                }

                accessor.AddInParameter(command, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(variable.Identity.OwnerId));
                accessor.AddInParameter(command, "@VarId", DbType.String, variable.Identity.Id);

                long rowsAffected = accessor.ExecuteNonQuery(command);

                // Zero rows means no variable with this owner and id exists; it is raised as a
                // user error, not a database error.
                if (rowsAffected <= 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NoMatchingUniqueId, null);
                }

                // Update the the value of the variable for updating the datestamp of the workqueue.
                var jobIdentity = new JobIdentity();
                jobIdentity.Id = variable.Identity.OwnerId;

                var workQueueDefinitionIdentity = new WorkQueueDefinitionIdentity();
                workQueueDefinitionIdentity.Id = workQueueDefinitionId;
                // Only a non-empty definition id triggers the work queue update; the null check on
                // the newly created identity always passes.
                if (workQueueDefinitionIdentity != null && !string.IsNullOrEmpty(workQueueDefinitionIdentity.Id))
                {
                    RepositoryFactory.CreateWorkQueueDefinitionRepository().UpdateWorkQueueDefinitionVariableForJob(jobIdentity, workQueueDefinitionIdentity, variable);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseErrorCode, ex);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Sets the value of the SystemVariableJobId in the job.
        /// </summary>
        /// <param name="jobIdentity"> Job Identity</param>
        /// <returns>True if success</returns>  
        public bool SetValueOfSystemVariableJobId(JobIdentity jobIdentity)
        {
            //Validate input
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

            //Prepare values
            string variableId = "AWF_JOBID";

            //Create accessor
            DatabaseAccessor accessor = new DatabaseAccessor(base.MainDBConnectionString);

            //Create command
            const string commandText = @"UPDATE VARIABLE SET VAR_VALUE = @VarValue, VAR_TYPE = @VarType
								WHERE OWNER_ID = @OwnerId AND VAR_ID = @VarId
								AND VERSION = @Version";

            DatabaseCommand command = accessor.GetSqlStringCommand(commandText);
            accessor.AddInParameter(command, "@VarValue", DbType.String, jobIdentity.Id);
            // The type is forced to Simple on every write, so any earlier stored type for this
            // variable is overwritten.
            accessor.AddInParameter(command, "@VarType", DbType.Int16, Convert.ToInt16(VariableType.Simple, CultureInfo.InvariantCulture));
            accessor.AddInParameter(command, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
            accessor.AddInParameter(command, "@VarId", DbType.String, variableId);
            // Only rows at version 0 are updated; any other version leaves the row untouched and
            // the method returns false rather than throwing.
            accessor.AddInParameter(command, "@Version", DbType.Decimal, 0d);

            int rowsAffected = accessor.ExecuteNonQuery(command);

            if (rowsAffected <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the value of the Previous resource in the job.
        /// </summary>
        /// <param name="jobIdentity"> Job Identity</param>
        /// <returns>True if success</returns> 
#pragma warning disable UseAsyncSuffix
        public bool SetValueOfSystemVariablePreviousResource(JobIdentity jobIdentity, VariableIdentity variableIdentity, string previousResourceVarValue)
        {
            //Validate input
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variableId", variableIdentity.Id);
            // An empty string is accepted as a value here; only null is rejected.
            ArgumentValidator.ValidateForNotNull("previousResourceVarValue", previousResourceVarValue);

            //Create accessor
            DatabaseAccessor accessor = new DatabaseAccessor(base.MainDBConnectionString);

            //Create command
            const string commandText = @"UPDATE VARIABLE SET VAR_VALUE = @VarValue, VAR_TYPE = @VarType
								WHERE OWNER_ID = @OwnerId AND VAR_ID = @VarId
								AND VERSION = @Version";

            DatabaseCommand command = accessor.GetSqlStringCommand(commandText);
            accessor.AddInParameter(command, "@VarValue", DbType.String, previousResourceVarValue);
            accessor.AddInParameter(command, "@VarType", DbType.Int16, Convert.ToInt16(VariableType.Simple, CultureInfo.InvariantCulture));
            accessor.AddInParameter(command, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
            accessor.AddInParameter(command, "@VarId", DbType.String, variableIdentity.Id);
            accessor.AddInParameter(command, "@Version", DbType.Decimal, 0d);

            int rowsAffected = accessor.ExecuteNonQuery(command);

            if (rowsAffected <= 0)
            {
                return false;
            }

            return true;
        }

        #endregion

        
        #region Finished Job Variable Methods

        /// <summary>
        /// Updates the value of the Finished job variable
        /// </summary>
        /// <param name="variableSummary">Variable Summary to save</param>
        /// <exception cref="ArgumentValidationException">Occurs if the variable is NULL.</exception>
        /// <exception cref="ArgumentValidationException">Occurs if the variable identity is NULL.</exception>
        /// <exception cref="ArgumentValidationException">Occurs if the variable identity id is NULL, empty or not valid.</exception>
        /// <exception cref="ArgumentValidationException">Occurs if the variable identity owner id is NULL, empty or not valid.</exception>
        public bool UpdateTerminatedJobVariable(VariableSummary variableSummary)
        {
            // - Validating the input
            ArgumentValidator.ValidateForNotNull("variableSummary", variableSummary);
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableSummary.Identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variableId", variableSummary.Identity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", variableSummary.Identity.OwnerId);

            // Finished job variables live in the archive database, so this uses the archive
            // connection, not the main one.
            DatabaseAccessor accessor = new DatabaseAccessor(base.ArchiveDBConnectionString);
            const string commandText = @"UPDATE FINISHED_JOB_VARIABLE SET VAR_VALUE = @VarValue WHERE
									OWNER_ID = @OwnerId AND VAR_ID =@VarId";

            //Create command
            DatabaseCommand command = accessor.GetSqlStringCommand(commandText);

            // As for live variables, the value is converted to UTC and written back into the
            // summary object before storing.
            variableSummary.Value = VariableConverter.ConvertToUniversalTime(variableSummary.Value, VariableDateFormat.DateTime);
            if (variableSummary.Value == null)
            {
                accessor.AddInParameter(command, "@VarValue", DbType.String, DBNull.Value);
            }
            else
            {
                accessor.AddInParameter(command, "@VarValue", DbType.String, variableSummary.Value);
            }
            accessor.AddInParameter(command, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(variableSummary.Identity.OwnerId));
            accessor.AddInParameter(command, "@VarId", DbType.String, variableSummary.Identity.Id);

            int rowsAffected = accessor.ExecuteNonQuery(command);

            // A missing archive row is a user error; the method never returns false, it either
            // returns true or throws.
            if (rowsAffected <= 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.NoMatchingUniqueId, null);
            }

            return true;
        }
        #endregion

    
       
        #region Variables

        /// <summary>
        /// Updates the variable
        /// </summary>
        /// <param name="variableFilter">Filter to help in obtaining more information</param>
        /// <param name="variable">variable</param>
        /// <exception cref="ArgumentValidationException">Occurs when variable filter is NULL</exception>
        /// <exception cref="SystemException">Occurs when unable to open connection</exception>
        public void UpdateVariable(VariableFilter variableFilter, Variable variable)
        {
            ArgumentValidator.ValidateForNotNull("variableFilter", variableFilter);

            //Init the internal structure
            UpdateVariableValue updateVariableValue = InitializeUpdateVariableInfo(variableFilter, variable);

            // Only the value is written here; the result is ignored, so a missing variable does
            // not raise an error on this path.
            InternalUpdateVariable(updateVariableValue, variableFilter.ProcessIdentity, null);

            #region Updation of entity variable details not done as this is done only for work processing processes
            #endregion
        }

        #endregion

        /// <summary>
        /// Update Server Variable value.
        /// </summary>
        /// <param name="updatedVariable">Variable to update</param>
        /// <exception cref="ArgumentValidationException">Occurs when updatedVariable is NULL</exception>
        /// <exception cref="SystemException">Occurs when unable to open connection</exception>
        public void UpdateServerVariableValue(VariableValue updatedVariable)
        {
            ArgumentValidator.ValidateForNotNull("updatedVariable", updatedVariable);

            try
            {
                UpdateVariableValue internalStructure = new UpdateVariableValue();
                internalStructure.SimpleVariable = new Variable();
                internalStructure.SimpleVariable.Identity = new VariableIdentity();
                internalStructure.SimpleVariable.Identity.Id = updatedVariable.VarId;
                // Server variables are owned by the server itself, so the server id acts as owner
                // id.
                internalStructure.SimpleVariable.Identity.OwnerId = GlobalSettings.ServerId;
                internalStructure.SimpleVariable.VariableType = VariableType.Simple;

                internalStructure.SimpleVariable.Value = updatedVariable.Value;
                // Restricts the lookup to server-level variables so a same-named job or process
                // variable is not matched.
                internalStructure.GetServerLevelVariableOnly = true;

                //boolean to determine whether admin has access to update server variable based on 'Administration' right
                bool hasVariableUpdatePermission = false;
                // The first attempt passes the value as is; a false result is taken to mean the
                // stored type needs a different handling or conversion, not that the variable is
                // missing.
                bool isUpdateSuccessful = InternalUpdateVariableValue(internalStructure, null, hasVariableUpdatePermission, 0, true);

                //AWF variable updation failed.
                //So check whether the variable type is XML \ XML DOC and create XML variable instead of AWF variable.
                if (false == isUpdateSuccessful)
                {
                    //Create a variable identity
                    VariableIdentity variableIdentity = new VariableIdentity();
                    variableIdentity.Id = updatedVariable.VarId;
                    variableIdentity.OwnerId = GlobalSettings.ServerId;

                    //Create a variable
                    Variable variable = new Variable();
                    variable.Identity = variableIdentity;

                    //Create a variable collection
                    VariableCollection variableCollection = new VariableCollection();
                    variableCollection.Add(variable);

                    //Create variable filter
                    VariableFilter InternalVariableFilter = new VariableFilter();
                    InternalVariableFilter.VariableIdentity = variableIdentity;
                    InternalVariableFilter.ServerId = GlobalSettings.ServerId;

                    //Get the variable type
                    GetValuesForVariables(variableCollection, InternalVariableFilter, false, true, false, true, false, DataFormat.Normal, null, null, false, null, null, null, true);

                    //Get the variable from the collection                                        
                    variable = variableCollection[0];

                    internalStructure.SimpleVariable.VariableType = variable.VariableType;

                    // XML expression variables are not written through
                    // InternalUpdateVariableValue: a full expression object replaces the variable,
                    // while any other value is treated as new source data for the expression.
                    if (variable.VariableType == VariableType.XmlExpression)
                    {
                        var xmlExpressionVariable = updatedVariable.Value as XmlExpressionVariable;
                        if (xmlExpressionVariable != null)
                        {
                            ProcessIdentity processIdentity = new ProcessIdentity();
                            processIdentity.Id = GlobalSettings.ServerId;

                            //Update the XML expression variable
                            RollbackLog rollbackLog = null;
                            UpdateXmlExpressionVariable(processIdentity, xmlExpressionVariable, false, ref rollbackLog);
                        }
                        else
                        {
                            //Update the source variable
                            RetrieveVariableValue retrieveVariableValue = new RetrieveVariableValue();
                            retrieveVariableValue.GetServerLevelVariableOnly = true;
                            retrieveVariableValue.SimpleVariable = internalStructure.SimpleVariable;

                            UpdateXmlExpressionSourceVariable(internalStructure.SimpleVariable.Value, null, retrieveVariableValue);
                        }
                    }
                    else if (variable.VariableType == VariableType.Complex)
                    {
                        // Complex values are only converted here and are not written back by this
                        // method; a JSON string goes through the array-format converter, anything
                        // else through the general converter.
                        if (WcfUtilities.IsJsonDataFormat(Convert.ToString(updatedVariable.Value, CultureInfo.InvariantCulture)))
                        {
                            //to handle the case when data format is Json
                            VariableConverter.ConvertJsonDynamicComplexValueToArrayFormat(updatedVariable.Value);
                        }
                        else
                        {
                            VariableConverter.ConvertVariableValue(updatedVariable.Value, VariableType.Complex, string.Empty, string.Empty, false, false, false, false, false, false, false);
                        }
                    }
                    else
                    {
                        // The value is converted to the stored type before the second attempt; if
                        // that attempt also fails, the caller gets VariableUpdateFailed rather
                        // than a silent no-op.
                        internalStructure.SimpleVariable.Value = VariableConverter.ConvertVariableValue(updatedVariable.Value, variable.VariableType, string.Empty, string.Empty, false, false, false, false, false, false, false);

                        //Update the variable again
                        isUpdateSuccessful = InternalUpdateVariableValue(internalStructure, null, hasVariableUpdatePermission, 0, true);

                        if (false == isUpdateSuccessful)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.VariableUpdateFailed, null);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // Unlike the other methods, database errors here are raised as user exceptions.
                throw ExceptionHandler.CreateUserException(ErrorCode.DatabaseErrorCode, ex);
            }
        }

        /// <summary>
        /// Update SessionVariable in the database.
        /// </summary>
        /// <param name="sessionVariable">Session Variable that needs to be updated</param>
        /// <param name="isImport">Variable is being imported or not</param>
        /// <exception cref="ArgumentValidationException">Thrown if session variable is null</exception>
        /// <exception cref="ArgumentValidationException">Thrown if session variable id null or empty</exception>
        /// <exception cref="UserException">Thrown if any category related property passed is not present in the system</exception>
        public void  UpdateSessionVariable(SessionVariable sessionVariable, bool isImport)
        {
            // - Validating the input
            ArgumentValidator.ValidateForNotNull("sessionVariable", sessionVariable);
            // Identity is dereferenced without a null check; a null identity fails here with a
            // NullReferenceException, not a validation error.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionVariable", sessionVariable.Identity.Id);

            // Build SQL statement for update
            const string sqlUpdateBase = @"UPDATE SESSION_VARIABLE SET 
                           DESCRIPTION = @Description, DEFAULT_VALUE = @Value, ISLOCALIZABLE =  @IsLocalizable, CATEGORY_ID = @CategoryId, LAST_MODIFIED_DATE = @LastModifiedDateTime, IS_SECURE = @IsSecure
                            WHERE UNIQUE_ID =  @Id";

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(base.MainDBConnectionString);

                DatabaseCommand command = accessor.GetSqlStringCommand(sqlUpdateBase);

                accessor.AddInParameter(command, "@Description", DbType.String, sessionVariable.Description);
                accessor.AddInParameter(command, "@Value", DbType.String, sessionVariable.Value);
                accessor.AddInParameter(command, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(sessionVariable.Identity.Id));

                var categoryRepository = RepositoryFactory.CreateCategoryRepository();
                // The category must exist before the update is sent; a missing, empty or unknown
                // category id stops the method before any write.
                if (sessionVariable.Category == null || string.IsNullOrEmpty(sessionVariable.Category.Id) || !categoryRepository.CheckCategoryIdExists(sessionVariable.Category.Id))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.RepositorySessionVarCategoryNotFound, null);
                }

                accessor.AddInParameter(command, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(sessionVariable.Category.Id));
                accessor.AddInParameter(command, "@IsLocalizable", DbType.Boolean, sessionVariable.IsLocalizable);
                accessor.AddInParameter(command, "@IsSecure", DbType.Boolean, sessionVariable.IsSecure);
                // On import the incoming modified date is kept as given; otherwise it is stamped
                // with local server time, not UTC, so imported and edited rows can differ in time
                // basis.
                sessionVariable.LastModifiedDateTime = isImport ? sessionVariable.LastModifiedDateTime : System.DateTime.Now;
                // SQL Server datetime cannot hold DateTime.MinValue (year 1), so an unset date is
                // stored as the smallest value the column accepts instead of failing the insert.
                sessionVariable.LastModifiedDateTime = (sessionVariable.LastModifiedDateTime == DateTime.MinValue) ? System.Data.SqlTypes.SqlDateTime.MinValue.Value : sessionVariable.LastModifiedDateTime;
                accessor.AddInParameter(command, "@LastModifiedDateTime", DbType.DateTime, sessionVariable.LastModifiedDateTime);

                // The row count is not checked, so an unknown session variable id completes
                // without error and still reaches the localisation step.
                accessor.ExecuteNonQuery(command);

                // Localisation rows follow the flag: making a variable localizable adds its base
                // entry, turning the flag off removes all of them.
                if (sessionVariable.IsLocalizable)
                {
                    AddSessionVariableLocalization(sessionVariable, "base");
                }
                else
                {
                    DeleteSessionVariableLocalisation(sessionVariable.Identity.Id);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseErrorCode, ex);
            }
        }
   }
}
