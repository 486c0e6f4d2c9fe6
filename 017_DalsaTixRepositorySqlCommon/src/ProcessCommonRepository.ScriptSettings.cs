namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Activities.CaptureActivities;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Groupings;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Process Common Repository
    /// </summary>
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        #region <IProcessRepository>

        /// <summary>
        /// Retrieves Process Access Tokens.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>Collection of Access Tokens.</returns>
        /// <exception cref="SystemException">DB Failure.</exception>
        public ResourceAccessCollection GetProcessAccessTokens(DalsaTix.Core.Model.Processes.ProcessIdentity processIdentity)
        {
            // A null identity is rejected before any connection is created; unlike the other
            // public methods here, the id string is not separately checked for being empty.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // Created before the try block, so the caller gets an empty collection, not null, when
            // no token row matches.
            ResourceAccessCollection resourceAccessCollection = new ResourceAccessCollection();
            string sqlCmd = string.Empty;
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.ServerDatabase);
                // The filter is on OWNER_ID, so the process is the owner of the token rows. The
                // LEFT OUTER JOIN keeps tokens whose resource has no AW_RESOURCE row; for those,
                // RESOURCE_NAME and RESOURCE_TYPE come back as database nulls, which the checks on
                // columns 3 and 4 handle.
                sqlCmd = @"SELECT ACCESS_TYPE, ACCESS_TOKEN.RESOURCE_ID, PERMISSION_TYPE,RESOURCE_NAME, AW_RESOURCE.RESOURCE_TYPE
						FROM ACCESS_TOKEN LEFT OUTER JOIN AW_RESOURCE ON 
                        AW_RESOURCE.RESOURCE_ID = ACCESS_TOKEN.RESOURCE_ID
						WHERE OWNER_ID = @ProcessId AND VERSION = @Version";

                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(sqlCmd);
                // Process ids are stored as binary, so the string id is converted to bytes; the
                // version is bound as a decimal. The other queries bind the process in the same
                // way.
                accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        ResourceAccess accessToken = new ResourceAccess();
                        // The column is converted to Int16 with the invariant culture and then
                        // cast to the enum; a C# enum cast accepts any short, including one that
                        // matches no named member.
                        accessToken.AccessType = (AccessType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        accessToken.ResourceIdentity = new ResourceIdentity();
                        // The resource id is read from ACCESS_TOKEN, not from the joined table, so
                        // it is present even when no AW_RESOURCE row matched.
                        accessToken.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                        accessToken.PermissionType = (PermissionType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        if (!reader.IsDBNull(3))
                        {
                            accessToken.ResourceIdentity.Name = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // When the join found no resource row, the name is set to the fixed
                            // text "Unknown" and is never left null.
                            accessToken.ResourceIdentity.Name = "Unknown";
                        }

                        // When no resource row matched, ResourceType stays at whatever default
                        // ResourceIdentity gives it.
                        if (!reader.IsDBNull(4))
                        {
                            accessToken.ResourceIdentity.ResourceType = (ResourceType)Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }

                        resourceAccessCollection.Add(accessToken);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is translated here; conversion or cast errors raised while
                // mapping rows propagate unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, dbException);
            }

            return resourceAccessCollection;
        }

        #region GetServerVariables

        /// <summary>
        /// Retrieves the server variables from map level classification group.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="varIdList">The variable identifier list.</param>
        /// <exception cref="SystemException">DB Failure.</exception>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required")]
        private void GetServerVariableFromMapLevelClassificationGroup(DalsaTix.Core.Model.Processes.ProcessIdentity processIdentity, DalsaTix.Core.Model.StringCollection varIdList)
        {
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.ServerDatabase);
                DatabaseCommand dbCommand = null;
                // Reads the whole SETTINGS_XML of the process version; only the first returned row
                // is looked at.
                string sqlCmd = @" SELECT SETTINGS_XML FROM BUSINESS_PROCESS
                                WHERE PROCESS_ID = @ProcessId AND VERSION = @Version ";

                dbCommand = accessor.GetSqlStringCommand(sqlCmd);
                accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                BusinessProcessSettings businessProcessArtifact = null;
                using (DatabaseReader dataReader = accessor.ExecuteReader(dbCommand))
                {
                    // Skips deserialization when there is no row, when the column is null, or when
                    // its text is empty. Convert.ToString turns both a null reference and DBNull
                    // into an empty string, so database nulls also fall under the IsNullOrEmpty
                    // check.
                    if (dataReader.Read() && dataReader.GetColumnValue(0) != null && !string.IsNullOrEmpty(Convert.ToString(dataReader.GetColumnValue(0))))
                    {
                        // XmlConverter deserializes the text into BusinessProcessSettings. The
                        // nested null checks below allow XML that has no capture settings or no
                        // classification group variable id.
                        businessProcessArtifact = (BusinessProcessSettings)XmlConverter.ConvertFromXml(Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture), typeof(BusinessProcessSettings));
                        if (businessProcessArtifact != null && businessProcessArtifact.CaptureProcessSettings != null && !string.IsNullOrEmpty(businessProcessArtifact.CaptureProcessSettings.ClassificationGroupVarId))
                        {
                            // The collection is passed in by the caller and shared with the
                            // activity-level reader, so ids from both levels end up in one list.
                            varIdList.AddUniqueString(businessProcessArtifact.CaptureProcessSettings.ClassificationGroupVarId);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, dbException);
            }
        }

        /// <summary>
        /// Retrieves the server variables from activity level classification group.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="varIdList">The variable identifier list.</param>
        /// <exception cref="SystemException">DB Failure.</exception>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required")]
        private void GetServerVariablesFromActivityLevelClassificationGroup(DalsaTix.Core.Model.Processes.ProcessIdentity processIdentity, DalsaTix.Core.Model.StringCollection varIdList)
        {
            // These five node types are the ones handled by the switch below. Each short value is
            // formatted with the invariant culture and the values are joined with ", " into the IN
            // clause; for example, two types with values a and b give "IN (a, b)". The values come
            // from this array, not from parameters.
            short[] validNodeType = new short[] { (short)NodeType.Scan, (short)NodeType.DocumentReview, (short)NodeType.NormalData, (short)NodeType.SeparationClassificationCaptureActivity, (short)NodeType.Composite };
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.ServerDatabase);
                DatabaseCommand dbCommand = null;
                string sqlCmd = string.Empty;

                // Each returned row pairs an activity's design-time type with its settings XML;
                // every matching activity in the process version is read, not just the first.
                sqlCmd = @" SELECT DESIGN_TIME_TYPE, SETTINGS_XML FROM ACTIVITY
                                WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND 
                                        DESIGN_TIME_TYPE IN (" + string.Join(", ", validNodeType.Select(x => x.ToString(CultureInfo.InvariantCulture))) + ")";

                dbCommand = accessor.GetSqlStringCommand(sqlCmd);
                accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                using (DatabaseReader dataReader = accessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        // The type column decides which settings class the XML of column 1 is
                        // deserialized into. Because the SQL filter and the switch cases list the
                        // same five types, every returned row has a matching case.
                        NodeType nodeType = (NodeType)Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        switch (nodeType)
                        {
                            case NodeType.Scan:
                                // The scan, document review, validation and separation cases
                                // follow one pattern: deserialize into the type-specific settings
                                // class and add its ClassificationGroupVarId only when that id is
                                // non-empty.
                                ScanCaptureActivitySettings scanSettings = (ScanCaptureActivitySettings)XmlConverter.ConvertFromXml(Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture), typeof(ScanCaptureActivitySettings));
                                if (!string.IsNullOrEmpty(scanSettings.ClassificationGroupVarId))
                                {
                                    varIdList.AddUniqueString(scanSettings.ClassificationGroupVarId);
                                }

                                break;
                            case NodeType.DocumentReview:
                                DocumentReviewCaptureActivitySettings reviewSettings = (DocumentReviewCaptureActivitySettings)XmlConverter.ConvertFromXml(Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture), typeof(DocumentReviewCaptureActivitySettings));
                                if (!string.IsNullOrEmpty(reviewSettings.ClassificationGroupVarId))
                                {
                                    varIdList.AddUniqueString(reviewSettings.ClassificationGroupVarId);
                                }

                                break;
                            case NodeType.NormalData:
                                ValidationCaptureActivitySettings validateSettings = (ValidationCaptureActivitySettings)XmlConverter.ConvertFromXml(Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture), typeof(ValidationCaptureActivitySettings));
                                if (!string.IsNullOrEmpty(validateSettings.ClassificationGroupVarId))
                                {
                                    varIdList.AddUniqueString(validateSettings.ClassificationGroupVarId);
                                }

                                break;
                            case NodeType.SeparationClassificationCaptureActivity:
                                SeparationClassificationCaptureActivitySettings separationSettings = (SeparationClassificationCaptureActivitySettings)XmlConverter.ConvertFromXml(Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture), typeof(SeparationClassificationCaptureActivitySettings));
                                if (!string.IsNullOrEmpty(separationSettings.ClassificationGroupVarId))
                                {
                                    varIdList.AddUniqueString(separationSettings.ClassificationGroupVarId);
                                }

                                break;
                            case NodeType.Composite:
                                // A composite activity holds a list of actions rather than a
                                // single group id, so it is deserialized and each of its actions
                                // is examined.
                                CompositeCaptureActivitySettings compositeCapture = (CompositeCaptureActivitySettings)XmlConverter.ConvertFromXml(Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture), typeof(CompositeCaptureActivitySettings));
                                if (compositeCapture != null && compositeCapture.Actions != null)
                                {
                                    foreach (DalsaTix.Core.Model.Capture.Action action in compositeCapture.Actions)
                                    {
                                        // The && evaluates left to right, so the nested separation
                                        // settings are read only for actions whose type is
                                        // SystemSeparation; other action types add nothing.
                                        if (action.ActionType == CpuServerActionType.SystemSeparation
                                        && !string.IsNullOrEmpty(action.SeparationClassificationCaptureActivitySettings.ClassificationGroupVarId))
                                        {
                                            string value = action.SeparationClassificationCaptureActivitySettings.ClassificationGroupVarId;
                                            varIdList.AddUniqueString(value);
                                        }
                                    }
                                }

                                break;
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, dbException);
            }
        }

        /// <summary>
        /// Get all the classification group variables from a process
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="serverVariableCollection">Server variable  list</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required")]
        private void GetServerVariablesFromClassificationGroup(DalsaTix.Core.Model.Processes.ProcessIdentity processIdentity, VariableCollection serverVariableCollection)
        {
            // This method reads variables and adds them to the collection passed in; it returns
            // nothing itself.
            try
            {
                // One list is shared by both collection steps below. Map-level ids are added
                // before activity-level ids, and that order is the order in which the variables
                // are looked up and added.
                StringCollection varIdList = new StringCollection();

                // map level Clasification group variable
                GetServerVariableFromMapLevelClassificationGroup(processIdentity, varIdList);

                // Activity level group
                GetServerVariablesFromActivityLevelClassificationGroup(processIdentity, varIdList);

                // When neither level supplies a classification group variable, no variable query
                // runs and the caller's collection is left unchanged.
                if (varIdList.Count > 0)
                {
                    // One accessor serves every lookup, but each variable id gets its own freshly
                    // built command with its own parameters.
                    DatabaseAccessor accessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.ServerDatabase);
                    DatabaseCommand dbCommand = null;
                    foreach (string variableId in varIdList)
                    {
                        // Empty ids are skipped, so they never reach the VarId parameter.
                        if (!string.IsNullOrEmpty(variableId))
                        {
                            // The variable must be owned by the server id and have the requested
                            // VAR_ID. BUSINESS_PROCESS is listed in the same FROM clause with only
                            // its own id and version filters, so a row comes back only if that
                            // process version exists. Only the first row returned is read.
                            string sqlCmd = @" SELECT VARIABLE.VAR_ID,VARIABLE.DISPLAY_NAME, VARIABLE.VAR_TYPE, VARIABLE.DYNAMIC,
                                                VARIABLE.CATEGORY_ID, VARIABLE.ENTITY_ID, VARIABLE.VAR_VALUE, VARIABLE.IS_SECURE 
                                            FROM VARIABLE, BUSINESS_PROCESS 
                                            WHERE 
	                                            VARIABLE.OWNER_ID = @serverId AND VARIABLE.VAR_ID=@VarId AND
	                                            BUSINESS_PROCESS.PROCESS_ID = @ProcessId AND BUSINESS_PROCESS.VERSION = @Version";

                            dbCommand = accessor.GetSqlStringCommand(sqlCmd);
                            accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                            accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                            // The owner is the server id from GlobalSettings, converted to bytes
                            // like the process id, not the process id itself.
                            accessor.AddInParameter(dbCommand, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                            // Variable ids are bound as strings, unlike the binary process and
                            // server ids.
                            accessor.AddInParameter(dbCommand, "@VarId", DbType.String, variableId);

                            using (DatabaseReader dataReader = accessor.ExecuteReader(dbCommand))
                            {
                                if (dataReader.Read())
                                {
                                    // The id is trimmed; if it is blank after trimming, or was
                                    // null, Convert.ToString yields an empty string and no
                                    // variable is added.
                                    string variableId1 = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                                    string variableName = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                                    if (!string.IsNullOrEmpty(variableId1))
                                    {
                                        Variable variable = new Variable();
                                        variable.Identity.Id = variableId1;
                                        variable.Identity.DisplayName = variableName;
                                        // VariableType and BaseVariableType are both set from the
                                        // same VAR_TYPE column.
                                        variable.VariableType = (VariableType)Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                                        variable.BaseVariableType = (VariableType)Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                                        variable.Dynamic = Convert.ToBoolean(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                                        variable.Category = new CategoryIdentity();
                                        // Column 4 is cast to byte[] with no null check, while
                                        // column 5 is checked for DB null first; when column 5 is
                                        // null, the new Grouping keeps its default identity.
                                        variable.Category.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                                        variable.Grouping = new Grouping();
                                        if (!dataReader.IsDBNull(5))
                                        {
                                            variable.Grouping.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5));
                                        }

                                        variable.Value = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                                        variable.IsSecure = Convert.ToBoolean(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                                        // A secure variable never carries its stored value out of
                                        // this method, because the value is replaced by an empty
                                        // string. A non-secure value is passed through
                                        // VariableConverter with the process name and the display
                                        // name, except for XML document variables, whose raw
                                        // stored text is kept.
                                        if (variable.IsSecure)
                                        {
                                            variable.Value = string.Empty;
                                        }
                                        else if (variable.VariableType != VariableType.XMLDocumentVariable)
                                        {
                                            variable.Value = VariableConverter.ConvertVariableValue(variable.Value, variable.VariableType, processIdentity.Name, variable.Identity.DisplayName, false);
                                        }

                                        // Added to the caller's collection in lookup order, after
                                        // any items it already held.
                                        serverVariableCollection.Add(variable);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, dbException);
            }
        }

        #endregion GetServerVariables

        /// <summary>
        /// Get the Activity Script Settings
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="nodeId">Node Id</param>
        /// <param name="progId">Name of the Script Engine - NTScript,VBScript,JScript, CSharp</param>
        /// <param name="preloadRunDataExchangeFunction">Script loaded from the cache</param>
        /// <param name="script">TestScript to be loaded on demand</param>
        public void GetScriptSettingsForActivity(DalsaTix.Core.Model.Processes.ProcessIdentity processIdentity, short nodeId, out string progId, out bool preloadRunDataExchangeFunction, out string script)
        {
            // Both a null identity and an empty id are rejected before any query runs.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            // Every out parameter gets a default first, so when no ACTIVITY row matches the node,
            // the caller receives empty strings and false.
            progId = string.Empty;
            preloadRunDataExchangeFunction = false;
            script = string.Empty;
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.ServerDatabase);
                // Reads the activity of one node in the process version; if several rows match,
                // only the first is read.
                string sqlCmd = @"SELECT USE_PRELOAD_SCRIPT, SCRIPT_ENGINE_NAME, SCRIPT FROM ACTIVITY WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";

                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(sqlCmd);
                accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // The node id is bound as Int16, matching the short parameter of this method.
                accessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);

                using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        // Only a stored value of exactly 1 sets the flag; 0 or 2 would both leave
                        // it false. A DB null in this column cannot be converted to Int16 and
                        // makes Convert throw InvalidCastException, which the DbException catch
                        // below does not wrap.
                        if (Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture) == 1)
                        {
                            preloadRunDataExchangeFunction = true;
                        }

                        // Convert.ToString returns an empty string for null or DBNull, so Trim
                        // never runs on null. Both the engine name and the script text lose
                        // leading and trailing whitespace.
                        progId = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        script = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                    }
                }
            }
            catch (DbException sqlException)
            {
                 // Only failures from the database layer become a DatabaseFailure system
                 // exception.
                 throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, sqlException);
            }
        }

        /// <summary>
        /// Get the Net Script Settings
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="nodeId">Node Id</param>
        /// <param name="className">Class Name of the Script Engine</param>
        /// <param name="startMethod">Start Method Name of the Script Engine</param>
        /// <param name="script">TestScript containing Net Code</param>
        public void GetNetScriptSettingsForActivity(DalsaTix.Core.Model.Processes.ProcessIdentity processIdentity, short nodeId, out string className, out string startMethod, out string script)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            // Every out parameter defaults to empty, which is what the caller receives when
            // NET_SCRIPT_ACTIVITY_DETAIL has no row for the node.
            className = string.Empty;
            startMethod = string.Empty;
            script = string.Empty;
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.ServerDatabase);
                // The column order (start method, class namespace, script) differs from the order
                // of the out parameters; the reads below map column 0 to startMethod and column 1
                // to className.
                string sqlCmd = @"SELECT START_METHOD, CLASS_NAMESPACE, SCRIPT FROM NET_SCRIPT_ACTIVITY_DETAIL WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";

                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(sqlCmd);
                accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                accessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);

                using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        // Each value is trimmed, and null columns become empty strings through
                        // Convert.ToString.
                        startMethod = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        className = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        script = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                    }
                }
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, sqlException);
            }
        }

        /// <summary>
        /// Retrieve the Activity Information for the given activity with respect to Net Code
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="nodeId">NodeId</param>
        /// <param name="className">Class Name</param>
        /// <param name="startMethod">StartMethod</param>
        /// <param name="script">Script</param>
        /// <returns>Reference Paths</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Reviewed")]
        public StringCollection GetNetScriptActivityInfo(DalsaTix.Core.Model.Processes.ProcessIdentity processIdentity, short nodeId, out string className, out string startMethod, out string script)
        {
            // Validation matches that of GetNetScriptSettingsForActivity, so invalid input fails
            // here before either the settings or the reference paths are requested.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            // This collection is returned only if the server repository call is never reached;
            // once that call succeeds, its result replaces this one.
            StringCollection referencePaths = new StringCollection();
            className = string.Empty;
            startMethod = string.Empty;
            script = string.Empty;

            try
            {
                // The out values are filled directly by the settings method. That method already
                // wraps its own DbException, so the catch below mainly covers the reference path
                // lookup.
                this.GetNetScriptSettingsForActivity(processIdentity, nodeId, out className, out startMethod, out script);
                bool isservertaskloaded = true;
                // The reference paths come from a server repository created through the factory,
                // with the flag set to true. They do not depend on the process or the node, so
                // each node gets the same paths.
                referencePaths = RepositoryFactory.CreateServerRepository().RetrieveReferencePaths(isservertaskloaded);
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, sqlException);
            }

            return referencePaths;
        }

        /// <summary>
        /// Gets the process variable associations.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="varId">The variable identifier.</param>
        /// <param name="isProcessEvent">if set to <c>true</c> [is process event].</param>
        /// <param name="mapAssociations">The map associations.</param>
        /// <param name="nodeAssociations">The node associations.</param>
        public void GetProcessVariableAssociations(DalsaTix.Core.Model.Processes.ProcessIdentity processIdentity, string varId, bool isProcessEvent, VariableAssociationCollection mapAssociations, VariableAssociationCollection nodeAssociations)
        {
            // The identity must be non-null, have a non-empty id and pass
            // ValidateNumberForNegative on its version; varId must be non-empty.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateNumberForNegative("Version", processIdentity.Version);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            try
            {
                // The caller's identity object is changed here: when a summary is found, its Name
                // is overwritten. That name is later passed to GetActivityRuleInputAssociations;
                // when no summary is found, any existing Name is kept.
                ProcessSummary summary = GetProcessNameAndCategoryForIdAndVersion(processIdentity);
                if (summary != null)
                {
                    processIdentity.Name = summary.Identity.Name;
                }

                // The non-event branch fills both mapAssociations and nodeAssociations. The event
                // branch adds only to nodeAssociations and leaves mapAssociations untouched.
                if (!isProcessEvent)
                {
                    // Retrieve all the details where the variable is used to assign the Dynamic Finish Time or Is Activity Notification Settings.
                    this.GetMapDynamicFinishTimeAndActivityNotificationAssociation(processIdentity, varId, mapAssociations);

                    // Retrieve all the Initialize Variable Actions for the given variable in the given process.
                    this.GetMapInitialisationAssociation(processIdentity, varId, mapAssociations);

                    // Retrieve all the records where the variable is used in the given complex variables as a component variable.
                    this.GetComplexVarAssociation(processIdentity, varId, mapAssociations);

                    // Retrieve all the records where the variable is used in the given xml variables as an expression.
                    this.GetXMLExpressionVarAssociation(processIdentity, varId, mapAssociations);

                    // From here on in this branch, every lookup adds to nodeAssociations rather
                    // than mapAssociations.
                    this.GetNodeDynamicDueDateAssociation(processIdentity, varId, nodeAssociations);

                    // Retrieve all the records where the variable is used in constructing Dynamic Resource for the Active Activities.
                    this.GetNodeDynamicResourceAssociation(processIdentity, varId, nodeAssociations);

                    // Retrieve all the records where the variable is used as a node input variable or node output variable.
                    this.GetNodeInputOutputAssociation(processIdentity, varId, nodeAssociations);

                    this.GetNodeAdvancedWorkflowRuleAssociation(processIdentity, varId, nodeAssociations);

                    this.GetNodeAdvancedWorkflowRuleExcludedResAssociation(processIdentity, varId, nodeAssociations);

                    // Retrieve all the records where the variable is used in the associating dynamic process or case Id as an expression.
                    this.GetMappedNodeDynamicProcessAndCaseIdentifierAssociation(processIdentity, varId, nodeAssociations);

                    // Retrieve all the records where the variable is used in the Activity Set Activity Notification.
                    this.GetNodeActivityNotificationAssociation(processIdentity, varId, nodeAssociations);

                    // Retrieves variable association for "Add Variable" tasks
                    this.GetNodeMappedInputAssociation(processIdentity, varId, nodeAssociations);

                    // retrieving variable association for UpdateDataFromMapToData Task
                    this.GetNodeMappedOutputAssociation(processIdentity, varId, nodeAssociations);

                    this.GetNodeXMLActivityAssociation(processIdentity, varId, nodeAssociations);

                    // Rule input associations are looked up with the plain varId together with the
                    // process id, version and possibly updated name, after all the other node
                    // lookups have run.
                    VariableCommonRepository repository = new VariableCommonRepository();
                    repository.GetActivityRuleInputAssociations(varId, processIdentity.Id, processIdentity.Version, processIdentity.Name, nodeAssociations);
                }
                else
                {
                    // For process events, the lookup key is varId with a fixed suffix appended:
                    // "X" becomes "X_" followed by the constant. Event-related rule inputs are
                    // therefore matched under a different key than the plain id used in the other
                    // branch.
                    string key = varId + "_1377275FC84A43309CA2D77814FE36C4";
                    VariableCommonRepository repository = new VariableCommonRepository();
                    repository.GetActivityRuleInputAssociations(key, processIdentity.Id, processIdentity.Version, processIdentity.Name, nodeAssociations);

                    // The pend-event and complete-event lookups receive the plain varId, not the
                    // suffixed key.
                    this.GetNodePendEventsAssociation(processIdentity, varId, nodeAssociations);

                    this.GetNodeCompleteEventsAssociation(processIdentity, varId, nodeAssociations);
                }
            }
            catch (DbException dbException)
            {
                // A DbException escaping from any of the delegated lookups, or from the name
                // lookup, ends up here, so a failure partway through can leave the collections
                // partly filled.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, dbException);
            }
        }

        /// <summary>
        /// Retrieves the name and the ids of the existing activities in the given process.
        /// </summary>
        /// <param name="processIdentity">Process ID and Version.</param>
        /// <returns>Collection of Node Ids.</returns>
        public NodeIdentityCollection RetrieveActivityMapNodes(DalsaTix.Core.Model.Processes.ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            // Created before the try block, so the caller gets an empty collection when the
            // process version has no matching nodes.
            NodeIdentityCollection nodeIdentityCollection = new NodeIdentityCollection();
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.ServerDatabase);

                // Names and ids come from ACTIVITY, limited by the subquery to nodes that BP_NODE
                // lists for the same process and version with the bound node type. The same two
                // parameters serve both the outer query and the subquery.
                string sqlCmd = @"SELECT  ACTIVITY_NAME,NODE_ID FROM ACTIVITY WHERE PROCESS_ID = @ProcessId 
								AND VERSION = @Version AND NODE_ID IN (SELECT NODE_ID FROM BP_NODE WHERE PROCESS_ID = @ProcessId AND 
								VERSION = @Version AND NODE_TYPE  = @NodeType)";

                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(sqlCmd);
                accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // The node type filter is fixed at 1 and cannot be chosen by the caller.
                accessor.AddInParameter(dbCommand, "@NodeType", DbType.Int16, 1);

                using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        NodeIdentity nodeIdentity = new NodeIdentity();
                        // The activity name is trimmed, and the node id is converted to short with
                        // the invariant culture; a DB null in either column would make the
                        // conversion fail rather than be skipped.
                        nodeIdentity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        nodeIdentity.Id = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        nodeIdentityCollection.Add(nodeIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, dbException);
            }

            return nodeIdentityCollection;
        }
        #endregion </IProcessRepository>
    }
}
