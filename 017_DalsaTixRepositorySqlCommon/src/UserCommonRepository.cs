/*
 * Stores and checks user sessions as rows of AW_LOGGEDON_USER, and reads or changes account fields
 * such as the password, lockout, failed attempts and passcode time in AW_RESOURCE. A logon inserts
 * a row keyed by a random binary session id and retries up to three times if that id already
 * exists. Validation reads the row back by the same id, and logoff deletes it and passes its logon
 * time to ResourceCommonRepository. The forgot-password flow runs through ForgotPassword, which
 * finds the resource by email, then LogOnForgotPassword, which opens a ForgotPasswordState session
 * holding a hashed reset token, then ValidateSessionWithState and finally ChangeForgottenPassword.
 * Methods that touch the database create their own DatabaseAccessor on MainDBConnectionString,
 * convert string ids to binary with BinaryConverter, and rethrow database errors as user or system
 * exceptions carrying an error code.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Globalization;
    using System.Linq;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Security;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Authentication;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Licensing;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Users;

    /// <summary>
    /// User CommonRepository
    /// </summary>
    /// <CreatedDate>25 May 2012</CreatedDate>
    public class UserCommonRepository : BaseRepository, IUserRepository
    {
        #region IUserRepository Members

        /// <summary>
        /// Logs the on.
        /// </summary>
        /// <param name="userIdentity">User identity.</param>
        /// <param name="resourceIdentity">Resource identity.</param>
        /// <param name="state">State</param>
        /// <param name="authenticationProviderIdentity"> Authentication Provider Identity</param>
        /// <param name="loggedOnUserSettings">Logged On User Settings.</param>
        /// <returns>Returns the session created</returns>
        /// <CreatedDate>25 May 2012</CreatedDate>
        public Session LogOn(UserIdentity userIdentity, ResourceIdentity resourceIdentity, LogonStateType state, AuthenticationProviderIdentity authenticationProviderIdentity, LoggedOnUserSettings loggedOnUserSettings)
        {
            // Both identities are required: resourceIdentity.Id becomes the RESOURCE_ID of the new
            // row and userIdentity supplies the LOGON_PROTOCOL written by
            // ConstructLogonParameters.
            ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            // The resource id and display name are copied before the insert so the returned
            // session carries them. The SessionId set here is always replaced inside the loop
            // before the first insert.
            var session = new Session();
            session.SessionId = BinaryConverter.GenerateRandomGuid();
            session.ResourceId = resourceIdentity.Id;
            session.DisplayName = resourceIdentity.Name;

            try
            {
                // i counts insert attempts, so at most three are made. Each primary key clash adds
                // one: a clash on attempt 1 gives i = 2, on attempt 2 gives i = 3, and on attempt
                // 3 gives i = 4, which rethrows instead of looping again.
                int i = 1;
                bool logOnSucceded = false;
                while (i <= 3 && !logOnSucceded)
                {
                    // A new random id is drawn on every pass so a retry after a clash does not
                    // reuse the SESSION_ID that already exists.
                    session.SessionId = BinaryConverter.GenerateRandomGuid();
                    try
                    {
                        // The row is inserted here. logOnSucceded only becomes true once the
                        // insert returns without error, which ends the loop.
                        ConstructLogonParameters(session, userIdentity, resourceIdentity, state, authenticationProviderIdentity, loggedOnUserSettings);
                        logOnSucceded = true;
                    }
                    catch (System.Data.Common.DbException dbExp)
                    {
                        // Only a primary key clash, meaning the random session id is already
                        // taken, is retried. Any other database error leaves the loop at once.
                        if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbExp, DatabaseType.Current))
                        {
                            i++;

                            if (i > 3)
                            {
                                // The third clash is rethrown to the outer catch, which turns a
                                // primary key error into a DuplicateName user exception.
                                throw;
                            }
                        }
                        else
                        {
                            // Non-clash database errors also reach the outer catch. There they
                            // become DuplicateName only if they are unique-constraint errors, and
                            // ERROR_ADD_CHANGE_RESOURCE otherwise.
                            throw;
                        }
                    }
                }

                return session;
            }
            catch (System.Data.Common.DbException exp)
            {
                // Only DbException is translated here. Validation errors and other exception types
                // raised inside the try pass out unchanged.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(exp, DatabaseType.Current) || DatabaseAccessor.IsUniqueConstraintError(exp, DatabaseType.Current))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateName, exp);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_ADD_CHANGE_RESOURCE, exp);
                }
            }
        }

        /// <summary>
        /// Gets the authentication provider id for logged on user.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="loggedOnUserSettings">Logged On User Settings.</param>
        /// <returns>Returns authentication provider id.</returns>
        public string GetAuthenticationProviderForLoggedOnUser(string sessionId, ref LoggedOnUserSettings loggedOnUserSettings)
        {
            // sessionId is only checked for null. An empty string still reaches the binary
            // conversion below.
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);

            string authProviderStr = string.Empty;
            try
            {
                // Because the parameter is passed by ref, the caller's variable is set to null
                // first. It stays null when no row matches the session id, and also when the query
                // fails.
                loggedOnUserSettings = null;
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                string sqlString = "SELECT AUTH_PROVIDER_ID,SETTINGS_XML FROM AW_LOGGEDON_USER WHERE SESSION_ID = @SessionId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                // Session ids are strings in code but binary in the SESSION_ID column. Every
                // lookup in this class uses this same conversion so the stored bytes match.
                databaseAccessor.AddInParameter(databaseCommand, "@SessionId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(sessionId.ToString()));

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        // A NULL provider column and a missing row both yield an empty string, so
                        // the return value alone cannot tell them apart. loggedOnUserSettings can:
                        // it is null only when the row is missing.
                        authProviderStr = !databaseReader.IsDBNull(0) ? BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0)) : string.Empty;
                        // A row with a NULL SETTINGS_XML gets a new default settings object, not
                        // null. Otherwise the stored XML is deserialised.
                        loggedOnUserSettings = databaseReader.IsDBNull(1) ? new LoggedOnUserSettings() : XmlConverter.ConvertFromXml<LoggedOnUserSettings>(Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture));
                    }
                }

                return authProviderStr;
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_GET_USERS, exp);
            }
        }

        /// <summary>
        /// Gets the session of the resource logged on with the same or a critical protocol.
        /// </summary>
        /// <param name="userIdentity">User identity.</param>
        /// <param name="resourceIdentity">Resource identity.</param>
        /// <returns>Returns the session found.</returns>
        public Session IsLoggedOnSameOrCriticalProtocol(UserIdentity userIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // The id must be non-empty as well as non-null, because it is converted to the binary
            // RESOURCE_ID parameter.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity", resourceIdentity.Id);

            // This session is returned even when no row matches, with SessionId, ResourceId and
            // DisplayName left at their defaults. Only a found row fills them.
            var session = new Session();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                // The text deliberately ends after LOGON_PROTOCOL and a space. The switch below
                // appends either an equality or an IN list to finish the condition.
                string sqlString = "SELECT SESSION_ID FROM AW_LOGGEDON_USER WITH (NOLOCK) WHERE STATE = @LoggedOn AND RESOURCE_ID = @ResourceId and LOGON_PROTOCOL ";

                // LWA, OpenId, OAuth, Token and JWT each match only sessions of the same protocol.
                // Basic, NTLM, Kerberos and KCD form one group, so a logon with any of them finds
                // an existing session of any of the four.
                switch (userIdentity.LogOnProtocol)
                {
                    case LogOnProtocol.LWA:
                        // Casting the enum to short gives the numeric code stored in
                        // LOGON_PROTOCOL, which is inlined as a literal rather than bound as a
                        // parameter.
                        sqlString += " = " + ((short)LogOnProtocol.LWA).ToString();
                        break;
                    case LogOnProtocol.OpenId:
                        sqlString += " = " + ((short)LogOnProtocol.OpenId).ToString();
                        break;
                    case LogOnProtocol.OAuth:
                        sqlString += " = " + ((short)LogOnProtocol.OAuth).ToString();
                        break;
                    case LogOnProtocol.Token:
                        sqlString += " = " + ((short)LogOnProtocol.Token).ToString();
                        break;
                    case LogOnProtocol.JWT:
                        sqlString += " = " + ((short)LogOnProtocol.JWT).ToString();
                        break;
                    case LogOnProtocol.Basic:
                    case LogOnProtocol.NTLM:
                    case LogOnProtocol.Kerberos:
                    case LogOnProtocol.KCD:
                        // The same four codes are listed whichever of the four protocols matched,
                        // so the group is symmetric.
                        sqlString += "IN (" + Convert.ToInt32(LogOnProtocol.NTLM, CultureInfo.InvariantCulture).ToString() + ", " + Convert.ToInt32(LogOnProtocol.Basic, CultureInfo.InvariantCulture).ToString() + ", " + Convert.ToInt32(LogOnProtocol.Kerberos, CultureInfo.InvariantCulture).ToString() + ", " + Convert.ToInt32(LogOnProtocol.KCD, CultureInfo.InvariantCulture).ToString() + ")";
                        break;
                    default:
                        // Any other protocol, Management included, is rejected before a query is
                        // built. This is a user exception, not a DbException, so the catch below
                        // does not rewrap it.
                        throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.InvalidAuthProvider));
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                // Only sessions in the LoggedOn state count; rows in other states, such as
                // ForgotPasswordState, are ignored.
                databaseAccessor.AddInParameter(databaseCommand, "@LoggedOn", System.Data.DbType.Int16, (short)LogonStateType.LoggedOn);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first matching row is read. If several sessions qualify, which one
                    // is returned depends on the order the database yields them.
                    if (databaseReader.Read())
                    {
                        session.SessionId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        session.ResourceId = resourceIdentity.Id;
                        session.DisplayName = resourceIdentity.Name;
                    }
                }

                return session;
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_IS_ALREADYLOGGEDIN, exp);
            }
        }

        /// <summary>
        /// Whether a user has any logged on session
        /// </summary>
        /// <param name="resourceIdentity">resource identity</param>
        /// <returns>whether logged on or not</returns>
        /// <CreatedDate>06 June 2007</CreatedDate>
        public bool IsLoggedOn(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // The id must be non-empty because it becomes the binary RESOURCE_ID parameter.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

            var result = false;

            try
            {
                // Unlike IsLoggedOnSameOrCriticalProtocol, there is no state or protocol filter. A
                // row in any state, including ForgotPasswordState, makes the resource count as
                // logged on.
                const string SQL_STR = "SELECT SESSION_ID FROM AW_LOGGEDON_USER WHERE RESOURCE_ID = @ResourceId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQL_STR);

                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // One row is enough; the session id it returns is never read.
                    if (databaseReader.Read())
                    {
                        result = true;
                    }
                }
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_IS_ALREADYLOGGEDIN, exp);
            }

            return result;
        }

        /// <summary>
        /// log off
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <CreatedDate>09 June 2007</CreatedDate>
        public void LogOff(string sessionId)
        {
            // Only null is rejected here. An empty id is converted and simply matches no row.
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                // The OUTPUT clause returns the deleted row's resource id and logon time from the
                // same statement, so no separate SELECT is needed before the delete.
                const string SQL_STR = "DELETE FROM AW_LOGGEDON_USER OUTPUT DELETED.RESOURCE_ID, DELETED.LOGGED_ON_TIME WHERE SESSION_ID = @SessionId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQL_STR);
                databaseAccessor.AddInParameter(databaseCommand, "@SessionId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(sessionId.ToString()));

                // These values are kept when no row is deleted, so UpdateResourceLogOnDetails is
                // then called with an empty resource id and the current time.
                string resourceId = string.Empty;
                DateTime loggedOnTime = DateTime.Now;

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        resourceId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        // The stored logon time is read so the resource repository can work with
                        // the full session span, from this time to whenever it runs.
                        loggedOnTime = Convert.ToDateTime(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }

                // This runs after the delete, inside the same try. A DbException from the resource
                // update is therefore also reported as ERROR_LOG_OFF, even though the session row
                // is already gone.
                ResourceCommonRepository resourceRepository = new ResourceCommonRepository();
                resourceRepository.UpdateResourceLogOnDetails(resourceId, loggedOnTime);
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_LOG_OFF, exp);
            }
        }

        /// <summary>
        /// Releases the license.
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <CreatedDate>25 May 2012</CreatedDate>
        public void ReleaseLicense(string sessionId)
        {
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                // Deletes the same row as LogOff but skips reading it back and skips the resource
                // logon-details update.
                const string SQL_STR = "DELETE FROM AW_LOGGEDON_USER WHERE SESSION_ID = @SessionId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQL_STR);
                databaseAccessor.AddInParameter(databaseCommand, "@SessionId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(sessionId.ToString()));
                // An unknown session id deletes nothing and raises no error.
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_LOG_OFF, exp);
            }
        }

        /// <summary>
        /// validate whether session is valid
        /// </summary>
        /// <param name="sessionInfo">session info</param>
        /// <param name="getResourceName">get or not</param>
        /// <param name="validateLogonState">if <c>true</c> [validate logon state].</param>
        /// <returns>session represented by the session info</returns>
        public Session ValidateSession(SessionSummary sessionInfo, bool getResourceName, bool validateLogonState = true)
        {
            ArgumentValidator.ValidateForNotNull("sessionInfo", sessionInfo);
            // Both a null sessionInfo and an empty SessionId are rejected before any licence or
            // database work.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionInfo.SessionId", sessionInfo.SessionId);

            Session session = new Session();

            try
            {
                // This call receives the new session and decides whether the id is a system or
                // limited-user system id. For those two kinds the database is not queried, and the
                // session is returned with whatever that call set on it.
                LicenseInfo licenseInfo = sessionInfo.ValidateForSystemAndCustomerSessionId(session);
                if (!licenseInfo.IsLimitedUserSystemSessionId && !licenseInfo.IsSystemSessionId)
                {
                    string sqlString = string.Empty;

                    // Without a resource name, the update returns three output columns. With one,
                    // it joins AW_RESOURCE so RESOURCE_NAME comes back as a fourth column, which
                    // is read only in that case.
                    if (!getResourceName)
                    {
                        // UPDATE with OUTPUT both refreshes LAST_ACCESSED_TIME and returns the
                        // row's fields in one statement, so every successful validation also marks
                        // the session as used.
                        sqlString = @"UPDATE AW_LOGGEDON_USER SET LAST_ACCESSED_TIME = @LastAccessedTime 
                                OUTPUT INSERTED.RESOURCE_ID, INSERTED.LOGON_PROTOCOL, INSERTED.STATE
                                FROM AW_LOGGEDON_USER 
                                WHERE SESSION_ID = @SessionId";
                    }
                    else
                    {
                        sqlString = @"UPDATE AW_LOGGEDON_USER SET LAST_ACCESSED_TIME = @LastAccessedTime 
                                OUTPUT INSERTED.RESOURCE_ID, INSERTED.LOGON_PROTOCOL,INSERTED.STATE, AR.RESOURCE_NAME
                                FROM AW_LOGGEDON_USER ALR INNER JOIN AW_RESOURCE AR ON AR.RESOURCE_ID = ALR.RESOURCE_ID
                                WHERE SESSION_ID = @SessionId";
                    }

                    // The state filter is appended to the WHERE clause. A session that is not
                    // LoggedOn then matches no row, is not touched, and produces an empty session.
                    if (validateLogonState)
                    {
                        sqlString += " AND STATE = @LoggedOn";
                    }

                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                    databaseAccessor.AddInParameter(databaseCommand, "@SessionId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(sessionInfo.SessionId));
                    // The local server clock is used as the new last-accessed time, the same clock
                    // ConstructLogonParameters uses for creation.
                    databaseAccessor.AddInParameter(databaseCommand, "@LastAccessedTime", System.Data.DbType.DateTime, DateTime.Now);

                    if (validateLogonState)
                    {
                        // The parameter is added only when the clause that uses it was appended,
                        // so the SQL text and the parameter list stay in step.
                        databaseAccessor.AddInParameter(databaseCommand, "@LoggedOn", System.Data.DbType.Int16, LogonStateType.LoggedOn);
                    }

                    using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        // With no matching row, the session is returned at its defaults and
                        // SessionId is not copied from sessionInfo.
                        if (databaseReader.Read())
                        {
                            session.SessionId = sessionInfo.SessionId;
                            // A NULL RESOURCE_ID becomes an empty string rather than being passed
                            // to the byte conversion.
                            session.ResourceId = databaseReader.IsDBNull(0) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                            session.LogOnProtocol = (LogOnProtocol)Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                            // When the state was filtered, the row is known to be LoggedOn, so the
                            // output column is not read. Otherwise the stored state is returned,
                            // whatever it is.
                            if (validateLogonState)
                            {
                                session.LogonState.LogonStateType = LogonStateType.LoggedOn;
                            }
                            else
                            {
                                session.LogonState.LogonStateType = (LogonStateType)Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            }

                            // Column 3 exists only in the join variant. getResourceName selects
                            // both the SQL text and this read, so they must change together.
                            session.ResourceName = getResourceName ? Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture) : string.Empty;
                        }
                    }
                }
            }
            catch (UserException exp)
            {
                // UserExceptions raised in the try, for example by the licence check, are
                // rewrapped. INVALID_ACCESS_FEATURE becomes INVALID_ACCESSFEATURE_ERROR, and every
                // other code becomes ERROR_IN_REAUTHENTICATION.
                if (exp.ErrorCode != ErrorCode.INVALID_ACCESS_FEATURE)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ERROR_IN_REAUTHENTICATION, exp);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.INVALID_ACCESSFEATURE_ERROR, exp);
                }
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_VALIDATE_SESSION, exp);
            }

            return session;
        }

        /// <summary>
        /// validate whether session is valid
        /// </summary>
        /// <param name="sessionInfo">session id</param>
        /// <returns>session represented by session id</returns>
        /// <CreatedDate>19 June 2007</CreatedDate>
        public Session ValidateSession(SessionSummary sessionInfo)
        {
            // Uses the default validateLogonState of true, so only LoggedOn sessions validate and
            // no resource name is fetched.
            const bool getResourceName = false;
            return this.ValidateSession(sessionInfo, getResourceName);
        }

        /// <summary>
        /// Method to validate a session Id. Can be used to validate System Session Id which will be in the Audit Log Xml
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <returns>Boolean indicating if session is valid</returns>
        public bool ValidateClientSession(string sessionId)
        {
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);

            bool result = false;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                // An existence check over any state. Unlike ValidateSession, it neither updates
                // LAST_ACCESSED_TIME nor applies the system session id check.
                string sqlString = "SELECT COUNT(SESSION_ID) FROM AW_LOGGEDON_USER WHERE SESSION_ID = @SessionId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                databaseAccessor.AddInParameter(databaseCommand, "@SessionId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(sessionId));

                // COUNT always returns one row, so ExecuteScalar yields a number here and an
                // unknown id gives 0.
                int count = Convert.ToInt32(databaseAccessor.ExecuteScalar(databaseCommand), CultureInfo.InvariantCulture);

                if (count > 0)
                {
                    result = true;
                }
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_VALIDATE_SESSION, exp);
            }

            return result;
        }

        /// <summary>
        /// Get Number of logged on users
        /// </summary>
        /// <param name="individualLogOn">individual logon.</param>
        /// <returns>number of logged on users</returns>
        public int GetLoggedOnUserCount(bool individualLogOn, bool excludeManagementLogOns = false)
        {
            int count = 0;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                // By default each session row is counted. With individualLogOn, each resource is
                // counted once. For resource A with two sessions and B with one, the results are 3
                // and 2.
                string sqlString = "SELECT COUNT(RESOURCE_ID) FROM AW_LOGGEDON_USER WITH (NOLOCK)";

                if (individualLogOn)
                {
                    sqlString = "SELECT COUNT(DISTINCT RESOURCE_ID) FROM AW_LOGGEDON_USER WITH (NOLOCK)";
                }

                if (excludeManagementLogOns)
                {
                    // NULL protocols are kept explicitly because, in SQL, NULL <> value is not
                    // true, so those rows would otherwise drop out of the count.
                    sqlString += " WHERE LOGON_PROTOCOL IS NULL OR LOGON_PROTOCOL <> @ManagementProtocol";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                if (excludeManagementLogOns)
                {
                    // Bound only when the WHERE clause was appended, matching the SQL text.
                    databaseAccessor.AddInParameter(databaseCommand, "@ManagementProtocol", System.Data.DbType.Int32, (int)LogOnProtocol.Management);
                }

                count = Convert.ToInt32(databaseAccessor.ExecuteScalar(databaseCommand), CultureInfo.InvariantCulture);
            }
            catch (System.Data.Common.DbException exp)
            {
                // A failure here is reported with the same ERROR_LOG_OFF code as LogOff.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_LOG_OFF, exp);
            }

            return count;
        }

        /// <summary>
        /// change password for a user
        /// </summary>
        /// <param name="resourceId">The resource id</param>
        /// <param name="newPassword">new password</param>
        /// <CreatedDate>18 June 2007</CreatedDate>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "1",
            Justification = "OldPassword can be blank")]
        public void ChangePassword(string resourceId, string newPassword)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            // An empty newPassword is rejected here, whatever the attribute's justification text
            // says.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("newPassword", newPassword);

            try
            {
                // newPassword is written to the column exactly as received; any hashing or
                // encoding is the caller's job before this call.
                const string SQL_STR = @"UPDATE AW_RESOURCE SET PASSWORD = @Password WHERE RESOURCE_ID = @ResourceId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQL_STR);
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                databaseAccessor.AddInParameter(databaseCommand, "@Password", System.Data.DbType.String, newPassword);
                // An id that matches no resource updates nothing and raises no error.
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_CHANGE_PASSWORD, exp);
            }
        }

        /// <summary>
        /// Gets the password.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <returns>Returns string.</returns>
        /// <CreatedDate>18 June 2007</CreatedDate>
        public string GetPassword(string resourceId)
        {
            // The id must be non-empty because it is converted to binary for the lookup.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);

            string password;

            try
            {
                const string SQL_STR = @"SELECT PASSWORD FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQL_STR);
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        password = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // Convert.ToString turns a NULL column (DBNull) into an empty string; the
                        // null-coalescing covers any null result, so the caller never receives
                        // null.
                        password = password ?? string.Empty;
                    }
                    else
                    {
                        // A missing resource gives a user exception with no inner exception. It is
                        // not a DbException, so it leaves the method without being rewrapped as
                        // ERROR_CHANGE_PASSWORD.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ERROR_GETTING_PASSWORD, null);
                    }
                }
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_CHANGE_PASSWORD, exp);
            }

            return password;
        }

        /// <summary>
        /// Gets the Log on state.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Returns LogonState.</returns>
        public LogonStateType GetLogonState(string sessionId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);

            // This value is returned when no row matches the session id.
            LogonStateType logOnState = LogonStateType.LoggedOn;
            try
            {
                const string SQL_STR = @"SELECT STATE FROM AW_LOGGEDON_USER WHERE SESSION_ID = @SessionId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQL_STR);
                databaseAccessor.AddInParameter(databaseCommand, "@SessionId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(sessionId));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        // The stored short is cast straight to the enum; no check is made that it
                        // is a defined value.
                        logOnState = (LogonStateType)Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_GET_LOGONSTATE, exp);
            }

            return logOnState;
        }

        /// <summary>
        /// Updates the session state.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="logonState">The log on state.</param>
        public void UpdateSessionState(string sessionId, short logonState)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                const string SQL_STR = @"UPDATE AW_LOGGEDON_USER SET STATE = @LogonState WHERE SESSION_ID = @SessionId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQL_STR);
                databaseAccessor.AddInParameter(databaseCommand, "@SessionId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(sessionId));
                // The raw short is stored as given, without a check against LogonStateType values,
                // so callers must pass a valid state code.
                databaseAccessor.AddInParameter(databaseCommand, "@LogonState", System.Data.DbType.Int16, logonState);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_UPDATE_SESSIONSTATE, exp);
            }
        }

        /// <summary>
        /// Validates session with state
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="logonStates">Log on States.</param>
        /// <returns>Returns SessionDetails</returns>
        public SessionDetails ValidateSessionIsInState(string sessionId, LogonStateType[] logonStates)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            // Only null is rejected here; the array contents go straight into the SQL text below.
            ArgumentValidator.ValidateForNotNull("logonStates", logonStates);

            SessionDetails sessionDetails = new SessionDetails();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                string sqlString = "SELECT RESOURCE_ID, STATE FROM AW_LOGGEDON_USER WHERE SESSION_ID = @SessionId ";
                sqlString += "AND STATE IN (";
                // Each state's numeric code is inlined, separated by commas. For example, states
                // with codes 1 and 3 give "AND STATE IN (1, 3)", and a single state gives "AND
                // STATE IN (1)".
                for (int i = 0; i < logonStates.Length; i++)
                {
                    if (i != 0)
                    {
                        sqlString += ", ";
                    }

                    sqlString += ((int)logonStates[i]).ToString(CultureInfo.InvariantCulture);
                }

                sqlString += ")";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                databaseAccessor.AddInParameter(databaseCommand, "@SessionId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(sessionId));

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        // A NULL RESOURCE_ID becomes an empty string; a non-null value is
                        // converted from its bytes.
                        sessionDetails.ResourceId.Id = databaseReader.IsDBNull(0) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        short currentSessionState = Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        sessionDetails.LogonStateType = (LogonStateType)currentSessionState;
                    }
                    else
                    {
                        // Reached both when the session does not exist and when it exists in a
                        // state not in the list. This user exception is not rewrapped by the
                        // DbException catch.
                        throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.INVALID_SESSION));
                    }
                }
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_VALIDATE_SESSION, exp);
            }

            return sessionDetails;
        }

        /// <summary>
        /// Locks the user.
        /// </summary>
        /// <param name="userIdentity">The user identity.</param>
        /// <param name="failedLogOnAttempts">The failed log on attempts.</param>
        /// <returns>Void.</returns>
        /// <CreatedDate>25 May 2012</CreatedDate>
        public void LockUser(UserIdentity userIdentity, short failedLogOnAttempts)
        {
            ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                // The resource is found through NT_RESOURCE by NT_NAME equal to
                // userIdentity.UserId. The statement sets the locked flag, stores the attempt
                // count and stamps the lock time with the server's local clock.
                const string SQL_STR = @"UPDATE AW_RESOURCE SET IS_LOCKED_OUT = 1 , FAILED_LOGON_ATTEMPTS = @FailedLogonAttempts, LOCKED_OUT_DATETIME = @LockedDateTime WHERE RESOURCE_ID = 
                (SELECT RESOURCE_ID FROM NT_RESOURCE WHERE NT_NAME = @UserID )";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQL_STR);
                databaseAccessor.AddInParameter(databaseCommand, "@UserID", System.Data.DbType.String, userIdentity.UserId);
                databaseAccessor.AddInParameter(databaseCommand, "@FailedLogonAttempts", System.Data.DbType.Int16, failedLogOnAttempts);
                databaseAccessor.AddInParameter(databaseCommand, "@LockedDateTime", System.Data.DbType.DateTime, DateTime.Now);
                // A UserId with no NT_RESOURCE row makes the subquery empty, so nothing is updated
                // and no error is raised.
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_IN_LOCKING_USER, exp);
            }
        }

        /// <summary>
        /// Unlocks the user.
        /// </summary>
        /// <param name="userIdentity">The user id.</param>
        /// <returns>Void.</returns>
        /// <CreatedDate>25 May 2012</CreatedDate>
        public void UnLockUser(UserIdentity userIdentity)
        {
            ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                // Undoes everything LockUser sets: the flag becomes 0, the attempt count is reset
                // to 0 and the lock time becomes NULL.
                const string SQL_STR = @"UPDATE AW_RESOURCE SET IS_LOCKED_OUT = 0, FAILED_LOGON_ATTEMPTS = 0 , LOCKED_OUT_DATETIME = NULL WHERE RESOURCE_ID =  
                (SELECT RESOURCE_ID FROM NT_RESOURCE WHERE NT_NAME = @UserID )";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQL_STR);
                databaseAccessor.AddInParameter(databaseCommand, "@UserID", System.Data.DbType.String, userIdentity.UserId);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_IN_UNLOCKING_USER, exp);
            }
        }

        /// <summary>
        /// Update the faield login attempts.
        /// </summary>
        /// <param name="userIdentity">The user identity.</param>
        /// <param name="failedLogOnAttempts">The failed log on attempts.</param>
        /// <returns>Void.</returns>
        /// <CreatedDate>25 May 2012</CreatedDate>
        public void UpdateFailedLogOnAttempts(UserIdentity userIdentity, short failedLogOnAttempts)
        {
            ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                // Only the attempt counter changes; the lock flag and lock time stay as they are,
                // so locking remains LockUser's job.
                const string SQL_STR = @"UPDATE AW_RESOURCE SET FAILED_LOGON_ATTEMPTS = @FailedLogonAttempts WHERE RESOURCE_ID =  
                (SELECT RESOURCE_ID FROM NT_RESOURCE WHERE NT_NAME = @UserID )";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQL_STR);
                databaseAccessor.AddInParameter(databaseCommand, "@UserID", System.Data.DbType.String, userIdentity.UserId);
                databaseAccessor.AddInParameter(databaseCommand, "@FailedLogonAttempts", System.Data.DbType.Int16, failedLogOnAttempts);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_IN_FAILED_LOGIN_ATTEMPTS, exp);
            }
        }

        /// <summary>
        /// Updates the change password on next logon.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="changePasswordOnNextLogon">if set to <c>true</c> [change password on next logon].</param>
        /// <CreatedDate>25 May 2012</CreatedDate>
        public void UpdateChangePasswordOnNextLogon(string resourceId, bool changePasswordOnNextLogon)
        {
            // The id must be non-empty because it becomes the binary RESOURCE_ID parameter.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                const string SQL_STR = @"UPDATE AW_RESOURCE SET CHANGE_PASSWORD_ON_NEXT_LOGON = @ChangePasswordOnNextLogon WHERE RESOURCE_ID = @ResourceId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQL_STR);
                // Convert.ToInt16 turns the bool into 1 or 0 for the Int16 column.
                databaseAccessor.AddInParameter(databaseCommand, "@ChangePasswordOnNextLogon", System.Data.DbType.Int16, Convert.ToInt16(changePasswordOnNextLogon));
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_UNLOCKING_CHANGE_PASSWORD_ON_NEXT_LOGIN, exp);
            }
        }

        /// <summary>
        /// Validates the session with state.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="logOnState">State of the log on.</param>
        /// <param name="resetToken">Reset Token.</param>
        /// <returns>Returns ResourceIdentity.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "need to use default as it could be optional")]
        public ResourceIdentity ValidateSessionWithState(string sessionId, LogonStateType logOnState, string resetToken = null)
        {
            // resetToken defaults to null. The token is only checked when the requested state is
            // ForgotPasswordState.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);

            ResourceIdentity resourceIdentity = new ResourceIdentity();

            string resetTokenStored = string.Empty;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                // The session must exist and be in exactly the requested state. A row in any other
                // state counts as not found.
                const string SQL_STR = @"SELECT RESOURCE_ID, RESET_TOKEN FROM AW_LOGGEDON_USER WHERE SESSION_ID = @SessionId AND STATE = @LogonState";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQL_STR);
                databaseAccessor.AddInParameter(databaseCommand, "@SessionId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(sessionId));
                databaseAccessor.AddInParameter(databaseCommand, "@LogonState", System.Data.DbType.Int16, (short)logOnState);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        // RESOURCE_ID is converted without a NULL check, unlike the other readers
                        // in this class.
                        resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        // The stored token is trimmed and a NULL becomes empty. The comparison
                        // below therefore ignores trailing padding in the column.
                        resetTokenStored = databaseReader.IsDBNull(1) ? string.Empty : Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                    }
                    else
                    {
                        // Thrown when the session is missing or in another state. As a user
                        // exception, it passes the DbException catch unchanged.
                        throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.VALIDATE_SESSION_RESOURCE));
                    }
                }

                // For ForgotPasswordState, both tokens must be non-empty and equal, ignoring case.
                // The stored value is the hash written by ConstructLogonWithPasswordParameters, so
                // resetToken is compared with that hash as is; nothing is hashed here. For any
                // other state the token is ignored.
                if (logOnState == LogonStateType.ForgotPasswordState &&
                    (string.IsNullOrEmpty(resetToken) ||
                    string.IsNullOrEmpty(resetTokenStored) ||
                    !string.Equals(resetToken, resetTokenStored, StringComparison.OrdinalIgnoreCase)))
                {
                    throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.VALIDATE_SESSION_RESOURCE));
                }
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_VALIDATE_SESSION, exp);
            }

            return resourceIdentity;
        }

        /// <summary>
        /// Gets the resource id for the email address of a forgotten password.
        /// </summary>
        /// <param name="emailAddress">The email address.</param>
        /// <returns>Returns string.</returns>
        public string ForgotPassword(string emailAddress)
        {
            // The email must be non-empty. It is matched by the database's own string equality on
            // EMAIL_ADDRESS.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("emailAddress", emailAddress);

            string resourceId = string.Empty;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                string sqlString = @"SELECT RESOURCE_ID FROM AW_RESOURCE WHERE EMAIL_ADDRESS = @EmailAddress";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                databaseAccessor.AddInParameter(databaseCommand, "@EmailAddress", System.Data.DbType.String, emailAddress);
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first matching resource is used when several share an address. No
                    // match returns an empty string rather than throwing.
                    if (databaseReader.Read())
                    {
                        resourceId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                    }
                }
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_PASSWORD_RECOVERY, exp);
            }

            return resourceId;
        }

        /// <summary>
        /// Logs the on forgot pwd.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <returns>Returns the Session Id.</returns>
        public string LogOnForgotPassword(string resourceId)
        {
            // The id must be non-empty; it becomes RESOURCE_ID of the forgot-password session row.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);

            // The session object only carries the id between attempts. Its ResourceId is set for
            // completeness but is never returned.
            Session session = new Session();
            session.ResourceId = resourceId;
            // Same retry scheme as LogOn: at most three inserts, with a new random id each time,
            // and the third primary key clash is rethrown.
            int i = 1;
            bool logOnSucceded = false;

            try
            {
                while (i <= 3 && !logOnSucceded)
                {
                    session.SessionId = BinaryConverter.GenerateRandomGuid();
                    try
                    {
                        // On success this call also appends the plain reset token to
                        // session.SessionId. On a clash it throws before that, so the id is not
                        // changed and the next pass replaces it.
                        ConstructLogonWithPasswordParameters(session, resourceId);
                        logOnSucceded = true;
                    }
                    catch (System.Data.Common.DbException dbExp)
                    {
                        // Only a session id clash is retried; any other database error is rethrown
                        // at once.
                        if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbExp, DatabaseType.Current))
                        {
                            i++;

                            if (i > 3)
                            {
                                throw;
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
            catch (System.Data.Common.DbException exp)
            {
                // Unlike LogOn, every database error here, including a third clash, becomes the
                // same system exception; there is no DuplicateName mapping.
                throw ExceptionHandler.CreateSystemException(ErrorCode.FORGOT_PASSWORD_PASSCODE_FOR_PASSWORD, exp);
            }

            // Returns the session id with the plain reset token appended directly. The database
            // holds only the session id and the token's hash, so this combined string is the only
            // place the plain token exists.
            return session.SessionId;
        }

        /// <summary>
        /// Gets the logged on users details.
        /// </summary>
        /// <returns>Returns LoggedUsersDetails.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        public LoggedOnUser2Collection GetLoggedOnUsersDetails()
        {
            string sqlString = null;

            string logOnProtocalDisplayText = string.Empty;
            LoggedOnUser2 loggedOnUser = null;
            DateTime lastAccessedTime;

            LoggedOnUser2Collection loggedOnUsers = new LoggedOnUser2Collection();

            try
            {
                // DISTINCT applies to the whole selected tuple, so a resource with several live
                // sessions can still produce several rows. They differ in time or protocol and are
                // merged by resource id below. Rows come sorted by NT name.
                sqlString = @"SELECT DISTINCT NT_RESOURCE.NT_NAME, AW_RESOURCE.RESOURCE_NAME,
                            AW_LOGGEDON_USER.LAST_ACCESSED_TIME,
                            AW_LOGGEDON_USER.LOGON_PROTOCOL,
                            AW_LOGGEDON_USER.RESOURCE_ID, AW_RESOURCE.RESOURCE_TYPE
                        FROM AW_LOGGEDON_USER, AW_RESOURCE, NT_RESOURCE
                        WHERE NT_RESOURCE.RESOURCE_ID = AW_LOGGEDON_USER.RESOURCE_ID
                            AND AW_LOGGEDON_USER.STATE = @State
                            AND AW_RESOURCE.RESOURCE_ID = AW_LOGGEDON_USER.RESOURCE_ID ORDER BY NT_RESOURCE.NT_NAME ASC";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                // Only LoggedOn sessions appear; forgot-password sessions and other states are
                // left out.
                databaseAccessor.AddInParameter(databaseCommand, "@State", System.Data.DbType.Int16, LogonStateType.LoggedOn);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        loggedOnUser = new LoggedOnUser2();
                        // TrimEnd strips trailing padding from the stored name so the user id
                        // compares and displays cleanly.
                        loggedOnUser.UserId = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture).TrimEnd();
                        loggedOnUser.Resource = new ResourceIdentity();
                        loggedOnUser.Resource.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                        // Read per row because, for a resource seen before, it is compared with
                        // the stored entry's time rather than assigned.
                        lastAccessedTime = Convert.ToDateTime(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        int logOnProtocol = Convert.ToInt32(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        loggedOnUser.Resource.Id = databaseReader.IsDBNull(4) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(4));
                        loggedOnUser.Resource.ResourceType = (DalsaTix.Core.Model.Enumerations.ResourceType)Convert.ToInt32(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // The protocol code is turned into its enum description text; that text is
                        // what gets joined into LogOnProtocols.
                        logOnProtocalDisplayText = EnumDescriptor.GetDescription((Enum)(LogOnProtocol)logOnProtocol);

                        // A linear search of the collection by resource id makes the first row for
                        // a resource create its entry and later rows merge into it. For example,
                        // rows for resource X with descriptions A at 10:00 and B at 10:05 give one
                        // entry with "A, B" and LastAccessTime 10:05.
                        LoggedOnUser2 logoUserTemp = loggedOnUsers.Find(new Predicate<LoggedOnUser2>((item) => item.Resource != null && item.Resource.Id == loggedOnUser.Resource.Id));

                        if (logoUserTemp == null)
                        {
                            loggedOnUser.LastAccessTime = lastAccessedTime;
                            // The new entry's LogOnProtocols starts empty, so this call sets it to
                            // the first description with no leading comma.
                            loggedOnUser.LogOnProtocols = GetCommaSeperatedProtocals(loggedOnUser.LogOnProtocols, logOnProtocalDisplayText);
                            loggedOnUsers.Add(loggedOnUser);
                        }
                        else
                        {
                            logoUserTemp.LogOnProtocols = GetCommaSeperatedProtocals(logoUserTemp.LogOnProtocols, logOnProtocalDisplayText);
                            // Keeps the latest access time across all of the resource's sessions,
                            // whatever order the rows arrive in.
                            if (lastAccessedTime > logoUserTemp.LastAccessTime)
                            {
                                logoUserTemp.LastAccessTime = lastAccessedTime;
                            }
                        }
                    }
                }
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_SELECT_LOGGEDON_USERS, exp);
            }

            return loggedOnUsers;
        }

        /// <summary>
        /// Gets the logged on sessions of the specified resources.
        /// </summary>
        /// <param name="resourceIds">The resource ids.</param>
        /// <returns>Returns LoggedOnUserCollection.</returns>
        public LoggedOnUserCollection GetLoggedOnUserSessions(StringCollection resourceIds)
        {
            // Only null is rejected; the ids are converted to binary for the IN clause.
            ArgumentValidator.ValidateForNotNull("resourceIds", resourceIds);

            LoggedOnUserCollection loggedOnUserCollection = new LoggedOnUserCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                DatabaseParameterCollection parameterCollection = new DatabaseParameterCollection();

                string sqlStr = "SELECT A.SESSION_ID, A.STATE FROM AW_LOGGEDON_USER A WHERE A.RESOURCE_ID ";
                // The generator produces the IN clause text for the binary ids and adds the
                // matching parameters to parameterCollection. Those parameters must be bound to
                // the command, which happens below.
                sqlStr += new SqlGenerators.CommonSqlGenerator().GenerateSqlForInOperator(resourceIds.Select(x => BinaryConverter.ConvertStringToByte(x)).ToList(), System.Data.DbType.Binary, parameterCollection);

                // Only LoggedOn sessions of the listed resources are returned.
                sqlStr += " AND A.STATE = @LOGGEDONSTATE";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStr);
                // The generator's parameters are attached only after the command exists, and their
                // names must match the text it produced.
                databaseAccessor.AddInParameters(databaseCommand, parameterCollection);
                databaseAccessor.AddInParameter(databaseCommand, "@LOGGEDONSTATE", System.Data.DbType.Int16, (short)LogonStateType.LoggedOn);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        var loggedOnUser = new LoggedOnUser();
                        // One entry per session row, so a resource with two live sessions yields
                        // two entries, each carrying only the session id and state.
                        loggedOnUser.SessionId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        loggedOnUser.LogOnStateType = (LogonStateType)Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        loggedOnUserCollection.Add(loggedOnUser);
                    }
                }
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_GET_USERS, exp);
            }
            return loggedOnUserCollection;
        }

        /// <summary>
        /// Changes the forgotten password.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="newPassword">The new password.</param>
        public void ChangeForgottenPassword(string sessionId, string resourceId, string newPassword)
        {
            // The password is changed first. If that throws, LogOff is never reached and the
            // session row stays. On success, LogOff deletes the row and updates the resource's
            // logon details. Validation is left to the two callees.
            this.ChangePassword(resourceId, newPassword);
            this.LogOff(sessionId);
        }

        /// <summary>
        /// Updates the passcode verified time.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="verifiedDate">The verified date.</param>
        public void UpdatePasscodeVerifiedTime(ResourceIdentity resourceIdentity, DateTime verifiedDate)
        {
            // Only null is rejected; an empty or null Id is passed on to the binary conversion.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                const string SQL_STR = @"UPDATE AW_RESOURCE SET PASSCODE_VERIFIED_DATETIME = @PasscodeVerifiedDateTime WHERE RESOURCE_ID = @ResourceId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQL_STR);
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                // The caller's time is stored as given, unlike other methods here, which stamp
                // DateTime.Now themselves.
                databaseAccessor.AddInParameter(databaseCommand, "@PasscodeVerifiedDateTime", System.Data.DbType.DateTime, verifiedDate);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_UPDATE_PASSCODE_VERIFIED_TIME, exp);
            }
        }

        /// <summary>
        /// Get the number of users
        /// </summary>
        /// <returns>The number of users</returns>
        public int GetNumberOfUsers()
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                // The numeric code of ResourceType.User is formatted into the text with the
                // invariant culture, so the filter does not depend on the thread culture.
                string sqlString = string.Format(CultureInfo.InvariantCulture, "SELECT COUNT(RESOURCE_ID) FROM AW_RESOURCE WITH (NOLOCK) WHERE RESOURCE_TYPE = {0}", Convert.ToInt16(DalsaTix.Core.Model.Enumerations.ResourceType.User, CultureInfo.InvariantCulture));

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                // COUNT returns an int, so the boxed scalar is unboxed straight to int.
                return (int)databaseAccessor.ExecuteScalar(databaseCommand);
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_GET_NUMBER_OF_USERS, exp);
            }
        }

        /// <summary>
        /// Get number of users total logon time in seconds
        /// </summary>
        /// <returns>number of users total logon time in seconds</returns>
        public long GetTotalUsersLogOnTime()
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                // Sums the stored per-resource logon totals from the performance table, not the
                // live sessions in AW_LOGGEDON_USER.
                string sqlString = @"SELECT SUM(TOTAL_LOGGED_IN_TIME_IN_SECS) FROM RESOURCE_PERFORMANCE_DETAILS WITH (NOLOCK)";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                // Convert.ToInt64 widens whatever numeric type SUM produces into the long result.
                return Convert.ToInt64(databaseAccessor.ExecuteScalar(databaseCommand), CultureInfo.InvariantCulture);
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_GET_TOTAL_USERS_LOGON_TIME, exp);
            }
        }

        /// <summary>
        /// Get the average time per user based on number of users try to get time per user
        /// </summary>
        /// <returns>returns the average time</returns>
        public double GetAverageUsersLogOnTime()
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                // Only resources with a LAST_ACTIVE_TIME are averaged, the same set that
                // GetTotalNumberOfLoggedOnUsers counts.
                string sqlString = @"SELECT AVG(TOTAL_LOGGED_IN_TIME_IN_SECS) FROM RESOURCE_PERFORMANCE_DETAILS WITH (NOLOCK) WHERE LAST_ACTIVE_TIME IS NOT NULL";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                object averageUserLogonTime = databaseAccessor.ExecuteScalar(databaseCommand);
                // AVG over no qualifying rows yields NULL, which comes back as DBNull and is
                // returned as 0.
                if (averageUserLogonTime == DBNull.Value)
                {
                    return 0;
                }

                // The average is rounded to two decimal places, so 12.3456 becomes 12.35.
                return Math.Round(Convert.ToDouble(averageUserLogonTime, CultureInfo.InvariantCulture), 2);
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_GET_AVERAGE_USERS_LOGON_TIME, exp);
            }
        }

        /// <summary>
        /// Get Number of logged on users
        /// </summary>
        /// <returns>number of logged on users</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1024:UsePropertiesWhereAppropriate",
            Justification = "Should be method")]
        public int GetTotalNumberOfLoggedOnUsers()
        {
            int count = 0;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                // Counts resources that have ever been active according to the performance table,
                // not sessions currently in AW_LOGGEDON_USER.
                const string SQL_STR = @"SELECT COUNT(RESOURCE_ID) FROM RESOURCE_PERFORMANCE_DETAILS WITH (NOLOCK) WHERE LAST_ACTIVE_TIME IS NOT NULL";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQL_STR);
                count = (int)databaseAccessor.ExecuteScalar(databaseCommand);
            }
            catch (System.Data.Common.DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_GET_NUMBER_OF_USERS, exp);
            }

            return count;
        }

        /// <summary>
        /// Gets the comma sepearted protocals.
        /// </summary>
        /// <param name="logOnProtocols">Log on protocols.</param>
        /// <param name="protocalDisplayText">The protocal display text.</param>
        /// <returns>Returns LogOnProtocals.</returns>
        private string GetCommaSeperatedProtocals(string logOnProtocols, string protocalDisplayText)
        {
            // Empty display text is rejected, so an entry is never left with an empty protocol
            // list or a lone comma.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("protocalDisplayText", protocalDisplayText);

            // The first protocol for an entry is stored without a separator.
            if (string.IsNullOrEmpty(logOnProtocols))
            {
                logOnProtocols += protocalDisplayText;
            }
            else
            {
                // When MultipleLogOn is off, a description already present is not added again.
                // Contains is a substring test, so text found inside a longer description already
                // listed also counts as present. When MultipleLogOn is on, every session adds its
                // description: with "A" already stored, adding "A" gives "A" when off and "A, A"
                // when on.
                if (!ServerSettings.MultipleLogOn && !logOnProtocols.Contains(protocalDisplayText))
                {
                    logOnProtocols = logOnProtocols + ", " + protocalDisplayText;
                }
                else if (ServerSettings.MultipleLogOn)
                {
                    logOnProtocols = logOnProtocols + ", " + protocalDisplayText;
                }
            }

            return logOnProtocols;
        }

        /// <summary>
        /// Constructs the logon parameters
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="userIdentity">User identity.</param>
        /// <param name="resourceIdentity">Resource identity.</param>
        /// <param name="state">The log on state.</param>
        /// <param name="authenticationProviderIdentity">Authentication Provider Identity</param>
        /// <param name="loggedOnUserSettings">Logged On User Settings.</param>
        private void ConstructLogonParameters(Session session, UserIdentity userIdentity, ResourceIdentity resourceIdentity, LogonStateType state, AuthenticationProviderIdentity authenticationProviderIdentity, LoggedOnUserSettings loggedOnUserSettings)
        {
            // Runs once per LogOn attempt and is not wrapped, so DbExceptions reach LogOn's retry
            // loop.
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

            const string SQL_STR = "INSERT INTO AW_LOGGEDON_USER(SESSION_ID, RESOURCE_ID,LOGON_PROTOCOL, LOGGED_ON_TIME, STATE, LAST_ACCESSED_TIME, AUTH_PROVIDER_ID,SETTINGS_XML) VALUES(@SessionId,@ResourceId,@LogonProtocol, @LoggedInTime, @State, @LastAccessedTime, @ProviderId, @SettingXml)";

            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQL_STR);
            databaseAccessor.AddInParameter(databaseCommand, "@SessionId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(session.SessionId));
            // resourceIdentity.Id is a string, so ToString returns the same text before
            // conversion.
            databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id.ToString()));
            // The protocol is bound as Int32, while readers here convert LOGON_PROTOCOL with Int16
            // or Int32; the stored values are the enum codes.
            databaseAccessor.AddInParameter(databaseCommand, "@LogonProtocol", System.Data.DbType.Int32, userIdentity.LogOnProtocol);
            // One timestamp is used for both columns, so a new session starts with equal logon and
            // last-accessed times.
            DateTime creationTime = DateTime.Now;
            databaseAccessor.AddInParameter(databaseCommand, "@LoggedInTime", System.Data.DbType.DateTime, creationTime);
            databaseAccessor.AddInParameter(databaseCommand, "@State", System.Data.DbType.Int16, (short)state);
            databaseAccessor.AddInParameter(databaseCommand, "@LastAccessedTime", System.Data.DbType.DateTime, creationTime);
            // The provider id and settings are stored only when a provider with a non-empty id is
            // given. Settings passed without a provider are dropped, and both columns become NULL.
            if (authenticationProviderIdentity != null && !string.IsNullOrEmpty(authenticationProviderIdentity.Id))
            {
                databaseAccessor.AddInParameter(databaseCommand, "@ProviderId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(authenticationProviderIdentity.Id));
                if (loggedOnUserSettings != null)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@SettingXml", System.Data.DbType.Xml, XmlConverter.ConvertToXml(loggedOnUserSettings));
                }
                else
                {
                    // Binding DBNull keeps all eight parameters present, since the SQL text names
                    // every one of them.
                    databaseAccessor.AddInParameter(databaseCommand, "@SettingXml", System.Data.DbType.Xml, DBNull.Value);
                }
            }
            else
            {
                databaseAccessor.AddInParameter(databaseCommand, "@ProviderId", System.Data.DbType.Binary, DBNull.Value);
                databaseAccessor.AddInParameter(databaseCommand, "@SettingXml", System.Data.DbType.Xml, DBNull.Value);
            }

            databaseAccessor.ExecuteNonQuery(databaseCommand);
        }

        /// <summary>
        /// Constructs the log on with password parameters.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="resourceId">The resource id.</param>
        private void ConstructLogonWithPasswordParameters(Session session, string resourceId)
        {
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

            // The forgot-password row uses protocol LWA and state ForgotPasswordState and stores a
            // reset token hash. It leaves AUTH_PROVIDER_ID and SETTINGS_XML out.
            const string SQL_STR = "INSERT INTO AW_LOGGEDON_USER(SESSION_ID, RESOURCE_ID, LOGON_PROTOCOL, LOGGED_ON_TIME, LAST_ACCESSED_TIME, STATE, RESET_TOKEN) \r\n                    VALUES(@SessionId, @ResourceId, @LogonProtocol, @LoggedInTime, @LastAccessedTime, @State, @ResetToken)";

            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQL_STR);
            databaseAccessor.AddInParameter(databaseCommand, "@SessionId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(session.SessionId));
            databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
            databaseAccessor.AddInParameter(databaseCommand, "@LogonProtocol", System.Data.DbType.Int16, (short)LogOnProtocol.LWA);
            DateTime creationTime = DateTime.Now;
            databaseAccessor.AddInParameter(databaseCommand, "@LoggedInTime", System.Data.DbType.DateTime, creationTime);
            databaseAccessor.AddInParameter(databaseCommand, "@LastAccessedTime", System.Data.DbType.DateTime, creationTime);
            databaseAccessor.AddInParameter(databaseCommand, "@State", System.Data.DbType.Int16, (short)LogonStateType.ForgotPasswordState);
            
            // A separate GUID becomes the reset token; the session id came from
            // GenerateRandomGuid.
            string resetToken = BinaryConverter.GenerateGuid();
            // Only the hash of the session id, keyed by the token, is written to RESET_TOKEN; the
            // plain token never reaches the database.
            databaseAccessor.AddInParameter(databaseCommand, "@ResetToken", System.Data.DbType.String, HashSessionIdUsingResetToken(session.SessionId, resetToken));
            
            databaseAccessor.ExecuteNonQuery(databaseCommand);
            
            // The token is appended only after the insert succeeds, so a failed attempt leaves the
            // id clean for the next retry. The combined string returned to LogOnForgotPassword is
            // not what is stored in SESSION_ID.
            session.SessionId = session.SessionId + resetToken;
        }

        /// <summary>
        /// Hash the session Id using reset token.
        /// </summary>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="resetToken">
        /// The reset Token.
        /// </param>
        /// <returns>
        /// Returns Hashed sessionId
        /// </returns>
        private string HashSessionIdUsingResetToken(string sessionId, string resetToken)
        {
            // The stored hash depends on all four inputs: the session id, the token, the server's
            // configured hashing algorithm and the global security key. ValidateSessionWithState
            // compares a supplied value against it without hashing again.
            return PasswordEncryption.HashPassword(sessionId, resetToken, ServerSettings.ServerEntity.PasswordHashingAlgorithm, GlobalSettings.SecurityKey);
        }

        #endregion
    }
}
