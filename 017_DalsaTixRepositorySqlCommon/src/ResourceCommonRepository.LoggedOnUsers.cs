/*
 * Reads resources, logged-on users, skill levels and skill-level ratios from the main database for
 * the resource repository. Most public methods follow one pattern: check the arguments, build a
 * parameterized SQL string, open a DatabaseAccessor on MainDBConnectionString, read the rows
 * through a DatabaseReader, map each row into a model object, and rethrow any DbException as a
 * PersistencyStoreException system exception. Identifiers are strings in the model and binary in
 * the database, so BinaryConverter turns them into bytes for parameters and back into strings for
 * results. GetResourcesForCategory calls GetGroupForResource once for each resource it reads.
 * IsResourceInAdministratorGroup validates the session through a user repository before it
 * queries.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.Collections.Generic;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Users;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// SqlCommonRepository class for Resource Management
    /// </summary>
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        #region Public Methods

        /// <summary>
        /// Gets the resources with specified inclusive and exclusive skill levels for process.
        /// </summary>
        /// <param name="processIdentity">Process identity</param>
        /// <param name="skillLevel">Specified skill level</param>
        /// <param name="skillExact">Specifies if skill should be exact</param>
        /// <returns>ResourceProcessSkillLevelCollection</returns>
        public ResourceProcessSkillLevelCollection GetResourcesWithSkillLevelForProcess(ProcessIdentity processIdentity, short skillLevel, bool skillExact)
        {
            // The identity is checked before its Id is read, so a null identity fails on the first
            // check and an empty Id fails on the second.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processIdentity.Id);

            string query = null;
            ResourceProcessSkillLevel resourceProcessSkillLevel = null;
            ResourceProcessSkillLevelCollection ResourceProcessSkillLevelCollection = new ResourceProcessSkillLevelCollection();

            try
            {
                // The skill level must lie within the SkillLevelType Minimum and Maximum values,
                // inclusive. A value outside that range raises an InvalidSkillLevel user exception
                // before any database work.
                if (skillLevel < (short)SkillLevelType.Minimum || skillLevel > (short)SkillLevelType.Maximum)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSkillLevel, null);
                }

                // Non-exact mode matches the requested level and every lower level. For example,
                // skillLevel 3 returns rows stored at 3 and at any lower value. Both queries sort
                // by resource name, so only the comparison operator differs between them.
                if (skillExact == false)
                {
                    query =
                        @"SELECT RES_PROCESS_SKILL_LEVEL.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL
                                FROM RES_PROCESS_SKILL_LEVEL, AW_RESOURCE
                                WHERE RES_PROCESS_SKILL_LEVEL.PROCESS_ID = @ProcessId AND
                                    RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL <=  @SkillLevel AND
                                    RES_PROCESS_SKILL_LEVEL.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID
                                ORDER BY AW_RESOURCE.RESOURCE_NAME ASC";
                }
                else
                {
                    // Exact mode returns only resources whose stored level equals skillLevel.
                    query =
                        @"SELECT RES_PROCESS_SKILL_LEVEL.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL
                                FROM RES_PROCESS_SKILL_LEVEL, AW_RESOURCE
                                WHERE RES_PROCESS_SKILL_LEVEL.PROCESS_ID = @ProcessId  AND
                                    RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL = @SkillLevel AND
                                    RES_PROCESS_SKILL_LEVEL.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID
                                ORDER BY AW_RESOURCE.RESOURCE_NAME ASC";
                }

                // Create a database accesor
                DatabaseAccessor databaseAccesor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                // Get a SqlStringCommand
                DatabaseCommand databaseCommand = databaseAccesor.GetSqlStringCommand(query);
                // The process id string is converted to bytes because PROCESS_ID is compared as a
                // binary value.
                databaseAccesor.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccesor.AddInParameter(databaseCommand, "@SkillLevel", System.Data.DbType.Int16, skillLevel);

                // The using block disposes the reader even if a row conversion throws.
                using (DatabaseReader databaseReader = databaseAccesor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        resourceProcessSkillLevel = new ResourceProcessSkillLevel();
                        // Column indexes follow the SELECT list: 0 is the resource id, 1 is the
                        // name and 2 is the skill level. TrimEnd removes trailing spaces from the
                        // stored name.
                        resourceProcessSkillLevel.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        resourceProcessSkillLevel.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                        resourceProcessSkillLevel.SkillLevel = Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        ResourceProcessSkillLevelCollection.Add(resourceProcessSkillLevel);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PersistencyStoreException, ex);
            }

            // When no rows match, an empty collection is returned, not null.
            return ResourceProcessSkillLevelCollection;
        }

        /// <summary>
        /// Gets the resources which have timed out sessions
        /// </summary>
        /// <param name="sessionTimeoutIntervalInMinutes">The session timeout interval in minutes</param>
        /// <returns>
        /// LoggedOnUserCollection
        /// </returns>       
        public LoggedOnUserCollection GetResourcesExceededTimeout(int sessionTimeoutIntervalInMinutes)
        {
            String query = null;
            LoggedOnUser loggedOnUser = null;
            LoggedOnUserCollection LoggedOnUserCollection = new LoggedOnUserCollection();

            try
            {
                // The cutoff is the local current time minus the interval. For example, at 10:30
                // with an interval of 20, the cutoff is 10:10, and users last accessed at or
                // before 10:10 are returned. An interval of 0 returns everyone accessed up to now.
                // A negative interval moves the cutoff into the future.
                DateTime now = DateTime.Now;
                TimeSpan span = new TimeSpan(0, sessionTimeoutIntervalInMinutes, 0);
                DateTime checkDate = now - span;
                // No STATE filter is applied, so timed-out rows in any logon state are returned,
                // and each row's state is copied into the result.
                query = @"SELECT RESOURCE_ID, LOGON_PROTOCOL, SESSION_ID, STATE FROM AW_LOGGEDON_USER WHERE LAST_ACCESSED_TIME <= @CheckDateTime ";

                // Get sql
                DatabaseAccessor databaseAccesor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);
                DatabaseCommand databaseCommand = databaseAccesor.GetSqlStringCommand(query);
                // The cutoff is sent as a DateTime parameter, so the comparison uses the same
                // clock as the stored LAST_ACCESSED_TIME values.
                databaseAccesor.AddInParameter(databaseCommand, "@CheckDateTime", System.Data.DbType.DateTime, checkDate);

                using (DatabaseReader databaseReader = databaseAccesor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        loggedOnUser = new LoggedOnUser();
                        // A null resource id or session id becomes an empty string. The protocol
                        // and state integers are cast straight to their enums.
                        loggedOnUser.ResourceId = databaseReader.IsDBNull(0) ? String.Empty : BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        loggedOnUser.LogOnProtocol = (LogOnProtocol)Convert.ToInt32(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        loggedOnUser.SessionId = databaseReader.IsDBNull(2) ? String.Empty : BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(2));
                        loggedOnUser.LogOnStateType = (LogonStateType)Convert.ToInt32(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        LoggedOnUserCollection.Add(loggedOnUser);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PersistencyStoreException, ex);
            }
            return LoggedOnUserCollection;
        }

        /// <summary>
        /// Gets the logged on users sorted by name.
        /// </summary>
        /// <returns>LoggedOnUserCollection</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public LoggedOnUserCollection GetLoggedOnUsers()
        {
            String query = null;
            LoggedOnUser loggedOnUser = null;
            LoggedOnUserCollection LoggedOnUserCollection = new LoggedOnUserCollection();

            try
            {
                // The query joins four tables on RESOURCE_ID, so a logged-on user appears only if
                // matching rows exist in NT_RESOURCE, AW_RESOURCE and
                // RESOURCE_PERFORMANCE_DETAILS. DISTINCT collapses identical joined rows, and the
                // result is sorted by NT name.
                query = @"SELECT DISTINCT NT_RESOURCE.NT_NAME, AW_RESOURCE.RESOURCE_NAME,
                            RESOURCE_PERFORMANCE_DETAILS.LAST_ACTIVE_TIME,
                            AW_LOGGEDON_USER.LAST_ACCESSED_TIME,
                            AW_LOGGEDON_USER.LOGON_PROTOCOL,
                            AW_LOGGEDON_USER.SESSION_ID, AW_LOGGEDON_USER.RESOURCE_ID, AW_RESOURCE.RESOURCE_TYPE
                        FROM AW_LOGGEDON_USER, AW_RESOURCE, NT_RESOURCE,
                            RESOURCE_PERFORMANCE_DETAILS
                        WHERE NT_RESOURCE.RESOURCE_ID = AW_LOGGEDON_USER.RESOURCE_ID
                            AND RESOURCE_PERFORMANCE_DETAILS.RESOURCE_ID =
                            AW_LOGGEDON_USER.RESOURCE_ID
                            AND AW_LOGGEDON_USER.STATE = @State
                            AND AW_RESOURCE.RESOURCE_ID = AW_LOGGEDON_USER.RESOURCE_ID ORDER BY NT_RESOURCE.NT_NAME ASC";

                // Get sql
                DatabaseAccessor databaseAccesor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);
                DatabaseCommand databaseCommand = databaseAccesor.GetSqlStringCommand(query);
                // Only rows whose STATE equals the Active logon state are returned. The enum value
                // is bound as an Int16 parameter.
                databaseAccesor.AddInParameter(databaseCommand, "@State", System.Data.DbType.Int16, LogonStateType.Active);

                using (DatabaseReader databaseReader = databaseAccesor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        loggedOnUser = new LoggedOnUser();
                        loggedOnUser.NTName = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture).TrimEnd();
                        loggedOnUser.ResourceName = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();

                        // LAST_ACTIVE_TIME may be null. ValidLastActive tells callers whether
                        // LastActiveTime holds a real value; when it is false, LastActiveTime is
                        // left untouched.
                        if (databaseReader.IsDBNull(2) == false)
                        {
                            loggedOnUser.ValidLastActive = true;
                            loggedOnUser.LastActiveTime = Convert.ToDateTime(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            loggedOnUser.ValidLastActive = false;
                        }

                        loggedOnUser.LastAccessTime = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // Indexes 3 to 7 follow the SELECT list: last accessed time, protocol,
                        // session id, resource id and resource type.
                        loggedOnUser.LogOnProtocol = (LogOnProtocol)Convert.ToInt32(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // A null session id or resource id becomes an empty string instead of
                        // being converted.
                        loggedOnUser.SessionId = databaseReader.IsDBNull(5) ? String.Empty : BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(5));
                        loggedOnUser.ResourceId = databaseReader.IsDBNull(6) ? String.Empty : BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(6));
                        loggedOnUser.ResourceType = (ResourceType)Convert.ToInt32(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        LoggedOnUserCollection.Add(loggedOnUser);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PersistencyStoreException, ex);
            }
            return LoggedOnUserCollection;
        }

        /// <summary>
        /// Gets the resources assigned to activity.
        /// </summary>
        /// <param name="processId">Process identifier.</param>
        /// <param name="version">Process version</param>
        /// <param name="nodeId">Activity Node identifier.</param>
        /// <returns>List of Resources</returns>
        public ResourceCollection GetUsableResourcesAssignedToActivity(String processId, double version, short nodeId)
        {
            // Only the process id is validated; version and nodeId pass through unchanged.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processId);
            ResourceCollection ResourceCollection = new ResourceCollection();

            try
            {
                // The internal method does the query. The empty collection created above is
                // replaced by its result, and a DbException raised inside it is wrapped here.
                ResourceCollection = this.GetUsableResourcesAssignedToActivityInternal(processId, version, nodeId);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PersistencyStoreException, ex);
            }
            return ResourceCollection;
        }

        /// <summary>
        /// Gets the skill level process ratios for the given process.
        /// The values are inclusive of the min and max values
        /// </summary> 
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="ratioType">RatioType</param>
        /// <returns>SkillLevelProcessRatioCollection</returns>
        public SkillLevelProcessRatioCollection GetSkillLevelProcessRatios(ProcessIdentity processIdentity, Int16 ratioType)
        {
            // The identity is checked before its Id is dereferenced, so a null identity and an
            // empty Id are reported separately.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processIdentity.Id);
            
            string query = null;
            SkillLevelProcessRatio skillLevelProcessRatio = null;
            SkillLevelProcessRatioCollection skillLevelProcessRatioCollection = new SkillLevelProcessRatioCollection();

            try
            {
                // The ratio type must lie within the SkillLevelProcessRatioType MinimumRatio and
                // MaximumRatio values, inclusive. Otherwise an InvalidRatioType user exception is
                // raised before the query runs.
                if (ratioType < (short)SkillLevelProcessRatioType.MinimumRatio ||
                    ratioType > (short)SkillLevelProcessRatioType.MaximumRatio)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidRatioType, null);
                }

                // Rows are sorted by skill level ascending. The gap-filling loop below depends on
                // this order, and a -1 level, if present, sorts ahead of the positive levels.
                query = @"SELECT SKILL_LEVEL_PROCESS_RATIO.SKILL_LEVEL, SKILL_LEVEL_PROCESS_RATIO.TYPE,
                            SKILL_LEVEL_PROCESS_RATIO.VALUE, SKILL_LEVEL_PROCESS_RATIO.LAST_MODIFIED_DATE
                        FROM SKILL_LEVEL_PROCESS_RATIO WHERE SKILL_LEVEL_PROCESS_RATIO.PROCESS_ID = @ProcessId AND
                            SKILL_LEVEL_PROCESS_RATIO.TYPE = @RatioType
                            ORDER BY SKILL_LEVEL_PROCESS_RATIO.SKILL_LEVEL ASC";

                DatabaseAccessor databaseAccesor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                // Get a SqlStringCommand
                DatabaseCommand databaseCommand = databaseAccesor.GetSqlStringCommand(query);
                databaseAccesor.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccesor.AddInParameter(databaseCommand, "@RatioType", System.Data.DbType.Int16, ratioType);

                using (DatabaseReader databaseReader = databaseAccesor.ExecuteReader(databaseCommand))
                {
                    // hasRecord tracks whether the reader is on a row. minRatioId stays true
                    // unless the first row has level -1, and skillLevelId holds the level of the
                    // current row.
                    bool hasRecord = false;
                    bool minRatioId = true;
                    short skillLevelId = 0;

                    // Only the first row is checked for level -1. When it has that level, it is
                    // the single entry returned: with minRatioId false, the loop and both padding
                    // branches below are skipped.
                    if (databaseReader.Read())
                    {
                        hasRecord = true;
                        skillLevelId = Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        if (skillLevelId == -1)
                        {
                            minRatioId = false;

                            skillLevelProcessRatio = new SkillLevelProcessRatio();
                            skillLevelProcessRatio.SkillLevel = skillLevelId;
                            skillLevelProcessRatio.RatioType = Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            skillLevelProcessRatio.Value = Convert.ToDouble(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            skillLevelProcessRatio.LastModifiedDateTime = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            skillLevelProcessRatioCollection.Add(skillLevelProcessRatio);
                        }
                    }

                    // skillLevel counts the last level already placed in the collection, starting
                    // from 0 so that level 1 is the first expected.
                    int skillLevel = 0;

                    // The loop starts on the row already read above, so it reads column 0 again
                    // instead of calling Read first.
                    while (hasRecord && minRatioId)
                    {
                        skillLevelId = Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);

                        // A gap exists when the current row's level is more than one above the
                        // last level placed.
                        if (skillLevelId > (skillLevel + 1))
                        {
                            // Each missing level gets a placeholder entry with value 0 and the
                            // current time. For example, rows at levels 2 and 5 give the sequence
                            // 1 (filled), 2 (row), 3 and 4 (filled), 5 (row). skillLevel ends this
                            // loop at skillLevelId - 1.
                            for (; skillLevelId > (skillLevel + 1); skillLevel++)
                            {
                                short tempSkillLevel = Convert.ToInt16(skillLevel + 1);
                                short tempRatioType = Convert.ToInt16(ratioType);
                                double value = Convert.ToDouble((double)0);
                                DateTime date = DateTime.Now;

                                skillLevelProcessRatio = new SkillLevelProcessRatio();
                                skillLevelProcessRatio.SkillLevel = tempSkillLevel;
                                skillLevelProcessRatio.RatioType = tempRatioType;
                                skillLevelProcessRatio.Value = value;
                                skillLevelProcessRatio.LastModifiedDateTime = date;
                                skillLevelProcessRatioCollection.Add(skillLevelProcessRatio);
                            }

                            // After the gap is filled, the real row is added at its own level.
                            skillLevelProcessRatio = new SkillLevelProcessRatio();
                            skillLevelProcessRatio.SkillLevel = skillLevelId;
                            skillLevelProcessRatio.RatioType = Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            skillLevelProcessRatio.Value = Convert.ToDouble(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            skillLevelProcessRatio.LastModifiedDateTime = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            skillLevelProcessRatioCollection.Add(skillLevelProcessRatio);
                        }
                        else
                        {
                            // With no gap, the row is added as read.
                            skillLevelProcessRatio = new SkillLevelProcessRatio();
                            skillLevelProcessRatio.SkillLevel = skillLevelId;
                            skillLevelProcessRatio.RatioType = Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            skillLevelProcessRatio.Value = Convert.ToDouble(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            skillLevelProcessRatio.LastModifiedDateTime = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            skillLevelProcessRatioCollection.Add(skillLevelProcessRatio);
                        }
                        
                        // The reader advances at the end of each pass. skillLevel then moves up by
                        // one, because the row just added occupies the next level.
                        hasRecord = databaseReader.Read();
                        skillLevel++;
                    }

                    // For ratio type 0 with no -1 row, a single level -1 entry with value 0 is
                    // appended. No padding up to the maximum level is done in this case. With no
                    // rows at all and ratio type 0, this entry is the whole result.
                    if (minRatioId && ratioType == 0)
                    {   // Minium Ratio not found , Adding 0 to collection.
                        short minSkillLevel = Convert.ToInt16(-1);
                        skillLevelProcessRatio = new SkillLevelProcessRatio();
                        skillLevelProcessRatio.SkillLevel = minSkillLevel;
                        skillLevelProcessRatio.RatioType = ratioType;
                        skillLevelProcessRatio.Value = Convert.ToDouble((double)0);
                        skillLevelProcessRatio.LastModifiedDateTime = DateTime.Now;
                        skillLevelProcessRatioCollection.Add(skillLevelProcessRatio);
                    }
                    else
                    {
                        // For other ratio types, the collection is padded with zero-value entries
                        // up to SkillLevelType.Maximum. For example, if the last row read was
                        // level 3, levels 4 through Maximum are added. With no rows at all, levels
                        // 1 through Maximum are all zero entries.
                        while (minRatioId && skillLevel < (int)SkillLevelType.Maximum)
                        {   // If the data from the database is less than max result from the query
                            // Create an empty collection, so the caller gets back the
                            // exact number of records requested
                            short tempSkillLevel = Convert.ToInt16(skillLevel + 1);
                            short tempskillType = Convert.ToInt16(ratioType);
                            double tempvalue = Convert.ToDouble((double)0);
                            DateTime tempDate = DateTime.Now;

                            skillLevelProcessRatio = new SkillLevelProcessRatio();
                            skillLevelProcessRatio.SkillLevel = tempSkillLevel;
                            skillLevelProcessRatio.RatioType = tempskillType;
                            skillLevelProcessRatio.Value = tempvalue;
                            skillLevelProcessRatio.LastModifiedDateTime = tempDate;
                            skillLevelProcessRatioCollection.Add(skillLevelProcessRatio);
                            skillLevel++;
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is wrapped here; exceptions raised by the range check pass out
                // unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.PersistencyStoreException, ex);
            }
            return skillLevelProcessRatioCollection;
        }
        

        /// <summary>
        /// Checks whether resource assigned to category is in administrator group
        /// </summary>
        /// <param name="sessionId">Resource session identifier.</param>        
        /// <returns>
        /// True if resource is member of Administrator group 
        /// False otherwise
        /// </returns>
        public Boolean IsResourceInAdministratorGroup(String sessionId)
        {
            Int32 count = 0;
            String query = string.Empty;
            bool isAdmin = false;
            String paramResourceId = string.Empty;

            // The session is validated through the user repository before any query. A null or
            // invalid session raises an InvalidSessionException system exception outside the try
            // block, so it is not rewrapped as a persistence error.
            IUserRepository userWorkClientManager = RepositoryFactory.CreateUserRepository();
            Session session = userWorkClientManager.ValidateSession(new Core.Model.Users.SessionSummary(sessionId));

            if (session == null || session.IsValid == false)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InvalidSessionException, new UserException());
            }

            // The resource checked is the session's own resource, not one chosen by the caller.
            paramResourceId = session.ResourceId;

            try
            {
                DatabaseAccessor databaseAccesor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                // The query counts memberships of this resource in any group whose name,
                // upper-cased, is ADMINISTRATORS. WITH (NOLOCK) is a SQL Server table hint that
                // reads without shared locks, so uncommitted changes can be counted.
                query = @"SELECT COUNT(Member_Resource_ID)
                    FROM GROUP_MEMBERS WITH (NOLOCK)
                    WHERE GROUP_RESOURCE_ID IN
                    (SELECT RESOURCE_ID FROM AW_RESOURCE WHERE UPPER(RESOURCE_NAME) = 'ADMINISTRATORS')
                    AND MEMBER_RESOURCE_ID = @paramResourceId";


                DatabaseCommand databaseCommand = databaseAccesor.GetSqlStringCommand(query);
                databaseAccesor.AddInParameter(databaseCommand, "@paramResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(paramResourceId));


                using (DatabaseReader databaseReader = databaseAccesor.ExecuteReader(databaseCommand))
                {
                    // COUNT yields one row. The loop keeps the last value read, and count stays 0
                    // if no row comes back.
                    while (databaseReader.Read())
                    {
                        count = Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }

                // Any count above zero means the resource is a member.
                if (count == 0)
                {
                    isAdmin = false;
                }
                else
                {
                    isAdmin = true;
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PersistencyStoreException, ex);
            }

            return isAdmin;
        }


        /// <summary>
        /// Retrieve the resources for the given Category
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="categoryId">Category Identifier</param>
        /// <param name="groupId">Group Identifier</param>
        /// <returns>Resource Collection</returns>
        public ResourceCollection GetResourcesForCategory(String sessionId, string categoryId, string groupId)
        {
            ResourceCollection resourceCollection = new ResourceCollection();

            try
            {
                // GetResourcesData supplies the reader for the session and category, with -1 as
                // its third argument. Only columns 0, 1, 2 and 6 are read here.
                using (DatabaseReader databaseReader = this.GetResourcesData(sessionId, categoryId, -1))
                {
                    while (databaseReader.Read())
                    {
                        Resource resource = new Resource();

                        resource.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        // The name is trimmed at both ends here, unlike the TrimEnd used by the
                        // other methods.
                        resource.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        resource.Identity.ResourceType = (ResourceType)Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        resource.Server = new Core.Model.Server.ServerIdentity();
                        // Column 6 holds the server id, stored as bytes and converted to a string
                        // for a new ServerIdentity.
                        resource.Server.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(6));

                        resourceCollection.Add(resource);
                    }

                    // for each resource get their group
                    foreach (Resource resource in resourceCollection)
                    {
                        resource.GroupId = new ResourceIdentity();
                        // A resource with no matching group row gets an empty string as its group
                        // id.
                        resource.GroupId.Id = this.GetGroupForResource(resource.Identity.Id);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PersistencyStoreException, ex);
            }

            return resourceCollection;
        }

        /// <summary>
        /// Gets the resource's group.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <returns>The group identifier</returns>
        public string GetGroupForResource(string resourceId)
        {
            string groupId = String.Empty;
            String query = string.Empty;

            try
            {
                DatabaseAccessor databaseAccesor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                // Only design-membership rows whose GROUP_RESOURCE_ID equals their
                // SOURCE_RESOURCE_ID count. The NOLOCK hint reads without shared locks.
                query = @"SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS_DESIGN WITH (NOLOCK) WHERE
							MEMBER_RESOURCE_ID = @ResourceID AND GROUP_RESOURCE_ID = SOURCE_RESOURCE_ID";

                DatabaseCommand databaseCommand = databaseAccesor.GetSqlStringCommand(query);
                databaseAccesor.AddInParameter(databaseCommand, "@ResourceID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                using (DatabaseReader databaseReader = databaseAccesor.ExecuteReader(databaseCommand))
                {
                    // If several rows match, the last non-null group id read wins. With no rows,
                    // the empty string from the start is returned.
                    while (databaseReader.Read())
                    {
                        if (!databaseReader.IsDBNull(0))
                        {
                            groupId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PersistencyStoreException, ex);
            }

            return groupId;
        }

        /// <summary>
        /// Gets the resources email addresses.
        /// </summary>
        /// <param name="resources">The resources.</param>
        /// <returns>Resources with email address Collection</returns>
        public ResourceIdentityCollection GetResourcesEmailAddresses(ResourceIdentityCollection resources)
        {
            // The validator rejects a null collection, so the null test below only matters for an
            // empty one. An empty input returns null rather than an empty collection.
            ArgumentValidator.ValidateForNotNull("resources", resources);

            if ((resources == null) || (resources.Count == 0))
            {
                return null;
            }

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                // Build query like
                // "SELECT RESOURCE_ID, EMAIL_ADDRESS, RESOURCE_NAME, RESOURCE_TYPE
                // FROM AW_RESOURCE
                // WHERE RESOURCE_ID IN ( @ResourceId0,
                //                        @ResourceId1,
                //                        @ResourceId2)";
                String query = "SELECT	RESOURCE_ID, EMAIL_ADDRESS, RESOURCE_NAME, RESOURCE_TYPE \n" +
                                "FROM	AW_RESOURCE\n" +
                                "WHERE	RESOURCE_ID IN  ( ";

                // One numbered parameter is added to the IN list for each input resource. For
                // example, three resources give "IN (  @ResourceId0, @ResourceId1, @ResourceId2)".
                // Only the first name is written without a leading comma.
                Int32 parameterCounter = 0;

                for (parameterCounter = 0; parameterCounter < resources.Count; parameterCounter++)
                {
                    if (parameterCounter == 0)
                    {
                        query += " @ResourceId" + String.Format(CultureInfo.InvariantCulture, "{0}", parameterCounter);
                    }
                    else
                    {
                        query += ", @ResourceId" + String.Format(CultureInfo.InvariantCulture, "{0}", parameterCounter);
                    }
                }

                query += ")";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

                // Convert input parameters into database parameters
                parameterCounter = 0;

                // Parameters are bound in the same enumeration order as the placeholders, so
                // @ResourceIdN carries the Nth input id.
                foreach (ResourceIdentity resource in resources)
                {
                    databaseAccessor.AddInParameter(databaseCommand,
                        "@ResourceId" + String.Format(CultureInfo.InvariantCulture, "{0}", parameterCounter),
                        System.Data.DbType.Binary,
                        BinaryConverter.ConvertStringToByte(resource.Id));
                    parameterCounter++;
                }

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        ResourceIdentity identityOutput = new ResourceIdentity();
                        identityOutput.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        identityOutput.Name = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture).TrimEnd();
                        identityOutput.ResourceType = (ResourceType)Convert.ToInt16(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        // A null email address becomes an empty string; a stored address is
                        // trimmed at both ends.
                        if (databaseReader.IsDBNull(1))
                        {
                            identityOutput.EmailAddress = String.Empty;
                        }
                        else
                        {
                            identityOutput.EmailAddress = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        }

                        // Each returned row updates every input identity whose Id matches,
                        // ignoring case, so duplicate inputs are all filled. Inputs with no
                        // matching row keep their existing values. The caller's own objects are
                        // changed in place.
                        foreach (ResourceIdentity identity in resources)
                        {
                            if (String.Compare(identity.Id, identityOutput.Id, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                identity.EmailAddress = identityOutput.EmailAddress;
                                identity.Name = identityOutput.Name;
                                identity.ResourceType = identityOutput.ResourceType;
                            }
                        }
                    }
                }

                // The same collection that was passed in is returned, now updated with the values
                // read.
                return resources;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PersistencyStoreException, ex);
            }
        }

        /// <summary>
        /// Gets the current auto allocation load for each available resource
        /// </summary>
        /// <param name="fromDate">From Activity Performer's StartDate</param>
        /// <param name="toDate">To Activity Performer's StartDate</param>
        /// <returns>
        /// AutoAllocationDetails Collection
        /// </returns>
        public AutoAllocationDetailsCollection GetAutoAllocationResourcesBetweenDates(DateTime fromDate, DateTime toDate)
        {
            try
            {
                // Equal dates are accepted. Only a fromDate later than toDate raises an
                // InvalidDateRange user exception.
                if (fromDate > toDate)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidDateRange, null);
                }

                // The internal method runs the query, and a DbException raised inside it is
                // wrapped by the catch below.
                return GetAutoAllocationResourcesBetweenDatesInternal(fromDate, toDate);
            }
            catch (DbException exm)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PersistencyStoreException, exm);
            }
        }

        #endregion
    }
}
