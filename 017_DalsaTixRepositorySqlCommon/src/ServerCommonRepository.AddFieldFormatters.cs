#define CODE_ANALYSIS

namespace DalsaTix.Repository.SqlCommon {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Net.Mail;
    using System.Xml;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Threading;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Localization;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Formatting;
    using DalsaTix.Core.Model.Capture.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.RetentionPolicy;
    using CommonModel = DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Server;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Class to handle all the Server Common repository requests
    /// </summary>
    public partial class ServerCommonRepository : BaseRepository, IServerRepository {
        #region IServerCommonRepository

        #region Business Rule methods

        /// <summary>
        /// Tells whether or not given process exists in Business Rule Process Mapping or not
        /// If exists then returns the rule data for that
        /// </summary>
        /// <param name="processId">process Id</param>
        /// <param name="ruleData">Out parameter for Rule data</param>
        /// <param name="wipRuleData">Out parameter for WIP Rule data</param>
        /// <param name="ruleId">Out parameter for Rule Id</param>
        /// <returns>True if exists, False otherwise</returns>
        /// <exception cref="DbException"> Database exception with error code.</exception>
        public bool DoesBusinessRuleProcessExist(string processId, out BusinessRuleData ruleData,
            out BusinessRuleData wipRuleData, out string ruleId) {
            // The out values are set to null up front so a lookup with no matching row returns
            // false with all three outputs null.
            bool doesExist = false;
            ruleData = null;
            wipRuleData = null;
            ruleId = null;

            try {
                // A null or empty process id is rejected before any connection or command is
                // created.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processId);

                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString,
                    DatabaseType.SqlServer);
                string selectQuery = "SELECT UNIQUE_ID, RULE_DATA FROM BUSINESS_RULE WHERE PROCESS_ID = @ProcessID";
                DatabaseCommand selectCommand = dbAccessor.GetSqlStringCommand(selectQuery);
                dbAccessor.AddInParameter(selectCommand, "@ProcessID", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(processId));

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(selectCommand)) {
                    // Each row read overwrites the outputs, so when several rows share the process
                    // id the last row returned wins; with no ORDER BY, that order is whatever the
                    // server returns.
                    while (dbReader.Read()) {
                        ruleId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        // RULE_DATA is read as a string in the invariant culture and handed to
                        // DeserializeBusinessRule, which builds the BusinessRuleData returned to
                        // the caller.
                        ruleData = DeserializeBusinessRule(Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture));
                        wipRuleData = null;
                        doesExist =  true;
                    }
                }
            } catch (DbException dbEx) {
                // Only DbException is wrapped here; the original exception goes to
                // ExceptionHandler together with the DatabaseError code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }

            return doesExist;
        }


        #endregion  Business Rule methods

        #region Worker Task

        /// <summary>
        /// Resets all the worker tasks which are timed out
        /// </summary>
        /// <exception cref="DbException"> Database exception with error code.</exception>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", 
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void ResetTimedOutWorkerTasks() {
            try {
                // A single UPDATE frees every task still marked Taken whose timeout is at or
                // before the current time, clears its taken times and stamps this machine's name.
                // The CASE picks the new status: a task that is not EvaluateJobTask returns to
                // Active while RETRY_COUNT is below the server's NonSystemTaskRetryCount, an
                // EvaluateJobTask uses JobEvaluationRetryCount, and anything else becomes Failed.
                // With NonSystemTaskRetryCount 3, an ordinary task with RETRY_COUNT 2 goes back to
                // Active, and one with RETRY_COUNT 3 becomes Failed. RETRY_COUNT itself is not
                // changed here, and OUTPUT returns each updated row with its new values.
                string updateQuery = @"UPDATE WORKER_TASK SET TAKEN_DATE_TIME = NULL, TAKEN_TIMEOUT_DATE_TIME = NULL, MACHINE_NAME = @Machinename, 
                        STATUS = CASE WHEN TASK_TYPE <> @JobEvaluationTaskType AND RETRY_COUNT< @RetryCount THEN @ActiveStatus 
                        WHEN TASK_TYPE = @JobEvaluationTaskType AND RETRY_COUNT < @JobEvaluationRetryCount THEN @ActiveStatus 
                        ELSE @FailedStatus END
                        OUTPUT INSERTED.ID, INSERTED.TASK_TYPE, INSERTED.DATA_XML, 
                        INSERTED.CREATED_DATE_TIME, INSERTED.DUE_DATE_TIME, INSERTED.SYSTEM_LEVEL, INSERTED.INTERVAL_PERIOD_IN_SECS,
                        INSERTED.OP_START_TIME_HOURS, INSERTED.OP_START_TIME_MINS, INSERTED.OP_END_TIME_HOURS, INSERTED.OP_END_TIME_MINS,
                        INSERTED.RETRY_COUNT, INSERTED.TAKEN_TIMEOUT_PERIOD_IN_SECS, INSERTED.TAKEN_DATE_TIME, INSERTED.STATUS
                        WHERE STATUS = @TakenStatus AND TAKEN_TIMEOUT_DATE_TIME <= @CurrentDateTime";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString,
                    DatabaseType.SqlServer);

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(updateQuery);
                // The status values and the task type are bound as Int16 so they can be compared
                // with the numeric STATUS and TASK_TYPE columns.
                dbAccessor.AddInParameter(dbCommand, "@TakenStatus", DbType.Int16, WorkerTaskStatus.Taken);
                dbAccessor.AddInParameter(dbCommand, "@ActiveStatus", DbType.Int16, WorkerTaskStatus.Active);
                dbAccessor.AddInParameter(dbCommand, "@FailedStatus", DbType.Int16, WorkerTaskStatus.Failed);
                // This server's local clock sets the cutoff: a Taken row whose
                // TAKEN_TIMEOUT_DATE_TIME is at or before this moment counts as timed out.
                dbAccessor.AddInParameter(dbCommand, "@CurrentDateTime", DbType.DateTime, DateTime.Now);
                dbAccessor.AddInParameter(dbCommand, "@Machinename", DbType.String, GlobalSettings.MachineName);
                // Two retry limits come from two settings sources: the server entity's limit for
                // ordinary tasks and the application setting for job evaluation tasks.
                dbAccessor.AddInParameter(dbCommand, "@RetryCount", DbType.Int16, GlobalSettings.ServerSettings.ServerEntity.NonSystemTaskRetryCount);
                dbAccessor.AddInParameter(dbCommand, "@JobEvaluationRetryCount", DbType.Int16, ApplicationSettings.JobEvaluationRetryCount);
                dbAccessor.AddInParameter(dbCommand, "@JobEvaluationTaskType", DbType.Int16, (short)WorkerTaskType.EvaluateJobTask);

                // ExecuteDataSet both runs the update and collects the OUTPUT rows, so the history
                // step receives only the tasks changed by this call, with their new statuses. When
                // nothing has timed out, it receives an empty result.
                DataSet rootDataSet = dbAccessor.ExecuteDataSet(dbCommand);
                AddTenantWorkerTaskHistoryWhenWorkerTaskStatusChanged(rootDataSet);

            } catch (DbException dbEx) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        #endregion Worker Task

        #region Machine Heartbeat

        /// <summary>
        /// Updates the Heartbeat of the server instance
        /// When server gets this call all machines which are in Offline mode w.r.t. current time
        /// machines become inoperative
        /// </summary>
        /// <param name="serviceType">Service Type</param>
        /// <exception cref="DbException"> Database exception with error code.</exception>
        public void MachineHeartbeat(ServiceType serviceType) {
            try {
                // One timestamp is taken and used for both steps, so this machine's own heartbeat
                // and the time used to judge the other machines are the same instant.
                DateTime markedTime = DateTime.Now;

                // This machine's record is updated first, so it already carries markedTime when
                // statuses are evaluated against that time in the next call.
                UpdateLastModifiedDateOfMachine(markedTime, serviceType);

                UpdateMachineStatusBasedOnHeartBeat(markedTime);
            } catch (DbException dbEx) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        #endregion Machine Heartbeat
        #region Localisation

        /// <summary>
        /// For a given Object Type, Object Id, Object Version and Language, Adds/Overwrites the customer dependent localisation strings
        /// </summary>
        /// <param name="localisationIdentity">Localisation Identity class</param>
        /// <param name="localisationStrings">Localisation Strings to be saved</param>
        /// <exception cref="DbException"> Database exception with error code.</exception>
        public void SaveLocalisationStrings(LocalisationIdentity localisationIdentity,
                                      LocalisationStringsCollection localisationStrings) {
            try {
                // The identity, its Id and the collection must be non-null before anything is
                // deleted.
                ArgumentValidator.ValidateForNotNull("localisationIdentity", localisationIdentity);
                ArgumentValidator.ValidateForNotNull("OwnerId", localisationIdentity.Id);
                ArgumentValidator.ValidateForNotNull("localisationStrings", localisationStrings);

                //Delete the existing record if any
                DeleteLocalisationStrings(localisationIdentity.Id, localisationIdentity.Version, false);

                foreach (LocalisationStrings localisationString in localisationStrings) {
                    // The caller's identity object is reused: its Language is overwritten with
                    // each trimmed language, so after the loop it holds the last language
                    // processed.
                    localisationIdentity.Language = localisationString.Language.Trim();
                    // Each language's strings are converted to form ResX data text, which is the
                    // value that gets stored.
                    string formLocalisationStrings = ResXDataGenerator.GenerateFormResXData(localisationString.LocalisedStrings);
                    // The ordinal comparison is case-sensitive, so only the exact text "base"
                    // counts as the base language. Every other language is added directly.
                    // Base-language strings are saved only when the owner id equals one of the
                    // three ids listed, and then through ValidateandSaveLocalisation with
                    // overwrite true and import false. Base strings for any other owner are
                    // skipped.
                    if (String.Compare(localisationString.Language,
                         "base",
                         StringComparison.Ordinal) != 0) {
                        AddLocalisationStrings(localisationIdentity, formLocalisationStrings);
                    } else if (String.Compare(localisationIdentity.Id, "BF6F07856D1D47CCC68F35901162EAD1",
                        StringComparison.Ordinal) == 0 ||
                        String.Compare(localisationIdentity.Id, "04B74A1314E243AFB80070C9F5ECA43C",
                        StringComparison.Ordinal) == 0 ||
                        String.Compare(localisationIdentity.Id, "CA5133D56D1D47CCC68F358816398AA4",
                        StringComparison.Ordinal) == 0) {
                        //only for base language of objecttype strings only
                        ValidateandSaveLocalisation(localisationIdentity, formLocalisationStrings, true, false);
                    }
                }
            } catch (DbException dbEx) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        /// <summary>
        /// For a given object type and Id, and Language, Adds/Updates the localisation strings. Used for import.
        /// </summary>
        /// <param name="localisationIdentity">Localisation Identity class</param>
        /// <param name="localisationStringsValue">Localisation Strings to be saved</param>
        /// <param name="overwrite">Flag to specify if overwite the existing localisation strings in DB.</param>
        /// <exception cref="DbException"> Database exception with error code.</exception>
        public void SaveLocalisationStringsForImport(LocalisationIdentity localisationIdentity,
                                     string localisationStringsValue, bool overwrite) {
            try {
                // Unlike SaveLocalisationStrings, this path requires Language on the identity,
                // because no collection supplies it.
                ArgumentValidator.ValidateForNotNull("localisationIdentity", localisationIdentity);
                ArgumentValidator.ValidateForNotNull("OwnerId", localisationIdentity.Id);
                ArgumentValidator.ValidateForNotNull("Language", localisationIdentity.Language);
                ArgumentValidator.ValidateForNotNull("localisationStringsValue", localisationStringsValue);

                // The import path deletes nothing first. The raw string goes straight to
                // ValidateandSaveLocalisation with the caller's overwrite flag and the import flag
                // set to true.
                ValidateandSaveLocalisation(localisationIdentity, localisationStringsValue, overwrite, true);
            } catch (DbException dbEx) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        #endregion Localisation

        #region RegularExpressions

        /// <summary>
        /// Adds the regular expression
        /// </summary>
        /// <param name="expressionToAdd">The expression to add.</param>
        /// <param name="isImport">Specifies whether this call is for import or not</param>
        /// <param name="overwrite">Flag to specify whether to overwrite the exisitng regex if already exists.</param>
        /// <returns>returns old formatter in case of import with overwrite</returns>
        public RegularExpression AddRegularExpression(RegularExpression expressionToAdd, bool isImport, bool overwrite) {
            // This check sits outside the try, so its exception reaches the caller without being
            // wrapped.
            ArgumentValidator.ValidateForNotNull("expressionToAdd", expressionToAdd);
            // oldRegEx stays null except when an import with overwrite hits a primary-key clash,
            // where it receives the result of UpdateRegularExpression.
            RegularExpression oldRegEx = null;

            try {
                string insertQuery = @"INSERT INTO REGULAR_EXPRESSION 
                            (ID, EXPRESSION, NAME)
                            VALUES
                            (@Id, @Expression, @Name)";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString,
                    DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(insertQuery);

                // An identity with a null or empty id gets a freshly generated guid, converted to
                // bytes for the @Id parameter.
                if (string.IsNullOrEmpty(expressionToAdd.Identity.Id)) {
                    dbAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(BinaryConverter.GenerateGuid()));
                } else {
                    dbAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(expressionToAdd.Identity.Id));
                }

                dbAccessor.AddInParameter(dbCommand, "@Expression", DbType.String, expressionToAdd.Expression);

                // A missing name raises a DataFieldNull user exception before the insert runs. The
                // catch below handles only SqlException, so this exception passes straight out.
                if (string.IsNullOrEmpty(expressionToAdd.Identity.Name)) {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DataFieldNull, new UserException());
                } else {
                    dbAccessor.AddInParameter(dbCommand, "@Name", DbType.String, expressionToAdd.Identity.Name);
                }

                dbAccessor.ExecuteNonQuery(dbCommand);
            } catch (Microsoft.Data.SqlClient.SqlException sqlEx) {
                // In import mode, a primary-key violation means a row with the same id already
                // exists. It is updated when overwrite is set and reported as
                // RegularExpressionAlreadyExists otherwise, while a unique-constraint violation
                // means the name is already taken. Outside import mode, a primary-key clash is not
                // singled out and becomes a DatabaseError system exception. Other DbException
                // types are not caught by this method.
                if (isImport) {
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(sqlEx, DatabaseType.SqlServer)) {
                        if (overwrite) {
                            oldRegEx = UpdateRegularExpression(expressionToAdd, isImport, overwrite);
                        } else {
                            throw ExceptionHandler.CreateUserException(ErrorCode.RegularExpressionAlreadyExists, sqlEx);
                        }
                    } else if (DatabaseAccessor.IsUniqueConstraintError(sqlEx, DatabaseType.SqlServer)) {
                        throw ExceptionHandler.CreateUserException(ErrorCode.RegularExpressionWithNameExists, sqlEx);
                    } else {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlEx);
                    }
                } else {
                    if (DatabaseAccessor.IsUniqueConstraintError(sqlEx, DatabaseType.SqlServer)) {
                        throw ExceptionHandler.CreateUserException(ErrorCode.RegularExpressionWithNameExists, sqlEx);
                    } else {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlEx);
                    }
                }
            }
            return oldRegEx;
        }

        /// <summary>
        /// Adds the regular expressions
        /// </summary>
        /// <param name="regularExpressions">The expressions to add</param>
        /// <param name="isImport">Specifies whether this call is for import or not</param>
        public void AddRegularExpressions(IEnumerable<RegularExpression> regularExpressions, bool isImport) {
            ArgumentValidator.ValidateForNotNull("regularExpressions", regularExpressions);

            // Each item is added with overwrite false. In import mode, duplicate-id and
            // duplicate-name user exceptions are absorbed so the remaining expressions are still
            // added.
            foreach (RegularExpression regularExpression in regularExpressions) {
                try {
                    AddRegularExpression(regularExpression, isImport, false);
                } catch (UserException ex) {
                    // Because && binds tighter than ||, this rethrows whenever the call is not an
                    // import, or when the error is neither of the two duplicate codes. For
                    // example, an import that hits DataFieldNull still throws.
                    if (!isImport || ex.ErrorCode != ErrorCode.RegularExpressionWithNameExists 
                        && ex.ErrorCode != ErrorCode.RegularExpressionAlreadyExists) {
                        throw;
                    }
                }
            }
        }
        #endregion RegularExpressions
        #region Field Formatters

        /// <summary>
        /// Adds the field formatter.
        /// </summary>
        /// <param name="fieldFormatter">The field formatter to add.</param>
        /// <param name="isImport">Whether called from Import or not</param>
        /// <param name="formatterToReturnForRollback">formatter old object with Where used sit completely updated. Passed only in case with overwrite=true</param>
        ///<param name="overwrite">Flag to overwrite the existing Field Formattesr</param>
        /// <exception cref="DalsaTix.Common.ErrorHandling.UserException">Duplicate formatter name</exception>
        /// <exception cref="DbException"> Database exception with error code.</exception>
        /// <returns>Returns the identity of the new formatter added.</returns>
        public FormatterIdentity AddFieldFormatter(FieldFormatter fieldFormatter, bool isImport, bool overwrite, 
            ref FieldFormatter formatterToReturnForRollback) {
            ArgumentValidator.ValidateForNotNull("fieldFormatter", fieldFormatter);

            try {
                string insertQuery = @"INSERT INTO FIELD_FORMATTER 
                            (ID, NAME, DATA_XML, CATEGORY_ID, FORMATTER_TYPE, LAST_MODIFIED_DATE, LAST_MODIFIED_USER)
                            VALUES
                            (@Id, @Name, @DataXml, @CategoryId, @FormatterType, @LastModifiedDate, @LastModifiedUser)";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(insertQuery);
                // The id is converted as given; no guid is generated here, unlike for regular
                // expressions and validators.
                dbAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(fieldFormatter.Identity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Name", DbType.String, fieldFormatter.Identity.Name);
                // The formatter object is serialised to XML for the DATA_XML column, and its type
                // enum is stored as Int16.
                dbAccessor.AddInParameter(dbCommand, "@DataXml", DbType.Xml, XmlConverter.ConvertToXml(fieldFormatter.Formatter));
                dbAccessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary,BinaryConverter.ConvertStringToByte(fieldFormatter.Category.Id));
                dbAccessor.AddInParameter(dbCommand, "@FormatterType", DbType.Int16, (short)fieldFormatter.FormatterType);

                // An import keeps the source's modified date unless that date is
                // DateTime.MinValue, the default for an unset DateTime; every other case stamps
                // the current local time.
                if (isImport && (fieldFormatter.LastModifiedDate != DateTime.MinValue)) {
                    dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, fieldFormatter.LastModifiedDate);
                } else {
                    dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                }

                dbAccessor.AddInParameter(dbCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(fieldFormatter.LastModifiedUser.Id));

                dbAccessor.ExecuteNonQuery(dbCommand);
            } catch (Microsoft.Data.SqlClient.SqlException sqlEx) {
                // The catch sorts errors the same way as AddRegularExpression. On an import with
                // overwrite, the result of UpdateFieldFormatter replaces the caller's ref
                // formatterToReturnForRollback; on every other path the ref value is left as the
                // caller passed it.
                if (isImport ) {
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(sqlEx, DatabaseType.SqlServer)) {
                        if (overwrite) {
                            formatterToReturnForRollback = UpdateFieldFormatter(fieldFormatter, fieldFormatter.LastModifiedUser, overwrite, isImport);
                        } else {
                            throw ExceptionHandler.CreateUserException(ErrorCode.FieldFormatterAlreadyExists, sqlEx);
                        }
                    } else if (DatabaseAccessor.IsUniqueConstraintError(sqlEx, DatabaseType.SqlServer)) {
                        throw ExceptionHandler.CreateUserException(ErrorCode.FieldFormatterWithNameExists, sqlEx);
                    } else {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlEx);
                    }
                } else {
                    if (DatabaseAccessor.IsUniqueConstraintError(sqlEx, DatabaseType.SqlServer)) {
                        throw ExceptionHandler.CreateUserException(ErrorCode.FieldFormatterWithNameExists, sqlEx);
                    } else {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlEx);
                    }
                }
            }

            // The identity of the object passed in is returned, so the same identity comes back
            // whether the row was inserted or updated.
            return fieldFormatter.Identity;
        }

        /// <summary>
        /// Saves the field formatters.
        /// </summary>
        /// <param name="fieldFormatterCollection">The field formatter collection.</param>
        /// <param name="isImport">Whether called from Import or not</param>
        /// <exception cref="DbException"> Database exception with error code.</exception>
        public void SaveFieldFormatters(FieldFormatterCollection fieldFormatterCollection, bool isImport) {
            ArgumentValidator.ValidateForNotNull("fieldFormatterCollection", fieldFormatterCollection);

            // Every formatter in the collection is tried in turn; one item's user error does not
            // stop the loop in import mode.
            foreach (FieldFormatter fieldFormatter in fieldFormatterCollection) {
                try{
                    // A ref parameter needs a variable, so a new formatter carrying the same
                    // identity is created for each item. With overwrite false, the update branch
                    // never runs and the variable is not read afterwards.
                    FieldFormatter formatterToReloadForRollback = new FieldFormatter();
                    formatterToReloadForRollback.Identity = fieldFormatter.Identity;
                    // The literal true passed here is the Add method's import flag; the
                    // collection's own isImport flag is used only by the catch below.
                    AddFieldFormatter(fieldFormatter, true, false, ref formatterToReloadForRollback);
                } catch (UserException) {
                    // In import mode every UserException is absorbed, which is broader than
                    // AddRegularExpressions, where only the two duplicate codes are absorbed.
                    if (!isImport) {
                        throw;
                    }
                }
            }
        }

        #endregion Field Formatters

        #region Field Validators

        /// <summary>
        /// Add a new Field Validator
        /// </summary>
        /// <param name="fieldValidator">The validator to add</param>
        /// <param name="isImport">Whether called from Import or not</param>
        /// <param name="overwrite">flag indicating to overwrite whether globalvalidator already exists</param>
        /// <param name="validatorToReturnForRollback">out param to return old value if object was updated</param>
        public ValidatorIdentity AddFieldValidator(GlobalFieldValidator fieldValidator, bool isImport, bool overwrite, ref GlobalFieldValidator validatorToReturnForRollback) {
            ArgumentValidator.ValidateForNotNull("fieldValidator", fieldValidator);

            try {
                string insertQuery = @"INSERT INTO FIELD_VALIDATOR 
                            (ID, NAME, DATA_XML, CATEGORY_ID, VALIDATOR_TYPE, LAST_MODIFIED_DATE, LAST_MODIFIED_USER)
                            VALUES
                            (@Id, @Name, @DataXml, @CategoryId, @ValidatorType, @LastModifiedDate, @LastModifiedUser)";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(insertQuery);

                // A null or empty id is replaced with a new guid that is written back onto the
                // validator's identity, so the identity returned at the end carries the generated
                // id.
                if (string.IsNullOrEmpty(fieldValidator.Identity.Id)) {
                    fieldValidator.Identity.Id = BinaryConverter.GenerateGuid();
                }

                dbAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(fieldValidator.Identity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Name", DbType.String, fieldValidator.Identity.Name);
                dbAccessor.AddInParameter(dbCommand, "@DataXml", DbType.Xml, XmlConverter.ConvertToXml(fieldValidator.Validator));
                dbAccessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(fieldValidator.Category.Id));
                // The validator type is read from the Validator object, so a null Validator fails
                // with a NullReferenceException here, before any SQL runs.
                dbAccessor.AddInParameter(dbCommand, "@ValidatorType", DbType.Int16, (short)fieldValidator.Validator.FieldValidatorType);

                // As with formatters, an import keeps a real source date and any other case stamps
                // the current local time.
                if (isImport && (fieldValidator.LastModifiedDate != DateTime.MinValue)) {
                    dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, fieldValidator.LastModifiedDate);
                } else {
                    dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                }

                dbAccessor.AddInParameter(dbCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(fieldValidator.LastModifiedUser.Id));

                dbAccessor.ExecuteNonQuery(dbCommand);
            } catch (Microsoft.Data.SqlClient.SqlException sqlEx) {
                // Errors are sorted as in the other Add methods; on an import with overwrite, the
                // ref validatorToReturnForRollback is replaced with the result of
                // UpdateFieldValidator.
                if (isImport) {
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(sqlEx, DatabaseType.SqlServer)) {
                        if (overwrite) {
                            validatorToReturnForRollback = UpdateFieldValidator(fieldValidator, fieldValidator.LastModifiedUser, overwrite, isImport);
                        } else {
                            throw ExceptionHandler.CreateUserException(ErrorCode.FieldValidatorAlreadyExists, sqlEx);
                        }
                    } else if (DatabaseAccessor.IsUniqueConstraintError(sqlEx, DatabaseType.SqlServer)) {
                        throw ExceptionHandler.CreateUserException(ErrorCode.FieldValidatorWithNameExists, sqlEx);
                    } else {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlEx);
                    }
                } else {
                    if (DatabaseAccessor.IsUniqueConstraintError(sqlEx, DatabaseType.SqlServer)) {
                        throw ExceptionHandler.CreateUserException(ErrorCode.FieldValidatorWithNameExists, sqlEx);
                    } else {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlEx);
                    }
                }
            }

            return fieldValidator.Identity;
        }

        /// <summary>
        /// Save the otherfiled validators
        /// </summary>
        /// <param name="fieldValidators">The validator to add</param>
        /// <param name="isImport">Whether called from Import or not</param>
        public void SaveFieldValidators(GlobalFieldValidatorCollection fieldValidators, bool isImport) {
            ArgumentValidator.ValidateForNotNull("fieldValidators", fieldValidators);

            foreach (GlobalFieldValidator fieldValidator in fieldValidators) {
                try{
                    // An empty placeholder satisfies the ref parameter; with overwrite false it is
                    // never filled.
                    GlobalFieldValidator validatorToReloadForRollback = new GlobalFieldValidator();
                    AddFieldValidator(fieldValidator, true, false, ref validatorToReloadForRollback);
                } catch (UserException) {
                    if (!isImport) {
                        throw;
                    }
                }
            }
        }

        #endregion Field Validators

        #region Transformation server methods

        /// <summary>
        /// Records a transformation server by URL, with a new guid id, the current time as last
        /// access and the two provider flags. If the insert breaks a unique constraint, the call
        /// returns without error and the existing row keeps its old values. SqlException must be
        /// caught before DbException because it derives from DbException, and the reverse order
        /// would not compile.
        /// </summary>
        public void RegisterTransformationServerInstance(string serviceUrl, bool pushActivityProvider, bool captureDesignProvider) {
            ArgumentValidator.ValidateForNotNull("serviceUrl", serviceUrl);

            try {
                string insertQuery = @"INSERT INTO TRANS_SERVER_INSTANCE (ID, URL, LAST_TIME_ACCESSED, PUSH_ACTIVITY_PROVIDER, CAPTURE_DESIGN_PROVIDER) 
                        VALUES (@Id, @Url, @lastaccesses, @pushActivityProvider, @captureDesignProvider)";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(insertQuery);
                dbAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(BinaryConverter.GenerateGuid()));
                dbAccessor.AddInParameter(dbCommand, "@Url", DbType.String, serviceUrl);
                dbAccessor.AddInParameter(dbCommand, "@lastaccesses", DbType.DateTime, DateTime.Now);
                dbAccessor.AddInParameter(dbCommand, "@pushActivityProvider", DbType.Boolean, pushActivityProvider);
                dbAccessor.AddInParameter(dbCommand, "@captureDesignProvider", DbType.Boolean, captureDesignProvider);
                dbAccessor.ExecuteNonQuery(dbCommand);
            } catch (Microsoft.Data.SqlClient.SqlException sqlEx) {
                if (!DatabaseAccessor.IsUniqueConstraintError(sqlEx, DatabaseType.SqlServer)) {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlEx);
                }
            } catch (DbException dbEx) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        /// <summary>
        /// Deletes every row whose URL matches; a URL that is not registered deletes nothing and
        /// raises no error.
        /// </summary>
        public void UnregisterTransformationServerInstance(string serviceUrl) {
            ArgumentValidator.ValidateForNotNull("serviceUrl", serviceUrl);

            try {
                string deleteQuery = @"DELETE FROM TRANS_SERVER_INSTANCE WHERE URL = @Url";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(deleteQuery);
                dbAccessor.AddInParameter(dbCommand, "@Url", DbType.String, serviceUrl);
                dbAccessor.ExecuteNonQuery(dbCommand);
            } catch (DbException dbEx) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        #endregion

        #region Retention Policy

        /// <summary>
        /// Adds the retention policy failure
        /// </summary>
        /// <param name="retentionPolicyFailure">The retention policy failure</param>
        public void AddRetentionPolicyFailure(RetentionPolicyFailure retentionPolicyFailure) {
            // Each failure is logged as a new row with a freshly generated guid and the current
            // local time, so calling twice with the same data gives two rows.
            ArgumentValidator.ValidateForNotNull("retentionPolicyFailure", retentionPolicyFailure);

            try {
                string insertQuery = @"INSERT INTO RETENTION_POLICY_FAILURE (RETENTION_POLICY_FAILURE_ID, FAILURE_DATE, DESCRIPTION, REASON, ITEM_TYPE) 
                        VALUES (@FailureId, @FailureDate, @Description, @Reason, @ItemType)";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(insertQuery);
                dbAccessor.AddInParameter(dbCommand, "@FailureId", DbType.Binary, BinaryConverter.ConvertStringToByte(BinaryConverter.GenerateGuid()));
                dbAccessor.AddInParameter(dbCommand, "@FailureDate", DbType.DateTime, DateTime.Now);
                dbAccessor.AddInParameter(dbCommand, "@Description", DbType.String, retentionPolicyFailure.Description);
                dbAccessor.AddInParameter(dbCommand, "@Reason", DbType.String, retentionPolicyFailure.Reason);
                // The failure entry type enum is stored as a number in the ITEM_TYPE column.
                dbAccessor.AddInParameter(dbCommand, "@ItemType", DbType.Int32, (short)retentionPolicyFailure.RetentionPolicyFailureEntryType);
                dbAccessor.ExecuteNonQuery(dbCommand);
            } catch (Microsoft.Data.SqlClient.SqlException sqlEx) {
                // A unique-constraint violation is absorbed and the failure is simply not
                // recorded. Any other SqlException, and any other DbException, becomes a
                // DatabaseError system exception.
                if (!DatabaseAccessor.IsUniqueConstraintError(sqlEx, DatabaseType.SqlServer)) {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlEx);
                }
            } catch (DbException dbEx) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }
        #endregion
        #endregion IServerCommonRepository
    }
}
