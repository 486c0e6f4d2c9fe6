/*
 * Reads server-wide settings, identities and flags from the main SQL Server database, and in one
 * case writes back to it. Each method builds its own DatabaseAccessor from MainDBConnectionString,
 * prepares a SQL string command, adds any parameters, reads the result and converts columns with
 * the invariant culture. Most methods look only at the first row and return a preset default when
 * there is none; RetrieveReferencePaths reads every row. Each method catches DbException and
 * rethrows the result of ExceptionHandler.CreateSystemException with
 * ErrorCode.DatabaseDbException, so other exceptions, such as conversion failures, pass through
 * unwrapped. GetServerVariables runs no SQL here and hands off to the variable repository.
 * Defining CODE_ANALYSIS keeps the SuppressMessage attributes, which are conditional on that
 * symbol, in the compiled metadata.
 */
#define CODE_ANALYSIS

using System;
using System.Globalization;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.ErrorHandling;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        /// <summary>
        /// Get system task settings
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Convert.ToString(System.Int32)", Justification = "ok")]
        public SystemTaskSettings GetSystemTaskSettings(WorkerTaskIdentity identity)
        {
            // The identity is checked before any work, because its Id is later converted by
            // BinaryConverter.ConvertStringToByte to match the binary ID column.
            ArgumentValidator.ValidateForNotNull("WorkerTaskIdentity", identity);

			// Declared outside the try so the method can return it after the reader block.
			SystemTaskSettings systemTaskSettings = null;
			try
			{
                // Created before the query runs, so when no WORKER_TASK row matches, the caller
                // gets a settings object with default values rather than null.
                systemTaskSettings = new SystemTaskSettings();

				//create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // NOLOCK lets SQL Server read without taking shared locks, so the row may reflect
                // uncommitted changes. The column order here fixes the ordinals 0 to 5 used by
                // GetColumnValue below, so reordering the SELECT means renumbering those reads.
                string sqlString = "SELECT ID, NAME, ACTIVE, DUE_DATE_TIME, INTERVAL_PERIOD_IN_SECS, START_DATE_TIME FROM WORKER_TASK WITH (NOLOCK) WHERE ID = @Id ";
                
                
				// The id travels as a DbType.Binary parameter, which keeps the value out of the
				// SQL text.
				DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);
                
                //supply input parameters
                database.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));


				//execute the sql command and create data reader object
				//close the reader immediately after reading to close the internal 
				//connection object too
				using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
				{
					//set the values in retrieved object
                    if (databaseReader.Read())
                    {
                        // The binary ID is turned back into its string form, so the returned
                        // identity uses the same representation the caller passed in.
                        systemTaskSettings.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        // The NAME column is uppercased with the invariant culture before
                        // GetSystemTaskName sees it, so differences in stored case or in the
                        // current culture do not change what is passed.
                        systemTaskSettings.Identity.Name = GetSystemTaskName(Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture));
                        // ACTIVE is not checked for DBNull, and Convert.ToBoolean on DBNull throws
                        // InvalidCastException, which this method does not wrap because it is not
                        // a DbException.
                        systemTaskSettings.Active = Convert.ToBoolean(databaseReader.GetColumnValue(2),CultureInfo.InvariantCulture);
                        
                        // DUE_DATE_TIME may be NULL; in that case DueDateTime keeps whatever
                        // default SystemTaskSettings gives it.
                        if (!databaseReader.IsDBNull(3))
                        {
                            systemTaskSettings.DueDateTime = Convert.ToDateTime(databaseReader.GetColumnValue(3),CultureInfo.InvariantCulture);
                        }

                        // The stored value is in seconds, so 3600 becomes a one-hour TimeSpan.
                        // This column is read without a DBNull check, unlike columns 3 and 5.
                        systemTaskSettings.IntervalPeriod = TimeSpan.FromSeconds(Convert.ToInt32(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture));

                        // START_DATE_TIME is optional in the same way as the due date.
                        if (!databaseReader.IsDBNull(5))
                        {
                            systemTaskSettings.StartDateTime = Convert.ToDateTime(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        }
                    }
                }
			}
			catch(DbException exception)
			{
				// Only database errors are translated here; validation and conversion exceptions
				// reach the caller unchanged.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
			}

			return systemTaskSettings;

        }

        /// <summary>
        /// Get list of server level variables
        /// </summary>
        public VariableCollection GetServerVariables(ServerIdentity serverIdentity, ServerVariablesFilter serverVariablesFilter)
        {
			// The collection exists before validation and is returned empty when the variable
			// repository yields nothing.
			VariableCollection variableCollection = new VariableCollection();
			// Both arguments are validated because members of each are read right away to build
			// the query summary.
			ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
			ArgumentValidator.ValidateForNotNull("serverVariablesFilter", serverVariablesFilter);

			try
			{
                //Create a process type object having process type id = 0
                ProcessSummary processSummary = new ProcessSummary();
                // The variable repository is queried through a ProcessSummary, so the server's id
                // is carried in the process identity with version fixed at 0, and the scope is set
                // to Server below.
                processSummary.Identity.Id = serverIdentity.Id;
                processSummary.Identity.Version = 0;

                // Category and logged-on resource come straight from the filter, narrowing which
                // server variables the repository returns.
                processSummary.Category = serverVariablesFilter.CategoryIdentity;
                processSummary.LoggedOnUser = serverVariablesFilter.ResourceIdentity;
                //Set the variable scope to server
                processSummary.Scope = VariableScope.Server;
                //Call get variable method in VariableRepository
                foreach (Variable variable in RepositoryFactory.CreateVariableRepository().GetVariables2(processSummary, DataFormat.String, serverVariablesFilter.SearchText, serverVariablesFilter.RetrieveValue, serverVariablesFilter.IsSecure, true, serverVariablesFilter.RetrieveCategoryName, false, serverVariablesFilter.RetrieveVariableValue, false, serverVariablesFilter.VariableIdentities))
                {
                    // Each variable the repository yields is copied into this collection.
                    // GetVariables2 takes many positional booleans, some from the filter and some
                    // fixed as true or false, so their order must match that method's signature
                    // exactly.
                    variableCollection.Add(variable);
                }
			}
			catch(DbException exception)
			{
				// DbException from the variable repository is wrapped here in the same way as
				// direct queries elsewhere in this class.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
			}

			return variableCollection;
        }

        /// <summary>
        /// Get machine details
        /// </summary>
        public Machine GetMachineDetails()
        {
            // The returned name is always the DNS host name, even when the matching row was found
            // under the environment machine name.
            Machine machine = new Machine();
            machine.Name = ApplicationSettings.MachineName.DnsHostName;
            // An Id of 0 means no MACHINE_NAMES row matched; the update step below depends on
            // this, running only when Id is greater than 0.
            machine.Id = 0;

            try
            {
                //create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // The row is first looked up by the environment machine name. The DNS host name is
                // added as a second match only when the two names differ.
                string sqlString = "SELECT MACHINE_ID FROM MACHINE_NAMES WHERE MACHINE_NAME = @EnviMachineName ";
                // The names are compared after uppercasing with the current culture, so "HOST1"
                // and "host1" count as equal and add no OR clause, while "HOST1" and "HOST2" do.
                if (ApplicationSettings.MachineName.DnsHostName.ToUpper(CultureInfo.CurrentCulture) != ApplicationSettings.MachineName.EnvironmentMachineName.ToUpper(CultureInfo.CurrentCulture))
                {
                    sqlString += " OR MACHINE_NAME = @DnsHostName";
                }

                // The command is built only after the SQL text is final, because the OR clause is
                // appended conditionally.
                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);
                // The environment name parameter is always needed, since the base WHERE clause
                // always references it.
                database.AddInParameter(databaseCommand, "@EnviMachineName", DbType.String, ApplicationSettings.MachineName.EnvironmentMachineName);
                // This test must stay identical to the one that appended the OR clause, so
                // @DnsHostName is supplied exactly when the SQL references it.
                if (ApplicationSettings.MachineName.DnsHostName.ToUpper(CultureInfo.CurrentCulture) != ApplicationSettings.MachineName.EnvironmentMachineName.ToUpper(CultureInfo.CurrentCulture))
                {
                    database.AddInParameter(databaseCommand, "@DnsHostName", DbType.String, ApplicationSettings.MachineName.DnsHostName);
                }

                // The reader is disposed before the UPDATE below runs on the same accessor.
                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    // Only the first row is used. With no ORDER BY, if both names match different
                    // rows, which MACHINE_ID is returned is not defined.
                    if (databaseReader.Read())
                    {
                        // MACHINE_ID is read as a 16-bit value, matching the DbType.Int16 used
                        // when it is written back.
                        machine.Id = Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
                //Update machine name in MACHINE_NAMES if different
                if (ApplicationSettings.MachineName.DnsHostName.ToUpper(CultureInfo.CurrentCulture) != ApplicationSettings.MachineName.EnvironmentMachineName.ToUpper(CultureInfo.CurrentCulture)
                    && machine.Id > 0)
                {
                    // When a row was found and the names differ, that row is renamed to the DNS
                    // host name. Later lookups then match it through the @DnsHostName clause even
                    // if the environment name no longer appears in the table.
                    sqlString = "UPDATE MACHINE_NAMES SET MACHINE_NAME = @DnsHostName WHERE MACHINE_ID = @MachineId";
                    databaseCommand = database.GetSqlStringCommand(sqlString);
                    database.AddInParameter(databaseCommand, "@DnsHostName", DbType.String, ApplicationSettings.MachineName.DnsHostName);
                    database.AddInParameter(databaseCommand, "@MachineId", DbType.Int16, machine.Id);
                    // ExecuteNonQuery's affected-row count is ignored; the machine returned keeps
                    // the Id found above either way.
                    database.ExecuteNonQuery(databaseCommand);
                }    
            }
            catch (DbException exception)
            {
                // A failure in either the SELECT or the UPDATE surfaces as the same wrapped
                // database error, and nothing is returned.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
            }
			// On success the caller gets the DNS name together with the found Id, or 0 when no row
			// matched.
			return machine;
        }

        /// <summary>
        /// check one of the core workers are running
        /// </summary>
        public bool IsCoreWorkerRunning()
        {
			// False is returned unless a qualifying row is found and its status equals 1.
			bool result = false;
			// Zero means no row was read, so the status test below fails in that case.
			short status = 0;
            
			try
			{
				//create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				// A row counts only if it is a core worker service, its status is Running, and its
				// LAST_MODIFIED_DATE lies within HeartbeatInactiveInterval minutes of now. With an
				// interval of 5 and a last modification at 10:00, the row qualifies until 10:05.
				string sqlString = @"SELECT STATUS FROM MACHINE_NAMES WHERE SERVICE_TYPE = @CoreWorkerServiceType AND STATUS = @Status AND
                               @CurrentDateTime <= DATEADD(minute,@HeartbeatInactiveInterval,LAST_MODIFIED_DATE)";
				DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);
                //supply input parameters
                database.AddInParameter(databaseCommand, "@CoreWorkerServiceType", DbType.Int16, ServiceType.CoreWorkerService);
                // ServiceType and MachineStatus members are passed as Int16 parameters, so their
                // underlying values must match the numbers stored in those columns.
                database.AddInParameter(databaseCommand, "@Status", DbType.Int16, MachineStatus.Running);
                // DateTime.Now is local time, so LAST_MODIFIED_DATE must be written on the same
                // local clock for the heartbeat window to hold.
                database.AddInParameter(databaseCommand, "@CurrentDateTime", DbType.DateTime, DateTime.Now);
				// The interval comes from the cached ServerSettings, not from this query, and is
				// sent as a 16-bit value.
				database.AddInParameter(databaseCommand, "@HeartbeatInactiveInterval", DbType.Int16, ServerSettings.ServerEntity.HeartbeatInactiveInterval);
					
				//execute the sql command
				using(DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
				{
					// Any single matching row is enough, and the first one read decides the
					// result.
					if(databaseReader.Read())
					{
                        // The status is read back rather than taken from the filter value, so the
                        // comparison below uses the stored number.
                        status = Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
                // The query already restricts STATUS to MachineStatus.Running, so a row read here
                // has that status; true is returned only if that stored value is also 1.
                if (status == 1)//One of the core worker is running
                {
                    result = true;
                }
			}
			catch(DbException exception)
			{
				// Heartbeat query failures are translated into a system exception rather than
				// being reported as false.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
			}
            return result;
         }

        /// <summary>
        /// get max  machine id
        /// </summary>
        public short GetMaxMachineId()
        {
			// This initial 0 is replaced on success in every case: by MAX + 1, or by 1 when the
			// table is empty.
			short machineId = 0;
			try
			{
				//create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				//get sql String
				string sqlString = "SELECT MAX(MACHINE_ID) + 1 FROM MACHINE_NAMES";
				// MAX over no rows is NULL and NULL + 1 stays NULL, so an empty table yields
				// DBNull rather than 1. With ids 1, 2 and 5 the query returns 6; gaps are not
				// reused.
				DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);

				// ExecuteScalar returns the single value from the first column of the first row;
				// the variable name does not reflect what is stored.
				object companyUrl =  database.ExecuteScalar(databaseCommand);
				// DBNull maps to 1 so the first machine gets id 1. A result above 32767 makes
				// Convert.ToInt16 throw OverflowException, which is not wrapped here.
				machineId = (companyUrl!=System.DBNull.Value) ? Convert.ToInt16(companyUrl, CultureInfo.InvariantCulture): (short)1;
			}
			catch(DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
			}
			// The value is the next id computed at query time; nothing here reserves it, so two
			// callers running at once can receive the same number.
			return machineId;

        }

        /// <summary>
        /// method to return server id
        /// </summary>
        public string GetServerId()
        {
            // An empty string is returned when SERVER_DATA has no rows.
            string serverId = string.Empty;

            try
            {
                //create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                //get sql String
                string sqlString = "SELECT SERVER_ID FROM SERVER_DATA";
                // The query has no WHERE clause, so with several rows only the first read is used.
                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);

                //execute the reader
                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        // SERVER_ID is stored as binary and returned in BinaryConverter's string
                        // form; a NULL value would fail the byte[] cast.
                        serverId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                    }
                }
            }
            catch (DbException exception)
            {
                // Database errors are wrapped the same way as in every other query here.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
            }
            return serverId;

        }

        /// <summary>
        /// Gets server entity by name of server
        /// </summary>
        /// <returns>server entity</returns>
        public ServerIdentity GetServerIdentity(ServerIdentity serverIdentity)
        {
			// The identity must be present because its Name drives the lookup and its Id is
			// overwritten.
			ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
			// The name is also required to be non-empty, because an empty name cannot be used for
			// the lookup.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("serverName", serverIdentity.Name);

            try
            {
                //create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                //get sql String
                string sqlString = "SELECT SERVER_ID FROM KNOWN_SERVERS WHERE SERVER_NAME = @ServerName";
                // The lookup matches on SERVER_NAME through a parameter, with the name sent as a
                // string value.
                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);

                //supply input parameters
                database.AddInParameter(databaseCommand, "@ServerName", DbType.String, serverIdentity.Name);


                //execute the reader
                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    //If Server Exists, Get the Server Id
                    if (databaseReader.Read())
                    {
                        // The passed-in object is changed in place, and the same instance is
                        // returned below.
                        serverIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                    }
                    else
                    {
                        // A name with no KNOWN_SERVERS row is an error here rather than an empty
                        // result, and it is raised with no inner exception.
                        throw ExceptionHandler.CreateSystemException(ErrorCode.ServerDoesNotExistForName, null);
                    }
                }
            }
            catch (DbException exception)
            {
                // Only DbException is wrapped here; the not-found exception above is raised
                // through ExceptionHandler as well.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
            }
            // The caller receives its own object, now carrying the server id found for its name.
            return serverIdentity;

        }

		/// <summary>
		/// Method to retrieve  SystemSessionId
		/// </summary>
		public string GetSystemSessionId()
		{
			// An empty string is returned when SERVER_DATA has no rows.
			string  systemSessionId = string.Empty;

			try
			{
				//create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				//get sql String
                string sqlString = "SELECT SYSTEM_SESSION_ID FROM SERVER_DATA";
				// Like the other SERVER_DATA reads, this selects a single column from a table read
				// without a filter.
				DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);

				//execute the sql command
				using(DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
				{
					if(databaseReader.Read())
					{
						// The binary session id is converted to its string form; a NULL column
						// would fail the byte[] cast.
						systemSessionId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
					}
				}
			}
			catch(DbException exception)
			{
				// Database errors are wrapped the same way as in the other SERVER_DATA reads.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
			}

			return systemSessionId;
		}


		/// <summary>
		///  Method to retrieve time frame to see if we see priority process requests
		/// </summary>
		public short GetMonitorRaisePriorityTimeframe()
		{
			// Zero is returned when SERVER_DATA is empty, which the caller cannot tell apart from
			// a stored 0.
			short priorityTimeframe = 0;

			try
			{
				//create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				//get sql String
                string sqlString = "SELECT MONITOR_PRIORITY_TIMEFRAME FROM SERVER_DATA";
				// The timeframe is a single column of the first SERVER_DATA row.
				DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);

				//execute the sql command
				using(DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
				{
					if(databaseReader.Read())
					{
                        // The value must fit in 16 bits; a NULL value throws InvalidCastException,
                        // which is not wrapped.
                        priorityTimeframe = Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch(DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
			}

			// The stored number is returned as is, with no unit conversion applied here.
			return priorityTimeframe;

		}
	

		/// <summary>
		/// Method to retrieve reference paths
		/// </summary>
        public StringCollection RetrieveReferencePaths(bool serverRef)
		{
            // The collection is returned empty when no REFERENCE rows match.
            StringCollection referencePaths = new StringCollection();

			try
			{
				//create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				//sql string
				string sqlString = "SELECT REFERENCE FROM REFERENCE ";
				
				// The flag picks between the rows marked SERVER_REF = 1 and those marked 0; rows
				// with any other value, or NULL, are never returned.
				if (serverRef)
				{
					sqlString += " WHERE SERVER_REF = 1";
				}
				else
				{
                    sqlString += " WHERE SERVER_REF = 0";
				}
		
				// Only constant text is appended to the SQL, so the command needs no parameters.
				DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);

				//execute the sql command
				using(DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
				{
					// Unlike the other reads in this class, every matching row is collected, in
					// whatever order the database returns them, and duplicates are kept.
					while(databaseReader.Read())
					{
						// Each path is trimmed of surrounding whitespace. A NULL value becomes an
						// empty string through Convert.ToString and is still added.
						referencePaths.Add(Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim());
					}
				}
			}
			catch(DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
			}

			// The caller receives all trimmed paths gathered above.
			return referencePaths;

		}
		
		/// <summary>
		/// Method to retrieve monitor settings
		/// </summary>
        public MonitorSettings GetMonitorInfo()
		{
            // When SERVER_DATA has no rows, the settings object keeps its default values.
            MonitorSettings monInfo = new MonitorSettings();
            
            try
			{
				//create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // The two columns are read by ordinal, 0 for idle time and 1 for idle period, so
                // their order in this SELECT matters.
                string sqlString = @"SELECT
						 RES_IDLE_TIME,
						 RES_IDLE_PERIOD
						 FROM SERVER_DATA";

				DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);
				
				//execute the sql command and create data reader object
				//close the reader immediately after reading to close the internal 
				//connection object too
				using(DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
				{
					//set the values in retrieved object
					if(databaseReader.Read())
					{
                        // Both values are narrowed to 16 bits; an out-of-range or NULL value
                        // throws and is not wrapped.
                        monInfo.ResourceIdleTime = Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
						monInfo.ResourceIdlePeriod = Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
				}
			}
			catch(DbException exception)
			{
				// Database errors are wrapped the same way as in the other SERVER_DATA reads.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
			}

            return monInfo;
        }

		/// <summary>
		/// Method to retrieve multiple logon flag
		/// </summary>
		public bool GetMultipleLogOnFlag()
		{
			// False is the answer when SERVER_DATA has no rows.
			bool result = false;
				
			try
			{
				//create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				//sql string
				string sqlString = "SELECT MULTIPLE_LOGON FROM SERVER_DATA";
		
				DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);

				//execute the sql command
				using(DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
				{
					if(databaseReader.Read())
					{
						// The stored value is converted with Convert.ToBoolean, so a nonzero
						// number gives true; NULL throws InvalidCastException.
						result = Convert.ToBoolean(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch(DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
			}
            // Only a read first row can make the result true.
            return result;
		}

		/// <summary>
        /// Method to retrive whether we should check business calendar for reassignments
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="This should be a method not a property")]
        public bool  GetUseBusinessCalendarStatus()
        {
            // False is returned when SERVER_DATA has no rows.
            bool result = false;
				
			try
			{
				//create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				//sql string
                string sqlString = "SELECT USE_BUSINESS_CALENDAR FROM SERVER_DATA";
		
				DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);

				//execute the sql command
				using(DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
				{
					if(databaseReader.Read())
					{
						// The same conversion rules as the other flag reads apply: nonzero gives
						// true and NULL throws.
						result = Convert.ToBoolean(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch(DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
			}

			// The result comes straight from the first row, or stays false when there is none.
			return result;
		}

		/// <summary>
		/// Method to retrieve audit log flag
		/// </summary>
		public bool GetAuditLogFlag()
		{
			// False is returned when SERVER_DATA has no rows.
			bool result = false;
				
			try
			{
				//create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				//sql string
				string sqlString = "SELECT AUDIT_LOG_FLAG FROM SERVER_DATA";
		
				DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);

				//execute the sql command
				using(DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
				{
					if(databaseReader.Read())
					{
						// The audit flag is read from the first row only.
						result = Convert.ToBoolean(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch(DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
			}

			// The result is false unless a row was read.
			return result;
		}


		/// <summary>
		/// Method to retrieve assign flag
		/// </summary>
		public bool GetAssignFlag()
		{
			// False is returned when SERVER_DATA has no rows.
			bool result = false;
				
			try
			{
				//create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				//sql string
				string sqlString = "SELECT PUSH_ASSIGN_FLAG FROM SERVER_DATA";
		
				DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);

				//execute the sql command
				using(DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
				{
					if(databaseReader.Read())
					{
						// The push-assign flag is read from the first row only.
						result = Convert.ToBoolean(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch(DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
			}

			// The result is false unless a row was read.
			return result;
		}


		/// <summary>
		/// Method to database job view access flag
		/// </summary>
		public short GetJobViewAccessFlag()
		{
			// -1 marks that no SERVER_DATA row was found, which keeps that case apart from any
			// stored value such as 0.
			short resultFlag = -1;
				
			try
			{
				//create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				//sql string
				string sqlString = "SELECT JOB_ACCESS_FLAG FROM SERVER_DATA";
		
				DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);

				//execute the sql command
				using(DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
				{
					if(databaseReader.Read())
					{
						// The stored flag is returned as a 16-bit number, not reduced to a bool,
						// so callers can see every stored value.
						resultFlag = Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch(DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
			}

			// The result is -1 only when no row was read.
			return resultFlag;
		}

		/// <summary>
		/// Method to retrieve automatic activity retry count
		/// </summary>
		public long GetAutoActivityRetryCount()
		{
			// Zero is returned when SERVER_DATA has no rows.
			long retryCount = 0;
			
			try
			{
				//create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				//sql string
                string sqlString = "SELECT AUTO_ACTIVITY_RETRY_COUNT FROM SERVER_DATA";
		
				DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);

				//execute the sql command
				using(DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
				{
					if(databaseReader.Read())
					{
                        // The count is widened to 64 bits, so any integer column value fits.
                        retryCount = Convert.ToInt64(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch(DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
			}

			// The retry count is returned as stored.
			return retryCount;
		}

		/// <summary>
		/// Method to retrieve automatic update interval in minutes
		/// </summary>
		public int GetAutoUpdateIntervalInMinutes()
		{
			// Zero is returned when SERVER_DATA has no rows.
			int updateInterval = 0;
			
			try
			{
				//create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				//sql string
                string sqlString = "SELECT AUTO_UPDATE_INTERVAL FROM SERVER_DATA";
		
				DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);

				//execute the sql command
				using(DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
				{
					if(databaseReader.Read())
					{
						// The interval is returned as stored, with no conversion from other units.
						updateInterval = Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch(DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
			}

			// The caller gets the stored value, or 0 when there is no row.
			return updateInterval;
		}
		
		/// <summary>
		/// Method to retrieve download interval in minutes
		/// </summary>
		public int GetDownloadIntervalInMins()
		{
			// Zero is returned when SERVER_DATA has no rows.
			int interval = 0;
			
			try
			{
				//create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				//sql string
                string sqlString = "SELECT DOWNLOAD_INTERVAL_IN_MINUTES FROM SERVER_DATA";
		
				DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);

				//execute the sql command
				using(DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
				{
					if(databaseReader.Read())
					{
						// The value is taken as stored, already in minutes per the column name,
						// with no conversion.
						interval = Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch(DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
			}

			// The caller gets the stored value, or 0 when there is no row.
			return interval;
		}

		/// <summary>
		/// Method to retrieve server license number
		/// </summary>
		public string GetLicense()
		{
			// An empty string covers both no row and a NULL LICENSE value.
			string license = string.Empty;
			
			try
			{
				//create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				//sql string
                string sqlString = "SELECT LICENSE FROM SERVER_DATA"; ;
		
				DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);

				//execute the sql command
				using(DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
				{
					// The DBNull test runs only after Read succeeds, so a NULL license leaves the
					// empty-string default in place.
					if(databaseReader.Read() && databaseReader.IsDBNull(0) == false)
					{
						// The license text is returned without trimming, unlike the reference
						// paths and script engine name.
						license = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch(DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
			}

			// The caller cannot tell a missing row from a NULL license; both give an empty string.
			return license;
		}

		/// <summary>
		/// Method to retrieving last runtime from database
		/// </summary>
		public DateTime GetLastMonitorRuntime()
		{
			// When SERVER_DATA has no rows, DateTime.MinValue is returned.
			DateTime lastMonitorRuntime = new DateTime();
			
			try
			{
				//create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				//sql string
				string sqlString = "SELECT MONITOR_LAST_RUN_TIME FROM SERVER_DATA";
		
				// The last run time is a single column of the first SERVER_DATA row.
				DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);

				//execute the sql command
				using(DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
				{
					if(databaseReader.Read())
					{
						// A NULL run time throws InvalidCastException from Convert.ToDateTime,
						// which is not wrapped.
						lastMonitorRuntime = Convert.ToDateTime(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch(DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
			}

			// The value is returned as stored, with no time-zone adjustment made here.
			return lastMonitorRuntime;
		}


		/// <summary>
		/// Method to retrieving default scripting language
		/// </summary>
		public string GetDefaultScriptProgId()
		{
			// An empty string is returned when SERVER_DATA has no rows.
			string scriptLanguage = string.Empty;
		
            try
            {
                //create database accessor object
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                //sql string
                string sqlString = "SELECT DEFAULT_SCRIPT_ENGINE_NAME FROM SERVER_DATA";

                // The engine name is a single column of the first SERVER_DATA row.
                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlString);

                //execute the sql command
                //close the reader immediately after reading to close the internal
                //connection object too
                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    //based on how many records are retrieved
                    if (databaseReader.Read())
                    {
                        // The engine name is trimmed; a NULL value becomes an empty string through
                        // Convert.ToString.
                        scriptLanguage = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    }
                }
            }
			catch(DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseDbException, exception);
			}

			// The caller gets the trimmed name, or an empty string when there is no row.
			return scriptLanguage;
        }

    }
}
