using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Repository class for the Resource collection/instance classes: the internal lookups behind
    /// the public subordinate, group, map, session and search methods.
    /// </summary>
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        #region Private Methods

        /// <summary>
        /// The resource with this id is never listed as a subordinate or a search result.
        /// </summary>
        private const string SystemResourceIdText = "7DF43CCDF24611D2804B00104B71BD10";

        /// <summary>
        /// Gets the groups whose supervisor is the given group; with recursiveGroups, their
        /// subordinate groups as well, each group listed once.
        /// </summary>
        /// <param name="groupResourceId">Id of the parent group.</param>
        /// <param name="recursiveGroups">Whether the subordinate groups of the subordinates are read too.</param>
        /// <returns>The subordinate groups.</returns>
        private SubordinateCollection InternalGetSubordinateGroups(string groupResourceId, bool recursiveGroups)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("groupResourceId", groupResourceId);

            const string QueryString = @"SELECT AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.SERVER_ID,
                            KNOWN_SERVERS.SERVER_NAME, AW_RESOURCE.MANAGERIAL_LEVEL, AW_RESOURCE.EMAIL_ADDRESS
                        FROM AW_RESOURCE WITH (NOLOCK), KNOWN_SERVERS WITH (NOLOCK)
                        WHERE KNOWN_SERVERS.SERVER_ID = AW_RESOURCE.SERVER_ID
                            AND AW_RESOURCE.SUPERVISOR_ID = @GroupResourceId
                            AND AW_RESOURCE.RESOURCE_TYPE IN (@GroupOfWorkers, @GroupOfSoftware, @GroupOfHardware)
                        ORDER BY AW_RESOURCE.RESOURCE_NAME";

            var subordinates = new SubordinateCollection();
            var visited = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { groupResourceId };
            var pending = new Queue<string>();
            pending.Enqueue(groupResourceId);

            var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            while (pending.Count > 0)
            {
                string parentId = pending.Dequeue();
                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(QueryString);
                accessor.AddInParameter(dbCommand, "@GroupResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(parentId));
                accessor.AddInParameter(dbCommand, "@GroupOfWorkers", DbType.Int16, (short)ResourceType.GroupOfWorkers);
                accessor.AddInParameter(dbCommand, "@GroupOfSoftware", DbType.Int16, (short)ResourceType.GroupOfSoftware);
                accessor.AddInParameter(dbCommand, "@GroupOfHardware", DbType.Int16, (short)ResourceType.GroupOfHardware);

                using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        Subordinate subordinate = ReadSubordinate(reader, true);
                        // A group reached twice through the hierarchy is listed once, and a cycle
                        // of supervisors ends the walk instead of looping.
                        if (visited.Add(subordinate.Identity.Id))
                        {
                            subordinates.Add(subordinate);
                            if (recursiveGroups)
                            {
                                pending.Enqueue(subordinate.Identity.Id);
                            }
                        }
                    }
                }
            }

            return subordinates;
        }

        /// <summary>
        /// Gets the subordinates of a resource as the filter asks: the direct ones, optionally
        /// the members of groups supervised by it, the indirect ones (one more level, or all
        /// levels) and the resource itself; resources excluded from manual work allocation are
        /// dropped when the filter says so.
        /// </summary>
        /// <param name="resource">The supervisor.</param>
        /// <param name="subordinateFilter">The filter; null means the defaults.</param>
        /// <returns>The subordinates, each listed once, sorted by name.</returns>
        private SubordinateCollection InternalGetSubordinates(ResourceIdentity resource, SubordinateFilter subordinateFilter)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            SubordinateFilter filter = subordinateFilter ?? new SubordinateFilter();

            var subordinates = new SubordinateCollection();
            var visited = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { resource.Id };
            var level = new List<string> { resource.Id };
            int depth = 0;

            var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            while (level.Count > 0)
            {
                var nextLevel = new List<string>();
                foreach (string supervisorId in level)
                {
                    foreach (Subordinate subordinate in this.ReadDirectSubordinates(accessor, supervisorId, filter))
                    {
                        if (visited.Add(subordinate.Identity.Id))
                        {
                            subordinates.Add(subordinate);
                            nextLevel.Add(subordinate.Identity.Id);
                        }
                    }
                }

                depth++;
                // One level without GetIndirectSubordinates, two with it, and every level with
                // RetrieveAllIndirectSubordinates.
                if (!filter.RetrieveAllIndirectSubordinates && (!filter.GetIndirectSubordinates || depth >= 2))
                {
                    break;
                }

                level = nextLevel;
            }

            if (filter.IncludeUser)
            {
                SubordinateCollection self = this.ReadSubordinatesById(accessor, resource.Id);
                foreach (Subordinate subordinate in self)
                {
                    subordinates.Add(subordinate);
                }
            }

            if (filter.UseManualWorkAllocationExclusion && subordinates.Count > 0)
            {
                var excluded = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                DatabaseCommand exclusionCommand = accessor.GetSqlStringCommand("SELECT RESOURCE_ID FROM MANUAL_ALLOC_EXCL_RES WITH (NOLOCK)");
                using (DatabaseReader reader = accessor.ExecuteReader(exclusionCommand))
                {
                    while (reader.Read())
                    {
                        excluded.Add(BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)));
                    }
                }

                var kept = new SubordinateCollection();
                foreach (Subordinate subordinate in subordinates)
                {
                    if (!excluded.Contains(subordinate.Identity.Id))
                    {
                        kept.Add(subordinate);
                    }
                }

                subordinates = kept;
            }

            var sorted = new List<Subordinate>(subordinates);
            sorted.Sort();
            var result = new SubordinateCollection();
            foreach (Subordinate subordinate in sorted)
            {
                result.Add(subordinate);
            }

            return result;
        }

        /// <summary>
        /// Reads the resources whose supervisor is the given resource (and, with
        /// UseGroupSubordinates, the members of the groups it supervises), with the filter's
        /// category and managerial level conditions.
        /// </summary>
        private SubordinateCollection ReadDirectSubordinates(DatabaseAccessor accessor, string supervisorId, SubordinateFilter filter)
        {
            string queryString = @"SELECT AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.SERVER_ID,
                            KNOWN_SERVERS.SERVER_NAME, AW_RESOURCE.MANAGERIAL_LEVEL, AW_RESOURCE.EMAIL_ADDRESS
                        FROM AW_RESOURCE WITH (NOLOCK), KNOWN_SERVERS WITH (NOLOCK)
                        WHERE AW_RESOURCE.RESOURCE_ID <> @SystemResourceID
                            AND KNOWN_SERVERS.SERVER_ID = AW_RESOURCE.SERVER_ID";

            if (filter.UseGroupSubordinates)
            {
                queryString += @" AND (AW_RESOURCE.SUPERVISOR_ID = @ResourceID
                            OR AW_RESOURCE.RESOURCE_ID IN (SELECT GROUP_MEMBERS.MEMBER_RESOURCE_ID FROM GROUP_MEMBERS WITH (NOLOCK), AW_RESOURCE GRP WITH (NOLOCK)
                                WHERE GROUP_MEMBERS.GROUP_RESOURCE_ID = GRP.RESOURCE_ID AND GRP.SUPERVISOR_ID = @ResourceID))";
            }
            else
            {
                queryString += " AND AW_RESOURCE.SUPERVISOR_ID = @ResourceID";
            }

            bool useCategory = filter.UseCategory && filter.CategoryIdentity != null && !string.IsNullOrEmpty(filter.CategoryIdentity.Id);
            if (useCategory)
            {
                queryString += " AND AW_RESOURCE.CATEGORY_ID = @CategoryID";
            }

            if (filter.UseManagerialLevel)
            {
                queryString += " AND AW_RESOURCE.MANAGERIAL_LEVEL <= @ManagerialLevel";
            }

            queryString += " ORDER BY AW_RESOURCE.RESOURCE_NAME";

            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(queryString);
            accessor.AddInParameter(dbCommand, "@SystemResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(SystemResourceIdText));
            accessor.AddInParameter(dbCommand, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(supervisorId));
            if (useCategory)
            {
                accessor.AddInParameter(dbCommand, "@CategoryID", DbType.Binary, BinaryConverter.ConvertStringToByte(filter.CategoryIdentity.Id));
            }

            if (filter.UseManagerialLevel)
            {
                accessor.AddInParameter(dbCommand, "@ManagerialLevel", DbType.Int16, filter.ManagerialLevel);
            }

            var subordinates = new SubordinateCollection();
            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    subordinates.Add(ReadSubordinate(reader, true));
                }
            }

            return subordinates;
        }

        /// <summary>
        /// Reads one resource as a subordinate entry.
        /// </summary>
        private SubordinateCollection ReadSubordinatesById(DatabaseAccessor accessor, string resourceId)
        {
            const string QueryString = @"SELECT AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.SERVER_ID,
                            KNOWN_SERVERS.SERVER_NAME, AW_RESOURCE.MANAGERIAL_LEVEL, AW_RESOURCE.EMAIL_ADDRESS
                        FROM AW_RESOURCE WITH (NOLOCK), KNOWN_SERVERS WITH (NOLOCK)
                        WHERE KNOWN_SERVERS.SERVER_ID = AW_RESOURCE.SERVER_ID AND AW_RESOURCE.RESOURCE_ID = @ResourceID";

            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(QueryString);
            accessor.AddInParameter(dbCommand, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

            var subordinates = new SubordinateCollection();
            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    subordinates.Add(ReadSubordinate(reader, true));
                }
            }

            return subordinates;
        }

        /// <summary>
        /// Builds a subordinate from the columns RESOURCE_ID, RESOURCE_NAME, SERVER_ID,
        /// SERVER_NAME, MANAGERIAL_LEVEL (and EMAIL_ADDRESS when withEmail).
        /// </summary>
        private static Subordinate ReadSubordinate(DatabaseReader reader, bool withEmail)
        {
            var subordinate = new Subordinate();
            subordinate.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
            subordinate.Identity.Name = reader.IsDBNull(1) ? string.Empty : Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
            subordinate.Server.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
            subordinate.Server.Name = reader.IsDBNull(3) ? string.Empty : Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
            subordinate.ManagerialLevel = reader.IsDBNull(4) ? (short)0 : Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
            if (withEmail && !reader.IsDBNull(5))
            {
                subordinate.EmailAddress = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
            }

            return subordinate;
        }

        /// <summary>
        /// Gets the resources assigned to the activities of a process version; optionally their
        /// categories, the members of the groups among them and the members of the roles among
        /// them.
        /// </summary>
        private MapResources GetResourcesAssociatedWithMapInternal(ProcessIdentity processIdentity, bool getCategories, bool getGroupResourceMembers, bool getRoleMembers)
        {
            const string QueryString = @"SELECT DISTINCT AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.RESOURCE_TYPE,
                            AW_RESOURCE.SERVER_ID, AW_RESOURCE.CATEGORY_ID, AW_RESOURCE.EMAIL_ADDRESS
                        FROM ACTIVITY_RESOURCE WITH (NOLOCK)
                        INNER JOIN AW_RESOURCE WITH (NOLOCK) ON AW_RESOURCE.RESOURCE_ID = ACTIVITY_RESOURCE.RESOURCE_ID
                        WHERE ACTIVITY_RESOURCE.PROCESS_ID = @ProcessId AND ACTIVITY_RESOURCE.VERSION = @Version";

            var mapResources = new MapResources();
            var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(QueryString);
            accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            accessor.AddInParameter(dbCommand, "@Version", DbType.Double, processIdentity.Version);

            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    var resource = new Resource();
                    resource.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    resource.Identity.Name = reader.IsDBNull(1) ? string.Empty : Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                    resource.ResourceType = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    resource.Identity.ResourceType = (ResourceType)resource.ResourceType;
                    resource.Server = new ServerIdentity();
                    resource.Server.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                    if (!reader.IsDBNull(4))
                    {
                        resource.Category = new CategoryIdentity();
                        resource.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                    }

                    resource.EmailAddress = reader.IsDBNull(5) ? string.Empty : Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).TrimEnd();

                    mapResources.Resources.Add(resource);
                    mapResources.ResourceIds.Add(resource.Identity.Id);
                }
            }

            if (getCategories)
            {
                foreach (Resource resource in mapResources.Resources)
                {
                    if (resource.Category != null && !string.IsNullOrEmpty(resource.Category.Id) && !mapResources.CategoryIds.Contains(resource.Category.Id))
                    {
                        mapResources.CategoryIds.Add(resource.Category.Id);
                        var category = new Category();
                        category.Identity = resource.Category;
                        mapResources.Categories.Add(category);
                    }
                }
            }

            if (getGroupResourceMembers || getRoleMembers)
            {
                var memberIds = new StringCollection();
                foreach (Resource resource in mapResources.Resources)
                {
                    bool isGroup = resource.ResourceType == (short)ResourceType.GroupOfWorkers
                        || resource.ResourceType == (short)ResourceType.GroupOfSoftware
                        || resource.ResourceType == (short)ResourceType.GroupOfHardware;
                    bool isRole = resource.ResourceType == (short)ResourceType.Role
                        || resource.ResourceType == (short)ResourceType.RoleFixed
                        || resource.ResourceType == (short)ResourceType.RoleFloating;
                    if ((isGroup && getGroupResourceMembers) || (isRole && getRoleMembers))
                    {
                        foreach (ResourceIdentity member in this.GetMembersOf3(resource.Identity.Id, false))
                        {
                            if (!mapResources.ResourceIds.Contains(member.Id) && !memberIds.Contains(member.Id))
                            {
                                memberIds.Add(member.Id);
                            }
                        }
                    }
                }

                foreach (string memberId in memberIds)
                {
                    mapResources.ResourceIds.Add(memberId);
                }
            }

            return mapResources;
        }

        /// <summary>
        /// Gets the logon protocol of a session: 0 for the tool, 1 for the web.
        /// </summary>
        private short GetLogonProtocolInternal(string sessionId)
        {
            const string QueryString = "SELECT LOGON_PROTOCOL FROM AW_LOGGEDON_USER WITH (NOLOCK) WHERE SESSION_ID = @SessionId";

            var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(QueryString);
            accessor.AddInParameter(dbCommand, "@SessionId", DbType.Binary, BinaryConverter.ConvertStringToByte(sessionId));

            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                if (reader.Read() && !reader.IsDBNull(0))
                {
                    return Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                }
            }

            // An unknown session is an invalid session.
            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSession, null);
        }

        /// <summary>
        /// Gets the members of a group that belong to the given server.
        /// </summary>
        private ServerResourceCollection GetMembersInGroupForServerInternal(ResourceIdentity groupResourceId, ServerIdentity serverId)
        {
            const string QueryString = @"SELECT AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.RESOURCE_TYPE,
                            KNOWN_SERVERS.SERVER_ID, KNOWN_SERVERS.SERVER_NAME
                        FROM GROUP_MEMBERS WITH (NOLOCK)
                        INNER JOIN AW_RESOURCE WITH (NOLOCK) ON AW_RESOURCE.RESOURCE_ID = GROUP_MEMBERS.MEMBER_RESOURCE_ID
                        INNER JOIN KNOWN_SERVERS WITH (NOLOCK) ON KNOWN_SERVERS.SERVER_ID = AW_RESOURCE.SERVER_ID
                        WHERE GROUP_MEMBERS.GROUP_RESOURCE_ID = @GroupResourceId AND AW_RESOURCE.SERVER_ID = @ServerId
                        ORDER BY AW_RESOURCE.RESOURCE_NAME";

            var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(QueryString);
            accessor.AddInParameter(dbCommand, "@GroupResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(groupResourceId.Id));
            accessor.AddInParameter(dbCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(serverId.Id));

            var members = new ServerResourceCollection();
            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    var member = new ServerResource();
                    member.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    member.Identity.Name = reader.IsDBNull(1) ? string.Empty : Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                    member.Identity.ResourceType = (ResourceType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    member.Server.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                    member.Server.Name = reader.IsDBNull(4) ? string.Empty : Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).TrimEnd();
                    members.Add(member);
                }
            }

            return members;
        }

        /// <summary>
        /// Gets the members of a group as they are exported: the members added to the group
        /// itself, not those it holds through other groups or internally.
        /// </summary>
        private ResourceIdentityCollection GetMembersOfForExport(string resourceId)
        {
            return this.GetMembersOf3(resourceId, true);
        }

        /// <summary>
        /// Searches resources by name (a LIKE on the search text), narrowed by the filter's
        /// group, supervisor, category and server when they are set.
        /// </summary>
        private ResourceSummaryCollection GetResourcesUsingSearchCriteriaInternal(ResourceSearchFilter resourceSearchFilter)
        {
            ArgumentValidator.ValidateForNotNull("resourceSearchFilter", resourceSearchFilter);

            string queryString = @"SELECT AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.RESOURCE_TYPE, AW_RESOURCE.SERVER_ID,
                            AW_RESOURCE.CATEGORY_ID, AW_RESOURCE.EMAIL_ADDRESS
                        FROM AW_RESOURCE WITH (NOLOCK)
                        WHERE AW_RESOURCE.RESOURCE_ID <> @SystemResourceID";

            bool useText = !string.IsNullOrEmpty(resourceSearchFilter.SearchText);
            bool useGroup = resourceSearchFilter.Group != null && !string.IsNullOrEmpty(resourceSearchFilter.Group.Id);
            bool useSupervisor = resourceSearchFilter.Supervisor != null && !string.IsNullOrEmpty(resourceSearchFilter.Supervisor.Id);
            bool useCategoryResource = resourceSearchFilter.CategoryResource != null && !string.IsNullOrEmpty(resourceSearchFilter.CategoryResource.Id);
            bool useCategory = resourceSearchFilter.Category != null && !string.IsNullOrEmpty(resourceSearchFilter.Category.Id);
            bool useServer = resourceSearchFilter.Server != null && !string.IsNullOrEmpty(resourceSearchFilter.Server.Id);

            if (useText)
            {
                queryString += " AND AW_RESOURCE.RESOURCE_NAME LIKE @SearchText";
            }

            if (useGroup)
            {
                queryString += " AND AW_RESOURCE.RESOURCE_ID IN (SELECT MEMBER_RESOURCE_ID FROM GROUP_MEMBERS WITH (NOLOCK) WHERE GROUP_RESOURCE_ID = @GroupId)";
            }

            if (useSupervisor)
            {
                queryString += " AND AW_RESOURCE.SUPERVISOR_ID = @SupervisorId";
            }

            if (useCategoryResource)
            {
                // The category of the given resource.
                queryString += " AND AW_RESOURCE.CATEGORY_ID = (SELECT CATEGORY_ID FROM AW_RESOURCE CR WITH (NOLOCK) WHERE CR.RESOURCE_ID = @CategoryResourceId)";
            }

            if (useCategory)
            {
                queryString += " AND AW_RESOURCE.CATEGORY_ID = @CategoryId";
            }

            if (useServer)
            {
                queryString += " AND AW_RESOURCE.SERVER_ID = @ServerId";
            }

            queryString += " ORDER BY AW_RESOURCE.RESOURCE_NAME";

            var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(queryString);
            accessor.AddInParameter(dbCommand, "@SystemResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(SystemResourceIdText));
            if (useText)
            {
                accessor.AddInParameter(dbCommand, "@SearchText", DbType.String, "%" + resourceSearchFilter.SearchText + "%");
            }

            if (useGroup)
            {
                accessor.AddInParameter(dbCommand, "@GroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceSearchFilter.Group.Id));
            }

            if (useSupervisor)
            {
                accessor.AddInParameter(dbCommand, "@SupervisorId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceSearchFilter.Supervisor.Id));
            }

            if (useCategoryResource)
            {
                accessor.AddInParameter(dbCommand, "@CategoryResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceSearchFilter.CategoryResource.Id));
            }

            if (useCategory)
            {
                accessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceSearchFilter.Category.Id));
            }

            if (useServer)
            {
                accessor.AddInParameter(dbCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceSearchFilter.Server.Id));
            }

            var resources = new ResourceSummaryCollection();
            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    var resource = new ResourceSummary();
                    resource.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    resource.Identity.Name = reader.IsDBNull(1) ? string.Empty : Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                    resource.ResourceType = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    resource.Identity.ResourceType = (ResourceType)resource.ResourceType;
                    resource.Server = new ServerIdentity();
                    resource.Server.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                    if (!reader.IsDBNull(4))
                    {
                        resource.Category = new CategoryIdentity();
                        resource.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                    }

                    resource.EmailAddress = reader.IsDBNull(5) ? string.Empty : Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).TrimEnd();
                    resources.Add(resource);
                }
            }

            return resources;
        }

        #endregion
    }
}
