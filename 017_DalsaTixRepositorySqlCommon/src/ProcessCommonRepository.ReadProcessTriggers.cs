/*
 * Private helpers on the process repository that each load one part of a process definition from
 * the main database: SLA thresholds, email notification settings, default resources, escalation
 * triggers, events, roles and data groupings. Every helper follows the same path. It checks its
 * argument for null and builds a DatabaseAccessor on the base class's main connection string. It
 * then runs parameterized SQL keyed by the process id, stored as binary, and the version, stored
 * as decimal, and copies each result row into model objects. Single-row reads return a
 * default-constructed object when no row matches, and list reads return an empty collection. Roles
 * also fetch members from the resource repository, and groupings combine entity rows with
 * variables from the variable repository, ending with a grouping that holds variables outside any
 * named grouping.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Interfaces.Repository;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        #region Methods (7) 

        /// <summary>
        /// Reads the four SLA threshold columns for the exact process id and version and turns each
        /// stored second count into a Duration. When no row matches, the RagStatus is returned with
        /// whatever values its constructor set.
        /// </summary>
        private RagStatus GetProcessRagStatus (ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            RagStatus processRagStatus = new RagStatus();

            try
            {
                // Each helper builds its own accessor from the main connection string and shares
                // no database objects with the other helpers.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString);

                string strCommand = @" SELECT SLA_STATUS2_THRES_IN_SECS, SLA_STATUS3_THRES_IN_SECS,SLA_STATUS4_THRES_IN_SECS,SLA_STATUS5_THRES_IN_SECS
                                FROM BUSINESS_PROCESS 
                                WHERE PROCESS_ID = @ProcessID AND VERSION = @Version";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(strCommand);
                // The identity holds its id as a string, so it is converted to bytes for the
                // binary PROCESS_ID column; the version is bound as a decimal to match VERSION.
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);

                // The using block disposes the reader when reading finishes or when an exception
                // leaves the block.
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first row is read, since PROCESS_ID plus VERSION is expected to
                    // select a single process version.
                    if (databaseReader.Read())
                    {
                        // Thresholds are stored in seconds, so 3600 becomes
                        // Duration.ConvertFromSeconds(3600). A NULL column makes Convert.ToInt32
                        // throw InvalidCastException, which is not a DbException, so it passes the
                        // catch below unwrapped.
                        processRagStatus.SlaStatus2Threshold = Duration.ConvertFromSeconds(Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture));
                        processRagStatus.SlaStatus3Threshold = Duration.ConvertFromSeconds(Convert.ToInt32(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture));
                        processRagStatus.SlaStatus4Threshold = Duration.ConvertFromSeconds(Convert.ToInt32(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture));
                        processRagStatus.SlaStatus5Threshold = Duration.ConvertFromSeconds(Convert.ToInt32(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture));
                    }
                }
            }
            catch (DbException e)
            {
                // Callers see database failures as a system exception carrying
                // DatabaseAccessError, with the original DbException attached; other exception
                // types are not caught here.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
            }

            return processRagStatus;
        }

        /// <summary>
        /// Builds a process version's email notification settings from one BUSINESS_PROCESS row.
        /// Nullable variable-id and text columns are copied only when present, so absent ones keep
        /// the values the ActivityNotification constructor set.
        /// </summary>
        private ActivityNotification GetProcessActivityNotification (ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            ActivityNotification activityNotification = new ActivityNotification();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString);

                string strCommand = @" SELECT SEND_EMAIL, EMAIL_TO, EMAIL_SUBJECT_VAR_ID, EMAIL_CONTENT_VAR_ID, EMAIL_URL_VAR_ID, USE_ASSOC_FILE, EMAIL_SUBJECT_TEXT, EMAIL_CONTENT_TEXT, EMAIL_URL_TEXT
                                FROM BUSINESS_PROCESS 
                                WHERE PROCESS_ID = @ProcessID AND VERSION = @Version";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(strCommand);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        // SEND_EMAIL is treated as a flag: 0 gives false, and any other value,
                        // such as 1 or -1, gives true.
                        if (Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture) == 0)
                        {
                            activityNotification.SendEmail = false;
                        }
                        else
                        {
                            activityNotification.SendEmail = true;
                        }

                        // The stored number is cast directly to EmailToType, so a number with no
                        // matching enum member is kept as is rather than rejected.
                        activityNotification.SendTo = (EmailToType)Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        // Variable ids are trimmed so that whitespace around the stored value does
                        // not become part of the id.
                        if (!databaseReader.IsDBNull(2))
                        {
                            activityNotification.SubjectVariable.Id = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!databaseReader.IsDBNull(3))
                        {
                            activityNotification.ContentVariable.Id = Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!databaseReader.IsDBNull(4))
                        {
                            activityNotification.UrlVariable.Id = Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        }

                        // USE_ASSOC_FILE follows the same zero/non-zero rule as SEND_EMAIL.
                        if (Convert.ToInt16(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture) == 0)
                        {
                            activityNotification.AppendAssociatedFile = false;
                        }
                        else
                        {
                            activityNotification.AppendAssociatedFile = true;
                        }

                        if (!databaseReader.IsDBNull(6))
                        {
                            activityNotification.SubjectText = Convert.ToString(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!databaseReader.IsDBNull(7))
                        {
                            activityNotification.ContentText = Convert.ToString(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!databaseReader.IsDBNull(8))
                        {
                            activityNotification.UrlText = Convert.ToString(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
                        }
                    }
                }

            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
            }

            return activityNotification;
        }

        /// <summary>
        /// Lists the ACTIVITY_RESOURCE rows of the process version whose NODE_ID is -1, joined to
        /// AW_RESOURCE for the name and type of each resource.
        /// </summary>
        private ResourceIdentityCollection GetProcessDefaultUsableResources (ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            ResourceIdentityCollection resourceIdentities = new ResourceIdentityCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString);

                // The LEFT OUTER JOIN keeps assignments that have no matching AW_RESOURCE row; for
                // those rows, name and type come back NULL and are handled below.
                string strCommand = @" SELECT ACTIVITY_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.RESOURCE_TYPE 
                                FROM ACTIVITY_RESOURCE LEFT OUTER JOIN AW_RESOURCE ON 
                                    ACTIVITY_RESOURCE.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID
                                WHERE PROCESS_ID = @ProcessID AND VERSION = @Version AND NODE_ID = -1";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(strCommand);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Each row yields one ResourceIdentity, in reader order; a query with no rows
                    // yields an empty collection.
                    while (databaseReader.Read())
                    {
                        ResourceIdentity resourceIdentity = new ResourceIdentity();
                        // RESOURCE_ID comes from ACTIVITY_RESOURCE, so it is present even when the
                        // join found no resource; its bytes are converted back into the string id
                        // form.
                        resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));

                        if (!databaseReader.IsDBNull(1))
                        {
                            resourceIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // A missing resource row gives the name "Unknown", so callers still
                            // get an entry they can display.
                            resourceIdentity.Name = "Unknown";
                        }

                        // ResourceType keeps its default when the type column is NULL.
                        if (!databaseReader.IsDBNull(2))
                        {
                            resourceIdentity.ResourceType = (ResourceType)Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }

                        resourceIdentities.Add(resourceIdentity);
                    }
                }

            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
            }

            return resourceIdentities;
        }

        /// <summary>
        /// Reads a process version's escalation triggers, each paired with the exception-map
        /// process it refers to. The result is ordered by trigger type and then by tolerance.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "will resolve later")]
        private TriggerCollection GetProcessTriggers (ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            TriggerCollection triggers = new TriggerCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString);

                // The inner join drops triggers whose EXCEPTION_MAP_ID has no BUSINESS_PROCESS
                // row. The correlated MAX(VERSION) subquery keeps only the newest version of the
                // exception-map process, so the name comes from that version. DISTINCT removes
                // identical rows that remain after the join.
                string strCommand = @" SELECT DISTINCT BP_ESCALATIONS.ESCALATION_ID, BP_ESCALATIONS.TYPE, 
                                        BP_ESCALATIONS.TOLERANCE, BP_ESCALATIONS.EXCEPTION_MAP_ID, 
                                        BUSINESS_PROCESS.PROCESS_NAME
                                FROM BP_ESCALATIONS JOIN BUSINESS_PROCESS ON 
                                    BP_ESCALATIONS.EXCEPTION_MAP_ID = BUSINESS_PROCESS.PROCESS_ID
                                WHERE BP_ESCALATIONS.PROCESS_ID = @ProcessID AND BP_ESCALATIONS.VERSION = @Version AND
                                    BUSINESS_PROCESS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS BP 
                                        WHERE BP.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID)
                                ORDER BY TYPE, TOLERANCE";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(strCommand);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        Trigger trigger = new Trigger();
                        trigger.Identity = new TriggerIdentity();

                        // ESCALATION_ID is narrowed to Int16, so a value outside -32768 to 32767
                        // makes Convert.ToInt16 throw OverflowException.
                        trigger.Identity.Id = Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        trigger.TriggerType = (TriggerType)Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // TOLERANCE fills two fields: TargetDuration receives it as seconds
                        // through Duration, and Tolerance keeps the raw integer. For example, 900
                        // gives ConvertFromSeconds(900) and 900.
                        trigger.TargetDuration = Duration.ConvertFromSeconds(Convert.ToInt32(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture));
                        trigger.Tolerance = Convert.ToInt32(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        trigger.ExceptionMap = new ProcessIdentity();
                        // The exception map is identified only by its id and name; its Version
                        // keeps the ProcessIdentity default.
                        trigger.ExceptionMap.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(3));
                        trigger.ExceptionMap.Name = Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        triggers.Add(trigger);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
            }

            return triggers;
        }

        /// <summary>
        /// Reads the named events of the process version, one ProcessEvent per row, in reader
        /// order.
        /// </summary>
        private ProcessEventCollection GetProcessEventsForVersion (ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            ProcessEventCollection processEvents = new ProcessEventCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString);

                string strCommand = @" SELECT EVENT, DESCRIPTION 
                                FROM BUSINESS_PROCESS_EVENT 
                                WHERE PROCESS_ID = @ProcessID AND VERSION = @Version";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(strCommand);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        ProcessEvent processEvent = new ProcessEvent();
                        // Convert.ToString turns DBNull into an empty string, so a NULL name or
                        // description arrives as "" rather than null.
                        processEvent.Name = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        processEvent.Description = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        processEvents.Add(processEvent);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
            }

            return processEvents;
        }

        /// <summary>
        /// Loads the process roles ordered by role name, together with each role's supervisor and
        /// members. The SQL filters on PROCESS_ID only, so the roles returned are the same for
        /// every version of the process.
        /// </summary>
        private RoleCollection GetProcessRoles (ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            RoleCollection roles = new RoleCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString);

                // The left join supplies the supervisor's name and type from AW_RESOURCE; both
                // columns are NULL when the supervisor has no resource row.
                string strCommand = @" SELECT BUSINESS_PROCESS_ROLES.ROLE_NAME,
	                                BUSINESS_PROCESS_ROLES.ROLE_ID,
	                                BUSINESS_PROCESS_ROLES.SUPERVISOR_ID,
	                                BUSINESS_PROCESS_ROLES.EMAIL_ADDRESS,
	                                BUSINESS_PROCESS_ROLES.SKILL_LEVEL_MAX,
	                                BUSINESS_PROCESS_ROLES.SKILL_LEVEL_MIN,
	                                BUSINESS_PROCESS_ROLES.SECURITY_LEVEL,
	                                BUSINESS_PROCESS_ROLES.TYPE,
	                                AW_RESOURCE.RESOURCE_NAME,
                                    AW_RESOURCE.RESOURCE_TYPE
                                FROM BUSINESS_PROCESS_ROLES LEFT OUTER JOIN AW_RESOURCE ON AW_RESOURCE.RESOURCE_ID = BUSINESS_PROCESS_ROLES.SUPERVISOR_ID
                                WHERE BUSINESS_PROCESS_ROLES.PROCESS_ID = @ProcessId
                                ORDER BY ROLE_NAME";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(strCommand);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        Role role = new Role();

                        role.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        role.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(1));
                        // A supervisor object is created for every role, so role.Supervisor is set
                        // even when SUPERVISOR_ID is NULL.
                        role.Supervisor = new ResourceIdentity();

                        if (!databaseReader.IsDBNull(2))
                        {
                            role.Supervisor.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(2));

                            // Name and type are filled only when the id converts to a non-empty
                            // string. With no resource row, the name becomes "Unknown" and the
                            // type becomes Person. TrimEnd strips trailing spaces from the stored
                            // name.
                            if (!string.IsNullOrEmpty(role.Supervisor.Id))
                            {
                                role.Supervisor.Name = databaseReader.IsDBNull(8)
                                        ? "Unknown"
                                        : Convert.ToString(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture).TrimEnd();

                                role.Supervisor.ResourceType = databaseReader.IsDBNull(9)
                                        ? ResourceType.Person
                                        : (ResourceType)Convert.ToInt16(databaseReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                            }
                        }

                        if (!databaseReader.IsDBNull(3))
                        {
                            role.EmailAddress = Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        }

                        // Skill and security levels are narrowed to Int16, and the role type is
                        // cast from the stored number. A NULL in any of these columns makes the
                        // conversion throw InvalidCastException.
                        role.MaxSkillLevel = Convert.ToInt16(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        role.MinSkillLevel = Convert.ToInt16(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        role.SecurityLevel = Convert.ToInt16(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        role.RoleType = (RoleType)Convert.ToInt16(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture);

                        // Members are loaded for each role through a new resource repository while
                        // this reader is still open, so n roles cause n additional member lookups.
                        IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                        role.AssociatedResources = resourceRepository.GetRoleMembers(role.Identity);

                        roles.Add(role);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
            }

            return roles;
        }

        /// <summary>
        /// Gets the groupings for a process.
        /// </summary>
        /// <param name="processSummary">The process summary.</param>
        private GroupingCollection GetProcessGroupings (ProcessSummary processSummary)
        {
            // Builds a process's data groupings in three steps. Entity rows owned by the process
            // version become groupings. Variables from the variable repository are then sorted
            // into those groupings by entity name. Finally, a grouping with a fixed id collects
            // the variables that belong to no named grouping.
            ArgumentValidator.ValidateForNotNull("processSummary", processSummary);

            GroupingCollection groupings = new GroupingCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString);

                // OWNER_ID links each entity to the process id; the loop below reads only the
                // first three selected columns.
                string strCommand = @" SELECT ENTITY.ENTITY_ID, ENTITY.NAME, ENTITY.DESCRIPTION, ENTITY.CATEGORY_ID, CATEGORY.NAME 
                                FROM ENTITY LEFT OUTER JOIN CATEGORY ON ENTITY.CATEGORY_ID = CATEGORY.CATEGORY_ID
                                WHERE OWNER_ID = @ProcessId AND VERSION = @Version";

                // only worry about the category if we release version 1 of the process
                if (!string.IsNullOrEmpty(processSummary.Category.Id) &&
                    processSummary.Identity.Version == 0.0)
                {
                    // For example, a summary with a category id and version 0.0 returns only the
                    // entities in that category, while any other version returns all entities of
                    // the process version.
                    strCommand += " AND ENTITY.CATEGORY_ID = @CategoryId";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(strCommand);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processSummary.Identity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processSummary.Identity.Version);

                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(processSummary.Category.Id));

                // Collects the variables for the trailing ungrouped grouping and is filled by two
                // separate paths below. Only the second path skips variable ids that are already
                // present.
                VariableCollection allUngroupedVariables = new VariableCollection();

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        Grouping grouping = new Grouping();
                        grouping.Identity = new GroupingIdentity();

                        grouping.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        grouping.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        if (!databaseReader.IsDBNull(2))
                        {
                            grouping.Description = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // A NULL description becomes an empty string, so these groupings never
                            // carry a null Description.
                            grouping.Description = string.Empty;
                        }

                        groupings.Add(grouping);
                    }
                }

                // verify that we have variables not in groupings yet
                VariableCollection variables = variableRepository.GetVariables2(processSummary, DataFormat.XMLAndVariableProperties, string.Empty, true, null, 
                    true, true, false, true, false, null);

                // When the process has no groupings, every variable goes into the ungrouped set
                // with only DisplayName and Id copied. In that case the per-grouping loop below
                // has nothing to iterate.
                if (groupings.Count == 0 && variables.Count > 0)
                {
                    foreach (Variable variable in variables)
                    {
                        Variable ungroupedVariable = new Variable();
                        ungroupedVariable.Identity = new VariableIdentity();
                        ungroupedVariable.Identity.DisplayName = variable.Identity.DisplayName;
                        ungroupedVariable.Identity.Id = variable.Identity.Id;
                        allUngroupedVariables.Add(ungroupedVariable);
                    }
                }

                // set category for the ungrouped variables
                GroupingCollection ungroupedGroupings = new GroupingCollection();
                // Each database grouping gets a parallel copy that shares its Identity,
                // Description and Category objects and receives its own variable list.
                foreach (Grouping uGrouping in groupings)
                {
                    Grouping ungroupGrouping = new Grouping();
                    VariableCollection ungroupedVariables = new VariableCollection();

                    ungroupGrouping.Description = uGrouping.Description;
                    ungroupGrouping.Identity = uGrouping.Identity;
                    ungroupGrouping.Category = uGrouping.Category;

                    // Every variable is scanned for every grouping. A variable whose Entity.ID
                    // differs from the fixed ungrouped id joins this grouping when its entity name
                    // equals the grouping name. A variable whose Entity.ID equals that id goes to
                    // the ungrouped set. A named-entity variable that matches no grouping name
                    // ends up in neither list.
                    foreach (Variable originalVariable in variables)
                    {
                        // Matching uses the entity name, not the entity id, so two groupings with
                        // the same name would each receive the same variables.
                        if (originalVariable.Entity.ID != "4FEE4E069417475DAC5D2C2E5C95CA49")
                        {
                            if (originalVariable.Entity.Name == uGrouping.Identity.Name)
                            {
                                Variable ungroupedVariable = new Variable();
                                ungroupedVariable.Identity = new VariableIdentity();
                                ungroupedVariable.Identity.DisplayName = originalVariable.Identity.DisplayName;
                                ungroupedVariable.Identity.Id = originalVariable.Identity.Id;

                                // This linear scan keeps each variable id at most once per
                                // grouping copy; it continues after a hit, but the outcome is the
                                // same.
                                bool varFound = false;
                                foreach (Variable ungroupVariable in ungroupedVariables)
                                {
                                    if (ungroupVariable.Identity.Id == originalVariable.Identity.Id)
                                    {
                                        varFound = true;
                                    }
                                }

                                if (!varFound)
                                {
                                    ungroupedVariables.Add(ungroupedVariable);
                                }
                            }
                        }
                        else
                        {
                            // this is the stuff that is left in the ungrouped group after we determined each group to be specific or ungrouped
                            Variable ungroupedVariable = new Variable();
                            ungroupedVariable.Identity = new VariableIdentity();
                            ungroupedVariable.Identity.DisplayName = originalVariable.Identity.DisplayName;
                            ungroupedVariable.Identity.Id = originalVariable.Identity.Id;

                            // This branch runs once per grouping, so the same ungrouped variable
                            // is seen repeatedly. With groupings A and B, for example, it is added
                            // on the pass for A and then found and skipped on the pass for B.
                            bool varFound = false;
                            foreach (Variable allUngroupedVariable in allUngroupedVariables)
                            {
                                if (allUngroupedVariable.Identity.Id == originalVariable.Identity.Id)
                                {
                                    varFound = true;
                                }
                            }

                            if (!varFound)
                            {
                                allUngroupedVariables.Add(ungroupedVariable);
                            }

                        }
                    }

                    // The copy carries only the variables matched to it by name; ungrouped
                    // variables are kept in the separate set.
                    ungroupGrouping.Variables = ungroupedVariables;
                    ungroupedGroupings.Add(ungroupGrouping);
                }

                // need to merge the two groupings together because the groupings without variables will not be procured
                // but we want them the groupings for the studio to display
                foreach (Grouping grouping in ungroupedGroupings)
                {
                    // don't add the grouping if we already exist, because we have the variables already
                    if (groupings.FindDataGroup(grouping) == null)
                    {
                        // A copy is appended to the result only when FindDataGroup reports no
                        // match. A matched database grouping stays as it was read, without the
                        // variable list built for its copy.
                        groupings.Add(grouping);
                    }
                }

                // do final pass at finding the ungrouped item
                Grouping unGroup = new Grouping();
                // The trailing grouping uses the same fixed id that the loop above compares
                // Entity.ID against.
                unGroup.Identity.Id = "4FEE4E069417475DAC5D2C2E5C95CA49";
                // With no category id and version 0.0, the group is placed in a fixed
                // uncategorized category with a localized name. Otherwise it shares the summary's
                // own category object.
                if (string.IsNullOrEmpty(processSummary.Category.Id) && processSummary.Identity.Version == 0.0)
                {
                    unGroup.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                    unGroup.Category.Name = Strings.GetString(StringName.UnCategorized);
                }
                else
                {
                    unGroup.Category = processSummary.Category;
                }
                unGroup.Variables = allUngroupedVariables;
                // This grouping is appended unconditionally, so a successful call always returns
                // at least one grouping, and the last one is the ungrouped group, even when it
                // holds no variables.
                groupings.Add(unGroup);

            }
            catch (DbException e)
            {
                // Failures from the variable repository call are wrapped here only when they are a
                // DbException; any other exception propagates unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
            }

            return groupings;
        }

        #endregion Methods 
    }
}
