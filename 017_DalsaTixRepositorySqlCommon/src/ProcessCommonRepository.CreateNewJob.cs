/*
 * Reads the variable mappings that configure a "create new job" step, and finds which process
 * settings refer to a given variable, using SQL Server tables. The three mapping readers work the
 * same way. Each opens its own DatabaseAccessor on MainDBConnectionString and runs two queries:
 * one joins the mapping rows to VARIABLE, the other to XML_EXPRESSION. Both queries keep only rows
 * owned by the process the job is based on, at its highest BUSINESS_PROCESS version whose STATUS
 * is 2. Rows from both queries go into one collection, variable rows first. The last method checks
 * whether a variable id is named in four columns of the caller's BUSINESS_PROCESS row and appends
 * matching associations to a collection the caller passes in. Every method turns a DbException
 * into a system exception with ErrorCode.NotOpen.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;


namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Provides access to all repository methods
    /// </summary>
    public partial class ProcessCommonRepository : DalsaTix.Core.Model.Interfaces.Repository.BaseRepository, IProcessRepository
    {
        #region private Methods
        /// <summary>
        /// Gets Initialisation Info for CreateNewJob of a State Action in Map view</summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="stateName">State Name</param>
        /// <returns>VariableMapping</returns>
        private VariableMappingCollection InternalGetStateActionCreateNewJobInitInfo(ProcessIdentity processIdentity,  string stateName)
        {           
            // Validation runs outside the try block, so argument exceptions reach the caller
            // unwrapped. The id must be non-empty because it is later converted to bytes for the
            // binary @ProcessId parameter.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("stateName", stateName);
            // The collection is created before any query, so when neither query matches a row the
            // method returns it empty rather than null.
            VariableMappingCollection mapInitCollection = new VariableMappingCollection();
            try
            {
                // The status is written into the SQL text as a literal through string.Format with
                // the invariant culture, not bound as a parameter.
                const short processPendingStatus = 2;
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Comma joins with their conditions in WHERE behave as inner joins. An init row
                // whose state row or VARIABLE row is missing is dropped silently. The state row
                // supplies ACTION_PROCESS_ID, which decides which process owns the variables. The
                // trailing space at the end of this string keeps it apart from the "AND" that is
                // appended next.
                string sqlText = "SELECT STATE_CREATEJOB_INIT.INITIALISATION_VAR_ID, STATE_CREATEJOB_INIT.VARIABLE_ID, VARIABLE.VAR_TYPE, VARIABLE.VAR_VALUE" +
                      " FROM STATE_CREATEJOB_INIT, BUSINESS_PROCESS_STATE, VARIABLE, BUSINESS_PROCESS" +
                      " WHERE STATE_CREATEJOB_INIT.PROCESS_ID = @ProcessId" +
                      " AND STATE_CREATEJOB_INIT.STATE = @State" +
                      " AND STATE_CREATEJOB_INIT.VERSION = @Version" +
                      " AND BUSINESS_PROCESS_STATE.PROCESS_ID = STATE_CREATEJOB_INIT.PROCESS_ID" +
                      " AND BUSINESS_PROCESS_STATE.STATE = STATE_CREATEJOB_INIT.STATE" +
                      " AND BUSINESS_PROCESS_STATE.VERSION = STATE_CREATEJOB_INIT.VERSION" +
                      " AND VARIABLE.VAR_ID = STATE_CREATEJOB_INIT.INITIALISATION_VAR_ID ";
                // The variable must belong to the action process at exactly the version returned
                // by the subquery. For example, if that process has versions 1, 2 and 3 with
                // statuses 2, 2 and 1, MAX gives 2, so only version 2 variables match. If no
                // version has status 2, MAX yields NULL, the equality fails and the query returns
                // nothing.
                sqlText += string.Format(CultureInfo.InvariantCulture,
                      "AND VARIABLE.OWNER_ID = BUSINESS_PROCESS_STATE.ACTION_PROCESS_ID" +
                      " AND BUSINESS_PROCESS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS" +
                      " WHERE BUSINESS_PROCESS.PROCESS_ID = BUSINESS_PROCESS_STATE.ACTION_PROCESS_ID" +
                      " AND BUSINESS_PROCESS.STATUS = {0})" +
                      " AND BUSINESS_PROCESS.PROCESS_ID = BUSINESS_PROCESS_STATE.ACTION_PROCESS_ID" +
                      " AND VARIABLE.VERSION = BUSINESS_PROCESS.VERSION", processPendingStatus);
                       
                // The parameter names must match the @ placeholders in sqlText. The process id
                // goes through BinaryConverter to match the binary PROCESS_ID column, and the
                // version is bound as a decimal.
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlText);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                dbAccessor.AddInParameter(dbCommand, "@State", DbType.String, stateName);
                // The using block disposes the reader before the second query reuses the same
                // accessor.
                using (DatabaseReader dr = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        VariableMapping varMapping = new VariableMapping();                        
                        // Column 0, the initialisation variable, becomes the source, and column 1
                        // becomes the target. Values are trimmed, so ids padded with spaces
                        // compare equal to unpadded ones later.
                        varMapping.SourceVariable.Identity.Id = Convert.ToString(dr.GetColumnValue(0),CultureInfo.InvariantCulture).Trim();
                        varMapping.TargetVariable.Identity.Id = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();                        
                        // The VAR_TYPE number is cast straight to VariableType. A C# enum cast
                        // accepts numbers the enum does not define, so no check happens here. A
                        // conversion error is not a DbException and so is not caught by the
                        // handler below.
                        varMapping.SourceVariable.VariableType = (VariableType)Convert.ToInt16(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
                        varMapping.SourceVariable.Value = Convert.ToString(dr.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();                        
                        mapInitCollection.Add(varMapping);
                    }
                }
               
                // This query has the same state and version filter as the first, but it joins
                // XML_EXPRESSION on EXPRESSION_ID instead of VARIABLE. It selects only the two
                // ids, because expressions have no type or value columns here.
                sqlText = "SELECT STATE_CREATEJOB_INIT.INITIALISATION_VAR_ID, STATE_CREATEJOB_INIT.VARIABLE_ID" +
                        " FROM STATE_CREATEJOB_INIT, BUSINESS_PROCESS_STATE, XML_EXPRESSION, BUSINESS_PROCESS" +
                        " WHERE STATE_CREATEJOB_INIT.PROCESS_ID = @ProcessId" +
                        " AND STATE_CREATEJOB_INIT.STATE = @State" +
                        " AND STATE_CREATEJOB_INIT.VERSION = @Version" +
                        " AND BUSINESS_PROCESS_STATE.PROCESS_ID = STATE_CREATEJOB_INIT.PROCESS_ID" +
                        " AND BUSINESS_PROCESS_STATE.STATE = STATE_CREATEJOB_INIT.STATE" +
                        " AND BUSINESS_PROCESS_STATE.VERSION = STATE_CREATEJOB_INIT.VERSION" +
                        " AND XML_EXPRESSION.EXPRESSION_ID = STATE_CREATEJOB_INIT.INITIALISATION_VAR_ID ";
                // This applies the same highest-status-2-version rule, this time to the
                // expression's owner and version.
                sqlText += string.Format(CultureInfo.InvariantCulture,
                        "AND XML_EXPRESSION.OWNER_ID = BUSINESS_PROCESS_STATE.ACTION_PROCESS_ID" +
                        " AND BUSINESS_PROCESS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS" +
                        " WHERE BUSINESS_PROCESS.PROCESS_ID = BUSINESS_PROCESS_STATE.ACTION_PROCESS_ID" +
                        " AND BUSINESS_PROCESS.STATUS = {0})" +
                        " AND BUSINESS_PROCESS.PROCESS_ID = BUSINESS_PROCESS_STATE.ACTION_PROCESS_ID" +
                        " AND XML_EXPRESSION.VERSION = BUSINESS_PROCESS.VERSION", processPendingStatus);

                // A new command is needed because sqlText has changed. The three parameters must
                // be added again with the same values, since the earlier command is not reused.
                dbCommand = dbAccessor.GetSqlStringCommand(sqlText);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                dbAccessor.AddInParameter(dbCommand, "@State", DbType.String, stateName);
                using (DatabaseReader dr = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        // Expression rows set only the two identities. SourceVariable.VariableType
                        // and Value keep whatever defaults VariableMapping gives them, which is
                        // how these rows differ from variable rows.
                        VariableMapping varMapping = new VariableMapping();                        
                        varMapping.SourceVariable.Identity.Id = Convert.ToString(dr.GetColumnValue(0),CultureInfo.InvariantCulture).Trim();
                        varMapping.TargetVariable.Identity.Id = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();                        
                        mapInitCollection.Add(varMapping);
                    }
                }
               
            }
            catch (DbException dbException)
            {
                // A database error in either query discards any rows already read, and the
                // original exception becomes the inner exception of the system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.NotOpen, dbException);
            }            
            return mapInitCollection;
        }

        /// <summary>
        /// Get Initialisation Info for CreateNewJob of an Activity</summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="nodeId">NodeId</param>
        /// <returns>VariableMapping</returns>
        private VariableMappingCollection GetCreateNewJobInitInfo(ProcessIdentity processIdentity, short nodeId)
        {
            // nodeId is not validated. Any short value, including zero or a negative number, is
            // bound as is, and a value that matches nothing simply gives an empty collection.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            VariableMappingCollection mapInitCollection = new VariableMappingCollection();
            try
            {
                const short processPendingStatus = 2;
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // This selects INLINE_VALUE as column 4 in addition to the columns read for state
                // actions. ACTIVITY_NEW_JOB links the node to PROCESS_TO_BASE_JOB_ON, the process
                // that owns the initialisation variables.
                string sqlText = "SELECT ACTIVITY_NEW_JOB_INIT.INITIALISATION_VAR_ID, ACTIVITY_NEW_JOB_INIT.VARIABLE_ID," +
                                   " VARIABLE.VAR_TYPE, VARIABLE.VAR_VALUE, ACTIVITY_NEW_JOB_INIT.INLINE_VALUE" +
                                   " FROM ACTIVITY_NEW_JOB_INIT, ACTIVITY_NEW_JOB, VARIABLE, BUSINESS_PROCESS" +
                                   " WHERE ACTIVITY_NEW_JOB_INIT.PROCESS_ID = @ProcessId" +
                                   " AND ACTIVITY_NEW_JOB_INIT.NODE_ID = @NodeId" +
                                   " AND ACTIVITY_NEW_JOB_INIT.VERSION = @Version" +
                                   " AND ACTIVITY_NEW_JOB.PROCESS_ID = ACTIVITY_NEW_JOB_INIT.PROCESS_ID" +
                                   " AND ACTIVITY_NEW_JOB.NODE_ID = ACTIVITY_NEW_JOB_INIT.NODE_ID" +
                                   " AND ACTIVITY_NEW_JOB.VERSION = ACTIVITY_NEW_JOB_INIT.VERSION" +
                                   " AND VARIABLE.VAR_ID = ACTIVITY_NEW_JOB_INIT.INITIALISATION_VAR_ID ";
                // The owner here is the activity's PROCESS_TO_BASE_JOB_ON rather than a state's
                // action process. The version rule is otherwise identical to the state-action
                // query.
                sqlText += string.Format(CultureInfo.InvariantCulture,
                                   "AND VARIABLE.OWNER_ID = ACTIVITY_NEW_JOB.PROCESS_TO_BASE_JOB_ON" +
                                   " AND BUSINESS_PROCESS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS" +
                                   " WHERE BUSINESS_PROCESS.PROCESS_ID = ACTIVITY_NEW_JOB.PROCESS_TO_BASE_JOB_ON" +
                                   " AND BUSINESS_PROCESS.STATUS = {0})" +
                                   " AND BUSINESS_PROCESS.PROCESS_ID = ACTIVITY_NEW_JOB.PROCESS_TO_BASE_JOB_ON" +
                                   " AND VARIABLE.VERSION = BUSINESS_PROCESS.VERSION", processPendingStatus);

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlText);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // The node id is bound as Int16 to match the short argument.
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);
                using (DatabaseReader dr = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        VariableMapping varMapping = new VariableMapping();
                        varMapping.SourceVariable.Identity.Id = Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // VARIABLE_ID can be NULL for activity rows. In that case the target id is
                        // left at its default instead of being set from column 1.
                        if (dr.IsDBNull(1) == false)
                        {
                            varMapping.TargetVariable.Identity.Id = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        }
                        varMapping.SourceVariable.VariableType = (VariableType)Convert.ToInt16(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
                        varMapping.SourceVariable.Value = Convert.ToString(dr.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();

                        // When INLINE_VALUE is present, the mapping carries that literal and
                        // TargetVariable.Identity becomes null, even if column 1 supplied a target
                        // id. For example, the row ("V1", "V7", 3, "abc", "42 ") yields source V1
                        // with type 3, InlineValue "42" and a null target identity. Callers must
                        // check InlineValue before dereferencing the target identity.
                        if (dr.IsDBNull(4) == false)
                        {
                            varMapping.InlineValue = Convert.ToString(dr.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                            varMapping.TargetVariable.Identity = null;
                        }
                       
                        mapInitCollection.Add(varMapping);
                    }
                }

                // In the expression query INLINE_VALUE is the third column, index 2, because the
                // type and value columns are absent. The reader below uses that shifted index.
                sqlText = "SELECT ACTIVITY_NEW_JOB_INIT.INITIALISATION_VAR_ID, ACTIVITY_NEW_JOB_INIT.VARIABLE_ID, ACTIVITY_NEW_JOB_INIT.INLINE_VALUE" +
                        " FROM ACTIVITY_NEW_JOB_INIT, ACTIVITY_NEW_JOB, XML_EXPRESSION, BUSINESS_PROCESS" +
                        " WHERE ACTIVITY_NEW_JOB_INIT.PROCESS_ID = @ProcessId" +
                        " AND ACTIVITY_NEW_JOB_INIT.NODE_ID = @NodeId" +
                        " AND ACTIVITY_NEW_JOB_INIT.VERSION = @Version" +
                        " AND ACTIVITY_NEW_JOB.PROCESS_ID = ACTIVITY_NEW_JOB_INIT.PROCESS_ID" +
                        " AND ACTIVITY_NEW_JOB.NODE_ID = ACTIVITY_NEW_JOB_INIT.NODE_ID" +
                        " AND ACTIVITY_NEW_JOB.VERSION = ACTIVITY_NEW_JOB_INIT.VERSION" +
                        " AND XML_EXPRESSION.EXPRESSION_ID = ACTIVITY_NEW_JOB_INIT.INITIALISATION_VAR_ID ";
                // This applies the same latest-status-2 restriction as the variable query, to
                // XML_EXPRESSION.OWNER_ID and VERSION.
                sqlText += string.Format(CultureInfo.InvariantCulture,
                        "AND XML_EXPRESSION.OWNER_ID = ACTIVITY_NEW_JOB.PROCESS_TO_BASE_JOB_ON" +
                        " AND BUSINESS_PROCESS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS" +
                        " WHERE BUSINESS_PROCESS.PROCESS_ID = ACTIVITY_NEW_JOB.PROCESS_TO_BASE_JOB_ON" +
                        " AND BUSINESS_PROCESS.STATUS = {0})" +
                        " AND BUSINESS_PROCESS.PROCESS_ID = ACTIVITY_NEW_JOB.PROCESS_TO_BASE_JOB_ON" +
                        " AND XML_EXPRESSION.VERSION = BUSINESS_PROCESS.VERSION", processPendingStatus);

                dbCommand = dbAccessor.GetSqlStringCommand(sqlText);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);
                using (DatabaseReader dr = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        VariableMapping varMapping = new VariableMapping();
                        varMapping.SourceVariable.Identity.Id = Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // The null handling matches the variable loop, with the inline value read
                        // from index 2 instead of 4.
                        if (dr.IsDBNull(1) == false)
                        {
                            varMapping.TargetVariable.Identity.Id = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        }
                        if (dr.IsDBNull(2) == false)
                        {
                            varMapping.InlineValue = Convert.ToString(dr.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                            // Clearing the identity ties the mapping's shape to the inline value:
                            // a mapping has either a literal or a target identity, never both once
                            // INLINE_VALUE is set.
                            varMapping.TargetVariable.Identity = null;
                        }                       
                        
                        mapInitCollection.Add(varMapping);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Failures from either query are reported under the same NotOpen code as the other
                // readers.
                throw ExceptionHandler.CreateSystemException(ErrorCode.NotOpen, dbException);
            }
            return mapInitCollection;
        }

        /// <summary>
        /// Gets Output Info for CreateNewJob of an Task Activity</summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="nodeId">NodeId</param>
        /// <returns>VariableMapping</returns>       
        private VariableMappingCollection GetCreateNewJobOutputInfo(ProcessIdentity processIdentity, short nodeId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            VariableMappingCollection mapOutputCollection = new VariableMappingCollection();
            try
            {
                const short processPendingStatus = 2;
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // This reads output mappings: OUTPUT_VAR_ID becomes the source and VARIABLE_ID the
                // target. Unlike the init readers, the owner condition sits in this fixed string,
                // and the formatted part below carries only the version rule. The trailing space
                // before the appended "AND" is still required.
                string sqlText = "SELECT ACTIVITY_NEW_JOB_OUTPUT.OUTPUT_VAR_ID, ACTIVITY_NEW_JOB_OUTPUT.VARIABLE_ID, VARIABLE.VAR_TYPE, VARIABLE.VAR_VALUE" +
                                   " FROM ACTIVITY_NEW_JOB_OUTPUT, ACTIVITY_NEW_JOB, VARIABLE, BUSINESS_PROCESS" +
                                   " WHERE ACTIVITY_NEW_JOB_OUTPUT.PROCESS_ID = @ProcessId" +
                                   " AND ACTIVITY_NEW_JOB_OUTPUT.NODE_ID = @NodeId" +
                                   " AND ACTIVITY_NEW_JOB_OUTPUT.VERSION = @Version" +
                                   " AND ACTIVITY_NEW_JOB.PROCESS_ID = ACTIVITY_NEW_JOB_OUTPUT.PROCESS_ID" +
                                   " AND ACTIVITY_NEW_JOB.NODE_ID = ACTIVITY_NEW_JOB_OUTPUT.NODE_ID" +
                                   " AND ACTIVITY_NEW_JOB.VERSION = ACTIVITY_NEW_JOB_OUTPUT.VERSION" +
                                   " AND VARIABLE.VAR_ID = ACTIVITY_NEW_JOB_OUTPUT.OUTPUT_VAR_ID" +
                                   " AND VARIABLE.OWNER_ID = ACTIVITY_NEW_JOB.PROCESS_TO_BASE_JOB_ON ";
                // As in the other queries, if the base process has no version with status 2, no
                // output rows are returned.
                sqlText += string.Format(CultureInfo.InvariantCulture,
                                  "AND BUSINESS_PROCESS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS" +
                                  " WHERE BUSINESS_PROCESS.PROCESS_ID = ACTIVITY_NEW_JOB.PROCESS_TO_BASE_JOB_ON" +
                                  " AND BUSINESS_PROCESS.STATUS = {0})" +
                                  " AND BUSINESS_PROCESS.PROCESS_ID = ACTIVITY_NEW_JOB.PROCESS_TO_BASE_JOB_ON" +
                                  " AND VARIABLE.VERSION = BUSINESS_PROCESS.VERSION", processPendingStatus);
                // The parameter set and binding types are the same as for the init reader of the
                // same node.
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlText);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);
                using (DatabaseReader dr = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        VariableMapping varMapping = new VariableMapping();
                        // No DBNull checks are made here, and no inline value is read. A NULL
                        // VARIABLE_ID is converted by Convert.ToString and not skipped.
                        varMapping.SourceVariable.Identity.Id = Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        varMapping.TargetVariable.Identity.Id = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        varMapping.SourceVariable.VariableType = (VariableType)Convert.ToInt16(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
                        varMapping.SourceVariable.Value = Convert.ToString(dr.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                       
                        mapOutputCollection.Add(varMapping);
                    }
                }

                // This second query reads expression-backed outputs, with only the two ids.
                sqlText = "SELECT ACTIVITY_NEW_JOB_OUTPUT.OUTPUT_VAR_ID, ACTIVITY_NEW_JOB_OUTPUT.VARIABLE_ID" +
                        " FROM ACTIVITY_NEW_JOB_OUTPUT, ACTIVITY_NEW_JOB, XML_EXPRESSION, BUSINESS_PROCESS" +
                        " WHERE ACTIVITY_NEW_JOB_OUTPUT.PROCESS_ID = @ProcessId" +
                        " AND ACTIVITY_NEW_JOB_OUTPUT.NODE_ID = @NodeId" +
                        " AND ACTIVITY_NEW_JOB_OUTPUT.VERSION = @Version" +
                        " AND ACTIVITY_NEW_JOB.PROCESS_ID = ACTIVITY_NEW_JOB_OUTPUT.PROCESS_ID" +
                        " AND ACTIVITY_NEW_JOB.NODE_ID = ACTIVITY_NEW_JOB_OUTPUT.NODE_ID" +
                        " AND ACTIVITY_NEW_JOB.VERSION = ACTIVITY_NEW_JOB_OUTPUT.VERSION" +
                        " AND XML_EXPRESSION.EXPRESSION_ID = ACTIVITY_NEW_JOB_OUTPUT.OUTPUT_VAR_ID ";
                sqlText += string.Format(CultureInfo.InvariantCulture,
                        "AND XML_EXPRESSION.OWNER_ID = ACTIVITY_NEW_JOB.PROCESS_TO_BASE_JOB_ON" +
                        " AND BUSINESS_PROCESS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS" +
                        " WHERE BUSINESS_PROCESS.PROCESS_ID = ACTIVITY_NEW_JOB.PROCESS_TO_BASE_JOB_ON" +
                        " AND BUSINESS_PROCESS.STATUS = {0})" +
                        " AND BUSINESS_PROCESS.PROCESS_ID = ACTIVITY_NEW_JOB.PROCESS_TO_BASE_JOB_ON" +
                        " AND XML_EXPRESSION.VERSION = BUSINESS_PROCESS.VERSION", processPendingStatus);
                dbCommand = dbAccessor.GetSqlStringCommand(sqlText);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);
                using (DatabaseReader dr = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        VariableMapping varMapping = new VariableMapping();
                        // The type and value stay at their defaults for expression outputs, as in
                        // the other expression loops.
                        varMapping.SourceVariable.Identity.Id = Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        varMapping.TargetVariable.Identity.Id = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        mapOutputCollection.Add(varMapping);
                    }
                }
               
            }
            catch (DbException dbException)
            {
                // Any rows already collected are lost when the exception is thrown.
                throw ExceptionHandler.CreateSystemException(ErrorCode.NotOpen, dbException);
            }
            return mapOutputCollection;
        }


        /// <summary>
        /// Check if the passed var id is being mapped into email-associated variables
        /// of the process (email subject, email url, email content, cancel time out)
        /// if so add the variable association to the list to be returned to the user
        /// </summary>
        private void GetMapDynamicFinishTimeAndActivityNotificationAssociation(ProcessIdentity processIdentity, string varId, VariableAssociationCollection mapAssociations)
        {
            // The process name is required because it is copied into every association's Name.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            // The method returns nothing. Its only effect is to append to the collection the
            // caller passes in, so several calls can fill one collection.
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);
            
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The OR conditions return the process row if varId appears in at least one of the
                // four columns. The C# checks below then work out which columns actually matched.
                string sqlText =
                    "SELECT FINISH_TIME_VARID, EMAIL_SUBJECT_VAR_ID, EMAIL_CONTENT_VAR_ID, EMAIL_URL_VAR_ID" +
                    " FROM BUSINESS_PROCESS" +
                    " WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND" +
                    " ((EMAIL_SUBJECT_VAR_ID = @VarId)" +
                    " OR (EMAIL_CONTENT_VAR_ID = @VarId)" +
                    " OR (EMAIL_URL_VAR_ID = @VarId)" +
                    " OR (FINISH_TIME_VARID = @VarId))";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlText);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // @VarId is bound as a string and compared with all four id columns.
                dbAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, varId);

                using (DatabaseReader dr = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is examined. Any further rows for the same id and version
                    // are ignored.
                    if (dr.Read())
                    {
                        // The column order follows the SELECT list: finish time, email subject,
                        // email content, then email URL.
                        string finishTimeVarId = Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        string completionSubjectVarId = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        string completionContentVarId = Convert.ToString(dr.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        string completionUrlVarId = Convert.ToString(dr.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();

                        // varId is not trimmed, so it must equal the trimmed column value exactly.
                        // The four checks are independent: if "V5" is both the subject and the URL
                        // variable, two associations are added, one with Usage.Subject and one
                        // with Usage.Url.
                        if (!string.IsNullOrEmpty(finishTimeVarId) && varId == finishTimeVarId)
                        {
                            // The finish-time branch is the only one that sets AssociationType and
                            // fills Identity.Id. The email branches below store the id in
                            // Identity.Name.
                            VariableAssociation association = new VariableAssociation();
                            association.AssociationType = AssociationType.Process;
                            association.Identity.Id = finishTimeVarId;
                            association.Usage = Usage.ProcessCancelTimelimit;
                            // No parent variable applies, so the literal "N/A" is stored, and Name
                            // carries the process name for display with the association.
                            association.ParentVariable.Name = "N/A";
                            association.Name = processIdentity.Name;
                            mapAssociations.Add(association);
                        }

                        if (!string.IsNullOrEmpty(completionSubjectVarId) && varId == completionSubjectVarId)
                        {
                            // The subject variable is recorded under Usage.Subject, with its id in
                            // Identity.Name.
                            VariableAssociation association = new VariableAssociation();
                            association.Identity.Name = completionSubjectVarId;
                            association.Usage = Usage.Subject;
                            association.ParentVariable.Name = "N/A";
                            association.Name = processIdentity.Name;
                            mapAssociations.Add(association);
                        }

                        if (!string.IsNullOrEmpty(completionContentVarId) && varId == completionContentVarId)
                        {
                            // The email content variable is recorded with Usage.Email.
                            VariableAssociation association = new VariableAssociation();
                            association.Identity.Name = completionContentVarId;
                            association.Usage = Usage.Email;
                            association.ParentVariable.Name = "N/A";
                            association.Name = processIdentity.Name;
                            mapAssociations.Add(association);
                        }

                        if (!string.IsNullOrEmpty(completionUrlVarId) && varId == completionUrlVarId)
                        {
                            // The URL variable is recorded with Usage.Url.
                            VariableAssociation association = new VariableAssociation();
                            association.Identity.Name = completionUrlVarId;
                            association.Usage = Usage.Url;
                            association.ParentVariable.Name = "N/A";
                            association.Name = processIdentity.Name;
                            mapAssociations.Add(association);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // A database failure leaves any associations already added by earlier calls in the
                // caller's collection. This call adds none, because it adds entries only after the
                // row has been read.
                throw ExceptionHandler.CreateSystemException(ErrorCode.NotOpen, dbException);
            }
        }
        #endregion  private Methods
    }
}
