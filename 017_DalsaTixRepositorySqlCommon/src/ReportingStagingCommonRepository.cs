/*
 * Reads two indicators from the reporting staging database, each through a new SQL Server
 * DatabaseAccessor built from ReportingStagingConnectionString. GetWsaMessageCount sums
 * partition-statistics row counts for WSA_MESSAGES. IsDataLossImminent passes the configured
 * document retention in days to a stored procedure and returns that procedure's @key_count output.
 * Both methods rethrow DbException as a system exception with ErrorCode.InternalError.
 */
using System;
using System.Data;
using System.Globalization;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model;
using DalsaTix.Common.Database;
using System.Data.Common;

namespace DalsaTix.Repository.SqlCommon
{
    public class ReportingStagingCommonRepository : BaseRepository, IReportingStagingRepository
    {
        #region IReportingStagingRepository Members

        /// <summary>
        /// Counts only heap or clustered-index rows (INDEX_ID &lt;= 1), summed over partitions, so
        /// nonclustered indexes do not inflate the count. A table name that does not resolve gives
        /// a NULL sum. A total above Int32.MaxValue makes Convert.ToInt32 throw OverflowException
        /// outside the DbException handler.
        /// </summary>
        public int GetWsaMessageCount()
        {
            int wsaMessageCount = 0;
            string strGetData;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(ReportingStagingConnectionString, DatabaseType.SqlServer);

                strGetData =
                    @"SELECT SUM(DPS.ROW_COUNT) ROW_COUNT
                                    FROM SYS.DM_DB_PARTITION_STATS DPS
                                    WHERE DPS.OBJECT_ID = OBJECT_ID('WSA_MESSAGES')
                                    AND DPS.INDEX_ID <= 1";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(strGetData);

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        wsaMessageCount = Convert.ToInt32(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, dbe);
            }

            return wsaMessageCount;
        }

        public int IsDataLossImminent()
        {
            int keyCount = 0;
            // Only the Days value of the retention time is sent, as @RetentionIntervalInDays.
            int imminentDeletionDocRetentionTimeInDays =
                GlobalSettings.ServerSettings.ReportingSettings.DocumentRetentionTime.Days;

            string spname = "sp_old_uncompleted_messages_exist";   

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(ReportingStagingConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCmd = dbAccessor.GetStoredProcCommand(spname);

                dbAccessor.AddInParameter(dbCmd, "@RetentionIntervalInDays", DbType.Int32,
                    imminentDeletionDocRetentionTimeInDays);

                dbAccessor.AddOutParameter(dbCmd, "@key_count", DbType.Int32, 0);

                // The output parameter is read only after the reader has been closed, so that
                // its value has been filled in.
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCmd))
                {
                    dbReader.Close();
                    // The output value is converted through its string form with the invariant
                    // culture.
                    keyCount = Convert.ToInt32(dbAccessor.GetOutputParameterValue(dbCmd, "@key_count").ToString(),
                        CultureInfo.InvariantCulture);
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, dbe);
            }

            return keyCount;
        }

        #endregion

    }
}
