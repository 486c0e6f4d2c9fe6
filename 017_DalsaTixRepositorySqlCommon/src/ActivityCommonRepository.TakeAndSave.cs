/*
 * Records a resource taking a live activity and saving its work in the LIVE_ACTIVITY tables, and
 * rewrites stored DOTNET_ACTIVITY_DETAIL rows. TakePendingActivity may first reload the status and
 * saved variables of a sub node. It then runs a conditional UPDATE that only matches takeable
 * statuses, and when no row changes it looks up the current holder to decide which user error to
 * raise. SaveActivity reads the job status and any earlier saved data, adds the stored time totals
 * into the new saved XML, and writes it with status Saved or Aborted; on a first save it also
 * closes the open resource rows and inserts a fresh one. Each method opens its own
 * DatabaseAccessor on MainDBConnectionString, and database failures are turned into
 * ExceptionHandler exceptions.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Integration.Common.Xml;
using System;
using System.Data;
using System.Xml;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Represents the common repository.
    /// </summary>
    public partial class ActivityCommonRepository : Core.Model.Interfaces.Repository.BaseRepository, Core.Model.Interfaces.Repository.IActivityRepository
    {
        /// <summary>
        /// Takes the activity.
        /// </summary>
        /// <param name="liveActivity">The live activity.</param>
        /// <param name="associatedResourceGroups">The associated resource group.</param>
        public void TakePendingActivity(LiveActivity liveActivity, ResourceSummaryCollection associatedResourceGroups)
        {
            // These checks run before the try block, so whatever they throw is not passed through
            // the DbException translation at the end of this method.
            ArgumentValidator.ValidateForNotNull("liveActivity", liveActivity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", liveActivity.Identity.JobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", liveActivity.ProcessId);
            ArgumentValidator.ValidateForNotNull("ResourceId", liveActivity.PerformingResource.Id);
            ArgumentValidator.ValidateForNotNull("DataProcessId", liveActivity.DataProcessId);
            ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", liveActivity.Identity.EmbeddedProcessCount);
            ArgumentValidator.ValidateNumberForNegative("NodeId", liveActivity.Identity.NodeId);
            try
            {
                // Written to MACHINE_ID by the UPDATE below, so the row records which machine set
                // the activity active.
                short machineId = GlobalSettings.MachineId;
                
                DatabaseCommand command;
                // A new summary whose Identity is the performing resource; its SecurityLevel and
                // skill limits are the values formatted into the filter text built below.
                ResourceSummary resource = new ResourceSummary();
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                resource.Identity = liveActivity.PerformingResource;
                string strResult = string.Empty;

                // Captured once so that the same instant goes into TAKEN_TIME and into
                // liveActivity.TakenTime after the update.
                DateTime takenDateTime = DateTime.Now;

                // Only a sub node (SubNodeId not 0) reloads its current status and saved XML into
                // liveActivity before the take; if no row is found, liveActivity keeps the values
                // it came with.
                if (liveActivity.Identity.SubNodeId != 0)
                {
                    string queryString = "SELECT ACTIVITY_STATUS, SAVED_ACTIVITY FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND " +
                                        "EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId AND SUB_NODE_ID = @SubNodeID";

                    command = databaseAccessor.GetSqlStringCommand(queryString);
                    databaseAccessor.AddInParameter(command, "@SubNodeId", DbType.Int16, liveActivity.Identity.SubNodeId);
                    databaseAccessor.AddInParameter(command, "@NodeId", DbType.Int16, liveActivity.Identity.NodeId);
                    databaseAccessor.AddInParameter(command, "@EPC", DbType.Int16, liveActivity.Identity.EmbeddedProcessCount);
                    // JOB_ID is a binary column, so the string id is converted with
                    // BinaryConverter here and in every other query in this file.
                    databaseAccessor.AddInParameter(command, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(liveActivity.Identity.JobId));

                    using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                    {
                        if (reader.Read())
                        {
                            // Column 0 is stored as a number and cast to LiveActivityStatus;
                            // column 1 holds the saved-variables XML as text.
                            liveActivity.ActivityStatus = (LiveActivityStatus)Convert.ToInt16(reader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                            liveActivity.SavedVariables = Convert.ToString(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                }

                // The result picks the form of the UPDATE: when false the security filter is left
                // out and only the row with SUB_NODE_ID 0 is matched.
                bool isLoggedUserChanged = IsLoggedOn(liveActivity.PerformingResource);

                //** Construct the sql string
                strResult = string.Empty;
                // WorkFlow Runtime will now be using Named Process Security 
                //and not the SecurityLevel of the admin.
                string securitySubString = string.Empty;
                // Set only when the filter text contains @SkillProcessId and @SkillResourceId, so
                // those parameters are added only to commands whose text uses them.
                bool bindSkillParameters = false;
                if (GlobalSettings.ServerSettings.ResourceSkillUsage == SkillUsage.ProcessLevel)
                {
                    // Process-level skill: the activity's SKILL must reach the level stored in
                    // RES_PROCESS_SKILL_LEVEL for this process and resource, and SECURITY must
                    // reach the resource's SecurityLevel. That level is formatted into the text as
                    // a number rather than bound, so a SecurityLevel of 3 gives "SECURITY >= 3".
                    securitySubString = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        " (LIVE_ACTIVITY.SKILL >= (SELECT RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL " +
                        "FROM RES_PROCESS_SKILL_LEVEL " +
                        "WHERE RES_PROCESS_SKILL_LEVEL.PROCESS_ID = @SkillProcessId AND RES_PROCESS_SKILL_LEVEL.RESOURCE_ID = @SkillResourceId ) AND SECURITY >= {0}) ",
                        resource.SecurityLevel);
                    bindSkillParameters = true;
                }
                else if (GlobalSettings.ServerSettings.ResourceSkillUsage == SkillUsage.ByCompetency)
                {
                    // The three values are formatted in the order SkillLevelMax, SkillLevelMin,
                    // SecurityLevel into the ">=", "<=" and ">=" slots of the clause.
                    securitySubString = string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        " (SKILL >= {0} AND SKILL <= {1} AND SECURITY >= {2}) ",
                        resource.SkillLevelMax,
                        resource.SkillLevelMin,
                        resource.SecurityLevel);
                }
                else
                {
                    // For any other skill usage, only the security level limits which activities
                    // the resource may take.
                    securitySubString = string.Format(System.Globalization.CultureInfo.InvariantCulture, " (SECURITY >= {0}) ", resource.SecurityLevel);
                }

                // In both forms PREVIOUS_STATUS is set from ACTIVITY_STATUS in the same statement,
                // so it gets the status from before the update. Only rows that are pending,
                // offered, saved or locked match, so an activity that is already active changes no
                // row, and that zero count is what sends control to the lookup below.
                if (isLoggedUserChanged == false)
                {
                    //** Assign the activity to the user
                    strResult = @"UPDATE LIVE_ACTIVITY 
								SET LIVE_ACTIVITY.PREVIOUS_STATUS = LIVE_ACTIVITY.ACTIVITY_STATUS, LIVE_ACTIVITY.TAKEN_TIME = @CurrentTime,
								LIVE_ACTIVITY.PERFORMING_RESOURCE_ID = @ResourceId ,
								LIVE_ACTIVITY.ACTIVITY_STATUS = @ActivityStatus, 
								LIVE_ACTIVITY.MACHINE_ID = @MachineId 
								WHERE 
								LIVE_ACTIVITY.JOB_ID = @JobId AND 
								LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = @EPC AND 
								LIVE_ACTIVITY.NODE_ID = @NodeId AND 
								LIVE_ACTIVITY.ACTIVITY_STATUS IN (@PendingStatus, @OfferedStatus, @SavedStatus, @Locked) AND 
								SUB_NODE_ID = 0";
                }
                else
                {
                    // The filter is wrapped in parentheses with leading and trailing spaces, so it
                    // joins the surrounding AND terms without changing their grouping.
                    strResult = @"UPDATE LIVE_ACTIVITY 
								SET LIVE_ACTIVITY.PREVIOUS_STATUS = LIVE_ACTIVITY.ACTIVITY_STATUS, LIVE_ACTIVITY.TAKEN_TIME = @CurrentTime,
								LIVE_ACTIVITY.PERFORMING_RESOURCE_ID = @ResourceId ,
								LIVE_ACTIVITY.ACTIVITY_STATUS = @ActivityStatus, 
								LIVE_ACTIVITY.MACHINE_ID = @MachineId 
								WHERE 
								LIVE_ACTIVITY.JOB_ID = @JobId AND 
								LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = @EPC AND 
								LIVE_ACTIVITY.NODE_ID = @NodeId AND 
								LIVE_ACTIVITY.ACTIVITY_STATUS IN (@PendingStatus, @OfferedStatus, @SavedStatus, @Locked) AND "
                                + securitySubString + " AND SUB_NODE_ID = @SubNodeId";

                }



                // Status values are bound as the Int16 form of LiveActivityStatus, which is how
                // ACTIVITY_STATUS is compared and stored.
                command = databaseAccessor.GetSqlStringCommand(strResult);
                databaseAccessor.AddInParameter(command, "@CurrentTime", DbType.DateTime, takenDateTime);
                databaseAccessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(liveActivity.PerformingResource.Id));
                databaseAccessor.AddInParameter(command, "@ActivityStatus", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Active, System.Globalization.CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(command, "@MachineId", DbType.Int16, machineId);
                databaseAccessor.AddInParameter(command, "@NodeId", DbType.Int16, Convert.ToInt16(liveActivity.Identity.NodeId, System.Globalization.CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(command, "@EPC", DbType.Int16, Convert.ToInt16(liveActivity.Identity.EmbeddedProcessCount, System.Globalization.CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(command, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(liveActivity.Identity.JobId));
                databaseAccessor.AddInParameter(command, "@SubNodeId", DbType.Int16, Convert.ToInt16(liveActivity.SubNodeId, System.Globalization.CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(command, "@PendingStatus", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Pending, System.Globalization.CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(command, "@OfferedStatus", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Offered, System.Globalization.CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(command, "@SavedStatus", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Saved, System.Globalization.CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(command, "@Locked", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Locked, System.Globalization.CultureInfo.InvariantCulture));
                // The skill parameters are needed only when the filter was appended (the
                // isLoggedUserChanged branch) and it holds the process-level subquery.
                if (isLoggedUserChanged && bindSkillParameters)
                {
                    databaseAccessor.AddInParameter(command, "@SkillProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(liveActivity.DataProcessId));
                    databaseAccessor.AddInParameter(command, "@SkillResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(liveActivity.PerformingResource.Id));
                }

                // The number of rows changed; 0 means no row in a takeable status matched the key
                // and filter, and the lookup below decides which error to raise.
                Int32 count = databaseAccessor.ExecuteNonQuery(command);
                //** Update takentime in liveActivity.
                liveActivity.TakenTime = takenDateTime;
                //** error! unable to take the activity. but this is not a system error, 
                //** but a user error for Integration it is a system error.
                
                if (count == 0)
                {
                    //** find out who is the person who took the activity.
                    strResult = @"SELECT TAKEN_TIME, RESOURCE_NAME, AW_RESOURCE.RESOURCE_ID 
								FROM LIVE_ACTIVITY, AW_RESOURCE WHERE 
								LIVE_ACTIVITY.JOB_ID = @JobId AND 
								LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = @EPC AND 
								LIVE_ACTIVITY.NODE_ID = @NodeId AND 
								(LIVE_ACTIVITY.ACTIVITY_STATUS = @ActiveStatus OR 
								LIVE_ACTIVITY.ACTIVITY_STATUS = @SavedStatus OR 
								LIVE_ACTIVITY.ACTIVITY_STATUS = @ActivePendingCompletionStatus) AND " + securitySubString + @" AND AW_RESOURCE.RESOURCE_ID = LIVE_ACTIVITY.PERFORMING_RESOURCE_ID AND SUB_NODE_ID = @SubNodeID";

                    // This lookup uses the same security filter and looks for the row in an
                    // active, saved or active-pending-completion status. It joins AW_RESOURCE on
                    // PERFORMING_RESOURCE_ID to get the holder's name and id.
                    command = databaseAccessor.GetSqlStringCommand(strResult);
                    databaseAccessor.AddInParameter(command, "@NodeId", DbType.Int16, Convert.ToInt16(liveActivity.Identity.NodeId, System.Globalization.CultureInfo.InvariantCulture));
                    databaseAccessor.AddInParameter(command, "@EPC", DbType.Int16, Convert.ToInt16(liveActivity.Identity.EmbeddedProcessCount, System.Globalization.CultureInfo.InvariantCulture));
                    databaseAccessor.AddInParameter(command, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(liveActivity.Identity.JobId));
                    databaseAccessor.AddInParameter(command, "@SubNodeId", DbType.Int16, Convert.ToInt16(liveActivity.SubNodeId, System.Globalization.CultureInfo.InvariantCulture));
                    databaseAccessor.AddInParameter(command, "@ActiveStatus", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Active, System.Globalization.CultureInfo.InvariantCulture));
                    databaseAccessor.AddInParameter(command, "@ActivePendingCompletionStatus", DbType.Int16, Convert.ToInt16(LiveActivityStatus.ActiveActivityPendingCompletion, System.Globalization.CultureInfo.InvariantCulture));
                    databaseAccessor.AddInParameter(command, "@SavedStatus", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Saved, System.Globalization.CultureInfo.InvariantCulture));
                    // Unlike the UPDATE, this SELECT always contains the filter, so the skill
                    // parameters are bound whenever process-level usage is on, whatever
                    // isLoggedUserChanged is.
                    if (bindSkillParameters)
                    {
                        databaseAccessor.AddInParameter(command, "@SkillProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(liveActivity.DataProcessId));
                        databaseAccessor.AddInParameter(command, "@SkillResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(liveActivity.PerformingResource.Id));
                    }

                    using (var reader = databaseAccessor.ExecuteReader(command))
                    {
                        if (reader.Read())
                        {
                            // Used only when TAKEN_TIME is null; otherwise the stored time is
                            // reported in the error.
                            DateTime takenTime = DateTime.Now;
                            ResourceIdentity identity = new ResourceIdentity();

                            if (reader.IsDBNull(0) == false)
                            {
                                takenTime = Convert.ToDateTime(reader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            identity.Name = Convert.ToString(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).Trim();
                            // The binary id is turned back into a string so it can be compared
                            // with the performing resource's string id.
                            identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));

                            // When the holder is the same resource that is trying to take the
                            // activity, no error is raised and the method returns as if the take
                            // succeeded; only a different holder produces the "taken by" user
                            // error with that holder's name and time.
                            if (identity.Id != liveActivity.PerformingResource.Id)
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.ErrorTakenByAlreadyOccurred, null, identity.Name, takenTime);
                            }
                        }
                        else
                        {
                            // No matching holder means neither the take nor the lookup found a row
                            // that passes the filter, and this is reported as a security-level
                            // error.
                            throw ExceptionHandler.CreateUserException(ErrorCode.ErrorSecurityLevel);
                        }
                    }
                }
            }
            catch (System.Data.Common.DbException exp)
            {
                // The database error code is compared with the numeric value of
                // ErrorCode.DbActivityLockRaceCondition; a match becomes a user exception and any
                // other DbException becomes a system exception.
                if (exp.ErrorCode == (int)ErrorCode.DbActivityLockRaceCondition)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DbActivityLockRaceCondition, exp);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorCodeUnableToTakeActivity, exp);
            }
        }

        /// <summary>
        /// This function is used to save a activity. This is called by the savework method of PlatformFacade or while updating activity data.
        /// </summary>
        /// <param name="jobActivityIdentity">Job Activity Identity.</param>
        /// <param name="resource">Resource.</param>
        /// <param name="savedActivity">Saved Activity.</param>
        /// <param name="alreadySaved">If the activity was already saved then set it to true else set it to false.</param>
        public void SaveActivity(JobActivityIdentity jobActivityIdentity, ResourceIdentity resource, SavedActivity savedActivity, bool alreadySaved)
        {
            // Validation runs inside the try, but only DbException is caught below, so validation
            // failures reach the caller unchanged.
            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                ArgumentValidator.ValidateForNotNull("resource", resource);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobActivityIdentity.JobId);
                ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", jobActivityIdentity.EmbeddedProcessCount);
                ArgumentValidator.ValidateNumberForNegative("NodeId", jobActivityIdentity.NodeId);
                ArgumentValidator.ValidateForNotNull("inputOutputVariables", savedActivity);
                
                //** If the job is aborted, then it should be marked as JobAborted 
                //** irrespective of whether the user saves it or not.
                short jobStatus = RepositoryFactory.CreateJobRepository().GetJobStatus(jobActivityIdentity.JobId);
                // The job status is compared as a short with JobStatus.Aborted; any other status
                // saves as Saved.
                LiveActivityStatus activityStatus = LiveActivityStatus.Saved;
                if (jobStatus == (Int16)JobStatus.Aborted)
                {
                    activityStatus = LiveActivityStatus.Aborted;
                }

                //** If the activity was already saved, then retrieve the activity status etc.

                // WI.0002888. If the Activity is saved but the performing resource has become 
                // null due to sub nodes we need to restore the lost activity status and saved 
                //activity.

                var liveActivityExtraData = GetLiveActivityExtraData(jobActivityIdentity.JobId, jobActivityIdentity.EmbeddedProcessCount, jobActivityIdentity.NodeId);
                // When a row already exists, its status is copied onto savedActivity, and the time
                // totals from its stored XML are added to the new ones; for example 120 new actual
                // seconds plus 300 stored gives 420.
                if (liveActivityExtraData != null && liveActivityExtraData.FoundActivity == true)
                {
                    //Get the status
                    savedActivity.ActivityStatus = liveActivityExtraData.ActivityStatus;

                    //Get activity time details..
                    if (String.IsNullOrEmpty(liveActivityExtraData.SavedActivityXml) == false)
                    {
                        // A temporary object used only to parse the stored XML, so its time fields
                        // can be read without touching the other values posted in savedActivity.
                        SavedActivity postedActivity = new SavedActivity();
                        postedActivity.SavedVariables = liveActivityExtraData.SavedActivityXml;
                        postedActivity.SetSavedActivityDataFromXml();

                        //We only have to set the time... the rest of the go will be from the posted data...
                        savedActivity.ActualTimeSpentInSeconds += postedActivity.ActualTimeSpentInSeconds;
                        savedActivity.WorkingTimeSpentInSeconds += postedActivity.WorkingTimeSpentInSeconds;
                    }
                }

                // Builds the saved-variables XML from the merged values, so SavedVariables
                // includes the added time totals.
                savedActivity.GetSavedActivityAsXml();
                
                //** Save the stuff on the database
                short machineId = GlobalSettings.MachineId;
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // ACTIVITY_STATUS is written from the local activityStatus (Saved or Aborted), not
                // from the status copied onto savedActivity above. The row is matched by the full
                // key, including sub node.
                string strResult = @"UPDATE LIVE_ACTIVITY SET PREVIOUS_STATUS = ACTIVITY_STATUS, 
                                            ACTIVITY_STATUS = @ActivityStatus, 
                                            MACHINE_ID = @MachineId, 
                                            SAVED_ACTIVITY = @SavedVariables,
                                            PERFORMING_RESOURCE_ID = @PerformingResourceID 
                                            WHERE JOB_ID = @JobId AND 
                                            EMBEDDED_PROCESS_COUNT = @EPC AND 
                                            NODE_ID = @NodeId AND 
                                            SUB_NODE_ID = @SubNodeId";

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(strResult);

                databaseAccessor.AddInParameter(command, "@ActivityStatus", DbType.Int16, Convert.ToInt16(activityStatus, System.Globalization.CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(command, "@MachineId", DbType.Int16, machineId);
                databaseAccessor.AddInParameter(command, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                databaseAccessor.AddInParameter(command, "@EPC", DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
                databaseAccessor.AddInParameter(command, "@NodeId", DbType.Int16, jobActivityIdentity.NodeId);
                databaseAccessor.AddInParameter(command, "@SubNodeId", DbType.Int16, jobActivityIdentity.SubNodeId);

                // Serialized again just before binding, so @SavedVariables carries the XML for the
                // current state of savedActivity.
                savedActivity.GetSavedActivityAsXml();
                databaseAccessor.AddInParameter(command, "@SavedVariables", DbType.String, savedActivity.SavedVariables);
                // Binding null clears PERFORMING_RESOURCE_ID, so after a save no resource is
                // recorded as performing the activity.
                databaseAccessor.AddInParameter(command, "@PerformingResourceID", DbType.Binary, null);
                
                Int32 count = databaseAccessor.ExecuteNonQuery(command); //** assign the activity to the user
                // Zero rows means no LIVE_ACTIVITY row has this job, embedded process count, node
                // and sub node, and this is reported as a user error.
                if (count == 0)
                {
                    //** error! unable to update the activity.
                    throw ExceptionHandler.CreateUserException(ErrorCode.ErrorCodeUnableToSaveActivity);
                }

                //** Update the live_activity resource table.
                //** get the list of user who is working on this activity
                //** and set the status to saved for that person.
                if (alreadySaved == false)
                {
                    // On a first save, every open (STATUS 0) resource row for this activity is
                    // marked Completed.
                    strResult = @"UPDATE LIVE_ACTIVITY_RESOURCE SET STATUS = @ResourceStatus WHERE  
                        STATUS = 0 AND JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND 
                        NODE_ID = @NodeId AND SUB_NODE_ID = @SubNodeId";

                    command = databaseAccessor.GetSqlStringCommand(strResult);

                    databaseAccessor.AddInParameter(command, "@ResourceStatus", DbType.Int16, Convert.ToInt16(ResourceStatus.Completed, System.Globalization.CultureInfo.InvariantCulture));
                    databaseAccessor.AddInParameter(command, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                    databaseAccessor.AddInParameter(command, "@EPC", DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
                    databaseAccessor.AddInParameter(command, "@NodeId", DbType.Int16, jobActivityIdentity.NodeId);
                    databaseAccessor.AddInParameter(command, "@SubNodeId", DbType.Int16, jobActivityIdentity.SubNodeId);

                    // A new open row for the saving resource is inserted only when at least one
                    // open row was closed; when none was, no row is added.
                    if (databaseAccessor.ExecuteNonQuery(command) > 0)
                    {
                        //** if the user who genuinly was doing the job is not the user that is
                        //** saving this job, then add this member to the list of all the assigned resource id.
                        //** Insert the resource as the assigned resource.
                        strResult = @"INSERT INTO LIVE_ACTIVITY_RESOURCE (JOB_ID,
                                                                EMBEDDED_PROCESS_COUNT,
                                                                NODE_ID,
                                                                RESOURCE_ID, 
                                                                SERVER_ID, 
                                                                SUB_NODE_ID, 
                                                                STATUS,
                                                                ASSIGNED_RESOURCE_ID) 
                                                                VALUES(@JobId, @EPC, @NodeId, @ResourceId, @ServerId, @SubNodeId, 0, @ResourceId)";
                                   

                        command = databaseAccessor.GetSqlStringCommand(strResult);
                        // @ResourceId fills both RESOURCE_ID and ASSIGNED_RESOURCE_ID, so the
                        // saving resource is recorded as assigned to itself.
                        databaseAccessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                        databaseAccessor.AddInParameter(command, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                        databaseAccessor.AddInParameter(command, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                        databaseAccessor.AddInParameter(command, "@EPC", DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
                        databaseAccessor.AddInParameter(command, "@NodeId", DbType.Int16, jobActivityIdentity.NodeId);
                        databaseAccessor.AddInParameter(command, "@SubNodeId", DbType.Int16, jobActivityIdentity.SubNodeId);

                        databaseAccessor.ExecuteNonQuery(command);
                    }
                }
            }
            catch (System.Data.Common.DbException exp)
            {
                // Primary-key and unique-constraint violations, such as the insert above colliding
                // with an existing row, are caught and the method returns normally; every other
                // database error becomes a system exception.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(exp, DatabaseType.SqlServer) == false && DatabaseAccessor.IsUniqueConstraintError(exp, DatabaseType.SqlServer) == false)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorCodeUnableToTakeActivity, exp);
                }
            }
        }

        /// <summary>
        /// Updates the dot net activity for managed page nodes.
        /// </summary>
        public void UpdateDotNetActivityForReadyForReviewNodes()
        {
            // Migrates the data of ReadyForReview nodes to Managed Pages.
            try
            {
                // A single UPDATE points every row that matches the class name, either assembly
                // name and the method name to a new assembly and class, and sets
                // ASSEMBLY_LOAD_TYPE to 1.
                string sqlString = @"UPDATE DOTNET_ACTIVITY_DETAIL SET ASSEMBLY_ID=@AssemblyID,ASSEMBLY_LOAD_TYPE=1,ASSEMBLY_NAME=@AssemblyName,CLASS_NAME=@ClassName WHERE 
                             CLASS_NAME=@ClassName1 AND (ASSEMBlY_NAME=@AssemblyName1 OR ASSEMBLY_NAME=@AssemblyName2)
                             AND METHOD_NAME=@MethodName";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlString);

                // The same value is written to ASSEMBLY_ID and ASSEMBLY_NAME.
                databaseAccessor.AddInParameter(command, "@AssemblyID", DbType.String, "SppPlatformManager, Version=2.95.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948");
                databaseAccessor.AddInParameter(command, "@AssemblyName", DbType.String, "SppPlatformManager, Version=2.95.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948");
                databaseAccessor.AddInParameter(command, "@ClassName", DbType.String, "Singularity.Spp.PlatformManager");
                databaseAccessor.AddInParameter(command, "@ClassName1", DbType.String, "ReadyForReview.ReadyforReviewNode");
                // The two assembly strings differ only by the space after the first comma; both
                // spellings are listed because the text is compared literally.
                databaseAccessor.AddInParameter(command, "@AssemblyName1", DbType.String, "ReadyForReviewNode, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948");
                databaseAccessor.AddInParameter(command, "@AssemblyName2", DbType.String, "ReadyForReviewNode,Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948");
                databaseAccessor.AddInParameter(command, "@MethodName", DbType.String, "ReviewChecklistVariables");

                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (Exception exp)
            {
                // Any exception, not only a database one, is wrapped as a system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorCodeUnableToTakeActivity, exp);
            }
        }

        /// <summary>
        /// Updates the dot net activity for integration node.
        /// </summary>
        /// <param name="integrationActivityDetails">Integration activity details.</param>
        /// <param name="siteIdDetails">Site Id Details.</param>
        public void UpdateDotNetActivityForIntegrationNode(DalsaTix.Core.Model.Activities.IntegrationActivityDetails integrationActivityDetails, DalsaTix.Core.Model.Server.IntegrationSiteIdDetailsCollection siteIdDetails)
        {
            // Both checks run before the try, so their exceptions are not wrapped by the catch
            // below.
            ArgumentValidator.ValidateForNotNull("integrationActivityDetails", integrationActivityDetails);
            ArgumentValidator.ValidateForNotNull("siteIdDetails", siteIdDetails);

            try
            {
                XmlDocument doc;
                // Parses the stored parameter-mapping XML into a document that the next call may
                // change in place.
                doc = XmlHelper.GetXmlDocument(integrationActivityDetails.DotNetActivity.ParamsMappingXML, null);
                // The document is passed by ref along with the site id details, and the row is
                // rewritten with the document's current XML only when that call returns false.
                if (!this.UpdateParamsMappingXml(ref doc, siteIdDetails))
                {
                    string sqlString = @"UPDATE DOTNET_ACTIVITY_DETAIL SET PARAMS_MAPPING_XML = @mappingXML 
                                        WHERE PROCESS_ID =@ProcessID and VERSION=@Version and NODE_ID = @nodeID";

                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                    DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlString);

                    // OuterXml serializes the whole document, root element included, into the
                    // PARAMS_MAPPING_XML column.
                    databaseAccessor.AddInParameter(command, "@mappingXML", DbType.String, Convert.ToString(doc.OuterXml, System.Globalization.CultureInfo.InvariantCulture));
                    databaseAccessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationActivityDetails.ProcessIdentity.Id));
                    databaseAccessor.AddInParameter(command, "@Version", DbType.Decimal, integrationActivityDetails.Version);
                    // The node id comes from casting DotNetActivity to Node; a failed cast is
                    // caught below and wrapped like a database error.
                    databaseAccessor.AddInParameter(command, "@nodeID", DbType.Int16, ((Node)integrationActivityDetails.DotNetActivity).Identity.Id);

                    databaseAccessor.ExecuteNonQuery(command);
                }
            }
            catch (Exception exp)
            {
                // All failures here, including XML parsing and the cast above, are reported under
                // the same system error code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorCodeUnableToTakeActivity, exp);
            }
        }
    }
}
