/*
 * Computes result figures for one simulation by running aggregate SQL queries over the JOB and
 * JOB_HISTORY tables of the simulator database. Each query gets its own DatabaseAccessor built
 * from SimulatorDBConnectionString, binds the simulation id as binary through BinaryConverter, and
 * reads columns by position. The methods fill caller-supplied collections, write ref outputs or
 * return a new collection. Queries run one after another, and each reader is closed by its using
 * block before the next one opens. A DbException is rethrown as a system exception with
 * ERROR_SIMULATOR_DB_READ, while argument validation and not-found user exceptions pass through
 * unchanged.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Core.Model.Simulation;
    using DalsaTix.Core.Model.Simulation.Results;

    /// <summary>
    /// The Sql Common implementation for Simulation repository.
    /// </summary>
    public partial class SimulationCommonRepository : BaseRepository, ISimulationRepository
    {
        #region ISimulationRepository Members

        /// <summary>
        /// Calculates the results for activities and resources.
        /// </summary>
        /// <param name="simulationId">The simulation id.</param>
        /// <param name="simResultsActivity">The sim results activity.</param>
        /// <param name="simResultsResourceActivity">The sim results resource activity.</param>
        /// <param name="simResultsResourceJob">The sim results resource job.</param>
        public void CalculateActivityResourceResults(string simulationId, ref SimulationActivityResultCollection simResultsActivity,
            ref SimulationResourceActivityResultCollection simResultsResourceActivity, ref SimulationResourceJobResultCollection simResultsResourceJob)
        {
            #region DB Calls
            // The three collections are filled in place and never cleared, so anything already in
            // them stays and new results are appended after it; the ref keyword is never used to
            // replace them.
            ArgumentValidator.ValidateForNotNull("simResultsActivity", simResultsActivity);
            ArgumentValidator.ValidateForNotNull("simResultsResourceActivity", simResultsResourceActivity);
            ArgumentValidator.ValidateForNotNull("simResultsResourceJob", simResultsResourceJob);
            // Validation runs before any database work; simulationId must be non-empty because it
            // is converted to the binary SIM_ID bound in all three queries below.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);

            // Only DbException is caught; if the second or third query fails, rows from the
            // earlier queries are already in the caller's collections when the wrapped exception
            // escapes.
            try
            {
                // Get Activity results
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.SimulatorDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
                #region CommandText
                // Groups performed history rows per activity node. COUNT of a column skips NULLs,
                // so columns 6/7 and 8/9 are sum-and-count pairs over only the rows that carry a
                // time, giving averages that ignore missing values, while COUNT(NODE_ID) in column
                // 4 gives the times performed.
                string commandTextActivity = @"SELECT PROCESS_ID, VERSION, NODE_ID, NODE_NAME, COUNT(NODE_ID), AVG(COST), 
					                          SUM(WORKING_TIME_SPENT_IN_SECONDS), 
					                          COUNT(WORKING_TIME_SPENT_IN_SECONDS), 
					                          SUM(WORKING_TIME_PENDING_IN_SECS), 
					                          COUNT(WORKING_TIME_PENDING_IN_SECS) FROM JOB_HISTORY 
					                          WHERE SIM_ID = @SimId AND PERFORMED = @Performed 
					                          GROUP BY PROCESS_ID, VERSION, NODE_ID, NODE_NAME";
                #endregion

                DatabaseCommand commandActivity = dbAccessor.GetSqlStringCommand(commandTextActivity);
                // The string id is turned into bytes because SIM_ID is compared as binary; the
                // same conversion is repeated for every command.
                dbAccessor.AddInParameter(commandActivity, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                // Only history rows whose PERFORMED value is 1 are aggregated.
                dbAccessor.AddInParameter(commandActivity, "@Performed", System.Data.DbType.Int16, 1);
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(commandActivity))
                {
                    // One result object per row; GROUP BY already makes each process, version,
                    // node and name combination unique, so no merging is needed here.
                    while (dbReader.Read())
                    {
                        SimulationActivityResult simResultActivity = new SimulationActivityResult();
                        // Column indexes follow the SELECT list order, so any change to the
                        // query's column order must be mirrored in these index numbers.
                        simResultActivity.Identity.ProcessId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        simResultActivity.Identity.Version = Convert.ToDouble(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        simResultActivity.Identity.NodeId = Convert.ToInt16(dbReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                        simResultActivity.Identity.ActivityName = Convert.ToString(dbReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                        simResultActivity.NumberOfTimesPerformed = Convert.ToInt32(dbReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);

                        simResultActivity.AverageCost = Convert.ToDouble(dbReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);
                        // SUM yields NULL when every row in the group has a NULL time, which is
                        // mapped to 0 here; Convert.ToInt32 throws OverflowException for a total
                        // beyond the Int32 range, and that is not a DbException, so the catch
                        // below does not wrap it.
                        int totalDurationInSeconds = dbReader.IsDBNull(6) ? 0 :
                            Convert.ToInt32(dbReader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);
                        int numberOfJobsUsedToCalcDuration = Convert.ToInt32(dbReader.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture);

                        // Example: three performed rows with times 120, 180 and NULL give sum 300
                        // and count 2, so the average is 150.0; if all times are NULL the count is
                        // 0 and the average is 0 instead of a division by zero.
                        double averageDuration = numberOfJobsUsedToCalcDuration == 0 ? 0 :
                            (double)totalDurationInSeconds / numberOfJobsUsedToCalcDuration;
                        // The double average goes through RoundDoubleToLong and the result is
                        // narrowed to int for the property.
                        simResultActivity.AverageDurationInMins = (int)RoundDoubleToLong(averageDuration);

                        int totalLagTimeInSeconds = dbReader.IsDBNull(8) ? 0 :
                            Convert.ToInt32(dbReader.GetColumnValue(8), System.Globalization.CultureInfo.InvariantCulture);
                        int numberOfJobsUsedToCalcLagTime = Convert.ToInt32(dbReader.GetColumnValue(9), System.Globalization.CultureInfo.InvariantCulture);
                        // Same sum-over-count scheme as the duration, using columns 8 and 9; for
                        // example, pending totals of 90 seconds over 3 counted rows give 30.0.
                        double averageLagTime = numberOfJobsUsedToCalcLagTime == 0 ? 0 :
                            (double)totalLagTimeInSeconds / numberOfJobsUsedToCalcLagTime;
                        simResultActivity.AverageLagTimeInMins = (int)RoundDoubleToLong(averageLagTime);

                        simResultsActivity.Add(simResultActivity);
                    }
                }

                // Get Activity by Resource results
                DatabaseAccessor dbAccessor1 = new DatabaseAccessor(this.SimulatorDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
                #region CommandText
                // Same filter as the first query, but the grouping adds RESOURCE_ID, so one row
                // comes back per activity per resource, counting how often that resource performed
                // it.
                string commandTextActivityResource = @"SELECT PROCESS_ID, VERSION, NODE_ID, RESOURCE_ID, NODE_NAME, COUNT(NODE_ID) 
						                    FROM JOB_HISTORY WHERE SIM_ID = @SimId AND PERFORMED = @Performed 
						                    GROUP BY PROCESS_ID, VERSION, NODE_ID, NODE_NAME, RESOURCE_ID";
                #endregion

                DatabaseCommand commandActivityResource = dbAccessor1.GetSqlStringCommand(commandTextActivityResource);
                dbAccessor1.AddInParameter(commandActivityResource, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                dbAccessor1.AddInParameter(commandActivityResource, "@Performed", System.Data.DbType.Int16, 1);
                using (DatabaseReader dbReader = dbAccessor1.ExecuteReader(commandActivityResource))
                {
                    while (dbReader.Read())
                    {
                        SimulationResourceActivityResult simResultActivity = new SimulationResourceActivityResult();
                        simResultActivity.ActivityIdentity.ProcessId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        simResultActivity.ActivityIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        simResultActivity.ActivityIdentity.NodeId = Convert.ToInt16(dbReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                        // RESOURCE_ID comes back as a byte array and is converted to a string id,
                        // like PROCESS_ID in column 0; note that the name sits in column 4 here,
                        // after the resource id.
                        simResultActivity.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                        simResultActivity.ActivityIdentity.ActivityName = Convert.ToString(dbReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                        simResultActivity.NumberOfTimesPerformed = Convert.ToInt32(dbReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);

                        simResultsResourceActivity.Add(simResultActivity);
                    }
                }

                // Get Resource created job results
                DatabaseAccessor dbAccessor2 = new DatabaseAccessor(this.SimulatorDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
                #region CommandText
                // Counts jobs per process, version and creator, leaving out jobs whose TYPE equals
                // JobType.RESOURCE; CREATOR holds the binary id that is read back as the result's
                // ResourceIdentity.
                string commandTextResourceJob = @"SELECT PROCESS_ID, VERSION, CREATOR, COUNT(PROCESS_ID) FROM 
						                    JOB WHERE SIM_ID = @SimId AND TYPE <> @JobType 
						                    GROUP BY PROCESS_ID, VERSION, CREATOR";
                #endregion

                DatabaseCommand commandResourceJob = dbAccessor1.GetSqlStringCommand(commandTextResourceJob);
                dbAccessor2.AddInParameter(commandResourceJob, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                // The enum is cast to int and bound as Int16, so its numeric value has to fit in a
                // short.
                dbAccessor2.AddInParameter(commandResourceJob, "@JobType", System.Data.DbType.Int16, (int)JobType.RESOURCE);
                using (DatabaseReader dbReader = dbAccessor2.ExecuteReader(commandResourceJob))
                {
                    while (dbReader.Read())
                    {
                        SimulationResourceJobResult simResultActivity = new SimulationResourceJobResult();
                        simResultActivity.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        simResultActivity.ProcessIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        simResultActivity.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(2));
                        simResultActivity.NumberOfJobsCreated = Convert.ToInt32(dbReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);

                        simResultsResourceJob.Add(simResultActivity);
                    }
                }
            }
            catch (DbException sqlex)
            {
                // The provider exception becomes the inner cause under ERROR_SIMULATOR_DB_READ;
                // validation failures happen before the try and are not affected.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_SIMULATOR_DB_READ, sqlex);
            }
            #endregion
        }

        /// <summary>
        /// Calculates the results for resource.
        /// </summary>
        /// <param name="simulationId">The simulation id.</param>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="totalNoOfJobsCreated">The total no of jobs created.</param>
        /// <param name="totalActivitiesPerformed">The total activities performed.</param>
        public void CalculateResultsForResource(string simulationId, string resourceId, ref long totalNoOfJobsCreated, ref long totalActivitiesPerformed)
        {
            #region DB Calls
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);

            try
            {
                // Jobs created by the resource.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.SimulatorDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
                #region CommandText
                // Counts jobs this resource created in the simulation, excluding jobs of the
                // RESOURCE type, which is the same filter the per-creator grouping in
                // CalculateActivityResourceResults uses.
                string commandText = @"SELECT COUNT(CREATOR) FROM JOB WHERE 
					                CREATOR = @Creator AND SIM_ID = @SimId AND TYPE <> @JobType ";
                #endregion

                DatabaseCommand command = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(command, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                dbAccessor.AddInParameter(command, "@Creator", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                dbAccessor.AddInParameter(command, "@JobType", System.Data.DbType.Int16, (int)JobType.RESOURCE);
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(command))
                {
                    // An ungrouped COUNT returns a single row holding 0 when nothing matches, so a
                    // resource with no jobs sets the ref value to 0; there is no else branch, so
                    // without a row the caller's value is left as it was.
                    if (dbReader.Read())
                    {
                        // The count is converted to int and then widened into the long ref
                        // parameter.
                        totalNoOfJobsCreated = Convert.ToInt32(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                // Activity Perfromed by Resource
                DatabaseAccessor dbAccessor1 = new DatabaseAccessor(this.SimulatorDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
                #region CommandText
                // Counts performed history rows whose RESOURCE_ID matches, with the same PERFORMED
                // value of 1 as the activity queries.
                string commandText1 = @"SELECT COUNT(RESOURCE_ID) FROM JOB_HISTORY WHERE 
					                    RESOURCE_ID = @ResourceId AND SIM_ID = @SimId AND PERFORMED = @Performed";
                #endregion

                DatabaseCommand command1 = dbAccessor1.GetSqlStringCommand(commandText1);
                dbAccessor1.AddInParameter(command1, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                dbAccessor1.AddInParameter(command1, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                dbAccessor1.AddInParameter(command1, "@Performed", System.Data.DbType.Int16, 1);
                using (DatabaseReader dbReader = dbAccessor1.ExecuteReader(command1))
                {
                    // As with the job count, the ref value is only written when the reader yields
                    // a row.
                    if (dbReader.Read())
                    {
                        totalActivitiesPerformed = Convert.ToInt32(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException sqlex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_SIMULATOR_DB_READ, sqlex);
            }
            #endregion
        }

        /// <summary>
        /// Calculates the results summary.
        /// </summary>
        /// <param name="simulationId">The simulation id.</param>
        /// <param name="simulationStartTime">The simulation start time.</param>
        /// <param name="numberOfJobsCreated">The number of jobs created.</param>
        /// <param name="numberOfJobsCompleted">The number of jobs completed.</param>
        /// <param name="numberOfExceptionsCreated">The number of exceptions created.</param>
        /// <param name="overallCost">The overall cost.</param>
        /// <param name="overallCostOfCompletedJobs">The overall cost of completed jobs.</param>
        /// <param name="overallDuration">The overall duration.</param>
        /// <param name="numberOfJobsCompletedWithCost">The number of jobs completed with cost.</param>
        /// <param name="numberOfJobsCompletedWithDuration">The number of jobs completed with duration.</param>
        /// <param name="actualNumberOfJobsCompleted">The actual number of jobs completed.</param>
        public void CalculateResultsSummary(string simulationId, DateTime simulationStartTime, ref long numberOfJobsCreated,
           ref long numberOfJobsCompleted, ref long numberOfExceptionsCreated, ref double overallCost, ref double overallCostOfCompletedJobs,
           ref double overallDuration, ref long numberOfJobsCompletedWithCost, ref long numberOfJobsCompletedWithDuration,
           ref long actualNumberOfJobsCompleted)
        {
            #region DB Calls
            // Eight queries run in sequence, each writing one or two ref outputs; if one throws,
            // outputs set by earlier queries keep their new values while later ones keep whatever
            // the caller passed in.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);

            try
            {
                // calculate NumberOfJobsCreated
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.SimulatorDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
                #region CommandText
                // Only jobs started at or after simulationStartTime count here, and jobs of the
                // RESOURCE type are excluded.
                string commandText = @"SELECT COUNT(JOB_ID) FROM JOB WHERE START_TIME >= @StartTime 
                                    AND SIM_ID = @SimId AND TYPE <> @JobType";
                #endregion

                DatabaseCommand command = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(command, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                dbAccessor.AddInParameter(command, "@JobType", System.Data.DbType.Int16, (int)JobType.RESOURCE);
                dbAccessor.AddInParameter(command, "@StartTime", System.Data.DbType.DateTime, simulationStartTime);
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(command))
                {
                    // An ungrouped COUNT returns one row, so with no matching jobs this sets 0;
                    // the else branch runs only if the reader yields no row at all, and its user
                    // exception is not a DbException, so the catch below passes it through.
                    if (dbReader.Read())
                    {
                        numberOfJobsCreated = Convert.ToInt32(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SIMULATION_RESULTS_NOT_FOUND, null);
                    }
                }

                // Calculate numberOfJobsCompleted
                DatabaseAccessor dbAccessor1 = new DatabaseAccessor(this.SimulatorDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
                #region CommandText
                // Unlike the created count, this query has no TYPE filter, so completed jobs of
                // every type are counted, still limited to those started at or after the start
                // time.
                string commandText1 = @"SELECT COUNT(JOB_ID) FROM JOB WHERE START_TIME >= @StartTime 
					                      AND SIM_ID = @SimId
					                      AND JOB_STATUS = @JobStatus";
                #endregion

                DatabaseCommand command1 = dbAccessor1.GetSqlStringCommand(commandText1);
                dbAccessor1.AddInParameter(command1, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                dbAccessor1.AddInParameter(command1, "@JobStatus", System.Data.DbType.Int16, (int)JobStatus.Completed);
                dbAccessor1.AddInParameter(command1, "@StartTime", System.Data.DbType.DateTime, simulationStartTime);
                using (DatabaseReader dbReader = dbAccessor1.ExecuteReader(command1))
                {
                    if (dbReader.Read())
                    {
                        numberOfJobsCompleted = Convert.ToInt32(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SIMULATION_RESULTS_NOT_FOUND, null);
                    }
                }

                // Calculate actualNumberOfJobsCompleted
                DatabaseAccessor dbAccessor_New = new DatabaseAccessor(this.SimulatorDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
                #region CommandText
                // Drops the start-time filter, so completed jobs started before
                // simulationStartTime are included; for example, 10 completed jobs of which 3
                // started earlier give numberOfJobsCompleted 7 and actualNumberOfJobsCompleted 10.
                string commandText_New = @"SELECT COUNT(JOB_ID) FROM JOB WHERE SIM_ID = @SimId
					                      AND JOB_STATUS = @JobStatus";
                #endregion

                DatabaseCommand command_New = dbAccessor_New.GetSqlStringCommand(commandText_New);
                dbAccessor_New.AddInParameter(command_New, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                dbAccessor_New.AddInParameter(command_New, "@JobStatus", System.Data.DbType.Int16, (int)JobStatus.Completed);
                using (DatabaseReader dbReader = dbAccessor_New.ExecuteReader(command_New))
                {
                    if (dbReader.Read())
                    {
                        actualNumberOfJobsCompleted = Convert.ToInt32(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SIMULATION_RESULTS_NOT_FOUND, null);
                    }
                }


                // Calculate number of exceptions
                DatabaseAccessor dbAccessor2 = new DatabaseAccessor(this.SimulatorDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
                #region CommandText
                // Counts jobs started at or after the start time whose EXCEPTION_MAP is non-zero,
                // whatever their type or status.
                string commandText2 = @"SELECT COUNT(JOB_ID) FROM JOB WHERE START_TIME >= @StartTime 
                                    AND EXCEPTION_MAP <> 0 
                                    AND SIM_ID = @SimId";
                #endregion

                DatabaseCommand command2 = dbAccessor2.GetSqlStringCommand(commandText2);
                dbAccessor2.AddInParameter(command2, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                dbAccessor2.AddInParameter(command2, "@StartTime", System.Data.DbType.DateTime, simulationStartTime);
                using (DatabaseReader dbReader = dbAccessor2.ExecuteReader(command2))
                {
                    if (dbReader.Read())
                    {
                        numberOfExceptionsCreated = Convert.ToInt32(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SIMULATION_RESULTS_NOT_FOUND, null);
                    }
                }

                // Calculate overall cost of completed jobs and overall duration
                DatabaseAccessor dbAccessor3 = new DatabaseAccessor(this.SimulatorDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
                #region CommandText
                // The inner join sums cost and working time over every history row of each
                // completed job in the time window; a job with no history rows contributes
                // nothing, and the PERFORMED flag is not checked.
                string commandText3 = @"SELECT SUM(JOB_HISTORY.COST), SUM(JOB_HISTORY.WORKING_TIME_SPENT_IN_SECONDS) 
						                    FROM JOB_HISTORY, JOB 
						                    WHERE JOB_HISTORY.JOB_ID = JOB.JOB_ID AND JOB.START_TIME >= @StartTime 
						                    AND JOB.JOB_STATUS = @JobStatus AND 
						                    JOB.SIM_ID = @SimId";
                #endregion
                DatabaseCommand command3 = dbAccessor3.GetSqlStringCommand(commandText3);
                dbAccessor3.AddInParameter(command3, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                dbAccessor3.AddInParameter(command3, "@StartTime", System.Data.DbType.DateTime, simulationStartTime);
                dbAccessor3.AddInParameter(command3, "@JobStatus", System.Data.DbType.Int16, (int)JobStatus.Completed);
                using (DatabaseReader dbReader = dbAccessor3.ExecuteReader(command3))
                {
                    if (dbReader.Read())
                    {
                        // SUM returns NULL when no rows join, and both outputs turn that into 0.
                        overallCostOfCompletedJobs = dbReader.IsDBNull(0) ? 0 :
                            Convert.ToDouble(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                        // The duration is total seconds across all those history rows, not an
                        // average per job; two completed jobs with 100 and 50 seconds of history
                        // give 150.
                        overallDuration = dbReader.IsDBNull(1) ? 0 :
                           Convert.ToDouble(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SIMULATION_RESULTS_NOT_FOUND, null);
                    }
                }

                // Calculate overall cost
                DatabaseAccessor dbAccessor3_New = new DatabaseAccessor(this.SimulatorDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
                #region CommandText
                // Sums cost over every history row of the simulation with no status, performed or
                // start-time filter, so it also covers jobs that did not complete or started
                // before simulationStartTime.
                string commandText3_New = @"SELECT SUM(JOB_HISTORY.COST) 
	            					FROM JOB_HISTORY WHERE JOB_HISTORY.SIM_ID = @SimId";
                #endregion
                DatabaseCommand command3_New = dbAccessor3_New.GetSqlStringCommand(commandText3_New);
                dbAccessor3_New.AddInParameter(command3_New, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                using (DatabaseReader dbReader = dbAccessor3_New.ExecuteReader(command3_New))
                {
                    if (dbReader.Read())
                    {
                        // A simulation with no history rows gives a NULL sum, stored as 0.
                        overallCost = dbReader.IsDBNull(0) ? 0 :
                            Convert.ToDouble(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SIMULATION_RESULTS_NOT_FOUND, null);
                    }
                }

                // calculate numberOfJobsCompletedWithCost
                DatabaseAccessor dbAccessor4 = new DatabaseAccessor(this.SimulatorDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
                #region CommandText
                // The correlated subquery totals each job's history cost; a job with no history
                // rows gets NULL, and NULL > 0 is not true, so that job is excluded just like one
                // whose cost sums to 0.
                string commandText4 = @"SELECT COUNT(JOB_ID) FROM JOB WHERE START_TIME >= @StartTime 
					                  AND SIM_ID = @SimId 
					                  AND JOB_STATUS = @JobStatus AND 
					                  (SELECT SUM(COST) FROM JOB_HISTORY 
					                  WHERE JOB_HISTORY.JOB_ID = JOB.JOB_ID) > 0";
                #endregion
                DatabaseCommand command4 = dbAccessor4.GetSqlStringCommand(commandText4);
                dbAccessor4.AddInParameter(command4, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                dbAccessor4.AddInParameter(command4, "@StartTime", System.Data.DbType.DateTime, simulationStartTime);
                dbAccessor4.AddInParameter(command4, "@JobStatus", System.Data.DbType.Int16, (int)JobStatus.Completed);
                using (DatabaseReader dbReader = dbAccessor4.ExecuteReader(command4))
                {
                    if (dbReader.Read())
                    {
                        // Only completed jobs started in the window with a positive total cost are
                        // counted here.
                        numberOfJobsCompletedWithCost = Convert.ToInt32(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SIMULATION_RESULTS_NOT_FOUND, null);
                    }
                }

                // calculate numberOfJobsCompletedWithDuration
                DatabaseAccessor dbAccessor5 = new DatabaseAccessor(this.SimulatorDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
                #region CommandText
                // Same shape as the cost count but on working seconds, so a completed job whose
                // history times are all NULL or sum to 0 is left out.
                string commandText5 = @"SELECT COUNT(JOB_ID) FROM JOB WHERE START_TIME >= @StartTime 
					                  AND SIM_ID = @SimId 
					                  AND JOB_STATUS = @JobStatus AND 
					                  (SELECT SUM(WORKING_TIME_SPENT_IN_SECONDS) FROM JOB_HISTORY 
					                  WHERE JOB_HISTORY.JOB_ID = JOB.JOB_ID) > 0";
                #endregion
                DatabaseCommand command5 = dbAccessor5.GetSqlStringCommand(commandText5);
                dbAccessor5.AddInParameter(command5, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                dbAccessor5.AddInParameter(command5, "@StartTime", System.Data.DbType.DateTime, simulationStartTime);
                dbAccessor5.AddInParameter(command5, "@JobStatus", System.Data.DbType.Int16, (int)JobStatus.Completed);
                using (DatabaseReader dbReader = dbAccessor5.ExecuteReader(command5))
                {
                    if (dbReader.Read())
                    {
                        numberOfJobsCompletedWithDuration = Convert.ToInt32(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SIMULATION_RESULTS_NOT_FOUND, null);
                    }
                }
            }
            catch (DbException sqlex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_SIMULATOR_DB_READ, sqlex);
            }
            #endregion
        }

        /// <summary>
        ///  Gets the associated create new job results.
        /// </summary>
        /// <param name="simulation">The simulation</param>
        /// <returns>SimulationAsssociatedprocessResultCollection</returns>        
        public SimulationAssociatedProcessResultCollection GetAssociatedCreateNewJobResults(Simulation simulation)
        {
            #region DB Calls
            // Only the simulation object itself is checked; its SimSummary.Identity.Id is read
            // later, when the parameter is bound.
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            // Created before the try, so the method returns an empty collection rather than null
            // when no rows match.
            SimulationAssociatedProcessResultCollection simResultAssociatedProcessCollection = new SimulationAssociatedProcessResultCollection();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.SimulatorDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
                #region CommandText
                // Considers only jobs that have a non-null OWNER_PROCESS_ID and an EXCEPTION_MAP
                // of 0, across all types and statuses, grouping by process, version and owner so
                // each row carries the number of such jobs.
                string commandText = @"SELECT PROCESS_ID, VERSION, OWNER_PROCESS_ID, COUNT(JOB_ID) 
					              FROM JOB WHERE EXCEPTION_MAP = 0 AND 
					              OWNER_PROCESS_ID IS NOT NULL AND SIM_ID = @SimId
					              GROUP BY PROCESS_ID, VERSION, OWNER_PROCESS_ID";
                #endregion

                DatabaseCommand command = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(command, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(command))
                {
                    while (dbReader.Read())
                    {
                        SimulationAssociatedProcessResult simAssocProcessResult = new SimulationAssociatedProcessResult();
                        // Column 0 is the job's own process and column 2 its owner, stored as
                        // AssociatedProcess and ParentProcess; only the associated process gets a
                        // version, because the owner is grouped without one.
                        simAssocProcessResult.AssociatedProcess.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        simAssocProcessResult.AssociatedProcess.Version = Convert.ToDouble(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        simAssocProcessResult.ParentProcess.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(2));
                        simAssocProcessResult.NumberOfJobs = Convert.ToInt32(dbReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);

                        simResultAssociatedProcessCollection.Add(simAssocProcessResult);
                    }
                }
            }
            catch (DbException sqlex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_SIMULATOR_DB_READ, sqlex);
            }

            // Reached only after the single query has succeeded; a DbException leaves through the
            // catch instead of returning a partly filled collection.
            return simResultAssociatedProcessCollection;
            #endregion
        }

        #endregion
    }
}
