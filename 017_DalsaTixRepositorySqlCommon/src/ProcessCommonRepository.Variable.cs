/*
 * Reads, from the main SQL Server database, the variables owned by the current server that one
 * process version refers to, and writes them into collections the caller passes in instead of
 * returning anything. The first two methods join a state table with VARIABLE on the variable id,
 * filter by process id, version and GlobalSettings.ServerId, and turn each row into a
 * VariableAssociation. The third method reads the process's escalation alert task XML and fills in
 * a missing process name from BUSINESS_PROCESS. It then looks up each variable id named in that
 * XML with one reused parameterised command and emits either a Variable or a VariableAssociation
 * per hit. All three validate their arguments before touching the database and rethrow any
 * DbException as a system exception carrying ErrorCode.DatabaseException.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Agility.Common;
using Agility.Common.Validation;

using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Dashboards;
using DalsaTix.Core.Model.Scripting;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Class implements IProcessRepository interface
    /// </summary>
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        #region Get Process State's associated server variables

        /// <summary>
        /// Gets the List of Process State's associated server variables from database.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="mapAssociations">The map associations.</param>
        private void GetProcessStatesAssociatedServerVariables(ProcessIdentity processIdentity, VariableAssociationCollection mapAssociations)
        {
            // Validate Process Identity for not null
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // Validate Process Identity for not null or Empty (i.e. not '')
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            // Validate Process NAme for not null or Empty (i.e. not '')
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);

            // Validate Map Associations for Not null
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);

            // Argument checks sit above the try, so their exceptions reach the caller as
            // ArgumentValidator throws them; only database failures inside the try are translated.
            try
            {
                // Each call builds its own accessor from MainDBConnectionString, so nothing is
                // shared between calls apart from the connection string and
                // GlobalSettings.ServerId.
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // Query to get the business process state variables.
                string strQuery = @"SELECT BUSINESS_PROCESS_STATE.VAR_ID, VARIABLE.VAR_ID, VARIABLE.DISPLAY_NAME FROM VARIABLE, BUSINESS_PROCESS_STATE
                                     WHERE BUSINESS_PROCESS_STATE.PROCESS_ID=@ProcessId and BUSINESS_PROCESS_STATE.VERSION=@Version
                                    And BUSINESS_PROCESS_STATE.VAR_ID= VARIABLE.VAR_ID
                                    And  VARIABLE.OWNER_ID = @serverId";

                // Values are bound as named parameters rather than concatenated into the query
                // text; the three names added below must match the @ names in the query exactly.
                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(strQuery);

                // The process id arrives as a string but PROCESS_ID is bound as binary, so
                // BinaryConverter turns it into bytes first; the version is bound as a decimal to
                // match the VERSION column.
                accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // Filtering VARIABLE.OWNER_ID by this server's id means variables of other owners
                // are dropped, even when a state of this process refers to them.
                accessor.AddInParameter(dbCommand, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

                // The reader is disposed when the loop ends, including when an exception is thrown
                // while reading; each row is one reference from a state of this process version to
                // a server variable.
                using (DatabaseReader dr = accessor.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        // Columns 0 and 1 are the state's VAR_ID and the variable's VAR_ID.
                        // Convert.ToString turns a null or DBNull value into an empty string, so
                        // Trim cannot fail here, and trimming removes trailing spaces that would
                        // spoil the comparison below.
                        string varId = Convert.ToString(dr.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        string id = Convert.ToString(dr.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        // The display name is kept as stored, without trimming, because it is only
                        // shown and never compared.
                        string name = Convert.ToString(dr.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);



                        // The join already equates the two ids, so this check mainly skips rows
                        // with an empty id. The == comparison is ordinal and case sensitive; for
                        // example "AB " and "AB" match only because both sides were trimmed.
                        if ((false == string.IsNullOrEmpty(varId)) && (id == varId))
                        {
                            // Create Variable Association            
                            VariableAssociation association = new VariableAssociation();
                            // Every association built from state rows is Necessary with
                            // InputOutput usage; the escalation lookups further down use
                            // InputOutputTrigger instead.
                            association.AssociationType = AssociationType.Necessary;
                            association.Identity.Id = varId;
                            association.Usage = Usage.InputOutput;
                            // The parent name is the resource string for business process state,
                            // so all associations from this method carry the same parent label
                            // whichever state they came from.
                            association.ParentVariable.Name = Strings.GetString(StringName.sBusinessProcessState);                            
                            association.Name = name;
                            // The process name becomes the node name, which is why Name is
                            // required to be non-empty at the top of this method.
                            association.NodeIdentity.Name = processIdentity.Name;

                            // The query returns one row per state that uses a variable, so a
                            // variable shared by several states arrives several times; rows
                            // therefore go through AddUniqueVariableAssociation rather than a
                            // plain add.
                            mapAssociations.AddUniqueVariableAssociation(association);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // The original DbException is passed to ExceptionHandler, and the created system
                // exception is thrown in its place with the database error code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
            }
        }

        /// <summary>
        /// Gets the list of process CreateJob Init states associated server variables from database.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="mapAssociations">The map associations.</param>
        private void GetProcessStatesCreateNewJobAssociatedServerVariables(ProcessIdentity processIdentity, VariableAssociationCollection mapAssociations)
        {

            // Validate Process Identity for not null
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // Validate Process Identity for not null or Empty (i.e. not '')
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            // Validate Process NAme for not null or Empty (i.e. not '')
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);

            // Validate Map Associations for Not null
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);

            // Same flow as the business process state lookup, but the source table is
            // STATE_CREATEJOB_INIT, whose id column is VARIABLE_ID rather than VAR_ID.
            try
            {
                // A separate accessor is created here, so this method does not rely on any earlier
                // call having been made first.
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // Query to get the create job init state variables.
                string strQuery = @"SELECT STATE_CREATEJOB_INIT.VARIABLE_ID, VARIABLE.VAR_ID, VARIABLE.DISPLAY_NAME from VARIABLE, STATE_CREATEJOB_INIT
                                     WHERE STATE_CREATEJOB_INIT.PROCESS_ID=@ProcessId and STATE_CREATEJOB_INIT.VERSION=@Version
                                    And STATE_CREATEJOB_INIT.VARIABLE_ID= VARIABLE.VAR_ID
                                    And  VARIABLE.OWNER_ID = @serverId";

                // Rows link create-job init states of this process version to variables owned by
                // the current server.
                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(strQuery);

                // Process id and version are bound exactly as in the business process state query,
                // with the id converted from string to bytes.
                accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // The owner filter again limits results to variables whose OWNER_ID is this
                // server's id.
                accessor.AddInParameter(dbCommand, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

                // Every row read is a candidate association; a process version with no create-job
                // init states adds nothing to the collection.
                using (DatabaseReader dr = accessor.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        // Column 0 comes from STATE_CREATEJOB_INIT.VARIABLE_ID and column 1 from
                        // VARIABLE.VAR_ID; both are trimmed so they compare equal despite padding.
                        string varId = Convert.ToString(dr.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        string id = Convert.ToString(dr.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        string name = Convert.ToString(dr.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);

                        // Rows with an empty id are skipped, and rows whose two ids differ after
                        // trimming are skipped as well.
                        if ((false == string.IsNullOrEmpty(varId)) && (id == varId))
                        {
                            // Create Variable Association            
                            VariableAssociation association = new VariableAssociation();
                            // These associations get the same Necessary type and InputOutput usage
                            // as the business process state ones.
                            association.AssociationType = AssociationType.Necessary;
                            association.Identity.Id = varId;
                            association.Usage = Usage.InputOutput;
                            // The parent label is the same business process state string, so a
                            // caller cannot tell from it whether an association came from this
                            // table or from BUSINESS_PROCESS_STATE.
                            association.ParentVariable.Name = Strings.GetString(StringName.sBusinessProcessState);                            
                            association.Name = name;
                            association.NodeIdentity.Name = processIdentity.Name;

                            // A variable already added by the business process state lookup, or by
                            // an earlier row, is offered again here through the unique-add method
                            // rather than a plain add.
                            mapAssociations.AddUniqueVariableAssociation(association);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is translated; any other exception raised inside the try leaves
                // this method unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
            }
        }

        /// <summary>
        /// Reads the alert task data of the process escalation and, for up to five variable ids it
        /// names (task name, description, priority, due date and, only when
        /// isResourceAssociationRequired is true, resource), looks up the server-owned variable.
        /// When isVariableCollectionRequired is true each hit is added to collection as a Variable;
        /// otherwise it is added to mapAssociations as an association, never both. Both collections
        /// must be non-null even though only one is written. Name is not validated because an empty
        /// one is loaded from the database and written back to processIdentity.
        /// </summary>
        private void GetDurationsBudgetTriggersAssociatedServerVariables(ProcessIdentity processIdentity, VariableAssociationCollection mapAssociations, VariableCollection collection, bool isVariableCollectionRequired, bool isResourceAssociationRequired)
        {
            // Validate Process Identity for not null
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            
            // Validate Process Identity for not null or Empty (i.e. not '')
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            
            // Validate Map Associations for Not null
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);

            // Validate Variable Collection for Not null
            ArgumentValidator.ValidateForNotNull("collection", collection);

            // Everything from the escalation read to the last variable lookup shares one accessor
            // and one try, so a database failure at any step abandons the remaining lookups.
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // The command variable is reassigned for each of the three queries in this method;
                // only the last one is reused for several executions.
                DatabaseCommand dbCommand = null;

                // Query to get the alert task data of the process escalations.
                string strQuery = @"SELECT ALERT_TASK_DATA FROM BP_ESCALATIONS WHERE 
                                PROCESS_ID = @ProcessId AND  BP_ESCALATIONS.VERSION = @Version";

                // Only process id and version are bound here; the escalation query has no owner
                // filter because the alert task data is not a variable.
                dbCommand = accessor.GetSqlStringCommand(strQuery);
                accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

                AlertTaskDetails alertTaskDetails = null;
                
                using (DatabaseReader dr = accessor.ExecuteReader(dbCommand))
                {
                    // Short-circuit && keeps GetColumnValue from being called when there is no
                    // row. A DBNull value passes the null test but its ToString is empty, so the
                    // empty-string test also skips it, leaving alertTaskDetails null. Only the
                    // first escalation row is used.
                    if (dr.Read() && null != dr.GetColumnValue(0) && false == string.IsNullOrEmpty(dr.GetColumnValue(0).ToString()))
                    {
                        // The XML text is deserialized into AlertTaskDetails, whose id properties
                        // drive the lookups below; if it cannot be deserialized, the resulting
                        // exception is not a DbException and is not translated.
                        alertTaskDetails = (AlertTaskDetails)XmlConverter.ConvertFromXml(Convert.ToString(dr.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture), typeof(AlertTaskDetails));
                    }
                }
                
                // if process identity name is null collect the name from DB. This happens when GetProcessStateMappingList in BPComponent  request 
                // comes with only process id.
                if(string.IsNullOrEmpty(processIdentity.Name))
                {
                    // Query to get the process name.
                    strQuery = @"SELECT PROCESS_NAME FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessId and version =@Version";

                    // Runs only when the caller sent no process name; the name is needed later as
                    // the node name of each association and as an argument to
                    // ConvertVariableValue. Parameters are added again on the newly built command.
                    dbCommand = accessor.GetSqlStringCommand(strQuery);
                    accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

                    using (DatabaseReader dr = accessor.ExecuteReader(dbCommand))
                    {
                        if (dr.Read())
                        {
                            string processName = Convert.ToString(dr.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                            // The name is written into the caller's processIdentity, so the caller
                            // sees it afterwards; if no BUSINESS_PROCESS row matches, Name stays
                            // null or empty.
                            processIdentity.Name = processName;
                        }
                    }
                }
                

                // With no escalation data the method ends here, adding nothing to either
                // collection but possibly having set the process name.
                if (null != alertTaskDetails)
                {
                    // BUSINESS_PROCESS is not joined to VARIABLE; its condition only means that no
                    // row comes back unless the process version exists. The eight selected columns
                    // are read by position below, so their order matters.
                    strQuery = @" SELECT VARIABLE.VAR_ID,VARIABLE.DISPLAY_NAME, VARIABLE.VAR_TYPE, VARIABLE.DYNAMIC,
                                    VARIABLE.CATEGORY_ID, VARIABLE.ENTITY_ID, VARIABLE.VAR_VALUE, VARIABLE.IS_SECURE FROM VARIABLE,
                                               BUSINESS_PROCESS WHERE 
	                                           VARIABLE.OWNER_ID = @serverId AND VARIABLE.VAR_ID=@VarId AND
	                                         BUSINESS_PROCESS.PROCESS_ID = @ProcessId AND BUSINESS_PROCESS.VERSION = @Version";

                    // The command and all parameters are prepared once, and only @VarId changes
                    // between the up to five executions that follow.
                    dbCommand = accessor.GetSqlStringCommand(strQuery);
                    accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                    accessor.AddInParameter(dbCommand, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));                    
                    // @VarId is added with a null value as a placeholder and is bound as a string,
                    // since the ids come as text from the alert task XML rather than as bytes.
                    accessor.AddInParameter(dbCommand, "@VarId", DbType.String, null);

                    // An empty id in the alert task data means that field is not bound to a
                    // variable, so no query is run for it.
                    if (false == string.IsNullOrEmpty(alertTaskDetails.TaskNameVarId))
                    {
                        // The placeholder value is replaced through the underlying command's
                        // parameter collection before the command is run again.
                        dbCommand.Command.Parameters["@VarId"].Value = alertTaskDetails.TaskNameVarId;

                        using (DatabaseReader dr = accessor.ExecuteReader(dbCommand))
                        {
                            // Only the first returned row is used; a missing variable, for example
                            // one owned by another server, simply adds nothing.
                            if (dr.Read())
                            {
                                // Column 0 is the variable's own VAR_ID, trimmed before the
                                // emptiness check; column 1 is its display name.
                                string varId = Convert.ToString(dr.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture).Trim();
                                string name = Convert.ToString(dr.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);

                                if (false == string.IsNullOrEmpty(varId))
                                {
                                    // The flag chooses the output: a fully loaded Variable in
                                    // collection, or a lighter association in mapAssociations.
                                    if (true == isVariableCollectionRequired)
                                    {
                                        // Create the Variable object
                                        Variable variable = new Variable();
                                        variable.Identity.Id = varId;
                                        variable.Identity.DisplayName = name;
                                        // VAR_TYPE goes through Int16 before the enum cast; it,
                                        // DYNAMIC, CATEGORY_ID and IS_SECURE are read without a
                                        // DBNull check, so those columns are expected to hold
                                        // values.
                                        variable.VariableType = (VariableType)Convert.ToInt16(dr.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                                        variable.Dynamic = Convert.ToBoolean(dr.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                                        variable.Category = new CategoryIdentity();
                                        variable.Category.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(4));
                                        variable.Grouping = new Grouping();
                                        // ENTITY_ID is the only column checked for DBNull; a
                                        // Grouping is always attached, but its id is set only when
                                        // the column has a value.
                                        if (!dr.IsDBNull(5))
                                        {
                                            variable.Grouping.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(5));
                                        }
                                        variable.Value = Convert.ToString(dr.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);
                                        // IsSecure is read before the value is post-processed,
                                        // because it decides what happens to the value next.
                                        variable.IsSecure = Convert.ToBoolean(dr.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture);

                                        // If the variable is secure, set the value to blank, else convert the value
                                        // of the non XML variables
                                        if (variable.IsSecure)
                                        {
                                            // A secure variable's stored value is replaced with an
                                            // empty string, so it is not handed back to the caller
                                            // through this path.
                                            variable.Value = string.Empty;
                                        }
                                        else
                                        {
                                            // Values of XmlDocument variables stay as stored text;
                                            // every other type goes through ConvertVariableValue
                                            // with the process and display names and the seven
                                            // false flags passed as they are.
                                            if (variable.VariableType != VariableType.XmlDocument)
                                            {
                                                variable.Value = VariableConverter.ConvertVariableValue(variable.Value, variable.VariableType, processIdentity.Name, variable.Identity.DisplayName,
                                                    false, false, false, false, false, false, false);
                                            }
                                        }
                                        // Variables go in with a plain Add, unlike associations,
                                        // which use the unique-add method.
                                        collection.Add(variable);
                                    }
                                    else
                                    {
                                        // Create Variable Association            
                                        VariableAssociation association = new VariableAssociation();
                                        association.AssociationType = AssociationType.Necessary;
                                        association.Identity.Id = varId;
                                        // Escalation-driven associations use InputOutputTrigger
                                        // usage, and unlike the state lookups they also set
                                        // Identity.DisplayName.
                                        association.Usage = Usage.InputOutputTrigger;
                                        // The parent label is still the business process state
                                        // string, the same one the state lookups use.
                                        association.ParentVariable.Name = Strings.GetString(StringName.sBusinessProcessState);                                        
                                        association.Name = name;
                                        association.Identity.DisplayName = name;
                                        // The node name may be the one loaded from
                                        // BUSINESS_PROCESS earlier in this method; if no name was
                                        // found, it is empty here.
                                        association.NodeIdentity.Name = processIdentity.Name;

                                        // The unique-add method lets these trigger associations
                                        // sit alongside those already added by the state lookups.
                                        mapAssociations.AddUniqueVariableAssociation(association);
                                    }//isVariableCollctionrequired
                                }//Non-empty VarId
                            }//dr.Read
                        }//using
                    }//Non-empty TaskNameVarId
                    
                    // The description variable follows the same steps as the task name, run
                    // against the same prepared command.
                    if (false == string.IsNullOrEmpty(alertTaskDetails.DescriptionVarId))
                    {
                        // Only the parameter value changes; process id, version and server id stay
                        // bound from the first execution.
                        dbCommand.Command.Parameters["@VarId"].Value = alertTaskDetails.DescriptionVarId;

                        using (DatabaseReader dr = accessor.ExecuteReader(dbCommand))
                        {
                            if (dr.Read())
                            {
                                string varId = Convert.ToString(dr.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture).Trim();
                                string name = Convert.ToString(dr.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);

                                if (false == string.IsNullOrEmpty(varId))
                                {
                                    if (true == isVariableCollectionRequired)
                                    {
                                        // Create the Variable object
                                        Variable variable = new Variable();
                                        variable.Identity.Id = varId;
                                        variable.Identity.DisplayName = name;
                                        variable.VariableType = (VariableType)Convert.ToInt16(dr.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                                        variable.Dynamic = Convert.ToBoolean(dr.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                                        variable.Category = new CategoryIdentity();
                                        variable.Category.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(4));
                                        variable.Grouping = new Grouping();
                                        if (!dr.IsDBNull(5))
                                        {
                                            variable.Grouping.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(5));
                                        }
                                        variable.Value = Convert.ToString(dr.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);
                                        variable.IsSecure = Convert.ToBoolean(dr.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture);

                                        // If the variable is secure, set the value to blank, else convert the value
                                        // of the non XML variables
                                        if (variable.IsSecure)
                                        {
                                            variable.Value = string.Empty;
                                        }
                                        else
                                        {
                                            if (variable.VariableType != VariableType.XmlDocument)
                                            {
                                                variable.Value = VariableConverter.ConvertVariableValue(variable.Value, variable.VariableType, processIdentity.Name, variable.Identity.DisplayName,
                                                    false, false, false, false, false, false, false);
                                            }
                                        }
                                        collection.Add(variable);
                                    }
                                    else
                                    {
                                        // Create Variable Association            
                                        VariableAssociation association = new VariableAssociation();
                                        association.AssociationType = AssociationType.Necessary;
                                        association.Identity.Id = varId;
                                        association.Usage = Usage.InputOutputTrigger;
                                        association.ParentVariable.Name = Strings.GetString(StringName.sBusinessProcessState);                                        
                                        association.Name = name;
                                        association.Identity.DisplayName = name;
                                        association.NodeIdentity.Name = processIdentity.Name;

                                        mapAssociations.AddUniqueVariableAssociation(association);
                                    }//isVariableCollctionrequired
                                }//Non-empty VarId
                            }//dr.Read
                        }//using
                    }//Non-empty DescriptionVarId

                    // The priority variable is looked up only when the alert task data names one.
                    if (false == string.IsNullOrEmpty(alertTaskDetails.PriorityVarId))
                    {
                        // The parameter is overwritten again, so each lookup sees only its own
                        // variable id.
                        dbCommand.Command.Parameters["@VarId"].Value = alertTaskDetails.PriorityVarId;

                        using (DatabaseReader dr = accessor.ExecuteReader(dbCommand))
                        {
                            if (dr.Read())
                            {
                                string varId = Convert.ToString(dr.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture).Trim();
                                string name = Convert.ToString(dr.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);

                                if (false == string.IsNullOrEmpty(varId))
                                {
                                    if (true == isVariableCollectionRequired)
                                    {
                                        // Create the Variable object
                                        Variable variable = new Variable();
                                        variable.Identity.Id = varId;
                                        variable.Identity.DisplayName = name;
                                        variable.VariableType = (VariableType)Convert.ToInt16(dr.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                                        variable.Dynamic = Convert.ToBoolean(dr.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                                        variable.Category = new CategoryIdentity();
                                        variable.Category.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(4));
                                        variable.Grouping = new Grouping();
                                        if (!dr.IsDBNull(5))
                                        {
                                            variable.Grouping.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(5));   
                                        }
                                        variable.Value = Convert.ToString(dr.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);
                                        variable.IsSecure = Convert.ToBoolean(dr.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture);
                                        
                                        // If the variable is secure, set the value to blank, else convert the value
                                        // of the non XML variables
                                        if (variable.IsSecure)
                                        {
                                            variable.Value = string.Empty;
                                        }
                                        else
                                        {
                                            if (variable.VariableType != VariableType.XmlDocument)
                                            {
                                                variable.Value = VariableConverter.ConvertVariableValue(variable.Value, variable.VariableType, processIdentity.Name, variable.Identity.DisplayName,
                                                    false, false, false, false, false, false, false);
                                            }
                                        }
                                        collection.Add(variable);
                                    }
                                    else
                                    {
                                        // Create Variable Association            
                                        VariableAssociation association = new VariableAssociation();
                                        association.AssociationType = AssociationType.Necessary;
                                        association.Identity.Id = varId;
                                        association.Usage = Usage.InputOutputTrigger;
                                        association.ParentVariable.Name = Strings.GetString(StringName.sBusinessProcessState);                                                                                
                                        association.Name = name;
                                        association.Identity.DisplayName = name;
                                        association.NodeIdentity.Name = processIdentity.Name;

                                        mapAssociations.AddUniqueVariableAssociation(association);
                                    }//isVariableCollctionrequired
                                }//Non-empty VarId
                            }//dr.Read
                        }//using
                    }//Non-empty PriorityVarId

                    // The due date variable is handled exactly like the preceding alert task
                    // fields.
                    if (false == string.IsNullOrEmpty(alertTaskDetails.DueDateVarId))
                    {
                        // The due date id now replaces the previous id in the shared command.
                        dbCommand.Command.Parameters["@VarId"].Value = alertTaskDetails.DueDateVarId;

                        using (DatabaseReader dr = accessor.ExecuteReader(dbCommand))
                        {
                            if (dr.Read())
                            {
                                string varId = Convert.ToString(dr.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture).Trim();
                                string name = Convert.ToString(dr.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);

                                if (false == string.IsNullOrEmpty(varId))
                                {
                                    if (true == isVariableCollectionRequired)
                                    {
                                        // Create the Variable object
                                        Variable variable = new Variable();
                                        variable.Identity.Id = varId;
                                        variable.Identity.DisplayName = name;
                                        variable.VariableType = (VariableType)Convert.ToInt16(dr.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                                        variable.Dynamic = Convert.ToBoolean(dr.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                                        variable.Category = new CategoryIdentity();
                                        variable.Category.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(4));
                                        variable.Grouping = new Grouping();
                                        if (!dr.IsDBNull(5))
                                        {
                                            variable.Grouping.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(5));
                                        }
                                        variable.Value = Convert.ToString(dr.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);
                                        variable.IsSecure = Convert.ToBoolean(dr.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture);

                                        // If the variable is secure, set the value to blank, else convert the value
                                        // of the non XML variables
                                        if (variable.IsSecure)
                                        {
                                            variable.Value = string.Empty;
                                        }
                                        else
                                        {
                                            if (variable.VariableType != VariableType.XmlDocument)
                                            {
                                                variable.Value = VariableConverter.ConvertVariableValue(variable.Value, variable.VariableType, processIdentity.Name,
                                                    variable.Identity.DisplayName, false, false, false, false, false, false, false);
                                            }
                                        }
                                        collection.Add(variable);
                                    }
                                    else
                                    {
                                        // Create Variable Association            
                                        VariableAssociation association = new VariableAssociation();
                                        association.AssociationType = AssociationType.Necessary;
                                        association.Identity.Id = varId;
                                        association.Usage = Usage.InputOutputTrigger;
                                        association.ParentVariable.Name = Strings.GetString(StringName.sBusinessProcessState);                                        
                                        association.Name = name;
                                        association.Identity.DisplayName = name;
                                        association.NodeIdentity.Name = processIdentity.Name;

                                        mapAssociations.AddUniqueVariableAssociation(association);
                                    }//isVariableCollctionrequired
                                }//Non-empty VarId
                            }//dr.Read
                        }//using
                    }//Non-empty DueDateVarId

                    // The single & evaluates both bool operands, which has no side effect here.
                    // The resource lookup runs only when an id is present and
                    // isResourceAssociationRequired is true, and this also gates the Variable
                    // path; for example, with the flag false and a ResourceVarId set, nothing is
                    // added for the resource.
                    if (false == string.IsNullOrEmpty(alertTaskDetails.ResourceVarId) & isResourceAssociationRequired)
                    {
                        // The resource id is the last value given to the shared command in this
                        // method.
                        dbCommand.Command.Parameters["@VarId"].Value = alertTaskDetails.ResourceVarId;

                        using (DatabaseReader dr = accessor.ExecuteReader(dbCommand))
                        {
                            if (dr.Read())
                            {
                                string varId = Convert.ToString(dr.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture).Trim();
                                string name = Convert.ToString(dr.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);

                                if (false == string.IsNullOrEmpty(varId))
                                {
                                    if (true == isVariableCollectionRequired)
                                    {
                                        // Create the Variable object
                                        Variable variable = new Variable();
                                        variable.Identity.Id = varId;
                                        variable.Identity.DisplayName = name;
                                        variable.VariableType = (VariableType)Convert.ToInt16(dr.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                                        variable.Dynamic = Convert.ToBoolean(dr.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                                        variable.Category = new CategoryIdentity();
                                        variable.Category.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(4));
                                        variable.Grouping = new Grouping();
                                        if (!dr.IsDBNull(5))
                                        {
                                            variable.Grouping.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(5));
                                        }
                                        variable.Value = Convert.ToString(dr.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);
                                        variable.IsSecure = Convert.ToBoolean(dr.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture);

                                        // If the variable is secure, set the value to blank, else convert the value
                                        // of the non XML variables
                                        if (variable.IsSecure)
                                        {
                                            variable.Value = string.Empty;
                                        }
                                        else
                                        {
                                            if (variable.VariableType != VariableType.XmlDocument)
                                            {
                                                variable.Value = VariableConverter.ConvertVariableValue(variable.Value, variable.VariableType, processIdentity.Name, variable.Identity.DisplayName,
                                                    false, false, false, false, false, false, false);
                                            }
                                        }
                                        collection.Add(variable);
                                    }
                                    else
                                    {
                                        // Create Variable Association            
                                        VariableAssociation association = new VariableAssociation();
                                        association.AssociationType = AssociationType.Necessary;
                                        association.Identity.Id = varId;
                                        association.Usage = Usage.InputOutputTrigger;
                                        association.ParentVariable.Name = Strings.GetString(StringName.sBusinessProcessState);
                                        association.Name = name;
                                        association.Identity.DisplayName = name;
                                        association.NodeIdentity.Name = processIdentity.Name;


                                        // A resource variable becomes an association with the same
                                        // trigger usage and labels as the other alert task
                                        // variables.
                                        mapAssociations.AddUniqueVariableAssociation(association);
                                    }//isVariableCollctionrequired
                                }//Non-empty VarId
                            }//dr.Read
                        }//using
                    }//Non-empty ResourceVarId
                }//Not Null AlertTaskDetails
            }
                    
            catch (DbException ex)
            {
                // Only DbException is translated; other exceptions, such as an
                // InvalidCastException from the column casts above, leave the method unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
            }
        }

        #endregion
    }
}
