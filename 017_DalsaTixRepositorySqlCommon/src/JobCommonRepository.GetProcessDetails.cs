/*
 * Reads single facts about jobs, processes, resources and roles from the main database, and for
 * some job lookups also from the archive database. Each method makes a new DatabaseAccessor on a
 * connection string from the base class, builds a parameterized OleDb command, reads at most the
 * first row, and copies columns into a model object or a plain value. Identifiers travel as
 * strings and are converted to and from binary with BinaryConverter on each query. Several job
 * lookups query the JOB table first and, when no row comes back, repeat the query against
 * FINISHED_JOB on the archive connection. Any DbException is wrapped in a system exception
 * carrying ErrorCode.UnableToExecuteDBQuery, so callers see one error type for database failures.
 */
namespace DalsaTix.Repository.SqlCommon
{
   using System;
   using System.Data;
   using System.Data.Common;
   using System.Globalization;
   using Agility.Common.Validation;
   using DalsaTix.Common;
   using DalsaTix.Common.Database;
   using DalsaTix.Common.ErrorHandling;
   using DalsaTix.Common.Utilities;
   using DalsaTix.Core.Model.Activities;
   using DalsaTix.Core.Model.Enumerations;
   using DalsaTix.Core.Model.Interfaces.Repository;
   using DalsaTix.Core.Model.Jobs;
   using DalsaTix.Core.Model.Nodes;
   using DalsaTix.Core.Model.Processes;
   using DalsaTix.Core.Model.Resources;
   using DalsaTix.Core.Model.Roles;

   /// <summary>
   /// Provides operational methods on Jobs
   /// </summary>
   [System.Diagnostics.CodeAnalysis.SuppressMessage(
      "Microsoft.Maintainability",
      "CA1506: Avoid excessive class coupling",
      Scope = "class",
      Justification = "No need to avoid excessive class coupling")]
   public partial class JobCommonRepository : BaseRepository, IJobRepository
   {
      /// <summary>
      /// Gets Job Status from Main/Archive Database
      /// </summary>
      /// <param name="jobIdentity">The job identity.</param>
      /// <returns>Status of Job</returns>
      public JobFilter GetProcessIdStatusAndVersionForJob(JobIdentity jobIdentity)
      {
         // Only the jobIdentity object is checked here; an empty Id is not rejected before it is
         // converted to the binary parameter.
         ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
         JobFilter jobFilter = null;

         try
         {
            // Despite its name, this flag is set when the JOB table returned no row, and it is
            // what sends the lookup on to the archive database.
            bool isMainJobFound = false;
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.OleDb);
            string sql = "SELECT PROCESS_ID, JOB_STATUS, VERSION FROM JOB WHERE JOB_ID = @jobId";
            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
            // The string id is turned into bytes because JOB_ID is bound as DbType.Binary; the
            // same conversion is repeated for the archive query below.
            databaseAccessor.AddInParameter(command, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
            {
               // Only the first row is read; a JobFilter exists only when the main JOB table has
               // the job, otherwise jobFilter stays null until the archive step.
               if (reader.Read())
               {
                  jobFilter = new JobFilter();
                  jobFilter.Id = jobIdentity.Id;
                  // Column indexes 0, 1 and 2 follow the SELECT list order of PROCESS_ID,
                  // JOB_STATUS and VERSION, so a change to the SELECT must be matched here and in
                  // the archive block.
                  jobFilter.Process.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                  // JOB_STATUS is read as a short and cast to the JobStatus enum, so the stored
                  // numbers map to the enum's member values.
                  jobFilter.JobStatus = (JobStatus)Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.CurrentCulture);
                  jobFilter.Process.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.CurrentCulture);
               }
               else
               {
                  // No main row: flag the archive lookup instead of building a filter.
                  isMainJobFound = true;
               }
            }

            if (isMainJobFound)
            {
               // A second accessor on the archive connection string is needed because FINISHED_JOB
               // lives in the archive database, not the main one.
               DatabaseAccessor databaseArchiveAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.OleDb);
               sql = "SELECT PROCESS_ID, JOB_STATUS, VERSION FROM FINISHED_JOB WHERE JOB_ID = @jobId";
               command = databaseArchiveAccessor.GetSqlStringCommand(sql);
               databaseArchiveAccessor.AddInParameter(command, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
               using (DatabaseReader reader = databaseArchiveAccessor.ExecuteReader(command))
               {
                  // Unlike the main query this loop reads every matching row, building a fresh
                  // JobFilter each time, so when several rows match the last one read is the one
                  // returned.
                  while (reader.Read())
                  {
                     jobFilter = new JobFilter();
                     jobFilter.Id = jobIdentity.Id;
                     jobFilter.Process.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                     jobFilter.JobStatus = (JobStatus)Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.CurrentCulture);
                     jobFilter.Process.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.CurrentCulture);
                  }
               }
            }
         }
         catch (DbException ex)
         {
            // The original DbException is passed as the inner exception, so its details stay
            // available to the caller.
            throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToExecuteDBQuery, ex);
         }

         // Null when neither database holds the job, so callers must check for null.
         return jobFilter;
      }
      
      /// <summary>
      /// Gets the process detail.
      /// </summary>
      /// <param name="jobIdentity">The job identity.</param>
      /// <param name="databaseErrorForNoRows">true, if need to rais an error when no rows in result of sql query</param>
      /// <returns>stores process detail</returns>
      public JobSummary GetProcessDetails(JobIdentity jobIdentity, bool databaseErrorForNoRows)
      {
         // All three checks run before any query, so a null identity, an empty Id or a bad
         // EmbeddedProcessCount fails before a connection is made.
         ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
         ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
         ArgumentValidator.ValidateNumberForNegative("embeddedProcessCount", jobIdentity.EmbeddedProcessCount);

         JobSummary jobSummary = null;
         try
         {
            // The reading itself is done by ReadProcessDetails, which receives
            // databaseErrorForNoRows unchanged; this method only adds the validation and the
            // DbException translation around it.
            jobSummary = ReadProcessDetails(jobIdentity, databaseErrorForNoRows);
         }
         catch (DbException ex)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToExecuteDBQuery, ex);
         }

         return jobSummary;
      }

      /// <summary>
      /// Retrieves the process name for the given process id and version
      /// </summary>
      /// <param name="theProcessId">Process id</param> 
      /// <param name="theVersion">version</param> 
      /// <returns>ProcessName as String</returns>
      public string GetProcessName(string theProcessId, double theVersion)
      {
         ArgumentValidator.ValidateForNotNull("theProcessID", theProcessId);
         ArgumentValidator.ValidateForNotNull("theVersion", theVersion);

         try
         {
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.OleDb);
            // The statement is left ending in "VERSION=" so that the branch below can finish it
            // with either a bound version or a subquery.
            string sql = "SELECT PROCESS_NAME " +
                         "FROM BUSINESS_PROCESS " +
                         "WHERE PROCESS_ID = @PROCESS_ID " +
                         "AND VERSION=";
            // A positive version selects that exact version; zero or a negative value selects the
            // newest one, for example theVersion 0 ends the SQL with the MAX(VERSION) subquery for
            // the same process id.
            if (theVersion > 0)
            {
               sql += "@VERSION";
            }
            else
            {
               // @PROCESS_ID appears twice in this form of the statement while only one parameter
               // of that name is added below.
               sql += "(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@PROCESS_ID)";
            }

            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(command, "@PROCESS_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(theProcessId));
            // The @VERSION parameter is added only under the same condition that put its
            // placeholder into the SQL; the two tests must stay identical or the command and its
            // parameters will not match.
            if (theVersion > 0)
            {
               // The double version is bound as DbType.Decimal.
               databaseAccessor.AddInParameter(command, "@VERSION", DbType.Decimal, theVersion);
            }

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
            {
               if (reader.Read())
               {
                  // Returning from inside the using block still disposes the reader; only the
                  // first row's name is used.
                  return Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
               }
            }
         }
         catch (DbException ex)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToExecuteDBQuery, ex);
         }

         // Empty string, not null, signals that no process row matched.
         return string.Empty;
      }

      /// <summary>
      /// Gets the status of the job
      /// </summary>
      /// <param name="theJobId">The job identity.</param>
      /// <returns>Status of the job</returns>
      public short GetJobStatus(string theJobId)
      {
         ArgumentValidator.ValidateForNotNull("theJobId", theJobId);

         try
         {
            // As in the other methods, a new accessor is created per call rather than held in a
            // field.
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.OleDb);

            string sql = "SELECT JOB_STATUS " +
                         " FROM JOB " +
                         "WHERE JOB_ID " +
                         " = @JOB_ID";

            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(command, "@JOB_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(theJobId));

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
            {
               if (reader.Read())
               {
                  // The status is returned as a raw short rather than cast to JobStatus.
                  return Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
               }
            }
         }
         catch (DbException ex)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToExecuteDBQuery, ex);
         }

         // -1 is returned when JOB has no row for the id; the archive database is not searched
         // here.
         return -1;
      }

      /// <summary>
      /// Gets the job summary for job.
      /// </summary>
      /// <param name="theJobId">The job identifier.</param>
      /// <returns>JobSummary for job</returns>
      public JobSummary GetJobStatusAndArchiveFinishedJobStatus(string theJobId)
      {
         ArgumentValidator.ValidateForNotNull("theJobId", theJobId);
         JobSummary jobSummary = null;

         try
         {
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.OleDb);
            string sql = "SELECT JOB_STATUS,ARCHIVE_FINISHED_JOB " +
                         " FROM JOB " +
                         "WHERE JOB_ID" +
                         " = @JOB_ID";
            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(command, "@JOB_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(theJobId));

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
            {
               if (reader.Read())
               {
                  // The summary is created only when a row exists, so the method returns null for
                  // an unknown job.
                  jobSummary = new JobSummary();
                  jobSummary.Id = theJobId;
                  jobSummary.JobStatus = (JobStatus)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                  // ARCHIVE_FINISHED_JOB is kept as a short number in the summary, not converted
                  // to a flag or enum.
                  jobSummary.ArchiveFinishedJob = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
               }
            }
         }
         catch (DbException ex)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToExecuteDBQuery, ex);
         }

         return jobSummary;
      }

      /// <summary>
      /// Gets the job sub job id.
      /// </summary>
      /// <param name="jobIdentity">The job identity.</param>
      /// <returns>SubJobId as string</returns>
      public string GetSubJobId(JobIdentity jobIdentity)
      {
         // Starts empty so that a missing row or a null SUB_JOB_ID both yield an empty string.
         string subJobId = string.Empty;
         try
         {
            // Validation runs inside the try, but only DbException is caught, so a validation
            // failure passes through unchanged.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.OleDb);
            string sql = "SELECT SUB_JOB_ID FROM EMBEDDED_PROCESS where JOB_ID = @jobId and EMBEDDED_PROCESS_COUNT = @embeddedProcessCount";
            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(command, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
            // The embedded process row is identified by the pair of job id and embedded process
            // count, not by the job id alone.
            databaseAccessor.AddInParameter(command, "@embeddedProcessCount", DbType.Int32, jobIdentity.EmbeddedProcessCount);

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
            {
               // The null test guards the byte[] cast below; a row whose SUB_JOB_ID is null is
               // treated like no row.
               if (reader.Read() && !reader.IsDBNull(0))
               {
                  subJobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
               }
            }
         }
         catch (DbException ex)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToExecuteDBQuery, ex);
         }

         return subJobId;
      }

      /// <summary>
      /// Gets the sub job process identifier.
      /// </summary>
      /// <param name="jobIdentity">The job identity.</param>
      /// <returns>Job Identity And Process which stores process identity and subjobid</returns>
      public JobIdentityAndProcess GetSubJobIdAndProcessIdentity(JobIdentity jobIdentity)
      {
         // Created up front and always returned, so with no matching row the caller gets an object
         // whose ProcessIdentity and JobIdentity are left unset.
         JobIdentityAndProcess jobIdentityAndProcess = new JobIdentityAndProcess();

         try
         {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.OleDb);
            string sql = "SELECT PROCESS_ID, VERSION, SUB_JOB_ID FROM EMBEDDED_PROCESS where JOB_ID = @jobId and EMBEDDED_PROCESS_COUNT = @embeddedProcessCount";
            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(command, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
            databaseAccessor.AddInParameter(command, "@embeddedProcessCount", DbType.Int32, jobIdentity.EmbeddedProcessCount);

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
            {
               if (reader.Read())
               {
                  ProcessIdentity processIdentity = new ProcessIdentity();
                  processIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                  // VERSION is read here as a double, as in the job queries above.
                  processIdentity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                  // ProcessIdentity is filled whenever a row exists, while JobIdentity is only set
                  // when SUB_JOB_ID is not null, so callers must test each property separately.
                  jobIdentityAndProcess.ProcessIdentity = processIdentity;

                  if (!reader.IsDBNull(2))
                  {
                     JobIdentity jobIdentityForSubJob = new JobIdentity();
                     jobIdentityForSubJob.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                     jobIdentityAndProcess.JobIdentity = jobIdentityForSubJob;
                  }
               }
            }
         }
         catch (DbException ex)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToExecuteDBQuery, ex);
         }

         return jobIdentityAndProcess;
      }

      /// <summary>
      /// Gets the sub job summary.
      /// </summary>
      /// <param name="jobIdentity">The job identity.</param>
      /// <returns>JobSummary for Sub Job</returns>
      public JobSummary GetSubJobSummary(JobIdentity jobIdentity)
      {
         // Always returned non-null; when the job is in neither database its RootJobId and
         // TestDebugMode keep their default values.
         JobSummary jobSummary = new JobSummary();
         try
         {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            bool isMainJobFound = false;

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.OleDb);
            string sql = "SELECT ROOT_JOB_ID,TEST_DEBUG_MODE FROM JOB WHERE JOB_ID = @jobId";
            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(command, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
            {
               if (reader.Read())
               {
                  // ROOT_JOB_ID is cast to byte[] without a null test, unlike TEST_DEBUG_MODE just
                  // below.
                  jobSummary.RootJobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));

                  // TEST_DEBUG_MODE may be null, in which case the summary keeps its default
                  // TestDebugMode.
                  if (!reader.IsDBNull(1))
                  {
                     jobSummary.TestDebugMode = (TestDebugMode)Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                  }

                  // Here the flag means what its name says: it is set only when the main JOB row
                  // was read.
                  isMainJobFound = true;
               }
            }

            // The archive query asks only for ROOT_JOB_ID, so for an archived job TestDebugMode is
            // never set.
            if (! isMainJobFound)
            {
               sql = "SELECT ROOT_JOB_ID FROM FINISHED_JOB WHERE JOB_ID = @jobId";
               DatabaseAccessor databaseArchiveAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.OleDb);
               command = databaseArchiveAccessor.GetSqlStringCommand(sql);
               databaseArchiveAccessor.AddInParameter(command, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

               using (DatabaseReader reader = databaseArchiveAccessor.ExecuteReader(command))
               {
                  if (reader.Read())
                  {
                     jobSummary.RootJobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                  }
               }
            }
         }
         catch (DbException ex)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToExecuteDBQuery, ex);
         }

         return jobSummary;
      }

      /// <summary>
      /// Gets the process map name.
      /// </summary>
      /// <param name="jobIdentity">The job identity.</param>
      /// <returns>Job which stores process name and skin id</returns>
      public Job GetProcessMapName(JobIdentity jobIdentity)
      {
         // The Job is always returned; with no matching row ProcessName and SkinId stay at their
         // defaults.
         Job job = new Job();
         try
         {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.OleDb);
            string sql = "select process_name, skin_id  from job where job_id = @jobId";
            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(command, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
            {
               if (reader.Read())
               {
                  job.ProcessName = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                  
                  // skin_id may be null, so SkinId is set only when a value is present.
                  if (!reader.IsDBNull(1))
                  {
                     job.SkinId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                  }
               }
            }
         }
         catch (DbException ex)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToExecuteDBQuery, ex);
         }

         return job;
      }

      /// <summary>
      /// Gets the live usable resources.
      /// </summary>
      /// <param name="jobNodeIdentity">The job node identity.</param>
      /// <param name="resourceIdentityCollection">The resource identity collection.</param>
      /// <returns>True if resources found</returns>
      public bool GetLiveUsableResources(JobNodeIdentity jobNodeIdentity, ResourceIdentityCollection resourceIdentityCollection)
      {
         // Assigned only inside the try; if the delegated call throws, the method exits by
         // exception and this value is never read.
         bool foundResources;
         try
         {
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);
            // Both NodeId and EmbeddedProcessCount are validated before the identity is copied
            // across.
            ArgumentValidator.ValidateNumberForNegative("NodeId", jobNodeIdentity.NodeId);
            ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", jobNodeIdentity.EmbeddedProcessCount);
            // The node identity is copied field by field into an activity identity because the
            // activity repository's method takes that type.
            JobActivityIdentity activityIdentity = new JobActivityIdentity();
            activityIdentity.JobId = jobNodeIdentity.JobId;
            activityIdentity.NodeId = jobNodeIdentity.NodeId;
            activityIdentity.EmbeddedProcessCount = jobNodeIdentity.EmbeddedProcessCount;
            // The query work is done by activityCommonRepository; both trailing flags are passed
            // as false and resourceIdentityCollection is handed over as received.
            foundResources = activityCommonRepository.GetLiveUsableResources(activityIdentity, resourceIdentityCollection, false, false);
         }
         catch (DbException ex)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToExecuteDBQuery, ex);
         }

         return foundResources;
      }

      /// <summary>
      /// Gets the job state.
      /// </summary>
      /// <param name="jobIdentity">The job identity.</param>
      /// <returns>State</returns>
      public string GetJobState(JobIdentity jobIdentity)
      {
         string state = string.Empty;
         // Starts true and is cleared only when the main JOB row is found, so the archive query
         // runs exactly when the main lookup failed.
         bool searchInArchiveDatabase = true;
         try
         {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.OleDb);
            string sql = "SELECT STATE FROM JOB where JOB_ID = @jobId";
            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(command, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
            {
               if (reader.Read())
               {
                  // Trim removes surrounding whitespace from the stored state text, so callers can
                  // compare it directly.
                  state = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                  searchInArchiveDatabase = false;
               }
            }

            if (searchInArchiveDatabase)
            {
               DatabaseAccessor databaseArchiveAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.OleDb);
               sql = "SELECT STATE FROM FINISHED_JOB where JOB_ID = @jobId";
               command = databaseArchiveAccessor.GetSqlStringCommand(sql);
               databaseArchiveAccessor.AddInParameter(command, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

               using (DatabaseReader reader = databaseArchiveAccessor.ExecuteReader(command))
               {
                  if (reader.Read())
                  {
                     // The archive value is trimmed the same way as the main one, so both sources
                     // give comparable strings.
                     state = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                  }
               }
            }
         }
         catch (DbException ex)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToExecuteDBQuery, ex);
         }

         // Empty string when the job is found in neither database.
         return state;
      }

      /// <summary>
      /// Gets the creator identifier of job.
      /// </summary>
      /// <param name="jobIdentity">The job identity.</param>
      /// <returns>CreatorIdentity</returns>
      public ResourceIdentity GetCreatorIdOfJob(JobIdentity jobIdentity)
      {
         // Always returned; its Id is set only when the JOB row exists.
         ResourceIdentity creatorIdentity = new ResourceIdentity();
         try
         {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.OleDb);
            string sql = "SELECT CREATOR FROM JOB WHERE JOB_ID = @jobId";
            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(command, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
            {
               if (reader.Read())
               {
                  // CREATOR is cast to byte[] without a null test.
                  creatorIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
               }
            }
         }
         catch (DbException ex)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToExecuteDBQuery, ex);
         }

         return creatorIdentity;
      }

      /// <summary>
      /// Gets the job owner identifier.
      /// </summary>
      /// <param name="jobIdentity">The job identity.</param>
      /// <returns>CreatorId of job owner</returns>
      public string GetJobOwnerId(JobIdentity jobIdentity)
      {
         // Empty string is returned when no JOB row matches.
         string creatorId = string.Empty;
         try
         {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.OleDb);
            string sql = "SELECT JOB_OWNER_ID FROM JOB WHERE JOB_ID = @jobId";
            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(command, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
            {
               if (reader.Read())
               {
                  // JOB_OWNER_ID is converted the same way as the other binary ids.
                  creatorId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
               }
            }
         }
         catch (DbException ex)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToExecuteDBQuery, ex);
         }

         return creatorId;
      }

      /// <summary>
      /// Gets the job creator's supervisor.
      /// </summary>
      /// <param name="creatorIdentity">The Creator Identity.</param>
      /// <param name="jobIdentity">The job identity.</param>
      /// <returns>Creator's Supervisor</returns>
      public ResourceIdentity GetJobCreatorsSupervisor(ResourceIdentity creatorIdentity, JobIdentity jobIdentity)
      {
         // Always returned non-null; its Id stays unset when no supervisor is found.
         ResourceIdentity jobCreatorsSupervisor = new ResourceIdentity();
         try
         {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.OleDb);
            string sql = string.Empty;

            // A creator with a non-empty Id is looked up directly in AW_RESOURCE; otherwise the
            // creator is found through the job, for example a null creatorIdentity leads to the
            // JOB join on JOB.CREATOR.
            if (creatorIdentity != null && !string.IsNullOrEmpty(creatorIdentity.Id))
            {
               sql = "SELECT AW_RESOURCE.SUPERVISOR_ID FROM AW_RESOURCE WHERE AW_RESOURCE.RESOURCE_ID = @RESOURCEID";
            }
            else
            {
               // The LEFT JOIN still returns a row for a job whose creator has no AW_RESOURCE
               // entry, with a null SUPERVISOR_ID that the IsDBNull test below skips.
               sql = @"SELECT AW_RESOURCE.SUPERVISOR_ID FROM JOB LEFT JOIN AW_RESOURCE ON
                               JOB.CREATOR = AW_RESOURCE.RESOURCE_ID WHERE JOB.JOB_ID= @JOBID";
            }

            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);

            // The same condition as above picks the parameter, so @RESOURCEID or @JOBID always
            // matches the placeholder in the chosen SQL.
            if (creatorIdentity != null && !string.IsNullOrEmpty(creatorIdentity.Id))
            {
               databaseAccessor.AddInParameter(command, "@RESOURCEID", DbType.Binary, BinaryConverter.ConvertStringToByte(creatorIdentity.Id));
            }
            else
            {
               databaseAccessor.AddInParameter(command, "@JOBID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
            }

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
            {
               if (reader.Read())
               {
                  // A null SUPERVISOR_ID, from the resource row or from the outer join, leaves the
                  // Id unset.
                  if (!reader.IsDBNull(0))
                  {
                     jobCreatorsSupervisor.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                  }
               }
            }
         }
         catch (DbException ex)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToExecuteDBQuery, ex);
         }

         return jobCreatorsSupervisor;
      }

      /// <summary>
      /// Get the dynamic roleId.
      /// </summary>
      /// <param name="jobIdentity">The job identity.</param>
      /// <param name="role">The role identity.</param>
      /// <returns>RoleIdentity of dynamic role</returns>
      public RoleIdentity GetDynamicRoleId(JobIdentity jobIdentity, RoleIdentity role)
      {
         // Stays null when no dynamic role row matches the job, name and type.
         RoleIdentity dynamicRoleIdentity = null;
         try
         {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("role", role);
            // An empty role name is rejected before querying because ROLE_NAME is part of the
            // match.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("rolename", role.Name);

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.OleDb);
            // DISTINCT collapses duplicate ids, but only the first row is read, so with several
            // distinct ids just one is returned.
            string sql = @"SELECT DISTINCT DYNAMIC_ROLE_ID FROM JOB_ROLES WHERE JOB_ID = @jobId AND ROLE_NAME = @name AND ROLE_TYPE= @type";
            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(command, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
            databaseAccessor.AddInParameter(command, "@name", DbType.String, Convert.ToString(role.Name, CultureInfo.InvariantCulture));
            // RoleType.Dynamic is converted to its short value to compare with ROLE_TYPE.
            databaseAccessor.AddInParameter(command, "@type", DbType.String, Convert.ToInt16(RoleType.Dynamic, CultureInfo.InvariantCulture));

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
            {
               if (reader.Read())
               {
                  dynamicRoleIdentity = new RoleIdentity();
                  dynamicRoleIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
               }
            }
         }
         catch (DbException ex)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToExecuteDBQuery, ex);
         }

         return dynamicRoleIdentity;
      }

      /// <summary>
      /// Gets the type of the job.
      /// </summary>
      /// <param name="jobIdentity">The job identity.</param>
      /// <returns>Job type</returns>
      public short GetJobType(JobIdentity jobIdentity)
      {
         // The -1 start value is replaced by the overload's result whenever that call returns.
         short jobType = -1;
         try
         {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            // The overload is asked to search with DatabaseConnectionType.AllDatabases.
            jobType = GetJobType(jobIdentity, DatabaseConnectionType.AllDatabases);
         }
         catch (DbException ex)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToExecuteDBQuery, ex);
         }

         return jobType;
      }

      /// <summary>
      /// Gets the compatible version of Fragment for Case
      /// </summary>
      /// <param name="jobIdentity">The job identity</param>
      /// <param name="caseFragment">The case fragment</param>
      /// <returns>Return the version of the compatible process</returns>
      public double GetCompatibleVersionOfFragmentForCase(JobIdentity jobIdentity, ProcessIdentity caseFragment)
      {
         try
         {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("caseFragment", caseFragment);

            // The value comes straight from GetVersionForCaseFragment; there is no default here,
            // so a lookup problem surfaces either as that method's result or as the wrapped
            // DbException.
            return GetVersionForCaseFragment(jobIdentity, caseFragment);
         }
         catch (DbException ex)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToExecuteDBQuery, ex);
         }
      }
   }
}
