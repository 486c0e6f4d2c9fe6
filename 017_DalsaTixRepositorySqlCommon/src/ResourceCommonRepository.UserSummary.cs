/*
 * Reads resource and user records from the main SQL Server database for sign-in checks and
 * resource lookups. Each public method validates its argument and builds a fresh DatabaseAccessor
 * on MainDBConnectionString. It then runs one parameterized SQL text command and maps the reader's
 * columns by position into UserSummary, ResourceSummary or identity objects. Resource ids travel
 * as strings and go through BinaryConverter to and from the binary RESOURCE_ID columns. Nothing is
 * shared between calls, and a DbException is rewrapped through ExceptionHandler with
 * ErrorCode.FailedToRetrieveUser while other exceptions pass through unchanged.
 */
using System;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Server;
using DalsaTix.Common.Database;
using System.Data;
using System.Data.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Categories;
using System.Globalization;



namespace DalsaTix.Repository.SqlCommon
{
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        /// <summary>
        /// Gets the user summary.
        /// </summary>
        /// <param name="userIdentity">The user identity.</param>
        /// <exception cref="System.ArgumentNullException">userIdentity</exception>
        /// <exception cref="DatabaseException"></exception>
        public UserSummary GetUserSummary(UserIdentity userIdentity)
        {
            // Rejects a null identity before any connection is made, because UserId is
            // dereferenced below without further checks.
            ArgumentValidator.ValidateForNotNull("userIdentityWithPassword", userIdentity);
            try
            {
                // A new accessor is built per call, so nothing is cached between lookups, and SQL
                // Server is fixed as the database type.
                var Database = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                // The inner join keeps only resources that have an NT_RESOURCE row with the given
                // NT name, so a resource with no NT login is never found here. The mapping below
                // reads these columns by position 0 to 10, so their order must stay in step with
                // it.
                string sqlCommand = @"SELECT AW_RESOURCE.RESOURCE_ID, RESOURCE_NAME, PASSWORD, RESOURCE_TYPE,IS_LOCKED_OUT, FAILED_LOGON_ATTEMPTS, LOCKED_OUT_DATETIME, START_DATE, END_DATE, CHANGE_PASSWORD_ON_NEXT_LOGON, PASSCODE_VERIFIED_DATETIME FROM AW_RESOURCE,
                             NT_RESOURCE WHERE AW_RESOURCE.RESOURCE_ID = NT_RESOURCE.RESOURCE_ID AND NT_RESOURCE.NT_NAME = @NTNAME";

                DatabaseCommand dbCommand = Database.GetSqlStringCommand(sqlCommand);
                // The NT name is sent upper-cased with the invariant culture, so a caller passing
                // 'corp\abc' queries for 'CORP\ABC' whatever casing it used.
                Database.AddInParameter(dbCommand, "@NTNAME", DbType.String, userIdentity.UserId.ToString().ToUpper(CultureInfo.InvariantCulture));
                // Stays null when no row matches, and the caller then receives null.
                UserSummary userSummary = null;
                using (var dataReader = Database.ExecuteReader(dbCommand))
                {
                    // Each row replaces userSummary with a new object, so when several NT_RESOURCE
                    // rows match, only the last row read decides the result.
                    while (dataReader.Read())
                    {
                        userSummary = new UserSummary();
                        // A row with a null RESOURCE_ID still leaves a new, empty UserSummary in
                        // place, with no identities and IsActive not set.
                        if (!dataReader.IsDBNull(0))
                        {
                            userSummary.ResourceIdentity = new ResourceIdentity();
                            userSummary.UserIdentityWithPassword = new UserIdentityWithPassword();
                            // The binary id is turned into its string form through
                            // BinaryConverter, and the cast expects the column value to be a byte
                            // array.
                            userSummary.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                            userSummary.ResourceIdentity.Name = Convert.ToString((object)dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                            // A null, empty or whitespace-only password becomes string.Empty, and
                            // any other value is trimmed. For example, '  ' gives '' and ' abc '
                            // gives 'abc'.
                            userSummary.UserIdentityWithPassword.Password = string.IsNullOrWhiteSpace(Convert.ToString((object)dataReader.GetColumnValue(2), CultureInfo.InvariantCulture)) ? string.Empty : Convert.ToString((object)dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                            // RESOURCE_TYPE is read as a 16-bit number and cast straight to
                            // ResourceType, with no check that the value is a defined member.
                            userSummary.ResourceIdentity.ResourceType = (ResourceType)Convert.ToInt16((object)dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            userSummary.IsLockedOut = Convert.ToBoolean((object)dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                            userSummary.FailedLogonAttempts = Convert.ToInt16((object)dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                            // LOCKED_OUT_DATETIME may be null, and the property then keeps
                            // whatever default UserSummary gives it.
                            if (dataReader.GetColumnValue(6) != DBNull.Value)
                                userSummary.LockedOutDateTime = Convert.ToDateTime(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                            // Start and end dates are held locally only for the activity test at
                            // the end of the row and are not stored on the summary.
                            DateTime? startDate = null;
                            DateTime? endDate = null;
                            if (dataReader.GetColumnValue(7) != DBNull.Value)
                                startDate = Convert.ToDateTime(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                            if (dataReader.GetColumnValue(8) != DBNull.Value)
                                endDate = Convert.ToDateTime(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                            userSummary.ChangePasswordOnNextLogon = Convert.ToBoolean((object)dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                            if (dataReader.GetColumnValue(10) != DBNull.Value)
                                userSummary.PasscodeVerifiedDateTime = Convert.ToDateTime(dataReader.GetColumnValue(10), CultureInfo.InvariantCulture);

                            // The activity window is tested against local time. A start date after
                            // now or an end date before now skips to the next row with IsActive
                            // left unset, although the summary already holds every field read. For
                            // example, START_DATE tomorrow with a null END_DATE yields a filled
                            // summary without IsActive, while two null dates yield IsActive true.
                            if (startDate != null && DateTime.Now < startDate)
                                continue;
                            if (endDate != null && DateTime.Now > endDate)
                                continue;
                            // Reached only when the current time lies inside the optional
                            // start/end window.
                            userSummary.IsActive = true;
                        }
                    }
                }
                return userSummary;
            }
            catch (DbException ex)
            {
                // Only DbException is translated here, so cast and conversion errors from the
                // mapping above are not caught.
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetrieveUser, ex);
            }
        }

        /// <summary>
        /// Gets the user summary for resource.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <exception cref="System.ArgumentNullException">resourceIdentity</exception>
        /// <exception cref="DatabaseException"></exception>
        public UserSummary GetUserSummaryForResource(ResourceIdentity resourceIdentity)
        {
            // Only null is checked here, and the Id goes straight to BinaryConverter below.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            try
            {
                var Database = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                // Uses the same column list and positions as GetUserSummary but filters
                // AW_RESOURCE alone by binary RESOURCE_ID, so resources without an NT_RESOURCE row
                // are found too.
                string sqlCommand = @"SELECT AW_RESOURCE.RESOURCE_ID, RESOURCE_NAME, PASSWORD, RESOURCE_TYPE,IS_LOCKED_OUT, FAILED_LOGON_ATTEMPTS, LOCKED_OUT_DATETIME, START_DATE, END_DATE, CHANGE_PASSWORD_ON_NEXT_LOGON, PASSCODE_VERIFIED_DATETIME FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId";

                DatabaseCommand dbCommand = Database.GetSqlStringCommand(sqlCommand);
                // The string Id is converted to bytes to match the binary RESOURCE_ID column.
                Database.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id.ToString()));
                UserSummary userSummary = null;
                using (var dataReader = Database.ExecuteReader(dbCommand))
                {
                    // If no row has this RESOURCE_ID the loop never runs and null is returned, and
                    // if rows repeat, the last one read wins.
                    while (dataReader.Read())
                    {
                        userSummary = new UserSummary();
                        if (!dataReader.IsDBNull(0))
                        {
                            userSummary.ResourceIdentity = new ResourceIdentity();
                            userSummary.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                            userSummary.ResourceIdentity.Name = Convert.ToString((object)dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                            userSummary.UserIdentityWithPassword = new UserIdentityWithPassword();
                            // The password is trimmed as it is read, without the
                            // whitespace-to-empty step that GetUserSummary applies.
                            userSummary.UserIdentityWithPassword.Password = Convert.ToString((object)dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                            userSummary.ResourceIdentity.ResourceType = (ResourceType)Convert.ToInt16((object)dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            userSummary.IsLockedOut = Convert.ToBoolean((object)dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                            userSummary.FailedLogonAttempts = Convert.ToInt16((object)dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                            if (dataReader.GetColumnValue(6) != DBNull.Value)
                                userSummary.LockedOutDateTime = Convert.ToDateTime(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                            DateTime? startDate = null;
                            DateTime? endDate = null;
                            if (dataReader.GetColumnValue(7) != DBNull.Value)
                                startDate = Convert.ToDateTime(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                            if (dataReader.GetColumnValue(8) != DBNull.Value)
                                endDate = Convert.ToDateTime(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                            userSummary.ChangePasswordOnNextLogon = Convert.ToBoolean((object)dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                            if (dataReader.GetColumnValue(10) != DBNull.Value)
                                userSummary.PasscodeVerifiedDateTime = Convert.ToDateTime(dataReader.GetColumnValue(10), CultureInfo.InvariantCulture);

                            // Applies the same local-time window test as GetUserSummary, so
                            // outside START_DATE..END_DATE the summary comes back with IsActive
                            // not set to true.
                            if (startDate != null && DateTime.Now < startDate)
                                continue;
                            if (endDate != null && DateTime.Now > endDate)
                                continue;
                            userSummary.IsActive = true;
                        }
                    }
                }
                return userSummary;
            }
            catch (DbException ex)
            {
                // A DbException is wrapped with the same FailedToRetrieveUser code used throughout
                // this class.
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetrieveUser, ex);
            }
        }

        /// <summary>
        /// Determines whether [is resource locked] [the specified resource identity].
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>
        ///   <c>true</c> if [is resource locked] [the specified resource identity]; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">resourceIdentity</exception>
        /// <exception cref="DatabaseException"></exception>
        public bool IsResourceLocked(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            // Defaults to false, which is also the result when no row has the given RESOURCE_ID.
            bool isResourceLocked = false;
            try
            {
                var Database = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                // Reads only the lock flag rather than the full user row.
                string sqlCommand = @"SELECT IS_LOCKED_OUT FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId";

                DatabaseCommand dbCommand = Database.GetSqlStringCommand(sqlCommand);
                Database.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                using (var dataReader = Database.ExecuteReader(dbCommand))
                {
                    // Only the first row is read.
                    if (dataReader.Read())
                    {
                        // The flag goes through Convert.ToBoolean, so a bit value of 1 gives true
                        // and 0 gives false.
                        isResourceLocked = Convert.ToBoolean((object)dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
                return isResourceLocked;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetrieveUser, ex);
            }
        }

        /// <summary>
        /// Gets all resources having passwords.
        /// </summary>
        /// <exception cref="DatabaseException"></exception>
        public UserSummaryCollection GetAllResourcesHavingPasswords()
        {
            // The collection is created before the query, so the caller gets an empty collection,
            // never null, when no resource has a password.
            UserSummaryCollection resourcesHavingPasswordsCollection = new UserSummaryCollection();
            try
            {
                var Database = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                // Only rows whose PASSWORD is not NULL come back, and an empty-string password
                // still qualifies.
                string sqlCommand = @"SELECT RESOURCE_ID, RESOURCE_NAME, PASSWORD, RESOURCE_TYPE FROM AW_RESOURCE WHERE PASSWORD IS NOT NULL";

                DatabaseCommand dbCommand = Database.GetSqlStringCommand(sqlCommand);
                UserSummary userSummary = null;
                using (var dataReader = Database.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        // A new object is made per row, and a row with a null RESOURCE_ID is
                        // dropped rather than added.
                        userSummary = new UserSummary();
                        if (!dataReader.IsDBNull(0))
                        {
                            userSummary.ResourceIdentity = new ResourceIdentity();
                            userSummary.UserIdentityWithPassword = new UserIdentityWithPassword();
                            userSummary.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                            userSummary.ResourceIdentity.Name = Convert.ToString((object)dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                            // The password is trimmed, and the NOT NULL filter means a stored
                            // value is present here.
                            userSummary.UserIdentityWithPassword.Password = Convert.ToString((object)dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                            userSummary.ResourceIdentity.ResourceType = (ResourceType)Convert.ToInt16((object)dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            // Only id, name, password and type are filled for these summaries,
                            // while the lock, date and activity fields stay unset.
                            resourcesHavingPasswordsCollection.Add(userSummary);
                        }
                    }
                }
                return resourcesHavingPasswordsCollection;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetrieveUser, ex);
            }
        }

        /// <summary>
        /// Gets the resources with change password on next log on.
        /// </summary>
        /// <exception cref="DatabaseException"></exception>
        public ResourceIdentityCollection GetResourcesWithChangePasswordOnNextLogOn()
        {
            // Created up front, so an empty collection is returned when no resource is flagged.
            ResourceIdentityCollection resourceIdentityCollection = new ResourceIdentityCollection();
            try
            {
                var Database = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                // TOP 5 has no ORDER BY, so at most five flagged resources are returned and SQL
                // Server picks which ones. When more than five are flagged, repeated calls may
                // return different sets.
                string sqlCommand = @"SELECT TOP 5 RESOURCE_ID, RESOURCE_NAME FROM AW_RESOURCE WHERE CHANGE_PASSWORD_ON_NEXT_LOGON = 1";

                DatabaseCommand dbCommand = Database.GetSqlStringCommand(sqlCommand);
                ResourceIdentity resourceSummary = null;
                using (var dataReader = Database.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        resourceSummary = new ResourceIdentity();
                        // Rows with a null id are skipped, so the collection can hold fewer than
                        // five entries.
                        if (!dataReader.IsDBNull(0))
                        {
                            resourceSummary.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                            // The name is trimmed at both ends here, unlike the TrimEnd used by
                            // the summary lookups.
                            resourceSummary.Name = Convert.ToString((object)dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                            resourceIdentityCollection.Add(resourceSummary);
                        }
                    }
                }
                return resourceIdentityCollection;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetrieveUser, ex);
            }
        }

        /// <summary>
        /// Gets the resource members of role.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <exception cref="DatabaseException"></exception>
        /// <exception cref="System.ArgumentNullException"></exception>
        public ResourceSummaryCollection GetResourceMembersOfRole(ResourceIdentity resourceIdentity)
        {
            // Both a null identity and a null or empty Id are rejected before the query runs.
            ArgumentValidator.ValidateForNotNull("Resource Identity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);
            try
            {
                // The subquery collects members of the group whose id is @GroupResourceId, and
                // NOLOCK reads GROUP_MEMBERS without shared locks, so uncommitted membership
                // changes can show up. The LEFT OUTER JOIN keeps members with no NT_RESOURCE row,
                // and a member with several NT_RESOURCE rows appears once per row. Results are
                // sorted by RESOURCE_NAME.
                string sqlCommand = @"SELECT	AW_RESOURCE.RESOURCE_ID,RESOURCE_NAME,RESOURCE_TYPE,AW_RESOURCE.CATEGORY_ID,AW_RESOURCE.SECURITY_LEVEL,
	                        AW_RESOURCE.SKILL_LEVEL_MAX,AW_RESOURCE.SKILL_LEVEL_MIN,NT_RESOURCE.NT_NAME
                            FROM AW_RESOURCE LEFT OUTER JOIN NT_RESOURCE ON AW_RESOURCE.RESOURCE_ID = NT_RESOURCE.RESOURCE_ID
                            WHERE AW_RESOURCE.RESOURCE_ID IN
                            (SELECT MEMBER_RESOURCE_ID FROM GROUP_MEMBERS WITH (NOLOCK) WHERE GROUP_RESOURCE_ID = @GroupResourceId)
                            ORDER BY AW_RESOURCE.RESOURCE_NAME";

                ResourceSummaryCollection resourceCollection = new ResourceSummaryCollection();
                var Database = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = Database.GetSqlStringCommand(sqlCommand);
                Database.AddInParameter(dbCommand, "@GroupResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                using (var dataReader = Database.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        // Every row is added, and a null id or name is stored as string.Empty
                        // rather than skipping the row.
                        ResourceSummary resourceSummary = new ResourceSummary();
                        resourceSummary.Identity = new ResourceIdentity();
                        resourceSummary.Identity.Id = dataReader.IsDBNull(0) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        // TrimEnd removes only trailing padding and keeps any leading spaces in
                        // the name.
                        resourceSummary.Identity.Name = dataReader.IsDBNull(1) ? string.Empty : Convert.ToString((object)dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                        resourceCollection.Add(resourceSummary);
                    }
                }
                return resourceCollection;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetrieveUser, ex);
            }
        }

        /// <summary>
        /// Gets the resource summary.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <exception cref="System.ArgumentNullException">resourceIdentity</exception>
        /// <exception cref="DatabaseException"></exception>
        public ResourceSummary GetResourceSummary(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

            // The summary is built before the query with the caller's Id, so a summary is returned
            // even when no row matches.
            ResourceSummary resourceSummary = new ResourceSummary();
            resourceSummary.Identity = new ResourceIdentity();
            resourceSummary.Identity.Id = resourceIdentity.Id;
            // Columns are read by position 0 to 12. The CATEGORY join is outer, so a resource with
            // no category still returns a row, with null in columns 9 and 10.
            string sqlCommand = @"SELECT AW_RESOURCE.SKILL_LEVEL_MAX, AW_RESOURCE.SKILL_LEVEL_MIN,
                           AW_RESOURCE.SECURITY_LEVEL, AW_RESOURCE.RESOURCE_TYPE,
                           AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.MANAGERIAL_LEVEL,
                           AW_RESOURCE.SERVER_ID, AW_RESOURCE.EMAIL_ADDRESS,AW_RESOURCE.PROFILE_PICTURE_FILENAME,
                           CATEGORY.CATEGORY_ID, CATEGORY.NAME, AW_RESOURCE.START_DATE, AW_RESOURCE. END_DATE
			               FROM AW_RESOURCE
                           LEFT OUTER JOIN CATEGORY WITH (NOLOCK) ON CATEGORY.CATEGORY_ID = AW_RESOURCE.CATEGORY_ID                          
			               WHERE RESOURCE_ID = @ResourceId";
            try
            {
                var Database = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = Database.GetSqlStringCommand(sqlCommand);
                Database.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                using (var dataReader = Database.ExecuteReader(dbCommand))
                {
                    // Only the first row is mapped.
                    if (dataReader.Read())
                    {
                        // The skill, security, type, name and managerial columns are converted
                        // directly, while the server, email, picture, category and date columns
                        // are checked for null first.
                        resourceSummary.SkillLevelMax = Convert.ToInt32(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        resourceSummary.SkillLevelMin = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        resourceSummary.SecurityLevel = Convert.ToInt32(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        resourceSummary.Identity.ResourceType = (ResourceType)Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        resourceSummary.Identity.Name = Convert.ToString((object)dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).TrimEnd();
                        resourceSummary.ManagerialLevel = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        resourceSummary.Server = new ServerIdentity();
                        // A null SERVER_ID still yields a ServerIdentity object, but with an empty
                        // Id.
                        resourceSummary.Server.Id = dataReader.IsDBNull(6) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(6));
                        resourceSummary.EmailAddress = dataReader.IsDBNull(7) ? string.Empty : Convert.ToString((object)dataReader.GetColumnValue(7), CultureInfo.InvariantCulture).TrimEnd();
                        resourceSummary.ProfilePictureName = dataReader.IsDBNull(8) ? string.Empty : Convert.ToString((object)dataReader.GetColumnValue(8), CultureInfo.InvariantCulture).TrimEnd();
                        // Category is created only when CATEGORY_ID is present, so it can stay
                        // null for a resource without a category, and a missing category name
                        // becomes string.Empty.
                        if (!dataReader.IsDBNull(9))
                        {
                            if (resourceSummary.Category == null)
                            {
                                resourceSummary.Category = new CategoryIdentity();
                            }
                            resourceSummary.Category.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(9));
                            resourceSummary.Category.Name = dataReader.IsDBNull(10) ? string.Empty : Convert.ToString((object)dataReader.GetColumnValue(10), CultureInfo.InvariantCulture).TrimEnd();
                        }

                        // Start and end dates are set only when their columns are not null.
                        if (!dataReader.IsDBNull(11))
                            resourceSummary.StartDate = Convert.ToDateTime(dataReader.GetColumnValue(11), CultureInfo.InvariantCulture);

                        if (!dataReader.IsDBNull(12))
                            resourceSummary.EndDate = Convert.ToDateTime(dataReader.GetColumnValue(12), CultureInfo.InvariantCulture);

                    }
                }
                // An empty name, which the summary has when no row was read, is replaced with
                // 'Unknown', and the user lookup below is then skipped. For example, an Id with no
                // matching row returns a summary carrying that Id and the Name 'Unknown'.
                if (string.IsNullOrEmpty(resourceSummary.Identity.Name)) { resourceSummary.Identity.Name = "Unknown"; }
                else if (resourceSummary != null)
                {
                    // For user or desktop-client resources, the identity is passed to this class's
                    // GetResourceIdentity with both flags false, and its UserId is then copied
                    // onto the summary.
                    if (resourceSummary.ResourceType == (short)ResourceType.User || resourceSummary.ResourceType == (short)ResourceType.DesktopClient)
                    {
                        this.GetResourceIdentity(resourceSummary.Identity, false, false);
                        resourceIdentity = resourceSummary.Identity;
                        resourceSummary.UserId = resourceIdentity.UserId;
                    }

                }

            }
            catch (DbException ex)
            {
                // Only database errors are rewrapped, so conversion errors from the mapping above
                // reach the caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetrieveUser, ex);

            }
            // Returned after the try, so the 'Unknown' fallback and the user lookup both apply
            // before the caller sees the summary.
            return resourceSummary;
        }

        /// <summary>
        /// Gets the name of the resource.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <exception cref="System.ArgumentNullException">resourceIdentity</exception>
        /// <exception cref="DatabaseException"></exception>
        public string GetResourceName(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

            string name = string.Empty;
            // NOLOCK lets the read go ahead without waiting on locks held by other transactions,
            // so it may see uncommitted data.
            string sqlCommand = @"SELECT RESOURCE_NAME FROM AW_RESOURCE WITH (NOLOCK) WHERE RESOURCE_ID = @ResourceId";
            try
            {
                var Database = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = Database.GetSqlStringCommand(sqlCommand);
                Database.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                // ExecuteScalar takes the first column of the first row. If that gives null,
                // Convert.ToString returns an empty string, so an unknown Id yields '' rather than
                // an error, and there is no 'Unknown' fallback here as in GetResourceSummary.
                // Trailing padding is removed.
                name = Convert.ToString((object)Database.ExecuteScalar(dbCommand), CultureInfo.InvariantCulture).TrimEnd();
            }
            catch (DbException ex)
            {
                // Only database errors are wrapped with FailedToRetrieveUser, as in the other
                // lookups.
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetrieveUser, ex);

            }
            return name;
        }
    }
}
