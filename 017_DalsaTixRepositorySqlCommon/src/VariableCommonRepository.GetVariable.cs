/*
 * Reads variable data for processes, cases, jobs and the server from the SQL Server main database,
 * returning display names, XML expression and complex variables, finished-job variable lists,
 * server variables and a variable's owner scope. Each public method checks its arguments, builds a
 * SQL string with parameters through a DatabaseAccessor, reads the result, and rewraps any
 * DbException as a system exception with ErrorCode.UnknownError. Several methods fill a
 * RetrieveVariableValue request object and hand it to other members of this partial class, such as
 * InternalGetXmlExpressionVariable, InternalGetVariableValue, ConstructComplexVariableArray and
 * GetValuesForComplexVariableMembers, which do the detailed lookup or conversion. A version of 0
 * is read either as "the latest BUSINESS_PROCESS version of the owner" or as the literal version
 * 0.0 row, depending on the method.
 */
#region Using directives

using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

using Agility.Common.Validation;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Security;

using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Interfaces.Repository;

using DataEncryptionIV = DalsaTix.Common.Configuration.ApplicationSettings;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// VariableCommonRepository class implements IVariableRepository object
    /// which encapsulates all database functions with respect to variables,
    /// such as GetVariableValue, SetVariableValue, GetXmlExpressionVariable
    /// and SetXmlExpressionVariable
    /// </summary>
    public partial class VariableCommonRepository : BaseRepository, IVariableRepository
    {
        #region Implementation of IVariableRepository interface

        /// <summary>
        /// Get Variable Display Name
        /// </summary>
        /// <param name="variableIdentity">Variable identity</param>
        /// <returns>Variable DisplayName</returns>
        public string GetVariableDisplayName(VariableIdentity variableIdentity)
        {
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);

            // Stays empty when the identity has no Id and no fallback row is found, so callers get
            // an empty string rather than null.
            string variableDisplayName = string.Empty;

            try
            {
                string sqlCommand = string.Empty;

                // An empty Id skips the versioned lookup entirely and goes straight to the version
                // 0.0 fallback below.
                if (string.IsNullOrEmpty(variableIdentity.Id) == false)
                {
                    // Version 0 means the latest version: the subquery takes MAX(VERSION) of the
                    // owning process, so with process versions 1, 2 and 3 the VARIABLE row at
                    // VERSION=3 is read.
                    if (variableIdentity.Version == 0d)
                    {
                        sqlCommand = @"SELECT DISPLAY_NAME FROM VARIABLE WHERE VAR_ID=@VarId AND OWNER_ID=@OwnerId AND VERSION=(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@OwnerId)";
                    }
                    else
                    {
                        sqlCommand = @"SELECT DISPLAY_NAME FROM VARIABLE WHERE VAR_ID=@VarId AND OWNER_ID=@OwnerId AND VERSION=@Version";
                    }
                    // The third argument differs between this call (false) and the fallback call
                    // (true); both calls share the same identity for the @VarId, @OwnerId and
                    // @Version values.
                    variableDisplayName = this.ExecuteSqlToGetDisplayName(sqlCommand, variableIdentity, false);
                }
                // Runs both when the versioned query found no display name and when it was never
                // run, so an unnamed variable in a specific version still picks up the name stored
                // on its version 0.0 row.
                if (string.IsNullOrEmpty(variableDisplayName) == true)
                {
                    // Unlike the first query, this one matches the literal 0.0 row, not the latest
                    // process version, so for a Version of 0 the two queries look at different
                    // rows.
                    sqlCommand = @"SELECT DISPLAY_NAME FROM VARIABLE WHERE VAR_ID=@VarId AND OWNER_ID=@OwnerId AND VERSION=0.0";
                    variableDisplayName = this.ExecuteSqlToGetDisplayName(sqlCommand, variableIdentity, true);
                }
            }
            catch (DbException dbException)
            {
                // Only database errors are rewrapped; other exceptions pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownError, dbException);
            }

            return variableDisplayName ;
        }


        /// <summary>
        /// Get xml expression variable
        /// </summary>
        /// <param name="processIdentity">Process identity</param>
        /// <param name="variableIdentity">Variable identity</param>
        /// <param name="evaluateExpression">evaluateExpression</param>
        /// <returns>XmlExpressionVariable</returns>
        public XmlExpressionVariable GetXmlExpressionVariable(ProcessIdentity processIdentity, VariableIdentity variableIdentity, bool evaluateExpression)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variable Id", variableIdentity.Id);

            // The request object carries every option for the shared XML-expression lookup; only
            // the fields set below are given values here.
            RetrieveVariableValue variable = new RetrieveVariableValue();

            try
            {
                // The process summary is built from the caller's process identity, which is
                // separate from the owner id on the variable identity.
                variable.ProcessSummary = new ProcessSummary(processIdentity);
                variable.XmlExpressionVariable = new XmlExpressionVariable();

                variable.XmlExpressionVariable.Identity = variableIdentity;
                // The type is forced to XmlExpression whatever the caller's identity implies, so
                // the internal lookup treats it as an XML expression.
                variable.XmlExpressionVariable.VariableType = VariableType.XmlExpression;
                variable.EvaluateXmlExpression = evaluateExpression;

                // AbortOnError is fixed to true here, so lookup failures inside the internal call
                // are not tolerated for this public entry point.
                variable.AbortOnError = true;

                // The internal call fills variable.XmlExpressionVariable in place; the object
                // returned below is that same instance with its value filled in.
                InternalGetXmlExpressionVariable(variable, true);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownError, dbException);
            }

            return variable.XmlExpressionVariable;
        }

        /// <summary>
        /// Get Complex Variable Properties
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"
            , Justification = "This is required.")]
        [SuppressMessage ("Microsoft.Design","CA1026:DefaultParametersShouldNotBeUsed"
            , Justification = "ok")]
        public void GetComplexVariable(RetrieveVariableValue variableInfo, bool isJobRuntime = false)
        {
            ArgumentValidator.ValidateForNotNull("Variable", variableInfo);
            ArgumentValidator.ValidateForNotNull("processSummary", variableInfo.ProcessSummary);
            ArgumentValidator.ValidateForNotNull("complexVariable", variableInfo.ComplexVariable);

            string sqlCommand = string.Empty;

            // Reset before the load so that later member-value resolution in this request does not
            // use the job variable list.
            variableInfo.UseJobVariableList = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Column order matters: the reader below reads values by index 0 to 7 in exactly
                // this order.
                sqlCommand = @"	SELECT ROW_POSITION, COLUMN_POSITION,
								MEM_VAR_ID, MEM_VAR_OWNER_ID, MEM_VAR_VERSION, 
								MEM_VAR_VALUE, MEMBER_TYPE, DISPLAY_NAME  
								FROM VARIABLE_MEMBERS 
								WHERE OWNER_ID = @PROCESSID
								AND VAR_ID = @VARID ";

                // The SQL text and the parameter block below test the same conditions, so the two
                // must stay in step when either is changed.
                if (variableInfo.ProcessSummary != null && variableInfo.ProcessSummary.Identity != null
                    && variableInfo.ProcessSummary.Identity.Version == 0d)
                {
                    if (variableInfo.ProcessSummary.AssociatedCase != null)
                    {
                        // Only a version-0 lookup with a non-empty case id uses the latest version
                        // of the process; here @PROCESSID holds the case id, so MAX(VERSION) is
                        // taken over the case's process rows.
                        if (string.IsNullOrEmpty(variableInfo.ProcessSummary.AssociatedCase.CaseId) == false)
                        {
                            sqlCommand += "  AND VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @PROCESSID) ORDER BY ROW_POSITION, COLUMN_POSITION";
                        }
                        else
                        {
                            sqlCommand += " AND VERSION = @Version ORDER BY ROW_POSITION, COLUMN_POSITION";
                        }
                    }
                    else
                    {
                        sqlCommand += " AND VERSION = @Version ORDER BY ROW_POSITION, COLUMN_POSITION";
                    }
                }
                else
                {
                    // Any non-zero process version matches exactly; a version-0 summary without a
                    // case (or with an empty case id) matches the literal version 0 rows.
                    sqlCommand += " AND VERSION = @Version ORDER BY ROW_POSITION, COLUMN_POSITION";
                }

                // Parameters are added after the command is created, so each placeholder named in
                // the final SQL text has a matching value bound below.
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                if (variableInfo.ProcessSummary != null && variableInfo.ProcessSummary.Identity != null)
                {
                    if (variableInfo.ProcessSummary.Identity.Version == 0d)
                    {
                        if (variableInfo.ProcessSummary.AssociatedCase != null)
                        {
                            if (string.IsNullOrEmpty(variableInfo.ProcessSummary.AssociatedCase.CaseId) == false)
                            {
                                // Case ids and process ids are stored as binary, so string ids are
                                // converted to bytes before binding.
                                databaseAccessor.AddInParameter(dbCommand, "@PROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte(variableInfo.ProcessSummary.AssociatedCase.CaseId));
                            }
                            else
                            {
                                databaseAccessor.AddInParameter(dbCommand, "@PROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte(variableInfo.ProcessSummary.Identity.Id));
                            }
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(dbCommand, "@PROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte(variableInfo.ProcessSummary.Identity.Id));
                        }
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(dbCommand, "@PROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte(variableInfo.ProcessSummary.Identity.Id));
                    }
                    // @Version is bound in every branch that uses the process summary, even when
                    // the SQL text uses the MAX(VERSION) subquery and does not reference it.
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, variableInfo.ProcessSummary.Identity.Version);
                }
                else if (variableInfo.ComplexVariable != null && variableInfo.ComplexVariable.Identity != null &&
                    variableInfo.ComplexVariable.Identity.OwnerId != null)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@PROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte(variableInfo.ComplexVariable.Identity.OwnerId));
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, variableInfo.ComplexVariable.Identity.Version);
                }
                // The variable id is bound as a string, unlike the binary owner ids.
                databaseAccessor.AddInParameter(dbCommand, "@VARID", DbType.String, variableInfo.ComplexVariable.Identity.Id);

                // Any value already held is replaced, so calling this twice rebuilds the cell
                // table from the database instead of appending to it.
                variableInfo.ComplexVariable.ComplexValue = new ComplexVariableValue();
                using (DatabaseReader SQLReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Starts at -1 so the first row read always opens a new ComplexVariableRow.
                    int prevRowPosition = -1;
                    while (SQLReader.Read())
                    {
                        int rowPosition = Convert.ToInt32(SQLReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        ComplexVariableCell newCell = new ComplexVariableCell();

                        // A mapped variable is created when either the member id or the member
                        // owner id is present, so a cell can carry an owner id with no variable
                        // id.
                        if (SQLReader.IsDBNull(2) == false || SQLReader.IsDBNull(3) == false)
                        {
                            newCell.MappedVariable = new VariableIdentity();
                        }
                        if (SQLReader.IsDBNull(2) == false)
                        {
                            newCell.MappedVariable.Id = Convert.ToString(SQLReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        }
                        if (SQLReader.IsDBNull(3) == false)
                        {
                            // The owner id column is binary and is turned back into its string
                            // form for the identity.
                            newCell.MappedVariable.OwnerId = BinaryConverter.ConvertByteToString((Byte[])SQLReader.GetColumnValue(3));
                        }
                        if (SQLReader.IsDBNull(5) == false)
                        {
                            newCell.ExplicitValue = Convert.ToString(SQLReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        }

                        // MEMBER_TYPE is stored as a small integer and cast straight to the
                        // VariableType enum.
                        newCell.VariableType = (VariableType)Convert.ToInt16(SQLReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        newCell.ColumnDisplayName = Convert.ToString(SQLReader.GetColumnValue(7), CultureInfo.InvariantCulture);

                        // The member version is read only when a mapped variable id exists;
                        // otherwise the cell's mapped variable keeps its default version.
                        if (newCell.MappedVariable != null && string.IsNullOrEmpty(newCell.MappedVariable.Id) == false)
                        {
                            newCell.MappedVariable.Version = Convert.ToDouble(SQLReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }

                        // Because rows are ordered by ROW_POSITION, a change in position means a
                        // new table row; for positions 0, 0, 1 the result is row 0 with two cells
                        // and row 1 with one cell.
                        if (rowPosition != prevRowPosition)
                        {
                            variableInfo.ComplexVariable.ComplexValue.Rows.Add(new ComplexVariableRow());
                            prevRowPosition = rowPosition;
                        }
                        // Indexing by rowPosition needs ROW_POSITION values to start at 0 and rise
                        // by one per row, so each position equals the index of the row just
                        // appended.
                        variableInfo.ComplexVariable.ComplexValue.Rows[rowPosition].Cells.Add(newCell);
                    }
                }

                // At job runtime the default empty value is stripped before member values are
                // resolved, so resolution sees only the real cells.
                if (isJobRuntime == true)
                {
                    this.RemoveDefaultEmptyComplexVariableValue(variableInfo);
                }

                // Runs after the cell table is built because it works on the cells and mapped
                // variables loaded above.
                this.GetValuesForComplexVariableMembers(variableInfo);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownError, dbException);
            }
        }

        /// <summary>
        /// Get Finished Job Variables
        /// </summary>
        /// <param name="jobFilter">JobFilter </param>
        /// <returns>Variable Collection</returns>
        public VariableCollection GetFinishedJobVariables(JobFilter jobFilter)
        {
            ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);

            VariableCollection variables = new VariableCollection();

            try
            {
                string sql;

                // UseLiveDB chooses the table: VARIABLE for live data, FINISHED_JOB_VARIABLE
                // otherwise; both queries have the same columns and filter.
                if (jobFilter.UseLiveDB == true)
                {
                    // The filter keeps every version-0 variable except complex variables whose
                    // DYNAMIC flag is 0; the enum value is written into the SQL as a numeric
                    // literal, not as a parameter.
                    sql = @" SELECT VAR_ID, VAR_TYPE, DYNAMIC, DISPLAY_NAME, VAR_VALUE
                                    FROM VARIABLE
                                    WHERE OWNER_ID = @OwnerId  AND VERSION = 0 AND NOT((VAR_TYPE = " + (short)VariableType.ComplexVariable
                          + @") AND (DYNAMIC = " + 0 + @"))";
                    // The helper runs the SQL with the job filter, which supplies the value for
                    // @OwnerId, and builds the collection from the five selected columns.
                    variables = this.ExecuteSqlToRetrieveVariableCollection(sql, jobFilter);
                }
                else
                {
                    sql = @" SELECT VAR_ID, VAR_TYPE, DYNAMIC, DISPLAY_NAME, VAR_VALUE
                                    FROM FINISHED_JOB_VARIABLE
                                    WHERE OWNER_ID = @OwnerId  AND VERSION = 0 AND NOT((VAR_TYPE = " + (short)VariableType.ComplexVariable
                          + @") AND (DYNAMIC = " + 0 + @"))";
                    variables = this.ExecuteSqlToRetrieveVariableCollection(sql, jobFilter);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownError, dbException);
            }
            // Returns an empty collection only if the helper returns one; the initial empty
            // collection is always replaced by the helper's result.
            return variables;
        }

        /// <summary>
        /// Retrieves value of SystemVariableValue
        /// </summary>
        /// <param name="variableId">Id of the SystemVariableValue.</param>
        /// <returns>SystemVariableValue variable of global process.</returns>
        public Variable GetServerVariableValue(string variableId)
        {
            // Only null is rejected; an empty id passes and simply finds no row, which leads to
            // the VariableNotExists error below.
            ArgumentValidator.ValidateForNotNull("variableId", variableId);

            Variable variable = null;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                string sqlCommand = @" SELECT VAR_TYPE, VAR_VALUE, IS_SECURE FROM VARIABLE WHERE
								OWNER_ID = @OwnerId AND VAR_ID = @VarId
							    AND VERSION = @Version AND VAR_TYPE != @VarType";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                // Server variables are owned by the server id, stored in binary form like process
                // ids.
                databaseAccessor.AddInParameter(dbCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                databaseAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, variableId);
                // Server variables are read only at version 0.
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, 0d);
                // XML expression variables are excluded, so asking for one by id gives
                // VariableNotExists instead of a result.
                databaseAccessor.AddInParameter(dbCommand, "@VarType", DbType.Int16, VariableType.XmlExpression);

                using (DatabaseReader SQLReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first matching row is read; the owner, id and version together are
                    // expected to pick one variable.
                    if (SQLReader.Read())
                    {
                        variable = new Variable();
                        // Both the base type and the current type are set to the stored type, so a
                        // freshly read server variable starts with them equal.
                        variable.BaseVariableType = variable.VariableType = (VariableType)Convert.ToInt16(SQLReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        variable.IsSecure = Convert.ToBoolean(SQLReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        if (SQLReader.IsDBNull(1) == false)
                        {
                            variable.Value = SQLReader.GetColumnValue(1);
                            // Secure values are stored as hex-encoded ciphertext and decrypted
                            // with the global security key and IV; an empty or null stored value
                            // is left as it is.
                            if (variable.IsSecure == true && string.IsNullOrEmpty(Convert.ToString(variable.Value,CultureInfo.InvariantCulture)) == false)
                            {
                                variable.Value = CryptoHelper.DecryptFromHexString(Convert.ToString(variable.Value, CultureInfo.InvariantCulture),
                                    GlobalSettings.SecurityKey, DataEncryptionIV.SecurityIV);
                            }
                        }
                        // Simple-typed values go through the shared converter; complex values are
                        // instead rebuilt into a cell table from the raw stored value.
                        if (variable.VariableType != VariableType.ComplexVariable)
                        {
                            variable.Value = VariableConverter.ConvertVariableValue(variable.Value, variable.VariableType,
                                string.Empty, string.Empty, false, false, false, false, true, false, false);
                        }
                        else
                        {
                            // A throwaway request object is built only to drive
                            // ConstructComplexVariableArray, with the server as owner and version
                            // 0 to match the query above.
                            RetrieveVariableValue complexVariable = new RetrieveVariableValue();
                            complexVariable.ComplexVariable = new ComplexVariable();
                            complexVariable.ComplexVariable.Identity = new VariableIdentity();
                            complexVariable.ComplexVariable.Identity.OwnerId = GlobalSettings.ServerId;
                            complexVariable.ComplexVariable.Identity.Version = 0d;
                            complexVariable.ComplexVariable.Identity.Id = variableId;
                            complexVariable.ComplexVariable.Value = variable.Value;
                            this.ConstructComplexVariableArray(complexVariable);
                            // The returned variable's Value becomes the built
                            // ComplexVariableValue, not the raw string read from the database.
                            variable.Value = complexVariable.ComplexVariable.ComplexValue;
                        }
                    }
                    else
                    {
                        // No row at all, including the case where the id names an XML expression
                        // variable, is reported as a user error rather than returning null.
                        throw ExceptionHandler.CreateUserException(ErrorCode.VariableNotExists, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownError, dbException);
            }
            return variable;
        }

        /// <summary>
        /// Retrieves Sys variable object
        /// </summary>
        /// <param name="variableId">Id of the SystemVariableValue.</param>
        /// <returns>SystemVariableValue variable of global process.</returns>
        public Variable GetServerVariable(string variableId)
        {
            ArgumentValidator.ValidateForNotNull("variableId", variableId);

            Variable variable = null;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                string sqlCommand = @" SELECT VAR_TYPE, VAR_VALUE, IS_SECURE, DISPLAY_NAME, CATEGORY_ID FROM VARIABLE WHERE
								OWNER_ID = @OwnerId AND VAR_ID = @VarId
							    AND VERSION = @Version AND VAR_TYPE != @VarType";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(dbCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                databaseAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, variableId);
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, 0d);
                databaseAccessor.AddInParameter(dbCommand, "@VarType", DbType.Int16, VariableType.XmlExpression);

                using (DatabaseReader SQLReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (SQLReader.Read())
                    {
                        variable = new Variable();
                        // BaseVariableType and VariableType are assigned together, as in
                        // GetServerVariableValue.
                        variable.BaseVariableType = variable.VariableType = (VariableType)Convert.ToInt16(SQLReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        variable.IsSecure = Convert.ToBoolean(SQLReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        // The identity carries only the display name; its Id, OwnerId and Version
                        // are not filled from the row.
                        variable.Identity = new VariableIdentity();
                        variable.Identity.DisplayName = Convert.ToString(SQLReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        // The category is created only when CATEGORY_ID is not null, so
                        // uncategorised variables have a null Category.
                        if (SQLReader.IsDBNull(4) == false)
                        {
                            variable.Category = new CategoryIdentity();
                            variable.Category.Id = BinaryConverter.ConvertByteToString((Byte[])SQLReader.GetColumnValue(4));
                        }

                        if (SQLReader.IsDBNull(1) == false)
                        {
                            variable.Value = SQLReader.GetColumnValue(1);
                            // Decryption is skipped for empty values, so a secure variable with no
                            // value stays empty rather than failing to decrypt.
                            if (variable.IsSecure == true && string.IsNullOrEmpty(Convert.ToString(variable.Value,CultureInfo.InvariantCulture)) == false)
                            {
                                variable.Value = CryptoHelper.DecryptFromHexString(Convert.ToString(variable.Value, CultureInfo.InvariantCulture),
                                    GlobalSettings.SecurityKey, DataEncryptionIV.SecurityIV);
                            }
                        }

                        // The same conversion split as in GetServerVariableValue; both methods
                        // must change together if the stored value format changes.
                        if (variable.VariableType != VariableType.ComplexVariable)
                        {
                            variable.Value = VariableConverter.ConvertVariableValue(variable.Value, variable.VariableType,
                                string.Empty, string.Empty, false, false, false, false, true, false, false);
                        }
                        else
                        {
                            RetrieveVariableValue complexVariable = new RetrieveVariableValue();
                            complexVariable.ComplexVariable = new ComplexVariable();
                            complexVariable.ComplexVariable.Identity = new VariableIdentity();
                            complexVariable.ComplexVariable.Identity.OwnerId = GlobalSettings.ServerId;
                            complexVariable.ComplexVariable.Identity.Version = 0d;
                            complexVariable.ComplexVariable.Identity.Id = variableId;
                            complexVariable.ComplexVariable.Value = variable.Value;
                            this.ConstructComplexVariableArray(complexVariable);
                            variable.Value = complexVariable.ComplexVariable.ComplexValue;
                        }
                    }
                    else
                    {
                        // As above, a missing server variable becomes a VariableNotExists user
                        // error.
                        throw ExceptionHandler.CreateUserException(ErrorCode.VariableNotExists, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownError, dbException);
            }
            return variable;
        }

        /// <summary>
        /// Determine an owner type of variable using "variable identity"
        /// </summary>
        /// <param name="variableIdentity">VariableIdentity object</param>
        /// <returns>Owner Type</returns>
        [SuppressMessage("Microsoft.Design", "CA1021: Avoid out parameters",
            Scope = "class",
            Justification = "need out parameters")]
        public VariableScope GetVariableOwnerType(VariableIdentity variableIdentity)
        {
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", variableIdentity.OwnerId);

            // Process is the default and stays the result for any process type other than Case,
            // BusinessProcess or Library.
            VariableScope variableScope = VariableScope.Process;

            try
            {
                if (string.Compare(GlobalSettings.ServerId, variableIdentity.OwnerId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    variableScope = VariableScope.Server;
                    return variableScope;
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = string.Empty;

                // A non-zero version joins on that exact version; version 0 joins on the owner's
                // latest BUSINESS_PROCESS version instead.
                if (variableIdentity.Version != 0d)
                {
                    sqlCommand = @" SELECT BUSINESS_PROCESS.PROCESS_TYPE FROM BUSINESS_PROCESS JOIN VARIABLE ON
    BUSINESS_PROCESS.PROCESS_ID = VARIABLE.OWNER_ID AND BUSINESS_PROCESS.VERSION = VARIABLE.VERSION
    WHERE VARIABLE.OWNER_ID = @OwnerId AND VARIABLE.VERSION = @Version";
                }
                else
                {
                    sqlCommand = @" SELECT BUSINESS_PROCESS.PROCESS_TYPE FROM BUSINESS_PROCESS JOIN VARIABLE ON
    BUSINESS_PROCESS.PROCESS_ID = VARIABLE.OWNER_ID AND BUSINESS_PROCESS.VERSION = (SELECT MAX(VERSION) FROM
                        BUSINESS_PROCESS WHERE PROCESS_ID = @OwnerId)
    WHERE VARIABLE.OWNER_ID = @OwnerId";
                }

                // With no variable id the query only checks that the owner has some variable in
                // the chosen version; with an id it also requires that variable.
                if (string.IsNullOrEmpty(variableIdentity.Id) == false)
                {
                    sqlCommand += " AND VARIABLE.VAR_ID = @VarId";
                }

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(dbCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(variableIdentity.OwnerId));
                // @version is bound only for the exact-version query, because the latest-version
                // query has no such placeholder.
                if (variableIdentity.Version != 0d)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@version", DbType.Decimal, variableIdentity.Version);
                }
                if (string.IsNullOrEmpty(variableIdentity.Id) == false)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, variableIdentity.Id);
                }

                using (DatabaseReader SQLReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is used, since every matching row of one owner has the
                    // same process type.
                    if (SQLReader.Read())
                    {
                        short processType = Convert.ToInt16(SQLReader.GetColumnValue(0), CultureInfo.InvariantCulture);

                        // Enum values are converted to short so they compare with the stored
                        // small-integer PROCESS_TYPE.
                        if (processType == Convert.ToInt16(ProcessType.Case, CultureInfo.InvariantCulture))
                        {
                            variableScope = VariableScope.Case;
                        }
                        else if ((processType == Convert.ToInt16(ProcessType.BusinessProcess, CultureInfo.InvariantCulture)) ||
                            (processType == Convert.ToInt16(ProcessType.Library, CultureInfo.InvariantCulture)))
                        {
                            variableScope = VariableScope.Process;
                        }
                    }
                    else
                    {
                        // No matching row means no owner or no such variable in that version,
                        // reported as VariableOwnerNotExists.
                        throw ExceptionHandler.CreateUserException(ErrorCode.VariableOwnerNotExists, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownError, dbException);
            }
            return variableScope;
        }

        /// <summary>
        /// Retrieves value of variable and type based on variable identity.
        /// System variables and complex variables are not supported to improve performance.
        /// </summary>
        /// <param name="variableIdentity">variable identity object</param>
        /// <param name="abortOnError">AbortOnError</param>
        /// <returns>VariableSummary</returns>
        public VariableSummary GetVariableValueAndType(VariableIdentity variableIdentity, bool abortOnError)
        {
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);
            // All three checks report the name "variableIdentity", so an error does not show
            // whether the identity, its Id or its OwnerId was null.
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity.Id);
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity.OwnerId);

            VariableSummary modelVariable = null;
            try
            {
                RetrieveVariableValue variable = new RetrieveVariableValue();
                // The request asks for the XML path value and is tied to the server id so
                // server-owned variables can be resolved by the internal lookup.
                variable.GetXmlVariablePathValue = true;
                variable.ServerId = GlobalSettings.ServerId;

                variable.SimpleVariable = new Variable();
                // The lookup is made as a simple variable, matching the summary note that system
                // and complex variables are not handled here.
                variable.SimpleVariable.VariableType = VariableType.Simple;
                variable.SimpleVariable.Identity = variableIdentity;

                // The process summary is built from the variable's own owner id and version, so
                // the variable is looked up in its owning process.
                variable.ProcessSummary = new ProcessSummary();
                variable.ProcessSummary.Identity.Version = variableIdentity.Version;
                variable.ProcessSummary.Identity.Id = variableIdentity.OwnerId;

                variable.AbortOnError = abortOnError;
                // JSON expressions are not evaluated in this lookup.
                variable.EvaluateJsonExpression = false;


                // The lookup reads XML data with an empty process name and does not take an owner
                // process identity.
                modelVariable = this.InternalGetVariableValue(variable, DataFormat.Xml, string.Empty, true, true, false,
                    null, false, null);

                // A null result means the variable was not found by id; the fallback then tries to
                // treat the id as a field id.
                if (modelVariable == null)
                {
                    // By the fallback's parameter order this passes isLiveDB true, update false
                    // and validateExistingValue true.
                    modelVariable = this.ProcessNotFoundVariable(variable, DataFormat.Xml, string.Empty, true, false, true, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownError, dbException);
            }

            return modelVariable;
        }

        /// <summary>
        /// Fallback for a simple variable not found by id: if Variable.IsFieldId reports the id as
        /// a field, the field variant is fetched and its id rewritten; otherwise null is returned.
        /// </summary>
        private VariableSummary ProcessNotFoundVariable(RetrieveVariableValue variableInfo, DataFormat dataFormat, string processName, bool isLiveDB, bool update, bool validateExistingValue, ProcessIdentity ownerProcessIdentity)
        {
            VariableSummary functionReturnValue = null;
            if (Variable.IsFieldId(variableInfo.SimpleVariable.Identity.Id).IsField)
            {
                // The arguments are passed in the order validateExistingValue, isLiveDB, update,
                // which differs from this method's own parameter order, so keep that order when
                // editing either signature.
                functionReturnValue = this.ProcessFieldVariableWithUnderscore(variableInfo, dataFormat, processName,
                    validateExistingValue, isLiveDB, update, ownerProcessIdentity);

                // The field lookup may also find nothing, in which case null goes back to the
                // caller unchanged.
                if (functionReturnValue != null)
                {
                    // Each "@" in the returned id is replaced by "_", so the caller gets the
                    // underscore form of the field id.
                    functionReturnValue.Identity.Id = functionReturnValue.Identity.Id.Replace("@", "_");
                }
            }

            return functionReturnValue;
        }
        #endregion
    }
}
