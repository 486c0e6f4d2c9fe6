/*
 * Looks up supervisors, working groups and logged-on sessions for resources by running
 * parameterised SQL against the main database and, for one session check, the Process Intelligence
 * database. Each method builds its own DatabaseAccessor and binds string ids as binary parameters
 * through BinaryConverter. Binary columns that come back are turned back into strings, and text is
 * trimmed. Single lookups read only the first row, while the supervisor lists loop over every row
 * into a SubordinateCollection. The methods share no state beyond the base class connection
 * strings, and one lookup calls GetResourceNameUsingId to fill in a name. Database failures are
 * rethrown as system exceptions with ErrorCode.Database; some methods wrap every exception and
 * others wrap only DbException.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Users;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Common SQL repository layer class for Resource
    /// </summary>
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        /// <summary>
        /// This function returns the working group for the resource specified in the arguement
        /// </summary>
        /// <param name="resourceId">Resource Id for which working group is to be retreived</param>
        /// <returns>Valid Working Group identity else an identity without Id</returns>
        public ResourceIdentity GetWorkingGroupForResource(string resourceId)
        {
            // Empty or null ids are rejected here, before any connection is opened.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId);

            // The identity is created up front, so a resource without a working group gives back
            // an identity with no Id rather than null.
            ResourceIdentity resourceIdentity = new ResourceIdentity();

            // RES2 is a second copy of the resource table and supplies the working group's name;
            // the LEFT OUTER JOIN keeps the row even when the group id matches no resource, and
            // the IS NOT NULL filter means a resource without a group returns no row at all.
            string commandText = "SELECT RES1.WORKING_GROUP_ID, RES2.RESOURCE_NAME " +
                            "FROM AW_RESOURCE RES1 WITH (NOLOCK) LEFT OUTER JOIN AW_RESOURCE RES2 WITH (NOLOCK) ON RES2.RESOURCE_ID = RES1.WORKING_GROUP_ID " +
                            "WHERE RES1.RESOURCE_ID = @ResourceId " +
                            "AND RES1.WORKING_GROUP_ID IS NOT NULL";

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);
                // Resource ids are held as strings in the model but stored as binary, so the id is
                // converted before binding.
                dbAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is read; when there is none, the identity keeps its unset
                    // Id.
                    if (reader.Read())
                    {
                        resourceIdentity.Id = reader.IsDBNull(0) ? string.Empty :
                                 BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));

                        // The name is only read once a non-empty group id has been found.
                        if ((resourceIdentity.Id != null) && (resourceIdentity.Id.Length > 0))
                        {
                            resourceIdentity.Id = resourceIdentity.Id.Trim();
                            // When the join found no group row, the name column is DBNull, which
                            // Convert.ToString turns into an empty string; only trailing spaces
                            // are removed here.
                            resourceIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception, including cast and conversion failures while reading, is
                // reported as a database error.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }

            return resourceIdentity;
        }

        /// <summary>
        /// This function returns the Id of resource assigned as superior for the resource whose Id is specified in the arguement
        /// </summary>
        /// <param name="resourceId">Resource Id for which superior details is to be retreived</param>
        /// <param name="getName">To indicate whether we need to retrieve Resource Name or not.</param>
        /// <returns>Valid Resource Identity (SUPERVISOR); throws if the resource does not exist</returns>
        public ResourceIdentity GetResourceIdOfSupervisor(string resourceId, bool getName)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId);

            // Stays null until a row is read; the missing-row branch throws, so null is never
            // returned.
            ResourceIdentity resourceIdentity = null;

            string commandText = @"SELECT SUPERVISOR_ID FROM AW_RESOURCE WITH (NOLOCK) WHERE RESOURCE_ID = @ResourceId";

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // A missing row means the resource id does not exist, and the else branch
                    // throws InvalidResourceId; the catch below handles only DbException, so that
                    // user exception reaches the caller unwrapped.
                    if (reader.Read())
                    {
                        resourceIdentity = new ResourceIdentity();

                        // A resource that exists but has no supervisor gets an empty Id, not null.
                        resourceIdentity.Id = reader.IsDBNull(0) ? string.Empty :
                                 BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));

                        if ((resourceIdentity.Id != null) && (resourceIdentity.Id.Length > 0))
                        {
                            resourceIdentity.Id = resourceIdentity.Id.Trim();
                        }
                    }
                    else
                    {
                        //Invalid resource Id is specified
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidResourceId, null);
                    }

                    // The name is fetched by a separate lookup, only when the caller asks for it
                    // and a supervisor id was found; this runs while the reader is still open.
                    if (getName && !string.IsNullOrEmpty(resourceIdentity.Id))
                    {
                        resourceIdentity.Name = GetResourceNameUsingId(resourceIdentity.Id);
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is wrapped; other exceptions pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }

            return resourceIdentity;
        }

        /// <summary>
        /// This function returns the details of resource assigned as superior for the resource whose Id is specified in the arguement
        /// </summary>
        /// <param name="resourceId">Resource Id for which superior details is to be retreived</param>
        /// <returns>Valid Resource Identity (SUPERVISOR) else returns null if the resource does not exist</returns>
        public ResourceIdentity GetSupervisor(string resourceId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId);

            // Null is returned when the resource row does not exist, which differs from an
            // existing resource without a supervisor, which gets an empty Id.
            ResourceIdentity resourceIdentity = null;

            // The self-join reads the supervisor's name and type in one query; the LEFT OUTER JOIN
            // keeps the resource row when it has no supervisor.
            string commandText =
                               @"SELECT
                            RES1.SUPERVISOR_ID,
                            RES2.RESOURCE_NAME AS SUPERVISOR_NAME,
                            RES2.RESOURCE_TYPE AS SUPERVISOR_RESOURCE_TYPE
                            FROM
                            AW_RESOURCE RES1 WITH(NOLOCK)
                            LEFT OUTER JOIN AW_RESOURCE RES2 WITH(NOLOCK) ON RES2.RESOURCE_ID = RES1.SUPERVISOR_ID
                            WHERE RES1.RESOURCE_ID = @ResourceId";

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        resourceIdentity = new ResourceIdentity();

                        resourceIdentity.Id = reader.IsDBNull(0) ? string.Empty :
                                 BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        // Name and type stay at their defaults when there is no supervisor id.
                        if (!string.IsNullOrEmpty(resourceIdentity.Id))
                        {
                            resourceIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                            // RESOURCE_TYPE is read as a 16-bit number and cast straight to the
                            // ResourceType enum.
                            resourceIdentity.ResourceType = (ResourceType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // As in the working group lookup, any exception is reported as a database error.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }

            return resourceIdentity;
        }

        /// <summary>
        /// This function returns the Supervisors (a resource is automatically supervisor if in one of the categories it has Admin role)
        /// </summary>
        /// <param name="managerialLevel">Managerial Level of Supervisor from which the retrieval of supervisor has to be started</param>
        /// <returns>SubordinateCollection (Supervisors)</returns>
        public SubordinateCollection GetSupervisors(Int16 managerialLevel)
        {
            // The comma join with KNOWN_SERVERS drops any resource whose SERVER_ID has no matching
            // server. The level test is strictly less-than: with managerialLevel 5, users at
            // levels 0 to 4 are returned, sorted by name.
            string commandText = @"SELECT AW_RESOURCE.RESOURCE_ID ,
							AW_RESOURCE.RESOURCE_NAME,
							AW_RESOURCE.SERVER_ID,
							KNOWN_SERVERS.SERVER_NAME,
							AW_RESOURCE.MANAGERIAL_LEVEL
							FROM AW_RESOURCE , KNOWN_SERVERS
							WHERE AW_RESOURCE.RESOURCE_TYPE = @WorkerType
							AND AW_RESOURCE.RESOURCE_ID  <> @SystemResourceID
							AND KNOWN_SERVERS.SERVER_ID = AW_RESOURCE.SERVER_ID
							AND MANAGERIAL_LEVEL < @ManagerialLevel AND MANAGERIAL_LEVEL <> @IsSupervisor ORDER BY AW_RESOURCE.RESOURCE_NAME ";

            try
            {
                // One Subordinate is created per row; the variable is only reused to hold the next
                // new instance.
                DalsaTix.Core.Model.Resources.Subordinate resource = null;
                SubordinateCollection resourceCollection = new SubordinateCollection();

                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);
                // Only resources of the User type are considered; the enum value is bound as a
                // 32-bit integer.
                dbAccessor.AddInParameter(dbCommand, "@WorkerType", DbType.Int32, ResourceType.User);
                // One fixed resource id is always left out of the results.
                dbAccessor.AddInParameter(dbCommand, "@SystemResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte("7DF43CCDF24611D2804B00104B71BD10"));
                dbAccessor.AddInParameter(dbCommand, "@ManagerialLevel", DbType.Int16, managerialLevel);
                // Rows whose level equals 99 are excluded. This only matters when the caller
                // passes a level above 99, since MANAGERIAL_LEVEL < @ManagerialLevel already
                // removes 99 otherwise.
                dbAccessor.AddInParameter(dbCommand, "@IsSupervisor", DbType.Int16, (Int16)99);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Every row is read, and none of these columns is checked for DBNull before
                    // conversion.
                    while (reader.Read())
                    {
                        resource = new DalsaTix.Core.Model.Resources.Subordinate();
                        resource.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        resource.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        resource.Server.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(2));
                        resource.Server.Name = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        resource.ManagerialLevel = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        resourceCollection.Add(resource);
                    }
                }
                // Returns an empty collection when no row matches.
                return resourceCollection;
            }
            catch (DbException ex)
            {
                // Only DbException is wrapped; conversion errors while reading pass through
                // unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }
        }

        /// <summary>
        /// This function returns the Supervisors 
        /// (a resource is automatically supervisor if in one of the categories it has Admin role)
        /// who is in the same category as the specifiedResourceId
        /// who manages the same category as the category specified.
        /// </summary>
        /// <param name="managerialLevel">Managerial Level of Supervisor from which the retrieval of supervisor has to be started</param>
        /// <param name="categoryId">Category where the Managerial Level will be applied. To specify all categories, pass in a null reference</param>
        /// <param name="resourceId">Resource to which the manager is specific. To specify all resources, pass in a null reference</param>
        /// <returns>SubordinateCollection (Supervisors)</returns>
        public SubordinateCollection GetSupervisorsInCategory(Int16 managerialLevel, CategoryIdentity categoryId, ResourceIdentity resourceId)
        {
            // These flags record which optional SQL fragments were appended, so that only the
            // matching parameters are bound below.
            bool addAllCategoryCriteria = false;
            bool addSpecifiedResourceCriteria = false;

            // Accepted levels are 2 through 11 inclusive, or exactly 99. For example, 1 and 12 are
            // rejected, while 2, 11 and 99 pass.
            if (((managerialLevel > 11) && (managerialLevel != 99)) || (managerialLevel < 2))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SupervisorIdOutOfRange, null);
            }

            // CATEGORY_ACCESS is always in the FROM list, even when no resource filter joins it.
            // DISTINCT collapses the repeated rows this produces, so each supervisor appears once.
            string commandText = @"SELECT DISTINCT AW_RESOURCE.RESOURCE_ID ,
							AW_RESOURCE.RESOURCE_NAME,
							AW_RESOURCE.SERVER_ID,
							KNOWN_SERVERS.SERVER_NAME,
							AW_RESOURCE.MANAGERIAL_LEVEL
							FROM AW_RESOURCE , KNOWN_SERVERS, CATEGORY_ACCESS CA
							WHERE AW_RESOURCE.RESOURCE_TYPE = @WorkerType
							AND AW_RESOURCE.RESOURCE_ID  <> @SystemResourceID
							AND KNOWN_SERVERS.SERVER_ID = AW_RESOURCE.SERVER_ID
							AND MANAGERIAL_LEVEL < @ManagerialLevel AND MANAGERIAL_LEVEL <> @IsSupervisor ";

            try
            {
                // Stays null when no category is given; concatenating null onto the command leaves
                // it unchanged.
                string commandText2 = null;
                // Both optional filters sit inside this check, so a resource filter without a
                // category is ignored.
                if ((categoryId != null) && (!string.IsNullOrEmpty(categoryId.Id)))
                {
                    // When the category equals this fixed id, no category filter is added and
                    // every category is searched.
                    if (categoryId.Id != "DF6F07856D1D47BBB68F35901162EAD1")
                    {
                        // This restricts results to supervisors whose own CATEGORY_ID is the given
                        // category.
                        commandText2 = " AND AW_RESOURCE.CATEGORY_ID = @NotAllCategories ";
                        addAllCategoryCriteria = true;
                    }

                    // The resource filter keeps supervisors whose category grants access either to
                    // the resource directly or to a group the resource belongs to.
                    if ((resourceId != null) && (!string.IsNullOrEmpty(resourceId.Id)))
                    {
                        // When the category filter was skipped, this starts from null, and +=
                        // still produces a clause that begins with AND.
                        commandText2 += " AND AW_RESOURCE.CATEGORY_ID = CA.Category_ID AND ";
                        commandText2 += "(CA.RESOURCE_ID = @SpecifiedResource1 ";
                        commandText2 += " OR CA.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WITH (NOLOCK) " +
                                                "WHERE MEMBER_RESOURCE_ID = @SpecifiedResource2 ";
                        commandText2 += ")) ";
                        addSpecifiedResourceCriteria = true;
                    }
                }

                // The optional filters must come before ORDER BY, which is appended last.
                commandText += commandText2;
                commandText += " ORDER BY AW_RESOURCE.RESOURCE_NAME ";

                DalsaTix.Core.Model.Resources.Subordinate resource = null;
                SubordinateCollection resourceCollection = new SubordinateCollection();

                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(dbCommand, "@WorkerType", DbType.Int32, ResourceType.User);
                dbAccessor.AddInParameter(dbCommand, "@SystemResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte("7DF43CCDF24611D2804B00104B71BD10"));
                dbAccessor.AddInParameter(dbCommand, "@ManagerialLevel", DbType.Int16, managerialLevel);
                dbAccessor.AddInParameter(dbCommand, "@IsSupervisor", DbType.Int16, (Int16)99);

                // The parameter is bound only when its placeholder was appended; the null and
                // empty checks repeat the conditions used when the SQL was built.
                if (addAllCategoryCriteria && (categoryId != null) && (!string.IsNullOrEmpty(categoryId.Id)))
                {
                    dbAccessor.AddInParameter(dbCommand, "@NotAllCategories", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId.Id));
                }

                if (addSpecifiedResourceCriteria && (resourceId != null) && (!string.IsNullOrEmpty(resourceId.Id)))
                {
                    // The same id is bound twice because the SQL uses two separately named
                    // placeholders for it.
                    dbAccessor.AddInParameter(dbCommand, "@SpecifiedResource1", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId.Id));
                    dbAccessor.AddInParameter(dbCommand, "@SpecifiedResource2", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId.Id));
                }
                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Rows are mapped just as in GetSupervisors.
                    while (reader.Read())
                    {
                        resource = new DalsaTix.Core.Model.Resources.Subordinate();
                        resource.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        resource.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        resource.Server.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(2));
                        resource.Server.Name = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        resource.ManagerialLevel = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        resourceCollection.Add(resource);
                    }
                }
                // Returns an empty collection when nothing matches.
                return resourceCollection;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }
        }

        /// <summary>
        /// Method to validate the user session
        /// </summary>
        /// <param name="sessionId">SessionId to be validated</param>
        /// <returns>UserIdentity object containing User Id and Session validity</returns>
        public UserIdentity ValidateUserSession(string sessionId)
        {
            // Empty or null session ids are rejected before the query is run.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Session Id", sessionId);

            // The identity starts out marked invalid and is only marked valid once a matching
            // session row is found.
            UserIdentity userIdentity = new UserIdentity();
            userIdentity.ValidUser = false;

            // The session id is matched against the table of logged-on users in the main database.
            string commandText = "SELECT RESOURCE_ID, LOGON_PROTOCOL from AW_LOGGEDON_USER WHERE SESSION_ID = @SessionId";
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(dbCommand, "@SessionId", DbType.Binary, BinaryConverter.ConvertStringToByte(sessionId));

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first matching row is used.
                    if (reader.Read())
                    {
                        // A null RESOURCE_ID yields an empty UserId, yet the session still counts
                        // as valid below.
                        userIdentity.UserId = reader.IsDBNull(0) ? string.Empty :
                                 BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));

                        // LOGON_PROTOCOL is read as a 16-bit number and cast directly to the
                        // LogOnProtocol enum.
                        userIdentity.LogOnProtocol = (DalsaTix.Core.Model.Enumerations.LogOnProtocol)(Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture));

                        userIdentity.ValidUser = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including conversion failures, is reported as a database error.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }
            return userIdentity;
        }

        /// <summary>
        /// Method to validate the user session in the Process Intelligence db
        /// </summary>
        /// <param name="sessionId">SessionId to be validated</param>
        /// <returns>UserIdentity object containing User Id and Session validity</returns>
        public UserIdentity ValidateSessionPI(string sessionId)
        {
            // As above, empty or null session ids are rejected first.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Session Id", sessionId);

            UserIdentity userIdentity = new UserIdentity();
            userIdentity.ValidUser = false;

            try
            {
                // This check runs against the Process Intelligence connection string instead of
                // the main database.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(ProcessIntelligenceDBConnectionString);

                // The same lookup as ValidateUserSession, but run against a view in that database.
                string commandText = 
                    "SELECT RESOURCE_ID, LOGON_PROTOCOL FROM PI_VW_AW_LOGGEDON_USER WHERE SESSION_ID = @SessionId";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(dbCommand, "@SessionId", DbType.Binary, 
                    BinaryConverter.ConvertStringToByte(sessionId));

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        userIdentity.UserId = reader.IsDBNull(0) ? 
                            string.Empty : BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));

                        userIdentity.LogOnProtocol = (DalsaTix.Core.Model.Enumerations.LogOnProtocol)
                            (Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture));

                        // The session counts as valid once a row is found, whatever the UserId
                        // turned out to be.
                        userIdentity.ValidUser = true;
                    }
                }
            }
            catch (DbException ex)
            {
                // Unlike ValidateUserSession, only DbException is wrapped here, so conversion
                // errors reach the caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }
            return userIdentity;
        }
    }
}
