using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ActivityCommonRepository
    {
        /// <summary>
        /// Sets the expected finish time on the job and on its live activities.
        /// </summary>
        public void UpdateJobExpectedFinishTime(JobIdentity jobIdentity, DateTime jobExpectedFinishTime)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(
                    @"UPDATE JOB SET EXPECTED_FINISH_TIME = @ExpectedFinishTime WHERE JOB_ID = @JobId;
                      UPDATE LIVE_ACTIVITY SET JOB_EXPECTED_FINISH_TIME = @ExpectedFinishTime WHERE JOB_ID = @JobId");
                databaseAccessor.AddInParameter(dbCommand, "@ExpectedFinishTime", DbType.DateTime, jobExpectedFinishTime);
                databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccessException, exception);
            }
        }

        /// <summary>
        /// Counts the activities performed in the period (job history set times from fromDate up to
        /// toDate) that are capture activities or not, and manual or automatic, as asked.
        /// </summary>
        public int GetNumberOfActivitiesExecutedBetweenDates(DateTime fromDate, DateTime toDate, bool isCapture, bool isManual)
        {
            int count = 0;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(
                    @"SELECT DESIGN_TIME_TYPE, AUTOMATIC, COUNT(*) FROM JOB_HISTORY WITH (NOLOCK)
                      WHERE SET_TIME >= @FromDate AND SET_TIME <= @ToDate
                      GROUP BY DESIGN_TIME_TYPE, AUTOMATIC");
                databaseAccessor.AddInParameter(dbCommand, "@FromDate", DbType.DateTime, fromDate);
                databaseAccessor.AddInParameter(dbCommand, "@ToDate", DbType.DateTime, toDate);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        short designTimeType = reader.IsDBNull(0) ? (short)0 : Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        bool automatic = !reader.IsDBNull(1) && Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture) != 0;
                        if (Enums.IsCaptureActivity(designTimeType) == isCapture && automatic != isManual)
                        {
                            count += Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccessException, exception);
            }
            return count;
        }
        /// <summary>
        /// What the activity records about reusing the resource of an earlier activity
        /// (ACTIVITY_PREVIOUS_RESOURCE); null when it reuses none.
        /// </summary>
        public SameAsResource GetPreviousActivityResourceInfo(ProcessIdentity processIdentity, NodeIdentity activityNodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("activityNodeIdentity", activityNodeIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(
                    @"SELECT PREVIOUS_RESOURCE_TYPE, PREVIOUS_TASK_ID, USE_RESOURCE_TYPE FROM ACTIVITY_PREVIOUS_RESOURCE
                      WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId");
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, activityNodeIdentity.Id);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (!reader.Read())
                    {
                        return null;
                    }

                    var sameAsResource = new SameAsResource
                    {
                        SameAsType = (SameAsResourceType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture),
                        SpecificActivityResourceType = (SpecificActivityResourceType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture)
                    };
                    short previousTaskId = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    // 0 is stored when no specific activity is named.
                    if (previousTaskId != 0)
                    {
                        sameAsResource.SpecificActivity = new NodeIdentity { Id = previousTaskId };
                    }
                    return sameAsResource;
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccessException, exception);
            }
        }
    }
}
