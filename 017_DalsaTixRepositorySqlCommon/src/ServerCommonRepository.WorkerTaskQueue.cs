/*
 * Writes rows for work allocation rules, navigation menus, connection strings and security
 * questions, and runs a database-backed worker-task queue where tasks are added, claimed in
 * batches and completed. Most methods build their own DatabaseAccessor from a connection string,
 * bind named parameters, execute one statement, and turn key-constraint violations into user
 * exceptions and other database errors into system exceptions. TakeWorkerTasks claims due tasks
 * with one UPDATE that marks them Taken and returns them through OUTPUT. CompleteWorkerTask then
 * deletes the claimed row or reactivates it with the data of a follow-on task. Task history is
 * written per tenant in multitenant deployments and through the management repository otherwise.
 * Theme and simple-variable additions only validate their input and hand off to helpers of this
 * partial class.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Navigation;
    using DalsaTix.Core.Model.Package;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.WorkAllocation;
    using DalsaTix.Repository.SqlCommon.SqlGenerators;
    using Microsoft.Data.SqlClient;

    /// <summary>
    ///  This is the Server representation repository class
    /// </summary>
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        /// <summary>
        /// Adds the work allocation rule.
        /// </summary>
        /// <param name="workAllocationRuleEntity">Work allocation rule entity.</param>
        /// <param name="isImport">true to Import data.</param>
        /// <exception cref="SystemException">when there is a system error</exception>
        /// <exception cref="UserException">when there is a duplicate work allocation</exception>
        public void AddWorkAllocationRule(WorkAllocationRuleEntity workAllocationRuleEntity, bool isImport)
        {
            // The entity is checked before the try block, so a null argument never reaches the
            // SqlException handling below.
            ArgumentValidator.ValidateForNotNull("workAllocRuleEntity", workAllocationRuleEntity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Xml);

                string sqlCommand = "INSERT INTO WORK_ALLOCATION_RULE (RULE_ID, CATEGORY_ID, \r\n" +
                                    "                        RULE_NAME, RULE_DESCRIPTION, RULE_DATA, LAST_MODIFIED_DATE, \r\n" +
                                    "                        LAST_MODIFIED_RESOURCE)\r\n" +
                                    "                        VALUES (@RULE_ID, @CATEGORY_ID, @RULE_NAME, @RULE_DESCRIPTION, \r\n                        @RULE_DATA, @LAST_MODIFIED_DATE, @LAST_MODIFIED_RESOURCE);";

                // Holds the key that is inserted; it comes either from the caller's entity or from
                // a freshly generated GUID string.
                string ruleID = string.Empty;

                // Overriding If the ID is null or a system id, ignore that id and proceed
                workAllocationRuleEntity.Identity.AutomaticallyPopulate = false;

                // A null or empty Id gets a new GUID. Any other Id is kept as given, so an
                // imported rule keeps the key it had at its source.
                if (string.IsNullOrEmpty(workAllocationRuleEntity.Id))
                {
                    ruleID = BinaryConverter.GenerateGuid();
                }
                else
                {
                    ruleID = workAllocationRuleEntity.Id;
                }

                // Every value below goes in as a named parameter, never spliced into the SQL text,
                // so names and descriptions need no escaping.
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                // The string IDs are converted to byte arrays because RULE_ID, CATEGORY_ID and
                // LAST_MODIFIED_RESOURCE are bound as binary.
                databaseAccessor.AddInParameter(sqlStringCommand, "@RULE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(ruleID));
                databaseAccessor.AddInParameter(sqlStringCommand, "@CATEGORY_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(workAllocationRuleEntity.CategoryID));
                databaseAccessor.AddInParameter(sqlStringCommand, "@RULE_NAME", DbType.String, workAllocationRuleEntity.Name);

                // A null or empty description is stored as NULL, so the column never holds an
                // empty string from this method.
                if (!string.IsNullOrEmpty(workAllocationRuleEntity.Description))
                {
                    databaseAccessor.AddInParameter(sqlStringCommand, "@RULE_DESCRIPTION", DbType.String, workAllocationRuleEntity.Description);
                }
                else
                {
                    databaseAccessor.AddInParameter(sqlStringCommand, "@RULE_DESCRIPTION", DbType.String, DBNull.Value);
                }

                // The rule's structured data is serialized to an XML string and stored in
                // RULE_DATA.
                databaseAccessor.AddInParameter(sqlStringCommand, "@RULE_DATA", DbType.String, XmlConverter.ConvertToXml(workAllocationRuleEntity.RuleData));

                // Local server time, not UTC, is the default modification stamp.
                DateTime modifiedDate = DateTime.Now;

                // remove the millisecond and mircosecond info as the new datatype "DATETIME2(0)" in sqlserver2008 returns different values for datetime.now
                modifiedDate = new DateTime(modifiedDate.Year, modifiedDate.Month, modifiedDate.Day, modifiedDate.Hour, modifiedDate.Minute, modifiedDate.Second);

                // On import, the source timestamp is kept unless it equals default(DateTime),
                // which marks it as unset. In every other case the truncated local time is used,
                // for example 14:05:09.731 stored as 14:05:09.
                if (isImport && workAllocationRuleEntity.LastModifiedDate != new DateTime())
                {
                    databaseAccessor.AddInParameter(sqlStringCommand, "@LAST_MODIFIED_DATE", DbType.DateTime, workAllocationRuleEntity.LastModifiedDate);
                }
                else
                {
                    databaseAccessor.AddInParameter(sqlStringCommand, "@LAST_MODIFIED_DATE", DbType.DateTime, modifiedDate);
                }

                // The modifying resource is optional; without one the column is NULL.
                if (!string.IsNullOrEmpty(workAllocationRuleEntity.LastModifiedResourceId))
                {
                    databaseAccessor.AddInParameter(sqlStringCommand, "@LAST_MODIFIED_RESOURCE", DbType.Binary, BinaryConverter.ConvertStringToByte(workAllocationRuleEntity.LastModifiedResourceId));
                }
                else
                {
                    databaseAccessor.AddInParameter(sqlStringCommand, "@LAST_MODIFIED_RESOURCE", DbType.Binary, DBNull.Value);
                }

                databaseAccessor.ExecuteNonQuery(sqlStringCommand);
            }
            catch (SqlException ex)
            {
                // A unique or primary key violation means a rule with this key already exists and
                // is reported as a user error. Any other SqlException becomes a system error.
                // Exceptions of other types are not caught here.
                if (DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.Xml) ||
                    DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.Xml))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.DuplicateWorkAllocationRule, ex);
                }

                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.DatabaseException, ex);
            }
        }

        /// <summary>
        /// Adds the navigation menu.
        /// </summary>
        /// <param name="navigationMenu">The navigation menu.</param>
        /// <param name="forms">List of form(s) references to update against nav node</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        /// <returns>Identity of the new Navigation Menu</returns>
        /// <exception cref="UserException">error when duplicate</exception>
        /// <exception cref="SystemException">error from the database</exception>
        public NavigationMenuIdentity AddNavigationMenu(NavigationMenu navigationMenu, FormIdentityCollection forms, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("navigationMenu", navigationMenu);
            // Holds the identity that is returned. It is replaced by the menu's own identity only
            // after every step below has succeeded.
            NavigationMenuIdentity navigationMenuIdentity = new NavigationMenuIdentity();
            try
            {
                // The generated ID is written back into the menu, so every later step and the
                // caller see the same key.
                if (string.IsNullOrEmpty(navigationMenu.Identity.Id))
                {
                    navigationMenu.Identity.Id = BinaryConverter.GenerateGuid();
                }

                // Runs before NavigationData is serialized below, so whatever it changes on the
                // menu is part of the inserted XML.
                UpdateNavigationWithFormIDs(navigationMenu, navigationMenu.Identity.Id, forms);

                string insert = "INSERT INTO NAVIGATION (CATEGORY_ID, NAV_CONTROL_ID, NAME, NAVIGATION_DATA, LAST_MODIFIED_DATE_TIME, INTERNAL_MODIFIED_DATE_TIME, LAST_MODIFIED_BY_USER, NAV_ID) " +
                                "\r\n\t\t\t\t\t\t\tVALUES (@CategoryId, @NavControlID, @Name, @NavigationData, @LastModifiedDate, @InternalModifiedDate, @LastModifiedUser, @NavigationID)";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Xml);
                DatabaseCommand cmd = databaseAccessor.GetSqlStringCommand(insert);
                databaseAccessor.AddInParameter(cmd, "@NavigationID", DbType.Binary, BinaryConverter.ConvertStringToByte(navigationMenu.Identity.Id));

                // Used only to verify that the menu's category exists before the insert.
                CategoryCommonRepository categoryRepository = new CategoryCommonRepository();

                // A missing or unknown category is replaced on the menu object itself by the fixed
                // root category ID. This keeps the CATEGORY_ID value pointing at an existing
                // category instead of failing the insert.
                if (string.IsNullOrEmpty(navigationMenu.Category.Id) || !categoryRepository.CheckCategoryIdExists(navigationMenu.Category.Id))
                {
                    // Category ID doesnt exits, then assigning it to Root Category
                    navigationMenu.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                }

                databaseAccessor.AddInParameter(cmd, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(navigationMenu.Category.Id));
                databaseAccessor.AddInParameter(cmd, "@NavControlID", DbType.Int32, navigationMenu.Control.Id);
                databaseAccessor.AddInParameter(cmd, "@Name", DbType.String, navigationMenu.Identity.Name);
                // Same import rule as for work allocation rules: a non-default source timestamp is
                // kept. Here, though, the fallback is DateTime.Now without truncation.
                if (isImport && navigationMenu.LastModifiedDate != new DateTime())
                {
                    databaseAccessor.AddInParameter(cmd, "@LastModifiedDate", DbType.DateTime, navigationMenu.LastModifiedDate);
                }
                else
                {
                    databaseAccessor.AddInParameter(cmd, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                }

                // The internal modification time is always the current time, even on import,
                // unlike LAST_MODIFIED_DATE_TIME.
                databaseAccessor.AddInParameter(cmd, "@InternalModifiedDate", DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(cmd, "@LastModifiedUser", DbType.String, navigationMenu.LastModifiedUser.Name);
                // Must run before NavigationData is serialized and before
                // LocalisedStringCollection is used below, so both reflect the current string
                // mappings.
                navigationMenu.PopulateStringMappings();

                databaseAccessor.AddInParameter(cmd, "@NavigationData", DbType.Xml, XmlConverter.ConvertToXml(navigationMenu.NavigationData));
                // The NAVIGATION row is written first; the localisation and form-reference steps
                // that follow refer to it by its ID.
                databaseAccessor.ExecuteNonQuery(cmd);

                // add the base language localisations for this navMenu...
                LocalisationIdentity localisationIdentity = new LocalisationIdentity();
                // Base-language strings are keyed by the menu ID at version 0, with the language
                // set to "base".
                localisationIdentity.Id = navigationMenu.Identity.Id;
                localisationIdentity.Version = 0;
                localisationIdentity.Language = "base";

                // If no base strings exist yet for this menu, they are inserted from the menu's
                // collection. If some already exist, they are updated instead, so re-adding a menu
                // with a reused ID does not duplicate them.
                if (!this.CheckLocalisationStringsExistsForLanguage(localisationIdentity))
                {
                    this.AddBaseLanguageLocalisationData(navigationMenu.Identity.Id, 0, navigationMenu.LocalisedStringCollection);
                }
                else
                {
                    this.UpdateNavigationMenuLocalisation(navigationMenu, string.Empty);
                }

                navigationMenuIdentity = navigationMenu.Identity;
                // Form references are updated last, against the ID the insert used.
                this.UpdateFormReferenceForNavMenu(navigationMenu, navigationMenu.Identity.Id);
            }
            catch (SqlException ex)
            {
                // A key collision on NAVIGATION is reported as a duplicate menu. A foreign key
                // violation is reported as an invalid navigation control. Everything else becomes
                // a database system error.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.Xml) ||
                    DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.Xml))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.DuplicateNavigationException, ex);
                }
                else if (DatabaseAccessor.IsForeignKeyConstraintError(ex, DatabaseType.Xml))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.InvalidNavControlException, ex);
                }

                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.DatabaseException, ex);
            }

            return navigationMenuIdentity;
        }

        /// <summary>
        /// Add the Connection String to the CONNECTION table.
        /// </summary>
        /// <param name="connectionString">this is the ConnectionString.</param>
        /// <exception cref="SystemException">Throws when there is an error adding the System String</exception>
        public void AddConnectionString(string connectionString)
        {
            // Validate that the arguments are not null/empty
            ArgumentValidator.ValidateStringForNotNullOrEmpty("connectionString", connectionString);

            // Only the connection string itself is stored; this statement supplies no other
            // column.
            string insert1 = "INSERT INTO CONNECTIONS (CONN_STRING) " +
                            "\r\n\t\t\t\t\t\tVALUES (@ConnStr)";

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Xml);
                DatabaseCommand cmd1 = databaseAccessor.GetSqlStringCommand(insert1);
                // Surrounding whitespace is trimmed before storage, so " x " and "x" are stored as
                // the same text.
                databaseAccessor.AddInParameter(cmd1, "@ConnStr", DbType.String, connectionString.Trim());
                databaseAccessor.ExecuteNonQuery(cmd1);
            }
            catch (DbException ex)
            {
                // Any database failure, including a duplicate, is reported as a generic system
                // error.
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.DatabaseException, ex);
            }
        }

        /// <summary>
        /// Create new theme entry + assets in the database
        /// </summary>
        /// <param name="theme">Theme object</param>
        /// <param name="import">Whether request is for import of data</param>
        /// <param name="overwrite">Whether request is for overwite of data</param>
        /// <param name="rollbackLog">RollbackLog for creation of data</param>
        /// <returns>Empty import item validation data entry</returns>
        /// <exception cref="SystemException">Throws when there is an error adding the data to the database</exception>
        public ProcessImportItemValidationData NewTheme(Theme theme, bool import, bool overwrite, ref RollbackLog rollbackLog)
        {
            // The validation sits inside the try, but only DbException is caught, so validation
            // failures propagate unchanged.
            try
            {
                ArgumentValidator.ValidateForNotNull("Theme", theme);
                ArgumentValidator.ValidateForNotNull("Theme Idenity", theme.ThemeIdentity);
                ArgumentValidator.ValidateForNotNull("Theme Category", theme.CategoryIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Theme Category Id", theme.CategoryIdentity.Id);

                // CreateTheme does the actual inserts. rollbackLog is passed on by reference, so
                // whatever it records reaches this method's caller.
                return this.CreateTheme(theme, import, overwrite, ref rollbackLog);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.DatabaseException, ex);
            }
        }

        /// <summary>
        /// Adds the simple Variable.
        /// </summary>
        /// <param name="simpleVariable">The simple variable.</param>
        /// <param name="processData">The process data entry in which the simple variable will be added</param>
        /// <exception cref="SystemException">Thrown if a System Error Occurred</exception>
        public void AddSimpleVariable(SimpleVariable simpleVariable, ProcessData processData)
        {
            ArgumentValidator.ValidateForNotNull("simpleVariable", simpleVariable);
            // The variable's type is cast to SimpleVariableType before storage; processData is not
            // validated here.
            SimpleVariableType type = (SimpleVariableType)simpleVariable.VariableType;
            try
            {
                // The display name comes from the variable's identity. The trailing false is
                // passed through to AddVariableData unchanged.
                this.AddVariableData(processData, simpleVariable.Identity, simpleVariable.Identity.DisplayName, type, simpleVariable.Value, false);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.DatabaseException, ex);
            }
        }

        /// <summary>
        /// Add the specified security question.
        /// </summary>
        /// <param name="securityQuestion">The security question.</param>
        /// <exception cref="SystemException">if a datasource could not be accessed</exception>
        public void AddSecurityQuestion(SecurityQuestion securityQuestion)
        {
            ArgumentValidator.ValidateForNotNull("securityQuestion", securityQuestion);

            try
            {
                string sqlCommand = "INSERT INTO SECURITY_QUESTION(SECURITY_QUESTION_ID, QUESTION_NUMBER, QUESTION) " +
                                    "\r\n\t\t\t\t\t\tVALUES (@SecurityQuestion_ID, @QuestionNumber, @Question)";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Xml);
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                // The question ID is stored as binary and the question number as a 16-bit integer.
                databaseAccessor.AddInParameter(sqlStringCommand, "@SecurityQuestion_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(securityQuestion.SecurityQuestionId));
                databaseAccessor.AddInParameter(sqlStringCommand, "@QuestionNumber", DbType.Int16, securityQuestion.QuestionNumber);
                // The question text is trimmed before it is stored.
                databaseAccessor.AddInParameter(sqlStringCommand, "@Question", DbType.String, securityQuestion.Question.Trim());

                databaseAccessor.ExecuteNonQuery(sqlStringCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.DatabaseException, ex);
            }
        }

        /// <summary>
        /// Takes the worker tasks for processing
        /// </summary>
        /// <param name="filter">the filter.</param>
        /// <returns>the worker tasks</returns>
        /// <exception cref="SystemException">when a database error</exception>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public WorkerTaskCollection TakeWorkerTasks(WorkerTaskFilter filter)
        {
            ArgumentValidator.ValidateForNotNull("filter", filter);

            WorkerTaskCollection workerTasks = new WorkerTaskCollection();
            try
            {
                // Claims tasks atomically. The inner SELECT picks up to @MaxNumberOfTasks IDs of
                // New, active tasks that are already due, earliest due first. READPAST skips rows
                // another worker has locked, and UPDLOCK holds the chosen ones, so two concurrent
                // callers never take the same task and do not wait on each other. The UPDATE marks
                // each row Taken, stamps the taken time and machine, and sets the timeout to now
                // plus the row's own TAKEN_TIMEOUT_PERIOD_IN_SECS. OUTPUT returns the updated
                // values, so no second query is needed.
                string takeWorkerTasks = "UPDATE WORKER_TASK SET STATUS = @TakenStatus, TAKEN_DATE_TIME = @CurrentDateTime, MACHINE_NAME = @Machinename,\r\n" +
                                         "                               RETRY_COUNT = CASE WHEN @NonSystemTaskRetryCount > 0 AND TASK_TYPE <> @JobEvaluationTaskType AND SYSTEM_LEVEL = 0 AND RETRY_COUNT < @NonSystemTaskRetryCount THEN  RETRY_COUNT + 1 \r\n" +
                                         "\t\t\t\t\t\t\t   WHEN TASK_TYPE = @JobEvaluationTaskType AND RETRY_COUNT < @JobEvaluationRetryCount THEN RETRY_COUNT + 1\r\n" +
                                         "\t\t\t\t\t\t\t   ELSE RETRY_COUNT\r\n" +
                                         "\t\t\t\t\t\t\t   END,\r\n" +
                                         "                               TAKEN_TIMEOUT_DATE_TIME = DATEADD(second, TAKEN_TIMEOUT_PERIOD_IN_SECS, @CurrentDateTime)\r\n" +
                                         "                               OUTPUT INSERTED.ID, INSERTED.TASK_TYPE, INSERTED.DATA_XML, \r\n" +
                                         "                               INSERTED.CREATED_DATE_TIME, INSERTED.DUE_DATE_TIME, INSERTED.SYSTEM_LEVEL, INSERTED.INTERVAL_PERIOD_IN_SECS,\r\n" +
                                         "                               INSERTED.OP_START_TIME_HOURS, INSERTED.OP_START_TIME_MINS, INSERTED.OP_END_TIME_HOURS, INSERTED.OP_END_TIME_MINS,\r\n" +
                                         "                               INSERTED.RETRY_COUNT, INSERTED.TAKEN_TIMEOUT_PERIOD_IN_SECS, INSERTED.TAKEN_DATE_TIME, INSERTED.STATUS\r\n" +
                                         "                               FROM WORKER_TASK WITH (ROWLOCK, READPAST, UPDLOCK)\r\n" +
                                         "                                                              WHERE ID IN (SELECT TOP(@MaxNumberOfTasks) (ID) FROM WORKER_TASK WITH\r\n" +
                                         "                               (ROWLOCK, READPAST, UPDLOCK)\r\n" +
                                         "                               WHERE STATUS =@TaskStatus AND ACTIVE = @ActiveStatus {0} {1} {2} AND DUE_DATE_TIME <= @CurrentDateTime\r\n" +
                                         "                               ORDER BY DUE_DATE_TIME)";

                // Determine if the system level tasks should be found
                string systemLevelClause = string.Empty;

                // No filter on System Level
                if (filter.SystemLevel != null)
                {
                    // A null SystemLevel applies no filter, true claims only system-level tasks,
                    // and false claims only non-system tasks.
                    systemLevelClause =
                        filter.SystemLevel == true ? " AND SYSTEM_LEVEL = 1 " : " AND SYSTEM_LEVEL = 0 ";
                }

                // Determine the System Task Types to check
                string taskTypeClause = string.Empty;
                // Further down, parameters named @TaskType1 upward are bound in the collection's
                // order. The clause returned here must use those same names and that same count.
                if (filter.TaskType != null && filter.TaskType.Count > 0)
                {
                    taskTypeClause = this.GenerateWorkerTaskType(filter.TaskType) + " ";
                }

                // Determine the System tasks types to exclude
                string excludeType = string.Empty;
                if (filter.ExcludeType != null && filter.ExcludeType.Count > 0)
                {
                    // Same contract as the task-type clause, using @ExcludeType1 upward.
                    excludeType = this.GenerateWorkerTaskExclude(filter.ExcludeType);
                }

                // now finalize sql
                takeWorkerTasks = string.Format(CultureInfo.InvariantCulture, takeWorkerTasks, systemLevelClause, taskTypeClause, excludeType);

                DatabaseAccessor databaseAccessor = null;

                // In cloud OCR mode the queue is read from the OCR database rather than the main
                // database.
                if (!ApplicationSettings.IsInCloudOCRMode)
                {
                    databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Xml);
                }
                else
                {
                    databaseAccessor = new DatabaseAccessor(this.OCRDatabaseConnectionString, DatabaseType.Xml);
                }

                DatabaseCommand cmd = databaseAccessor.GetSqlStringCommand(takeWorkerTasks);
                
                databaseAccessor.AddInParameter(cmd, "@TakenStatus", DbType.Int16, WorkerTaskStatus.Taken);
                // One timestamp serves the due-date check, the taken stamp and the timeout base,
                // so all three agree within one call.
                databaseAccessor.AddInParameter(cmd, "@CurrentDateTime", DbType.DateTime, DateTime.Now);
                // The TOP limit; a value of 0 claims nothing.
                databaseAccessor.AddInParameter(cmd, "@MaxNumberOfTasks", DbType.Int32, filter.MaxNumberOfTasks);
                databaseAccessor.AddInParameter(cmd, "@ActiveStatus", DbType.Int16, WorkerTaskActiveStatus.Active);
                databaseAccessor.AddInParameter(cmd, "@TaskStatus", DbType.Int16, WorkerTaskStatus.New);
                databaseAccessor.AddInParameter(cmd, "@Machinename", DbType.String, GlobalSettings.MachineName);
                // The retry CASE increments RETRY_COUNT only below these caps. Job-evaluation
                // tasks are capped by @JobEvaluationRetryCount whatever their system level. Other
                // tasks count only when non-system and when the cap is above 0. For example, with
                // a cap of 3 a count of 2 becomes 3 on this take and then stays 3. System-level
                // tasks of other types are never incremented.
                databaseAccessor.AddInParameter(cmd, "@NonSystemTaskRetryCount", DbType.Int16, GlobalSettings.ServerSettings.ServerEntity.NonSystemTaskRetryCount);
                databaseAccessor.AddInParameter(cmd, "@JobEvaluationRetryCount", DbType.Int16, ApplicationSettings.JobEvaluationRetryCount);
                databaseAccessor.AddInParameter(cmd, "@JobEvaluationTaskType", DbType.Int16, (short)WorkerTaskType.EvaluateJobTask);

                // Add parameter for the task levels
                if (filter.TaskType != null && filter.TaskType.Count > 0)
                {
                    // For each task type parameter
                    int offset = 1;
                    // For a filter of [A, B], A is bound as @TaskType1 and B as @TaskType2, each
                    // cast to a 16-bit integer.
                    foreach (WorkerTaskType taskType in filter.TaskType)
                    {
                        // Add the parameter
                        databaseAccessor.AddInParameter(cmd, "@TaskType" + offset.ToString(CultureInfo.InvariantCulture), DbType.Int16, (short)taskType);
                        offset++;
                    }
                }

                // Add parameter for the exclude task types
                if (filter.ExcludeType != null && filter.ExcludeType.Count > 0)
                {
                    // For each task type parameter
                    int excludeOffset = 1;
                    foreach (WorkerTaskType excludeTaskType in filter.ExcludeType)
                    {
                        // Add the parameter
                        databaseAccessor.AddInParameter(cmd, "@ExcludeType" + excludeOffset.ToString(CultureInfo.InvariantCulture), DbType.Int16, (short)excludeTaskType);
                        excludeOffset++;
                    }
                }

                // Execute the SQL Command
                DataSet dataSet = databaseAccessor.ExecuteDataSet(cmd);

                // The claimed rows are turned into the returned collection by this helper, which
                // takes its input only from the OUTPUT data.
                workerTasks = this.AddTenantWorkerTaskHistoryWhenWorkerTaskStatusChanged(dataSet);
            }
            catch (DbException ex)
            {
                // Only DbException is wrapped; an empty claim simply returns an empty collection.
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.DatabaseException, ex);
            }

            return workerTasks;
        }

        /// <summary>
        /// Marks the the task as Complete and deletes it, if required.
        /// </summary>
        /// <param name="workerTaskToComplete">The worker task to drop.</param>
        /// <param name="newWorkerTask">New Task to be added to queue while Completing the currentTask</param>
        /// <param name="recordHistory">if set to <c>true</c> [record history].</param>
        /// <exception cref="SystemException">when a database error</exception>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This should not be from resource file. This is used for logging")]
        public void CompleteWorkerTask(WorkerTask workerTaskToComplete, WorkerTask newWorkerTask, bool recordHistory)
        {
            try
            {
                // Inside the try, but a validation failure is not a DbException, so it propagates
                // unwrapped.
                ArgumentValidator.ValidateForNotNull("workerTaskToComplete", workerTaskToComplete);
                WorkerTaskCollection workerTasks = new WorkerTaskCollection();
                
                if (newWorkerTask != null)
                {
                    // With a follow-on task, the completed task's ID is passed along with it, so
                    // the existing row is reused rather than deleted. A null result adds nothing
                    // to the history collection.
                    WorkerTask workerTask = this.UpdateWorkerTaskToActive(workerTaskToComplete.Identity.Id, newWorkerTask);
                    if (workerTask != null)
                    {
                        // The status is set to Completed only in memory, so history records this
                        // task as completed.
                        workerTask.Status = WorkerTaskStatus.Completed;
                        workerTasks.Add(workerTask);
                    }
                }
                else
                {
                    // Without a follow-on task, the row is deleted by ID. The affected row count
                    // is not checked, so an ID that is already gone raises no error.
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Xml);

                    string deleteCommand = "DELETE FROM WORKER_TASK WHERE ID = @TaskId";

                    DatabaseCommand cmd = databaseAccessor.GetSqlStringCommand(deleteCommand);
                    databaseAccessor.AddInParameter(cmd, "@TaskId", DbType.Binary, BinaryConverter.ConvertStringToByte(workerTaskToComplete.Identity.Id));
                    databaseAccessor.ExecuteNonQuery(cmd);
                    Logger.LogMessage("Server Common Repository.Complete Worker Task Method () Ends: - " + workerTaskToComplete.Identity.Id, LogCategory.ServerDB);

                    // Update the Status of the Worker Task
                    workerTaskToComplete.Status = WorkerTaskStatus.Completed;
                    // The in-memory task is marked Completed after the delete, so the history
                    // written below shows the completed state.
                    workerTasks.Add(workerTaskToComplete);
                }

                // In a single-tenant deployment, history is written only when the caller asks for
                // it and the task type qualifies, and it always records workerTaskToComplete. In a
                // multitenant deployment, tenant history is written whatever recordHistory says,
                // from the collection built above.
                if (recordHistory && !ApplicationSettings.IsMultitenantDeployment)
                {
                    // Only need to record history for data aggregation
                    if (GlobalSettings.ShouldRecordWorkerTaskHistory(workerTaskToComplete.TaskType))
                    {
                        // Add the Worker Task to the History
                        ManagementCommonRepository managementCommonRepository = new ManagementCommonRepository();
                        managementCommonRepository.AddWorkerTaskHistory(workerTaskToComplete);
                    }
                }
                else if (ApplicationSettings.IsMultitenantDeployment)
                {
                    this.AddTenantWorkerTaskHistory(workerTasks);
                }
            }
            catch (DbException ex)
            {
                // The error is logged before it is wrapped, so the message is kept in the server
                // log even if the caller discards the exception.
                Logger.LogMessage("Server Common Repository.Complete Worker Task Method (): Error " + ex.Message, LogCategory.ServerDB);
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.DatabaseException, ex);
            }
        }

        /// <summary>
        /// Add the specified worker task.
        /// </summary>
        /// <param name="workerTask">The worker task.</param>
        /// <param name="ignorePrimaryKeyError">Do NOT throw an exception if the Task ID is a duplicate.</param>
        /// <exception cref="SystemException">Throws if there is an underlying system error</exception>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is Ok")]
        public void AddWorkerTask(WorkerTask workerTask, bool ignorePrimaryKeyError = false)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("workerTask", workerTask);
                // A generated ID is written back into the task, so the caller learns the key that
                // was stored.
                if (string.IsNullOrEmpty(workerTask.Identity.Id))
                {
                    workerTask.Identity.Id = BinaryConverter.GenerateGuid();
                }

                // One timestamp is reused for the created, taken and timeout values, keeping them
                // consistent.
                DateTime createDateTime = DateTime.Now;

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Xml);

                // The generated SQL depends on the status. The Taken variant also references
                // @TakenDateTime and @TakenTimeout, which are bound only in that case below.
                string sql = WorkerTaskSqlGenerator.GenerateInsertSql(workerTask.Status);

                DatabaseCommand cmd = databaseAccessor.GetSqlStringCommand(sql);

                // Common data for both new and taken tasks
                databaseAccessor.AddInParameter(cmd, "@TaskId", DbType.Binary, BinaryConverter.ConvertStringToByte(workerTask.Identity.Id));
                // The task type's enum name is stored as the task name and its numeric value as
                // the type.
                databaseAccessor.AddInParameter(cmd, "@Name", DbType.String, workerTask.TaskType.ToString());
                databaseAccessor.AddInParameter(cmd, "@TaskType", DbType.Int16, (short)workerTask.TaskType);
                databaseAccessor.AddInParameter(cmd, "@CreatedDateTime", DbType.DateTime, createDateTime);
                databaseAccessor.AddInParameter(cmd, "@DueDateTime", DbType.DateTime, workerTask.DueDateTime);
                // The boolean flag is stored as 1 or 0 to match the SYSTEM_LEVEL = 1 / 0 filters
                // used when claiming.
                databaseAccessor.AddInParameter(cmd, "@SystemLevel", DbType.Int16, workerTask.SystemLevel ? 1 : 0);
                databaseAccessor.AddInParameter(cmd, "@Status", DbType.Int16, workerTask.Status);
                databaseAccessor.AddInParameter(cmd, "@TakenTimeoutPeriodInSeconds", DbType.Int32, workerTask.TakenTimeoutPeriodInSeconds);
                // Null or empty XML is stored as NULL. The cast to object lets both branches of
                // the conditional share one type.
                databaseAccessor.AddInParameter(cmd, "@DataXml", DbType.Xml, !string.IsNullOrEmpty(workerTask.DataXML) ? (object)workerTask.DataXML : DBNull.Value);
                databaseAccessor.AddInParameter(cmd, "@IntervalPeriodInSecs", DbType.Int32, workerTask.IntervalPeriodInSeconds);
                databaseAccessor.AddInParameter(cmd, "@StartDateTime", DbType.DateTime, workerTask.StartDateTime);
                databaseAccessor.AddInParameter(cmd, "@Active", DbType.Boolean, workerTask.Active);
                databaseAccessor.AddInParameter(cmd, "@Machinename", DbType.String, GlobalSettings.MachineName);
                databaseAccessor.AddInParameter(cmd, "@RetryCount", DbType.Int16, workerTask.RetryCount);

                // Taken tasks only
                if (workerTask.Status == WorkerTaskStatus.Taken)
                {
                    databaseAccessor.AddInParameter(cmd, "@TakenDateTime", DbType.DateTime, createDateTime);
                    databaseAccessor.AddInParameter(cmd, "@TakenTimeout", DbType.DateTime, createDateTime.AddSeconds(workerTask.TakenTimeoutPeriodInSeconds));
                }

                // Execute the Command
                databaseAccessor.ExecuteNonQuery(cmd);

                // If the ASI is in MD mode
                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    // In a multitenant deployment, the new task is recorded in tenant history as a
                    // one-item collection, after the insert has succeeded.
                    WorkerTaskCollection workerTasks = new WorkerTaskCollection();
                    workerTasks.Add(workerTask);
                    this.AddTenantWorkerTaskHistory(workerTasks);
                }
            }
            catch (DbException ex)
            {
                // Determine what type of error has occurred
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.Xml))
                {
                    // Throw the error only if not being ignored
                    if (!ignorePrimaryKeyError)
                    {
                        // Throw that a primary error has occurred
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.DuplicatedWorkerTaskException, ex);
                    }
                }
                else
                {
                    // Any database error other than a primary key violation becomes a system
                    // error, whatever ignorePrimaryKeyError says.
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.DatabaseException, ex);
                }
            }
        }
    }
}
