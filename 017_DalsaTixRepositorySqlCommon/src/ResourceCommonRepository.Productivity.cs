/*
 * Reads role and resource data from the main database, computes a resource's productivity ratio,
 * and merges a team's finished-job history for the current day into a productivity collection.
 * Each method makes its own DatabaseAccessor from a connection string, binds string identities as
 * binary parameters through BinaryConverter, and maps reader columns by position. GetRoleData
 * reads all roles first and then runs one member query per role. GetGenericResourceDetails builds
 * either a group or a worker object from one joined row and then calls sibling repository methods
 * for NT name and membership. PopulateResourceHistoryInfo reads from the process intelligence
 * connection and adds its totals into the caller's collection.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Data.Common;//DbException

using Agility.Common.Validation; //ArgumentValidator
using DalsaTix.Common.Database; //for Datbase Classes
using DalsaTix.Common.Utilities; //BinaryConverter
using DalsaTix.Core.Model; //TimePeriod
using DalsaTix.Core.Model.Enumerations; //ResourceType
using DalsaTix.Core.Model.Interfaces.Repository; //IResourceRepository
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Productivity; //ResourceProductivityInfo
using DalsaTix.Core.Model.Resources; //Resource,ResourceIdentity
using DalsaTix.Core.Model.Roles; //Role
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        /// <summary>
        /// Method to get the roles along with it's resources assigned.
        /// </summary>
        /// <param name="processIdentity">Identity of the process for
        /// which the roles to be returned</param>
        /// <returns>RoleCollection</returns>
        public RoleCollection GetRoleData(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity",
                processIdentity);


            // The same variable holds the role query first and is then reassigned to the member
            // query for each role.
            var commandText = string.Empty;


            var roles = new RoleCollection();

            // The catch below takes every exception, so conversion and cast errors from the
            // mapping code leave this method wrapped as a database system exception.
            try
            {
                // One accessor serves the role query and every per-role member query.
                var databaseAssessor = new DatabaseAccessor(MainDBConnectionString);


                // Rows come back sorted by role name, and that is the order of the returned
                // collection.
                commandText = "SELECT ROLE_NAME,ROLE_ID,SUPERVISOR_ID,EMAIL_ADDRESS,SKILL_LEVEL_MAX,SKILL_LEVEL_MIN,\r\n" +
                              "SECURITY_LEVEL,TYPE FROM BUSINESS_PROCESS_ROLES\r\n" +
                              "  WHERE PROCESS_ID = @processId ORDER BY ROLE_NAME ASC";

                DatabaseCommand dbCommand = databaseAssessor.GetSqlStringCommand(commandText);

                databaseAssessor.AddInParameter(dbCommand, "@processId", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(processIdentity.Id));

                // This first reader is disposed before any member query runs, so two readers are
                // never open at once.
                using (DatabaseReader reader = databaseAssessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        var role = new Role();


                        // Trim removes spaces at both ends, so padded name values come back
                        // without padding.
                        role.Identity = new RoleIdentity();
                        role.Identity.Name = Convert.ToString(reader.GetColumnValue(0),
                            System.Globalization.CultureInfo.InvariantCulture).Trim();
                        role.Identity.Id = BinaryConverter.ConvertByteToString(
                            (byte[])reader.GetColumnValue(1));



                        //supervisor
                        role.Supervisor = new ResourceIdentity();
                        // A Supervisor object is always created; a NULL SUPERVISOR_ID leaves its
                        // Id as an empty string instead of leaving Supervisor null.
                        role.Supervisor.Id = (reader.IsDBNull(2)) ?
                            string.Empty : BinaryConverter.ConvertByteToString(
                            (byte[])reader.GetColumnValue(2));


                        // There is no DBNull check here; Convert.ToString turns DBNull into an
                        // empty string, so a NULL email gives "" rather than an error.
                        role.EmailAddress = Convert.ToString(reader.GetColumnValue(3),
                            System.Globalization.CultureInfo.InvariantCulture);


                        // These Int16 conversions have no DBNull check; Convert.ToInt16 throws
                        // InvalidCastException on DBNull, which the catch below wraps.
                        role.MaxSkillLevel = Convert.ToInt16(reader.GetColumnValue(4),
                           System.Globalization.CultureInfo.InvariantCulture);


                        role.MinSkillLevel = Convert.ToInt16(reader.GetColumnValue(5),
                           System.Globalization.CultureInfo.InvariantCulture);


                        role.SecurityLevel = Convert.ToInt16(reader.GetColumnValue(6),
                           System.Globalization.CultureInfo.InvariantCulture);


                        // Casting an integer to an enum does no range check, so any stored TYPE
                        // value is accepted even if RoleType has no matching member.
                        role.RoleType = (RoleType)Convert.ToInt16(
                              reader.GetColumnValue(7),
                              System.Globalization.CultureInfo.InvariantCulture);


                        roles.Add(role);
                    }
                }

                // Second phase: each role gets its own query, so a process with N roles costs N +
                // 1 round trips.
                foreach (Role role in roles)
                {
                    // A new collection is made for each role, so roles with no members get an
                    // empty collection rather than null.
                    var resourceCollection = new ResourceIdentityCollection();

                    //Assocaited Resources
                    commandText = "SELECT DISTINCT\r\n" +

                                  "GROUP_MEMBERS.MEMBER_RESOURCE_ID\r\n" +

                                  "FROM\r\n" +
                                  "BUSINESS_PROCESS_ROLES, GROUP_MEMBERS WHERE GROUP_MEMBERS.MEMBER_RESOURCE_ID IN\r\n" +
                                  "(SELECT MEMBER_RESOURCE_ID FROM\r\n" +
                                  "GROUP_MEMBERS WHERE GROUP_RESOURCE_ID = @roleId)\r\n" +
                                  "AND GROUP_MEMBERS.GROUP_RESOURCE_ID = BUSINESS_PROCESS_ROLES.ROLE_ID\r\n" +

                                  "AND GROUP_MEMBERS.GROUP_RESOURCE_ID = @roleId";

                    // A fresh command is built for each role so the @roleId parameter from the
                    // previous role is not carried over.
                    dbCommand = databaseAssessor.GetSqlStringCommand(commandText);

                    databaseAssessor.AddInParameter(dbCommand, "@roleId", DbType.Binary,
                        BinaryConverter.ConvertStringToByte(role.Identity.Id));

                    using (DatabaseReader reader = databaseAssessor.ExecuteReader(dbCommand))
                    {
                        // DISTINCT matters because the join to BUSINESS_PROCESS_ROLES can repeat a
                        // member once per matching role row, for example when the same ROLE_ID
                        // appears in several rows.
                        while (reader.Read())
                        {
                            var resource = new ResourceIdentity();


                            //Member Resource Id
                            resource.Id = BinaryConverter.ConvertByteToString(
                                (byte[])reader.GetColumnValue(0));


                            resourceCollection.Add(resource);
                        }
                    }

                    // This overwrites whatever AssociatedResources the new Role had.
                    role.AssociatedResources = resourceCollection;
                }
            }
            catch (Exception ex)
            {
                // Every failure inside the try, including InvalidCastException from the mapping,
                // is reported as ErrorCode.DatabaseError.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            // When the process has no roles the collection is empty, not null.
            return roles;
        }


        /// <summary>
        /// Computes the productivity for the resource.
        /// </summary>
        ///<param name="resourceIdentity">ResourceIdentity information</param>
        /// <returns>Ratio of the target duration to the actual duration</returns>
        public double GetResourceProductivity(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id",
                resourceIdentity.Id);


            var productivity = 0.0;

            // Only the first matching row is used, so if several performance rows exist for one
            // resource the rest are ignored.
            var commandText = "SELECT TRGET_DUR_OF_ACTVTIES_IN_SECS,\r\n" +
                              "ACTUAL_DUR_OF_ACTVTIES_IN_SECS FROM\r\n" +
                              "RESOURCE_PERFORMANCE_DETAILS WHERE\r\n" +
                              "RESOURCE_ID = @ResourceId";


            try
            {
                var databaseAssessor = new DatabaseAccessor(MainDBConnectionString);

                DatabaseCommand dbCommand = databaseAssessor.GetSqlStringCommand(commandText);

                databaseAssessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(resourceIdentity.Id));


                using (DatabaseReader reader = databaseAssessor.ExecuteReader(dbCommand))
                {
                    // A single Read is enough because only one row is consumed.
                    if (reader.Read())
                    {
                        var targetDurationInSecond = Convert.ToDouble(reader.GetColumnValue(0),
                            System.Globalization.CultureInfo.InvariantCulture);


                        var actualDurationInSecond = Convert.ToDouble(reader.GetColumnValue(1),
                            System.Globalization.CultureInfo.InvariantCulture);


                        // The result is target over actual; for example a target of 3600 seconds
                        // against an actual of 4800 seconds gives 0.75, and an actual below target
                        // gives a value above 1.
                        productivity = (targetDurationInSecond / actualDurationInSecond);
                    }
                    else
                    {
                        // This user exception is not a DbException, so the catch below lets it
                        // leave the method unchanged.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ProductivityInfo, null);
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is wrapped here; conversion errors and the missing-row
                // exception above pass through as they are.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }


            return productivity;
        }


        /// <summary>
        /// Gets the generic resource information as the resource object
        /// </summary>
        /// <param name="resourceIdentity">Generic resource identity for which
        /// the information to be fetched</param>
        /// <returns>Resource</returns>
        public Resource GetGenericResourceDetails(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id",
                resourceIdentity.Id);


            // The method either assigns this from the row or throws, so a null is never returned.
            Resource resource = null;

            // Column positions used below: 0 type, 1 to 3 skill and security levels, 4 name, 5 to
            // 7 cost data, 8 supervisor, 9 server, 10 managerial level, 11 email, 12 and 13
            // categories, 14 and 15 last modification, 16 and 17 performance durations from the
            // left join, 18 and 19 dates, 20 password, 21 working group, 22 work allocation rule.
            string commandText = "SELECT RES1.RESOURCE_TYPE, RES1.SKILL_LEVEL_MAX,\r\n" +
			            "RES1.SKILL_LEVEL_MIN, RES1.SECURITY_LEVEL, RES1.RESOURCE_NAME, RES1.CHARGE_FIXED_RATE,\r\n" +
			            "RES1.UNIT_CHARGE_RATE, RES1.UNIT_TYPE,\r\n" +
			            "RES1.SUPERVISOR_ID, RES1.SERVER_ID,\r\n" +
			            "RES1.MANAGERIAL_LEVEL, RES1.EMAIL_ADDRESS,\r\n" +
			            "RES1.CATEGORY_ID, RES1.WORKING_CATEGORY_ID,\r\n" +
			            "RES1.LAST_MODIFIED_DATE, RES1.LAST_MODIFIED_RESOURCE_ID,\r\n" +
			            "RESPERDET.TRGET_DUR_OF_ACTVTIES_IN_SECS,\r\n" +
			            "RESPERDET.ACTUAL_DUR_OF_ACTVTIES_IN_SECS,\r\n" +
			            "RES1.START_DATE, RES1.END_DATE,\r\n" +
			            "RES1.PASSWORD,RES1.WORKING_GROUP_ID,RES1.WORKALLOCATIONRULE_ID\r\n" +
			            "FROM\r\n" +
			            "AW_RESOURCE RES1 LEFT OUTER JOIN\r\n" +
                        "RESOURCE_PERFORMANCE_DETAILS RESPERDET ON RESPERDET.RESOURCE_ID = RES1.RESOURCE_ID\r\n" +
                        "WHERE RES1.RESOURCE_ID = @ResourceId";


            try
            {
                var databaseAssessor = new DatabaseAccessor(MainDBConnectionString);

                DatabaseCommand dbCommand = databaseAssessor.GetSqlStringCommand(commandText);

                databaseAssessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                using (DatabaseReader reader = databaseAssessor.ExecuteReader(dbCommand))
                {

                    // Exactly one of these two typed references is set once the type is known; the
                    // other stays null.
                    WorkerGroupResource workerGroupResource = null;
                    WorkerResource workerResource = null;

                    if (reader.Read())
                    {
                        // Group types yield a WorkerGroupResource. Every other type is built as
                        // a WorkerResource.
                        var resourceType = (ResourceType)Convert.ToInt16(
                            reader.GetColumnValue(0),
                            System.Globalization.CultureInfo.InvariantCulture);


                        //Decide the resource type and create the object accordingly
                        if (resourceType == ResourceType.WorkerGroup ||
                            resourceType == ResourceType.ApplicationGroup ||
                            resourceType == ResourceType.ComputerGroup ||
                            resourceType == ResourceType.ApplicationComputerGroup)
                        {
                            resource = new WorkerGroupResource();
                            workerGroupResource = resource as WorkerGroupResource;
                        }
                        else
                        {
                            // Worker and every other non-group type land here, but only
                            // ResourceType.Worker fills the worker-specific fields below.
                            resource = new WorkerResource();
                            workerResource = resource as WorkerResource;
                        }


                        // The Id is copied from the argument instead of being read from the row;
                        // the WHERE clause makes them equal.
                        resource.Identity = new ResourceIdentity();
                        resource.Identity.Id = resourceIdentity.Id;
                        // Column 0 is converted a second time here, giving the same value as
                        // resourceType.
                        resource.Identity.ResourceType = (ResourceType)Convert.ToInt16(
                             reader.GetColumnValue(0),
                             System.Globalization.CultureInfo.InvariantCulture);


                        resource.SkillLevelMax = Convert.ToInt32(reader.GetColumnValue(1),
                            System.Globalization.CultureInfo.InvariantCulture);


                        resource.SkillLevelMin = Convert.ToInt32(reader.GetColumnValue(2),
                            System.Globalization.CultureInfo.InvariantCulture);


                        resource.SecurityLevel = Convert.ToInt32(reader.GetColumnValue(3),
                            System.Globalization.CultureInfo.InvariantCulture);

                        // Only trailing spaces are removed here, unlike GetRoleData, which trims
                        // both ends.
                        resource.Identity.Name = Convert.ToString(reader.GetColumnValue(4),
                            System.Globalization.CultureInfo.InvariantCulture).TrimEnd();

                        // Cost columns are read only for plain workers; for any other type the
                        // WorkerResource keeps its default cost values.
                        if (resourceType == ResourceType.Worker)
                        {
                            workerResource.FixedCostRate = Convert.ToDouble(
                                reader.GetColumnValue(5),
                                System.Globalization.CultureInfo.InvariantCulture);

                            workerResource.VariableCostRate = Convert.ToDouble(
                                reader.GetColumnValue(6),
                                System.Globalization.CultureInfo.InvariantCulture);

                            workerResource.VariableCostPeriod =
                                (PeriodType)Convert.ToInt16(
                                    reader.GetColumnValue(7),
                                    System.Globalization.CultureInfo.InvariantCulture);

                        }


                        //supervisor
                        resource.Supervisor = new ResourceIdentity();
                        // As in GetRoleData, the Supervisor object always exists and a NULL column
                        // gives an empty Id.
                        resource.Supervisor.Id = (reader.IsDBNull(8)) ?
                            string.Empty : BinaryConverter.ConvertByteToString(
                            (byte[])reader.GetColumnValue(8));


                        resource.Server = new ServerIdentity();
                        // There is no DBNull check here; a NULL SERVER_ID makes the byte[] cast
                        // throw InvalidCastException, which is not a DbException and so is not
                        // wrapped.
                        resource.Server.Id = BinaryConverter.ConvertByteToString(
                            (byte[])reader.GetColumnValue(9));


                        if (resourceType == ResourceType.Worker)
                        {
                            // Managerial level is read only for plain workers.
                            workerResource.ManagerialLevel = Convert.ToInt16(
                                 reader.GetColumnValue(10),
                                 System.Globalization.CultureInfo.InvariantCulture);
                        }


                        // Unlike the role query, NULL email is checked explicitly and gives an
                        // empty string; other values lose trailing spaces.
                        resource.EmailAddress = (reader.IsDBNull(11)) ?
                            string.Empty : Convert.ToString(
                            reader.GetColumnValue(11),
                            System.Globalization.CultureInfo.InvariantCulture).TrimEnd();


                        //category
                        var categoryIdentity = new CategoryIdentity();
                        // The Category object is always created and its Id is set through
                        // resource.Category, so both names refer to the same instance.
                        resource.Category = categoryIdentity;
                        resource.Category.Id = (reader.IsDBNull(12)) ?
                            string.Empty : BinaryConverter.ConvertByteToString(
                            (byte[])reader.GetColumnValue(12));

                        //working category
                        if (resourceType == ResourceType.Worker &&
                            !reader.IsDBNull(13))
                        {
                            // WorkingCategory is created only for workers with a non-NULL column
                            // 13; otherwise it keeps whatever the new WorkerResource holds.
                            var wCategoryIdentity = new CategoryIdentity();
                            workerResource.WorkingCategory = wCategoryIdentity;
                            workerResource.WorkingCategory.Id = BinaryConverter.ConvertByteToString(
                                (byte[])reader.GetColumnValue(13));
                        }


                        // This has no DBNull check; Convert.ToDateTime throws InvalidCastException
                        // on DBNull, and that exception passes the DbException catch unwrapped.
                        resource.LastModifiedDate = Convert.ToDateTime(
                            reader.GetColumnValue(14),
                            System.Globalization.CultureInfo.InvariantCulture);

                        // LastModifiedUser stays unset when the column is NULL, unlike Supervisor,
                        // which is always created.
                        if (!reader.IsDBNull(15))
                        {
                            resource.LastModifiedUser = new ResourceIdentity();
                            resource.LastModifiedUser.Id = BinaryConverter.ConvertByteToString(
                                 (byte[])reader.GetColumnValue(15));
                        }

                        // Dates, password, working group and work allocation rule are read only
                        // for plain workers.
                        if (resourceType == ResourceType.Worker)
                        {
                            if (!reader.IsDBNull(18))
                            {
                                workerResource.StartDate = Convert.ToDateTime(
                                    reader.GetColumnValue(18),
                                    System.Globalization.CultureInfo.InvariantCulture);
                            }


                            if (!reader.IsDBNull(19))
                            {
                                workerResource.EndDate = Convert.ToDateTime(
                                    reader.GetColumnValue(19),
                                    System.Globalization.CultureInfo.InvariantCulture);
                            }

                            // The stored password is never returned; a non-NULL column yields a
                            // fixed mask and NULL yields an empty string, so callers can only tell
                            // whether a password exists.
                            workerResource.Password = (reader.IsDBNull(20)) ?
                                string.Empty : "***************";

                            if (!reader.IsDBNull(21))
                            {
                                workerResource.WorkingGroup = new ResourceIdentity();
                                workerResource.WorkingGroup.Id = BinaryConverter.ConvertByteToString(
                                    (byte[])reader.GetColumnValue(21));
                            }

                            // Column 22 is read here for workers and again in the group branch
                            // below, so both kinds expose the same rule column.
                            if (!reader.IsDBNull(22))
                            {
                                workerResource.WorkAllocationRule =
                                    new WorkAllocationRuleIdentity();
                                workerResource.WorkAllocationRule.Id = BinaryConverter.ConvertByteToString(
                                        (byte[])reader.GetColumnValue(22));
                            }
                        }

                        // Group types get the work allocation rule and their member list from
                        // GetMembersOfForExport, and only WorkerGroup also gets an NT name;
                        // non-group types get only the NT name. These calls run while this reader
                        // is still open.
                        if (resourceType == ResourceType.WorkerGroup ||
                            resourceType == ResourceType.ApplicationGroup ||
                            resourceType == ResourceType.ComputerGroup ||
                            resourceType == ResourceType.ApplicationComputerGroup)
                        {
                            // Same column as the worker branch, read into the group object
                            // instead.
                            if (!reader.IsDBNull(22))
                            {
                                workerGroupResource.WorkAllocationRule=
                                    new WorkAllocationRuleIdentity();
                                workerGroupResource.WorkAllocationRule.Id = BinaryConverter.ConvertByteToString(
                                        (byte[])reader.GetColumnValue(22));
                            }

                            
                            if (resourceType == ResourceType.WorkerGroup)
                            {

                                // get the NT Name
                                workerGroupResource.NTName = GetNTName(resourceIdentity.Id);
                            }

                            // get the members of
                            workerGroupResource.AssociatedResources = GetMembersOfForExport(resourceIdentity.Id);

                        }
                        else
                        {
                            //get the NT name
                            resource.NTName = GetNTName(resourceIdentity.Id);
                        }

                    }
                    else
                    {
                        // Raised when no AW_RESOURCE row matches the id; as a user exception it
                        // leaves the method without being wrapped.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ProductivityInfo, null);
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is turned into a system exception here.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }


            // Reaching this point means a row was read, so the resource is the freshly built
            // worker or group object.
            return resource;
        }


        /// <summary>
        /// This functionality will be responsible to collect the
        /// Histroical Information for the Resource from the FJ and
        /// FJH
        /// </summary>
        /// <param name="team">Info for the team for which the Resources
        /// info will be collected</param>
        /// <param name="dateNow">Time up to which the info
        /// need to be collected, starting from the beginning of that day</param>
        /// <param name="teamResourceCollection">Collection into which the
        /// collected info is merged</param>
        /// <returns>The updated productivity info collection</returns>
        public ResourceProductivityInfoCollection PopulateResourceHistoryInfo(ResourceIdentity team,
            DateTime dateNow, ResourceProductivityInfoCollection teamResourceCollection)
        {
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", team);
            ArgumentValidator.ValidateForNotNull("DateTime", dateNow);
            ArgumentValidator.ValidateForNotNull("ResourceProductivityInfoCollection",
                teamResourceCollection);


            // The team's category id limits the history to finished jobs filed under that
            // category.
            string categoryId = GetTeamCategoryId(team).Id;
            // The first sum counts time spent for PERFORMED 1 or 11, the second counts target time
            // only for 1, and the third counts rows with 1. Rows with PERFORMED 2 add nothing to
            // any sum but can still yield a group row with zeros for a resource.
            string sqlString = @"SELECT SUM(case FJH.PERFORMED when 1 then FJH.TIME_SPENT_IN_SECONDS when 11 then FJH.TIME_SPENT_IN_SECONDS else 0 end),
                                  SUM(case FJH.PERFORMED when 1 then FJH.TARGET_TIME_IN_SECONDS else 0 end),
                                  SUM(case FJH.PERFORMED when 1 then 1 else 0 end),
                                  FJH.RESOURCE_ID,
                                  AW.RESOURCE_NAME
						   FROM PI_VW_FINISHED_JOB_HISTORY FJH, PI_VW_FINISHED_JOB FJ, PI_VW_AW_RESOURCE AW
                           WHERE ( FJH.RESOURCE_ID = AW.RESOURCE_ID
                                     AND FJH.JOB_ID = FJ.JOB_ID
                                   AND FJH.SET_TIME <= @CurrentTime
                                   AND FJH.SET_TIME >= @StartOfDay
					                    AND FJH.NODE_ID <> -1
 						   AND (FJH.PERFORMED = 1 or FJH.PERFORMED = 2 or FJH.PERFORMED = 11)
                                    AND FJ.CATEGORY_ID = @TeamCategoryID
                                   {inResourceIds}
                                 )
                           GROUP BY FJH.RESOURCE_ID, AW.RESOURCE_NAME
                           ORDER BY FJH.RESOURCE_ID";
            

            // A null member list is treated as zero members, so no resource parameters are bound
            // in the loop below.
            ResourceCollection members = GetMembersOfGroup(team, false, false);
            int count = 0;
            if (members != null) count = members.Count;

            // The parameters added in the loop below are named @ResourceId0, @ResourceId1 and so
            // on up to count minus one, so the text that replaces {inResourceIds} must use exactly
            // these names.
            sqlString = ProcessInClauseForFJHResourceIds(sqlString, "@ResourceId", members);


            // This query uses the process intelligence connection, and with no try/catch here any
            // database error reaches the caller unwrapped.
            DatabaseAccessor databaseAssessor = new DatabaseAccessor(ProcessIntelligenceDBConnectionString);
            DatabaseCommand dbCommand = databaseAssessor.GetSqlStringCommand(sqlString);

            databaseAssessor.AddInParameter(dbCommand, "@CurrentTime", DbType.DateTime, dateNow);
            // The window starts at midnight of dateNow's day and ends at dateNow itself; for
            // dateNow at 14:30 it covers 00:00 to 14:30 of that day.
            DateTime startTime = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day);
            databaseAssessor.AddInParameter(dbCommand, "@StartOfDay", DbType.DateTime, startTime);
            databaseAssessor.AddInParameter(dbCommand, "@TeamCategoryID", DbType.Binary,
                 BinaryConverter.ConvertStringToByte(categoryId));

            // Parameter i binds members[i], so the parameter order follows the order of the member
            // collection.
            for (int i = 0; i < count; i++)
            {
                string keyName = "@ResourceId" + i.ToString(System.Globalization.CultureInfo.InvariantCulture);
                string resourceId = members[i].Identity.Id;

                databaseAssessor.AddInParameter(dbCommand, keyName, DbType.Binary,
                    DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(resourceId));
            }


            using (DatabaseReader reader = databaseAssessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    // Column 0 is actual time and column 2 is the completed count, both read
                    // before column 1, the target time; all three are summed seconds or counts
                    // converted to Int32.
                    var actualDurationInSeconds = Convert.ToInt32(reader.GetColumnValue(0),
                        System.Globalization.CultureInfo.InvariantCulture);

                    var totalActivity = Convert.ToInt32(reader.GetColumnValue(2),
                        System.Globalization.CultureInfo.InvariantCulture);

                    var targetDurationInSeconds = Convert.ToInt32(reader.GetColumnValue(1),
                        System.Globalization.CultureInfo.InvariantCulture);

                    string resourceId = BinaryConverter.ConvertByteToString(
                        (byte[])reader.GetColumnValue(3));

                    bool match = false;
                    // The loop does not break, so every entry whose Resource.Id matches gets the
                    // same totals added.
                    for (int i = 0; i < teamResourceCollection.Count; i++)
                    {
                        // Entries with a null Resource are skipped and can never match.
                        if (teamResourceCollection[i].Resource != null
                            && resourceId == teamResourceCollection[i].Resource.Id)
                        {
                            // Whole minutes are added to the existing minutes, and whole hours in
                            // that sum carry into Hours, so 4500 s adds 1 hour and 15 minutes,
                            // and adding 15 minutes to an existing 50 gives one hour more and 5
                            // minutes. Seconds under a minute are dropped, so 3725 s adds 1 h 2 m.
                            teamResourceCollection[i].ActivitiesCompletedActualDuration.Hours = teamResourceCollection[i].ActivitiesCompletedActualDuration.Hours + ((teamResourceCollection[i].ActivitiesCompletedActualDuration.Minutes + actualDurationInSeconds / 60) / 60);
                            // This line must run after the Hours update, because that update reads
                            // the old Minutes value to work out the carry; swapping the two lines
                            // would lose the carried hour.
                            teamResourceCollection[i].ActivitiesCompletedActualDuration.Minutes = (teamResourceCollection[i].ActivitiesCompletedActualDuration.Minutes + actualDurationInSeconds / 60) % 60;
                            teamResourceCollection[i].TotalActivitiesCompleted += totalActivity;
                            teamResourceCollection[i].ActivitiesCompletedTargetDuration.Hours = teamResourceCollection[i].ActivitiesCompletedTargetDuration.Hours + ((teamResourceCollection[i].ActivitiesCompletedTargetDuration.Minutes + targetDurationInSeconds / 60) / 60);
                            teamResourceCollection[i].ActivitiesCompletedTargetDuration.Minutes = (teamResourceCollection[i].ActivitiesCompletedTargetDuration.Minutes + targetDurationInSeconds / 60) % 60;
                            match = true;
                        }
                    }

                    // A resource found in the query but not yet in the collection gets a new entry
                    // built from this row alone.
                    if (!match)
                    {
                        ResourceProductivityInfo informationCollection;
                        informationCollection = new ResourceProductivityInfo();
                        informationCollection.ActivitiesCompletedActualDuration = new TimePeriod();
                        // The seconds are split into whole hours and leftover whole minutes; 7384
                        // seconds gives 2 hours, then (7384 - 7200) / 60 = 3 minutes, and the last
                        // 4 seconds are dropped.
                        informationCollection.ActivitiesCompletedActualDuration.Hours = actualDurationInSeconds / 60 / 60;
                        informationCollection.ActivitiesCompletedActualDuration.Minutes = (actualDurationInSeconds - (60 * 60 * informationCollection.ActivitiesCompletedActualDuration.Hours)) / 60;
                        informationCollection.TotalActivitiesCompleted = totalActivity;
                        informationCollection.ActivitiesCompletedTargetDuration = new TimePeriod();
                        informationCollection.ActivitiesCompletedTargetDuration.Hours = targetDurationInSeconds / 60 / 60;
                        informationCollection.ActivitiesCompletedTargetDuration.Minutes = (targetDurationInSeconds - (60 * 60 * informationCollection.ActivitiesCompletedTargetDuration.Hours)) / 60;
                        // This reads column 3 again and gives the same value as resourceId above.
                        string resourceid = BinaryConverter.ConvertByteToString(
                                (byte[])reader.GetColumnValue(3));
                        // The name comes from column 4 as it is, without trimming.
                        informationCollection.Resource = new ResourceIdentity() { Id = resourceid, Name = Convert.ToString(reader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture) };
                        teamResourceCollection.Add(informationCollection);
                    }
                }
            }
            // The caller's collection is changed in place and the same instance is returned.
            return teamResourceCollection;
        }
    }
}
