/*
 * Reads and writes thread pool definitions in the THREADPOOL table of the main database, through a
 * new DatabaseAccessor for each command. New pools get their POOLID either from the caller during
 * an import or from the current maximum POOLID plus one. AddThreadPool falls back to
 * ModifyThreadPool when a key or unique violation occurs and overwriting is requested. Both can
 * record the prior state into a RollbackLog, using SQL Server's OUTPUT DELETED clause to capture
 * the values an update replaced. Database failures are turned into system exceptions, while
 * missing rows, duplicates and failed deletes become user exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Data;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Package;
using DalsaTix.Common.Localization;

namespace DalsaTix.Repository.SqlCommon
{
    public class ThreadPoolCommonRepository : BaseRepository, IThreadPoolRepository
    {
        /// <summary>
        /// Builds a map from each incoming pool's Id to the Id of a different existing row with the
        /// same trimmed name. For example, an incoming pool 4 named "Batch" that matches existing
        /// row 9 gives the entry 4 → 9. Pools with no such row get no entry. If two incoming pools
        /// share an Id and both match, Dictionary.Add throws ArgumentException.
        /// </summary>
        public Dictionary<Int16, Int16> GetExistingThreadPoolIds(ThreadPoolCollection threadPoolDetails)
        {
            ArgumentValidator.ValidateForNotNull("threadPoolDetails", threadPoolDetails);

            // here the Name is < key = threadPool Id in the received file, Value = Existing poolId in the current database>

            Dictionary<Int16, Int16> threadPoolNames = new Dictionary<short, short>();

            try
            {
                // The POOLID <> @PoolId condition skips a row that already has the same Id as the
                // incoming pool, so only a clash with a different Id is reported.
                string query = " SELECT POOLID FROM THREADPOOL WHERE POOLNAME = @Name AND POOLID <> @PoolId";

                foreach (ThreadPool threadPool in threadPoolDetails)
                {
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                    databaseAccessor.AddInParameter(databaseCommand, "@PoolId", DbType.Int16, threadPool.Identity.Id);
                    databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, threadPool.Identity.Name.Trim());
                    using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        // Only the first matching row is used, even if several existing pools
                        // share the name.
                        if (dataReader.Read())
                        {
                            threadPoolNames.Add(threadPool.Identity.Id, Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorTrapRaised, ex);
            }

            return threadPoolNames;
        }

        /// <summary>
        /// Loads every row of THREADPOOL into a new collection. An empty table gives an empty
        /// collection rather than null.
        /// </summary>
        public ThreadPoolCollection RetrieveThreadPools()
        {
            ThreadPoolCollection threadPoolDetails = new ThreadPoolCollection();

            try
            {
                string query = " SELECT POOLID , POOLNAME, POOLSIZE, MAXTHRESHOLD, MINTHRESHOLD, URGENCY, POOL_TYPE FROM THREADPOOL";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (dataReader.Read())
                    {
                        ThreadPool threadPoolDetail = new ThreadPool();
                        threadPoolDetail.Identity = new ThreadPoolIdentity();
                        threadPoolDetail.Identity.Id = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // Names are trimmed here, so callers can compare them with the trimmed
                        // names that the insert paths store.
                        threadPoolDetail.Identity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        threadPoolDetail.Size = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        threadPoolDetail.Max = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        threadPoolDetail.Min = Convert.ToInt16(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        threadPoolDetail.Urgency = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // This is a direct unboxing cast, unlike the Convert calls above. It
                        // succeeds only when the column value arrives boxed as Int16, and throws
                        // InvalidCastException for any other boxed type.
                        threadPoolDetail.ThreadPoolType = (Int16)dataReader.GetColumnValue(6);
                        threadPoolDetails.Add(threadPoolDetail);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorTrapRaised, ex);
            }

            return threadPoolDetails;
        }

        /// <summary>
        /// Returns one pool by Id. Unlike RetrieveThreadPools, the name is not trimmed and
        /// ThreadPoolType is not read.
        /// </summary>
        public ThreadPool GetThreadPoolDetails(Int16 poolId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("poolid", Convert.ToString(poolId, CultureInfo.InvariantCulture));

            ThreadPool threadPoolDetail = null;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string query = " SELECT POOLNAME, POOLSIZE, MAXTHRESHOLD ,\r\n\t\t\t\t\t\t\t\tMINTHRESHOLD, \r\n\t\t\t\t\t\t\t\tURGENCY FROM THREADPOOL WHERE POOLID = @PoolID";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(databaseCommand, "@PoolID", DbType.Int16, poolId);
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dataReader.Read())
                    {
                        threadPoolDetail = new ThreadPool();
                        threadPoolDetail.Identity = new ThreadPoolIdentity();
                        threadPoolDetail.Identity.Id = poolId;
                        threadPoolDetail.Identity.Name = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        threadPoolDetail.Size = Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        threadPoolDetail.Max = Convert.ToInt32(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        threadPoolDetail.Min = Convert.ToInt32(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        threadPoolDetail.Urgency = Convert.ToInt32(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // This user exception is not a DbException, so the catch below lets it
                        // pass unchanged to the caller.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ThreadPoolIdDoesNotExist, null);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorTrapRaised, ex);
            }

            return threadPoolDetail;
        }

        /// <summary>
        /// Updates the size, thresholds, type and urgency of the pool with Identity.Id, and its
        /// name unless it is one of the default pools. With getRollbackLogData true it returns the
        /// values the update replaced. Otherwise it returns an empty ThreadPool.
        /// </summary>
        public ThreadPool ModifyThreadPool(ThreadPool threadPool, bool getRollbackLogData = false)
        {
            ArgumentValidator.ValidateForNotNull("Threadpool", threadPool);
            ArgumentValidator.ValidateForNotNull("ThreadpoolIdentity", threadPool.Identity);

            ThreadPool rolbackThreadPoolLog = new ThreadPool();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The {0} placeholder is filled later with either the POOLNAME assignment or
                // nothing. The appended OUTPUT and WHERE text contains no braces, so string.Format
                // leaves it intact.
                string query = "UPDATE THREADPOOL SET  {0}\r\n\t\t\t\t\t\t\t\t\t\t\t\t\t  POOLSIZE = @Size, MAXTHRESHOLD = @Max, MINTHRESHOLD = @Min, POOL_TYPE = @POOL_TYPE, \r\n\t\t\t\t\t\t\t\t\t\t\t\t\t  URGENCY = @Urgency  ";

                // SQL Server requires the OUTPUT clause between SET and WHERE, which is why it is
                // appended before the WHERE text. DELETED yields the row's values from before the
                // update. POOL_TYPE is not among the captured columns.
                if(getRollbackLogData)
                    query += " OUTPUT\r\n                              DELETED.POOLNAME, DELETED.POOLSIZE, DELETED.MAXTHRESHOLD ,DELETED.MINTHRESHOLD, DELETED.URGENCY  ";

                query += " WHERE POOLID = @PoolId  ";
                bool poolNameRequired = true;
                // Pools with Id 0, -1 or 1 keep their stored name. For them the name assignment
                // and its @PoolName parameter are both left out, so the command has no unused
                // parameter.
                if (!isDefaultThreadPool(threadPool.Identity))
                {
                    query = string.Format(CultureInfo.InvariantCulture, query, "POOLNAME = @PoolName,");
                }
                else
                {
                    query = string.Format(CultureInfo.InvariantCulture, query, string.Empty);
                    poolNameRequired = false;
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                if (poolNameRequired)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@PoolName", DbType.String, threadPool.Identity.Name);
                }
                databaseAccessor.AddInParameter(databaseCommand, "@PoolId", DbType.Int16, threadPool.Identity.Id);
                databaseAccessor.AddInParameter(databaseCommand, "@Size", DbType.Int16, threadPool.Size);
                databaseAccessor.AddInParameter(databaseCommand, "@Max", DbType.Int32, threadPool.Max);
                databaseAccessor.AddInParameter(databaseCommand, "@Min", DbType.Int32, threadPool.Min);
                databaseAccessor.AddInParameter(databaseCommand, "@Urgency", DbType.Int32, threadPool.Urgency);
                databaseAccessor.AddInParameter(databaseCommand, "@POOL_TYPE", DbType.Int16, threadPool.ThreadPoolType);

                if(getRollbackLogData)
                {
                    // The OUTPUT clause makes the update return rows, so it has to run as a
                    // reader. POOLID is not in the output, so the Id is copied from the input
                    // afterwards.
                    rolbackThreadPoolLog = this.ExecuteThreadPoolDataReaderForUpdate(databaseAccessor, databaseCommand);
                    rolbackThreadPoolLog.Identity.Id = threadPool.Identity.Id;
                }
                else
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException ex)
            {
                // A duplicate name on update becomes a user-facing error; any other database
                // failure is treated as a system error.
                if (DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ErrorTrapRaised, ex);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorTrapRaised, ex);
                }
            }

            return rolbackThreadPoolLog;
        }

        /// <summary>
        /// Adds the new thread pool.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification="ok")]
        public void AddThreadPool(ThreadPool threadPool, bool raisePrimaryKeyError, bool isImport, ref RollbackLog rollbackLog, bool overwrite = false)
        {
            ArgumentValidator.ValidateForNotNull("threadPool", threadPool);
            // Rollback data is collected only when the server allows solution rollback, the call
            // is an import, and a log was supplied. All three must hold.
            bool getRollbackData = (DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && isImport && rollbackLog != null);

            try
            {
                string query = " INSERT INTO THREADPOOL\r\n                                    (POOLID, POOLNAME, POOLSIZE, MAXTHRESHOLD, MINTHRESHOLD, URGENCY, POOL_TYPE)\r\n                                VALUES\r\n                                    (@POOLID, @POOLNAME, @POOLSIZE, @MAXTHRESHOLD, @MINTHRESHOLD, @URGENCY, @POOL_TYPE)";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                // Imports keep the Id carried in the source. For example, when the highest POOLID
                // is 7, other new pools get 8.
                if (isImport)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@POOLID", DbType.Int16, threadPool.Identity.Id);
                }
                else
                {
                    Int16 maxid = 0;
                    // Any DbException from this lookup is raised inside the try, so it goes
                    // through the same catch as the insert.
                    maxid = GetMaxThreadPooIdInDB();
                    maxid++; // For auto generate.
                    databaseAccessor.AddInParameter(databaseCommand, "@POOLID", DbType.Int16, maxid);
                }

                databaseAccessor.AddInParameter(databaseCommand, "@POOLNAME", DbType.String, threadPool.Identity.Name.Trim());
                databaseAccessor.AddInParameter(databaseCommand, "@POOLSIZE", DbType.Int16, threadPool.Size);
                databaseAccessor.AddInParameter(databaseCommand, "@MAXTHRESHOLD", DbType.Int32, threadPool.Max);
                databaseAccessor.AddInParameter(databaseCommand, "@MINTHRESHOLD", DbType.Int32, threadPool.Min);
                databaseAccessor.AddInParameter(databaseCommand, "@URGENCY", DbType.Int32, threadPool.Urgency);
                databaseAccessor.AddInParameter(databaseCommand, "@POOL_TYPE", DbType.Int16, threadPool.ThreadPoolType);

                databaseAccessor.ExecuteNonQuery(databaseCommand);

                // The pool is recorded as a new item only after the insert succeeds. A failed
                // insert that is turned into a modify is recorded under modified items instead.
                if (getRollbackData)
                {
                    rollbackLog.InitializeNewItems();
                    rollbackLog.NewItems.AddUniqueThreadPool(threadPool.Identity);
                }
            }
            catch (DbException ex)
            {
                // Both a duplicate Id and a duplicate name lead to the same choice between
                // overwrite, error and silent skip. The overwrite check comes first, so overwrite
                // wins even when raisePrimaryKeyError is also true.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
                {
                    // When overwriting, modify the existing thread pool
                    if (overwrite)
                    {
                        // ModifyThreadPool targets threadPool.Identity.Id, not the maxid generated
                        // above. When rollback data is wanted, it returns the replaced values for
                        // the modified-items log.
                        var modifiedThpre = this.ModifyThreadPool(threadPool, getRollbackData);
                        if (getRollbackData)
                        {
                            rollbackLog.InitializeModifiedItems();
                            rollbackLog.ModifiedItems.AddUniqueThreadPool(modifiedThpre);
                        }
                    }
                    else if (raisePrimaryKeyError)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ErrorThreadPoolExists, ex, new object[] { threadPool.Identity.Name });
                    }
                    else
                    {
                        // With neither overwrite nor raisePrimaryKeyError set, the duplicate is
                        // ignored: nothing is inserted and no log entry is made.
                        return;
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorTrapRaised, ex);
                }
            }
        }

        /// <summary>
        /// Returns true when a different pool, one with another Id, already uses this exact name.
        /// The name is compared untrimmed, and the pool's own row never counts.
        /// </summary>
        public bool DoesThreadPoolExist(ThreadPoolIdentity threadPoolIdentity)
        {
            ArgumentValidator.ValidateForNotNull("threadPoolIdentity", threadPoolIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string query = " Select POOLID, POOLNAME\r\n\t\t\t\t\t\t\t    FROM THREADPOOL\r\n\t\t\t\t\t\t\t    WHERE POOLNAME = @Name AND POOLID <> @Id";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, threadPoolIdentity.Name);
                // The Id is bound as Int64 here, while the other methods bind it as Int16.
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Int64, threadPoolIdentity.Id);
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // if there exists any other pool with the same name then the name is not unique
                    if (dataReader.Read())
                    {
                        return true;
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorTrapRaised, ex);
            }

            // the field is unique
            return false;
        }
        /// <summary>
        /// Inserts every pool in the collection under fresh Ids and ignores each pool's own
        /// Identity.Id. The starting maximum is read once, then raised by one per pool. For
        /// example, with MAX(POOLID) 5 and three pools, they receive 6, 7 and 8.
        /// </summary>
        public void AddThreadPools(ThreadPoolCollection threadPools)
        {
            Int16 threadPoolId = 0;

            try
            {
                ArgumentValidator.ValidateForNotNull("threadPools", threadPools);

                string query = "SELECT MAX(POOLID) FROM THREADPOOL";
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = dbAccessor.GetSqlStringCommand(query);

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(databaseCommand))
                {
                    if (dataReader.Read())
                    {
                        threadPoolId = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }

                // For every threadPool , blindly insert into database.
                foreach (ThreadPool threadPool in threadPools)
                {
                    threadPoolId++;
                    // InternalAddThreadPool wraps its own DbException, so a failed insert reaches
                    // this method's caller as a system exception, not through the catch below.
                    InternalAddThreadPool(threadPool, threadPoolId);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorTrapRaised, ex);
            }
        }
        /// <summary>
        /// Deletes the pool row with the given Id. It reports an error if no row matched.
        /// </summary>
        public void DeleteThreadPool(int poolId)
        {
            ArgumentValidator.ValidateForNotNull("poolId", poolId);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = null;

                string query = "DELETE FROM THREADPOOL WHERE POOLID  = @poolId";
                databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                // Convert.ToInt16 throws OverflowException for an Id outside the Int16 range. That
                // happens before the command runs and is not caught below.
                databaseAccessor.AddInParameter(databaseCommand, "@poolId", DbType.Int16, Convert.ToInt16(poolId));

                // Zero affected rows means no pool had that Id. This is reported as a user
                // exception, which the DbException catch does not intercept.
                if (databaseAccessor.ExecuteNonQuery(databaseCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ErrorTrapRaised, null);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorTrapRaised, ex);
            }
        }

        /// <summary>
        /// Inserts one pool with an Id the caller has already chosen. It has no duplicate handling,
        /// and any database error becomes a system exception.
        /// </summary>
        private void InternalAddThreadPool(ThreadPool threadPool, Int16 poolId)
        {
            try
            {
                string query = " INSERT INTO THREADPOOL\r\n                                    (POOLID, POOLNAME, POOLSIZE, MAXTHRESHOLD, MINTHRESHOLD, URGENCY, POOL_TYPE)\r\n                                VALUES\r\n                                    (@POOLID, @POOLNAME, @POOLSIZE, @MAXTHRESHOLD, @MINTHRESHOLD, @URGENCY, @POOL_TYPE)";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = dbAccessor.GetSqlStringCommand(query);

                //blindly assignig poolIds
                dbAccessor.AddInParameter(databaseCommand, "@POOLID", DbType.Int16, poolId);

                dbAccessor.AddInParameter(databaseCommand, "@POOLNAME", DbType.String, threadPool.Identity.Name.Trim());
                dbAccessor.AddInParameter(databaseCommand, "@POOLSIZE", DbType.Int16, threadPool.Size);
                dbAccessor.AddInParameter(databaseCommand, "@MAXTHRESHOLD", DbType.Int32, threadPool.Max);
                dbAccessor.AddInParameter(databaseCommand, "@MINTHRESHOLD", DbType.Int32, threadPool.Min);
                dbAccessor.AddInParameter(databaseCommand, "@URGENCY", DbType.Int32, threadPool.Urgency);
                dbAccessor.AddInParameter(databaseCommand, "@POOL_TYPE", DbType.Int16, threadPool.ThreadPoolType);

                dbAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorTrapRaised, ex);
            }
        }

        /// <summary>
        /// Reads the current highest POOLID, returning 0 when the reader yields no row. It has no
        /// catch of its own, so its DbException is handled by the caller.
        /// </summary>
        private Int16 GetMaxThreadPooIdInDB()
        {
            Int16 maxid = 0;
            string query = "SELECT MAX(POOLID) FROM THREADPOOL";
            DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand databaseCommand = dbAccessor.GetSqlStringCommand(query);

            using (DatabaseReader dataReader = dbAccessor.ExecuteReader(databaseCommand))
            {
                if (dataReader.Read())
                {
                    maxid = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                }
            }

            return maxid;
        }

        /// <summary>
        /// Ids 0, -1 and 1 mark the default pools, whose names ModifyThreadPool leaves unchanged.
        /// </summary>
        private bool isDefaultThreadPool(ThreadPoolIdentity threadPoolIdentity)
        {
            if (threadPoolIdentity.Id == 0 || threadPoolIdentity.Id == -1 || threadPoolIdentity.Id == 1)
                return true;
            return false;
        }

        /// <summary>
        /// Runs the update as a reader and copies the OUTPUT DELETED columns into a new ThreadPool.
        /// If several rows come back, the last one wins. If none come back, the object is returned
        /// with these fields unset. The Id is left to the caller.
        /// </summary>
        private ThreadPool ExecuteThreadPoolDataReaderForUpdate(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            ThreadPool rolbackThreadPoolLog = new ThreadPool();
            using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dataReader.Read())
                {
                    rolbackThreadPoolLog.Identity.Name = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    rolbackThreadPoolLog.Size = Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    rolbackThreadPoolLog.Max = Convert.ToInt32(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    rolbackThreadPoolLog.Min = Convert.ToInt32(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    rolbackThreadPoolLog.Urgency = Convert.ToInt32(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                }
            }

            return rolbackThreadPoolLog;
        }
    }
}
