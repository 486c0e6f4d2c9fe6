/*
 * Reads server, engine, web-service, scripting and calendar configuration from the main SQL Server
 * database. Each public method runs one fixed query against tables such as SERVER_DATA,
 * KNOWN_SERVERS, WEBSERVICE or SCRIPTING_ENGINE and maps the rows into model objects or plain
 * values. Every method builds its own DatabaseAccessor from the inherited MainDBConnectionString,
 * so calls share no connection or reader state and can be made in any order. Caller-supplied
 * values are bound as parameters, and string identifiers are converted with BinaryConverter to
 * match binary key columns, then converted back to strings when read. A DbException is rewrapped
 * through ExceptionHandler as ServerDataAccessFailure, and a missing row usually leaves a default
 * value in place rather than throwing.
 */
namespace DalsaTix.Repository.SqlCommon
{
    #region Namespaces Introduced using System

    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Globalization;

    #endregion

    #region Namespaces Introduced using Agility

    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Exception;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.References.WebServices;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.Utilities;
    #endregion
 
    /// <summary>
    /// This class handles the receipt and processing of all server initialization 'get' functions
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        #region Public Methods

        /// <summary>
        /// This method gets the list of WebService Settings
        /// </summary>
        /// <returns>WebServiceSettingsCollection class </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        public WebServiceCollection GetWebServicesSettings()
        {
            // The collection is returned even when the table is empty, so callers get an empty
            // collection rather than null.
            WebServiceCollection webServiceSettingsCollection = new WebServiceCollection();
            try
            {
                // A fresh accessor is built for this call from the inherited connection string;
                // nothing is cached between calls.
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // There is no WHERE clause or ORDER BY, so every web service row is returned in
                // whatever order SQL Server produces.
                string sqlString = "SELECT WEBSERVICE_ID, NAME, SETTINGS_XML  FROM WEBSERVICE ";
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                // The using block disposes the reader even when mapping a row throws part-way
                // through the loop.
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                {
                    while (dbReader.Read())
                    {
                        var webServiceSetting = new WebService();
                        // The binary WEBSERVICE_ID is cast straight to byte[] and rendered as a
                        // string id. A NULL id would make this cast throw InvalidCastException,
                        // which is not a DbException and so passes the catch below unwrapped.
                        webServiceSetting.WebServiceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        // Convert.ToString turns a DBNull name into an empty string, so a missing
                        // name becomes "" rather than null.
                        webServiceSetting.WebServiceIdentity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // When SETTINGS_XML is NULL, both the raw XML and its parsed entity stay
                        // at their defaults. Consumers of the collection must therefore tolerate
                        // an unset settings entity.
                        if (!dbReader.IsDBNull(2))
                        {
                            // The trimmed text is stored as the raw settings and is also the exact
                            // input handed to the XML converter on the next line.
                            webServiceSetting.WebServiceSettings = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();

                            // The trimmed XML is deserialized into a WebServiceSettingsEntity, and
                            // the raw string is kept alongside the parsed object.
                            webServiceSetting.WebServiceSettingsEntity = (WebServiceSettingsEntity)XmlConverter.ConvertFromXml(webServiceSetting.WebServiceSettings, typeof(WebServiceSettingsEntity));
                        }
                        webServiceSettingsCollection.Add(webServiceSetting);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is translated into ServerDataAccessFailure; cast, conversion
                // and XML errors propagate unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerDataAccessFailure, dbException);
            }
            return webServiceSettingsCollection;

        }

        /// <summary>
        /// This method gets the archive finished jobs flag
        /// </summary>        
        /// <returns>bool</returns>        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public bool GetMoveFinishedJobsStatus()
        {
            // SERVER_DATA is treated as a single-row table, and only the first row returned is
            // consulted.
            string sqlString = "SELECT ARCHIVE_FINISHED_JOBS FROM SERVER_DATA";
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                {
                    // When SERVER_DATA has no row, control falls through to the false result
                    // below.
                    if (dbReader.Read())
                    {
                        // Convert.ToBoolean maps a numeric value as nonzero to true, so 1 gives
                        // true and 0 gives false. A DBNull value throws InvalidCastException,
                        // which is not caught here.
                        return Convert.ToBoolean(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerDataAccessFailure, dbException);
            }
            // This is reached only when SERVER_DATA returned no row, so a missing row reads as
            // archiving switched off.
            return false;
        }

        /// <summary>
        /// This method gets the DatabaseRetryCount, JobThreadPoolSize, ProcActsThresholdPoolSize,
        /// PushActsThresholdPoolSize
        /// </summary>
        /// <returns>ServerSettings</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ServerSettings GetEngineParameters()
        {
            // If SERVER_DATA has no row, this object is returned with whatever defaults
            // ServerSettings initialises.
            var gatewayParameters = new ServerSettings();
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The column order matters: the reads below take the columns by index 0 to 3 in
                // exactly this order.
                string sqlString = "SELECT DATABASE_RETRY_COUNT, " +
                             "JOB_THREADPOOL_SIZE, PROC_ACTS_THRDPOOL_SIZE, PUSH_ACTS_THRDPOOL_SIZE " +
                             "FROM SERVER_DATA";

                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlString);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                {
                    // Only the first SERVER_DATA row is mapped.
                    if (dbReader.Read())
                    {
                        // Convert.ToInt16 throws OverflowException for values outside
                        // -32768..32767 (for example a stored count of 40000) and
                        // InvalidCastException for DBNull. Neither exception is caught by the
                        // DbException handler.
                        gatewayParameters.DatabaseRetryCount = Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        gatewayParameters.JobThreadPoolSize = Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        gatewayParameters.ProcActsThresholdPoolSize = Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        gatewayParameters.PushActsThresholdPoolSize = Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerDataAccessFailure, dbException);
            }
            return gatewayParameters;
        }

        /// <summary>
        /// This method gets the ExceptionMapId
        /// </summary>
        /// <param name="exceptionCode">unique exception code by which user wants to find mapid</param>
        /// <returns>CustomExceptionSummary object</returns>
        public CustomExceptionSummary GetExceptionMapId(string exceptionCode)
        {
            // The requested code is echoed back on the result, so the caller can see which code
            // the map id belongs to.
            var exception = new CustomExceptionSummary();
            exception.ExceptionCode = exceptionCode;
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlString = "SELECT PROCESS_ID FROM EXCEPTION WHERE CODE = @Code";
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                // The code is bound as a string parameter and is not concatenated into the SQL
                // text.
                databaseAccessor.AddInParameter(sqlStringCommand, "@Code", System.Data.DbType.String, exception.ExceptionCode);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                {
                    // When no EXCEPTION row matches, MapId keeps whatever value
                    // CustomExceptionSummary initialises it to.
                    if (dbReader.Read())
                    {
                        // A NULL PROCESS_ID becomes string.Empty. Otherwise the binary id is
                        // rendered to a string with the same converter used for the other ids in
                        // this class.
                        exception.MapId = dbReader.IsDBNull(0) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerDataAccessFailure, dbException);
            }
            return exception;
        }

        /// <summary>
        /// This method gets the Server Location attribute 
        /// </summary>        
        /// <param name="serverId">ServerId</param>
        /// <returns>String</returns>        
        public string GetLocation(string serverId)
        {
            // A null or empty serverId is rejected before any database work is done.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("serverId", serverId);
            // The empty string is returned when no KNOWN_SERVERS row matches the id.
            string location = string.Empty;
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlString = "SELECT  SERVER_LOCATION  FROM KNOWN_SERVERS WHERE SERVER_ID = @serverId";
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                // The string id is converted back to bytes so it can be compared with the binary
                // SERVER_ID column.
                databaseAccessor.AddInParameter(sqlStringCommand, "@serverId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(serverId));

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                {
                    if (dbReader.Read())
                    {
                        // A NULL location becomes "" through Convert.ToString. Unlike
                        // GetServerDetails and GetEngineList, the value is returned untrimmed
                        // here.
                        location = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerDataAccessFailure, dbException);
            }
            return location;
        }

        /// <summary>
        /// This method gets the Engine list information
        /// </summary>        
        /// <returns>KnownServerCollection class</returns>        
        public KnownServerCollection GetEngineList()
        {
            // An empty collection is returned when KNOWN_SERVERS has no rows.
            KnownServerCollection serverList = new KnownServerCollection();
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The column order fixes the indexes 0 to 3 used in the loop below.
                string sqlString = @"SELECT SERVER_ID ,
								SERVER_NAME,
								IS_LOCAL,
								SERVER_LOCATION
								FROM KNOWN_SERVERS";
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                {
                    while (dbReader.Read())
                    {
                        KnownServers listItem = new KnownServers();
                        // SERVER_ID is cast directly to byte[], so a NULL value throws instead of
                        // producing an empty id.
                        listItem.ServerId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        // Trim is safe on a NULL name because Convert.ToString yields "" for
                        // DBNull.
                        listItem.ServerName = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        // IS_LOCAL must be non-NULL; a DBNull value makes Convert.ToBoolean throw
                        // InvalidCastException.
                        listItem.IsLocal = Convert.ToBoolean(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // Location is trimmed here, whereas GetLocation returns the same column
                        // untrimmed.
                        listItem.ServerLocation = Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        serverList.Add(listItem);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerDataAccessFailure, dbException);
            }
            return serverList;
        }

        /// <summary>
        /// This method gets the details of a known server
        /// </summary>
        /// <param name="serverId">server id</param>
        /// <returns>KnownServers class</returns>
        public KnownServers GetServerDetails(string serverId)
        {
            // The id must be non-empty because it is converted to bytes for the lookup.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("serverId", serverId);
            // When no row matches, an empty KnownServers is returned rather than null. ServerId is
            // never set on it in this method, so callers that need the id must keep the one they
            // passed.
            KnownServers knownServers = new KnownServers();
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlString = @"Select SERVER_NAME,
								SERVER_LOCATION,								
								IS_LOCAL
								FROM KNOWN_SERVERS
								WHERE SERVER_ID = @serverId";
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                // The id is converted the same way as in GetLocation so it matches the binary
                // SERVER_ID column.
                databaseAccessor.AddInParameter(sqlStringCommand, "@serverId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(serverId));
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                {
                    // Only the first matching row is mapped.
                    if (dbReader.Read())
                    {
                        knownServers.ServerName = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        knownServers.ServerLocation = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        // Index 2 is IS_LOCAL, because this query selects the columns in a
                        // different order from GetEngineList.
                        knownServers.IsLocal = Convert.ToBoolean(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerDataAccessFailure, dbException);
            }
            return knownServers;
        }

        /// <summary>
        /// This method gets the session timeout interval
        /// </summary>
        /// <returns>Short</returns>
        public short GetSessionTimeoutIntervalInMinutes()
        {
            // -1 is returned when SERVER_DATA has no row, which separates a missing configuration
            // from a stored interval. For example, a stored value of 30 is returned as 30.
            short sessionTimeOut = -1;
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlString = "SELECT SESSION_TIMEOUT_INTERVAL FROM SERVER_DATA";
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                {
                    if (dbReader.Read())
                    {
                        // A value outside the Int16 range, or a DBNull, throws a conversion
                        // exception that is not caught here.
                        sessionTimeOut = Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);

                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerDataAccessFailure, dbException);
            }
            return sessionTimeOut;
        }

        /// <summary>
        /// This method gets the Header Script For Scripting Engine Program Id
        /// </summary>        
        /// <returns>String</returns>        
        public string GetHeaderScriptForProgId(string scriptName)
        {
            // The empty string is returned when no scripting engine has the given name.
            string header = string.Empty;
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlString = "SELECT PRELOAD_SCRIPT FROM SCRIPTING_ENGINE WHERE SCRIPT_ENGINE_NAME  = @scriptName";

                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                // scriptName is bound as given; this method performs no argument validation.
                databaseAccessor.AddInParameter(sqlStringCommand, "@scriptName", System.Data.DbType.String, scriptName);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                {
                    if (dbReader.Read())
                    {
                        // The preload script is trimmed, and a NULL PRELOAD_SCRIPT becomes "".
                        header = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerDataAccessFailure, dbException);
            }
            return header;
        }

        /// <summary>
        /// This method gets the password encryption value
        /// </summary>        
        /// <returns>String</returns>        
        public string GetPasswordEncValueProgId()
        {
            // The empty string is returned when SERVER_DATA has no row.
            string header = string.Empty;
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Only the first SERVER_DATA row is read.
                string sqlString = "SELECT PASSWORD_ENC_VAL_PROGID FROM SERVER_DATA";
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                {
                    if (dbReader.Read())
                    {
                        // The value is returned untrimmed, unlike the preload script read by
                        // GetHeaderScriptForProgId.
                        header = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods here, this handler catches every exception, including
                // conversion errors, and reports it as ServerDataAccessFailure.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerDataAccessFailure, ex);
            }
            return header;
        }

        /// <summary>
        /// This method gets the web service details
        /// </summary>
        /// <param name="webServiceName">webServiceName</param>
        /// <param name="webServiceId">webServiceId</param>
        /// <param name="webServiceCategoryId">Web service category Id</param>
        /// <returns>Boolean</returns> 
        public bool DoesWebServiceNameExist(string webServiceName, string webServiceId, string webServiceCategoryId)
        {
            // All three arguments must be non-null and non-empty before any query is built.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("webServiceCategoryId", webServiceCategoryId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("webServiceName", webServiceName);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("webServiceId", webServiceId);

            // The result stays false unless a query returns at least one row.
            bool serviceExists = false;
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlString = string.Empty;
                DatabaseCommand sqlStringCommand;
                // When an id is supplied, existence is decided by the id alone; the name and
                // category play no part in this lookup.
                if (!string.IsNullOrEmpty(webServiceId))
                {
                    sqlString = "SELECT NAME FROM WEBSERVICE WHERE WEBSERVICE_ID = @WebServiceId";
                    sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                    databaseAccessor.AddInParameter(sqlStringCommand, "@WebServiceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(webServiceId));
                    using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                    {
                        // Any returned row sets the flag; the NAME value itself is not examined.
                        if (dbReader.Read())
                        {
                            serviceExists = true;
                        }
                    }
                }

                else
                {
                    // The name lookup is scoped to the category passed in by the caller.
                    string webServiceCategory = webServiceCategoryId;
                    if (string.IsNullOrEmpty(webServiceCategoryId))
                    {
                        webServiceCategory = "201F370CA5164F76ADDD8EEEFF666AF7";
                    }
                    // A row counts only when the name matches within that category.
                    sqlString = "SELECT NAME FROM WEBSERVICE WHERE NAME = @WebServiceName AND CATEGORY_ID = @categoryId";
                    sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                    databaseAccessor.AddInParameter(sqlStringCommand, "@WebServiceName", System.Data.DbType.String, webServiceName);
                    // The category string is converted to bytes to match the binary CATEGORY_ID
                    // column.
                    databaseAccessor.AddInParameter(sqlStringCommand, "@categoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(webServiceCategory));
                    using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                    {
                        if (dbReader.Read())
                        {
                            serviceExists = true;
                        }
                    }
                }
            }
            catch (ArgumentNullException)
            {
            }

            catch (DbException dbException)
            {
                // An ArgumentNullException raised inside the try is swallowed by the handler
                // above, leaving the method to return false. Database errors are rewrapped here
                // instead.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerDataAccessFailure, dbException);
            }
            return serviceExists;
        }

        /// <summary>
        /// This method gets the ServerSettings.
        /// </summary>
        /// <returns>ServerSettings class</returns>        
        public ServerSettings GetServerDataUsedByServicesAndController()
        {
            // If SERVER_DATA has no rows, the object is returned with its defaults.
            ServerSettings serverSettings = new ServerSettings();
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The column order fixes the indexes 0 to 5 read below.
                string sqlString = @"SELECT SERVER_ID,PUSH_FLAG,REQUIRED_RESOURCES_FLAG,DUEDATE_INTERVAL_IN_HOURS,MAX_DUEDATE_INTERVAL_IN_HOURS,MAX_ACTIVITY_ROWS_TO_RETRIEVE FROM SERVER_DATA ";
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                {
                    // Every row overwrites the same object, so if SERVER_DATA holds several rows
                    // the last one read wins.
                    while (dbReader.Read())
                    {

                        // SERVER_ID is cast directly to byte[], so a NULL value throws
                        // InvalidCastException.
                        serverSettings.ServerId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        // The push and required-resources flags are kept as raw Int16 values
                        // rather than booleans, so callers see the stored number.
                        serverSettings.PushStatus = Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        serverSettings.RequiredResourceStatus = Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        serverSettings.DueDateIntervalInHours = Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        serverSettings.MaximumDueDateIntervalsInHours = Convert.ToInt16(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // The row limit must fit in Int16; a stored value such as 50000 throws
                        // OverflowException, which is not caught here.
                        serverSettings.MaxActivityRowsToRetrieve = Convert.ToInt16(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerDataAccessFailure, dbException);
            }
            return serverSettings;
        }

        /// <summary>
        /// This method checks the Database Version
        /// </summary>        
        /// <returns>bool</returns>        
        public bool CheckAWDatabaseVersion()
        {
            // The method returns true or throws; a version mismatch raises an exception rather
            // than returning false.
            bool bolValue = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlString = "SELECT VERSION FROM DB_VERSION";

                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlString);

                // ExecuteScalar yields the first column of the first row from DB_VERSION.
                object scalar = databaseAccessor.ExecuteScalar(sqlStringCommand);

                // A null scalar is rejected before ToString is called on it.
                ArgumentValidator.ValidateForNotNull("versionObject", scalar);
                string value = scalar.ToString();

                string dBVersion = "5.5.0.0".ToString(CultureInfo.InvariantCulture);
                if (string.Compare(value.Trim(), dBVersion, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    bolValue = true;
                }
                else
                {
                    // A mismatch raises InvalidDatabaseVersion with no inner exception attached.
                    throw ExceptionHandler.CreateSystemException(ErrorCode.InvalidDatabaseVersion, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerDataAccessFailure, dbException);
            }

            return bolValue;
        }

        /// <summary>
        /// This method gets the business calendar information
        /// </summary>
        /// <returns>List of non-working days</returns> 
        public List<DateTime> GetBusinessCalendarData()
        {

            // This is a loop scratch variable; its MinValue start is never added to the list.
            DateTime date = DateTime.MinValue;
            List<DateTime> nonworkdays = new List<DateTime>();
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The ORDER BY makes the returned list ascending by date.
                string sqlString = "SELECT NONWORKDAY_DATE FROM CALENDAR_NONWORKDAY " +
										"ORDER BY NONWORKDAY_DATE";
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                {
                    while (dbReader.Read())
                    {
                        // CurrentCulture matters only if the value arrives as a string; a DateTime
                        // value is passed through Convert unchanged.
                        date = Convert.ToDateTime(dbReader.GetColumnValue(0), CultureInfo.CurrentCulture);
                        nonworkdays.Add(date);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerDataAccessFailure, dbException);
            }
            // An empty list is returned when no non-working days are stored.
            return nonworkdays;

        }

        /// <summary>
        /// This method gets the WebService Details By WebService Name And Category
        /// </summary>
        /// <param name="webServiceName">WebService Name</param>
        /// <param name="webServiceCategory">WebService Category</param>
        /// <returns>WebService Details</returns>

        public WebService GetWebServiceDetailsUsingNameAndCategory(string webServiceName, string webServiceCategory)
        {
            // The name must be non-empty, but the category only has to be non-null; an empty
            // category is allowed and changes the query.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("webServiceName", webServiceName);
            ArgumentValidator.ValidateForNotNull("webServiceCategory", webServiceCategory);
            // Stays null when no row matches, so callers must check the result for null.
            WebService webService = null;

            string sqlString = string.Empty;
            // A whitespace-only category counts as no category. For example, " " drops the
            // CATEGORY_ID filter and matches the name in any category.
            if (webServiceCategory.Trim().Length > 0)
            {
                sqlString = "SELECT WEBSERVICE_ID,URL,LATEST_PROXY_DLL FROM WEBSERVICE WHERE NAME = @NAME AND CATEGORY_ID=@CATEGORY_ID";
            }
            else
            {
                sqlString = "SELECT WEBSERVICE_ID,URL,LATEST_PROXY_DLL FROM WEBSERVICE WHERE NAME = @NAME";
            }
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                databaseAccessor.AddInParameter(sqlStringCommand, "@NAME", System.Data.DbType.String, webServiceName);
                // The same test as above adds the parameter only when the chosen SQL contains the
                // @CATEGORY_ID placeholder.
                if (webServiceCategory.Trim().Length > 0)
                {
                    // The untrimmed category string is passed to the converter.
                    databaseAccessor.AddInParameter(sqlStringCommand, "@CATEGORY_ID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(webServiceCategory));
                }

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                {
                    // Only the first matching row is used. Without the category filter, several
                    // categories can share a name, and the row picked depends on the database's
                    // unspecified order.
                    if (dbReader.Read())
                    {
                        webService = new WebService();
                        webService.WebServiceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        // The Uri constructor requires a parseable absolute URI. A NULL URL
                        // becomes "" and throws UriFormatException, which the DbException handler
                        // does not catch.
                        webService.Url = new Uri(Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture));
                        // The proxy DLL name is returned as stored, untrimmed.
                        webService.ProxyDllName = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerDataAccessFailure, dbException);
            }
            return webService;
        }

        /// <summary>
        /// This method provides the script language usage across the controller
        /// </summary>
        /// <returns>Script Language Collection</returns>
        public ScriptLanguageCollection GetScriptEngineList()
        {
            // An empty collection is returned when no scripting engines are defined.
            ScriptLanguageCollection scriptLanguages = new ScriptLanguageCollection();
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The column order fixes the indexes 0 to 2 read below.
                string sqlString = @"SELECT SCRIPT_ENGINE_NAME,SAMPLE_SCRIPT ,PRELOAD_SCRIPT 
                               FROM SCRIPTING_ENGINE";

                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlString);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(sqlStringCommand))
                {
                    while (dbReader.Read())
                    {
                        ScriptLanguage scriptLanguage = new ScriptLanguage();
                        // NULL values in all three columns become "" through Convert.ToString.
                        scriptLanguage.ScriptEngineName = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        scriptLanguage.SampleScript = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // The preload script is stored untrimmed here, whereas
                        // GetHeaderScriptForProgId trims the same column.
                        scriptLanguage.PreloadScript = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        scriptLanguages.Add(scriptLanguage);
                    }
                }
            }
            catch (DbException dbEx)
            {
                // Only database errors are rewrapped as ServerDataAccessFailure; other exceptions
                // pass through.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerDataAccessFailure, dbEx);
            }
            return scriptLanguages;
        }
        #endregion
    }
}
