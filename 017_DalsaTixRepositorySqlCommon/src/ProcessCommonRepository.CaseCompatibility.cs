/*
 * Reads process, job, state and case-compatibility data for the process repository, with each
 * public method opening its own DatabaseAccessor on the main database and issuing one or two
 * parameterised SQL queries. Identifiers travel as strings in the model but are bound and read as
 * binary columns through BinaryConverter, and versions are held as double but bound as
 * DbType.Decimal. Only GetPrimaryProcessInformation also touches the archive database, and only
 * when the job is not in the main one. A System.Data.Common.DbException in any method is rethrown
 * as a system exception with ErrorCode.DatabaseSystemError, while missing rows either raise user
 * exceptions or yield empty results, depending on the method.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.States;
using System;
using System.Data;
using System.Globalization;

namespace DalsaTix.Repository.SqlCommon
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Justification = "No need to avoid excessive class coupling", Scope = "class")]
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {

        # region Public Methods

        /// <summary>
        /// Finds the process that owns a job and returns it together with its completion
        /// information, a close-event flag and the job type. The main database is queried first,
        /// and the archive is tried only when no row is found. The two out values are assigned only
        /// on success; if no row is found anywhere, or a DbException occurs, the method throws
        /// before they are set.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "method should return two differnt types")]
        public ProcessData GetPrimaryProcessInformation(JobIdentity jobIdentity, out bool createCloseEvent, out short jobType)
        {
            // Both the identity and its Id must be present, because the Id is converted to bytes
            // for the query and a null or empty value would fail there instead.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job Id", jobIdentity.Id);
            // Defaults that survive when a column is null: no close event and job type 0 unless a
            // row supplies other values.
            string sqlQuery = string.Empty;
            bool rowFound = false;
            bool createCloseEventVariable = false;
            short jobTypeVariable = 0;

            // Created up front so both the main and the archive branches fill the same object.
            ProcessData processData = new ProcessData();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Standard);
                // The join on both PROCESS_ID and VERSION ties the job to the exact process
                // version it runs, so the completion columns come from that version's
                // BUSINESS_PROCESS row.
                sqlQuery = @"SELECT JOB.PROCESS_ID, JOB.VERSION, JOB.TYPE,
                               BUSINESS_PROCESS.ACTION_WHEN_CASE_COMPLETES,
						       BUSINESS_PROCESS.COMPLETION_EVENT_MAP_ID, 
                               JOB.ASSOCIATED_CASE_ID
                               FROM JOB, BUSINESS_PROCESS
                               WHERE
						       BUSINESS_PROCESS.PROCESS_ID = JOB.PROCESS_ID 
                               AND BUSINESS_PROCESS.VERSION = JOB.VERSION AND 
						       JOB.JOB_ID = @jobId";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                // The job Id string is bound as binary to match the JOB_ID column; PROCESS_ID and
                // the other id columns are turned back into strings when read.
                dbAccessor.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                using (DatabaseReader datareader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is read; JOB_ID is matched on equality, so any further
                    // rows would be ignored.
                    if (datareader.Read())
                    {
                        rowFound = true;
                        //Get the Identity of the Process
                        processData.Identity = new ProcessIdentity();
                        // Column positions follow the SELECT list: 0 PROCESS_ID, 1 VERSION, 2
                        // TYPE, 3 ACTION_WHEN_CASE_COMPLETES, 4 COMPLETION_EVENT_MAP_ID, 5
                        // ASSOCIATED_CASE_ID.
                        processData.Identity.Id = BinaryConverter.ConvertByteToString((byte[])(datareader.GetColumnValue(0)));
                        processData.Identity.Version = Convert.ToDouble(datareader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // The flag depends only on whether ACTION_WHEN_CASE_COMPLETES is non-null,
                        // not on its value; for job type 1 the later case-completion lookup
                        // overwrites it through its out parameter.
                        if (!datareader.IsDBNull(3))
                        {
                            createCloseEventVariable = true;
                        }
                        // TYPE is read after the null check on column 3 but before column 4 is
                        // used, because the completion map branch below depends on it.
                        jobTypeVariable = Convert.ToInt16(datareader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        // A null COMPLETION_EVENT_MAP_ID leaves both completion properties unset
                        // here.
                        if (!datareader.IsDBNull(4))
                        {
                            // For job type 1 the id goes into CaseCompletion.CompletionEventMap;
                            // for any other type it becomes JobCompletionProcess. Both properties
                            // are assigned again by the lookups after the database queries.
                            if (jobTypeVariable == 1)
                            {
                                processData.CaseCompletion = new CaseCompletion();
                                processData.CaseCompletion.CompletionEventMap = new ProcessIdentity();
                                processData.CaseCompletion.CompletionEventMap.Id = BinaryConverter.ConvertByteToString((byte[])(datareader.GetColumnValue(4)));
                            }
                            else
                            {
                                // With job type 0, for example, this path is taken and only the Id
                                // of JobCompletionProcess is set, with no version.
                                processData.JobCompletionProcess = new ProcessIdentity();
                                processData.JobCompletionProcess.Id = BinaryConverter.ConvertByteToString((byte[])(datareader.GetColumnValue(4)));
                            }
                        }

                        // AssociatedCase is always created when a row is found, so callers get a
                        // non-null object even when the job has no case.
                        processData.AssociatedCase = new CaseIdentity();
                        // ASSOCIATED_CASE_ID may be null, in which case CaseId is left unset.
                        if (!datareader.IsDBNull(5))
                        {
                            processData.AssociatedCase.CaseId = BinaryConverter.ConvertByteToString((byte[])(datareader.GetColumnValue(5)));
                        }
                    }
                }

                //Check the Archive Database only if the job is not found in Primary database
                if (!rowFound)
                {
                    // The archive holds finished jobs in FINISHED_JOB, which is read here without
                    // a join, so no completion map or close-event column is available on this
                    // path.
                    DatabaseAccessor dbAccessorArchive = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.Standard);
                    // Column positions here differ from the main query: 0 PROCESS_ID, 1 VERSION, 2
                    // TYPE, 3 ASSOCIATED_CASE_ID.
                    sqlQuery = @"SELECT FINISHED_JOB.PROCESS_ID, FINISHED_JOB.VERSION,
                            FINISHED_JOB.TYPE, FINISHED_JOB.ASSOCIATED_CASE_ID 
							FROM FINISHED_JOB
							WHERE 
                            FINISHED_JOB.JOB_ID = @JobId";
                    dbCommand = dbAccessorArchive.GetSqlStringCommand(sqlQuery);
                    dbAccessorArchive.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                    using (DatabaseReader datareader = dbAccessorArchive.ExecuteReader(dbCommand))
                    {
                        // On an archive hit createCloseEventVariable is still false, so only the
                        // case-completion lookup below can make it true.
                        if (datareader.Read())
                        {
                            rowFound = true;
                            //Get the Identity of the Process
                            processData.Identity = new ProcessIdentity();
                            processData.Identity.Id = BinaryConverter.ConvertByteToString((byte[])(datareader.GetColumnValue(0)));
                            processData.Identity.Version = Convert.ToDouble(datareader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            jobTypeVariable = Convert.ToInt16(datareader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            // Same rule as the main branch: the case identity object exists even
                            // when ASSOCIATED_CASE_ID is null, with CaseId left unset.
                            processData.AssociatedCase = new CaseIdentity();
                            if (!datareader.IsDBNull(3))
                            {
                                processData.AssociatedCase.CaseId = BinaryConverter.ConvertByteToString((byte[])(datareader.GetColumnValue(3)));
                            }
                        }
                        else
                        {
                            // A job missing from both databases is reported as a user error, not a
                            // system error; this exception is not a DbException, so the catch
                            // below passes it through unchanged.
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidJobId, null);
                        }
                    }
                }
                //Get the Job Completion process Id or the Case Close event process id
                if (rowFound)
                {
                    // A row has always been found by this point, since the archive branch throws
                    // otherwise, so one of the two lookups always runs for the process identity
                    // read above.
                    if (jobTypeVariable == 1)
                    {
                        // The out argument replaces whatever the main query put into
                        // createCloseEventVariable, so for job type 1 the returned flag comes from
                        // this call alone.
                        processData.CaseCompletion = GetCaseCompletionInformation(processData.Identity, out createCloseEventVariable);
                    }
                    else
                    {
                        // This replaces the JobCompletionProcess value, if any, set from
                        // COMPLETION_EVENT_MAP_ID in the main query.
                        processData.JobCompletionProcess = GetJobCompletionInformation(processData.Identity);
                    }
                }
                // The out parameters are copied from locals only at the end of the try block, so
                // they are never half-set when an exception leaves the method.
                createCloseEvent = createCloseEventVariable;
                jobType = jobTypeVariable;
            }
            catch (System.Data.Common.DbException dbException)
            {
                // The original DbException is passed along, so its details are kept on the new
                // system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemError, dbException);
            }

            // The returned object is always a fresh ProcessData filled from one database row,
            // never null.
            return processData;
        }

        #region StateIdentity

        /// <summary>
        /// Returns the state names of a business process, ordered by STATE_PERCENT and then by
        /// STATE. A Version above 0 selects that exact version, while 0 or a negative value selects
        /// the highest version in BUSINESS_PROCESS for the same id. An unknown process yields an
        /// empty collection, not an exception.
        /// </summary>
        public StateIdentityCollection GetBusinessProcessStates(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            StateIdentityCollection errorStateCollection = new StateIdentityCollection();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Standard);
                string sqlQuery = string.Empty;
                // Example: Version 2.0 matches only rows with VERSION 2; Version 0 uses the MAX
                // subquery, so with versions 1 and 3 present the states of version 3 are returned.
                if (processIdentity.Version > 0)
                {
                    sqlQuery = @" SELECT STATE FROM BUSINESS_PROCESS_STATE WHERE PROCESS_ID = @ProcessId
							AND  VERSION = @Version";
                }
                else
                {
                    // @ProcessId appears twice in this text but is added as a parameter once,
                    // below.
                    sqlQuery = @" SELECT STATE FROM BUSINESS_PROCESS_STATE WHERE PROCESS_ID = @ProcessId
								AND  VERSION = (SELECT MAX(VERSION)
								FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)";
                }
                // The ORDER BY is appended after either WHERE clause, so both forms return states
                // in the same order.
                sqlQuery += " ORDER BY STATE_PERCENT,STATE ASC";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // @Version is added only when the query text contains it, using the same condition
                // as the text choice above; the two checks must stay in step.
                if (processIdentity.Version > 0)
                {
                    dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                }

                using (DatabaseReader datareader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (datareader.Read())
                    {
                        StateIdentity errorState = new StateIdentity();
                        // State names are trimmed, which suggests the STATE column may be padded;
                        // a null STATE would become an empty name through Convert.ToString.
                        errorState.Name = Convert.ToString(datareader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        errorStateCollection.Add(errorState);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemError, dbException);
            }
            // The collection is created before the query, so callers always get a non-null
            // collection.
            return errorStateCollection;
        }

        #endregion

        #region CaseCompatibility

        /// <summary>
        /// Looks up, in CASE_DEF_COMP_RUNTIME, the fragment version recorded for an exact case
        /// definition id and version together with a fragment process id. Only the first matching
        /// row is used. When no row matches, a user exception with
        /// ErrorCode.InvalidCaseDefOrClosedCase is thrown instead of returning 0.
        /// </summary>
        public double GetCompatibleVersionOfFragmentForCase(ProcessIdentity caseDefinitionIdentity, string caseFragmentProcessId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", caseDefinitionIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("case definition Id", caseDefinitionIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("case fragment Id", caseFragmentProcessId);
            double compatibleVersion = 0;
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Standard);
                string sqlQuery = @"SELECT CASE_FRAG_VERSION FROM CASE_DEF_COMP_RUNTIME WHERE CASE_DEF_PROCESS_ID = @CaseDefId
							AND CASE_DEF_VERSION = @CaseDefVersion AND CASE_FRAG_PROCESS_ID = @CaseFragmentId";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(dbCommand, "@CaseDefId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseDefinitionIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@CaseDefVersion", DbType.Decimal, caseDefinitionIdentity.Version);
                dbAccessor.AddInParameter(dbCommand, "@CaseFragmentId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseFragmentProcessId));

                using (DatabaseReader datareader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Without an ORDER BY, which row comes first when several match is up to the
                    // database.
                    if (datareader.Read())
                    {
                        compatibleVersion = Convert.ToDouble(datareader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Thrown inside the try but not a DbException, so it reaches the caller
                        // unchanged.
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidCaseDefOrClosedCase, null);
                    }
                }

            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemError, dbException);
            }
            return compatibleVersion;
        }

        /// <summary>
        /// The reverse of the previous lookup: given a fragment id and version plus a case
        /// definition id, returns the CASE_DEF_VERSION from the first matching row of
        /// CASE_DEF_COMP_RUNTIME. No match raises a user exception with ErrorCode.InvalidSubCaseId.
        /// </summary>
        public double GetCompatibleVersionOfCaseForFragment(ProcessIdentity caseFragment, string caseDefId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", caseFragment);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("case definition Id", caseFragment.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("case fragment Id", caseDefId);
            double compatibleVersion = 0;
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Standard);
                string sqlQuery = @"SELECT CASE_DEF_VERSION FROM CASE_DEF_COMP_RUNTIME WHERE CASE_FRAG_PROCESS_ID = @CaseFragmentId
							AND CASE_FRAG_VERSION = @CaseFragVersion AND CASE_DEF_PROCESS_ID = @CaseDefId";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(dbCommand, "@CaseFragmentId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseFragment.Id));
                dbAccessor.AddInParameter(dbCommand, "@CaseFragVersion", DbType.Decimal, caseFragment.Version);
                dbAccessor.AddInParameter(dbCommand, "@CaseDefId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseDefId));

                using (DatabaseReader datareader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (datareader.Read())
                    {
                        compatibleVersion = Convert.ToDouble(datareader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // As in the sibling method, an empty result is an error, so callers never
                        // see the initial value 0.
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSubCaseId, null);
                    }
                }

            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemError, dbException);
            }
            return compatibleVersion;
        }

        /// <summary>
        /// Gets the case definition and case fragment information
        /// </summary>
        public CaseDetails GetCaseDetails(ProcessIdentity caseDefinition)
        {
            // Only the Id is used; the Version of caseDefinition is ignored by both queries this
            // method runs.
            ArgumentValidator.ValidateForNotNull("caseDefinition", caseDefinition);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("case definition Id", caseDefinition.Id);
            CaseDetails caseDetails = new CaseDetails();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Standard);
                // Matches every version of the case definition, so a process with versions 1 and 2
                // adds two identities to CaseDefinitions.
                string sqlQuery = @"SELECT PROCESS_ID, VERSION
                              FROM BUSINESS_PROCESS
				              WHERE PROCESS_ID = @CaseDefId";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(dbCommand, "@CaseDefId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseDefinition.Id));

                using (DatabaseReader datareader = dbAccessor.ExecuteReader(dbCommand))
                {

                    // A missing process simply leaves CaseDefinitions empty; no exception is
                    // raised for it.
                    while (datareader.Read())
                    {
                        ProcessIdentity identity = new ProcessIdentity();
                        identity.Id = BinaryConverter.ConvertByteToString((byte[])(datareader.GetColumnValue(0)));
                        identity.Version = Convert.ToDouble(datareader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        caseDetails.CaseDefinitions.Add(identity);
                    }
                }
                // Called after the first reader is disposed; it runs its own query on a new
                // accessor and appends the fragments to the same CaseDetails.
                GetCaseFragmentDetails(caseDefinition, caseDetails);
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemError, dbException);
            }
            // Both lists are filled in by this point, either of them possibly empty.
            return caseDetails;
        }

        /// <summary>
        /// Gets Case Fragments with the specified case definition identity info as Parent Case
        /// </summary>
        public void GetCaseFragmentDetails(ProcessIdentity caseDefinition, CaseDetails caseDetails)
        {
            // The caller supplies caseDetails and this method only appends to its CaseFragments,
            // so existing entries are kept and repeated calls add duplicates.
            ArgumentValidator.ValidateForNotNull("caseDefinition", caseDefinition);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("case definition Id", caseDefinition.Id);
            ArgumentValidator.ValidateForNotNull("caseDetails", caseDetails);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Standard);
                // Fragments are found through ASSOCIATED_CASE_PROCESS_ID alone, so fragments tied
                // to any version of the case definition are included, each with its own version.
                string sqlQuery = @"SELECT PROCESS_ID, VERSION
                              FROM BUSINESS_PROCESS
				              WHERE ASSOCIATED_CASE_PROCESS_ID = @CaseDefId";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(dbCommand, "@CaseDefId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseDefinition.Id));

                using (DatabaseReader datareader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Every matching row becomes a new ProcessIdentity; none found leaves
                    // CaseFragments unchanged.
                    while (datareader.Read())
                    {
                        ProcessIdentity identity = new ProcessIdentity();
                        identity.Id = BinaryConverter.ConvertByteToString((byte[])(datareader.GetColumnValue(0)));
                        identity.Version = Convert.ToDouble(datareader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        caseDetails.CaseFragments.Add(identity);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemError, dbException);
            }
        }

        /// <summary>
        /// Returns every compatibility pair recorded for the case definition id at or below the
        /// given version, with each row giving a case identity and a fragment identity. Example:
        /// Version 3 with rows for versions 1, 2, 3 and 4 returns those for 1 to 3. No rows yield
        /// an empty collection; row order is not fixed, as there is no ORDER BY.
        /// </summary>
        public CaseCompatibilityDataCollection GetCaseDefinitionCompatibilityData(ProcessIdentity caseDefinition)
        {
            ArgumentValidator.ValidateForNotNull("caseDefinition", caseDefinition);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("case definition Id", caseDefinition.Id);
            CaseCompatibilityDataCollection collection = new CaseCompatibilityDataCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Standard);
                // Column positions: 0 and 1 are the case definition id and version, 2 and 3 the
                // fragment id and version.
                string sqlQuery = @"SELECT CASE_DEF_PROCESS_ID, CASE_DEF_VERSION, CASE_FRAG_PROCESS_ID, CASE_FRAG_VERSION 
                              FROM CASE_DEF_COMP_RUNTIME
				              WHERE CASE_DEF_VERSION <= @CaseDefVersion AND CASE_DEF_PROCESS_ID = @CaseDefId";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(dbCommand, "@CaseDefId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseDefinition.Id));
                dbAccessor.AddInParameter(dbCommand, "@CaseDefVersion", DbType.Decimal, caseDefinition.Version);

                using (DatabaseReader datareader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Each row gets new ProcessIdentity objects, so the entries do not share
                    // identity instances.
                    while (datareader.Read())
                    {
                        CaseCompatibilityData data = new CaseCompatibilityData();
                        data.Case = new ProcessIdentity();
                        data.Case.Id = BinaryConverter.ConvertByteToString((byte[])(datareader.GetColumnValue(0)));
                        data.Case.Version = Convert.ToDouble(datareader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        data.CaseFragment = new ProcessIdentity();
                        data.CaseFragment.Id = BinaryConverter.ConvertByteToString((byte[])(datareader.GetColumnValue(2)));
                        data.CaseFragment.Version = Convert.ToDouble(datareader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        collection.Add(data);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemError, dbException);
            }
            return collection;
        }

        /// <summary>
        /// Finds the case definition that a fragment version belongs to, choosing the highest
        /// CASE_DEF_VERSION among rows with that fragment id and version. Returns null when no row
        /// matches, unlike the two GetCompatibleVersion methods, which throw.
        /// </summary>
        public CaseCompatibilityData GetCaseFragmentCompatibilityData(ProcessIdentity caseFragment)
        {
            ArgumentValidator.ValidateForNotNull("fragment", caseFragment);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("fragment Id", caseFragment.Id);
            // Stays null unless a row is read, which is how callers tell that nothing was
            // recorded.
            CaseCompatibilityData data = null;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Standard);
                // The subquery repeats the fragment filter so that MAX is taken only over this
                // fragment's rows; example: rows with case versions 1 and 2 give version 2. If
                // several case definitions share that maximum, only the first row read is
                // returned.
                string sqlQuery = @"SELECT CASE_DEF_PROCESS_ID, CASE_DEF_VERSION
                                FROM CASE_DEF_COMP_RUNTIME 
								WHERE CASE_FRAG_PROCESS_ID = @CaseFragmentId AND
                                CASE_FRAG_VERSION = @CaseFragmentVersion AND
								CASE_DEF_VERSION = (SELECT MAX(CASE_DEF_VERSION) FROM CASE_DEF_COMP_RUNTIME 
								WHERE CASE_FRAG_PROCESS_ID = @CaseFragmentId AND CASE_FRAG_VERSION = @CaseFragmentVersion)";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(dbCommand, "@CaseFragmentId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseFragment.Id));
                dbAccessor.AddInParameter(dbCommand, "@CaseFragmentVersion", DbType.Decimal, caseFragment.Version);

                using (DatabaseReader datareader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is used; any further rows at the same maximum version are
                    // ignored.
                    if (datareader.Read())
                    {
                        data = new CaseCompatibilityData();
                        data.Case = new ProcessIdentity();
                        data.Case.Id = BinaryConverter.ConvertByteToString((byte[])(datareader.GetColumnValue(0)));
                        data.Case.Version = Convert.ToDouble(datareader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // The caller's own caseFragment object is stored, so later changes to it
                        // show in the returned data.
                        data.CaseFragment = caseFragment;
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemError, dbException);
            }
            return data;
        }

        #endregion

        #region "Embedded Node Process Identity"

        /// <summary>
        /// Reads one BP_NODE row for a parent process version and node id and returns a text value
        /// for the embedded process. EMBEDDED_ITEM is the default; when exactly one of
        /// EMBEDDED_PROCESS_ID_VAR_ID and EMBEDDED_PROCESS_NAME_VAR_ID is non-empty, that value is
        /// returned instead. A missing row yields an empty string.
        /// </summary>
        public string GetEmbeddedNodeProcessId(ProcessIdentity parentProcessIdentity, int nodeId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", parentProcessIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Parent Process Id", parentProcessIdentity.Id);
            string embeddedItem = string.Empty;
            string procId = string.Empty;
            string procName = string.Empty;
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Standard);

                string sqlQuery = @"SELECT EMBEDDED_ITEM, EMBEDDED_PROCESS_ID_VAR_ID, EMBEDDED_PROCESS_NAME_VAR_ID FROM BP_NODE WHERE BP_NODE.PROCESS_ID = @ParentProcessId 
                            AND BP_NODE.VERSION = @ParentVersion AND BP_NODE.NODE_ID = @NodeId";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(dbCommand, "@ParentProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(parentProcessIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@ParentVersion", DbType.Decimal, parentProcessIdentity.Version);
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int32, nodeId);

                using (DatabaseReader datareader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // All three values are read only when a row exists and EMBEDDED_ITEM is not
                    // null; otherwise all three stay empty and the empty string is returned.
                    if (datareader.Read() && !datareader.IsDBNull(0))
                    {
                        // Convert.ToString turns DBNull into an empty string, so null id or name
                        // columns leave procId or procName empty instead of failing.
                        embeddedItem = Convert.ToString(datareader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        procId = Convert.ToString(datareader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        procName = Convert.ToString(datareader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                    }
                }

                // Example: EMBEDDED_ITEM "A", id column "B" and name column empty gives "B"; with
                // both id and name filled, or both empty, EMBEDDED_ITEM "A" is kept.
                if (!string.IsNullOrEmpty(procId) && string.IsNullOrEmpty(procName))
                {
                    embeddedItem = procId;
                }
                else if (string.IsNullOrEmpty(procId) && !string.IsNullOrEmpty(procName))
                {
                    // The mirror case: only the name column is filled, so it is returned in place
                    // of EMBEDDED_ITEM.
                    embeddedItem = procName;
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemError, dbException);
            }
            // Never null: every path leaves embeddedItem as a string, possibly empty.
            return embeddedItem;
        }

        #endregion

        # endregion
    }
}
