/*
 * Reports approximate row counts of four reporting tables, plus an ETL issue indicator, all from
 * the reporting main database. Each call builds a new SQL Server DatabaseAccessor from
 * ReportingMainConnectionString. The four counters run the same partition-statistics query against
 * a different table name and keep the value of its single aggregate row. The indicator calls a
 * stored procedure and reads its output parameter. Any DbException is rethrown as a system
 * exception with ErrorCode.InternalError; other exceptions pass through unchanged.
 */
using System;
using System.Data;
using System.Globalization;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Common.Database;
using System.Data.Common;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Provides data access functionaltiy for reporting related use cases 
    /// </summary>
    public class ReportingCommonRepository : BaseRepository, IReportingRepository
    {
        #region IReportingRepository Members

        /// <summary>
        /// Counts rows of OBJECT_AUDIT_FACT from SQL Server's partition statistics instead of a
        /// COUNT(*) scan. The number comes from metadata, so it is approximate and can lag
        /// concurrent writes.
        /// </summary>
        public int GetObjectAuditCount()
        {
            // Stays 0 if the reader yields no row.
            int objectAuditCount = 0;
            string strGetData;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(ReportingMainConnectionString, DatabaseType.SqlServer);

                // INDEX_ID 0 is the heap and 1 the clustered index, so filtering on <= 1 counts
                // each data row once, not again for every nonclustered index; SUM then adds the
                // partitions together. If the table name does not resolve, OBJECT_ID gives NULL,
                // no partition matches and SUM yields NULL.
                strGetData =
                    @"SELECT SUM(DPS.ROW_COUNT) ROW_COUNT
                                    FROM SYS.DM_DB_PARTITION_STATS DPS
                                    WHERE DPS.OBJECT_ID = OBJECT_ID('OBJECT_AUDIT_FACT')
                                    AND DPS.INDEX_ID <= 1";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(strGetData);

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // The aggregate returns one row, so the loop body runs once. ROW_COUNT is
                    // bigint, and a total above Int32.MaxValue makes Convert.ToInt32 throw
                    // OverflowException, which the DbException handler does not catch.
                    while (dbReader.Read())
                    {
                        objectAuditCount = Convert.ToInt32(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbe)
            {
                // Only database errors are translated here, and the original DbException is passed
                // along with ErrorCode.InternalError.
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, dbe);
            }

            return objectAuditCount;
        }

        /// <summary>
        /// Same partition-statistics count as GetObjectAuditCount, applied to EVENT_DATA_DIM.
        /// </summary>
        public int GetEventDataCount()
        {
            int eventDataCount = 0;
            string strGetData;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(ReportingMainConnectionString, DatabaseType.SqlServer);

                strGetData =
                    @"SELECT SUM(DPS.ROW_COUNT) ROW_COUNT
                                    FROM SYS.DM_DB_PARTITION_STATS DPS
                                    WHERE DPS.OBJECT_ID = OBJECT_ID('EVENT_DATA_DIM')
                                    AND DPS.INDEX_ID <= 1";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(strGetData);

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        eventDataCount = Convert.ToInt32(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, dbe);
            }

            return eventDataCount;
        }

        /// <summary>
        /// Same partition-statistics count as the other counters, applied to
        /// DOC_SESS_SNAPSHOT_FACT.
        /// </summary>
        public int GetDocSessCount()
        {
            int docSess = 0;
            string strGetData;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(ReportingMainConnectionString, DatabaseType.SqlServer);

                strGetData =
                    @"SELECT SUM(DPS.ROW_COUNT) ROW_COUNT
                                    FROM SYS.DM_DB_PARTITION_STATS DPS
                                    WHERE DPS.OBJECT_ID = OBJECT_ID('DOC_SESS_SNAPSHOT_FACT')
                                    AND DPS.INDEX_ID <= 1";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(strGetData);

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        docSess = Convert.ToInt32(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, dbe);
            }

            return docSess;
        }

        /// <summary>
        /// Same partition-statistics count as the other counters, applied to FIELD_ACCUM_FACT.
        /// </summary>
        public int GetFieldAccumCount()
        {
            int numFieldAccumEntries = 0;
            string strGetData;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(ReportingMainConnectionString, DatabaseType.SqlServer);

                   strGetData =
                    @"SELECT SUM(DPS.ROW_COUNT) ROW_COUNT
                                    FROM SYS.DM_DB_PARTITION_STATS DPS
                                    WHERE DPS.OBJECT_ID = OBJECT_ID('FIELD_ACCUM_FACT')
                                    AND DPS.INDEX_ID <= 1";

               

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(strGetData);

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        numFieldAccumEntries = Convert.ToInt32(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, dbe);
            }

            return numFieldAccumEntries;
        }

        public int IsETLProcessingIssue()
        {
            int processingIssue = 0;
            string spname = "sp_etl_job_issues_present";
            DatabaseCommand dbCmd;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(ReportingMainConnectionString, DatabaseType.SqlServer);

                dbCmd = dbAccessor.GetStoredProcCommand(spname);

                dbAccessor.AddOutParameter(dbCmd, "@result", DbType.Int32, 0);

                // The reader is opened and closed before the output parameter is read, because
                // output values are only filled in once the results have been consumed or the
                // reader is closed.
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCmd))
                {
                    dbReader.Close();
                    // The output value is converted through its string form with the invariant
                    // culture, so it has to render as a plain integer string.
                    processingIssue = Convert.ToInt32(dbAccessor.GetOutputParameterValue(dbCmd, "@result").ToString(), 
                        CultureInfo.InvariantCulture);
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, dbe);
            }

            return processingIssue;
        }

        #endregion
    }
}
