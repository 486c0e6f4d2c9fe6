/*
 * Reads process-related records from the main SQL Server database and turns the rows into model
 * objects: maps linked to a case process, a skin exported as XML, a resource's permission on a map
 * version, the processes whose activities call a given business rule, and the case events tied to
 * a process. Each method opens its own DatabaseAccessor on MainDBConnectionString, binds
 * identifiers as binary parameters converted from their string form, and reads columns by
 * position. A DbException raised inside the guarded block is rethrown as a system exception with
 * ErrorCode.SqlException. GetCaseEventAssociations merges the results of GetFireEventsForNode and
 * GetNodeAssociatedCaseEvents.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Common;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Common.Xml;
using DalsaTix.Integration.Model;
using Rule = DalsaTix.Core.Model.Rules.Rule;
using fireEventScope = DalsaTix.Core.Model.Enumerations.EventScopeType;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Process repository implementation
    /// </summary>
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        /// <summary>
        /// Gets the processes associated map.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="ignoreOnlySavedVersions">if set to <c>true</c> [ignore only saved versions].</param>
        /// <returns>processes</returns>
        /// <exception cref="ArgumentException">Thrown when a supplied parameter is null or empty.</exception>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public ProcessIdentityCollection GetProcessesAssociatedMaps (
            ProcessIdentity processIdentity, bool ignoreOnlySavedVersions = false)
        {
            // A null identity is rejected before any connection is made, so the query is never
            // built with a missing id.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // The collection is created up front, so a case process with no associated maps yields
            // an empty collection, not null.
            ProcessIdentityCollection processes = new ProcessIdentityCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // DISTINCT on both name and id collapses the many version rows of one map into a
                // single entry. If a map was renamed between versions, each distinct name still
                // gives its own entry; for example, id A named "Intake" in v1 and "Intake2" in v2
                // gives two identities with id A.
                string sqlGetProcessesAssociatedMaps = "SELECT DISTINCT PROCESS_NAME, PROCESS_ID FROM BUSINESS_PROCESS\r\n" +
                    "\t\t\t\t\t\t\t\tWHERE ASSOCIATED_CASE_PROCESS_ID=@ProcessID";

                DatabaseCommand sqlGetProcessesAssociatedMapsCommand = dbAccessor.GetSqlStringCommand(sqlGetProcessesAssociatedMaps);
                // The id string is turned into bytes because the id columns are binary; the same
                // conversion is reversed when each PROCESS_ID is read back.
                dbAccessor.AddInParameter(sqlGetProcessesAssociatedMapsCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                using (DatabaseReader processMapReader = dbAccessor.ExecuteReader(sqlGetProcessesAssociatedMapsCommand))
                {
                    // Column 0 is the name and column 1 the binary id, matching the order in the
                    // SELECT list above.
                    while (processMapReader.Read())
                    {
                        ProcessIdentity processIdentity1 = new ProcessIdentity();
                        processIdentity1.Name = processMapReader.GetColumnValue(0).ToString();
                        processIdentity1.Id = BinaryConverter.ConvertByteToString((byte[])processMapReader.GetColumnValue(1));
                        processes.Add(processIdentity1);
                    }
                }

                // This loop starts only after the reader has been disposed, so none of these calls
                // runs while the first result set is still open. Each call receives the caller's
                // ignoreOnlySavedVersions flag and its return value is discarded, so anything it
                // produces has to come through the identity object itself.
                foreach (ProcessIdentity proc in processes)
                {
                    this.GetLatestVersionForAssociatedMap(proc, ignoreOnlySavedVersions);
                }
            }
            catch (DbException sqlEx)
            {
                // Only database errors are wrapped here; any other exception, such as a failed
                // cast of a column value, passes to the caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlException, sqlEx);
            }

            return processes;
        }

        /// <summary>
        /// Export Process Skin
        /// </summary>
        /// <param name="skinToExport">Input skin identity</param>
        /// <returns>Resultant xml</returns>
        public string ExportProcessSkin(Skin skinToExport)
        {
            // If nothing is found for the skin id, the method returns this empty string rather
            // than null or an exception.
            ArgumentValidator.ValidateForNotNull("skinToExport", skinToExport);
            string returnValue = string.Empty;

            // The node repository is created here because the skin's nodes are read through it
            // once the skin row is known.
            NodeCommonRepository _nodeCommonRepository = new NodeCommonRepository();
            Skin skin = null;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The subquery limits the result to the highest stored version of the skin; for
                // versions 1.0, 1.1 and 2.0 only the 2.0 row is returned. The LEFT OUTER JOINs
                // keep the row even when it has no category or is not locked. Columns 10 and 11
                // (LOCKED_BY and the locking resource name) are selected but not read below.
                string sqlGetSkinById = @"SELECT PS.VERSION, PS.NAME, PS.DESCRIPTION, PS.CATEGORY_ID, PS.TEMPLATE_PROCESS_ID, PS.PROCESS_PROPERTY_DATA, PS.RULE_DATA, 
                      PS.LAST_MODIFIED_DATE, PS.LAST_MODIFIED_BY_USER, C.NAME AS CatName, PS.LOCKED_BY, AW_RESOURCE.RESOURCE_NAME, PS.VALID_FROM, PS.VALID_TO, PS.COMMENTS
                        FROM PROCESS_SKIN AS PS LEFT OUTER JOIN CATEGORY AS C ON PS.CATEGORY_ID = C.CATEGORY_ID LEFT OUTER JOIN
                        AW_RESOURCE ON PS.LOCKED_BY = AW_RESOURCE.RESOURCE_ID WHERE PS.SKIN_ID = @SkinID
                        AND PS.VERSION = (SELECT MAX(PS1.VERSION) FROM PROCESS_SKIN AS PS1 WHERE PS1.SKIN_ID = @SkinId)";

                DatabaseCommand sqlGetSkinByIdCommand = dbAccessor.GetSqlStringCommand(sqlGetSkinById);
                dbAccessor.AddInParameter(sqlGetSkinByIdCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinToExport.SkinId));

                using (DatabaseReader skinReader = dbAccessor.ExecuteReader(sqlGetSkinByIdCommand))
                {
                    // A loop is used, but the MAX subquery normally leaves a single row; if
                    // several rows share the top version, the last one read wins because skin is
                    // replaced on each pass.
                    while (skinReader.Read())
                    {
                        skin = new Skin();

                        skin.SkinId = skinToExport.SkinId;
                        // Invariant culture keeps number and date conversion independent of the
                        // server's regional settings.
                        skin.Version = Convert.ToDouble(skinReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        skin.SkinName = Convert.ToString(skinReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        // Nullable text columns (description, comments) become empty strings, so
                        // the exported XML never holds null for them.
                        if (!skinReader.IsDBNull(2))
                        {
                            skin.Description = Convert.ToString(skinReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            skin.Description = string.Empty;
                        }

                        // Category, template process and last-modified user are cast straight to
                        // byte arrays, so these columns are expected to be non-null; a DBNull
                        // there would fail the cast.
                        skin.CategoryId = BinaryConverter.ConvertByteToString((byte[])skinReader.GetColumnValue(3));
                        skin.ProcessId = BinaryConverter.ConvertByteToString((byte[])skinReader.GetColumnValue(4));
                        // The property and rule columns hold serialized XML and are turned back
                        // into objects here, so a malformed document fails this step.
                        skin.PropertyData = (SkinPropertyDataEntity)XmlConverter.ConvertFromXml(Convert.ToString(skinReader.GetColumnValue(5), CultureInfo.InvariantCulture), typeof(SkinPropertyDataEntity));
                        skin.RuleData = (Rule)XmlConverter.ConvertFromXml(Convert.ToString(skinReader.GetColumnValue(6), CultureInfo.InvariantCulture), typeof(Rule));
                        skin.LastModifiedDate = Convert.ToDateTime(skinReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        skin.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[])skinReader.GetColumnValue(8));
                        skin.CategoryName = Convert.ToString(skinReader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
                        // The resource id is copied from the last-modified user, and the lock
                        // holder is cleared so the export carries no lock state.
                        skin.ResourceId = skin.LastModifiedUser;
                        skin.LockedByResource = null;

                        // Validity dates stay null when the columns are null, which keeps "no
                        // start" and "no end" distinct from any real date.
                        if (!skinReader.IsDBNull(12))
                        {
                            skin.ActiveFromDate = Convert.ToDateTime(skinReader.GetColumnValue(12), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            skin.ActiveFromDate = null;
                        }

                        if (!skinReader.IsDBNull(13))
                        {
                            skin.ActiveToDate = Convert.ToDateTime(skinReader.GetColumnValue(13), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            skin.ActiveToDate = null;
                        }

                        if (!skinReader.IsDBNull(14))
                        {
                            skin.Comments = Convert.ToString(skinReader.GetColumnValue(14), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            skin.Comments = string.Empty;
                        }
                    }
                }
            }
            catch (DbException sqlEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlException, sqlEx);
            }

            // Everything below runs outside the try block, so database errors raised by these
            // follow-up lookups are not wrapped with ErrorCode.SqlException.
            if (skin != null)
            {
                ProcessIdentity process = new ProcessIdentity();
                process.Id = skin.ProcessId;
                // The node lookup is keyed by the template process at its highest version, not by
                // the skin's own version number.
                process.Version = this.GetMaxTemplateVersion(skin.ProcessId);

                SkinIdentity skinIdentity = new SkinIdentity();
                skinIdentity.Id = skin.SkinId;

                skin.SkinNodes = _nodeCommonRepository.GetSkinNodes(process, skinIdentity);

                ////UI variables are now always defined in the skin, so get skin variables, and not the template variables
                process.Id = skin.SkinId;
                // Variables are read with the skin identity and in server data format.
                skin.SkinProcessVariables = this.GetSkinVariables(skinIdentity, DataFormat.Server);  

                var tagRepository = RepositoryFactory.CreateTagRepository();

                var tagIdentity = new TagItemIdentity();
                tagIdentity.Id = skin.SkinId;
                tagIdentity.ItemType = TagItemType.Skin;

                // Tags are only assigned when at least one exists, so a skin with no tags leaves
                // the Tags property at whatever the new Skin set it to.
                var tags = tagRepository.GetTagsForItem(tagIdentity);
                if (tags.Count > 0)
                {
                    skin.Tags = tags;
                }

                // The fully filled skin, including nodes, variables and tags, is serialized as a
                // single XML string.
                returnValue = XmlConverter.ConvertToXml(skin);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the access permission for process.
        /// </summary>
        /// <param name="mapId">The map id.</param>
        /// <param name="version">The version.</param>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="accessType">Type of the access.</param>
        /// <returns>Access Permission</returns>
        /// <exception cref="ArgumentException">Thrown when a supplied parameter is null or empty.</exception>
        public short GetAccessPermissionForProcess(string mapId, double version, string resourceId, short accessType)
        {
            // No argument validation is done here; the id strings go straight to the binary
            // conversion below.
            DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            // 3 is the value returned when neither the direct lookup nor the group lookup yields a
            // non-null permission.
            short permissionType = 3;

            try
            {
                // The first lookup looks for a token granted to this resource directly on this map
                // version and access type.
                string sqlSelectPermissionType = @"SELECT PERMISSION_TYPE from ACCESS_TOKEN WHERE OWNER_ID = @MapId 
							   and VERSION = @Version 
							   and RESOURCE_ID = @ResourceId 
							   and ACCESS_TYPE = @AccessType";
                DatabaseCommand sqlSelectPermissionTypeCommand = dbAccessor.GetSqlStringCommand(sqlSelectPermissionType);

                dbAccessor.AddInParameter(sqlSelectPermissionTypeCommand, "@MapId", DbType.Binary, BinaryConverter.ConvertStringToByte(mapId));
                // The version is bound as a decimal, so the double must equal the stored VERSION
                // exactly for a match.
                dbAccessor.AddInParameter(sqlSelectPermissionTypeCommand, "@Version", DbType.Decimal, version);
                dbAccessor.AddInParameter(sqlSelectPermissionTypeCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                dbAccessor.AddInParameter(sqlSelectPermissionTypeCommand, "@AccessType", DbType.Int16, accessType);

                using (DatabaseReader permissionTypeReader = dbAccessor.ExecuteReader(sqlSelectPermissionTypeCommand))
                {
                    // The group fallback is used only when no direct row exists. If a direct row
                    // exists but its value is null, the default is kept and groups are not
                    // checked.
                    if (permissionTypeReader.Read() == false)
                    {
                        // This query takes the highest permission among the groups the resource
                        // belongs to directly, one level of GROUP_MEMBERS only. For example, with
                        // no direct token and groups holding 1 and 2, the result is 2.
                        sqlSelectPermissionType = @"	Select MAX(PERMISSION_TYPE) 
									   from ACCESS_TOKEN 
									   where ACCESS_TYPE = @AccessType 
										   and OWNER_ID = @MapId 
										   AND VERSION = @Version 
										   AND RESOURCE_ID in( SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE 
															   MEMBER_RESOURCE_ID = @ResourceId)";

                        // A new command is built, so the parameters are added again; the first
                        // command's parameter set is not reused.
                        sqlSelectPermissionTypeCommand = dbAccessor.GetSqlStringCommand(sqlSelectPermissionType);
                        dbAccessor.AddInParameter(sqlSelectPermissionTypeCommand, "@AccessType", DbType.Int16, accessType);
                        dbAccessor.AddInParameter(sqlSelectPermissionTypeCommand, "@MapId", DbType.Binary, BinaryConverter.ConvertStringToByte(mapId));
                        dbAccessor.AddInParameter(sqlSelectPermissionTypeCommand, "@Version", DbType.Decimal, version);
                        dbAccessor.AddInParameter(sqlSelectPermissionTypeCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                        using (DatabaseReader permissionTypeReaderTemp = dbAccessor.ExecuteReader(sqlSelectPermissionTypeCommand))
                        {
                            // MAX over no matching rows still returns one row holding NULL, which
                            // is why Read succeeding is not enough and the null check is needed.
                            if (permissionTypeReaderTemp.Read() && permissionTypeReaderTemp.IsDBNull(0) == false)
                            {
                                permissionType = Convert.ToInt16(permissionTypeReaderTemp.GetColumnValue(0), CultureInfo.InvariantCulture);
                            }
                        }
                    }
                    else
                    {
                        if (permissionTypeReader.IsDBNull(0) == false)
                        {
                            permissionType = Convert.ToInt16(permissionTypeReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }

                // The return is inside the try so that any DbException raised while reading is
                // still wrapped below.
                return permissionType;
            }
            catch (DbException sqlEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlException, sqlEx);
            }
        }

        /// <summary>
        /// Gets business rule process associations.
        /// </summary>
        /// <param name="businessRuleIdentity">The business rule identity.</param>
        /// <returns>Process Activity Identity Collection</returns>
        /// <exception cref="ArgumentException">Thrown when a supplied parameter is null or empty.</exception>
        public ProcessActivityIdentityCollection GetBusinessRuleProcessAssociations(BusinessRuleIdentity businessRuleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
            ProcessActivityIdentityCollection processActivityIdentityCollection = new ProcessActivityIdentityCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The query has no parameters: it reads every activity that calls one of the three
                // EvaluateRule method names on the named runtime class, across all processes and
                // versions. The business rule is matched afterwards by parsing each row's
                // parameter-mapping XML. The ORDER BY lists each process's newest version first.
                string sqlGetBusinessRuleProcessAssociations = @"SELECT DOTNET_ACTIVITY_DETAIL.PROCESS_ID, 
                                DOTNET_ACTIVITY_DETAIL.PARAMS_MAPPING_XML, 
                                BUSINESS_PROCESS.PROCESS_NAME, 
                                DOTNET_ACTIVITY_DETAIL.VERSION, 
                                DOTNET_ACTIVITY_DETAIL.ACTIVITY_NAME
                        FROM BUSINESS_PROCESS 
                            JOIN DOTNET_ACTIVITY_DETAIL 
                            ON BUSINESS_PROCESS.PROCESS_ID = DOTNET_ACTIVITY_DETAIL.PROCESS_ID 
                            AND BUSINESS_PROCESS.VERSION = DOTNET_ACTIVITY_DETAIL.VERSION
                        WHERE DOTNET_ACTIVITY_DETAIL.CLASS_NAME = 'Singularity.Spp.RuntimeManager.SPPRuntimeManager'
                        AND (DOTNET_ACTIVITY_DETAIL.METHOD_NAME = 'EvaluateRule' OR DOTNET_ACTIVITY_DETAIL.METHOD_NAME = 'EvaluateRule2' OR DOTNET_ACTIVITY_DETAIL.METHOD_NAME = 'EvaluateRule3')
                        ORDER BY DOTNET_ACTIVITY_DETAIL.PROCESS_ID, DOTNET_ACTIVITY_DETAIL.VERSION DESC";
                DatabaseCommand sqlGetBusinessRuleProcessAssociationsCommand = dbAccessor.GetSqlStringCommand(sqlGetBusinessRuleProcessAssociations);

                using (DatabaseReader processActivityReader = dbAccessor.ExecuteReader(sqlGetBusinessRuleProcessAssociationsCommand))
                {
                    while (processActivityReader.Read())
                    {
                        // Rows with no mapping XML are skipped, since there is no parameter that
                        // could name the rule.
                        if (!processActivityReader.IsDBNull(1))
                        {
                            string processId = BinaryConverter.ConvertByteToString((byte[])processActivityReader.GetColumnValue(0));

                            string paramsMappingXml = Convert.ToString(processActivityReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                            if (!string.IsNullOrEmpty(paramsMappingXml))
                            {
                                // The XML is parsed once per row; malformed mapping XML raises an
                                // exception that is not a DbException and so reaches the caller
                                // unwrapped.
                                XmlDocument paramsMappingXmlDoc = XmlHelper.GetXmlDocument(paramsMappingXml, null);

                                var paramElements = paramsMappingXmlDoc.GetElementsByTagName("param");

                                if (paramElements != null)
                                {
                                    foreach (XmlNode node in paramElements)
                                    {
                                        // A match needs a param whose name is "Id" and whose value
                                        // equals the rule id, both compared without regard to
                                        // case. Both attributes are read directly, so a param
                                        // element missing either attribute fails here.
                                        if (string.Compare(node.Attributes["name"].Value, "Id", StringComparison.OrdinalIgnoreCase) == 0 &&
                                            string.Compare(node.Attributes["value"].Value, businessRuleIdentity.Id, StringComparison.OrdinalIgnoreCase) == 0)
                                        {
                                            // One entry is added for every matching param in every
                                            // matching row, so a process that uses the rule in
                                            // several versions, or in several activities, appears
                                            // several times.
                                            ProcessActivityIdentity processActivity = new ProcessActivityIdentity();
                                            processActivity.ProcessId = processId;
                                            processActivity.ProcessName = Convert.ToString(processActivityReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                                            processActivity.Version = Convert.ToDouble(processActivityReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                                            processActivityIdentityCollection.Add(processActivity);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (DbException sqlEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlException, sqlEx);
            }

            return processActivityIdentityCollection;
        }

        /// <summary>
        /// Get Case Event Associations
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <returns>Event Collection</returns>
        public EventAssociationCollection GetCaseEventAssociations(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // The result stays null when neither source returns any association, so callers have
            // to handle null as well as a filled collection.
            EventAssociationCollection eventAssociations = null;

            try
            {
                // Fire events from activities come first in the merged collection, followed by the
                // events associated through rule inputs.
                if (this.GetFireEventsForNode(processIdentity).Count > 0)
                {
                    eventAssociations = new EventAssociationCollection();
                    eventAssociations.AddRange(this.GetFireEventsForNode(processIdentity));
                }

                // Each source is checked for rows before being added, and the collection is
                // created only when the first non-empty source is found.
                if (this.GetNodeAssociatedCaseEvents(processIdentity).Count > 0)
                {
                    if (eventAssociations == null)
                    {
                        eventAssociations = new EventAssociationCollection();
                    }

                    eventAssociations.AddRange(this.GetNodeAssociatedCaseEvents(processIdentity));
                }
            }
            catch (DbException sqlEx)
            {
                // Both helpers already wrap their own DbExceptions, so this catch only handles one
                // that escapes them unwrapped.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlException, sqlEx);
            }

            return eventAssociations;
        }

        /// <summary>
        /// Get Fire Case Event For Node
        /// </summary>
        /// <param name="processIdentity">Map Identity</param>
        /// <returns>Event Collection</returns>
        public EventAssociationCollection GetFireEventsForNode(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            EventAssociationCollection caseEvents = new EventAssociationCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Both pending and completed event columns are read from the nodes and activities
                // of the highest version of the process in BUSINESS_PROCESS. Matching PROCESS_ID
                // and VERSION on ACTIVITY keeps activities from other versions that share a
                // NODE_ID out of the result.
                string sqlSelectFireEvents = @"SELECT EVENT_PENDING,EVENT_PENDING_SCOPE,EVENT_COMPLETED,EVENT_COMPLETED_SCOPE,ACTIVITY_NAME,ACTIVITY_TYPE  FROM BP_NODE 
					INNER JOIN ACTIVITY ON ACTIVITY.NODE_ID=BP_NODE.NODE_ID WHERE BP_NODE.PROCESS_ID=@ProcessId 
					AND BP_NODE.VERSION=(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessId)
					AND BP_NODE.PROCESS_ID=ACTIVITY.PROCESS_ID AND BP_NODE.VERSION=ACTIVITY.VERSION";

                DatabaseCommand sqlSelectFireEventsCommand = dbAccessor.GetSqlStringCommand(sqlSelectFireEvents);
                dbAccessor.AddInParameter(sqlSelectFireEventsCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                using (DatabaseReader fireEventReader = dbAccessor.ExecuteReader(sqlSelectFireEventsCommand))
                {
                    // A single row can yield zero, one or two associations: one for the pending
                    // event and one for the completed event, each kept only if its scope is the
                    // process scope.
                    while (fireEventReader.Read())
                    {
                        // For the pending event only the name is checked for null; the scope
                        // column is converted without a check, so a pending event with a null
                        // scope fails the conversion.
                        if (!fireEventReader.IsDBNull(0) && Convert.ToInt16(fireEventReader.GetColumnValue(1), CultureInfo.InvariantCulture) == (short)fireEventScope.Process)
                        {
                            // The stored activity type is cast to ActivityType and then mapped to
                            // a node type, so the association records which kind of node fires the
                            // event.
                            ActivityType activityType = (ActivityType)Convert.ToInt16(fireEventReader.GetColumnValue(5), CultureInfo.InvariantCulture);

                            EventAssociation caseEvent = new EventAssociation();
                            caseEvent.AssociationType = AssociationType.OBJECT;
                            caseEvent.Identity = new EventIdentity();
                            caseEvent.Identity.Name = Convert.ToString(fireEventReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            caseEvent.Identity.DisplayName = string.Empty;
                            // The association is tied to the requested process by its id and name;
                            // the event itself is identified only by name, with an empty display
                            // name.
                            caseEvent.Id = processIdentity.Id;
                            caseEvent.Name = processIdentity.Name;
                            caseEvent.NodeIdentity = new NodeIdentity();
                            caseEvent.NodeIdentity.NodeType = Enums.GetNodeTypeFromActivityType(activityType);
                            caseEvent.NodeIdentity.Name = Convert.ToString(fireEventReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                            // Both activity fire events are marked as outbound, which sets them
                            // apart from the associated case events built in
                            // GetNodeAssociatedCaseEvents.
                            caseEvent.Usage = Usage.OUTBOUND_EVENTS;

                            caseEvents.Add(caseEvent);
                        }

                        // For the completed event both name and scope are checked for null before
                        // the scope is compared.
                        if (!fireEventReader.IsDBNull(2) && !fireEventReader.IsDBNull(3) && Convert.ToInt16(fireEventReader.GetColumnValue(3), CultureInfo.InvariantCulture) == (short)fireEventScope.Process)
                        {
                            ActivityType activityType = (ActivityType)Convert.ToInt16(fireEventReader.GetColumnValue(5), CultureInfo.InvariantCulture);

                            EventAssociation caseEvent = new EventAssociation();
                            caseEvent.AssociationType = AssociationType.OBJECT;
                            caseEvent.Identity = new EventIdentity();
                            caseEvent.Identity.Name = Convert.ToString(fireEventReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            caseEvent.Identity.DisplayName = string.Empty;
                            caseEvent.Id = processIdentity.Id;
                            caseEvent.Name = processIdentity.Name;
                            caseEvent.NodeIdentity = new NodeIdentity();
                            caseEvent.NodeIdentity.NodeType = Enums.GetNodeTypeFromActivityType(activityType);
                            caseEvent.NodeIdentity.Name = Convert.ToString(fireEventReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                            caseEvent.Usage = Usage.OUTBOUND_EVENTS;

                            caseEvents.Add(caseEvent);
                        }
                    }
                }
            }
            catch (DbException sqlEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlException, sqlEx);
            }

            return caseEvents;
        }

        /// <summary>
        /// Get Node Associated Case Events
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <returns>Event Collection</returns>
        public EventAssociationCollection GetNodeAssociatedCaseEvents(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            EventAssociationCollection caseEvents = new EventAssociationCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Only rule inputs of the process's highest version are read. The LIKE pattern has
                // a wildcard only at the front, so it keeps inputs whose ids end with the fixed
                // suffix.
                string sqlSelectFireEvents = @"SELECT ARI.RULE_INPUT_ID,ACTIVITY_NAME,ACTIVITY_TYPE FROM ACTIVITY_RULE_INPUT ARI
					INNER JOIN ACTIVITY ON ACTIVITY.NODE_ID=ARI.NODE_ID
					WHERE ARI.PROCESS_ID=@ProcessId AND ARI.VERSION=
					(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessId)
					AND ARI.PROCESS_ID=ACTIVITY.PROCESS_ID AND 
					ARI.VERSION=ACTIVITY.VERSION AND ARI.RULE_INPUT_ID LIKE('%1377275FC84A43309CA2D77814FE36C4')"; // associated case event GUID
                DatabaseCommand sqlSelectFireEventsCommand = dbAccessor.GetSqlStringCommand(sqlSelectFireEvents);
                dbAccessor.AddInParameter(sqlSelectFireEventsCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                using (DatabaseReader fireEventReader = dbAccessor.ExecuteReader(sqlSelectFireEventsCommand))
                {
                    while (fireEventReader.Read())
                    {
                        // Every row returned becomes an association; unlike the fire-event query
                        // there is no scope filter here.
                        ActivityType activityType = (ActivityType)Convert.ToInt16(fireEventReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        EventAssociation caseEvent = new EventAssociation();
                        caseEvent.AssociationType = AssociationType.OBJECT;
                        caseEvent.Identity = new EventIdentity();
                        // The event name is the rule input id with the underscore and suffix
                        // removed and the rest trimmed; an id of "OrderShipped" followed by "_"
                        // and the suffix yields "OrderShipped".
                        caseEvent.Identity.Name = Convert.ToString(fireEventReader.GetColumnValue(0), CultureInfo.InvariantCulture).Replace("_1377275FC84A43309CA2D77814FE36C4", string.Empty).Trim();
                        caseEvent.Identity.DisplayName = string.Empty;
                        caseEvent.Id = processIdentity.Id;
                        caseEvent.Name = processIdentity.Name;
                        caseEvent.NodeIdentity = new NodeIdentity();
                        caseEvent.NodeIdentity.NodeType = Enums.GetNodeTypeFromActivityType(activityType);
                        caseEvent.NodeIdentity.Name = Convert.ToString(fireEventReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // These are marked as associated case events, so callers can tell them
                        // apart from the outbound fire events in the merged collection.
                        caseEvent.Usage = Usage.ASSOCIATED_CASE_EVENTS;

                        caseEvents.Add(caseEvent);
                    }
                }
            }
            catch (DbException sqlEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlException, sqlEx);
            }

            return caseEvents;
        }
    }
}
