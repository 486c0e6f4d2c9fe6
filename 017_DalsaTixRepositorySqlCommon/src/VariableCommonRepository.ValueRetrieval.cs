#define CODE_ANALYSIS
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Variables;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DalsaTix.Repository.SqlCommon
{
  public partial class VariableCommonRepository : BaseRepository, IVariableRepository
  {
    #region Public Methods
    /// <summary>
    /// Builds the assertion messages with the latest values of the asserted variables
    /// </summary>
    /// <param name="assertions">List of Active assertions in a process</param>
    /// <param name="resource">Resource identity</param>
    /// <param name="jobId">Identity of the job</param>
    /// <param name="processes"> Collection of processSummary</param>
    /// <returns>The assertion messages</returns>
    public StringCollection GetLatestVariablesName(ScriptAssertionCollection assertions, ResourceIdentity resource, string jobId, ProcessIdentityCollection processes)
    {
      // Requires at least one assertion. Each is expected to be a VariableScriptAssertion, as the
      // cast below yields null for any other type.
      ArgumentValidator.ValidateForNotNull("assertions", assertions);
      ArgumentValidator.ValidateCountGreaterThanZero("assertions", assertions.Count);
      StringCollection assertionCollection = new StringCollection();
      foreach (ScriptAssertion assert in assertions)
      {
        VariableScriptAssertion scriptAssert = assert as VariableScriptAssertion;
        // Version 0 of the variable owned by the job; Found starts true and only a
        // FETCH_FAILED_VAR below clears it.
        Variable retVariable = new Variable
        {
          Identity = {
            Id = scriptAssert.Variable.VarId,
            OwnerId = jobId,
            Version = 0
          },
          Found = true
        };
        string assertMsg = string.Empty;
        RetrieveVariableValue variableInfo = new RetrieveVariableValue();
        variableInfo.SimpleVariable = retVariable;
        variableInfo.ServerId = GlobalSettings.ServerId;
        variableInfo.RetrieveComplexVariable = false;
        variableInfo.RetrieveXmlExpression = false;
        variableInfo.RetrieveJsonExpression = false;
        variableInfo.EvaluateJsonExpression = false;
        variableInfo.AbortOnError = true;
        variableInfo.ReturnXmlForCaptureVariables = false;
        VariableCategory varCategory = VariableCategory.Other;

        // Case-scoped assertions live on the case, so the owner switches from the job id to the
        // job's case id.
        if (scriptAssert.ScriptAssertionIdentity.DataOwnerType == VariableScope.Case)
        {
          Job job = new CaseCommonRepository().GetCaseIdForJob(new JobIdentity { Id = jobId });
          variableInfo.SimpleVariable.Identity.OwnerId = job.AssociatedCaseJob.CaseId;
        }

        varCategory = VariableCategory.Other;
        VariableSummary varSummary = new VariableSummary();
        try
        {
          // If this throws, varSummary stays the empty instance created above, and its
          // VariableType is used below unless the process search replaces it.
          varSummary = this.GetValueForVariable(variableInfo, ref varCategory, DataFormat.None, null, true);
          retVariable.Value = varSummary.Value;
        }
        catch (UserException ex)
        {
          // Relies on AbortOnError set above: a missing row arrives here as FETCH_FAILED_VAR
          // instead of as a null result.
          if (ex.ErrorCode == ErrorCode.FETCH_FAILED_VAR)
          {
            //no matching row found
            retVariable.Identity.DisplayName = Strings.GetString(StringName.SCP_VAR_VALUE_DEFAULT_DISPLAY_MSG);
            retVariable.Found = false;
            //Set value to variable id, to get the correct display message below
            retVariable.Value = scriptAssert.Variable.Value;
          }
          else if (ex.ErrorCode == ErrorCode.FETCH_FAILED_DATA_REC)
          {
            // The variable row exists but its data record does not, so Found stays true, the
            // process variable search is skipped and the raw id serves as the display name.
            retVariable.Identity.DisplayName = retVariable.Identity.Id;
          }
          else
          {
            // Any other UserException stops building all messages.
            throw;
          }
        }
        //If variable is still not found then check among the process variables
        if (!retVariable.Found)
        {
          varSummary = FindProcessAssertionVariable(varSummary, processes, scriptAssert.ScriptAssertionIdentity.DataOwnerId, variableInfo, varCategory);
        }
        // This type picks the message format below.
        retVariable.VariableType = varSummary.VariableType;
        VariableCollection actVariables = new VariableCollection();
        // The capture and data-object setters work on a collection, so the single variable is
        // wrapped.
        actVariables.Add(retVariable);

        // get for capture variables
        if (variableInfo.CaptureVariableFieldCollection.Count > 0)
        {
          // retrieve or update capture variables values 
          CaptureVariableProcessor.RetrieveOrUpdateCaptureVariableFields(variableInfo.CaptureVariableFieldCollection, true, resource, null);

          try
          {
            CaptureVariableProcessor.SetValuesInvariableCollection(variableInfo.CaptureVariableFieldCollection, actVariables);
          }
          catch (UserException ex)
          {
            // user exception occurs when capture variable value 
            // in DISP is deleted after it is captured in Case
            if (ex.ErrorCode != ErrorCode.FETCH_FAILED_DATA_REC)
            {
              throw;
            }
          }
        }

        // get for dataObject variable field collection.
        if (variableInfo.DataObjectVariableFieldCollection.Count > 0)
        {
          // Copied into a runtime collection, which performs the value assignment.
          RuntimeDataObjectVariableFieldCollection dataObjectVariableFieldCollection = new RuntimeDataObjectVariableFieldCollection();
          dataObjectVariableFieldCollection.AddRange(variableInfo.DataObjectVariableFieldCollection);
          dataObjectVariableFieldCollection.SetValuesInvariableCollection(actVariables, true);
        }

        // The message pairs the display name resolved above with the value written in the
        // assertion, not with the fetched value in retVariable.Value.
        switch (retVariable.VariableType)
        {
          case VariableType.Text:
          case VariableType.DesignTimeText:
          case VariableType.GlobalText:
            // Text values are quoted, e.g. Name = "abc".
            assertMsg = retVariable.Identity.DisplayName + " = \"" + Convert.ToString(scriptAssert.Variable.Value, CultureInfo.InvariantCulture) + "\"";
            break;

          case VariableType.DateTime:
          case VariableType.GlobalDateTime:
            if (scriptAssert.Variable.Value != null)
            {
              // Parsed in the current culture, then printed in the fixed invariant yyyy-MM-dd
              // HH:mm:ss pattern regardless of server culture.
              assertMsg = retVariable.Identity.DisplayName + " = " + Convert.ToDateTime(scriptAssert.Variable.Value, CultureInfo.CurrentCulture).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            else
            {
              assertMsg = retVariable.Identity.DisplayName + " = " + "null";
            }
            break;

          default:
            string variableValue = null;
            if (scriptAssert.Variable.Value == null)
            {
              variableValue = "null";
            }
            else if (scriptAssert.Variable.Value.GetType() == typeof(string))
            {
              // Blank or whitespace strings print like null, e.g. "  " gives Amount = null.
              if (string.IsNullOrWhiteSpace(scriptAssert.Variable.Value.ToString()))
              {
                variableValue = "null";
              }
              else
              {
                variableValue = Convert.ToString(scriptAssert.Variable.Value, CultureInfo.CurrentCulture);
              }
            }
            else
            {
              // Other values format with the current culture, so a decimal separator follows the
              // server settings.
              variableValue = Convert.ToString(scriptAssert.Variable.Value, CultureInfo.CurrentCulture);
            }
            assertMsg = retVariable.Identity.DisplayName + " = " + variableValue;
            break;
        }
        assertionCollection.Add(assertMsg);
      }

      return assertionCollection;
    }
    #endregion

    #region Internal Methods

    /// <summary>
    /// Internal method to get complex type variable
    /// </summary>
    /// <param name="processSummary">The process summary</param>
    /// <param name="variable">The variable to fetch</param>
    /// <param name="isJobRuntime">If it is runtime of the job</param>
    private void InternalGetComplexVariableValue(ProcessSummary processSummary, Variable variable, bool isJobRuntime = false)
    {
      // If value of complex variable is not cached to processSummary.
      if (variable.Value == null)
      {
        // A non-null Value counts as cached and is never fetched again; a fetched ComplexValue of
        // null means the next call queries again.
        RetrieveVariableValue retrieveVariable = new RetrieveVariableValue();
        retrieveVariable.ComplexVariable = new ComplexVariable();
        retrieveVariable.ComplexVariable.Identity = new VariableIdentity();
        retrieveVariable.ComplexVariable.Identity.Id = variable.Identity.Id;
        retrieveVariable.ComplexVariable.Identity.OwnerId = variable.Identity.OwnerId;
        retrieveVariable.ProcessSummary = processSummary;

        this.GetComplexVariable(retrieveVariable, isJobRuntime);
        variable.Value = retrieveVariable.ComplexVariable.ComplexValue;
      }
    }

    /// <summary>
    /// Internal method to get xmlExpression variable
    /// </summary>
    /// <param name="processSummary">The process summary</param>
    /// <param name="variable">The variable to fetch</param>
    private void InternalGetXmlExpressionVariableValue(ProcessSummary processSummary, Variable variable)
    {
      // Unlike the complex case, this always queries and overwrites Value. Only id and owner are
      // copied; the version is not.
      RetrieveVariableValue retrieveVariable = new RetrieveVariableValue();
      retrieveVariable.XmlExpressionVariable = new XmlExpressionVariable();
      retrieveVariable.XmlExpressionVariable.Identity = new VariableIdentity();

      retrieveVariable.XmlExpressionVariable.Identity.Id = variable.Identity.Id;
      retrieveVariable.XmlExpressionVariable.Identity.OwnerId = variable.Identity.OwnerId;
      retrieveVariable.ProcessSummary = processSummary;
      variable.Value = this.GetXmlExpressionVariable(processSummary.Identity, retrieveVariable.XmlExpressionVariable.Identity, false);
    }

    /// <summary>
    /// Executes Sql query
    /// </summary>
    /// <param name="sql">SQl query to be executed</param>
    /// <param name="variableIdentity">The variable identity</param>
    /// <param name="isVersionZero">Version of variable</param>
    /// <returns>The value of the first column of the last row read</returns>
    private string ExecuteSqlToGetDisplayName(string sql, VariableIdentity variableIdentity, bool isVersionZero)
    {
      string varValue = string.Empty;
      // Always reads the main database, never the archive.
      DatabaseAccessor dbAccess = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Staging);
      DatabaseCommand cmd = dbAccess.GetSqlStringCommand(sql);
      dbAccess.AddInParameter(cmd, "@VarId", System.Data.DbType.String, variableIdentity.Id);
      dbAccess.AddInParameter(cmd, "@OwnerId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(variableIdentity.OwnerId));
      // The SQL must use @Version exactly when isVersionZero is false; @VarId and @OwnerId are
      // always bound, the owner id string converted to binary.
      if (!isVersionZero)
      {
        dbAccess.AddInParameter(cmd, "@Version", System.Data.DbType.Decimal, variableIdentity.Version);
      }

      using (DatabaseReader dr = dbAccess.ExecuteReader(cmd))
      {
        // With several rows the last one wins; with none the result is an empty string.
        while (dr.Read())
        {
          varValue = Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
        }
      }
      return varValue;
    }

    /// <summary>
    /// Executes the script to retrieve the process variable details based on given variable id and owner id
    /// </summary>
    /// <param name="sql">The script to execute</param>
    /// <param name="jobFilter">Job filter</param>
    /// <returns>VariableCollection for corresponding filter</returns>
    private VariableCollection ExecuteSqlToRetrieveVariableCollection(string sql, JobFilter jobFilter)
    {
      // Initialize variable collection
      VariableCollection variableCollection = new VariableCollection();
      DatabaseAccessor databaseAccessor = null;

      databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Staging);
      // The main-database accessor is replaced when the filter asks for the archive. Only @OwnerId
      // is bound, so the SQL may use no other parameter.
      if (!jobFilter.UseLiveDB)
      {
        databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.Staging);
      }

      DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);
      databaseAccessor.AddInParameter(dbCommand, "@OwnerId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobFilter.Id));

      using (DatabaseReader dr = databaseAccessor.ExecuteReader(dbCommand))
      {
        while (dr.Read())
        {
          Variable variable = new Variable();
          variable.Identity = new VariableIdentity();
          // Column order is fixed: id, type, dynamic flag, display name, value. Whitespace around
          // the id is trimmed; a NULL display name stays unset and a NULL value becomes null. No
          // rows give an empty collection.
          variable.Identity.Id = Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
          // Base variable type is included as some of the variable may be changed to another
          // type internally (for Form Name, changed to Text type)
          VariableType baseVarType = (VariableType)Convert.ToInt16(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
          variable.BaseVariableType = variable.VariableType = baseVarType;
          variable.Dynamic = Convert.ToBoolean(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
          if (!dr.IsDBNull(3))
          {
            variable.Identity.DisplayName = Convert.ToString(dr.GetColumnValue(3), CultureInfo.InvariantCulture);
          }
          if (!dr.IsDBNull(4))
          {
            variable.Value = dr.GetColumnValue(4);
          }
          else
          {
            variable.Value = null;
          }

          variableCollection.Add(variable);
        }
      }

      return variableCollection;
    }

    /// <summary>
    /// Will check if var type from actiontaken table is same as the one in variable table
    /// </summary>
    /// <param name="id">The job history id</param>
    /// <param name="variableSummary">The variable details</param>
    /// <returns>Returns the status of the comparison</returns>
    private bool CheckIfVarTypeIsTheSame(string id, VariableSummary variableSummary)
    {
      ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", id);
      ArgumentValidator.ValidateForNotNull("variableSummary", variableSummary);
      ArgumentValidator.ValidateForNotNull("variableIdenity", variableSummary.Identity);

      VariableType varType = VariableType.None;
      bool retValue = false;

      try
      {
        DatabaseAccessor dbAccess = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Staging);
        string sql = "SELECT VAR_TYPE FROM VARIABLE WHERE OWNER_ID = @OwnerId AND VAR_ID = @VarId AND VERSION = @Version ";

        DatabaseCommand cmd = dbAccess.GetSqlStringCommand(sql);
        dbAccess.AddInParameter(cmd, "@OwnerId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(id));
        dbAccess.AddInParameter(cmd, "@VarId", System.Data.DbType.String, variableSummary.Identity.Id);
        dbAccess.AddInParameter(cmd, "@Version", System.Data.DbType.Decimal, variableSummary.Identity.Version);

        using (DatabaseReader dr = dbAccess.ExecuteReader(cmd))
        {
          if (dr.Read())
          {
            varType = (VariableType)Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
          }
          else
          {
            throw ExceptionHandler.CreateUserException(ErrorCode.FETCH_FAILED_VAR_INFO, null);
          }
        }

        // False when the stored type differs from variableSummary.VariableType; id is the owner id
        // of the row.
        if (varType == variableSummary.VariableType)
        {
          retValue = true; // No need for further checks
        }
      }
      catch (Exception ex)
      {
        // This also wraps the FETCH_FAILED_VAR_INFO thrown above for a missing row, so after the
        // argument checks every failure leaves this method as FETCH_FAILED_VAR_DETAILS.
        throw ExceptionHandler.CreateSystemException(ErrorCode.FETCH_FAILED_VAR_DETAILS, ex);
      }

      return retValue;
    }

    /// <summary>
    /// This method will return the column values thet are used to build the variable return structure
    /// </summary>
    /// <param name="variableIdentity">The identity of the variable to fetch</param>
    /// <returns>The column values required to build the variable</returns>
    private VariableSummary BindColumnsForVariableValues(VariableIdentity variableIdentity)
    {
      VariableSummary retVariable = null;
      string varId = string.Empty;
      bool isRecordIdVariable = false;

      try
      {
        string sql = " SELECT VAR_TYPE, VAR_VALUE, DISPLAY_NAME FROM VARIABLE WHERE OWNER_ID = @OwnerId AND VAR_ID = @VarId AND VERSION = @Version ";

        DatabaseAccessor dbAccess = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Staging);
        DatabaseCommand cmd = dbAccess.GetSqlStringCommand(sql);
        dbAccess.AddInParameter(cmd, "@OwnerId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(variableIdentity.OwnerId));
        dbAccess.AddInParameter(cmd, "@Version", System.Data.DbType.Decimal, variableIdentity.Version);
        // Check if it is var identity or record identity
        if (!string.IsNullOrEmpty(variableIdentity.Id) && variableIdentity.Id.Contains("."))
        {
          // Find where the first instance of . is in var name
          int indexMultiple = variableIdentity.Id.IndexOf(".", StringComparison.OrdinalIgnoreCase);

          // Only the part before the first dot is looked up, e.g. "Order.Field" queries VAR_ID
          // "Order"; the full dotted id is then returned as the value instead of the stored one.
          varId = variableIdentity.Id.Substring(0, indexMultiple);
          isRecordIdVariable = true;
        }
        else
        {
          varId = variableIdentity.Id;
        }

        dbAccess.AddInParameter(cmd, "@VarId", System.Data.DbType.String, varId);

        using (DatabaseReader dr = dbAccess.ExecuteReader(cmd))
        {
          if (dr.Read())
          {
            retVariable = new VariableSummary();
            retVariable.VariableType = (VariableType)Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
            // For a record id or surrogate key (variable id followed by . and the field name)
            // the full id is returned as the value, otherwise the stored variable value is used
            object value = dr.GetColumnValue(1);
            if (isRecordIdVariable)
            {
              retVariable.Value = variableIdentity.Id;
            }
            else
            {
              retVariable.Value = value;
            }
            retVariable.Identity.DisplayName = Convert.ToString(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
          }
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.FETCH_FAILED_VAR_DETAILS, ex);
      }

      // Null when no row matches; any error comes back wrapped as FETCH_FAILED_VAR_DETAILS.
      return retVariable;
    }

    /// <summary>
    /// This method has the logic to fetch variable value from the supplied variable id
    /// </summary>
    /// <param name="variableInfo">The structure to read variable details</param>
    /// <param name="dataFormat">The data format</param>
    /// <param name="processName">The name of the process</param>
    /// <param name="validateExistingValue">Indicates if value needs to be validated</param>
    /// <param name="isLiveDB">Indicates the database to use</param>
    /// <param name="update">Will indicate if update call check for invalid characters in variable</param>
    /// <param name="ownerProcessIdentity">Identity of the owner process</param>
    /// <param name="recursiveCall">Recursive call</param>
    /// <param name="inMemoryVars">In-memory job variables</param>
    /// <returns>The variable and its details</returns>
    [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "needed")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "needed")]
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "dataFormat", Justification = "Need to remove dataFormat")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "needed")]
    private VariableSummary InternalGetVariableValue(RetrieveVariableValue variableInfo, DataFormat dataFormat, string processName, bool validateExistingValue = true, bool isLiveDB = true, bool update = false, ProcessIdentity ownerProcessIdentity = null, bool recursiveCall = false, JobVariableCollection inMemoryVars = null)
    {
      ArgumentValidator.ValidateForNotNull("variableInfo", variableInfo);
      ArgumentValidator.ValidateForNotNull("variableIdentity", variableInfo.SimpleVariable.Identity);
      DatabaseAccessor dbAccess = null;
      DatabaseCommand cmd = null;
      string varId = variableInfo.SimpleVariable.Identity.Id;
      string processDefnId = string.Empty;
      string processRepositoryId = string.Empty;
      short namespaceId = 0;
      string varIdWithoutScope = varId;
      if (variableInfo.CheckForField)
      {
        // May rewrite varId, and reports the namespace and process definition id it finds.
        JobVariableProcessor.ProcessPotentialDataBackboneId(ref varId, ref namespaceId, ref processDefnId);

        // check for the configOp variable.
        // and the reason to skip that is because the configOp variables have additional @ yield from their name.
        // for eg:  PX_CfgFlg_PY_DECISION_chk_1@configOp@true
        if (namespaceId != (short)VariableType.ExternalProcessVariableId)
        {
          JobVariableProcessor.ProcessPotentialFieldId(variableInfo.SimpleVariable.BaseVariableType, ref varId, ref processDefnId);
        }
      }

      // A supplied inMemoryVars, or an id already present in ParentVariablesSummary, skips the
      // database entirely; InternalReadVariableValue then gets a null reader and must resolve the
      // value from memory.
      bool isVariableExists = (variableInfo.ParentVariablesSummary != null && variableInfo.ParentVariablesSummary.ContainsKey(varId)) || inMemoryVars !=null;
      // The in-memory check above uses the id with its @ scope marks, while the query uses
      // underscores, e.g. "A@B" is queried as "A_B". Keep this replace after that check.
      varId = varId.Replace("@", "_");
      VariableSummary retVariable = null;
      string sql = string.Empty;

      //get from the database/
      try
      {
        if (!isVariableExists)
        {
          if (isLiveDB)
          {
            bool hasCategoryIdCond = !string.IsNullOrEmpty(variableInfo.CategoryId);
            dbAccess = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Staging);
            sql = " SELECT VAR_TYPE, DYNAMIC, VAR_VALUE, DISPLAY_NAME,IS_SECURE \r\n                                FROM VARIABLE WITH (NOLOCK)\r\n                                WHERE OWNER_ID = @OwnerId AND VAR_ID = @VarId AND VERSION = @Version AND VAR_TYPE !=@XmlExpression";

            if (hasCategoryIdCond)
            {
              sql += " AND CATEGORY_ID = @CategoryId";
            }

            cmd = dbAccess.GetSqlStringCommand(sql);
            if (hasCategoryIdCond)
            {
              dbAccess.AddInParameter(cmd, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(variableInfo.CategoryId));
            }
          }
          else
          {
            dbAccess = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.Staging);
            // The archive query has no IS_SECURE column and ignores CategoryId, so the reader
            // passed on has four columns here and five for the live database.
            sql = " SELECT VAR_TYPE, DYNAMIC, VAR_VALUE, DISPLAY_NAME \r\n                                FROM FINISHED_JOB_VARIABLE WITH (NOLOCK)\r\n                                WHERE OWNER_ID = @OwnerId AND VAR_ID = @VarId AND VERSION = @Version AND VAR_TYPE !=@XmlExpression";
            cmd = dbAccess.GetSqlStringCommand(sql);
          }

          dbAccess.AddInParameter(cmd, "@OwnerId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(variableInfo.SimpleVariable.Identity.OwnerId));
          dbAccess.AddInParameter(cmd, "@VarId", System.Data.DbType.String, varId);
          dbAccess.AddInParameter(cmd, "@Version", System.Data.DbType.Decimal, variableInfo.SimpleVariable.Identity.Version);
          // Rows of type XmlExpression never match, so this method does not return an
          // XmlExpression variable.
          dbAccess.AddInParameter(cmd, "@XmlExpression", System.Data.DbType.Int16, VariableType.XmlExpression);
          using (DatabaseReader dr = dbAccess.ExecuteReader(cmd))
          { 
            // Only the first matching row is used.
            if (dr.Read())
            {
              retVariable = InternalReadVariableValue(dr, variableInfo, processName,  validateExistingValue,  isLiveDB,  update,  varId, varIdWithoutScope, processDefnId, processRepositoryId, ownerProcessIdentity, recursiveCall, getValuesFromMemory: false, inMemoryVars: inMemoryVars);
            }
            else if (variableInfo.AbortOnError)
            {
              throw ExceptionHandler.CreateUserException(ErrorCode.FETCH_FAILED_VAR, null);
            }
          }
        }
        else
        {
          retVariable = InternalReadVariableValue(null, variableInfo, processName, validateExistingValue, isLiveDB, update, varId, varIdWithoutScope, processDefnId, processRepositoryId, ownerProcessIdentity, recursiveCall, getValuesFromMemory: true, inMemoryVars: inMemoryVars);
        }

        if (retVariable != null)
        {
          // Retrieve the complex variable for the variable
          if (retVariable.VariableType == VariableType.ComplexVariable)
          {
            variableInfo.ComplexVariable = new ComplexVariable();
            variableInfo.ComplexVariable.Identity = new VariableIdentity();
            variableInfo.ComplexVariable.Identity.OwnerId = variableInfo.SimpleVariable.Identity.OwnerId;
            variableInfo.ComplexVariable.Identity.Version = variableInfo.SimpleVariable.Identity.Version;
            variableInfo.ComplexVariable.Identity.Id = variableInfo.SimpleVariable.Identity.Id;
            variableInfo.ComplexVariable.ProcessSummary = variableInfo.ProcessSummary;
            variableInfo.ComplexVariable.Value = retVariable.Value;

            //Construct the complex variable items
            this.ConstructComplexVariableArray(variableInfo);

            // Set the complex item array string on the variable
            retVariable.Value = variableInfo.ComplexVariable.ComplexValue;
          }

          // Retrieve the Json Expression variable for the variable
          if (retVariable.VariableType == VariableType.JsonExpression && variableInfo.EvaluateJsonExpression)
          {
            Variable jsonExpressionVariable = new Variable();
            jsonExpressionVariable.Identity = retVariable.Identity;
            jsonExpressionVariable.Value = retVariable.Value;

            VariableSummary resolvedExpression = EvaluateAndGetJsonExpressionVariableValue(jsonExpressionVariable, variableInfo.ProcessSummary.Identity, variableInfo.SimpleVariable.Identity.OwnerId, variableInfo.SimpleVariable.Identity.Version);

            // Set the Json Expression variable properties
            retVariable.VariableType = resolvedExpression.VariableType;
            retVariable.Value = resolvedExpression.Value;
          }
        }
      }
      catch (UserException ex)
      {
        // A UserException is swallowed only when AbortOnError is off and the code is neither
        // FETCH_FAILED_DATA_REC nor VAR_NOT_FOUND; the method then returns whatever retVariable
        // held, possibly null.
        if (variableInfo.AbortOnError || ex.ErrorCode == ErrorCode.FETCH_FAILED_DATA_REC || ex.ErrorCode == ErrorCode.VAR_NOT_FOUND)
        {
          throw;
        }
      }
      catch (DbException ex)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.FETCH_FAILED_VAR_DETAILS, ex);
      }

      // Reversing the value replace operation, as the object is unchanged.
      variableInfo.SimpleVariable.Identity.Id = varIdWithoutScope;
      
      return retVariable;
    }

    /// <summary>
    /// This method has the logic to process field variable having underscore and then using that replaced variable to get value
    /// </summary>
    /// <param name="variableInfo">The structure to read variable details</param>
    /// <param name="dataFormat">The data format</param>
    /// <param name="processName">The name of the process</param>
    /// <param name="validateExistingValue">Indicates if value needs to be validated</param>
    /// <param name="isLiveDB">Indicates the database to use</param>
    /// <param name="update">Will indicate if update call check for invalid characters in variable</param>
    /// <param name="ownerProcessIdentity">Identity of the owner process</param>
    /// <returns>The variable and its details</returns>
    private VariableSummary ProcessFieldVariableWithUnderscore(RetrieveVariableValue variableInfo, DataFormat dataFormat, string processName, bool validateExistingValue, bool isLiveDB, bool update, ProcessIdentity ownerProcessIdentity)
    {
      VariableSummary retVariable = null;
      bool isRecursiveCall = true;

      // GetValues will have the logic to detect fields beginning with extP@ for eg: PX_xyz_PY_sss, hence replacing _ by @ will not work. 
      // so checking if EPV is false
      // And on the other end if we have Number@ varName then the underscore logic need not work as this is not an underscore scenario
      int scopeCount = variableInfo.SimpleVariable.Identity.Id.Count(f => f == '@');
      // Ids that already carry an @ scope skip this plain lookup. The first attempt reads the id
      // exactly as given with field processing off; the flag is then restored so the caller sees
      // its original setting.
      if (variableInfo.CheckForField && scopeCount == 0)
      {
        variableInfo.CheckForField = false;
        // isRecursiveCall lands on the recursiveCall parameter, marking this as a nested lookup.
        retVariable = InternalGetVariableValue(variableInfo, dataFormat, processName, validateExistingValue, isLiveDB, update, ownerProcessIdentity, isRecursiveCall);
        variableInfo.CheckForField = true;

        if (retVariable == null)
        {
          // Every underscore becomes a scope mark, e.g. "A_B_C" becomes "A@B@C", before the next
          // step.
          variableInfo.SimpleVariable.Identity.Id = variableInfo.SimpleVariable.Identity.Id.Replace("_", "@");
        }
      }

      if (retVariable == null)
      {
        // Check if more than one @ is present, that means this is more than 1 level, we need to replace last locatio of @ from right side with _
        if (variableInfo.SimpleVariable.Identity.Id.Count(f => f == '@') > 1)
        {
          int index = variableInfo.SimpleVariable.Identity.Id.LastIndexOf("@", StringComparison.OrdinalIgnoreCase);
          variableInfo.SimpleVariable.Identity.Id = variableInfo.SimpleVariable.Identity.Id.Remove(index, 1).Insert(index, "_");
          retVariable = InternalGetVariableValue(variableInfo, dataFormat, processName, validateExistingValue, isLiveDB, update, ownerProcessIdentity, isRecursiveCall);
        }
      }
      return retVariable;
    }
    #endregion
  }
}
