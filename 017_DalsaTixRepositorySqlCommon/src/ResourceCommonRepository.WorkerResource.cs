/*
 * Reads one worker or one worker group from the AW_RESOURCE table and maps it into a model object.
 * Each method validates the identity, opens a DatabaseAccessor on MainDBConnectionString, runs one
 * parameterised query that left-joins the resource row to category, supervisor, last-modifier,
 * performance and work-allocation-rule rows, and copies the first result row into the model by
 * column ordinal. After the reader is closed, further calls fill in fields the query does not
 * return. A missing row raises an IDENTIFIER_NOT_EXIST user exception, and a DbException becomes a
 * DATABASE_ACCESS_FAILURE system exception.
 */
#region Class Model References

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.WorkAllocation;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

#endregion Class Model References

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Implementation of the common Resource Data access for DAO OneHubDatabase Access Framework
    /// </summary>
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        /// <summary>
        /// Gets the Worker resource.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
        public WorkerResource GetWorkerResource(ResourceIdentity resourceIdentity, bool getPassword = false)
        {
            // Both checks run before any database work, so a null identity or an empty Id is
            // rejected without opening a connection.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

            // Stays null until a row is found; the not-found branch throws, so a normal return
            // never carries null.
            WorkerResource resource = null;

            // Every join is LEFT OUTER, so the resource row comes back even when its category,
            // supervisor, persona or rule row is missing; those columns then arrive null and are
            // guarded with IsDBNull below. The mapping reads columns by position, so the order of
            // this SELECT list is a contract: adding or moving a column shifts every later
            // ordinal. For example, SUPERVISOR_RESOURCE_TYPE is read as 39 because it is the
            // fortieth item.
            var sql = @"SELECT RES1.RESOURCE_TYPE, RES1.SKILL_LEVEL_MAX,
                            RES1.SKILL_LEVEL_MIN, RES1.SECURITY_LEVEL, RES1.RESOURCE_NAME, RES1.CHARGE_FIXED_RATE,
                            RES1.UNIT_CHARGE_RATE, RES1.UNIT_TYPE,
                            RES1.SUPERVISOR_ID, RES1.SERVER_ID,
                            RES1.MANAGERIAL_LEVEL, RES1.EMAIL_ADDRESS,
                            RES1.CATEGORY_ID, RES1.WORKING_CATEGORY_ID,
                            RES1.LAST_MODIFIED_DATE, RES1.LAST_MODIFIED_RESOURCE_ID,
                            RESPERDET.TRGET_DUR_OF_ACTVTIES_IN_SECS,
                            RESPERDET.ACTUAL_DUR_OF_ACTVTIES_IN_SECS,
                            RES1.START_DATE, RES1.END_DATE,
                            RES1.PASSWORD,RES1.WORKING_GROUP_ID,RES1.WORKALLOCATIONRULE_ID,
                            C1.NAME AS CAT_NAME,
                            C2.NAME AS WORK_CAT_NAME,
                            RES2.RESOURCE_NAME AS SUPERVISOR_NAME,
                            RES3.RESOURCE_NAME AS WORK_GROUP_NAME,
                            RES2.EMAIL_ADDRESS AS SUPERVISOR_EMAILADDRESS,
                            RES1.SECURITY_KEY, RES1.PERSONA_ID, P1.NAME, RES4.RESOURCE_NAME,
                            RES1.PHONE_NUMBER, RES1.IS_LOCKED_OUT, RES1.CHANGE_PASSWORD_ON_NEXT_LOGON, RES1.LOCKED_OUT_DATETIME, WAR1.RULE_NAME,
                            RES1.PROFILE_PICTURE_FILENAME,
                            RES1.SETTINGS_XML,
                            RES2.RESOURCE_TYPE AS SUPERVISOR_RESOURCE_TYPE
                            FROM
                            AW_RESOURCE RES1 WITH (NOLOCK)
                            LEFT OUTER JOIN CATEGORY C1 WITH (NOLOCK) ON C1.CATEGORY_ID = RES1.CATEGORY_ID
                            LEFT OUTER JOIN CATEGORY C2 WITH (NOLOCK) ON C2.CATEGORY_ID = RES1.WORKING_CATEGORY_ID
                            LEFT OUTER JOIN AW_RESOURCE RES2 WITH (NOLOCK) ON RES2.RESOURCE_ID = RES1.SUPERVISOR_ID
                            LEFT OUTER JOIN AW_RESOURCE RES3 WITH (NOLOCK) ON RES3.RESOURCE_ID = RES1.WORKING_GROUP_ID
                            LEFT OUTER JOIN AW_RESOURCE RES4 WITH (NOLOCK) ON RES4.RESOURCE_ID = RES1.LAST_MODIFIED_RESOURCE_ID
                            LEFT OUTER JOIN RESOURCE_PERFORMANCE_DETAILS RESPERDET WITH (NOLOCK) ON RESPERDET.RESOURCE_ID = RES1.RESOURCE_ID
                            LEFT OUTER JOIN PERSONA P1 WITH (NOLOCK) ON P1.PERSONA_ID = RES1.PERSONA_ID
                            LEFT OUTER JOIN WORK_ALLOCATION_RULE WAR1 WITH (NOLOCK) ON WAR1.RULE_ID = RES1.WORKALLOCATIONRULE_ID
                            WHERE
                            RES1.RESOURCE_ID = @ResourceId";

            try
            {
                // A new accessor is created on each call from the main connection string and set
                // to SQL Server, matching the WITH (NOLOCK) hints in the query.
                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var command = accessor.GetSqlStringCommand(sql);
                // The string id is converted to bytes for the Binary parameter;
                // ConvertByteToString reverses this for every binary id column read below, so ids
                // move through the model as strings.
                accessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                // The using block disposes the reader before the follow-up calls at the end of the
                // try, so those calls do not run while this result set is open.
                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    // Only the first row is read; with no row the else branch throws instead of
                    // returning null.
                    if (reader.Read())
                    {
                        resource = new WorkerResource();
                        resource.Identity = new ResourceIdentity();
                        resource.Identity.Id = resourceIdentity.Id;
                        // Columns 0 to 7, 9, 10 and 14 are read without an IsDBNull check, so the
                        // code expects them always populated; the resource type is read as a short
                        // and cast to the ResourceType enum.
                        resource.Identity.ResourceType = (ResourceType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        resource.SkillLevelMax = Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        resource.SkillLevelMin = Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        resource.SecurityLevel = Convert.ToInt32(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // TrimEnd drops trailing padding from the stored name, so a value like
                        // "Team   " becomes "Team".
                        resource.Identity.Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).TrimEnd();
                        resource.FixedCostRate = Convert.ToDouble(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        resource.VariableCostRate = Convert.ToDouble(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        resource.VariableCostPeriod = (PeriodType)Convert.ToInt16(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        resource.Supervisor = new ResourceIdentity();
                        // Supervisor is always created, and an absent SUPERVISOR_ID leaves Id
                        // empty rather than null. That empty Id later decides whether the
                        // supervisor name and type are filled in.
                        resource.Supervisor.Id = reader.IsDBNull(8) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8));
                        resource.Server = new ServerIdentity();
                        resource.Server.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(9));
                        resource.ManagerialLevel = Convert.ToInt16(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        resource.EmailAddress = reader.IsDBNull(11) ? string.Empty : Convert.ToString(reader.GetColumnValue(11), CultureInfo.InvariantCulture).TrimEnd();
                        // Category is not created here, so this line relies on the WorkerResource
                        // already holding a Category object.
                        resource.Category.Id = reader.IsDBNull(12) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(12));

                        // A new WorkingCategory identity is assigned only when the column has a
                        // value; otherwise whatever the object already holds is kept.
                        if (!reader.IsDBNull(13))
                        {
                            resource.WorkingCategory = new CategoryIdentity();
                            resource.WorkingCategory.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(13));
                        }

                        resource.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(14), CultureInfo.InvariantCulture);

                        // The modifier's id comes from column 15 and its name from column 31, the
                        // RES4 self-join on LAST_MODIFIED_RESOURCE_ID. Without an id, neither is
                        // set and LastModifiedUser keeps its existing value.
                        if (!reader.IsDBNull(15))
                        {
                            resource.LastModifiedUser = new ResourceIdentity();
                            resource.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(15));
                            resource.LastModifiedUser.Name = Convert.ToString(reader.GetColumnValue(31), CultureInfo.InvariantCulture);
                        }

                        // Start and end dates are optional; a null column leaves the property at
                        // its existing value instead of writing a default date.
                        if (!reader.IsDBNull(18))
                        {
                            resource.StartDate = Convert.ToDateTime(reader.GetColumnValue(18), CultureInfo.InvariantCulture);
                        }

                        if (!reader.IsDBNull(19))
                        {
                            resource.EndDate = Convert.ToDateTime(reader.GetColumnValue(19), CultureInfo.InvariantCulture);
                        }

                        // With getPassword true, the stored value is returned trimmed. Otherwise a
                        // non-null password is replaced by a fixed mask, so the caller can still
                        // tell a set password from an empty one without seeing it. A null column
                        // gives an empty string in both cases.
                        if (getPassword)
                        {
                            resource.Password = reader.IsDBNull(20) ? string.Empty : Convert.ToString(reader.GetColumnValue(20), CultureInfo.InvariantCulture).TrimEnd();
                        }
                        else
                        {
                            resource.Password = reader.IsDBNull(20) ? string.Empty : "***************";
                        }

                        // Only the WorkingGroup id is guarded; its name at column 26 is written
                        // whether or not an id was found, and becomes empty when the RES3 join
                        // found nothing.
                        if (!reader.IsDBNull(21))
                        {
                            resource.WorkingGroup.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(21));
                        }

                        // The category name comes from the C1 join and the working-category name
                        // from C2; both default to empty strings when the join found no row.
                        resource.Category.Name = reader.IsDBNull(23) ? string.Empty : Convert.ToString(reader.GetColumnValue(23), CultureInfo.InvariantCulture).TrimEnd();
                        resource.WorkingCategory.Name = reader.IsDBNull(24) ? string.Empty : Convert.ToString(reader.GetColumnValue(24), CultureInfo.InvariantCulture).TrimEnd();

                        // Name and type are filled only when a supervisor id exists. An id whose
                        // supervisor row is missing from the join yields the name "Unknown" and
                        // type None, while no id at all leaves both untouched.
                        if (!string.IsNullOrEmpty(resource.Supervisor.Id))
                        {
                            resource.Supervisor.Name = reader.IsDBNull(25) ? "Unknown" : Convert.ToString(reader.GetColumnValue(25), CultureInfo.InvariantCulture).TrimEnd();
                            resource.Supervisor.ResourceType = reader.IsDBNull(39) ? ResourceType.None : (ResourceType)Convert.ToInt16(reader.GetColumnValue(39), CultureInfo.InvariantCulture);
                        }

                        resource.WorkingGroup.Name = reader.IsDBNull(26) ? string.Empty : Convert.ToString(reader.GetColumnValue(26), CultureInfo.InvariantCulture).TrimEnd();
                        // The supervisor email is copied even when there is no supervisor id; in
                        // that case the join gives null and this becomes an empty string.
                        resource.Supervisor.EmailAddress = reader.IsDBNull(27) ? string.Empty : Convert.ToString(reader.GetColumnValue(27), CultureInfo.InvariantCulture).TrimEnd();

                        // The security key is binary and is converted to a string the same way as
                        // the ids.
                        if (!reader.IsDBNull(28))
                        {
                            resource.SecurityKey = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(28));
                        }

                        // The persona is created only when PERSONA_ID has a value, and its name
                        // from the P1 join is read only inside that branch, so a missing persona
                        // row leaves the name unset.
                        if (!reader.IsDBNull(29))
                        {
                            resource.PersonaIdentity = new PersonaIdentity();
                            resource.PersonaIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(29));

                            if (!reader.IsDBNull(30))
                            {
                                resource.PersonaIdentity.Name = Convert.ToString(reader.GetColumnValue(30), CultureInfo.InvariantCulture).TrimEnd();
                            }
                        }

                        resource.PhoneNumber = reader.IsDBNull(32) ? string.Empty : Convert.ToString(reader.GetColumnValue(32), CultureInfo.InvariantCulture).TrimEnd();
                        // The lock-out and change-password flags are read with no null check and
                        // converted to bool; the lock-out time that follows is optional.
                        resource.IsLockedOut = Convert.ToBoolean(reader.GetColumnValue(33), CultureInfo.InvariantCulture);
                        resource.ChangePasswordOnNextLogon = Convert.ToBoolean(reader.GetColumnValue(34), CultureInfo.InvariantCulture);
                        if (!reader.IsDBNull(35))
                        {
                            resource.LockedOutDateTime = Convert.ToDateTime(reader.GetColumnValue(35), CultureInfo.InvariantCulture);
                        }
                        // Column 22 holds the rule id and 36 the rule name from the WAR1 join.
                        // They are read out of SELECT order but stay paired: with no id, no rule
                        // object is created.
                        if (!reader.IsDBNull(22))
                        {
                            resource.WorkAllocationRule = new WorkAllocationRuleIdentity();
                            resource.WorkAllocationRule.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(22));

                            if (!reader.IsDBNull(36))
                            {
                                resource.WorkAllocationRule.Name = Convert.ToString(reader.GetColumnValue(36), CultureInfo.InvariantCulture).TrimEnd();
                            }
                        }

                        resource.ProfilePictureName = reader.IsDBNull(37) ? string.Empty : Convert.ToString(reader.GetColumnValue(37), CultureInfo.InvariantCulture).TrimEnd();

                        // When SETTINGS_XML has a value, it is trimmed and deserialised into
                        // ResourceExtraSettings by XmlConverter; a null column leaves
                        // ExtraSettings as it was.
                        if (!reader.IsDBNull(38))
                        {
                            var settingsXML = Convert.ToString(reader.GetColumnValue(38), CultureInfo.InvariantCulture).TrimEnd();
                            resource.ExtraSettings = XmlConverter.ConvertFromXml<ResourceExtraSettings>(settingsXML);
                        }
                    }
                    else
                    {
                        // The not-found case is reported by throwing the IDENTIFIER_NOT_EXIST user
                        // exception rather than by returning null.
                        throw ExceptionHandler.CreateUserException(ErrorCode.IDENTIFIER_NOT_EXIST, null);
                    }
                }

                // Runs after the reader is closed and only when a row was found, since the
                // not-found branch has already thrown; both calls use the caller's id string.
                resource.NTName = GetNTName(resourceIdentity.Id);
                resource.ExtensionFields = GetResourceExtension(resourceIdentity);
            }
            catch (DbException exception)
            {
                // Any DbException from the query or from the follow-up calls inside the try is
                // rethrown as a DATABASE_ACCESS_FAILURE system exception built with it; other
                // exceptions pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATABASE_ACCESS_FAILURE, exception);
            }

            return resource;
        }

        /// <summary>
        /// Gets the Worker Group resource.
        /// </summary>
        public WorkerGroupResource GetWorkerGroupResource(ResourceIdentity resourceIdentity)
        {
            // Same checks as the worker method, though here the Id may hold either a resource id
            // or a resource name, as resolved below.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

            WorkerGroupResource resource = null;

            // This SELECT shares ordinals 0 to 22 with the worker query but diverges after that:
            // 23 is the category name, 24 the supervisor name, 25 the security key, 26 the
            // last-modifier name, 27 the rule name and 28 the supervisor type. Ordinals from one
            // method cannot be copied to the other.
            var sql = @"SELECT RES1.RESOURCE_TYPE, RES1.SKILL_LEVEL_MAX,
			            RES1.SKILL_LEVEL_MIN, RES1.SECURITY_LEVEL, RES1.RESOURCE_NAME, RES1.CHARGE_FIXED_RATE,
			            RES1.UNIT_CHARGE_RATE, RES1.UNIT_TYPE,
			            RES1.SUPERVISOR_ID, RES1.SERVER_ID,
			            RES1.MANAGERIAL_LEVEL, RES1.EMAIL_ADDRESS,
			            RES1.CATEGORY_ID, RES1.WORKING_CATEGORY_ID,
			            RES1.LAST_MODIFIED_DATE, RES1.LAST_MODIFIED_RESOURCE_ID,
			            RESPERDET.TRGET_DUR_OF_ACTVTIES_IN_SECS,
			            RESPERDET.ACTUAL_DUR_OF_ACTVTIES_IN_SECS,
			            RES1.START_DATE, RES1.END_DATE,
			            RES1.PASSWORD,RES1.WORKING_GROUP_ID,RES1.WORKALLOCATIONRULE_ID,
                        C1.NAME AS CAT_NAME,
                        RES2.RESOURCE_NAME AS SUPERVISOR_NAME,
                        RES1.SECURITY_KEY, RES3.RESOURCE_NAME,
                        WAR.RULE_NAME,
                        RES2.RESOURCE_TYPE AS SUPERVISOR_RESOURCE_TYPE
			            FROM
			            AW_RESOURCE RES1 LEFT OUTER JOIN
                        RESOURCE_PERFORMANCE_DETAILS RESPERDET ON RESPERDET.RESOURCE_ID = RES1.RESOURCE_ID
                        LEFT OUTER JOIN CATEGORY C1 WITH (NOLOCK) ON C1.CATEGORY_ID = RES1.CATEGORY_ID
                        LEFT OUTER JOIN AW_RESOURCE RES2 WITH (NOLOCK) ON RES2.RESOURCE_ID = RES1.SUPERVISOR_ID
                        LEFT OUTER JOIN AW_RESOURCE RES3 WITH (NOLOCK) ON RES3.RESOURCE_ID = RES1.LAST_MODIFIED_RESOURCE_ID
                        LEFT OUTER JOIN WORK_ALLOCATION_RULE WAR WITH (NOLOCK) ON WAR.RULE_ID = RES1.WORKALLOCATIONRULE_ID
                        WHERE RES1.RESOURCE_ID = @ResourceId";

            try
            {
                // resourceID starts as the caller's Id and is replaced only if that Id fails
                // ValidateResourceId.
                string resourceID = resourceIdentity.Id;
                // When the Id does not pass ValidateResourceId, it is treated as a resource name.
                // A new identity carrying it as Name is passed to GetIdFromResourceName, and the
                // returned Id is used for the query and all later lookups.
                if (!ValidateResourceId(resourceIdentity))
                {
                    ResourceIdentity resourceIdentity1 = new ResourceIdentity();
                    resourceIdentity1.Name = resourceIdentity.Id;
                    resourceID = this.GetIdFromResourceName(resourceIdentity1).Id;
                }
                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var command = accessor.GetSqlStringCommand(sql);
                accessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceID));

                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        resource = new WorkerGroupResource();
                        resource.Identity = new ResourceIdentity();
                        // The resolved id, not the caller's string, goes into the returned
                        // identity, so a call made by name comes back carrying the id.
                        resource.Identity.Id = resourceID;
                        resource.Identity.ResourceType = (ResourceType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        resource.SkillLevelMax = Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        resource.SkillLevelMin = Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        resource.SecurityLevel = Convert.ToInt32(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        resource.Identity.Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).TrimEnd();
                        // As in the worker mapping, Supervisor is always created and an absent
                        // SUPERVISOR_ID leaves its Id empty.
                        resource.Supervisor = new ResourceIdentity();
                        resource.Supervisor.Id = reader.IsDBNull(8) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8));
                        resource.Server = new ServerIdentity();
                        resource.Server.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(9));
                        resource.EmailAddress = reader.IsDBNull(11) ? string.Empty : Convert.ToString(reader.GetColumnValue(11), CultureInfo.InvariantCulture).TrimEnd();
                        resource.Category.Id = reader.IsDBNull(12) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(12));
                        resource.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(14), CultureInfo.InvariantCulture);
                        // The modifier name here comes from column 26, the RES3 self-join on
                        // LAST_MODIFIED_RESOURCE_ID, and is not trimmed.
                        if (!reader.IsDBNull(15))
                        {
                            resource.LastModifiedUser = new ResourceIdentity();
                            resource.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(15));
                            resource.LastModifiedUser.Name = Convert.ToString(reader.GetColumnValue(26), CultureInfo.InvariantCulture);
                        }

                        // Once a rule id exists, the rule name at column 27 is read without its
                        // own null check.
                        if (!reader.IsDBNull(22))
                        {
                            resource.WorkAllocationRule = new WorkAllocationRuleIdentity();
                            resource.WorkAllocationRule.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(22));
                            resource.WorkAllocationRule.Name = Convert.ToString(reader.GetColumnValue(27), CultureInfo.InvariantCulture);
                        }

                        resource.Category.Name = reader.IsDBNull(23) ? string.Empty : Convert.ToString(reader.GetColumnValue(23), CultureInfo.InvariantCulture).TrimEnd();

                        // Same rule as in the worker mapping: "Unknown" and None are used only
                        // when an id exists but the supervisor row was not joined.
                        if (!string.IsNullOrEmpty(resource.Supervisor.Id))
                        {
                            resource.Supervisor.Name = reader.IsDBNull(24) ? "Unknown" : Convert.ToString(reader.GetColumnValue(24), CultureInfo.InvariantCulture).TrimEnd();
                            resource.Supervisor.ResourceType = reader.IsDBNull(28) ? ResourceType.None : (ResourceType)Convert.ToInt16(reader.GetColumnValue(28), CultureInfo.InvariantCulture);
                        }

                        if (!reader.IsDBNull(25))
                        {
                            resource.SecurityKey = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(25));
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.IDENTIFIER_NOT_EXIST, null);
                    }
                }

                if (resource != null)
                {
                    // The NT name is looked up only for the WorkerWinNtGroup type; other group
                    // types leave NTName as the model holds it.
                    if (resource.Identity.ResourceType == ResourceType.WorkerWinNtGroup)
                    {
                        resource.NTName = this.GetNTName(resourceID);
                    }

                    // Members are loaded with the resolved id through GetMembersOf4, passing false
                    // as its second argument.
                    resource.AssociatedResources = GetMembersOf4(resourceID, false);
                    // Extension fields are fetched with the identity the caller passed in, whereas
                    // the NT name and members use the resolved resourceID.
                    resource.ExtensionFields = this.GetResourceExtension(resourceIdentity);
                }
            }
            catch (DbException exception)
            {
                // Same wrapping as in GetWorkerResource, covering the name lookup, the query and
                // the member and extension calls.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATABASE_ACCESS_FAILURE, exception);
            }

            return resource;
        }
    }
}
