/*
 * Inserts variables into the VARIABLE, XML_EXPRESSION and VARIABLE_MEMBERS tables for jobs and
 * processes, and copies a process's variables to a job. Each write builds a parameterized SQL
 * command through a DatabaseAccessor, binds string ids as binary through BinaryConverter, and runs
 * it with ExecuteNonQuery. A primary key violation is handled by flags rather than always failing:
 * it may be rethrown, reported as a type clash in the returned summaries, or turned into an update
 * of the stored row. The collection methods loop over their input and keep only non-null per-item
 * results, and the short overloads forward to fuller ones with fixed default flags.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class VariableCommonRepository : BaseRepository, IVariableRepository
    {
        #region IVariableRepository Methods

        #region IOldVariableRepository Members

        /// <summary>
        /// Inserts one VARIABLE row per variable for a job and returns only the duplicates whose
        /// stored type differs from the incoming one. The flags decide the owner of each row
        /// (useVariableOwnerId), whether a duplicate key is fatal (ignoreDuplicates), whether
        /// duplicates are compared by type (checkForTypeClashes), and whether duplicate DataSet or
        /// DataTable values are overwritten (upgradeJob).
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok for now")]
        public VariableSummaryCollection AddJobVariables(JobIdentity jobIdentity, VariableCollection variables,  bool useVariableOwnerId, bool ignoreDuplicates, bool checkForTypeClashes, bool upgradeJob)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("variables", variables);
            VariableSummaryCollection results = new VariableSummaryCollection();
            string sql = string.Empty;
            // Holds the value bound to the DYNAMIC column, 1 for Dynamic variables and 0
            // otherwise. It is reset for each variable at the top of the loop.
            short dynamic = 0;
            try
            {
                // A single accessor serves every insert in the loop, and each variable still gets
                // its own command.
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Undefined);
                foreach (Variable variable in variables)
                {
                    // Variables of this type are skipped entirely, so no row is written and
                    // nothing is added to the results.
                    if (variable.VariableType != VariableType.ProcessHeader_DO_NOT_USE)
                    {
                        // The caller's Dynamic flag is overwritten from the type. For example, a
                        // variable of type Dynamic ends with Dynamic true and DYNAMIC 1, and any
                        // other type ends with false and 0.
                        variable.Dynamic = false;
                        dynamic = Convert.ToInt16(0);
                        if (variable.VariableType == VariableType.Dynamic)
                        {
                            variable.Dynamic = true;
                            dynamic = Convert.ToInt16(1);
                        }
                        // Runs before the parameters are bound, so whatever Value holds after this
                        // call is the value that is inserted.
                        PopulateVariableValue(variable);
                        sql = "INSERT INTO VARIABLE (OWNER_ID, ENTITY_ID, VAR_ID, VERSION, VAR_TYPE, VAR_VALUE, DISPLAY_NAME, DYNAMIC,IS_SECURE) " +
                                "        VALUES(@OwnerId, @EntityId, @VarId, @Version, @VarType, @VarValue, @DisplayName, @Dynamic,@IsSecure)";

                        // An empty display name falls back to the variable id. This changes the
                        // caller's variable object, not only the stored row.
                        if (string.IsNullOrEmpty(variable.Identity.DisplayName))
                        {
                            variable.Identity.DisplayName = variable.Identity.Id;
                        }
                        DatabaseCommand cmd = accessor.GetSqlStringCommand(sql);
                        // Chooses the row key. With the flag set, the row keeps the variable's own
                        // owner id and version. Otherwise it is stored under the job id with
                        // version 0.
                        if (useVariableOwnerId)
                        {
                            accessor.AddInParameter(cmd, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(variable.Identity.OwnerId));
                            accessor.AddInParameter(cmd, "@Version", DbType.Decimal, variable.Identity.Version);
                        }
                        else
                        {
                            accessor.AddInParameter(cmd, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                            accessor.AddInParameter(cmd, "@Version", DbType.Decimal, 0);
                        }
                        // ENTITY_ID is the same fixed literal for every row this method writes.
                        accessor.AddInParameter(cmd, "@EntityId", DbType.Binary, BinaryConverter.ConvertStringToByte("4FEE4E069417475DAC5D2C2E5C95CA49"));

                        accessor.AddInParameter(cmd, "@VarId", DbType.String, variable.Identity.Id);
                        // IS_SECURE is always written as false here.
                        accessor.AddInParameter(cmd, "@IsSecure", DbType.Boolean, 0);
                        // VAR_TYPE stores the numeric value of the enum, converted to a 16-bit
                        // integer.
                        accessor.AddInParameter(cmd, "@VarType", DbType.Int16, Convert.ToInt16(variable.VariableType, CultureInfo.InvariantCulture));
                        // A null value is bound as DBNull so the column receives SQL NULL.
                        if (variable.Value != null)
                        {
                            accessor.AddInParameter(cmd, "@VarValue", DbType.String, variable.Value);
                        }
                        else
                        {
                            accessor.AddInParameter(cmd, "@VarValue", DbType.String, DBNull.Value);
                        }

                        accessor.AddInParameter(cmd, "@Dynamic", DbType.Int16, dynamic);
                        accessor.AddInParameter(cmd, "@DisplayName", DbType.String, variable.Identity.DisplayName);
                        try
                        {
                            accessor.ExecuteNonQuery(cmd);
                        }
                        catch (DbException ex)
                        {
                            // Only primary key violations are handled here. Any other database
                            // error is rethrown and then wrapped by the outer catch, which stops
                            // the loop.
                            if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.Undefined))
                            {
                                // When duplicates are not ignored, the first duplicate rethrows.
                                // The outer catch wraps it, and the remaining variables are not
                                // inserted.
                                if (!ignoreDuplicates)
                                {
                                    throw;
                                }

                                // The summary is added to the results only when
                                // CheckIfVarTypeIsTheSame returns false for the row stored under
                                // the job id. No other path adds anything to the results.
                                if (checkForTypeClashes)
                                {
                                    VariableSummary variableSummaryModel = new VariableSummary();
                                    variableSummaryModel = variable.ConvertVariableToVariableSummary(variable);
                                    
                                    if (!CheckIfVarTypeIsTheSame(jobIdentity.Id, variableSummaryModel))
                                    {
                                        results.Add(variableSummaryModel);
                                    }

                                }
                                // For a job upgrade, a duplicate DataSet or DataTable variable has
                                // its stored value replaced with the incoming one. This can happen
                                // whether or not it was also reported as a type clash.
                                if (((variable.VariableType == VariableType.DataSet) || (variable.VariableType == VariableType.DataTable))
                                    & upgradeJob)
                                {
                                    // Builds a minimal variable that carries only the id, owner,
                                    // version, value and type that the update needs.
                                    UpdateVariableValue updateVariableValue = new UpdateVariableValue();
                                    updateVariableValue.SimpleVariable = new Variable();
                                    updateVariableValue.SimpleVariable.Identity = new VariableIdentity();
                                    updateVariableValue.SimpleVariable.Identity.Id = variable.Identity.Id;
                                    // The update targets the same owner id that the insert used.
                                    updateVariableValue.SimpleVariable.Identity.OwnerId = useVariableOwnerId ? variable.Identity.OwnerId : jobIdentity.Id;
                                    updateVariableValue.SimpleVariable.Value = variable.Value;
                                    updateVariableValue.SimpleVariable.VariableType = variable.VariableType;
                                    if (useVariableOwnerId)
                                    {
                                        updateVariableValue.SimpleVariable.Identity.Version = variable.Identity.Version;
                                    }
                                    else
                                    {
                                        updateVariableValue.SimpleVariable.Identity.Version = 0;
                                    }
                                    this.InternalUpdateVariableValue(updateVariableValue, null, false, 0, true);
                                }
                            }
                            else { throw; }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Every exception raised in the loop, including the rethrown database errors,
                // leaves as a system exception with ErrorCode.DatabaseError.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
            }

            return results;
        }
        #endregion IOldVariableRepository Members

        /// <summary>
        /// Hands the groupings to the process repository and returns its duplicate report. Only
        /// database exceptions are wrapped; any other exception passes through unchanged.
        /// </summary>
        public ProcessImportDuplicateItemCollection AddDataGroupings(ProcessIdentity processIdentity, GroupingCollection groupingCollection)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("groupingCollection", groupingCollection);
            
            try
            {
                IProcessRepository repository = RepositoryFactory.CreateProcessRepository();
                return repository.AddProcessGroupings(processIdentity, groupingCollection);

            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Adds each summary through AddVariableData with skinning support off, forwarding the
        /// import, overwrite and import-result arguments. Only non-null results are collected, so
        /// the returned collection can be empty even when every item was written.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Based on the Overwrite flag we update the Server Variable value during spapackage import")]
        public VariableSummaryCollection AddServerSimpleVariables(ProcessIdentity processIdentity, VariableSummaryCollection variableCollection, bool isImport, bool overwrite = false, SpaPackageImportResult spaPackageImportResult = null)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("variables", variableCollection);
            VariableSummaryCollection results = new VariableSummaryCollection();
            foreach (VariableSummary variableSummary in variableCollection)
            {
                VariableSummary result = AddVariableData(processIdentity, variableSummary, isImport, false, overwrite, spaPackageImportResult);
                if (result != null)
                {
                    results.Add(result);
                }
            }
            return results;
        }

        /// <summary>
        /// Tries each variable as an XML expression. When that call returns null, the variable is
        /// also converted to a summary and stored as a server variable.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        public VariableSummaryCollection AddServerXmlExpressionVariables(ProcessIdentity processIdentity, VariableCollection variableCollection, bool isImport, bool overwrite = false, SpaPackageImportResult spaPackageImportResult = null)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("variables", variableCollection);
            VariableSummaryCollection results = new VariableSummaryCollection();
            foreach (Variable variable in variableCollection)
            {
                // The as-cast leaves xmlExpressionVariable null for any variable that is not an
                // XmlExpressionVariable.
                XmlExpressionVariable xmlExpressionVariable = variable as XmlExpressionVariable;
                VariableSummary result = AddXmlExpressionVariable(processIdentity, xmlExpressionVariable, isImport, overwrite, spaPackageImportResult);
                // A non-null result is a duplicate with a differing type found during import. That
                // variable is only reported and is not also written as a server variable.
                if (result != null)
                {
                    results.Add(result);
                }
                else
                {
                    //variable converted to summary and added as server variable
                    VariableSummary variableSummary = variable.ConvertVariableToVariableSummary(variable);
                    // A summary with no category, or with a blank category id, gets a fixed
                    // default category id before it is stored.
                    if (variableSummary.Category == null || string.IsNullOrWhiteSpace(variableSummary.Category.Id))
                    {
                        variableSummary.Category = new CategoryIdentity { Id = "201F370CA5164F76ADDD8EEEFF666AF7" };
                    }
                    // This write uses the variable's own ProcessSummary identity and skinning flag
                    // rather than processIdentity, and its outcome is not added to the results.
                    AddVariableData(variable.ProcessSummary.Identity, variableSummary, variable.ProcessSummary.SupportsSkinning);
                }
            }
            return results;
        }

        /// <summary>
        /// Adds each variable through AddComplexVariable and collects the non-null summaries that
        /// come back.
        /// </summary>
        public VariableSummaryCollection AddServerComplexVariables(ProcessIdentity processIdentity, VariableCollection variableCollection, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("variables", variableCollection);
            VariableSummaryCollection results = new VariableSummaryCollection();

            foreach (Variable variable in variableCollection)
            {
                // The as-cast yields null for any variable that is not a ComplexVariable.
                ComplexVariable complexVariable = variable as ComplexVariable;
                VariableSummary result = AddComplexVariable(complexVariable, processIdentity, isImport);
                if (result != null)
                {
                    results.Add(result);
                }
            }
            return results;
        }

        /// <summary>
        /// Convenience overload that stores a summary outside an import: isImport and overwrite are
        /// false and no import result is passed. Only supportSkin is taken from the caller.
        /// </summary>
        public void AddVariableData(ProcessIdentity processIdentity, VariableSummary variableSummary, bool supportSkin)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("variableSummary", variableSummary);
            AddVariableData(processIdentity, variableSummary, false, supportSkin, false, null);
        }

        /// <summary>
        /// Non-import overload that discards the returned summary, so a duplicate key without
        /// import is neither reported nor rethrown.
        /// </summary>
        public void AddXmlExpressionVariable(ProcessIdentity processIdentity, XmlExpressionVariable xmlExpressionVariable)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("xmlExpressionVariable", xmlExpressionVariable);
            AddXmlExpressionVariable(processIdentity, xmlExpressionVariable, false);
        }

        /// <summary>
        /// Inserts one XML_EXPRESSION row keyed by the process id and version. It returns the
        /// incoming variable as a summary only when the key already exists during import and the
        /// stored type differs; in every other case it returns null.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        public VariableSummary AddXmlExpressionVariable(ProcessIdentity processIdentity, XmlExpressionVariable xmlExpressionVariable, bool isImport, bool overWrite = false, SpaPackageImportResult spaPackageImportResult = null)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("xmlExpressionVariable", xmlExpressionVariable);
            VariableSummary simpleVariableType = null;

            // Rollback bookkeeping needs both this server setting and a rollback log from the
            // import result. A null import result leaves rollbackLog null, which turns the
            // bookkeeping off.
            bool solutionDbRollbackEnabled = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback;
            RollbackLog rollbackLog = spaPackageImportResult?.RollbackLog;

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Undefined);
                string sql = "INSERT INTO XML_EXPRESSION\r\n\t\t\t\t\t\t\t\t(OWNER_ID, VERSION, EXPRESSION_ID, VAR_ID, XML_EXPRESSION, EXPRESSION_TYPE, NAMESPACE, RESULT_FORMAT, USE_SCHEMA, SCHEMA_TEXT,SCHEMA_VAR_ID)\r\n\t\t\t\t\t\t\t\tVALUES \r\n                                (@PROCESSID, @VERSION, @EXPRESSIONID,@VARID, @XMLEXPRESSION, @EXPRESSIONTYPE, @NAMESPACE, @RESULTFORMAT, @USESCHEMA, @SCHEMATEXT, @SCHEMAVARID)";

                DatabaseCommand cmd = accessor.GetSqlStringCommand(sql);

                // The process id is bound as binary and the process version as decimal. Together
                // with the expression id they key the row, which is why a repeated id can raise a
                // primary key violation.
                accessor.AddInParameter(cmd, "@PROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                accessor.AddInParameter(cmd, "@VERSION", DbType.Decimal, processIdentity.Version);
                accessor.AddInParameter(cmd, "@EXPRESSIONID", DbType.String, xmlExpressionVariable.Identity.Id);
                accessor.AddInParameter(cmd, "@VARID", DbType.String, xmlExpressionVariable.Expression.SourceVariable.Id);
                accessor.AddInParameter(cmd, "@XMLEXPRESSION", DbType.String, xmlExpressionVariable.Expression.ExpressionText);
                accessor.AddInParameter(cmd, "@EXPRESSIONTYPE", DbType.Int16, xmlExpressionVariable.Expression.ExpressionType);
                accessor.AddInParameter(cmd, "@NAMESPACE", DbType.String, xmlExpressionVariable.Expression.NamespaceBindings);
                accessor.AddInParameter(cmd, "@RESULTFORMAT", DbType.Int16, Convert.ToInt16(xmlExpressionVariable.ReturnType, CultureInfo.InvariantCulture));
                accessor.AddInParameter(cmd, "@USESCHEMA", DbType.Int16, xmlExpressionVariable.Expression.UseSchema);
                accessor.AddInParameter(cmd, "@SCHEMATEXT", DbType.String, xmlExpressionVariable.Expression.SchemaText);
                // An empty schema variable id is bound as null rather than as an empty string.
                if (string.IsNullOrEmpty(xmlExpressionVariable.Expression.SchemaVariable.Id))
                {
                    accessor.AddInParameter(cmd, "@SCHEMAVARID", DbType.String, null);
                }
                else
                {
                    accessor.AddInParameter(cmd, "@SCHEMAVARID", DbType.String, xmlExpressionVariable.Expression.SchemaVariable.Id);
                }

                try
                {
                    accessor.ExecuteNonQuery(cmd);

                    // After a successful insert during an import with rollback on, the matching
                    // entry in the log's new server variables is found by id. Its identity is
                    // copied onto the XML variable, the type is set to ComplexAsXml, and the
                    // variable is stored as that entry's value.
                    if (isImport && solutionDbRollbackEnabled && rollbackLog != null)
                    {
                        // InitializeNewItems is called before NewItems is searched.
                        rollbackLog.InitializeNewItems();
                        var xmlVariableNewItems = rollbackLog.NewItems.ServerVariables.FirstOrDefault(item => item.Identity.Id == xmlExpressionVariable.Identity.Id);
                        xmlExpressionVariable.Identity = xmlVariableNewItems.Identity;
                        xmlExpressionVariable.VariableType = VariableType.ComplexAsXml;
                        xmlVariableNewItems.Value = xmlExpressionVariable;
                    }

                }
                catch (DbException ex)
                {
                    // A primary key violation outside an import falls through without any action,
                    // so the existing row stays and the method returns null.
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.Undefined))
                    {
                        if (isImport)
                        {
                            VariableSummary incomingUpdateVariable = new VariableSummary();
                            incomingUpdateVariable = xmlExpressionVariable.ConvertVariableToVariableSummary(xmlExpressionVariable);

                            //If the existing variable has a different type, return it for the user to resolve during import
                            if (!CheckIfVarTypeIsTheSame(processIdentity.Id, incomingUpdateVariable))
                            {
                                simpleVariableType = incomingUpdateVariable;
                            }

                            // With overwrite set, the stored expression is updated even when its
                            // type clashed. A clash is still returned so the caller can see it.
                            if (overWrite)
                            {
                                bool isSolutionDbRollbackEnabled = solutionDbRollbackEnabled && rollbackLog != null;
                                // The rollback log is passed by reference, so the update can
                                // replace the log this method holds.
                                UpdateXmlExpressionVariable(processIdentity, xmlExpressionVariable, isSolutionDbRollbackEnabled, ref rollbackLog);
                            }
                        }
                    }
                    else if (isImport && spaPackageImportResult != null)
                    {
                        AddImportPackageServerVariableError(spaPackageImportResult, false, xmlExpressionVariable.Identity.Id, xmlExpressionVariable.Identity.DisplayName, ex.Message);
                    }
                    else { throw; }

                }
            }
            catch (DbException e)
            {
                // Only database exceptions are wrapped here, so other exceptions from this method
                // propagate unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
            }
            return simpleVariableType;
        }

        /// <summary>
        /// Non-import overload; the returned summary is discarded.
        /// </summary>
        public void AddComplexVariable(ComplexVariable complexVariable, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("complexVariable", complexVariable);
            AddComplexVariable(complexVariable, processIdentity, false);
        }


        /// <summary>
        /// Stores a complex variable in one of two ways, chosen by the process version. At version
        /// 0 with a category, only a header row of type Complex is written through AddVariableData.
        /// At a non-zero version, only the grid cells are written to VARIABLE_MEMBERS.
        /// </summary>
        public VariableSummary AddComplexVariable(ComplexVariable complexVariable, ProcessIdentity processIdentity, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("complexVariable", complexVariable);
            // Remains null on the member-row path, since only the header path produces a summary.
            VariableSummary result = null;

            try
            {
                // The two branches test opposite versions, so one call never does both. For
                // example, version 0 with a category writes the header only, version 3 writes
                // cells only, and version 0 without a category writes nothing.
                if (complexVariable.Category != null && !string.IsNullOrEmpty(complexVariable.Category.Id) && processIdentity.Version == 0)
                {
                    VariableSummary variableModel = new VariableSummary();
                    variableModel.Identity = complexVariable.Identity;
                    variableModel.Grouping = complexVariable.Grouping;
                    variableModel.VariableType = VariableType.Complex;
                    variableModel.Category = complexVariable.Category;
                    variableModel.Value = null;
                    variableModel.Dynamic = complexVariable.Dynamic;
                    result = AddVariableData(processIdentity, variableModel, isImport, false, false, null);
                }
                if (complexVariable.ComplexValue != null && processIdentity.Version != 0)
                {
                    // Positions are zero-based. The row index grows once per row and the column
                    // index restarts at each row, so a grid of two rows and three cells is stored
                    // at positions (0,0) through (1,2).
                    int rowPosition = 0;

                    int colPosition;
                    foreach (ComplexVariableRow row in complexVariable.ComplexValue.Rows)
                    {
                        colPosition = 0;
                        foreach (ComplexVariableCell cell in row.Cells)
                        {
                            // Each cell gets its own accessor and command and is inserted
                            // separately.
                            DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Undefined);

                            string sql = "INSERT INTO VARIABLE_MEMBERS (OWNER_ID,VAR_ID,VERSION,ROW_POSITION, COLUMN_POSITION, MEM_VAR_OWNER_ID, MEM_VAR_VERSION, MEM_VAR_ID, MEMBER_TYPE, MEM_VAR_VALUE, DISPLAY_NAME)\r\n\t\t\t\t\t\t\t\t\tVALUES (@PROCESSID, @VARIABLEID, @VERSION, @ROWPOSITION, @COLPOSITION, @MEMVAROWNERID, @MEMVARVERSION, @MEMVARID, @MEMBERTYPE, @MEMVARVALUE, @DISPLAYNAME)";

                            DatabaseCommand cmd = accessor.GetSqlStringCommand(sql);

                            accessor.AddInParameter(cmd, "@PROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                            accessor.AddInParameter(cmd, "@VARIABLEID", DbType.String, complexVariable.Identity.Id);
                            accessor.AddInParameter(cmd, "@VERSION", DbType.Decimal, processIdentity.Version);
                            accessor.AddInParameter(cmd, "@ROWPOSITION", DbType.Int16, rowPosition);
                            accessor.AddInParameter(cmd, "@COLPOSITION", DbType.Int16, colPosition);
                            accessor.AddInParameter(cmd, "@DISPLAYNAME", DbType.String, cell.ColumnDisplayName);

                            if (cell.MappedVariable != null)
                            {
                                accessor.AddInParameter(cmd, "@MEMVAROWNERID", DbType.Binary, BinaryConverter.ConvertStringToByte(cell.MappedVariable.OwnerId));
                                // A cell that maps to a variable of the same process takes the
                                // process version. This changes the cell object itself.
                                if (cell.MappedVariable.OwnerId == processIdentity.Id)
                                {
                                    cell.MappedVariable.Version = processIdentity.Version;
                                }
                                // A mapped version of 0 is stored as 0, and any other version is
                                // replaced by the process version. For example, a mapped version
                                // of 5 in process version 3 is stored as 3.
                                if (cell.MappedVariable.Version == 0)
                                {
                                    accessor.AddInParameter(cmd, "@MEMVARVERSION", DbType.Decimal, cell.MappedVariable.Version);
                                }
                                else
                                {
                                    accessor.AddInParameter(cmd, "@MEMVARVERSION", DbType.Decimal, processIdentity.Version);
                                }
                                accessor.AddInParameter(cmd, "@MEMVARID", DbType.String, cell.MappedVariable.Id);
                            }
                            else
                            {
                                // An unmapped cell stores the bytes converted from an empty owner
                                // id, version 0 and a null member id.
                                accessor.AddInParameter(cmd, "@MEMVAROWNERID", DbType.Binary, BinaryConverter.ConvertStringToByte(string.Empty));
                                accessor.AddInParameter(cmd, "@MEMVARVERSION", DbType.Decimal, 0);
                                accessor.AddInParameter(cmd, "@MEMVARID", DbType.String, null);
                            }
                            accessor.AddInParameter(cmd, "@MEMBERTYPE", DbType.Int16, Convert.ToInt16(cell.VariableType, CultureInfo.InvariantCulture));

                            // The explicit value is converted with the UTC date format, and the
                            // converted value is written back into the cell before it is bound.
                            cell.ExplicitValue = VariableConverter.ConvertToUniversalTime(cell.ExplicitValue, VariableDateFormat.UTCDate);
                            if (cell.ExplicitValue != null)
                            {
                                accessor.AddInParameter(cmd, "@MEMVARVALUE", DbType.String, cell.ExplicitValue);
                            }
                            else
                            {
                                accessor.AddInParameter(cmd, "@MEMVARVALUE", DbType.String, null);
                            }
                            // A failure on any cell is wrapped at the catch below. Cells inserted
                            // before it are not removed by this method.
                            accessor.ExecuteNonQuery(cmd);
                            colPosition += 1;
                        }
                        rowPosition += 1;
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
            }
            return result;
        }

        /// <summary>
        /// Converts the variable to a summary and stores it through AddVariableData with skinning
        /// support off. Only database exceptions are wrapped.
        /// </summary>
        public void AddSimpleVariable(Variable simpleVariable, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("simpleVariable", simpleVariable);

            try
            {
                VariableSummary variableSummary = new VariableSummary();
                variableSummary = simpleVariable.ConvertVariableToVariableSummary(simpleVariable);

                AddVariableData(processIdentity, variableSummary, false);

            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
            }
        }
        #region IVariableRepository Members

        /// <summary>
        /// Copies the variables of one process version to a job in a single INSERT ... SELECT
        /// statement. The copies are owned by the job at version 0, with IS_SECURE false.
        /// </summary>
        public void CreateJobVariables(string jobId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Undefined);
                // Dynamic variables are left out, and so is any VAR_ID the job already has.
                // Running this again therefore adds only ids that are still missing, and ENTITY_ID
                // and DYNAMIC are not copied.
                string sql = @"INSERT VARIABLE (OWNER_ID, VAR_ID,  VERSION, VAR_TYPE, VAR_VALUE, DISPLAY_NAME,IS_SECURE)
						SELECT @JobId, VAR_ID,  @ZeroVersion, VAR_TYPE, VAR_VALUE,
						DISPLAY_NAME, @IS_SECURE FROM VARIABLE WHERE OWNER_ID = @OwnerId and
						VERSION = @Version AND VAR_TYPE <> @VarType
						AND VAR_ID NOT IN (SELECT VAR_ID FROM VARIABLE WHERE OWNER_ID = @JobId)";

                DatabaseCommand cmd = accessor.GetSqlStringCommand(sql);

                accessor.AddInParameter(cmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                accessor.AddInParameter(cmd, "@ZeroVersion", DbType.Decimal, 0 /* Version 0 */);
                accessor.AddInParameter(cmd, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // The enum value is bound directly as the type to exclude.
                accessor.AddInParameter(cmd, "@VarType", DbType.Int16, VariableType.Dynamic);
                accessor.AddInParameter(cmd, "@Version", DbType.Decimal, processIdentity.Version);
                accessor.AddInParameter(cmd, "@IS_SECURE", DbType.Boolean, 0);
                accessor.ExecuteNonQuery(cmd);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
            }
        }


        /// <summary>
        /// Forwards to InternalAddVariable and wraps any exception it raises as a database system
        /// exception.
        /// </summary>
        public void AddVariable(Variable variable)
        {
            ArgumentValidator.ValidateForNotNull("variable", variable);
            try
            {
                InternalAddVariable(variable);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
            }
        }

        #endregion
        #endregion
    }
}
