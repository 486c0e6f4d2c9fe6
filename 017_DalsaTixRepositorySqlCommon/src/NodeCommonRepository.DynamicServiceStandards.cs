/*
 * Reads the dynamic service standard settings of a business process's nodes from the main database
 * and turns the result rows into node identities or variable associations. Every public method
 * follows the same path: check the argument, bind the process id as binary, run a fixed SQL join
 * against ACTIVITY, read the rows forward through a reader that is disposed at the end, and wrap
 * any DbException in a system exception with UnexpectedSystemError. Only the first method uses a
 * version supplied by the caller, and it falls back to the latest baseline version when none is
 * set. The other five always read the highest version recorded in BUSINESS_PROCESS for the
 * process. Each method builds and returns a new collection, which is empty when no row qualifies.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.Database;


namespace DalsaTix.Repository.SqlCommon
    {
    /// <summary>
    /// NodeCommonRepository
    /// </summary>
    public partial class NodeCommonRepository : BaseRepository, INodeRepository
        {
        /// <summary>
        /// This method retrieves the nodes using dynamic Service Standards
        /// </summary>
        /// <param name="processIdentity">processIdentity</param>
        /// <returns>NodeIdentityCollection</returns>
        public NodeIdentityCollection RetrieveProcessNodesUsingDynamicServiceStandards ( ProcessIdentity processIdentity )
            {
            // The argument is checked before any database object is created, so a missing process
            // identity is reported without opening a connection.
            ArgumentValidator.ValidateForNotNull( "processIdentity", processIdentity );
            // The collection is created outside the try block, so it is returned empty when the
            // query yields no qualifying rows.
            var nodeIdentityCollection = new NodeIdentityCollection ();
            try
                {
                // A new accessor is built on each call from MainDBConnectionString; no connection
                // state is kept between calls or shared between the methods of this class.
                var databaseAccessor = new DatabaseAccessor( MainDBConnectionString );
                // The three equality conditions pair each ACTIVITY row only with the BP_NODE row
                // of the same process, version and node. The last two conditions then restrict the
                // result to the requested process and to the version bound below.
                const string selectStatement = @"SELECT ACTIVITY.USE_DUE_DATE_VARID,BP_NODE.MILESTONE_DUE_DATE,
                                ACTIVITY.NODE_ID, ACTIVITY.ACTIVITY_NAME
                                FROM ACTIVITY, BP_NODE WHERE 
			                    ACTIVITY.PROCESS_ID = BP_NODE.PROCESS_ID AND 
			                    ACTIVITY.VERSION = BP_NODE.VERSION AND 
			                    ACTIVITY.NODE_ID = BP_NODE.NODE_ID AND
			                    ACTIVITY.PROCESS_ID = @processID
			                    AND ACTIVITY.VERSION = @version";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand( selectStatement );
                // The string process id is converted to bytes and bound as binary, because
                // PROCESS_ID is compared as binary in every query of this class.
                databaseAccessor.AddInParameter( dbCommand, "@processID", DbType.Binary, BinaryConverter.ConvertStringToByte( processIdentity.Id ) );
                // A version of zero or below is treated as unset and is replaced with the latest
                // baseline version before @version is bound. For example, Version 0 with a latest
                // baseline version of 3 makes the query read version 3.
                if ( processIdentity.Version <= 0 )
                    {
                    //if version is not set then we will take latest version of baseline map

                    var newProcessIdentity = new ProcessIdentity
                        {
                        Id = processIdentity.Id
                        };

                    var processCommonRepository = new ProcessCommonRepository ();
                    // The lookup is limited to maps with Baseline status, so a newer version with
                    // another status is not chosen here.
                    ProcessVersion processVersion = processCommonRepository.GetLatestMapVersion( newProcessIdentity, ProcessStatusType.Baseline, false );
                    // The resolved version is written back into the caller's object. After the
                    // call, the caller therefore sees the version that was actually queried, for
                    // example 3 instead of 0.
                    processIdentity.Version = processVersion.LatestVersion;
                    }


                // This binding must stay after the version resolution above. Binding it earlier
                // would send the unresolved value, such as 0, to the query. The version is bound
                // as Decimal.
                databaseAccessor.AddInParameter( dbCommand, "@version", DbType.Decimal, processIdentity.Version );
                // The using block disposes the reader even when reading or converting a row
                // throws.
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader( dbCommand ))
                    {
                    while (dbReader.Read() == true)
                        {
                        // These defaults are set anew for each row, so a NULL column in one row
                        // cannot carry over the previous row's value.
                        bool useDueDateVarID = false;
                        string milestoneDueDate = String.Empty;
                        var nodeIdentity = new NodeIdentity ();
                        // Column 0 goes through Convert.ToBoolean, so a numeric 0 gives false and
                        // any other number gives true. A NULL leaves the flag false.
                        if (dbReader.IsDBNull( 0 ) == false)
                            {
                            //its possible that in ACTIVITY table will not a value in it
                            //this is becasue activity node in unversioned datomain does not store
                            //anything in use_due_date_varid
                            useDueDateVarID = Convert.ToBoolean( dbReader.GetColumnValue( 0 ), CultureInfo.InvariantCulture );
                            }
                        // Trimming makes a blank or whitespace-only milestone due date count as
                        // empty, so such a value does not qualify the row on its own.
                        if (dbReader.IsDBNull( 1 ) == false)
                            {
                            milestoneDueDate = Convert.ToString(dbReader.GetColumnValue( 1 ), CultureInfo.InvariantCulture).Trim();
                            }
                        //check for due dates
                        if (useDueDateVarID || !string.IsNullOrEmpty( milestoneDueDate ))
                            {
                            // Execution reaches this point only for rows that use a due date
                            // variable or have a non-blank milestone due date; rows with neither
                            // are skipped entirely.
                            if (dbReader.IsDBNull( 2 ) == false)
                                {
                                // Convert.ToInt16 throws OverflowException for a node id above
                                // 32767. That exception is not a DbException, so it passes through
                                // the catch below unchanged. When NODE_ID is NULL, the identity
                                // keeps its default Id.
                                nodeIdentity.Id = Convert.ToInt16(dbReader.GetColumnValue( 2 ), CultureInfo.InvariantCulture);
                                }
                            // The activity name is trimmed of surrounding spaces. A NULL name
                            // leaves Name at its default value.
                            if (dbReader.IsDBNull( 3 ) == false)
                                {
                                nodeIdentity.Name =Convert. ToString(dbReader.GetColumnValue( 3 ), CultureInfo.InvariantCulture).Trim();
                                }
                            // The identity is added even when its id or name column was NULL, so
                            // entries can carry default values in those fields.
                            nodeIdentityCollection.Add( nodeIdentity );
                            }
                        }//while (dbReader.Read() == true)
                    }// using ended
                }
            catch (DbException iDbException)
                {
                // Only DbException is wrapped, and the original exception is passed into the
                // wrapper; any other exception type propagates as it was thrown.
                throw ExceptionHandler.CreateSystemException( ErrorCode.UnexpectedSystemError, iDbException );
                }
            return nodeIdentityCollection;
            }

        /// <summary>
        /// This method derives the Expected Duration of the associations of the nodes
        /// using Dynamic Service Standards
        /// </summary>
        /// <param name="processIdentity">processIdentity</param>
        /// <returns>VariableAssociationCollection for Expected Duration of the associations of the nodes
        /// using Dynamic Service Standards</returns>
        public VariableAssociationCollection GetExpectedDurationForNodes ( ProcessIdentity processIdentity )
            {
            ArgumentValidator.ValidateForNotNull( "processIdentity", processIdentity );
            var variableAssociationCollection = new VariableAssociationCollection ();
            try
                {
                var databaseAccessor = new DatabaseAccessor( MainDBConnectionString );
                // The version filter uses MAX(VERSION) from BUSINESS_PROCESS for the process, not
                // processIdentity.Version. The NODE_ID IN subquery keeps only nodes present in
                // BP_NODE at that same highest version, and ACTIVITY is matched on node, process
                // and version. For example, if BUSINESS_PROCESS holds versions 1, 2 and 4, only
                // rows of version 4 are returned.
                const string selectStatement = @"SELECT VAR_ID,ACTIVITY_NAME,ACTIVITY_TYPE FROM DYN_DUEDATE_ACTIVITY_VARIABLE INNER JOIN
					ACTIVITY ON DYN_DUEDATE_ACTIVITY_VARIABLE.NODE_ID=ACTIVITY.NODE_ID
					WHERE DYN_DUEDATE_ACTIVITY_VARIABLE.PROCESS_ID =@ProcessID
					AND DYN_DUEDATE_ACTIVITY_VARIABLE.VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID) AND DYN_DUEDATE_ACTIVITY_VARIABLE.NODE_ID IN (SELECT NODE_ID FROM BP_NODE WHERE PROCESS_ID=@ProcessID
					AND VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID)) AND DYN_DUEDATE_ACTIVITY_VARIABLE.PROCESS_ID=ACTIVITY.PROCESS_ID
					AND DYN_DUEDATE_ACTIVITY_VARIABLE.VERSION=ACTIVITY.VERSION";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand( selectStatement );
                // @ProcessID appears several times in the statement and is bound once by name, so
                // every occurrence compares against the same binary value.
                databaseAccessor.AddInParameter( dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte( processIdentity.Id ) );
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader( dbCommand ))
                    {
                    while (dbReader.Read() == true)
                        {
                        // Rows whose VAR_ID is NULL are skipped, so every returned association
                        // refers to a variable.
                        if (dbReader.IsDBNull( 0 ) == false)
                            {
                            var variableAssociation = new VariableAssociation ();
                            // ACTIVITY_TYPE is read as an Int16 and cast to ActivityType. The cast
                            // does not check that the number is a defined member. The result is
                            // then mapped to a node type through
                            // Enums.GetNodeTypeFromActivityType.
                            var activityType = ( ActivityType ) Convert.ToInt16( dbReader.GetColumnValue( 2 ), CultureInfo.InvariantCulture );
                            variableAssociation.AssociationType = AssociationType.Node;
                            // Only the variable id comes from the row; the name and display name
                            // are set to empty strings.
                            variableAssociation.Identity = new VariableIdentity
                            {
                                Name = string.Empty,
                                Id = Convert.ToString( dbReader.GetColumnValue( 0 ), CultureInfo.InvariantCulture ),
                                DisplayName = string.Empty
                            };
                            variableAssociation.Usage = Usage.ExpectedDuration;
                            // The association's Id and Name are taken from the process, not the
                            // node. The node is described separately through NodeIdentity by node
                            // type and activity name, and its Id is left unset.
                            variableAssociation.Id = processIdentity.Id;
                            variableAssociation.Name = processIdentity.Name;
                            variableAssociation.NodeIdentity = new NodeIdentity { NodeType = Enums.GetNodeTypeFromActivityType( activityType ), Name = Convert.ToString( dbReader.GetColumnValue( 1 ), CultureInfo.InvariantCulture ) };
                            variableAssociationCollection.Add( variableAssociation );
                            }
                        }
                    }
                }
            catch (DbException iDbException)
                {
                throw ExceptionHandler.CreateSystemException( ErrorCode.UnexpectedSystemError, iDbException );
                }
            return variableAssociationCollection;
            }

        /// <summary>
        /// This method derives the INPUT/OUTPUT of the associations of the nodes
        /// </summary>
        /// <param name="processIdentity">processIdentity</param>
        /// <returns>VariableAssociationCollection for Input/Ouput of the associations of the nodes</returns>
        public VariableAssociationCollection GetInputOutputForNodes ( ProcessIdentity processIdentity )
            {
            ArgumentValidator.ValidateForNotNull( "processIdentity", processIdentity );
            var variableAssociationCollection = new VariableAssociationCollection ();
            try
                {
                var databaseAccessor = new DatabaseAccessor( MainDBConnectionString );
                // The version and node filtering is the same as in the expected duration query,
                // but this query reads ACTIVITY_VARIABLE together with its INPUT_OUTPUT column.
                const string selectStatement = @"SELECT VAR_ID, INPUT_OUTPUT,ACTIVITY_NAME,ACTIVITY_TYPE
					FROM ACTIVITY_VARIABLE INNER JOIN ACTIVITY ON ACTIVITY.NODE_ID=ACTIVITY_VARIABLE.NODE_ID
					WHERE ACTIVITY_VARIABLE.PROCESS_ID =@ProcessID
					AND ACTIVITY_VARIABLE.VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID) 
					AND ACTIVITY_VARIABLE.NODE_ID IN (SELECT NODE_ID FROM BP_NODE WHERE PROCESS_ID =@ProcessID
					AND VERSION =(SELECT MAX(VERSION)FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID)) 
					AND ACTIVITY_VARIABLE.PROCESS_ID=ACTIVITY.PROCESS_ID
					AND ACTIVITY_VARIABLE.VERSION=ACTIVITY.VERSION ";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand( selectStatement );

                databaseAccessor.AddInParameter( dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte( processIdentity.Id ) );
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader( dbCommand ))
                    {
                    while (dbReader.Read() == true)
                        {
                        if (dbReader.IsDBNull( 0 ) == false)
                            {
                            // The activity type comes from column 3 here, because column 1 holds
                            // INPUT_OUTPUT.
                            var activityType = ( ActivityType ) Convert.ToInt16( dbReader.GetColumnValue( 3 ), CultureInfo.InvariantCulture );
                            var variableAssociation = new VariableAssociation ();
                            variableAssociation.AssociationType = AssociationType.Node;
                            variableAssociation.Identity = new VariableIdentity ();
                            variableAssociation.Identity.Name = string.Empty;
                            variableAssociation.Identity.Id = Convert.ToString( dbReader.GetColumnValue( 0 ), CultureInfo.InvariantCulture );
                            variableAssociation.Identity.DisplayName = string.Empty;

                            variableAssociation.Id = processIdentity.Id;
                            variableAssociation.Name = processIdentity.Name;
                            variableAssociation.NodeIdentity = new NodeIdentity
                            {
                                NodeType = Enums.GetNodeTypeFromActivityType( activityType ),
                                Name = Convert.ToString( dbReader.GetColumnValue( 2 ), CultureInfo.InvariantCulture )
                            };

                            // INPUT_OUTPUT above zero gives Ouput, except for endorsement decision
                            // node types, which get InputOutput; zero or a negative value gives
                            // InputOutput. For example, flag 1 on an EndorsementDecision node
                            // gives InputOutput, flag 1 on another node type gives Ouput, and flag
                            // 0 gives InputOutput.
                            if (Convert.ToInt16( dbReader.GetColumnValue( 1 ), CultureInfo.InvariantCulture ) > 0)
                                {
                                // The node type checked here is the one just derived from
                                // ACTIVITY_TYPE, so this line must stay after NodeIdentity is
                                // assigned.
                                if (variableAssociation.NodeIdentity.NodeType == NodeType.EndorsementDecision || variableAssociation.NodeIdentity.NodeType == NodeType.DecisionEndorsementDecision)
                                    {
                                    variableAssociation.Usage = Usage.InputOutput;
                                    }
                                else
                                    {
                                    variableAssociation.Usage = Usage.Ouput;
                                    }
                                }
                            else
                                {
                                variableAssociation.Usage = Usage.InputOutput;
                                }
                            // This is the only method in the class that checks Contains before
                            // adding. An association that the collection already judges equal is
                            // therefore added only once, and what counts as equal depends on
                            // VariableAssociation's comparison.
                            if (!variableAssociationCollection.Contains( variableAssociation ))
                                {
                                variableAssociationCollection.Add( variableAssociation );
                                }
                            }
                        }
                    }
                }
            catch (DbException iDbException)
                {
                throw ExceptionHandler.CreateSystemException( ErrorCode.UnexpectedSystemError, iDbException );
                }
            return variableAssociationCollection;
            }

        /// <summary>
        /// This method derives the Resources of the associations of the nodes
        /// </summary>
        /// <param name="processIdentity">processIdentity</param>
        /// <returns>VariableAssociationCollection for Resources of the associations of the nodes</returns>
        public VariableAssociationCollection GetResourcesForNodes ( ProcessIdentity processIdentity )
            {
            ArgumentValidator.ValidateForNotNull( "processIdentity", processIdentity );
            var variableAssociationCollection = new VariableAssociationCollection ();
            try
                {
                var databaseAccessor = new DatabaseAccessor( MainDBConnectionString );
                // The query reads resource variables from DYN_RES_ACTIVITY_VARIABLE together with
                // their EXCLUDED column. It uses the same highest-version filtering as the queries
                // above.
                const string selectStatement = @"SELECT VAR_ID,EXCLUDED,ACTIVITY_NAME,ACTIVITY_TYPE FROM DYN_RES_ACTIVITY_VARIABLE INNER JOIN 
					ACTIVITY ON DYN_RES_ACTIVITY_VARIABLE.NODE_ID=ACTIVITY.NODE_ID WHERE DYN_RES_ACTIVITY_VARIABLE.PROCESS_ID =@ProcessID
					AND DYN_RES_ACTIVITY_VARIABLE.VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID)
					AND DYN_RES_ACTIVITY_VARIABLE.NODE_ID IN (SELECT NODE_ID FROM BP_NODE WHERE PROCESS_ID =@ProcessID
					AND VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID)) 
					AND DYN_RES_ACTIVITY_VARIABLE.PROCESS_ID=ACTIVITY.PROCESS_ID AND DYN_RES_ACTIVITY_VARIABLE.VERSION=ACTIVITY.VERSION
					";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand( selectStatement );
                databaseAccessor.AddInParameter( dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte( processIdentity.Id ) );
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader( dbCommand ))
                    {
                    while (dbReader.Read() == true)
                        {
                        if (dbReader.IsDBNull( 0 ) == false)
                            {
                            var activityType = ( ActivityType ) Convert.ToInt16( dbReader.GetColumnValue( 3 ), CultureInfo.InvariantCulture );
                            var variableAssociation = new VariableAssociation ();
                            variableAssociation.AssociationType = AssociationType.Node;
                            variableAssociation.Identity = new VariableIdentity ();
                            variableAssociation.Identity.Name = string.Empty;
                            variableAssociation.Identity.Id = Convert.ToString( dbReader.GetColumnValue( 0 ), CultureInfo.InvariantCulture );
                            variableAssociation.Identity.DisplayName = string.Empty;
                            variableAssociation.Id = processIdentity.Id;
                            variableAssociation.Name = processIdentity.Name;
                            variableAssociation.NodeIdentity = new NodeIdentity { NodeType = Enums.GetNodeTypeFromActivityType( activityType ), Name = Convert.ToString( dbReader.GetColumnValue( 2 ), CultureInfo.InvariantCulture ) };
                            // EXCLUDED equal to 0 gives Include, and any other value, such as 1 or
                            // -1, gives Exclude.
                            if (Convert.ToInt16( dbReader.GetColumnValue( 1 ), CultureInfo.InvariantCulture ) == 0)
                                {
                                variableAssociation.Usage = Usage.Include;
                                }
                            else
                                {
                                variableAssociation.Usage = Usage.Exclude;
                                }
                            // No duplicate check is made, so repeated rows each produce their own
                            // entry.
                            variableAssociationCollection.Add( variableAssociation );
                            }
                        }
                    }
                }
            catch (DbException iDbException)
                {
                throw ExceptionHandler.CreateSystemException( ErrorCode.UnexpectedSystemError, iDbException );
                }
            return variableAssociationCollection;
            }

        /// <summary>
        /// This method derives the Number of usable Resources , i.e. the actual Minimum in a Resource Service Standards
        /// of the associations of the nodes using Dynamic Service Standards
        /// </summary>
        /// <param name="processIdentity">processIdentity</param>
        /// <returns>VariableAssociationCollection for NoOfUsableResources of the nodes
        /// using Dynamic Service Standards</returns>
        public VariableAssociationCollection GetNumberOfUsableResourcesForNodes ( ProcessIdentity processIdentity )
            {
            ArgumentValidator.ValidateForNotNull( "processIdentity", processIdentity );
            var variableAssociationCollection = new VariableAssociationCollection ();
            try
                {
                var databaseAccessor = new DatabaseAccessor( MainDBConnectionString );
                // The query reads the variable id for the number of usable resources from
                // ACTIVITY_INFO, limited to the highest version of the process.
                const string selectStatement = @"SELECT NO_OF_USABLE_RES_REQ_VARID,ACTIVITY_NAME,ACTIVITY_TYPE 
					FROM ACTIVITY_INFO INNER JOIN ACTIVITY ON ACTIVITY_INFO.NODE_ID=ACTIVITY.NODE_ID WHERE ACTIVITY_INFO.PROCESS_ID =@ProcessID
					AND ACTIVITY_INFO.VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID) 
					AND ACTIVITY_INFO.NODE_ID IN (SELECT NODE_ID FROM BP_NODE WHERE PROCESS_ID =@ProcessID
					AND VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID)) 
					AND ACTIVITY_INFO.PROCESS_ID=ACTIVITY.PROCESS_ID AND ACTIVITY_INFO.VERSION=ACTIVITY.VERSION 
					";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand( selectStatement );

                databaseAccessor.AddInParameter( dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte( processIdentity.Id ) );
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader( dbCommand ))
                    {
                    while (dbReader.Read() == true)
                        {
                        // Instead of IsDBNull, the id is turned into a string and trimmed, and a
                        // blank result skips the row. The id stored below is the untrimmed string.
                        if (string.IsNullOrEmpty( Convert.ToString(dbReader.GetColumnValue( 0 ), CultureInfo.InvariantCulture).Trim() ) == false)
                            {
                            // This conversion happens only for rows that passed the blank check,
                            // so the activity type of a skipped row is never read.
                            var activityType = ( ActivityType ) Convert.ToInt16( dbReader.GetColumnValue( 2 ), CultureInfo.InvariantCulture );
                            var variableAssociation = new VariableAssociation ();
                            variableAssociation.AssociationType = AssociationType.Node;
                            variableAssociation.Identity = new VariableIdentity ();
                            variableAssociation.Identity.Name = string.Empty;
                            variableAssociation.Identity.Id = Convert.ToString( dbReader.GetColumnValue( 0 ), CultureInfo.InvariantCulture );
                            variableAssociation.Identity.DisplayName = string.Empty;
                            // Every entry built here gets the same usage,
                            // MinimumSkilledResourceForSLA.
                            variableAssociation.Usage = Usage.MinimumSkilledResourceForSLA;
                            variableAssociation.Id = processIdentity.Id;
                            variableAssociation.Name = processIdentity.Name;
                            variableAssociation.NodeIdentity = new NodeIdentity { NodeType = Enums.GetNodeTypeFromActivityType( activityType ), Name = Convert.ToString( dbReader.GetColumnValue( 1 ), CultureInfo.InvariantCulture ) };
                            variableAssociationCollection.Add( variableAssociation );
                            }
                        }
                    }
                }
            catch (DbException iDbException)
                {
                throw ExceptionHandler.CreateSystemException( ErrorCode.UnexpectedSystemError, iDbException );
                }
            return variableAssociationCollection;
            }

        /// <summary>
        /// Get EmailNotifications for Nodes
        /// </summary>
        /// <param name="processIdentity">processIdentity</param>
        /// <returns>Email notifications of Node as a VariableAssociationCollection</returns>
        public VariableAssociationCollection GetEmailNotificationForNodes ( ProcessIdentity processIdentity )
            {
            ArgumentValidator.ValidateForNotNull( "processIdentity", processIdentity );
            var variableAssociationCollection = new VariableAssociationCollection ();
            try
                {
                var databaseAccessor = new DatabaseAccessor( MainDBConnectionString );
                // Each row carries three separate variable id columns, for the email subject,
                // contents and URL, followed by the activity name and type.
                const string selectStatement = @"SELECT EMAIL_SUBJECT_VAR_ID,EMAIL_CONTENTS_VAR_ID,EMAIL_URL_VAR_ID,ACTIVITY.ACTIVITY_NAME,ACTIVITY_TYPE
					FROM ACTIVITY_EMAIL INNER JOIN ACTIVITY ON ACTIVITY_EMAIL.NODE_ID=ACTIVITY.NODE_ID WHERE ACTIVITY_EMAIL.PROCESS_ID =@ProcessID
					AND ACTIVITY_EMAIL.VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID) 
					AND ACTIVITY_EMAIL.NODE_ID IN (SELECT NODE_ID FROM BP_NODE WHERE PROCESS_ID =@ProcessID
					AND VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID)) 
					AND ACTIVITY_EMAIL.PROCESS_ID=ACTIVITY.PROCESS_ID
					AND ACTIVITY_EMAIL.VERSION=ACTIVITY.VERSION ";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand( selectStatement );

                databaseAccessor.AddInParameter( dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte( processIdentity.Id ) );
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader( dbCommand ))
                    {
                    while (dbReader.Read() == true)
                        {
                        // The activity type and node name are read once per row, before any of the
                        // three checks. A row whose three ids are all blank still has its
                        // ACTIVITY_TYPE converted.
                        var activityType = ( ActivityType ) Convert.ToInt16( dbReader.GetColumnValue( 4 ), CultureInfo.InvariantCulture );
                        string nodeName = Convert.ToString(dbReader.GetColumnValue( 3 ), CultureInfo.InvariantCulture);
                        // Each of the three columns is tested on its own, so one row yields zero
                        // to three associations, added in the order subject, contents, URL. For
                        // example, a row with a subject and a URL but blank contents adds two
                        // entries.
                        if (string.IsNullOrEmpty( Convert.ToString(dbReader.GetColumnValue( 0 ), CultureInfo.InvariantCulture).Trim() ) == false)
                            {
                            // The helper is called separately for each entry. The identity id and
                            // the usage are then set on the association it returns.
                            VariableAssociation variableAssociation = this.InitializeVariableAssociation( processIdentity, activityType, nodeName );
                            variableAssociation.Identity.Name = string.Empty;
                            variableAssociation.Identity.Id = Convert.ToString( dbReader.GetColumnValue( 0 ), CultureInfo.InvariantCulture );
                            variableAssociation.Usage = Usage.EmailSubject;
                            variableAssociationCollection.Add( variableAssociation );
                            }
                        // The second column produces the EmailContents entry and follows the same
                        // blank test as the subject.
                        if (string.IsNullOrEmpty( Convert.ToString(dbReader.GetColumnValue( 1 ), CultureInfo.InvariantCulture).Trim() ) == false)
                            {
                            VariableAssociation variableAssociation = this.InitializeVariableAssociation( processIdentity, activityType, nodeName );
                            variableAssociation.Identity.Name = string.Empty;
                            variableAssociation.Identity.Id = Convert.ToString( dbReader.GetColumnValue( 1 ), CultureInfo.InvariantCulture );
                            variableAssociation.Usage = Usage.EmailContents;
                            variableAssociationCollection.Add( variableAssociation );
                            }
                        // The third column produces the EmailUrl entry, again only when its
                        // trimmed value is not blank.
                        if (string.IsNullOrEmpty( Convert.ToString(dbReader.GetColumnValue( 2 ), CultureInfo.InvariantCulture).Trim() ) == false)
                            {
                            VariableAssociation variableAssociation = this.InitializeVariableAssociation( processIdentity, activityType, nodeName );
                            variableAssociation.Identity.Name = string.Empty;
                            variableAssociation.Identity.Id = Convert.ToString( dbReader.GetColumnValue( 2 ), CultureInfo.InvariantCulture );
                            variableAssociation.Usage = Usage.EmailUrl;
                            variableAssociationCollection.Add( variableAssociation );
                            }
                        }
                    }
                }
            catch (DbException iDbException)
                {
                throw ExceptionHandler.CreateSystemException( ErrorCode.UnexpectedSystemError, iDbException );
                }
            // The returned collection holds entries in row order and, within each row, in subject,
            // contents, URL order.
            return variableAssociationCollection;
            }
        }
    }
