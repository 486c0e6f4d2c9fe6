/*
 * Runs a job query and turns the rows into a JobList, either one JobSummary per row or a single
 * total count. ReadJobs validates its inputs, works out how many work queue metadata columns each
 * row carries, builds the command, binds the caller's typed parameters through AddParameters and
 * then walks the reader. ReadGenericColumns reads columns 0 to 11. Every later column has no fixed
 * index: a running nextColumnIndex moves past only the columns that the JobFilter flags say are
 * present, so the query text must emit exactly that order. After a row is read, UpdateFinishTime
 * may clear its finish time.
 */
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Common.Database;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Data;
using System.Globalization;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Repository.SqlCommon.SqlBinders {
    /// <summary>
    /// Each instance creates its own work queue definition and SLA generators. Here they only
    /// compute the metadata column count and the SLA status, while the SQL text always comes from
    /// the caller.
    /// </summary>
    public class JobSqlBinder {
        private DatabaseAccessor mainDatabaseAccessor;
        private WorkQueueDefinitionSqlGenerator workQueueDefinitionSqlGenerator;
        private SLASqlGenerator slaSqlGenerator;

        public JobSqlBinder(DatabaseAccessor databaseAccessor) {
            this.mainDatabaseAccessor = databaseAccessor;
            this.workQueueDefinitionSqlGenerator = new WorkQueueDefinitionSqlGenerator();
            this.slaSqlGenerator = new SLASqlGenerator();
        }

        /// <summary>
        /// Binds each parameter by its DbType. Binary values must be strings and are converted to
        /// bytes, Int16 values must be boxed shorts, Decimal values must be boxed doubles and are
        /// passed as double, and String values must be strings. A value of another runtime type
        /// fails the cast with InvalidCastException, and a null Int16 or Decimal value throws on
        /// unboxing. Parameters with any other DbType are not added.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid Cyclomatic complexity", Scope = "class", Justification = "No need to avoid excessive class coupling")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required")]
        public void AddParameters(ref DatabaseCommand databaseCommand, ref DatabaseParameterInfoCollection parameters) {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("parameters", parameters);

            foreach (DatabaseParameterInfo parameterInfo in parameters) {
                switch (parameterInfo.ParameterType) {
                    case DbType.Binary:
                        this.mainDatabaseAccessor.AddInParameter(databaseCommand, parameterInfo.ParameterName, DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte((string)parameterInfo.ParameterValue));
                        break;
                    case DbType.Int16:
                        this.mainDatabaseAccessor.AddInParameter(databaseCommand, parameterInfo.ParameterName, parameterInfo.ParameterType, Convert.ToInt16((short)parameterInfo.ParameterValue, CultureInfo.InvariantCulture));
                        break;
                    case DbType.Decimal:
                        this.mainDatabaseAccessor.AddInParameter(databaseCommand, parameterInfo.ParameterName, parameterInfo.ParameterType, (double)parameterInfo.ParameterValue);
                        break;
                    case DbType.String:
                        this.mainDatabaseAccessor.AddInParameter(databaseCommand, parameterInfo.ParameterName, parameterInfo.ParameterType, (string)parameterInfo.ParameterValue);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns a JobList whose JobDetails holds one summary per row. When
        /// jobFilter.GetQueryJobsCount is set, the list stays empty and TotalJobCount comes from
        /// column 0 of the last row read. Only DbException is translated; validation failures and
        /// cast or conversion errors from reading a row reach the caller unchanged.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid Cyclomatic complexity", Scope = "class", Justification = "No need to avoid excessive class coupling")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required")]
        public JobList ReadJobs(string sql, ResourceIdentity resource, JobFilter jobFilter, ref DatabaseParameterInfoCollection parameters) {
            JobList topLevelResult = new JobList();
            JobSummaryCollection result = new JobSummaryCollection();
            // The -1 survives into TotalJobCount when rows are read as jobs, or in count mode when
            // the query returns no row. A null count column gives 0 instead.
            int totalJobCount = -1;

            try {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("sql", sql);

                // Worked out once per query, since every row has the same number of metadata
                // columns. A value of 0 means no metadata columns are read.
                short maximumWorkQueueFieldCount = GetWorkQueueDefinitionFieldCount(jobFilter);

                DatabaseCommand databaseCommand = this.mainDatabaseAccessor.GetSqlStringCommand(sql);
                AddParameters(ref databaseCommand, ref parameters);

                using (DatabaseReader databaseReader = this.mainDatabaseAccessor.ExecuteReader(databaseCommand)) {
                    while (databaseReader.Read()) {
                        // The count flag changes the whole row shape: in count mode only column 0
                        // is read and no summary is built.
                        if (!jobFilter.GetQueryJobsCount) {
                            JobSummary jobSummary = new JobSummary();

                            // A new collection is made for each row because each summary keeps a
                            // reference to its own collection.
                            WorkQueueDefinitionFieldCollection metaFieldDetails = new WorkQueueDefinitionFieldCollection();

                            ReadGenericColumns(jobSummary, databaseReader);
                            
                            // ReadGenericColumns has consumed columns 0 to 11. From here each
                            // optional block reads at nextColumnIndex and then advances it. For
                            // example, with ReturnPriority and UseLiveDB both set, priority is
                            // column 12, job type 13, creator name 14, and the next column used is
                            // 15.
                            short nextColumnIndex = 12;
                            if (jobFilter.ReturnPriority) {
                                jobSummary.Priority = Convert.ToInt16(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture);
                                nextColumnIndex++;
                            }

                            jobSummary.JobType = (JobType)Convert.ToInt16(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture);
                            nextColumnIndex++;

                            jobSummary.Creator.Name = Convert.ToString(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture).Trim();
                            if (string.IsNullOrEmpty(jobSummary.Creator.Name)) {
                                jobSummary.Creator.Name = "Unknown";
                            }              

                            // In live mode no creator id follows the name, so Id gets a
                            // single-space placeholder that a trailing live column may overwrite.
                            // Otherwise the id is the column right after the name. Both paths then
                            // step past the last column read, so a name at n leaves the index at
                            // n+1 in live mode and at n+2 otherwise.
                            if (jobFilter.UseLiveDB) {
                                jobSummary.Creator.Id = " ";
                            } else {
                                nextColumnIndex++;
                                jobSummary.Creator.Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(nextColumnIndex));
                            }

                            nextColumnIndex++;
                            // The case reference column exists only when ReturnAdvancedJobDetails
                            // is set.
                            if (jobFilter.ReturnAdvancedJobDetails) {
                                jobSummary.CaseRef = Convert.ToString(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture).Trim();
                                nextColumnIndex++;
                            }

                            // When the filter already names a process, the query carries no
                            // process name column: the filter's name is copied and the index does
                            // not move. A blank column value becomes "Unknown".
                            if (string.IsNullOrEmpty(jobFilter.Process.Name)) {
                                jobSummary.ProcessName = Convert.ToString(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture).Trim();
                                if (string.IsNullOrEmpty(jobSummary.ProcessName)) {
                                    jobSummary.ProcessName = "Unknown";
                                }              
                                nextColumnIndex++;
                            } else {
                                jobSummary.ProcessName = jobFilter.Process.Name;
                            }

                            // The same rule as for the process name applies: when the filter names
                            // an origin server, no server column is read.
                            if (string.IsNullOrEmpty(jobFilter.OriginServer.Name)) {
                                jobSummary.ServerName = Convert.ToString(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture).Trim();
                                if (string.IsNullOrEmpty(jobSummary.ServerName)) {
                                    jobSummary.ServerName = "Unknown";
                                }              
                                nextColumnIndex++;
                            } else {
                                jobSummary.ServerName = jobFilter.OriginServer.Name;
                            }

                            // Four date columns follow: on-track, warn, breach and current time.
                            // Finished or Completed jobs are judged against their FinishTime from
                            // column 2, and any other status against the current time column.
                            if (jobFilter.ReturnExtraSlaData) {
                                DateTime onTrackTime = Convert.ToDateTime(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture);
                                nextColumnIndex++;

                                DateTime warnTime = Convert.ToDateTime(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture);
                                nextColumnIndex++;

                                DateTime breachTime = Convert.ToDateTime(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture);
                                nextColumnIndex++;

                                DateTime currentTime = Convert.ToDateTime(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture);
                                nextColumnIndex++;

                                SLAStatus slaStatus = new SLAStatus();
                                if (jobSummary.JobStatus.Equals(JobStatus.Finished) || jobSummary.JobStatus.Equals(JobStatus.Completed)) {
                                    slaStatus = slaSqlGenerator.GetSLAStatusBasedOnFinishTime(onTrackTime, warnTime, breachTime, currentTime, (DateTime)jobSummary.FinishTime);
                                } else {
                                    slaStatus = slaSqlGenerator.GetSLAStatusBasedOnCurrentTime(onTrackTime, warnTime, breachTime, currentTime);
                                }

                                jobSummary.SlaStatus = slaStatus;
                            }

                            // JobState sits here only in live mode. Otherwise it is read after the
                            // owner block, so its position differs between the two layouts.
                            if (jobFilter.UseLiveDB) {
                                jobSummary.JobState = Convert.ToString(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture).Trim();
                                nextColumnIndex++;
                            }

                            if (jobFilter.ReturnDueDate) {
                                jobSummary.DueDate = Convert.ToDateTime(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture);
                                nextColumnIndex++;
                            }

                            // The custom data column is always present. A null leaves CustomData
                            // unset, but the index still advances.
                            if (!databaseReader.IsDBNull(nextColumnIndex)) {
                                jobSummary.CustomData = Convert.ToString(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture);
                            }
                            nextColumnIndex++;

                            if (jobFilter.ReturnScore) {
                                jobSummary.Score = Convert.ToInt16(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture);
                                nextColumnIndex++;
                            }

                            // The owner takes two columns, id then name. A null id leaves Id
                            // unset, and a blank name becomes "Unknown".
                            if (jobFilter.ReturnOwnerDetails) {
                                jobSummary.Owner = new ResourceIdentity();
                                if (!databaseReader.IsDBNull(nextColumnIndex)) {
                                    jobSummary.Owner.Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(nextColumnIndex));
                                }
                                nextColumnIndex++;
                                jobSummary.Owner.Name = Convert.ToString(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture).Trim();
                                if (string.IsNullOrEmpty(jobSummary.Owner.Name)) {
                                    jobSummary.Owner.Name = "Unknown";
                                }
                                nextColumnIndex++;
                            }

                            if (!jobFilter.UseLiveDB) {
                                jobSummary.JobState = Convert.ToString(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture).Trim();
                                nextColumnIndex++;
                            }
                            // A null percentage leaves StatePercentage unset, but the column is
                            // still skipped.
                            if (jobFilter.ReturnStatePercentage) {
                                if (!databaseReader.IsDBNull(nextColumnIndex)) {
                                    jobSummary.StatePercentage = Convert.ToInt16(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture);
                                }

                                nextColumnIndex++;
                            }

                            // Metadata values take maximumWorkQueueFieldCount consecutive columns,
                            // and the returned index points just past them.
                            if (maximumWorkQueueFieldCount > 0) {
                                nextColumnIndex = this.ReadMetaFieldDetails(maximumWorkQueueFieldCount, nextColumnIndex, databaseReader, metaFieldDetails, jobFilter.WorkQueueDefinition);
                            }

                            jobSummary.WorkQueueDefinitionField = metaFieldDetails;
                            // Live mode adds four trailing columns: suspend reason, creator id,
                            // creator picture name and owner picture name. A non-null creator id
                            // here replaces the space placeholder set earlier; each null leaves
                            // its property as it was.
                            if (jobFilter.UseLiveDB) {
                                if (!databaseReader.IsDBNull(nextColumnIndex)) {
                                    jobSummary.SuspendReason = Convert.ToString(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture);
                                }
                                nextColumnIndex++;
                                if (!databaseReader.IsDBNull(nextColumnIndex)) {
                                    jobSummary.Creator.Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(nextColumnIndex));
                                }
                                nextColumnIndex++;
                                if (!databaseReader.IsDBNull(nextColumnIndex)) {
                                    jobSummary.CreatorProfilePictureName = Convert.ToString(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture);
                                }
                                nextColumnIndex++;
                                if (!databaseReader.IsDBNull(nextColumnIndex)) {
                                jobSummary.OwnerProfilePictureName = Convert.ToString(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture);
                                }
                                nextColumnIndex++;
                            }

                            // This runs after every column is read, so a cleared finish time
                            // cannot affect the SLA status computed above.
                            this.UpdateFinishTime(jobFilter, jobSummary);

                            result.Add(jobSummary);
                        } else {
                            if (!databaseReader.IsDBNull(0)) {
                                totalJobCount = Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            } else {
                                totalJobCount = 0;
                            }
                        }
                    }
                }
            } catch (System.Data.Common.DbException dbEx) {
                // A database error whose message contains the maximum-rows error text becomes a
                // user exception. Any other DbException becomes an unexpected internal system
                // error. Both are created with the original exception passed in.
                if (dbEx.Message.Contains(DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.ERR_SQL_SERVER_MAX_ROWS_EXCEEDED))) {
                    throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.ERR_SQL_SERVER_MAX_ROWS, dbEx);
                } else {
                    throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateSystemException(DalsaTix.Common.ErrorHandling.ErrorCode.ERR_UNEXPECTED_INTERNAL_SYSTEM_ERROR, dbEx);
                }
            }

            topLevelResult.JobDetails = result;
            topLevelResult.TotalJobCount = totalJobCount;
            return topLevelResult;
        }

        /// <summary>
        /// Returns 0 when the filter's work queue definition has no fields. Otherwise it returns
        /// whatever the generator derives from the field count and jobFilter.MaxWQFieldCount.
        /// ReadJobs uses the result as the number of metadata columns per row.
        /// </summary>
        private short GetWorkQueueDefinitionFieldCount(JobFilter jobFilter) {
            short maximumWorkQueueFieldCount = 0;
            short workQueueDefinitionFieldCount = (short)jobFilter.WorkQueueDefinition.Fields.Count;
            if (workQueueDefinitionFieldCount > 0) {
                maximumWorkQueueFieldCount = this.workQueueDefinitionSqlGenerator.GetMaximumWorkQueueFieldCount(workQueueDefinitionFieldCount, jobFilter.MaxWQFieldCount);
            }
            return maximumWorkQueueFieldCount;
        }

        /// <summary>
        /// Reads one column per definition field starting at nextColumnIndex, pairing the i-th
        /// column with workQueueDefinition.Fields[i]. The definition must therefore list at least
        /// numberOfFieldsInDefinition fields, in column order. For example, starting at 20 with 3
        /// fields it reads columns 20, 21 and 22 and returns 23.
        /// </summary>
        private short ReadMetaFieldDetails(int numberOfFieldsInDefinition, short nextColumnIndex, DatabaseReader databaseReader, WorkQueueDefinitionFieldCollection metaFieldDetails, WorkQueueDefinition workQueueDefinition) {
            for(int index = 0; index < numberOfFieldsInDefinition; index++) {
                WorkQueueDefinitionField workQueueDefinitionField = new WorkQueueDefinitionField();
                // A null column gives a null Value, but the field still gets its type and names
                // and is still added.
                if (databaseReader.IsDBNull(nextColumnIndex)) {
                    workQueueDefinitionField.Value = null;
                } else if (workQueueDefinition.Fields[index].FieldType == VariableType.VarBytesLongString) {
                    workQueueDefinitionField.Value = Convert.ToString(VariableConverter.ConvertVariableValue(databaseReader.GetColumnValue(nextColumnIndex), VariableType.VarBytesLongString, string.Empty, workQueueDefinition.Fields[index].DisplayName, false, false, false, false, false, false, false), CultureInfo.InvariantCulture);
                } else if (workQueueDefinition.Fields[index].FieldType == VariableType.VarDateTime || workQueueDefinition.Fields[index].FieldType == VariableType.VarDate) {
                    workQueueDefinitionField.Value = Convert.ToString(VariableConverter.ConvertVariableValue(databaseReader.GetColumnValue(nextColumnIndex), VariableType.VarDateTime, string.Empty, workQueueDefinition.Fields[index].DisplayName, false, false, false, false, false, false, false), CultureInfo.InvariantCulture);
                } else {
                    workQueueDefinitionField.Value = Convert.ToString(databaseReader.GetColumnValue(nextColumnIndex), CultureInfo.InvariantCulture);
                }

                workQueueDefinitionField.FieldType = workQueueDefinition.Fields[index].FieldType;
                workQueueDefinitionField.Name = workQueueDefinition.Fields[index].Name;
                workQueueDefinitionField.DisplayName = workQueueDefinition.Fields[index].DisplayName;

                metaFieldDetails.Add(workQueueDefinitionField);

                nextColumnIndex++;
            }

            return nextColumnIndex;
        }

        /// <summary>
        /// Reads the fixed leading columns 0 to 11 into the summary. Only skin id (7) and language
        /// (8) may be null; the other columns are converted without a null check, and columns 5 and
        /// 6 must hold byte arrays.
        /// </summary>
        private void ReadGenericColumns(JobSummary jobSummary, DatabaseReader databaseReader) {
            //creation_time, start_time, finish_time, state, parent_process_version, instance_id, parent_process_id, skin_id, language, 
            //budget, expected_cost, spend

            jobSummary.CreationTime = Convert.ToDateTime(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
            jobSummary.StartTime = Convert.ToDateTime(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
            jobSummary.FinishTime = Convert.ToDateTime(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
            jobSummary.JobStatus = (JobStatus)Convert.ToInt16(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
            jobSummary.ParentProcessVersion = Convert.ToDouble(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
            jobSummary.Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(5));
            jobSummary.ParentProcessId = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(6));
            
            if (!databaseReader.IsDBNull(7)) {
                jobSummary.SkinId = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(7));
            }

            if (!databaseReader.IsDBNull(8)) {
                jobSummary.Language = Convert.ToString(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture);
            }
            
            jobSummary.Budget = Convert.ToDouble(databaseReader.GetColumnValue(9), CultureInfo.InvariantCulture);
            jobSummary.ExpectedCost = Convert.ToDouble(databaseReader.GetColumnValue(10), CultureInfo.InvariantCulture);
            jobSummary.Spend = Convert.ToDouble(databaseReader.GetColumnValue(11), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Clears FinishTime only when ReturnNullForFinishedTime is set and the filter's JobStatus,
        /// not the job's own status, is none of the nine statuses listed. For example, a filter
        /// status of Running keeps every row's finish time even when the flag is set.
        /// </summary>
        private void UpdateFinishTime(JobFilter jobFilter, JobSummary jobSummary)
        {

            if (jobFilter.ReturnNullForFinishedTime
                && jobFilter.JobStatus != JobStatus.Finished
                && jobFilter.JobStatus != JobStatus.Completed
                && jobFilter.JobStatus != JobStatus.Pending
                && jobFilter.JobStatus != JobStatus.Delegated
                && jobFilter.JobStatus != JobStatus.Scheduled
                && jobFilter.JobStatus != JobStatus.Suspended
                && jobFilter.JobStatus != JobStatus.Assigned
                && jobFilter.JobStatus != JobStatus.Running
                && jobFilter.JobStatus != JobStatus.Returned
            )
            {
                jobSummary.FinishTime = null;
            }
        }
    }
}
