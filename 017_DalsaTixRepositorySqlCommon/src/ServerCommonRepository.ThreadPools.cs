/*
 * Answers read-only lookups against the main SQL Server database for the server layer: existence
 * checks for event, target and alert definitions, whether an add-in is used by process nodes,
 * database version strings, entity definitions, thread pool rows, and the work queue linked to a
 * process. Most methods build their own DatabaseAccessor from MainDBConnectionString, run one
 * query, read the rows through a DatabaseReader released by a using block, and map columns by
 * position into model objects. Apart from the connection string, the methods share no state, so
 * they can be called in any order. A DbException is rethrown through ExceptionHandler as a
 * DatabaseLayerError system exception, while other exceptions pass through unchanged.
 * GetServerEntities runs no SQL itself; it passes its work to a process repository created by
 * RepositoryFactory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// ServerCommonRepository type
    /// </summary>
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        /// <summary>
        /// Checks if the Business event exists or not
        /// </summary>
        /// <param name="eventDefinition"></param>
        /// <returns>True/False</returns>
        public bool IsBusinessEventExists(EventDefinition eventDefinition)
        {
            // Validation runs before the try block, so a null argument fails with the validator's
            // exception and never reaches the DatabaseLayerError wrapping below.
            ArgumentValidator.ValidateForNotNull("eventDefinition", eventDefinition);

            bool isBusinessEventExists = false;

            try
            {
                // A fresh accessor is built on every call; the repository keeps no accessor
                // between calls.
                DatabaseAccessor datbaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string query = "SELECT COUNT(*) FROM EVENT_DEFINITION WHERE ID = @EVENTID";
                DatabaseCommand command = datbaseAccessor.GetSqlStringCommand(query);

                // The model holds ids as strings, but the ID column is compared as binary, so
                // BinaryConverter turns the string form into the byte array bound to @EVENTID.
                // This check reads eventDefinition.Id, while the target and alert checks read
                // Identity.Id.
                datbaseAccessor.AddInParameter(command, "@EVENTID", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinition.Id));

                using (DatabaseReader reader = datbaseAccessor.ExecuteReader(command))
                {
                    // COUNT(*) returns exactly one row even when nothing matches, so Read()
                    // succeeds either way and the count decides the result: 1 gives true, 0 leaves
                    // false.
                    if (reader.Read() && Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                    {
                        isBusinessEventExists = true;
                    }
                }
            }
            catch (DbException exception)
            {
                // Only DbException is translated; a conversion failure or any other error leaves
                // the method as it was raised.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerError, exception);
            }

            return isBusinessEventExists;
        }

        /// <summary>
        /// @Method to check for AddinIdentity is used in BP_NODE for IsReadOnly functionality
        /// @The logic is to search inside the BP_NODE table just for the plugin with the specified name,
        /// irrespective of which extension or implementation is used. 
        /// This is because if the checks are correctly done, it wont be possible to delete an implementation
        /// for which a plugin is being used, in the first place. So its ok.
        /// </summary>
        public bool IsAddInInUse(AddInIdentity addInIdentity)
        {
            // The name is read below, so the identity must be non-null before any XML or SQL work
            // starts.
            ArgumentValidator.ValidateForNotNull("addInIdentity", addInIdentity);

            bool isAddInUsed = false;

            try
            {
                DatabaseAccessor datbaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                //Search based on the Plugin only
                string query = "SELECT COUNT(NODE_ID) FROM BP_NODE WHERE DESIGN_TIME_SETTINGS LIKE @AddInRef";
                //Generate a string of the Format - [%<addinname>*ADDINNAME*</addinname>%], and set it as the value of the parameter.
                XmlDocument xmlDocument = new XmlDocument();
                // Building the pattern through an XmlDocument text node escapes XML special
                // characters in the add-in name, so a name such as "A&B" is searched as
                // "<addinname>A&amp;B</addinname>" rather than as the raw text.
                XmlElement xmlElement = xmlDocument.CreateElement("addinname");
                // Making the element the document root means OuterXml below is just that element's
                // markup, with no XML declaration in front of it.
                xmlDocument.AppendChild(xmlElement);
                XmlText addInName = xmlDocument.CreateTextNode(addInIdentity.Name);
                xmlElement.AppendChild(addInName);

                // The % wildcards let LIKE find the element anywhere inside DESIGN_TIME_SETTINGS.
                // For example, the name Mail gives the pattern %<addinname>Mail</addinname>%,
                // which matches any node whose settings text contains that element.
                string parameterValue = "%" + xmlDocument.OuterXml + "%";

                DatabaseCommand command = datbaseAccessor.GetSqlStringCommand(query);

                // The pattern is bound as a parameter value, so the add-in name never becomes part
                // of the SQL text.
                datbaseAccessor.AddInParameter(command, "@AddInRef", DbType.String, Convert.ToString(parameterValue, CultureInfo.InvariantCulture));

                using (DatabaseReader reader = datbaseAccessor.ExecuteReader(command))
                {
                    // COUNT(NODE_ID) counts matching rows with a non-null NODE_ID; one such node
                    // is enough to report the add-in as in use.
                    if (reader.Read() && Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                    {
                        isAddInUsed = true;
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerError, exception);
            }

            return isAddInUsed;
        }

        /// <summary>
        /// Method to get the groupings of the entities of the server
        /// </summary>
        /// <returns></returns>
        public GroupingCollection GetServerEntities(ServerIdentity serverIdentity)
        {
            // The server identity supplies every key below, so it must be non-null before the
            // process data is built.
            ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);

            GroupingCollection serverEntitiesList = new GroupingCollection();

            try
            {
                //1. Get all processes from this server and get their groupings.
                ProcessData processData = new ProcessData();
                // The server id is used both as the process id and as the case id, the version is
                // fixed at 0, and the server's category is copied, so the process repository sees
                // the server through the same shape it uses for a process.
                processData.Identity.Id = serverIdentity.Id;

                processData.AssociatedCase = new CaseIdentity();
                processData.AssociatedCase.CaseId = serverIdentity.Id;
                processData.Identity.Version = 0;
                processData.Category = serverIdentity.CategoryIdentity;

                IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();

                // GetProcessEntities fills processData in place; its groupings are read back only
                // after this call returns.
                processRepository.GetProcessEntities(processData);

                // The empty collection created above is replaced by whatever Groupings holds after
                // the repository call.
                serverEntitiesList = processData.Groupings;
            }
            catch (DbException exception)
            {
                // A DbException raised inside the process repository is also wrapped here, so
                // callers see the same error code whichever repository failed.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerError, exception);
            }

            return serverEntitiesList;
        }

        /// <summary>
        /// Method to check whether a businesstarget exist or not
        /// </summary>
        /// <param name="targetDefinition"></param>
        /// <returns>True/False</returns>
        public bool IsBusinessTargetExists(TargetDefinition targetDefinition)
        {
            // A null definition is rejected before its Identity is dereferenced for the id below.
            ArgumentValidator.ValidateForNotNull("targetDefintition", targetDefinition);

            bool isBusinessTargetExists = false;

            try
            {
                DatabaseAccessor datbaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string query = "SELECT COUNT(*) FROM TARGET_DEFINITION WHERE  ID=@TARGETID";
                DatabaseCommand command = datbaseAccessor.GetSqlStringCommand(query);

                // The target's string id is converted to binary to match the ID column of
                // TARGET_DEFINITION.
                datbaseAccessor.AddInParameter(command, "@TARGETID", DbType.Binary, BinaryConverter.ConvertStringToByte(targetDefinition.Identity.Id));

                using (DatabaseReader reader = datbaseAccessor.ExecuteReader(command))
                {
                    // COUNT(*) always yields one row; a count above zero means at least one target
                    // definition carries this id.
                    if (reader.Read() && Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                    {
                        isBusinessTargetExists = true;
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerError, exception);
            }

            return isBusinessTargetExists;
        }

        /// <summary>
        /// Method to check whether a businessalerts exist or not
        /// </summary>
        /// <param name="alertDefinition"></param>
        /// <returns>True/False</returns>
        public bool IsBusinessAlertExists(AlertDefinition alertDefinition)
        {
            // A null definition is rejected before its Identity is read for the query parameter.
            ArgumentValidator.ValidateForNotNull("alertDefintition", alertDefinition);

            bool isBusinessAlertExists = false;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string query = "SELECT COUNT(*) FROM ALERT_DEFINITION WHERE  ID=@ALERTID";
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(query);

                // The alert's string id is converted to binary so it can be compared with
                // ALERT_DEFINITION.ID.
                databaseAccessor.AddInParameter(command, "@ALERTID", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinition.Identity.Id));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    // As with the other existence checks, the single count row decides the result;
                    // zero leaves the flag false.
                    if (reader.Read() && Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                    {
                        isBusinessAlertExists = true;
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerError, exception);
            }

            return isBusinessAlertExists;
        }

        /// <summary>
        /// Method to get the Version from DB_VERSION table
        /// </summary>
        /// <returns>String</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public string GetProductDatabaseVersion()
        {
            // The version stays an empty string when DB_VERSION has no rows.
            String clientDatabaseVersion = String.Empty;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                String query = String.Empty;
                query = "SELECT VERSION FROM DB_VERSION";
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(query);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    // Only the first row is read; if DB_VERSION holds several rows, the rest are
                    // ignored and no ORDER BY decides which row comes first.
                    if (reader.Read())
                    {
                        // Convert.ToString turns a DBNull into an empty string, and Trim strips
                        // padding, so a value stored with trailing spaces comes back without them.
                        clientDatabaseVersion = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerError, exception);
            }

            return clientDatabaseVersion;
        }

        /// <summary>
        /// Method to get SPP version from DB_VERSION table
        /// </summary>
        /// <returns>String</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public string GetSPPVersion()
        {
            // Returns an empty string when DB_VERSION has no rows.
            string sppVersion = String.Empty;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string query = String.Empty;
                query = "SELECT PRODUCT_VERSION FROM DB_VERSION";
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(query);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    // Only the first row's PRODUCT_VERSION is used, read from the same table as
                    // GetProductDatabaseVersion but from a different column.
                    if (reader.Read())
                    {
                        // The value is trimmed, and a null column becomes an empty string through
                        // Convert.ToString.
                        sppVersion = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerError, exception);
            }

            return sppVersion;
        }

        /// <summary>
        /// Method to get entity definition details by taking the entity reference name and category ID as inputs
        /// </summary>
        /// <param name="newName"></param>
        /// <param name="categoryId"></param>
        /// <returns>SPPEntityDefinition</returns>
        public SPPEntityDefinition GetSPPEntityDefinitionDetails(string newName, string categoryId)
        {
            string query = string.Empty;
            // The result stays null unless a matching row is read, so callers must treat null as
            // not found.
            SPPEntityDefinition sppEntityDefinitionObject = null;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // Because this is an inner join to AW_RESOURCE, a definition whose
                // LAST_MODIFIED_BY_USER has no matching resource row is not returned, even when
                // its name and category match.
                query = @"SELECT ENTITY_DEFINITION.ID, ENTITY_DEFINITION.NAME FROM ENTITY_DEFINITION
                            JOIN AW_RESOURCE ON ENTITY_DEFINITION.LAST_MODIFIED_BY_USER = AW_RESOURCE.RESOURCE_ID
                            WHERE ENTITY_DEFINITION.NAME = @EntityName AND ENTITY_DEFINITION.CATEGORY_ID = @CategoryID";

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(query);

                databaseAccessor.AddInParameter(command, "@EntityName", DbType.String, newName);
                // The category id arrives as a string and is converted to binary to match
                // CATEGORY_ID; the name is compared as given.
                databaseAccessor.AddInParameter(command, "@CategoryID", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    // Only the first matching row is mapped; any further rows with the same name
                    // and category are ignored.
                    if (reader.Read())
                    {
                        sppEntityDefinitionObject = new SPPEntityDefinition();
                        // The raw column value is cast to a byte array and converted back to the
                        // model's string id form.
                        sppEntityDefinitionObject.Identity.ID = BinaryConverter.ConvertByteToString((byte[])(object)reader.GetColumnValue(0));
                        sppEntityDefinitionObject.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerError, exception);
            }

            return sppEntityDefinitionObject;
        }

        /// <summary>
        /// Looks up a pool's numeric id by exact POOLNAME and returns -1 when no pool has that
        /// name.
        /// </summary>
        public short GetThreadPoolIdFromName(string poolName)
        {
            short poolId = -1;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // The NOLOCK hint reads THREADPOOL without taking shared locks, so the query does
                // not wait on writers but can see rows that are not yet committed.
                string query = @"SELECT POOLID FROM THREADPOOL WITH (NOLOCK) WHERE POOLNAME = @PoolName";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);

                databaseAccessor.AddInParameter(dbCommand, "@PoolName", DbType.String, poolName);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Every row overwrites poolId, so if several pools share the name, the id of
                    // the last row read is returned; with no ORDER BY, that row is not fixed.
                    while (dataReader.Read())
                    {
                        poolId = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerError, exception);
            }

            return poolId;
        }

        /// <summary>
        /// Reads every THREADPOOL row with no filter; an empty table yields an empty collection
        /// rather than null.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ThreadPoolCollection GetThreadPools()
        {
            ThreadPoolCollection threadPoolCollection = new ThreadPoolCollection();
            
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // The columns are read by position 0 to 6 below, so their order in this SELECT
                // must stay in step with the mapping.
                string query = @"SELECT POOLID, POOLNAME, POOLSIZE, MAXTHRESHOLD, 
                             MINTHRESHOLD,URGENCY, POOL_TYPE
                             FROM THREADPOOL WITH (NOLOCK)";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        ThreadPool threadPool = new ThreadPool();
                        threadPool.Identity = new ThreadPoolIdentity();
                        // Convert.ToInt16 throws OverflowException for an id outside -32768 to
                        // 32767.
                        threadPool.Identity.Id = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // Trim removes padding from the pool name, for example from a fixed-length
                        // character column.
                        threadPool.Identity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        threadPool.Size = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        threadPool.Max = Convert.ToInt32(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        threadPool.Min = Convert.ToInt32(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        threadPool.Urgency = Convert.ToInt32(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // This is an unboxing cast, not a conversion, so it succeeds only when the
                        // reader returns a boxed Int16, as for a smallint column; any other
                        // integer type throws InvalidCastException.
                        threadPool.ThreadPoolType = (short)dataReader.GetColumnValue(6);
                        threadPoolCollection.Add(threadPool);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerError, exception);
            }

            return threadPoolCollection;
        }

        /// <summary>
        /// Reads only the pools whose ids appear in the given strings; rows come back in database
        /// order, not input order.
        /// </summary>
        public ThreadPoolCollection GetThreadPools(StringCollection threadPoolsCollection)
        {
            ArgumentValidator.ValidateForNotNull("threadpoolsCollection", threadPoolsCollection);

            ThreadPoolCollection threadPoolCollection = new ThreadPoolCollection();
            // An empty list returns at once without touching the database, which also avoids
            // building IN () with nothing inside.
            if (threadPoolsCollection.Count == 0)
            {
                return threadPoolCollection;
            }
            
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // These two lists are kept in step by index: poolIds[i] is the value for the
                // parameter named in poolIdParameterNames[i].
                List<string> poolIds = new List<string>();
                List<string> poolIdParameterNames = new List<string>();
                foreach (string poolId in threadPoolsCollection)
                {
                    // The suffix is taken from poolIds.Count before the Add below, so names run
                    // @PoolId0, @PoolId1, @PoolId2 and each lines up with the value at the same
                    // index. Three ids give "IN (@PoolId0,@PoolId1,@PoolId2)".
                    poolIdParameterNames.Add("@PoolId" + poolIds.Count.ToString(CultureInfo.InvariantCulture));
                    poolIds.Add(poolId);
                }
                
                // Only the generated parameter names are joined into the SQL text; the ids
                // themselves are bound as parameter values.
                string query = @"SELECT POOLID, POOLNAME, POOLSIZE, MAXTHRESHOLD, 
                             MINTHRESHOLD,URGENCY, POOL_TYPE
                             FROM THREADPOOL WITH (NOLOCK) WHERE POOLID IN (" + string.Join(",", poolIdParameterNames) + ")";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
                for (int index = 0; index < poolIds.Count; index++)
                {
                    // Each id is bound as a string with surrounding spaces trimmed, so " 3 " is
                    // sent as "3"; a null entry skips Trim and is passed as null. Duplicate ids
                    // get separate parameters, but IN still returns each matching row once.
                    databaseAccessor.AddInParameter(dbCommand, poolIdParameterNames[index], DbType.String, poolIds[index] == null ? null : poolIds[index].Trim());
                }
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        ThreadPool threadPool = new ThreadPool();
                        threadPool.Identity = new ThreadPoolIdentity();
                        threadPool.Identity.Id = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        threadPool.Identity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        threadPool.Size = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        threadPool.Max = Convert.ToInt32(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        threadPool.Min = Convert.ToInt32(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        threadPool.Urgency = Convert.ToInt32(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // An unboxing cast again, so POOL_TYPE must arrive as a boxed Int16 or the
                        // read throws InvalidCastException.
                        threadPool.ThreadPoolType = (short)dataReader.GetColumnValue(6);
                        threadPoolCollection.Add(threadPool);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerError, exception);
            }

            return threadPoolCollection;
        }

        /// <summary>
        /// Returns only the pools whose POOL_TYPE equals the enum's numeric value, or an empty
        /// collection if none match.
        /// </summary>
        public ThreadPoolCollection GetThreadPoolsOfType(ThreadPoolType threadPoolType)
        {
            ThreadPoolCollection threadPoolCollection = new ThreadPoolCollection();
            
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                
                string query = @"SELECT POOLID, POOLNAME, POOLSIZE, MAXTHRESHOLD, 
                             MINTHRESHOLD,URGENCY, POOL_TYPE
                             FROM THREADPOOL WITH (NOLOCK) WHERE POOL_TYPE = @ThreadPoolType";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);

                // Casting the enum to Int16 sends its underlying number, which is compared
                // directly with the POOL_TYPE column.
                databaseAccessor.AddInParameter(dbCommand, "@ThreadPoolType", DbType.Int16, ((Int16)threadPoolType));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        ThreadPool threadPool = new ThreadPool();
                        threadPool.Identity = new ThreadPoolIdentity();
                        threadPool.Identity.Id = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        threadPool.Identity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        threadPool.Size = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        threadPool.Max = Convert.ToInt32(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        threadPool.Min = Convert.ToInt32(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        threadPool.Urgency = Convert.ToInt32(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // The stored POOL_TYPE is unboxed straight to short, the same numeric form
                        // used for the filter above.
                        threadPool.ThreadPoolType = (short)dataReader.GetColumnValue(6);
                        threadPoolCollection.Add(threadPool);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerError, exception);
            }

            return threadPoolCollection;
        }

        /// <summary>
        /// Method to get the versions of the process associated with the given workqueue.
        /// </summary>
        /// <param name="processSummary"></param>
        /// <param name="workQueueDefinitionIdentity"></param>
        public ProcessDetailCollection GetWorkQueueAssociatedMapVersions(ProcessSummary processSummary, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            // Both arguments supply keys for the query, so each is checked for null before any
            // database work.
            ArgumentValidator.ValidateForNotNull("processSummary", processSummary);
            ArgumentValidator.ValidateForNotNull("workqueueDefinitionIdentity", workQueueDefinitionIdentity);

            ProcessDetailCollection processDataCollection = new ProcessDetailCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // The left outer join keeps process versions whose LAST_MODIFY_RESOURCE has no
                // AW_RESOURCE row; their resource name is null. ORDER BY VERSION fills the
                // collection from the lowest version to the highest.
                string query = @"SELECT BUSINESS_PROCESS.VERSION,BUSINESS_PROCESS.PROCESS_NAME,AW_RESOURCE.RESOURCE_NAME,BUSINESS_PROCESS.CHANGE_DATE 
                        FROM BUSINESS_PROCESS LEFT OUTER JOIN AW_RESOURCE 
                        ON BUSINESS_PROCESS.LAST_MODIFY_RESOURCE=AW_RESOURCE.RESOURCE_ID
                        WHERE BUSINESS_PROCESS.PROCESS_ID= @Process_Id
                        AND BUSINESS_PROCESS.CATEGORY_ID= @Category_Id
                        AND BUSINESS_PROCESS.DEFINITION_ID= @Def_ID
                        ORDER BY BUSINESS_PROCESS.VERSION";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);

                // Process, category and work-queue definition ids are all converted from strings
                // to binary, and a row must match all three.
                databaseAccessor.AddInParameter(dbCommand, "@Process_Id", DbType.Binary, BinaryConverter.ConvertStringToByte(processSummary.Identity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Category_Id", DbType.Binary, BinaryConverter.ConvertStringToByte(processSummary.Category.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Def_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionIdentity.Id));
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        ProcessDetail processDetail = new ProcessDetail();
                        // The version is read as a double, so a stored value such as 2.1 keeps its
                        // fractional part.
                        processDetail.Identity.Version = Convert.ToDouble(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        processDetail.Identity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                        // A null resource name, left by the outer join, becomes an empty string
                        // instead of failing in Convert and Trim.
                        if (dataReader.IsDBNull(2))
                        {
                            processDetail.LastModifiedBy = string.Empty;
                        }
                        else
                        {
                            processDetail.LastModifiedBy = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        }
                        // CHANGE_DATE is converted with the invariant culture, so the result does
                        // not depend on the server's regional settings.
                        processDetail.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        processDataCollection.Add(processDetail);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerError, exception);
            }

            return processDataCollection;
        }

        /// <summary>
        /// Finds the work queue definition attached to the highest stored version of the given
        /// process.
        /// </summary>
        public WorkQueueDefinitionIdentity GetWorkQueueForCase(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // The identity is created before the query, so the caller always gets a non-null
            // object; when nothing is found it keeps its default values.
            WorkQueueDefinitionIdentity workQueueDefinitionIdentity = new WorkQueueDefinitionIdentity();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // The subquery takes the highest VERSION across all rows of the process, whatever
                // their category. Because the join is an inner join, putting the process filters
                // in its ON clause gives the same rows as a WHERE clause would.
                string query = @"SELECT BUSINESS_PROCESS.DEFINITION_ID,DEFINITION_NAME, WORK_QUEUE_DEFINITION.CHANGE_DATE FROM BUSINESS_PROCESS 
						INNER JOIN WORK_QUEUE_DEFINITION ON WORK_QUEUE_DEFINITION.DEFINITION_ID=BUSINESS_PROCESS.DEFINITION_ID 
						AND BUSINESS_PROCESS.PROCESS_ID=@ProcessId AND BUSINESS_PROCESS.VERSION=(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessId)";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);

                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is used, and a null DEFINITION_ID leaves the default
                    // identity unchanged.
                    if (dataReader.Read() && !dataReader.IsDBNull(0))
                    {
                        // The binary definition id is turned back into the model's string form
                        // before the name is read from column 1.
                        workQueueDefinitionIdentity.Id = BinaryConverter.ConvertByteToString((byte[])(dataReader.GetColumnValue(0)));
                        workQueueDefinitionIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerError, exception);
            }
            return workQueueDefinitionIdentity;
        }
    }
}
