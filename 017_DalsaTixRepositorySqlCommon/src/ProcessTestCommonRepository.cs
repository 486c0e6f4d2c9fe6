/*
 * Stores and reads process test plans in SQL Server tables: test cases in PROCESS_TEST, their
 * script steps in PROCESS_TEST_SCRIPT, per-node activity settings in
 * PROCESS_TEST_ACTIVITY_CONFIGURATION, per-run results in PROCESS_TEST_CASE_RESULT and versioned
 * test suites in TEST_SUITE. Most methods build a parameterised command through a DatabaseAccessor
 * on MainDBConnectionString, convert string ids to binary parameters and map reader columns back
 * into model objects by ordinal position. Database errors are mostly rewrapped as ErrorGeneral
 * system exceptions, while key clashes and zero-row results become specific user error codes.
 * Script steps keep a per-test-case EXECUTION_ORDER that inserts and deletes shift through
 * UpdateExecutionOrder. Reads can refresh process, owner and variable names through
 * ProcessCommonRepository so that step descriptions follow later renames, and test case deletes
 * can hand back the removed rows so the caller can rebuild the case.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Resources;
using System.Text;
using System.Diagnostics.CodeAnalysis;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Command/SQL repository used to manage process test plans
    /// </summary>
    public class ProcessTestCommonRepository : BaseRepository, IProcessTestRepository
    {
        #region Update Methods

        /// <summary>
        /// Save changes to the specified test case
        /// </summary>
        /// <param name="testCase"> Test case to update.</param>
        public TestCaseIdentity UpdateTestCase(TestCase testCase)
        {
            // Validation runs before the try block, so a null test case is not turned into an
            // ErrorGeneral system exception by the DbException handler below; whatever the
            // validator throws reaches the caller unchanged.
            ArgumentValidator.ValidateForNotNull(nameof(testCase), testCase);

            try
            {
                // Only the name, description, initialization data and audit columns are rewritten.
                // PROCESS_ID and CREATED_DATE keep their inserted values, and script steps and
                // activity configurations live in other tables that this update does not touch.
                string sqlCommandText = @" UPDATE PROCESS_TEST SET NAME = @Name, INIT_DATA = @InitData, 
                                DESCRIPTION = @Description, LAST_MODIFIED_DATE = @LastModifiedDate, LAST_MODIFIED_BY_USER = @LastModifiedBy
                                WHERE TEST_CASE_ID = @Id";

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                // Ids are strings in the model and binary in the key columns; every id parameter
                // in this class goes through the same BinaryConverter round trip, and reads
                // convert back with ConvertByteToString.
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(testCase.TestCaseIdentity.Id));
                // Trim is called directly on the name, so TestCaseIdentity.Name must be non-null
                // here; AddTestCase checks the name explicitly but this method relies on the
                // caller.
                databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, testCase.TestCaseIdentity.Name.Trim());
                // A blank or whitespace-only description is stored as NULL rather than as an empty
                // string, the same rule AddTestCase applies, so both paths leave equal values in
                // the column.
                if (String.IsNullOrWhiteSpace(testCase.Description))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Description", DbType.String, DBNull.Value);
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Description", DbType.String, testCase.Description.Trim());
                }
                // The timestamp is the local server clock read at the moment the parameter is
                // built, not a UTC value and not the CREATED_DATE, so an edited test case stops
                // matching GetNumberOfTestScriptsCreatedBetweenDates.
                databaseAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                // LastModifiedUser must be set on the incoming test case; only its Id is written,
                // as the binary user key that reads later join to AW_RESOURCE.
                databaseAccessor.AddInParameter(dbCommand, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(testCase.LastModifiedUser.Id));
                // A null InitializationData clears INIT_DATA to NULL. Otherwise it is serialised
                // with the same three converter flags AddTestCase uses, so GetTestCase and
                // GetNextProcessTestCase read both kinds of rows the same way.
                if (testCase.InitializationData == null)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@InitData", DbType.String, DBNull.Value);
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@InitData", DbType.String, JsonConverter.ConvertToJson(testCase.InitializationData, true, false, false));
                }
                // The affected row count is the only result used; no values are read back from the
                // updated row.
                var recordsCount = databaseAccessor.ExecuteNonQuery(dbCommand);

                // Zero affected rows means no row has this TEST_CASE_ID. The user exception is
                // thrown inside the try but is not a DbException, so it passes the catch untouched
                // and reaches the caller as TestCaseNotFound.
                if (recordsCount == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.TestCaseNotFound, null);
                }
            }
            catch (DbException dbException)
            {
                // A rename that collides with an existing key or unique value is reported to the
                // user as TestCaseAlreadyExists; any other database failure becomes a general
                // system error that keeps the original exception as its cause.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer) ||
                    DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.TestCaseAlreadyExists, dbException);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, dbException);
            }

            // The caller's identity object is returned as it came in; nothing read from the
            // database is merged into it.
            return testCase.TestCaseIdentity;
        }

        /// <summary>
        /// Add test script steps to the specified test case
        /// </summary>
        /// <param name="scriptStep"> Script step to update</param>
        public void UpdateScriptStep(ScriptStep scriptStep, ResourceIdentity resource)
        {
            // Here the argument checks sit inside the try, but their exceptions are not
            // DbException, so they still propagate unchanged rather than becoming ErrorGeneral.
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(scriptStep), scriptStep);
                ArgumentValidator.ValidateForNotNull(nameof(resource), resource);

                // Only ACTION_DATA and the two audit columns change. EXECUTION_ORDER and
                // ACTION_TYPE keep their stored values, so moving a step or changing its type is
                // not possible through this call.
                var sqlCommandText = "UPDATE PROCESS_TEST_SCRIPT SET ACTION_DATA=@ActionData, LAST_MODIFIED_BY_USER=@User, LAST_MODIFIED_DATE=@Date WHERE UNIQUE_ID=@Id";
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                // The step is located by its own UNIQUE_ID; the test case id on the step is not
                // used by this statement.
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(scriptStep.ScriptStepIdentity.Id));
                // ACTION_DATA is written with the second converter flag set to true, and every
                // read of ACTION_DATA in this class passes true in the same position, so a change
                // here must be mirrored in the readers.
                databaseAccessor.AddInParameter(dbCommand, "@ActionData", DbType.String, JsonConverter.ConvertToJson(scriptStep.ActionData, true, true, false));
                databaseAccessor.AddInParameter(dbCommand, "@Date", DbType.DateTime, DateTime.Now);
                // The resource argument, not anything on the step, is recorded as the user who
                // last changed the step.
                databaseAccessor.AddInParameter(dbCommand, "@User", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));

                var recordsCount = databaseAccessor.ExecuteNonQuery(dbCommand);
                // No row with the given UNIQUE_ID yields ScriptStepNotFound, which, being a user
                // exception, passes the DbException handler below.
                if (recordsCount == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ScriptStepNotFound, null);
                }
            }
            catch (DbException ex)
            {
                // Unlike the insert methods, this handler maps no constraint violation to a user
                // error; every database failure becomes ErrorGeneral.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }

        /// <summary>
        /// Updates execution order for step associated with deletion/insertion
        /// </summary>
        /// <param name="scriptStep">Script step that will be deleted</param>
        /// <param name="incrementExecutionOrder">true for incrementing the Execution Order and false for decrementing it</param>
        public void UpdateExecutionOrder(DatabaseAccessor databaseAccessor, ScriptStep scriptStep, bool incrementExecutionOrder)
        {
            // The accessor is supplied by the caller so the renumbering runs through the same
            // accessor as the delete or insert it accompanies, in DeleteScriptStep and
            // AddScriptStep.
            ArgumentValidator.ValidateForNotNull(nameof(databaseAccessor), databaseAccessor);
            ArgumentValidator.ValidateForNotNull(nameof(scriptStep), scriptStep);

            try
            {
                // The default text is the decrement used after a delete: every step of the same
                // test case at or after the given position moves up one. Example: after deleting
                // step 2 of 1,2,3,4 the rows hold 1,3,4, and running this with @ExecutionOrder = 2
                // turns them into 1,2,3.
                string sqlCommandText = @"UPDATE PROCESS_TEST_SCRIPT SET EXECUTION_ORDER = EXECUTION_ORDER - 1 WHERE EXECUTION_ORDER >= @ExecutionOrder AND TEST_CASE_ID = @TestCaseId";
                if (incrementExecutionOrder)
                {
                    // The increment is used before an insert and opens a gap at the target
                    // position. Example: with steps 1,2,3 and a new step at position 2, the rows
                    // become 1,3,4, and the insert then fills position 2.
                    sqlCommandText = @"UPDATE PROCESS_TEST_SCRIPT SET EXECUTION_ORDER = EXECUTION_ORDER + 1 WHERE EXECUTION_ORDER >= @ExecutionOrder AND TEST_CASE_ID = @TestCaseId";
                }

                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                // The position is sent as Int16, so execution orders must fit in a short; the
                // comparison uses the step's ExecutionOrder as it stands on the passed object.
                databaseAccessor.AddInParameter(dbCommand, "@ExecutionOrder", DbType.Int16, scriptStep.ExecutionOrder);
                // Only steps of the step's own test case are renumbered, so TestCaseIdentity.Id
                // must be filled on the passed step.
                databaseAccessor.AddInParameter(dbCommand, "@TestCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(scriptStep.TestCaseIdentity.Id));
                // The affected row count is ignored; a shift at a position past the last step
                // simply changes no rows and is not an error.
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }

        /// <summary>
        /// Cancels Test Plan Execution.
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="process"></param>
        public void CancelExecuteTestPlan(string resourceId, ProcessIdentity process)
        {
            // Both arguments are checked before the try, so a blank resource id or a null process
            // fails without touching the database.
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace(nameof(resourceId), resourceId);
            ArgumentValidator.ValidateForNotNull(nameof(process), process);

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // The two status values are cast to short and written into the SQL text as
                // literals. Only rows of this resource and process that are still Pending or
                // InProgress get flagged, so results that already finished keep their recorded
                // outcome.
                string sqlCommandText = $"UPDATE PROCESS_TEST_CASE_RESULT SET CANCEL_EXECUTION = 1 WHERE RESOURCE_ID = @ResourceId AND PROCESS_ID = @ProcessId AND RESULT IN ({(short)ProcessTestResultStatus.Pending}, {(short)ProcessTestResultStatus.InProgress})";
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(process.Id));
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                // No row count is checked, so cancelling a run whose cases have all finished, or a
                // run that never started, completes silently.
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }

        /// <summary>
        /// Add/Updates Test Case Status entry for the Test Case coming from different thread.
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="processId"></param>
        /// <param name="testCaseId"></param>
        /// <param name="status"></param>
        public void UpdateTestCaseStatus(string resourceId, string processId, string testCaseId, ProcessTestResultStatus status, string errorText)
        {
            // All three ids must be non-blank strings; the process is passed here as a raw id
            // string rather than as a ProcessIdentity.
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace(nameof(resourceId), resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace(nameof(processId), processId);
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace(nameof(testCaseId), testCaseId);

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // This statement only updates: the row must already exist, as inserted by
                // AddTestCaseProgress, and a missing row is ignored because the affected count is
                // not checked.
                string sqlCommandText = @"UPDATE PROCESS_TEST_CASE_RESULT SET RESULT = @Status, ERROR_TEXT = @Error WHERE RESOURCE_ID = @ResourceId AND PROCESS_ID = @ProcessId AND TEST_CASE_ID = @TestCaseId";
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                databaseAccessor.AddInParameter(dbCommand, "@TestCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(testCaseId));
                // The enum is stored by its short value, which GetExecuteTestPlanResult casts back
                // into ProcessTestResultStatus.
                databaseAccessor.AddInParameter(dbCommand, "@Status", DbType.Int16, (short)status);
                // Error text is kept only for Failed. Any other status writes NULL, so a later
                // passing status clears an earlier error message for the same case.
                if (status == ProcessTestResultStatus.Failed)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Error", DbType.String, errorText);
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Error", DbType.String, DBNull.Value);
                }

                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }

        #endregion

        #region Delete Methods

        /// <summary>
        /// Deletes Test Step Conifiguration for Tests Except Script Steps which are provided by Process
        /// </summary>
        /// <param name="testCase"></param>
        /// <param name="processNodeIdentity"></param>
        public void DeleteTestActivityConfiguration(TestCaseIdentity testCaseIdentity, ProcessNodeIdentity processNodeIdentity)
        {
            // Deletes the configuration rows of one node of one process within one test case;
            // every iteration stored for that node goes at once.
            String sqlCommandText = "DELETE PROCESS_TEST_ACTIVITY_CONFIGURATION WHERE TEST_CASE_ID=@TestCaseId AND PROCESS_ID=@ProcessId AND NODE_ID=@NodeId";

            try
            {
                // Validation sits inside the try, yet its exceptions are not DbException, so they
                // reach the caller unchanged.
                ArgumentValidator.ValidateForNotNull(nameof(testCaseIdentity), testCaseIdentity);
                ArgumentValidator.ValidateForNotNull(nameof(processNodeIdentity), processNodeIdentity);

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                databaseAccessor.AddInParameter(dbCommand, "@TestCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(testCaseIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processNodeIdentity.ProcessId));
                // The node id is matched as a short, the same type used when
                // SaveTestActivityConfigurations inserts it.
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, processNodeIdentity.NodeId);

                var recordsCount = databaseAccessor.ExecuteNonQuery(dbCommand);
                // Zero deleted rows means nothing was configured for the node;
                // SaveTestActivityConfigurations catches exactly this TestStepNotFound code and
                // treats it as nothing to replace.
                if (recordsCount == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.TestStepNotFound, null);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }

        /// <summary>
        /// Deletes Test Case Record (child entries are deleted automatically because of the Foreign Key Constraint)
        /// </summary>
        /// <param name="testCaseIdentity"></param>
        public bool DeleteTestCase(TestCaseIdentity testCaseIdentity, bool getRollbackLogData, TestCase existingTestCase)
        {
            // A normal return always yields true, because a missing test case throws
            // TestCaseNotFound instead of reaching the final return; false is never returned.
            var rtnStatus = false;
            ArgumentValidator.ValidateForNotNull(nameof(testCaseIdentity), testCaseIdentity);
            try
            {
                // With rollback data requested, an OUTPUT clause is inserted between the table and
                // the WHERE clause, so the delete itself returns the removed row as a result set.
                var sqlCommand = "DELETE FROM PROCESS_TEST ";
                if (getRollbackLogData)
                {
                    // The OUTPUT column order must match the ordinal reads in
                    // ExecuteTestCaseDataReaderForDelete: name 0, process 1, modified date 2,
                    // description 3, user 4, init data 5.
                    sqlCommand += $@" OUTPUT
                                DELETED.NAME, DELETED.PROCESS_ID,  DELETED.LAST_MODIFIED_DATE, DELETED.DESCRIPTION , DELETED.LAST_MODIFIED_BY_USER, DELETED.INIT_DATA";
                }
                sqlCommand += " WHERE TEST_CASE_ID = @Id ";

                
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                // The same parameter serves both forms of the statement, which differ only in the
                // OUTPUT clause.
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(testCaseIdentity.Id));
                var recordsCount = 0;
                // existingTestCase must be a non-null object on the rollback path because it is
                // filled in place; when no rollback data is requested it is left untouched.
                if (getRollbackLogData)
                {
                    // A fresh identity replaces whatever the caller put there, so the name comes
                    // from the deleted row rather than from the caller.
                    existingTestCase.TestCaseIdentity = new TestCaseIdentity();
                    existingTestCase.TestCaseIdentity.Id = testCaseIdentity.Id;
                    // Child rows are read and removed before the parent row, so a cascade cannot
                    // remove them before their rows are returned.
                    existingTestCase.ActivityConfigurations = DeleteTestActivityConfigurations(testCaseIdentity, true);
                    // Script steps come back with their EXECUTION_ORDER, so a rebuild can reinsert
                    // them at their original positions.
                    existingTestCase.ScriptSteps = DeleteTestScriptActions(testCaseIdentity, true);
                    // The reader helper returns 1 when the deleted row came back and 0 otherwise,
                    // which stands in for the affected row count below.
                    recordsCount = ExecuteTestCaseDataReaderForDelete(databaseAccessor, dbCommand, existingTestCase);
                }
                else
                {
                    // Without rollback data the plain row count decides whether the test case
                    // existed.
                    recordsCount = databaseAccessor.ExecuteNonQuery(dbCommand);
                }
                // Without rollback data, the child rows are deleted only when the test case row
                // existed. A missing test case raises TestCaseNotFound.
                if (recordsCount > 0)
                {
                    // Activity settings and script steps are removed explicitly. On the rollback
                    // path they were already removed and returned before the parent delete, so
                    // the whole test case can be rebuilt after the parent row is gone.
                    if (!getRollbackLogData)
                    {
                        // These calls ignore their empty return values; a test case with no
                        // settings or steps still deletes cleanly because neither helper treats
                        // zero rows as an error.
                        DeleteTestActivityConfigurations(testCaseIdentity, false);
                        DeleteTestScriptActions(testCaseIdentity, false);
                    }
                    // Result rows are removed on both paths and are not part of the rollback data
                    // returned to the caller.
                    DeleteProcessTestCaseResult(testCaseIdentity);
                    rtnStatus = true;
                }
                else
                {
                    // Reached when no PROCESS_TEST row matched; on the rollback path the child
                    // rows have already been removed by then.
                    throw ExceptionHandler.CreateUserException(ErrorCode.TestCaseNotFound, null);
                }
            }
            catch (Microsoft.Data.SqlClient.SqlException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, sqlException);
            }

            return rtnStatus;
        }

        /// <summary>
        /// Deletes Script Steps Step Conifiguration for Tests
        /// </summary>
        /// <param name="testCaseIdentity"></param>
        public ScriptStepCollection DeleteTestScriptActions(TestCaseIdentity testCaseIdentity, bool getRollbackLogData)
        {
            // When no rollback data is requested the returned collection stays empty.
            var existingScriptSteps = new ScriptStepCollection();

            var sqlCommand = "DELETE FROM PROCESS_TEST_SCRIPT ";
            if (getRollbackLogData)
            {
                // The OUTPUT column order must match
                // ExecuteTestCaseScriptStepsDataReaderForDelete: step id 0, test case 1, action
                // data 2, execution order 3.
                sqlCommand += $@" OUTPUT
                                DELETED.UNIQUE_ID, DELETED.TEST_CASE_ID,  DELETED.ACTION_DATA, DELETED.EXECUTION_ORDER ";
            }
            sqlCommand += " WHERE TEST_CASE_ID=@TestCaseId";

            // The check runs after the SQL text is built but before any database call, so a null
            // identity fails without deleting anything.
            ArgumentValidator.ValidateForNotNull(nameof(testCaseIdentity), testCaseIdentity);
            try
            {
               
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                databaseAccessor.AddInParameter(dbCommand, "@TestCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(testCaseIdentity.Id));
                if (getRollbackLogData)
                {
                    // Reading the OUTPUT result set is what performs the delete; each returned
                    // step carries its EXECUTION_ORDER, and the rows arrive in whatever order the
                    // server emits them.
                    existingScriptSteps = ExecuteTestCaseScriptStepsDataReaderForDelete(databaseAccessor, dbCommand);
                }
                else
                {
                    // Zero deleted steps is not treated as an error on either path.
                    databaseAccessor.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
            
            return existingScriptSteps;
        }

        /// <summary>
        /// Deletes All Test Activity Configuration.
        /// </summary>
        /// <param name="testCaseIdentity"></param>
        /// <param name="processNodeIdentity"></param>
        private TestActivityConfigurationCollection DeleteTestActivityConfigurations(TestCaseIdentity testCaseIdentity, bool getRollbackLogData)
        {
            // When no rollback data is requested the returned collection stays empty.
            var existingTestActivityConfiguration = new TestActivityConfigurationCollection();

            var sqlCommand = "DELETE FROM PROCESS_TEST_ACTIVITY_CONFIGURATION ";
            if (getRollbackLogData)
            {
                // The OUTPUT column order must match the reader: test case 0, process 1, node 2,
                // iteration 3, settings 4, user 5, date 6.
                sqlCommand += $@" OUTPUT
                                DELETED.TEST_CASE_ID, DELETED.PROCESS_ID,  DELETED.NODE_ID, DELETED.ITERATION , DELETED.ACTIVITY_SETTINGS, 
                                DELETED.LAST_MODIFIED_BY_USER, DELETED.LAST_MODIFIED_DATE ";
            }
            sqlCommand += " WHERE TEST_CASE_ID = @TestCaseId";
            try
            { 
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                // There is no null check here; the only caller, DeleteTestCase, has already
                // validated the identity.
                databaseAccessor.AddInParameter(dbCommand, "@TestCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(testCaseIdentity.Id));
                if (getRollbackLogData)
                {
                    // Reading the OUTPUT result set performs the delete and returns every removed
                    // configuration of the test case across all nodes.
                    existingTestActivityConfiguration = ExecuteTestCaseActivityConfigurationsDataReaderForDelete(databaseAccessor, dbCommand);
                }
                else
                {
                    // Unlike DeleteTestActivityConfiguration, zero deleted rows raises nothing
                    // here.
                    databaseAccessor.ExecuteNonQuery(dbCommand);
                }
                
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
            
            return existingTestActivityConfiguration;
        }
        /// <summary>
        /// Deletes All Test Data from PROCESS_TEST_CASE_RESULT
        /// </summary>
        /// <param name="testCaseIdentity"></param>
        private void DeleteProcessTestCaseResult(TestCaseIdentity testCaseIdentity)
        {
            // Removes the result rows of every resource and process that ran this test case, not
            // just one run.
            string sqlCommandText = "DELETE FROM PROCESS_TEST_CASE_RESULT WHERE TEST_CASE_ID=@TestCaseId";
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                databaseAccessor.AddInParameter(dbCommand, "@TestCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(testCaseIdentity.Id));
                // The affected count is ignored, so a test case that was never executed passes
                // silently.
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }

        /// <summary>
        /// Deletes Test Plan (child entries are deleted automatically because of the Foreign Key Constraint) 
        /// </summary>
        /// <param name="processIdentity"></param>
        public TestCaseCollection DeleteTestPlan(ProcessIdentity processIdentity, bool getRollbackLogData)
        {
            // Get the test cases associated with the process
            var testCaseSummaryCollection = GetTestPlanSummary(processIdentity);
            // One TestCase is added per deleted case. When getRollbackLogData is false,
            // DeleteTestCase does not fill it, so the returned entries are blank TestCase objects.
            var existingTestCases = new TestCaseCollection();
            // A plan with no test cases returns the empty collection without touching jobs.
            if (testCaseSummaryCollection != null && testCaseSummaryCollection.Count > 0)
            {
                // Delete each test case
                testCaseSummaryCollection.ForEach(testCaseSummary =>
                {
                    var existingTestCase = new TestCase();
                    // DeleteTestCase throws instead of returning false, so a failure stops the
                    // loop; nothing in this method restores cases deleted earlier in the loop.
                    if (DeleteTestCase(testCaseSummary.TestCaseIdentity, getRollbackLogData, existingTestCase))
                    {
                        existingTestCases.Add(existingTestCase);
                        // A new JobCommonRepository is created for each deleted test case.
                        var jobCommonRepository = new JobCommonRepository();
                        // The job is looked up by the test case id, with the two flags passed as
                        // true and false.
                        var jobSummary = jobCommonRepository.GetJobInfo(testCaseSummary.TestCaseIdentity.Id, true, false);
                        // Job cleanup runs only after the test case row itself has been deleted; a
                        // null job summary makes the call a no-op.
                        DeleteProcessTestCaseJobInEditMode(testCaseSummary.TestCaseIdentity, jobSummary);
                    }
                });
            }
            return existingTestCases;
        }

        /// <summary>
        /// This method deletes the case along with the test case info
        /// in case shared OR job and case otherwise, if job is in queue state
        /// </summary>
        /// <param name="testCaseIdentity"></param>
        public void DeleteProcessTestCaseJobInEditMode(TestCaseIdentity testCaseIdentity, JobSummary jobSummary)
        {
            ArgumentValidator.ValidateForNotNull(nameof(testCaseIdentity), testCaseIdentity);
            // The id string is checked as well as the identity object, since each job delete below
            // is keyed on it.
            ArgumentValidator.ValidateListForNotNullOrEmpty(nameof(testCaseIdentity) + ".Id", testCaseIdentity.Id);

            var jobCommonRepository = new JobCommonRepository();
            // With no job summary there is nothing to remove and the method returns without any
            // call.
            if (jobSummary != null)
            {
                // A TestCase job has only its case deleted, then the method returns, so DeleteJob
                // is never called for it.
                if (jobSummary.JobType == JobType.TestCase)
                {
                    jobCommonRepository.DeleteCase(new JobIdentity() { Id = testCaseIdentity.Id }, jobSummary);
                    return;
                }

                // Every other job type deletes the job keyed by the test case id, passing the
                // summary along.
                jobCommonRepository.DeleteJob(new JobIdentity() { Id = testCaseIdentity.Id }, jobSummary);

                //if it is a "Fail override" job, then also delete the associated case
                if (jobSummary.JobType == JobType.FailOverride)
                {
                    // The associated case is addressed by AssociatedCaseId from the summary, not
                    // by the test case id.
                    jobCommonRepository.DeleteCase(new JobIdentity() { Id = jobSummary.AssociatedCaseId }, jobSummary);
                }
            }
        }

        /// <summary>
        /// Deletes Process Reference (child entries are deleted automatically because of the Foreign Key Constraint) 
        /// </summary>
        /// <param name="processIdentity"></param>
        public void DeleteProcessReference(TestSuiteIdentity testSuiteIdentity)
        {
            ArgumentValidator.ValidateForNotNull(nameof(testSuiteIdentity), testSuiteIdentity);

            try
            {
                // Deletes every PROCESS_REFERENCE row whose REFERENCE_ID equals the suite id,
                // whatever process it belongs to.
                string sqlCommandText = "DELETE FROM PROCESS_REFERENCE WHERE REFERENCE_ID = @Id";

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(testSuiteIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Type", DbType.Int16, ProcessReferenceType.TestSuite);
                // The affected count is ignored, so a suite with no process references deletes
                // nothing and raises nothing.
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (Microsoft.Data.SqlClient.SqlException sqlEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, sqlEx);
            }
        }


        /// <summary>
        /// Deletes Test Suite Record (child entries are deleted automatically because of the Foreign Key Constraint) 
        /// </summary>
        /// <param name="processIdentity"></param>
        public void DeleteTestSuite(TestSuiteIdentity testSuiteIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("TestSuiteIdentity", testSuiteIdentity);

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                // Removes the given version and every older version of the suite. Example: with
                // versions 1, 2 and 3 stored, passing version 2 deletes 1 and 2 and keeps 3;
                // GetTestSuiteToDelete computes such a cut-off version.
                var sqlCommandText = "DELETE FROM TEST_SUITE WHERE UNIQUE_ID = @testSuiteId AND VERSION <= @version";
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                databaseAccessor.AddInParameter(dbCommand, "@testSuiteId", DbType.Binary, BinaryConverter.ConvertStringToByte(testSuiteIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@version", DbType.Int16, testSuiteIdentity.Version);

                var recordsDeleted = databaseAccessor.ExecuteNonQuery(dbCommand);
                // Zero deleted rows, meaning no version at or below the given one exists for this
                // id, yields TestSuiteNotFound.
                if (recordsDeleted == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.TestSuiteNotFound, null);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }

        /// <summary>
        /// Deletes Script Step Record
        /// </summary>
        /// <param name="scriptStepIdentity"></param>
        public void DeleteScriptStep(ScriptStepIdentity stepIdentity)
        {
            // The argument check is outside the try, so a null identity is not rewrapped as
            // ErrorGeneral.
            ArgumentValidator.ValidateForNotNull(nameof(stepIdentity), stepIdentity);

            // The OUTPUT clause returns the deleted step's test case and position in the same
            // statement, so the renumbering below knows where the gap is without a separate read
            // beforehand.
            string sqlCommandText = $@"DELETE FROM PROCESS_TEST_SCRIPT OUTPUT DELETED.TEST_CASE_ID, DELETED.EXECUTION_ORDER WHERE UNIQUE_ID=@ScriptStepId";
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                databaseAccessor.AddInParameter(dbCommand, "@ScriptStepId", DbType.Binary, BinaryConverter.ConvertStringToByte(stepIdentity.Id));
                // A fresh step is built holding only what UpdateExecutionOrder needs: its test
                // case id and execution order, both taken from the deleted row.
                var scriptStep = new ScriptStep();
                scriptStep.ScriptStepIdentity.Id = stepIdentity.Id;
                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // No returned row means no step had that id; nothing was deleted, and the
                    // exception skips the renumbering.
                    if (dataReader.Read())
                    {
                        scriptStep.TestCaseIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        // The position is read back as a short to match the Int16 parameter the
                        // shift uses.
                        scriptStep.ExecutionOrder = Convert.ToInt16(dataReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ScriptStepNotFound, null);
                    }
                }

                // Decrementing closes the gap left by the delete. Example: deleting the step at
                // order 2 of steps 1..4 renumbers 3 and 4 to 2 and 3. This runs after the reader
                // is disposed, on the same accessor.
                UpdateExecutionOrder(databaseAccessor, scriptStep, false);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }
        #endregion

        #region Check Status Methods
        /// <summary>
        /// Checks If the Test Suite is locked.
        /// </summary>
        /// <param name="testCaseIdentity"></param>
        /// <param name="ResourceIdentity"></param>
        public ResourceIdentity IsTestSuiteLocked(TestSuiteIdentity testSuiteIdentity)
        {
            ArgumentValidator.ValidateForNotNull(nameof(testSuiteIdentity), testSuiteIdentity);

            // A null result means the latest version of the suite is not locked.
            ResourceIdentity resourceIdentity = null;

            try
            {
                string sqlCommandText = String.Empty;

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                // Only the highest version's LOCKED_BY is read; locks on older versions are
                // ignored, matching LockTestSuite and UnlockTestSuite, which also act on the
                // latest version only.
                sqlCommandText = @"SELECT LOCKED_BY FROM TEST_SUITE WHERE UNIQUE_ID = @Id AND VERSION = 
							(SELECT MAX(VERSION) FROM TEST_SUITE WHERE UNIQUE_ID = @Id)";
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(testSuiteIdentity.Id));

                // The using declaration disposes the reader at the end of the try block, after the
                // checks below.
                using var dataReader = databaseAccessor.ExecuteReader(dbCommand);
                if (dataReader.Read())
                {
                    // A NULL LOCKED_BY leaves the result null; otherwise only the lock holder's id
                    // is filled, with no name.
                    if (!dataReader.IsDBNull(0))
                    {
                        resourceIdentity = new ResourceIdentity();
                        resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                    }
                }
                else
                {
                    // No row at all means the suite id does not exist, which differs from an
                    // unlocked suite.
                    throw ExceptionHandler.CreateUserException(ErrorCode.TestSuiteNotFound, null);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
            return resourceIdentity;
        }
        #endregion

        #region Delete Methods

        /// <summary>
        /// Delete Test Case Results 
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="process"></param>
        public void DeleteTestCaseResult(string resourceId, ProcessIdentity process)
        {
            // Both arguments are checked before the try, so invalid input fails without touching
            // the database.
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace(nameof(resourceId), resourceId);
            ArgumentValidator.ValidateForNotNull(nameof(process), process);

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // Clears every result row of this resource for the process, whatever its status or
                // cancel flag, so a following run starts from an empty result set.
                string sqlCommandText = $"DELETE FROM PROCESS_TEST_CASE_RESULT WHERE PROCESS_ID = @ProcessId AND RESOURCE_ID = @ResourceId";
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(process.Id));
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                // Zero deleted rows is not an error.
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }
        /// <summary>
        /// Executes a DELETE with OUTPUT from DeleteTestCase and copies the single returned
        /// PROCESS_TEST row into the given test case; returns 1 when a row came back and 0
        /// otherwise, which the caller uses as the affected count.
        /// </summary>
        private int ExecuteTestCaseDataReaderForDelete(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand, TestCase testCase)
        {
            int index = 0;
            using (var dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                if (dataReader.Read())
                {
                    // Ordinal positions follow the OUTPUT list in DeleteTestCase; the name is
                    // trimmed just as GetTestCase trims it.
                    testCase.TestCaseIdentity.Name = Convert.ToString(dataReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture).Trim();
                    testCase.ProcessIdentity = new ProcessIdentity { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1)) };
                    testCase.LastModifiedOn = Convert.ToDateTime(dataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                    testCase.Description = Convert.ToString(dataReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                    // Only the id of the last-modifying user is restored; the delete path joins no
                    // resource name.
                    testCase.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                    // INIT_DATA is nullable; a NULL leaves InitializationData at its default on
                    // the rebuilt test case.
                    if(!dataReader.IsDBNull(5))
                    {
                        // The same converter flags as GetTestCase are used, so the rebuilt
                        // initialization data matches a normal read.
                        testCase.InitializationData = JsonConverter.ConvertFromJson<TestInitData>(Convert.ToString(dataReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture), false, false, false);
                    }
                    // At most one row is read because TEST_CASE_ID selects a single test case.
                    index = index + 1;
                }
            }
            return index;
        }


        /// <summary>
        /// Reads every row from the DELETE ... OUTPUT result set of
        /// DeleteTestActivityConfigurations and turns each into a TestActivityConfiguration for
        /// rollback.
        /// </summary>
        private TestActivityConfigurationCollection ExecuteTestCaseActivityConfigurationsDataReaderForDelete(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            var testActivityConfigurations = new TestActivityConfigurationCollection();

            using (var dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dataReader.Read())
                {
                    var testActivityConfiguration = new TestActivityConfiguration();
                    testActivityConfiguration.TestCaseIdentity = new TestCaseIdentity { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0)) };
                    // The process id and node id together form the node identity a configuration
                    // belongs to.
                    testActivityConfiguration.ProcessNodeIdentity = new ProcessNodeIdentity { ProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1)), NodeId = Convert.ToInt16(dataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture) };
                    testActivityConfiguration.Iteration = Convert.ToInt32(dataReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                    testActivityConfiguration.TestActivitySettings = JsonConverter.ConvertFromJson<TestActivitySettings>(Convert.ToString(dataReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture), false, false, false);
                    // The date comes from column 6 and the user from column 5, following the
                    // OUTPUT list even though the properties are set in the other order.
                    testActivityConfiguration.LastModifiedOn = Convert.ToDateTime(dataReader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);
                    // Only the user id is restored; no resource name is joined on this delete
                    // path.
                    testActivityConfiguration.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5));
                    testActivityConfigurations.Add(testActivityConfiguration);
                }
            }
            return testActivityConfigurations;
        }

        /// <summary>
        /// Reads every row from the DELETE ... OUTPUT result set of DeleteTestScriptActions and
        /// turns each into a ScriptStep, including its execution order.
        /// </summary>
        private ScriptStepCollection ExecuteTestCaseScriptStepsDataReaderForDelete(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            var scriptSteps = new ScriptStepCollection();

            using (var dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dataReader.Read())
                {
                    var scriptStep = new ScriptStep
                    {
                        ScriptStepIdentity = { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0)) },
                        TestCaseIdentity = { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1)) },
                        ActionData = JsonConverter.ConvertFromJson<ScriptAction>(Convert.ToString(dataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture), false, true, false),
                        ExecutionOrder = Convert.ToInt16(dataReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture)
                    };

                    scriptSteps.Add(scriptStep);
                }
            }
            return scriptSteps;
        }

        #endregion

        #region Get Methods
        /// <summary>
        /// Gets Test Case based on TestCaseIdentity
        /// </summary>
        /// <param name="testCaseIdentity"></param>
        /// <returns>TestCase</returns>
        public TestCase GetTestCase(TestCaseIdentity testCaseIdentity, TestCaseOptions testCaseOptions, ResourceIdentity resource)
        {
            // The resource argument is not validated; it is used only when assertion descriptions
            // are rebuilt with GetLatestNames.
            ArgumentValidator.ValidateForNotNull(nameof(testCaseIdentity), testCaseIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(testCaseOptions), testCaseOptions);
            try
            {
                var testCase = new TestCase();
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // The {0} placeholder takes the optional INIT_DATA column, so reader ordinal 7
                // exists only when initialization data was requested.
                string sqlCommandText = @"SELECT PT.TEST_CASE_ID, PT.PROCESS_ID, PT.NAME, PT.LAST_MODIFIED_BY_USER, PT.LAST_MODIFIED_DATE, PT.DESCRIPTION, AWR.RESOURCE_NAME {0} FROM PROCESS_TEST PT 
                                LEFT OUTER JOIN AW_RESOURCE AWR ON PT.LAST_MODIFIED_BY_USER = AWR.RESOURCE_ID 
								WHERE PT.TEST_CASE_ID = @TestCaseId";

                var selectClause = string.Empty;
                if (testCaseOptions.GetInitializationData)
                {
                    selectClause = ", PT.INIT_DATA";
                }
                // Example: with GetInitializationData true the select list ends "AWR.RESOURCE_NAME
                // , PT.INIT_DATA FROM"; with it false the placeholder becomes empty and the list
                // ends at RESOURCE_NAME.
                sqlCommandText = string.Format(System.Globalization.CultureInfo.InvariantCulture, sqlCommandText, selectClause);
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                databaseAccessor.AddInParameter(dbCommand, "@TestCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(testCaseIdentity.Id));

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        // The id and name are read from ordinals 0 and 2; the name is trimmed.
                        testCase.TestCaseIdentity = new TestCaseIdentity { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0)), Name = Convert.ToString(dataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture).Trim()};
                        testCase.ProcessIdentity = new ProcessIdentity { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1)) };
                        testCase.LastModifiedOn = Convert.ToDateTime(dataReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                        testCase.Description = Convert.ToString(dataReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);
                        // The user id comes from PROCESS_TEST and the name from the join, so a
                        // dangling user id still gets a name.
                        testCase.LastModifiedUser = new ResourceIdentity { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3)), Name = dataReader.IsDBNull(6) ? Strings.GetString(StringName.Unknown) : Convert.ToString(dataReader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture).Trim() };
                        
                        // The second check guards ordinal 7, which only exists when the option
                        // added INIT_DATA to the query.
                        if (testCaseOptions.GetInitializationData)
                        {
                            if (!dataReader.IsDBNull(7))
                            {
                                testCase.InitializationData = JsonConverter.ConvertFromJson<TestInitData>(Convert.ToString(dataReader.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture), false, false, false);
                                // After deserialising, values of the two regex-list variable types
                                // are turned into their string form; values of every other type
                                // keep whatever the JSON converter produced.
                                foreach (var variableValue in testCase.InitializationData.InitializationVariables)
                                {
                                    if (variableValue.VariableType == VariableType.InternalRegexList || variableValue.VariableType == VariableType.RegexList)
                                    {
                                        if (variableValue.Value != null)
                                        {
                                            variableValue.Value = Convert.ToString(variableValue.Value, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // No row means no test case has this id; the user exception is not caught
                        // by the DbException handler.
                        throw ExceptionHandler.CreateUserException(ErrorCode.TestCaseNotFound, null);
                    }
                }

                // Steps and configurations are fetched by separate queries after the reader above
                // is disposed, each on its own accessor.
                if (testCaseOptions.GetScriptSteps)
                {
                    // The caller's identity is passed on; it holds the same id as the one read
                    // back.
                    testCase.ScriptSteps = GetScriptSteps(testCaseIdentity, testCaseOptions, resource);
                }

                if (testCaseOptions.GetActivityConfiguration)
                {
                    // A null node identity asks for the configurations of every node of this test
                    // case.
                    testCase.ActivityConfigurations = GetTestActivityConfigurations(testCase.TestCaseIdentity, null, testCaseOptions);
                }

                return testCase;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }

        /// <summary>
        /// Gets Test Activity Configurations for Specified Test Case
        /// </summary>
        /// <param name="testCaseIdentity"></param>
        /// <returns></returns>
        public TestActivityConfigurationCollection GetTestActivityConfigurations(TestCaseIdentity testCaseIdentity, ProcessNodeIdentity processNodeIdentity, TestCaseOptions testCaseOptions)
        {
            // Both the test case identity and the options are required; processNodeIdentity may be
            // null.
            ArgumentValidator.ValidateForNotNull(nameof(testCaseIdentity), testCaseIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(testCaseOptions), testCaseOptions);
            try
            {
                var testActivityConfigurations = new TestActivityConfigurationCollection();
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                string sqlCommand = @"SELECT PTA.TEST_CASE_ID, PTA.PROCESS_ID, PTA.NODE_ID, PTA.ITERATION, PTA.ACTIVITY_SETTINGS, PTA.LAST_MODIFIED_BY_USER, PTA.LAST_MODIFIED_DATE, AWR.RESOURCE_NAME FROM PROCESS_TEST_ACTIVITY_CONFIGURATION PTA 
                                LEFT OUTER JOIN AW_RESOURCE AWR ON PTA.LAST_MODIFIED_BY_USER = AWR.RESOURCE_ID 
								WHERE PTA.TEST_CASE_ID=@TestCaseId";

                // With a node identity the result narrows to one process node; with null every
                // configuration of the test case is returned.
                if (processNodeIdentity != null)
                {
                    sqlCommand += " AND PTA.NODE_ID=@NodeId AND PTA.PROCESS_ID=@ProcessId";
                }
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                // Parameters are added only when their placeholders were appended above, so the
                // command text and parameter list stay in step.
                if (processNodeIdentity != null)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, processNodeIdentity.NodeId);
                    databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processNodeIdentity.ProcessId));
                }
                databaseAccessor.AddInParameter(dbCommand, "@TestCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(testCaseIdentity.Id));

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // One ProcessCommonRepository is reused for all rows of this read.
                    var processRepository = new ProcessCommonRepository();
                    while (dataReader.Read())
                    {
                        var testActivityConfiguration = new TestActivityConfiguration();
                        testActivityConfiguration.TestCaseIdentity = new TestCaseIdentity { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0)) };
                        testActivityConfiguration.ProcessNodeIdentity = new ProcessNodeIdentity { ProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1)), NodeId = Convert.ToInt16(dataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture) };
                        testActivityConfiguration.Iteration = Convert.ToInt32(dataReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                        testActivityConfiguration.TestActivitySettings = JsonConverter.ConvertFromJson<TestActivitySettings>(Convert.ToString(dataReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture), false, false, false);
                        testActivityConfiguration.LastModifiedOn = Convert.ToDateTime(dataReader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);
                        testActivityConfiguration.LastModifiedUser = new ResourceIdentity { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5)), Name = dataReader.IsDBNull(7) ? Strings.GetString(StringName.Unknown) : Convert.ToString(dataReader.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture).Trim() };
                        // With GetLatestNames, the stored parent process names are overwritten in
                        // place with current names and versions, and the description is rebuilt
                        // from the node's current name, so renames made after saving show up.
                        if (testCaseOptions.GetLatestNames)
                        {
                            GetLatestProcessNames(processRepository, testActivityConfiguration.TestActivitySettings.ParentProcesses);
                            // The owner scope is fixed to Process, and the owner id is the
                            // configuration's own process id.
                            var ownerProcessNameAndVersion = GetLatestDataOwnerName(processRepository, VariableScope.Process, testActivityConfiguration.ProcessNodeIdentity.ProcessId, testActivityConfiguration.TestActivitySettings.ParentProcesses);
                            // Uses the Activity branch of GetDescription: owner name, the
                            // separator character, then the node name; the assertion arguments are
                            // null because that branch does not use them.
                            testActivityConfiguration.TestActivitySettings.Description = GetDescription(processRepository, testActivityConfiguration.ProcessNodeIdentity.ProcessId, ownerProcessNameAndVersion, testActivityConfiguration.ProcessNodeIdentity.NodeId, testActivityConfiguration.TestActivitySettings.ParentProcesses, null, TestActionType.Activity, null, null);
                        }
                        testActivityConfigurations.Add(testActivityConfiguration);
                    }
                }

                return testActivityConfigurations;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }

        /// <summary>
        /// Gets Test Plan Summary (TextCaseSummary) for the given process
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns>TestCaseSummaryCollection</returns>
        public TestCaseSummaryCollection GetTestPlanSummary(ProcessIdentity processIdentity)
        {
            // Only the process identity is required; an empty plan yields an empty collection,
            // never null.
            ArgumentValidator.ValidateForNotNull(nameof(processIdentity), processIdentity);

            var testCaseSummaryCollection = new TestCaseSummaryCollection();

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // Returns summary fields only, sorted by name; no script steps, settings or
                // initialization data are read.
                string sqlCommandText = @"SELECT PT.TEST_CASE_ID, PT.NAME,PT.DESCRIPTION,
                               PT.LAST_MODIFIED_DATE, PT.LAST_MODIFIED_BY_USER, AWR.RESOURCE_NAME FROM PROCESS_TEST PT LEFT OUTER JOIN AW_RESOURCE AWR 
                               ON PT.LAST_MODIFIED_BY_USER = AWR.RESOURCE_ID WHERE PT.PROCESS_ID=@ProcessId ORDER BY NAME";
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        var testCaseSummary = new TestCaseSummary();

                        testCaseSummary.TestCaseIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        // Unlike GetTestCase, the name is not trimmed here.
                        testCaseSummary.TestCaseIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        testCaseSummary.Description = Convert.ToString(dataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                        testCaseSummary.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                        testCaseSummary.LastModifiedByUser = new ResourceIdentity();
                        // A NULL user id leaves an empty ResourceIdentity with no id or name; a
                        // user id without a matching AW_RESOURCE row gets the localised Unknown
                        // name.
                        if (!dataReader.IsDBNull(4))
                        {
                            testCaseSummary.LastModifiedByUser.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                            if (!dataReader.IsDBNull(5))
                            {
                                testCaseSummary.LastModifiedByUser.Name = Convert.ToString(dataReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                testCaseSummary.LastModifiedByUser.Name = Strings.GetString(StringName.Unknown);
                            }
                        }

                        testCaseSummaryCollection.Add(testCaseSummary);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }

            return testCaseSummaryCollection;
        }

        /// <summary>
        /// Gets all test suite summaries.
        /// </summary>
        /// <returns>TestSuiteSummaryCollection</returns>
        public TestSuiteSummaryCollection GetTestSuitesSummary(TestSuiteFilter testSuiteFilter, ResourceIdentity resourceIdentity)
        {
            // Only the filter is required; resourceIdentity is handed to the SQL generator
            // unchecked and may be null there.
            ArgumentValidator.ValidateForNotNull(nameof(testSuiteFilter), testSuiteFilter);

            var testSuiteSummaryCollection = new TestSuiteSummaryCollection();

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // Two aliases of AW_RESOURCE resolve the last-modifying user and the lock holder
                // independently, each through a left join.
                string sqlCommandText = @"SELECT TS.UNIQUE_ID,TS.NAME,TS.VERSION, TS.LAST_MODIFIED_DATE, TS.LAST_MODIFIED_BY_USER,AWR1.RESOURCE_NAME,
                               TS.LOCKED_BY, AWR2.RESOURCE_NAME FROM TEST_SUITE TS 
                              LEFT JOIN AW_RESOURCE AWR1 ON TS.LAST_MODIFIED_BY_USER=AWR1.RESOURCE_ID 
                              LEFT JOIN AW_RESOURCE AWR2 ON TS.LOCKED_BY=AWR2.RESOURCE_ID";

                // The generator turns the category, the search text and the resource into a WHERE
                // clause and returns its parameters separately; the column names tell it which
                // columns to filter.
                var searchTextFilter = new SearchTextFilter
                {
                    CategoryColumn = "TS.CATEGORY_ID",
                    Category = testSuiteFilter.Category,
                    Resource = resourceIdentity,
                    SearchColumn = "TS.NAME",
                    SearchText = testSuiteFilter.SearchText
                };
                var searchTextSqlGenerator = new SearchTextSqlGenerator();

                // The version filter appended next starts with AND, so the generated text must
                // always open a WHERE clause for the command to be valid.
                sqlCommandText += searchTextSqlGenerator.GetCategoryWhereClauseForSearchText(searchTextFilter, out DatabaseParameterCollection searchTextParameters);
                // The correlated subquery keeps only the newest version of each suite. Example: a
                // suite stored as versions 1, 1.1 and 2 appears once, as version 2.
                sqlCommandText += " AND TS.VERSION= (SELECT MAX(VERSION) FROM TEST_SUITE WHERE UNIQUE_ID = TS.UNIQUE_ID)";
                sqlCommandText += " ORDER BY NAME";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                // Generator parameters are added only when there are any.
                if (searchTextParameters != null && searchTextParameters.Count > 0)
                {
                    databaseAccessor.AddInParameters(dbCommand, searchTextParameters);
                }

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        var testSuiteSummary = new TestSuiteSummary();

                        testSuiteSummary.TestSuiteIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        testSuiteSummary.TestSuiteIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        // Versions are read as doubles, so fractional version numbers survive.
                        testSuiteSummary.TestSuiteIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                        testSuiteSummary.LastModifiedByDate = Convert.ToDateTime(dataReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                        testSuiteSummary.LastModifiedByUser = new ResourceIdentity();
                        if (!dataReader.IsDBNull(4))
                        {
                            testSuiteSummary.LastModifiedByUser.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                            if (!dataReader.IsDBNull(5))
                            {
                                testSuiteSummary.LastModifiedByUser.Name = Convert.ToString(dataReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                testSuiteSummary.LastModifiedByUser.Name = Strings.GetString(StringName.Unknown);
                            }
                        }
                        // LockedBy stays null for an unlocked suite, whereas LastModifiedByUser is
                        // always an object, possibly empty.
                        if (!dataReader.IsDBNull(6))
                        {
                            testSuiteSummary.LockedBy = new ResourceIdentity();
                            testSuiteSummary.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(6));
                            if (!dataReader.IsDBNull(7))
                            {
                                testSuiteSummary.LockedBy.Name = Convert.ToString(dataReader.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                testSuiteSummary.LockedBy.Name = Strings.GetString(StringName.Unknown);
                            }
                        }

                        testSuiteSummaryCollection.Add(testSuiteSummary);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }

            return testSuiteSummaryCollection;
        }

        /// <summary>
        /// Gets Test Plan for the given process
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public TestCaseCollection GetProcessTestPlan(ProcessIdentity processIdentity, ResourceIdentity resource)
        {
            // The resource is not validated here; it is passed on to GetTestCase for assertion
            // descriptions.
            ArgumentValidator.ValidateForNotNull(nameof(processIdentity), processIdentity);

            var testCaseCollection = new TestCaseCollection();

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // Only ids are read; each full test case is loaded by GetTestCase inside the loop
                // while this reader is still open, and without ORDER BY the cases come in server
                // order.
                string sqlCommandText = @"SELECT TEST_CASE_ID FROM PROCESS_TEST WHERE PROCESS_ID=@ProcessId";
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        var testCase = new TestCase();

                        testCase.TestCaseIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        // Loads initialization data, steps and configurations for each case;
                        // GetLatestNames is not set, so stored descriptions are kept. Each case
                        // costs a test case query plus a step query and a configuration query.
                        testCase = GetTestCase(testCase.TestCaseIdentity, new TestCaseOptions { GetActivityConfiguration = true, GetInitializationData = true, GetScriptSteps = true }, resource);
                        testCaseCollection.Add(testCase);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
            return testCaseCollection;
        }

        /// <summary>
        /// Gets the Test Suite based on the Identity
        /// </summary>
        /// <param name="testSuiteIdentity"></param>
        /// <returns></returns>
        public TestSuite GetTestSuite(TestSuiteIdentity testSuiteIdentity)
        {
            ArgumentValidator.ValidateForNotNull(nameof(testSuiteIdentity), testSuiteIdentity);

            // At least one of Id and Name must be given; when both are empty the Id goes through
            // the not-null check.
            if (string.IsNullOrEmpty(testSuiteIdentity.Id) && string.IsNullOrEmpty(testSuiteIdentity.Name))
            {
                ArgumentValidator.ValidateForNotNull(nameof(testSuiteIdentity.Id), testSuiteIdentity.Id);
            }

            try
            {
                var testSuite = new TestSuite();
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                string sqlCommandText = string.Empty;

                // A version of -1 or 0 means the latest version, found with MAX(VERSION); any
                // other value selects that exact version.
                if (testSuiteIdentity.Version == -1 || testSuiteIdentity.Version == 0)
                {
                    // When both Id and Name are set, the Id wins and the Name is ignored.
                    if (!string.IsNullOrEmpty(testSuiteIdentity.Id))
                    {
                        sqlCommandText = @"SELECT TS.UNIQUE_ID, TS.NAME, TS.VERSION, TS.CATEGORY_ID, TS.PROCESSES, CA.NAME FROM TEST_SUITE TS 
                                LEFT OUTER JOIN CATEGORY CA ON TS.CATEGORY_ID = CA.CATEGORY_ID 
								WHERE TS.UNIQUE_ID=@Id AND TS.VERSION=(SELECT MAX(VERSION) FROM TEST_SUITE WHERE TEST_SUITE.UNIQUE_ID=@Id)";
                    }
                    else if (!string.IsNullOrEmpty(testSuiteIdentity.Name))
                    {
                        // The latest version by name is taken over every row carrying that name.
                        sqlCommandText = @"SELECT TS.UNIQUE_ID, TS.NAME, TS.VERSION, TS.CATEGORY_ID, TS.PROCESSES, CA.NAME FROM TEST_SUITE TS 
                                LEFT OUTER JOIN CATEGORY CA ON TS.CATEGORY_ID = CA.CATEGORY_ID 
								WHERE TS.NAME=@Name AND TS.VERSION=(SELECT MAX(VERSION) FROM TEST_SUITE WHERE TEST_SUITE.NAME=@Name)";
                    }
                }
                else
                {
                    // For an exact version the same Id-before-Name preference applies.
                    if (!string.IsNullOrEmpty(testSuiteIdentity.Id))
                    {
                        sqlCommandText = @"SELECT TS.UNIQUE_ID, TS.NAME, TS.VERSION, TS.CATEGORY_ID, TS.PROCESSES, CA.NAME FROM TEST_SUITE TS 
                                LEFT OUTER JOIN CATEGORY CA ON TS.CATEGORY_ID = CA.CATEGORY_ID 
								WHERE TS.UNIQUE_ID=@Id AND TS.VERSION=@Version";
                    }
                    else
                    {
                        sqlCommandText = @"SELECT TS.UNIQUE_ID, TS.NAME, TS.VERSION, TS.CATEGORY_ID, TS.PROCESSES, CA.NAME FROM TEST_SUITE TS 
                                LEFT OUTER JOIN CATEGORY CA ON TS.CATEGORY_ID = CA.CATEGORY_ID 
								WHERE TS.NAME=@Name AND TS.VERSION=@Version";
                    }
                }


                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                // The parameter chosen follows the same Id-then-Name preference as the query
                // branch above, so the placeholder in the text always gets its value.
                if (!string.IsNullOrEmpty(testSuiteIdentity.Id))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(testSuiteIdentity.Id));
                }
                else if (!string.IsNullOrEmpty(testSuiteIdentity.Name))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, testSuiteIdentity.Name);
                }

                // @Version is added only for the exact-version queries, which are the only ones
                // that reference it.
                if (testSuiteIdentity.Version != -1 && testSuiteIdentity.Version != 0)
                {
                    // The version is bound as Double here, while SaveTestSuite writes it as
                    // Decimal.
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, testSuiteIdentity.Version);
                }
                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        // The identity returned is the stored one, so a request for the latest
                        // version comes back with the actual version number.
                        testSuite.TestSuiteIdentity = new TestSuiteIdentity { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0)), Name = Convert.ToString(dataReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture), Version = Convert.ToDouble(dataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture) };
                        // The category id comes from TEST_SUITE and its name from the left join on
                        // CATEGORY.
                        testSuite.CategoryIdentity = new CategoryIdentity { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3)), Name = Convert.ToString(dataReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture)};
                        // PROCESSES holds the suite's process list as JSON; the deserialised list
                        // is used below through Count.
                        testSuite.Processes = JsonConverter.ConvertFromJson<ProcessIdentityCollection>(Convert.ToString(dataReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture), false, false, false);
                        if (testSuite.Processes.Count > 0)
                        {
                            // Fills the name of each listed process in place; the returned suite
                            // is the same object, so the result is not needed.
                            DoesProcessExists(testSuite);
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.TestSuiteNotFound, null);
                    }
                }

                return testSuite;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }

        /// <summary>
        /// Finds the owning process either straight from a test case id in Item1 or, when Item1 is
        /// null, through the test case of the script step in Item2; returns null when nothing is
        /// found.
        /// </summary>
        public ProcessIdentity GetProcessIdentity(ValueTuple<TestCaseIdentity, ScriptStepIdentity> identity)
        {
            try
            {
                // The tuple is a value type; when Item1 is null, Item2 must be set because its Id
                // is read below.
                ArgumentValidator.ValidateForNotNull(nameof(identity), identity);
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                // The text ends at the equals sign and is completed with either a parameter or a
                // subquery below.
                string sqlCommandText = "SELECT PROCESS_ID FROM PROCESS_TEST WHERE TEST_CASE_ID=";
                string id = string.Empty;
                if (identity.Item1 != null)
                {
                    sqlCommandText += "@Id";
                    id = identity.Item1.Id;
                }
                else
                {
                    // The subquery maps the step's UNIQUE_ID to its TEST_CASE_ID in the same round
                    // trip.
                    sqlCommandText += "(SELECT TEST_CASE_ID FROM PROCESS_TEST_SCRIPT WHERE UNIQUE_ID=@Id)";
                    id = identity.Item2.Id;
                }

                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                // ExecuteScalar yields the first column of the first row, or null when no row
                // matches.
                object processIdentity = databaseAccessor.ExecuteScalar(dbCommand);
                // A missing row or a NULL PROCESS_ID yields null instead of an identity.
                if (processIdentity != null && processIdentity != DBNull.Value)
                {
                    // The binary PROCESS_ID is converted back to the string id form used
                    // throughout the model.
                    return new ProcessIdentity { Id = BinaryConverter.ConvertByteToString((byte[])processIdentity) };
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
            // Reached when no test case or step matched, or when the stored process id was NULL.
            return null;
        }
        /// <summary>
        /// Get Test Suite Versions based on the given Test Suite id.
        /// </summary>
        /// <param name="testSuiteIdentity"></param>
        /// <returns>Test Suite Version Collection</returns>
        public TestSuiteVersionCollection GetTestSuiteVersions(TestSuiteIdentity testSuiteIdentity)
        {
            // Only the suite id is used; name and version on the identity are ignored.
            ArgumentValidator.ValidateForNotNull(nameof(testSuiteIdentity), testSuiteIdentity);

            var testSuiteVersionCollection = new TestSuiteVersionCollection();

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // Returns one entry per stored version of the suite; without ORDER BY the versions
                // come in server order.
                string sqlCommandText = @"SELECT TS.UNIQUE_ID, TS.VERSION, TS.NAME, TS.LAST_MODIFIED_DATE, TS.LAST_MODIFIED_BY_USER, AWR.RESOURCE_NAME
                               FROM TEST_SUITE TS LEFT OUTER JOIN AW_RESOURCE AWR ON TS.LAST_MODIFIED_BY_USER=AWR.RESOURCE_ID
                               WHERE UNIQUE_ID= @testSuiteId ";
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                databaseAccessor.AddInParameter(dbCommand, "@testSuiteId", DbType.Binary, BinaryConverter.ConvertStringToByte(testSuiteIdentity.Id));

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        var testSuiteVersion = new TestSuiteVersion();

                        // Each entry carries the name stored with that version, so renames across
                        // versions stay visible.
                        testSuiteVersion.TestSuiteIdentity = new TestSuiteIdentity { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0)), Version = Convert.ToDouble(dataReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture), Name = Convert.ToString(dataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture) };
                        testSuiteVersion.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                        testSuiteVersion.LastModifiedBy = new ResourceIdentity();
                        // A NULL user id leaves an empty ResourceIdentity; a user without an
                        // AW_RESOURCE row gets the Unknown name.
                        if (!dataReader.IsDBNull(4))
                        {
                            testSuiteVersion.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                            if (!dataReader.IsDBNull(5))
                            {
                                testSuiteVersion.LastModifiedBy.Name = Convert.ToString(dataReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                testSuiteVersion.LastModifiedBy.Name = Strings.GetString(StringName.Unknown);
                            }
                        }

                        testSuiteVersionCollection.Add(testSuiteVersion);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }

            return testSuiteVersionCollection;
        }

        /// <summary>
        /// Gets Unique Name for the Test Case.
        /// </summary>
        /// <param name="testCaseIdentity"></param>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public string GetUniqueTestCaseName(TestCaseIdentity testCaseIdentity, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull(nameof(testCaseIdentity), testCaseIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(processIdentity), processIdentity);

            // Starts from the requested name and, while it is taken within this process, asks
            // StringHelper.GetDuplicateName for candidate 1, 2 and so on; each candidate is
            // derived from the original name, not from the previous candidate, with 40 passed as
            // the length argument.
            var name = testCaseIdentity.Name;
            var processId = processIdentity.Id;
            short index = 1;
            // Each pass runs one query through IsTestCaseNameUnique; a free name on the first pass
            // returns the requested name unchanged.
            while (!IsTestCaseNameUnique(name, processId))
            {
                name = StringHelper.GetDuplicateName(testCaseIdentity.Name, index++, 40);
            };
            return name;
        }

        /// <summary>
        /// Gets the script step of a test case given the step's execution order.
        /// </summary>
        public ScriptStep GetScriptStepByOrder(TestCaseIdentity testCaseIdentity, int order, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull(nameof(testCaseIdentity), testCaseIdentity);
            // No try/catch surrounds this method, so database errors reach the caller as raw
            // exceptions rather than ErrorGeneral.
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
            ScriptStep scriptStep = null;

            // Returns null when no step sits at that order; EXECUTION_ORDER is not selected, so
            // the returned step keeps its default ExecutionOrder.
            string sqlCommandText = "SELECT UNIQUE_ID, TEST_CASE_ID, ACTION_DATA FROM PROCESS_TEST_SCRIPT WHERE TEST_CASE_ID=@TestCaseId AND EXECUTION_ORDER = @ORDER";
            DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
            databaseAccessor.AddInParameter(dbCommand, "@TestCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(testCaseIdentity.Id));
            // The order is bound as Int32 here, while the insert and shift statements use Int16.
            databaseAccessor.AddInParameter(dbCommand, "@ORDER", DbType.Int32, order);

            using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
            {
                if (dataReader.Read())
                {
                    scriptStep = new ScriptStep
                    {
                        ScriptStepIdentity = { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0)) },
                        TestCaseIdentity = { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1)) },
                        ActionData = JsonConverter.ConvertFromJson<ScriptAction>(Convert.ToString(dataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture), false, true, false)
                    };
                }
            }
            return scriptStep;
        }

        /// <summary>
        /// Gets the next Test Case in the Test Plan for the given process.
        /// </summary>
        /// <param name="processIdentity">The process for which the next test case is to be retrieved.</param>
        /// <param name="testCaseIdentity">The test case for whose next execution Test case is to be retrieved.</param>
        /// <returns> Next TestCase. If next test case not available, returns null.</returns>
        public TestCase GetNextProcessTestCase(ProcessIdentity processIdentity, ref string executedTestCaseIds)
        {
            ArgumentValidator.ValidateForNotNull(nameof(processIdentity), processIdentity);

            try
            {
                TestCase testCase = new TestCase();
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // TOP 1 without ORDER BY: which remaining case comes next is left to the server.
                string sqlCommandText = @"SELECT TOP 1 PT.TEST_CASE_ID, PT.PROCESS_ID, PT.NAME, PT.LAST_MODIFIED_BY_USER, PT.LAST_MODIFIED_DATE, PT.DESCRIPTION, PT.INIT_DATA FROM PROCESS_TEST PT 
								WHERE PT.PROCESS_ID = @ProcessId";

                // An empty or blank list means nothing has run yet, so no exclusion is added.
                if (!string.IsNullOrWhiteSpace(executedTestCaseIds))
                {
                    // The list goes into the command text as written rather than as parameters, so
                    // it must contain only the formatted ids this method appends below.
                    sqlCommandText = sqlCommandText + " AND PT.TEST_CASE_ID NOT IN (" + executedTestCaseIds + ")";
                }

                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        testCase.TestCaseIdentity = new TestCaseIdentity { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0)), Name = Convert.ToString(dataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture).Trim() };
                        // FormatGuid renders the id in the form used inside the NOT IN list.
                        // Example: after two calls the list holds "id1,id2" and the third query
                        // excludes both.
                        var testCaseIdentity = databaseAccessor.FormatGuid(testCase.TestCaseIdentity.Id);
                        if (string.IsNullOrEmpty(executedTestCaseIds))
                        {
                            executedTestCaseIds = testCaseIdentity;
                        }
                        else
                        {
                            executedTestCaseIds = executedTestCaseIds + "," + testCaseIdentity;
                        }
                        // The last-modified user is not filled on this path; only process, date,
                        // description and initialization data follow.
                        testCase.ProcessIdentity = new ProcessIdentity { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1)) };
                        testCase.LastModifiedOn = Convert.ToDateTime(dataReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                        testCase.Description = Convert.ToString(dataReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);

                        // Unlike GetTestCase, INIT_DATA is read here with a different last
                        // converter flag.
                        if (!dataReader.IsDBNull(6))
                        {
                            testCase.InitializationData = JsonConverter.ConvertFromJson<TestInitData>(Convert.ToString(dataReader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture), false, false, true);
                            // Values of the two regex-list variable types are turned into strings,
                            // as GetTestCase does after its read.
                            foreach (var variableValue in testCase.InitializationData.InitializationVariables)
                            {
                                if (variableValue.VariableType == VariableType.InternalRegexList || variableValue.VariableType == VariableType.RegexList)
                                {
                                    if (variableValue.Value != null)
                                    {
                                        variableValue.Value = Convert.ToString(variableValue.Value, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Null signals that every case of the process has been returned;
                        // executedTestCaseIds is left as it was.
                        testCase = null;
                    }
                }

                return testCase;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }

        /// <summary>
        /// Get script step order
        /// </summary>
        /// <param name="testCaseId"></param>
        /// <param name="scriptStepId"></param>
        /// <returns></returns>
        public int GetScriptStepOrder(TestCaseIdentity testCaseIdentity, ScriptStepIdentity scriptStepIdentity)
        {
            ArgumentValidator.ValidateForNotNull(nameof(scriptStepIdentity), scriptStepIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(testCaseIdentity), testCaseIdentity);

            // The default of 1 is returned when the query yields NULL.
            int order = 1;
            var sqlCommandText = string.Empty;
            // With a step id, the step's stored position is returned; without one, the position
            // after the last step of the test case is computed.
            if (!string.IsNullOrEmpty(scriptStepIdentity.Id))
            {
                sqlCommandText = "SELECT EXECUTION_ORDER FROM PROCESS_TEST_SCRIPT WHERE UNIQUE_ID=@Id";
            }
            else
            {
                // MAX over no rows returns one row holding NULL. Example: steps 1 to 3 give 4; a
                // test case with no steps gives NULL, and the default of 1 is kept.
                sqlCommandText = "SELECT MAX(EXECUTION_ORDER) +1 FROM PROCESS_TEST_SCRIPT WHERE TEST_CASE_ID=@Id";
            }

            var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
            var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

            // The single @Id parameter holds the step id or the test case id, matching whichever
            // query was chosen above.
            if (!string.IsNullOrEmpty(scriptStepIdentity.Id))
            {
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(scriptStepIdentity.Id));
            }
            else
            {
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(testCaseIdentity.Id));
            }
            using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
            {
                if (dataReader.Read())
                {
                    if (!dataReader.IsDBNull(0))
                    {
                        order = Convert.ToInt32(dataReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    // Only the step-id query can return no row, because the aggregate query always
                    // returns one; ScriptStepNotFound therefore means an unknown step id.
                    throw ExceptionHandler.CreateUserException(ErrorCode.ScriptStepNotFound, null);
                }
            }

            return order;
        }

        /// <summary>
        /// Gets last execute test plan status 
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="process"></param>
        /// <returns></returns>
        public TestPlanOutputCollection GetExecuteTestPlanResult(string resourceId, ProcessIdentity process)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace(nameof(resourceId), resourceId);
            ArgumentValidator.ValidateForNotNull(nameof(process), process);
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // The inner join with PROCESS_TEST drops results whose test case no longer exists
                // under this process, and supplies each case's name.
                string sqlCommandText = "SELECT R.PROCESS_ID, R.TEST_CASE_ID, RESULT, ERROR_TEXT, CANCEL_EXECUTION, NAME FROM PROCESS_TEST_CASE_RESULT R JOIN PROCESS_TEST T ON R.TEST_CASE_ID = T.TEST_CASE_ID AND R.PROCESS_ID = T.PROCESS_ID WHERE R.PROCESS_ID = @ProcessId AND RESOURCE_ID = @ResourceId";
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(process.Id));
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                var testPlanOutputCollection = new TestPlanOutputCollection();
                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        var testPlanOutput = new TestPlanOutput();
                        testPlanOutput.TestCaseIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
                        testPlanOutput.TestCaseIdentity.Name = Convert.ToString(dataReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        // A NULL ERROR_TEXT leaves the result's error text at its default.
                        if (!dataReader.IsDBNull(3))
                        {
                            testPlanOutput.TestCaseResult.ErrorText = Convert.ToString(dataReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        }
                        // The cancel flag overrides the stored RESULT: a flagged row reports
                        // Cancelled whatever status it last recorded.
                        var cancelStatus = Convert.ToBoolean(dataReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                        // The initial Pending is overwritten on both branches below.
                        var status = ProcessTestResultStatus.Pending;
                        if (cancelStatus)
                        {
                            status = ProcessTestResultStatus.Cancelled;
                        }
                        else
                        {
                            // RESULT holds the short value written by AddTestCaseProgress and
                            // UpdateTestCaseStatus.
                            status = (ProcessTestResultStatus)Convert.ToInt16(dataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                        }
                        testPlanOutput.TestCaseResult.Status = status;
                        testPlanOutput.TestProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        testPlanOutputCollection.Add(testPlanOutput);
                    }
                }
                return testPlanOutputCollection;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }

        /// <summary>
        /// Gets if the test case execution is cancelled.
        /// </summary>
        /// <returns></returns>
        public bool IsTestCaseCancelled(string resourceId, ProcessIdentity process)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace(nameof(resourceId), resourceId);
            ArgumentValidator.ValidateForNotNull(nameof(process), process);
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // True when any result row of this resource and process is flagged;
                // CancelExecuteTestPlan flags every pending and in-progress case at once, so one
                // flag stands for the whole run.
                string sqlCommandText = "SELECT COUNT(CANCEL_EXECUTION) FROM PROCESS_TEST_CASE_RESULT WHERE PROCESS_ID = @ProcessId AND RESOURCE_ID = @ResourceId AND CANCEL_EXECUTION = 1";
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(process.Id));
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                // COUNT always returns a row, so the scalar is never null; any count above zero
                // means cancelled.
                return Convert.ToInt16(databaseAccessor.ExecuteScalar(dbCommand), System.Globalization.CultureInfo.InvariantCulture) > 0;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }

        /// <summary>
        /// Gets the TestSuiteIdentity for all the test suites to be deleted.
        /// </summary>
        /// <param name="numberToRetain"> Number of versions to retain</param>
        /// <returns> List of TestSuiteIdentities to be deleted. </returns>
        public TestSuiteIdentityCollection GetTestSuitesToDelete(short numberToRetain)
        {
            // Returns ids only; which versions go is decided per suite by GetTestSuiteToDelete.
            var testSuiteIdentityCollection = new TestSuiteIdentityCollection();
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // Returns each suite stored in more versions than numberToRetain. Example: with 3
                // to retain, a suite with 5 versions is returned and one with 3 is not. WITH
                // (NOLOCK) reads without shared locks, so uncommitted rows may be counted.
                string sqlCommandText = @"SELECT UNIQUE_ID FROM TEST_SUITE WITH (NOLOCK) 
                              GROUP BY UNIQUE_ID HAVING COUNT(UNIQUE_ID) > @NumberToRetain";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                databaseAccessor.AddInParameter(dbCommand, "@NumberToRetain", DbType.Int16, numberToRetain);

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        var testSuiteIdentity = new TestSuiteIdentity();
                        testSuiteIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        testSuiteIdentityCollection.Add(testSuiteIdentity);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }

            return testSuiteIdentityCollection;
        }

        /// <summary>
        /// Gets the number of test scripts created between dates.
        /// </summary>
        public int GetNumberOfTestScriptsCreatedBetweenDates(DateTime fromDate, DateTime toDate)
        {
            // Counts test cases whose creation date equals their last-modified date, meaning they
            // were never edited after insert, and that were created within the inclusive BETWEEN
            // range.
            string sqlCommandText = "SELECT COUNT(TEST_CASE_ID) FROM PROCESS_TEST  WITH (NOLOCK) WHERE CREATED_DATE = LAST_MODIFIED_DATE AND CREATED_DATE BETWEEN @FromDate AND @ToDate";

            var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
            var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

            databaseAccessor.AddInParameter(dbCommand, "@FromDate", DbType.DateTime, fromDate);
            databaseAccessor.AddInParameter(dbCommand, "@ToDate", DbType.DateTime, toDate);

            // COUNT returns an int, which the cast relies on; there is no try/catch, so database
            // errors reach the caller unwrapped.
            return (int)databaseAccessor.ExecuteScalar(dbCommand);
        }

        /// <summary>
        /// Checks the Test suite version and gets the Test suite to be deleted.
        /// </summary>
        /// <param name="uniqueId"></param>
        /// <returns>TestSuiteIdentity</returns>
        public TestSuiteIdentity GetTestSuiteToDelete(string uniqueId)
        {
            // Only null is rejected; the string is used unchanged as the suite id.
            ArgumentValidator.ValidateForNotNull("testsuiteIdentity", uniqueId);

            var testSuiteIdentity = new TestSuiteIdentity();
            testSuiteIdentity.Id = uniqueId;

            var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
            // Finds the cut-off version: the lowest among the newest NumberOfTestSuiteVersions + 1
            // versions. Example: retain 3 with versions 1 to 5; the top 4 are 5, 4, 3 and 2, so
            // MIN gives 2, and DeleteTestSuite with version 2 removes 1 and 2 and keeps 3, 4 and
            // 5.
            string sqlCommandText = @"SELECT MIN(VERSION) FROM TEST_SUITE WITH (NOLOCK) WHERE VERSION IN 
                             (SELECT TOP (@MaxToRetain + 1) VERSION FROM TEST_SUITE WITH (NOLOCK) WHERE UNIQUE_ID = @UniqueId
                                ORDER BY VERSION DESC)";
            var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
            databaseAccessor.AddInParameter(dbCommand, "@UniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(uniqueId));
            // The retention count comes from the server settings, not from an argument of this
            // method.
            databaseAccessor.AddInParameter(dbCommand, "@MaxToRetain", DbType.Int32, ServerSettings.ServerEntity.RetentionPolicyServerSettings.NumberOfTestSuiteVersions);
            using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
            {
                if (dataReader.Read())
                {
                    // With no versions the subquery is empty, MIN returns NULL and Version keeps
                    // its default.
                    if (!dataReader.IsDBNull(0))
                    {
                        testSuiteIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
            // The name is taken from the suite's latest version, or is empty when no row exists.
            testSuiteIdentity.Name = GetTestSuiteName(uniqueId);
            return testSuiteIdentity;
        }

        /// <summary>
        /// Checks If the Test suite exists.
        /// </summary>
        /// <returns>TestSuiteName</returns>
        private string GetTestSuiteName(string uniqueId)
        {
            ArgumentValidator.ValidateForNotNull(nameof(uniqueId), uniqueId);

            string sqlCommandText = string.Empty;
            // An empty string is returned when no row or a NULL name is found.
            var testSuiteName = string.Empty;
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // Only the latest version's name is read, matching how summaries show suites.
                sqlCommandText = @"SELECT NAME	FROM TEST_SUITE 
				WHERE UNIQUE_ID = @UniqueID AND VERSION = (SELECT MAX(VERSION) FROM TEST_SUITE WHERE UNIQUE_ID=@UniqueID)";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
                databaseAccessor.AddInParameter(dbCommand, "@UniqueID", DbType.Binary, BinaryConverter.ConvertStringToByte(uniqueId));
                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        if (!dataReader.IsDBNull(0))
                        {
                            testSuiteName = Convert.ToString(dataReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
            return testSuiteName;
        }

        /// <summary>
        /// Checks If the Test Case Name is unqie for the Process
        /// </summary>
        /// <param name="name"></param>
        /// <param name="processId"></param>
        /// <returns></returns>
        private bool IsTestCaseNameUnique(string name, string processId)
        {
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // The name must match exactly within one process; case sensitivity follows the
                // column collation.
                var sqlCommandText = new StringBuilder(@" SELECT NAME
															         FROM PROCESS_TEST
															         WHERE NAME = @Name AND PROCESS_ID= @ProcessId");

                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText.ToString());
                databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, name);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Any matching row means the name is taken in this process.
                    if (dataReader.Read())
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (DbException ex)
            {

                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }

        /// <summary>
        /// Checks If the process exists and gets the process name for the given test suite.
        /// </summary>
        /// <param name="testCaseCollection"></param>
        /// <returns></returns>
        private TestSuite DoesProcessExists(TestSuite testSuite)
        {
            // Fills each listed process's name in place and returns the same suite object.
            ProcessCommonRepository processRepository = new ProcessCommonRepository();
            foreach (ProcessIdentity process in testSuite.Processes)
            {
                // Every process's Version is set to 0 before the check and stays 0 in the returned
                // suite, replacing the version read from the suite's JSON.
                process.Version = 0;
                // A process with no map for that version gets the localised Unknown name.
                if (!processRepository.DoesProcessMapVersionExists(process))
                {
                    process.Name = Strings.GetString(StringName.Unknown);
                }
                else
                {
                    process.Name = processRepository.GetProcessName(process.Id);
                    // When the process has no name, the skin name for the same id and version 0 is
                    // used instead.
                    if (string.IsNullOrWhiteSpace(process.Name))
                    {
                        process.Name = processRepository.GetSkinName(process.Id, process.Version);
                    }
                }
            }
            return testSuite;
        }

        /// <summary>
        /// Gets Script Steps for Specified Test Case
        /// </summary>
        /// <param name="testCase"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        private ScriptStepCollection GetScriptSteps(TestCaseIdentity testCase, TestCaseOptions testCaseOptions, ResourceIdentity resource)
        {
            // Only the test case identity is checked; testCaseOptions is read for every step and
            // must be non-null.
            ArgumentValidator.ValidateForNotNull(nameof(testCase), testCase);

            var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

            // Ordering by EXECUTION_ORDER makes the collection order follow the run order,
            // although the order column itself is not read.
            var sqlCommandText = "SELECT UNIQUE_ID, TEST_CASE_ID, ACTION_DATA FROM PROCESS_TEST_SCRIPT WHERE TEST_CASE_ID=@TestCaseId ORDER BY EXECUTION_ORDER";
            var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

            databaseAccessor.AddInParameter(dbCommand, "@TestCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(testCase.Id));

            var scriptSteps = new ScriptStepCollection();

            using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
            {
                // One ProcessCommonRepository serves all steps of the test case.
                var processRepository = new ProcessCommonRepository();
                while (dataReader.Read())
                {
                    var scriptStep = new ScriptStep
                    {
                        ScriptStepIdentity = { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0)) },
                        TestCaseIdentity = { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1)) },
                        ActionData = JsonConverter.ConvertFromJson<ScriptAction>(Convert.ToString(dataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture), false, true, false)
                    };

                    //Set the Description and Process Version
                    if (scriptStep.ActionData.ActionType == TestActionType.ManualStep)
                    {
                        // Without GetLatestNames the description stored in ACTION_DATA is kept as
                        // it was saved.
                        if (testCaseOptions.GetLatestNames)
                        {
                            GetLatestProcessNames(processRepository, scriptStep.ActionData.ParentProcesses);
                            // The owner scope and id come from the step's node identity, so a
                            // server-scoped step gets the server name.
                            var ownerProcessNameAndVersion = GetLatestDataOwnerName(processRepository, scriptStep.ActionData.ScriptNodeIdentity.DataOwnerType, scriptStep.ActionData.ScriptNodeIdentity.DataOwnerId, scriptStep.ActionData.ParentProcesses);
                            scriptStep.ActionData.Description = GetDescription(processRepository, scriptStep.ActionData.ScriptNodeIdentity.DataOwnerId, ownerProcessNameAndVersion, scriptStep.ActionData.ScriptNodeIdentity.NodeId, scriptStep.ActionData.ParentProcesses, null, TestActionType.ManualStep, null, null);
                        }
                    }
                    else if (scriptStep.ActionData.ActionType == TestActionType.EventAssertion)
                    {
                        // The as cast relies on ActionType agreeing with the deserialised runtime
                        // type; a mismatch yields null.
                        var eventScriptAction = scriptStep.ActionData as EventScriptAction;

                        if (testCaseOptions.GetLatestNames)
                        {
                            GetLatestProcessNames(processRepository, eventScriptAction.ParentProcesses);
                            var ownerProcessNameAndVersion = GetLatestDataOwnerName(processRepository, eventScriptAction.ScriptNodeIdentity.DataOwnerType, eventScriptAction.ScriptNodeIdentity.DataOwnerId, eventScriptAction.ParentProcesses);
                            // The description is the owner name, the separator character and the
                            // event's name.
                            eventScriptAction.Description = ownerProcessNameAndVersion.Item1 + "¶ " + eventScriptAction.EventIdentity.Name;
                        }
                    }
                    else if (scriptStep.ActionData.ActionType == TestActionType.StateAssertion)
                    {
                        var stateScriptAction = scriptStep.ActionData as StateScriptAction;
                        if (testCaseOptions.GetLatestNames)
                        {
                            GetLatestProcessNames(processRepository, stateScriptAction.ParentProcesses);
                            var ownerProcessNameAndVersion = GetLatestDataOwnerName(processRepository, stateScriptAction.ScriptNodeIdentity.DataOwnerType, stateScriptAction.ScriptNodeIdentity.DataOwnerId, stateScriptAction.ParentProcesses);
                            // The description is the owner name, the separator character and the
                            // state's name.
                            stateScriptAction.Description = ownerProcessNameAndVersion.Item1 + "¶ " + stateScriptAction.StateIdentity.Name;
                        }
                    }
                    else if (scriptStep.ActionData.ActionType == TestActionType.VariableAssertion)
                    {
                        var variableScriptAction = scriptStep.ActionData as VariableValueAction;
                        if (testCaseOptions.GetLatestNames)
                        {
                            GetLatestProcessNames(processRepository, variableScriptAction.ParentProcesses);
                            var ownerProcessNameAndVersion = GetLatestDataOwnerName(processRepository, variableScriptAction.ScriptNodeIdentity.DataOwnerType, variableScriptAction.ScriptNodeIdentity.DataOwnerId, variableScriptAction.ParentProcesses);
                            // The variable is looked up by its id, the step's owner id and version
                            // 0.
                            var variableIdentity = new VariableIdentity();

                            variableIdentity.Id = variableScriptAction.Variable.VarId;
                            variableIdentity.OwnerId = variableScriptAction.ScriptNodeIdentity.DataOwnerId;
                            variableIdentity.Version = 0;

                            IVariableRepository variableCommonRepository = RepositoryFactory.CreateVariableRepository();
                            variableScriptAction.Variable.DisplayName = variableCommonRepository.GetVariableDisplayName(variableIdentity);
                            if(string.IsNullOrEmpty(variableScriptAction.Variable.DisplayName))
                            {
                                // Setting the owner id to default dalsatix, since there are possibilities: user variables might be mapped in clone for initialization steps
                                variableIdentity.OwnerId = ServerSettings.ServerId;
                                variableScriptAction.Variable.DisplayName = variableCommonRepository.GetVariableDisplayName(variableIdentity);
                            }
                            // The description is the owner name, the separator character and the
                            // variable's display name.
                            variableScriptAction.Description = ownerProcessNameAndVersion.Item1 + "¶ " + variableScriptAction.Variable.DisplayName;
                        }
                    }
                    else if (scriptStep.ActionData.ActionType == TestActionType.Assertion)
                    {
                        // For assertion steps the owner comes from the first assertion, so the
                        // collection must hold at least one entry.
                        var scriptAssertionAction = scriptStep.ActionData as ScriptAssertionAction;
                        if (testCaseOptions.GetLatestNames)
                        {
                            GetLatestProcessNames(processRepository, scriptAssertionAction.ParentProcesses);
                            var ownerProcessNameAndVersion = GetLatestDataOwnerName(processRepository, scriptAssertionAction.Assertions[0].ScriptAssertionIdentity.DataOwnerType, scriptAssertionAction.Assertions[0].ScriptAssertionIdentity.DataOwnerId, scriptAssertionAction.ParentProcesses);
                            // Node id 0 is passed because the assertion branch of GetDescription
                            // does not use a node; the resource and the test case id are forwarded
                            // for the variable-name lookup.
                            scriptAssertionAction.Description = GetDescription(processRepository, scriptAssertionAction.Assertions[0].ScriptAssertionIdentity.DataOwnerId, ownerProcessNameAndVersion, (short)0, scriptAssertionAction.ParentProcesses, scriptAssertionAction.Assertions, TestActionType.Assertion, resource, testCase.Id);
                        }
                    }

                    // Every step is added whether or not its description was refreshed.
                    scriptSteps.Add(scriptStep);
                }
            }
            return scriptSteps;
        }

        /// <summary>
        /// Builds a step description from the owner name, the separator character and a detail text
        /// chosen by actionType and, for assertions, by the first assertion's type; any other
        /// combination returns an empty string.
        /// </summary>
        private string GetDescription(ProcessCommonRepository processRepository, string dataOwnerId, ValueTuple<string, double> nameAndVersion, short nodeId, ProcessIdentityCollection parentProcesses, ScriptAssertionCollection assertions, TestActionType actionType, ResourceIdentity resource, string jobId)
        {
            string stepDescription = string.Empty;
            string description = string.Empty;
            if (actionType == TestActionType.Activity || actionType == TestActionType.ManualStep)
            {
                // The node's current name is resolved against the owner id and the parent process
                // list.
                stepDescription = processRepository.GetNodeNameUsingOwnerId(dataOwnerId, nodeId, parentProcesses, true);
                description = nameAndVersion.Item1 + "¶ " + stepDescription;
            }
            else if (actionType == TestActionType.Assertion)
            {
                // Only the first assertion's type selects the branch; each helper then skips
                // assertions of other types.
                if (assertions[0].AssertionType == TestAssertionType.VariableValue)
                {
                    VariableCommonRepository variableCommonRepository = new VariableCommonRepository();
                    // Variable names come from VariableCommonRepository, which receives the
                    // resource and the job id as passed in.
                    StringCollection variables = variableCommonRepository.GetLatestVariablesName(assertions, resource, jobId, parentProcesses);
                    // Several names are joined with the localised word for "and", so names A and B
                    // give "A and B".
                    description = variables.Join(" " + Strings.GetString(StringName.And) + " ");
                    description = nameAndVersion.Item1 + "¶ " + description;
                }
                else if (assertions[0].AssertionType == TestAssertionType.State)
                {
                    // State entries are produced by GetStatesName, one per state assertion.
                    StringCollection stateDescription = GetStatesName(assertions);
                    description = stateDescription.Join(" " + Strings.GetString(StringName.And) + " ");
                    description = nameAndVersion.Item1 + "¶ " + description;
                }
                else if (assertions[0].AssertionType == TestAssertionType.Event)
                {
                    // Event entries are produced by GetEventsDescription, one per event assertion.
                    var events = GetEventsDescription(assertions);
                    description = events.Join(" " + Strings.GetString(StringName.And) + " ");
                    description = nameAndVersion.Item1 + "¶ " + description;
                }
                else if (assertions[0].AssertionType == TestAssertionType.ActivityScriptAssertion)
                {
                    // Activity entries are produced by GetActivityAssertionDescription, one per
                    // activity assertion.
                    StringCollection activityDescription = GetActivityAssertionDescription(assertions, processRepository, parentProcesses, dataOwnerId);
                    description = activityDescription.Join(" " + Strings.GetString(StringName.And) + " ");
                    description = nameAndVersion.Item1 + "¶ " + description;
                }
            }
            return description;
        }

        /// <summary>
        /// Produces one text per state assertion, labelled as a user state or a process state, with
        /// the state name in quotes.
        /// </summary>
        private StringCollection GetStatesName(ScriptAssertionCollection assertions)
        {
            ArgumentValidator.ValidateForNotNull(nameof(assertions), assertions);
            // An empty collection is rejected before any text is built.
            ArgumentValidator.ValidateCountGreaterThanZero(nameof(assertions), assertions.Count);
            StringCollection stateDescription = new StringCollection();

            foreach (ScriptAssertion assertion in assertions)
            {
                string description = string.Empty;
                if (assertion.AssertionType == TestAssertionType.State)
                {
                    StateScriptAssertion assert = assertion as StateScriptAssertion;

                    // User scope is labelled UserState; every other scope is labelled
                    // ProcessState. Example: a process-scope state "Ready" gives the ProcessState
                    // label followed by = "Ready".
                    if (assertion.ScriptAssertionIdentity.DataOwnerType == VariableScope.User)
                    {
                        description = Strings.GetString(StringName.UserState) + " = \"" + assert.StateIdentity.Name + "\"";
                    }
                    else
                    {
                        description = Strings.GetString(StringName.ProcessState) + " = \"" + assert.StateIdentity.Name + "\"";
                    }
                    stateDescription.Add(description);
                }
            }
            return stateDescription;
        }

        /// <summary>
        /// Produces one text per event assertion, giving the event's name and expected count.
        /// </summary>
        private StringCollection GetEventsDescription(ScriptAssertionCollection assertions)
        {
            ArgumentValidator.ValidateForNotNull(nameof(assertions), assertions);
            ArgumentValidator.ValidateCountGreaterThanZero(nameof(assertions), assertions.Count);

            var eventsDescription = new StringCollection();

            foreach (ScriptAssertion assertion in assertions)
            {
                string description = string.Empty;

                if (assertion.AssertionType == TestAssertionType.Event)
                {
                    var eventAssert = assertion as EventScriptAssertion;

                    // Example: an event "Started" expected twice gives Started.Count ="2".
                    description = eventAssert.EventCount.EventIdentity.Name + ".Count =" + "\"" + eventAssert.EventCount.Count + "\"";
                    eventsDescription.Add(description);
                }
            }
            return eventsDescription;
        }

        /// <summary>
        /// Produces one text per activity assertion: the node's current name, the localised "should
        /// be executed" phrase and, when resources were chosen, a phrase about selected resources.
        /// </summary>
        private StringCollection GetActivityAssertionDescription(ScriptAssertionCollection assertions, ProcessCommonRepository processRepository, ProcessIdentityCollection parentProcesses, string dataOwnerId)
        {
            ArgumentValidator.ValidateForNotNull(nameof(assertions), assertions);
            ArgumentValidator.ValidateCountGreaterThanZero(nameof(assertions), assertions.Count);
            var activityDescription = new StringCollection();
            foreach (ScriptAssertion assertion in assertions)
            {
                string description = string.Empty;
                if (assertion.AssertionType == TestAssertionType.ActivityScriptAssertion)
                {
                    ActivityScriptAssertion assert = assertion as ActivityScriptAssertion;
                    // The node is resolved with the same owner id and parent processes used for
                    // the step's owner name.
                    description = processRepository.GetNodeNameUsingOwnerId(dataOwnerId, assert.ScriptAssertionIdentity.NodeId, parentProcesses, true) + " " + Strings.GetString(StringName.ShouldBeExecuted);
                    // The extra phrase appears only when at least one usable resource is set.
                    if (assert.UsableResources != null && assert.UsableResources.Count > 0)
                    {
                        description = description + " " + Strings.GetString(StringName.UsingSelectedResources);
                    }
                    activityDescription.Add(description);
                }
            }
            return activityDescription;
        }

        /// <summary>
        /// Overwrites each process's name and version in place with the current values; a null
        /// collection is returned as null.
        /// </summary>
        private ProcessIdentityCollection GetLatestProcessNames(ProcessCommonRepository processRepository, ProcessIdentityCollection processes)
        {
            if (processes != null)
            {
                foreach (ProcessIdentity processIdentity in processes)
                {
                    // One repository lookup runs per listed process.
                    var processNameAndVersion = processRepository.GetProcessNameAndVersion(processIdentity.Id);
                    processIdentity.Name = processNameAndVersion.Item1;
                    processIdentity.Version = processNameAndVersion.Item2;
                    // Set the name to unknown resource for an orphaned test case
                    if (string.IsNullOrWhiteSpace(processIdentity.Name))
                    {
                        processIdentity.Name = Strings.GetString(StringName.Unknown);
                    }
                }
            }
            return processes;
        }

        /// <summary>
        /// Returns the owner's name and version: server scope uses the server name with version 0;
        /// other scopes first look in the given process list and then query the repository.
        /// </summary>
        private ValueTuple<string, double> GetLatestDataOwnerName(ProcessCommonRepository processRepository, VariableScope dataOwnerScope, string dataOwnerId, ProcessIdentityCollection processes)
        {
            var ownerProcessNameAndVersion = new ValueTuple<string, double>("", 0);
            // Set the version and name based on the script owner scope (if its server means no name and version)
            if (dataOwnerScope != VariableScope.Server)
            {
                // The parent process list may be null, in which case the repository lookup below
                // is used.
                if (processes != null)
                {
                    // A match in the list reuses the name and version that GetLatestProcessNames
                    // has just refreshed, saving a query.
                    var process = processes.Find(x => x.Id == dataOwnerId);
                    if (process != null)
                    {
                        ownerProcessNameAndVersion.Item1 = process.Name;
                        ownerProcessNameAndVersion.Item2 = process.Version;
                    }
                }
                // No match, or a match with an empty name, falls back to a direct lookup by owner
                // id.
                if (string.IsNullOrEmpty(ownerProcessNameAndVersion.Item1))
                {
                    ownerProcessNameAndVersion = processRepository.GetProcessNameAndVersion(dataOwnerId);
                }
            }
            else
            {
                ownerProcessNameAndVersion.Item1 = ServerSettings.ServerName;
                ownerProcessNameAndVersion.Item2 = 0;
            }
            // Set the name to unknown resource for an orphaned test case
            if (string.IsNullOrWhiteSpace(ownerProcessNameAndVersion.Item1))
            {
                // Blank names from any branch end as the localised Unknown string.
                ownerProcessNameAndVersion.Item1 = Strings.GetString(StringName.Unknown);
            }
            return ownerProcessNameAndVersion;
        }


        #endregion

        #region Add Methods

        /// <summary>
        /// Creates the specified test case.
        /// </summary>
        /// <param name="testCase"> Test case to add.</param>
        public TestCaseIdentity AddTestCase(TestCase testCase)
        {
            ArgumentValidator.ValidateForNotNull(nameof(testCase), testCase);
            // The name is checked explicitly because it is trimmed below.
            ArgumentValidator.ValidateForNotNull("name", testCase.TestCaseIdentity.Name);

            try
            {
                // Convert the regex variables type to internal regex since we internally uses the internal regex type for all kinds of regex variable (i.e Regex & Internal Regex)
                if (testCase.InitializationData != null)
                {
                    // InitializationVariables must be non-null whenever InitializationData is set.
                    foreach (var variableValue in testCase.InitializationData.InitializationVariables)
                    {
                        if (variableValue.VariableType == VariableType.Regex || variableValue.VariableType == VariableType.InternalRegex)
                        {
                            // The process name passed to the converter comes from
                            // testCase.ProcessIdentity, which must therefore be set before the
                            // call.
                            variableValue.Value = VariableConverter.ConvertVariableValue(variableValue.Value, variableValue.VariableType, testCase.ProcessIdentity.Name, variableValue.DisplayName, false, false, false, false, false, false, false);
                        }
                    }
                }

                // INSERT ... SELECT over parameters only inserts exactly one row.
                string sqlCommandText = $@" INSERT INTO PROCESS_TEST 
                                    (TEST_CASE_ID, PROCESS_ID, NAME, INIT_DATA, DESCRIPTION, CREATED_DATE, LAST_MODIFIED_DATE, LAST_MODIFIED_BY_USER)
			    		    		        SELECT @Id, @ProcessId, @Name, @InitData, @Description, @CreatedDate, @LastModifiedDate, @LastModifiedBy";

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                // A missing id is generated and written back into the caller's identity, which is
                // also the returned value.
                if (string.IsNullOrEmpty(testCase.TestCaseIdentity.Id))
                {
                    testCase.TestCaseIdentity.Id = BinaryConverter.GenerateGuid();
                }
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(testCase.TestCaseIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(testCase.ProcessIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, testCase.TestCaseIdentity.Name.Trim());
                if (String.IsNullOrWhiteSpace(testCase.Description))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Description", DbType.String, DBNull.Value);
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Description", DbType.String, testCase.Description.Trim());
                }
                // Created and last-modified dates are set from a single DateTime.Now read.
                // GetNumberOfTestScriptsCreatedBetweenDates counts a row only while the two are
                // equal.
                var currentDateTime = DateTime.Now;
                // The same value feeds both date columns.
                databaseAccessor.AddInParameter(dbCommand, "@CreatedDate", DbType.DateTime, currentDateTime);
                databaseAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, currentDateTime);
                databaseAccessor.AddInParameter(dbCommand, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(testCase.LastModifiedUser.Id));
                if (testCase.InitializationData == null)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@InitData", DbType.String, DBNull.Value);
                }
                else
                {
                    // Serialised with the same flags UpdateTestCase uses for INIT_DATA.
                    databaseAccessor.AddInParameter(dbCommand, "@InitData", DbType.String, JsonConverter.ConvertToJson(testCase.InitializationData, true, false, false));
                }
                // The affected count is not checked; failures surface only as exceptions.
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                // A key or unique clash is reported as TestCaseAlreadyExists; every other failure
                // becomes ErrorGeneral.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer) ||
                    DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.TestCaseAlreadyExists, ex);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }

            return testCase.TestCaseIdentity;
        }

        /// <summary>
        /// Save Test Activity Configurations for the specified Test Case
        /// </summary>
        public void SaveTestActivityConfigurations(TestActivityConfigurationCollection testActivityConfigurations)
        {
            try
            {
                // The collection must be non-null and non-empty, since its first entry drives the
                // delete below.
                ArgumentValidator.ValidateForNotNull(nameof(testActivityConfigurations), testActivityConfigurations);
                ArgumentValidator.ValidateCountGreaterThanZero(nameof(testActivityConfigurations), testActivityConfigurations.Count);

                try
                {
                    // Replaces the node's configuration: existing rows for the first entry's test
                    // case and node are deleted, then every entry is inserted, so all entries are
                    // expected to share that test case and node.
                    DeleteTestActivityConfiguration(testActivityConfigurations[0].TestCaseIdentity, testActivityConfigurations[0].ProcessNodeIdentity);
                }
                catch (UserException ex)
                {
                    // TestStepNotFound means nothing was stored yet, which is normal for a first
                    // save; any other user error is rethrown.
                    if (ex.ErrorCode != ErrorCode.TestStepNotFound)
                    {
                        throw;
                    }
                }

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                var sqlCommandText = @"INSERT INTO PROCESS_TEST_ACTIVITY_CONFIGURATION(TEST_CASE_ID, PROCESS_ID, NODE_ID, ITERATION, ACTIVITY_SETTINGS, LAST_MODIFIED_BY_USER, LAST_MODIFIED_DATE)
                            VALUES(@TestCaseId, @ProcessId, @NodeId, @Iteration, @ActivitySettings, @LastModifiedByUser, @LastModifiedDate)";

                // One timestamp is shared by every inserted row.
                var currentDateTime = DateTime.Now;
                foreach (var testConfiguration in testActivityConfigurations)
                {
                    // A new command is built per row while the accessor is reused.
                    var dbCommond = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                    databaseAccessor.AddInParameter(dbCommond, "@TestCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(testConfiguration.TestCaseIdentity.Id));
                    databaseAccessor.AddInParameter(dbCommond, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(testConfiguration.ProcessNodeIdentity.ProcessId));
                    databaseAccessor.AddInParameter(dbCommond, "@NodeId", DbType.Int16, testConfiguration.ProcessNodeIdentity.NodeId);
                    // Iteration is written as Int16 and read back as Int32.
                    databaseAccessor.AddInParameter(dbCommond, "@Iteration", DbType.Int16, testConfiguration.Iteration);
                    // Settings are serialised with JsonSerializer.ConvertToJson, while the read
                    // paths use JsonConverter.ConvertFromJson.
                    databaseAccessor.AddInParameter(dbCommond, "@ActivitySettings", DbType.String, JsonSerializer.ConvertToJson(testConfiguration.TestActivitySettings));
                    databaseAccessor.AddInParameter(dbCommond, "@LastModifiedByUser", DbType.Binary, BinaryConverter.ConvertStringToByte(testConfiguration.LastModifiedUser.Id));
                    databaseAccessor.AddInParameter(dbCommond, "@LastModifiedDate", DbType.DateTime, currentDateTime);

                    // A failure on a later row leaves earlier rows inserted and the old rows
                    // deleted; nothing in this method restores them.
                    databaseAccessor.ExecuteNonQuery(dbCommond);
                }
            }
            catch (DbException ex)
            {
                // A primary key clash becomes TestStepAlreadyExists; other failures become
                // ErrorGeneral.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.TestStepAlreadyExists, ex);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }

        /// <summary>
        /// Inserts each test case with its activity configurations and script steps under the given
        /// process and user, and returns the identity of the last case added, or an empty identity
        /// when the collection is empty.
        /// </summary>
        public TestCaseIdentity SaveProcessTestPlan(TestCaseCollection testCases, ProcessIdentity processIdentity, ResourceIdentity lastModifiedBy, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull(nameof(testCases), testCases);
            ArgumentValidator.ValidateForNotNull(nameof(processIdentity), processIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(lastModifiedBy), lastModifiedBy);

            var testCaseIdentity = new TestCaseIdentity();
            foreach (var testCase in testCases)
            {
                // Outside an import every case gets a fresh id so a copied plan cannot collide
                // with its source; an import keeps the incoming ids, and AddTestCase still fills
                // an empty one.
                if (!isImport)
                {
                    testCase.TestCaseIdentity.Id = BinaryConverter.GenerateGuid();
                }
                // The caller's objects are changed in place: process and user are overwritten on
                // every case.
                testCase.ProcessIdentity = processIdentity;
                testCase.LastModifiedUser = lastModifiedBy;
                testCaseIdentity = AddTestCase(testCase);
                // ActivityConfigurations and ScriptSteps must be non-null collections, since their
                // Count is read directly.
                if (testCase.ActivityConfigurations.Count > 0)
                {
                    foreach (TestActivityConfiguration activityConfiguration in testCase.ActivityConfigurations)
                    {
                        // Child rows are pointed at the case's final id before saving.
                        activityConfiguration.TestCaseIdentity.Id = testCase.TestCaseIdentity.Id;
                    }
                    this.SaveTestActivityConfigurations(testCase.ActivityConfigurations);
                }
                if (testCase.ScriptSteps.Count > 0)
                {
                    foreach (ScriptStep scriptStep in testCase.ScriptSteps)
                    {
                        scriptStep.TestCaseIdentity.Id = testCase.TestCaseIdentity.Id;
                        // Each step goes through AddScriptStep, where an ExecutionOrder of 0
                        // appends after the last step and other values shift later steps first.
                        AddScriptStep(scriptStep, lastModifiedBy);
                    }
                }
            }

            return testCaseIdentity;
        }

        /// <summary>
        /// Adds the given Test Suite.
        /// </summary>
        public void SaveTestSuite(TestSuite testSuite, ResourceIdentity resourceIdentity)
        {
            try
            {
                // The argument checks sit inside the try, but their exceptions are not
                // DbException, so they reach the caller unchanged.
                ArgumentValidator.ValidateForNotNull(nameof(testSuite), testSuite);
                ArgumentValidator.ValidateForNotNull(nameof(resourceIdentity), resourceIdentity);

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                // Each save inserts a new row; a new version is stored by saving with the same id
                // and a higher Version.
                string sqlCommandText = @"INSERT INTO TEST_SUITE(UNIQUE_ID, NAME, VERSION, CATEGORY_ID, PROCESSES, LAST_MODIFIED_BY_USER, LAST_MODIFIED_DATE)
                            VALUES(@Id, @Name, @Version, @CategoryId, @Processes, @LastModifiedByUser, @LastModifiedDate)";
                var currentDateTime = DateTime.Now;

                // A new suite gets its id here, before the name check, which needs one.
                if (string.IsNullOrEmpty(testSuite.TestSuiteIdentity.Id))
                {
                    testSuite.TestSuiteIdentity.Id = BinaryConverter.GenerateGuid();
                }
                // Another suite whose latest version has this name blocks the save; the suite's
                // own earlier versions never do. The user exception is not caught by the
                // DbException handler.
                if (DoesTestSuiteExists(testSuite.TestSuiteIdentity))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.TestSuiteNameAlreadyExists, null, testSuite.TestSuiteIdentity.Name);
                }
                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(testSuite.TestSuiteIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, testSuite.TestSuiteIdentity.Name.Trim());
                // The version is written as Decimal and read back as a double.
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, testSuite.TestSuiteIdentity.Version);
                // The process list is stored as JSON, which GetTestSuite deserialises into a
                // ProcessIdentityCollection.
                databaseAccessor.AddInParameter(dbCommand, "@Processes", DbType.String, JsonSerializer.ConvertToJson(testSuite.Processes));
                databaseAccessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(testSuite.CategoryIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@LastModifiedByUser", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, currentDateTime);

                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                // A primary key clash becomes TestSuiteAlreadyExists; other failures become
                // ErrorGeneral.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.TestSuiteAlreadyExists, ex);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }

        /// <summary>
        /// Locks the Test suite.
        /// </summary>
        /// <param name="testSuiteIdentity"></param>
        /// <param name="resourceIdentity"></param>
        public void LockTestSuite(TestSuiteIdentity testSuiteIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull(nameof(testSuiteIdentity), testSuiteIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(resourceIdentity), resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resourceIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("testSuiteId", testSuiteIdentity.Id);

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                // Sets the lock only on the latest version and only when it is free or already
                // held by the same resource, so the holder can lock again while anyone else is
                // refused.
                string sqlCommandText = @"UPDATE TEST_SUITE SET LOCKED_BY = @ResourceId WHERE UNIQUE_ID = @testSuiteId 
							AND VERSION = (SELECT MAX(VERSION) FROM TEST_SUITE WHERE UNIQUE_ID = @testSuiteId)
							AND (LOCKED_BY IS NULL OR LOCKED_BY = @resourceId)";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
                databaseAccessor.AddInParameter(dbCommand, "@testSuiteId", DbType.Binary, BinaryConverter.ConvertStringToByte(testSuiteIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                // Zero rows covers both a missing suite and a suite locked by another resource;
                // both raise CannotLockTestSuite.
                if (databaseAccessor.ExecuteNonQuery(dbCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotLockTestSuite, null);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }

        /// <summary>
        /// Unlocks the Test suite.
        /// </summary>
        /// <param name="testSuiteIdentity"></param>
        /// <param name="resourceIdentity"></param>
        public void UnlockTestSuite(TestSuiteIdentity testSuiteIdentity, ResourceIdentity resourceIdentity, bool force)
        {
            ArgumentValidator.ValidateForNotNull(nameof(testSuiteIdentity), testSuiteIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(resourceIdentity), resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resourceIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("testSuiteId", testSuiteIdentity.Id);

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                string sqlCommandText = @"UPDATE TEST_SUITE SET LOCKED_BY = NULL WHERE UNIQUE_ID = @testSuiteId
							AND VERSION = (SELECT MAX(VERSION) FROM TEST_SUITE WHERE UNIQUE_ID = @testSuiteId)";

                // Without force only the holder, or anyone on an unlocked suite, may clear the
                // lock; with force the lock is cleared whoever holds it.
                if (!force)
                {
                    sqlCommandText += " AND (LOCKED_BY IS NULL OR LOCKED_BY = @resourceId)";
                }

                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
                databaseAccessor.AddInParameter(dbCommand, "@testSuiteId", DbType.Binary, BinaryConverter.ConvertStringToByte(testSuiteIdentity.Id));
                // The resource parameter is added only when the holder condition was appended.
                if (!force)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                }

                // Zero rows means the suite id does not exist or, without force, another resource
                // holds the lock; unlocking an unlocked suite matches LOCKED_BY IS NULL and
                // succeeds.
                if (databaseAccessor.ExecuteNonQuery(dbCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotUnlockTestSuite, null);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }

        /// <summary>
        /// Checks If the Test suite exists for the given name.
        /// </summary>
        /// <param name="testSuiteIdentity"></param>
        /// <returns></returns>
        public bool DoesTestSuiteExists(TestSuiteIdentity testSuiteIdentity)
        {
            ArgumentValidator.ValidateForNotNull(nameof(testSuiteIdentity), testSuiteIdentity);

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // Checks only the latest version of every other suite; the UNIQUE_ID condition
                // excludes the suite itself. Example: renaming suite A to a name that suite B
                // currently holds returns true, while keeping A's own name returns false.
                string sqlCommandText = @" SELECT UNIQUE_ID, NAME 
							    FROM TEST_SUITE TS
							    WHERE NAME = @TestSuiteName AND UNIQUE_ID <> @TestSuiteId
                                AND VERSION = (SELECT MAX(VERSION) FROM TEST_SUITE WHERE UNIQUE_ID = TS.UNIQUE_ID)";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                databaseAccessor.AddInParameter(dbCommand, "@TestSuiteName", DbType.String, testSuiteIdentity.Name);
                // The id must be set; SaveTestSuite generates one before calling.
                databaseAccessor.AddInParameter(dbCommand, "@TestSuiteId", DbType.Binary, BinaryConverter.ConvertStringToByte(testSuiteIdentity.Id));

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        if (!dataReader.IsDBNull(0))
                        {
                            // Any matching row with a non-null id means the name is taken.
                            return true;
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }

            return false;
        }

        /// <summary>
        /// Adds the given script step and returns the ScriptstepIdentity for the Test Step.
        /// </summary>
        /// <param name="scriptStep"></param>
        /// <returns></returns>
        public ScriptStepIdentity AddScriptStep(ScriptStep scriptStep, ResourceIdentity resource)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(scriptStep), scriptStep);
                ArgumentValidator.ValidateForNotNull(nameof(resource), resource);

                // Regex variable values are converted in place on the caller's step before it is
                // serialised.
                this.ConvertVariableValueForScriptStep(scriptStep);

                string sqlCommandText = @" INSERT INTO PROCESS_TEST_SCRIPT (UNIQUE_ID, TEST_CASE_ID, EXECUTION_ORDER, ACTION_TYPE, ACTION_DATA, LAST_MODIFIED_BY_USER, LAST_MODIFIED_DATE)
                                VALUES(@Id, @TestCaseId, @ExecutionOrder, @ActionType, @ActionData, @LastModifiedBy, @LastModified)";


                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // ExecutionOrder rules: 0 appends after the last step; -1 inserts first; any other
                // value inserts at that position, moving that step and later ones down by one.
                var executionOrder = scriptStep.ExecutionOrder;
                if (executionOrder == 0)
                {
                    // Appending needs no shift because the new position lies past every existing
                    // step.
                    executionOrder = GetNextExecutionOrder(scriptStep.TestCaseIdentity, databaseAccessor);
                }
                else
                {
                    // Example: -1 becomes position 1 for the new row.
                    if (executionOrder == -1)
                    {
                        executionOrder = 1;
                    }

                    // The shift reads scriptStep.ExecutionOrder, not the local value; for -1 the
                    // condition EXECUTION_ORDER >= -1 moves every step down by one, which frees
                    // position 1.
                    UpdateExecutionOrder(databaseAccessor, scriptStep, true);
                }

                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                // A new id is always generated, replacing any incoming one; the returned identity
                // carries it.
                scriptStep.ScriptStepIdentity.Id = BinaryConverter.GenerateGuid();

                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(scriptStep.ScriptStepIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@TestCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(scriptStep.TestCaseIdentity.Id));
                // The local order is written, while scriptStep.ExecutionOrder keeps the value the
                // caller passed.
                databaseAccessor.AddInParameter(dbCommand, "@ExecutionOrder", DbType.Int16, executionOrder);
                // The action type is also stored in its own column, apart from the JSON.
                databaseAccessor.AddInParameter(dbCommand, "@ActionType", DbType.Int16, scriptStep.ActionData.ActionType);
                databaseAccessor.AddInParameter(dbCommand, "@ActionData", DbType.String, JsonConverter.ConvertToJson(scriptStep.ActionData, true, true, false));
                databaseAccessor.AddInParameter(dbCommand, "@LastModified", DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(dbCommand, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));

                // The shift and the insert are separate commands; if the insert fails, the shifted
                // positions remain.
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                // A key or unique clash becomes ScriptStepAlreadyExists; other failures become
                // ErrorGeneral.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer) ||
                    DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ScriptStepAlreadyExists, ex);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }

            return scriptStep.ScriptStepIdentity;
        }

        /// <summary>
        /// Inserts DB row to indicate, test case status
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="process"></param>
        /// <param name="testCaseId"></param>
        public void AddTestCaseProgress(string resourceId, ProcessIdentity process, string testCaseId)
        {
            // Blank-but-non-empty strings pass these checks, unlike the whitespace checks used by
            // UpdateTestCaseStatus.
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(resourceId), resourceId);
            ArgumentValidator.ValidateForNotNull(nameof(process), process);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(testCaseId), testCaseId);

            try
            {
                // Starts one result row per case at Pending with the cancel flag cleared;
                // UpdateTestCaseStatus and CancelExecuteTestPlan later update it, and
                // GetExecuteTestPlanResult reads it.
                string sqlCommandText = @" INSERT INTO PROCESS_TEST_CASE_RESULT (RESOURCE_ID, PROCESS_ID, TEST_CASE_ID, RESULT, CANCEL_EXECUTION, LAST_MODIFIED_DATE)
                                VALUES(@ResourceId, @ProcessId, @TestCaseId, @Result, @CancelExecution, @LastModified)";


                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(process.Id));
                databaseAccessor.AddInParameter(dbCommand, "@TestCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(testCaseId));
                databaseAccessor.AddInParameter(dbCommand, "@Result", DbType.Int16, (short)ProcessTestResultStatus.Pending);
                // The cancel flag is bound as a Byte parameter carrying false.
                databaseAccessor.AddInParameter(dbCommand, "@CancelExecution", DbType.Byte, false);
                databaseAccessor.AddInParameter(dbCommand, "@LastModified", DbType.DateTime, DateTime.Now);

                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                // A primary key clash becomes ProcessTestCaseResultAlreadyExists;
                // DeleteTestCaseResult clears earlier rows of the same resource and process.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ProcessTestCaseResultAlreadyExists, ex);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }
        }

        /// <summary>
        /// Returns one past the highest execution order of the test case, or 1 when it has no
        /// steps. Example: a highest order of 4 gives 5.
        /// </summary>
        private short GetNextExecutionOrder(TestCaseIdentity testCaseIdentity, DatabaseAccessor databaseAccessor)
        {
            short executionOrder = 1;
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(testCaseIdentity), testCaseIdentity);

                string sqlCommandText = "SELECT MAX(EXECUTION_ORDER) FROM PROCESS_TEST_SCRIPT WHERE TEST_CASE_ID = @TestCaseId";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
                databaseAccessor.AddInParameter(dbCommand, "@TestCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(testCaseIdentity.Id));
                object executionOrderFromDB = databaseAccessor.ExecuteScalar(dbCommand);
                // MAX over no rows returns NULL, which arrives as DBNull and keeps the default of
                // 1.
                if (executionOrderFromDB != DBNull.Value)
                {
                    // The stored order is read as a short, matching the Int16 column parameters.
                    executionOrder = Convert.ToInt16(executionOrderFromDB, System.Globalization.CultureInfo.InvariantCulture);
                    executionOrder++;
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorGeneral, ex);
            }

            return executionOrder;
        }

        /// <summary>
        /// Converts regex variable values in place, for a variable value action or for every
        /// variable assertion inside an assertion action; other action types are left alone, and an
        /// empty process name is passed to the converter.
        /// </summary>
        private void ConvertVariableValueForScriptStep(ScriptStep scriptStep)
        {
            var variableScriptAction = scriptStep.ActionData as VariableValueAction;
            if (variableScriptAction != null)
            {
                // Only the Regex and InternalRegex types are converted; other variable types are
                // stored as given.
                if (variableScriptAction.Variable.VariableType == VariableType.Regex || variableScriptAction.Variable.VariableType == VariableType.InternalRegex)
                {
                    variableScriptAction.Variable.Value = VariableConverter.ConvertVariableValue(variableScriptAction.Variable.Value, variableScriptAction.Variable.VariableType, string.Empty, variableScriptAction.Variable.DisplayName, false, false, false, false, false, false, false);
                }
            }
            else
            {
                var scriptAssertionAction = scriptStep.ActionData as ScriptAssertionAction;
                if (scriptAssertionAction != null)
                {
                    foreach (var scriptAssertion in scriptAssertionAction.Assertions)
                    {
                        if (scriptAssertion.AssertionType == TestAssertionType.VariableValue)
                        {
                            var variableScriptAssertion = scriptAssertion as VariableScriptAssertion;
                            // The as cast relies on AssertionType matching the runtime type of the
                            // assertion.
                            if (variableScriptAssertion.Variable.VariableType == VariableType.Regex || variableScriptAssertion.Variable.VariableType == VariableType.InternalRegex)
                            {
                                variableScriptAssertion.Variable.Value = VariableConverter.ConvertVariableValue(variableScriptAssertion.Variable.Value, variableScriptAssertion.Variable.VariableType, string.Empty, variableScriptAssertion.Variable.DisplayName, false, false, false, false, false, false, false);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
