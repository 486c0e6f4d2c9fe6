/*
 * Reads activity data for live jobs and process definitions from the main database, with each
 * public method running one parameterised SQL query against LIVE_NODE_RESOURCE_SEQ, LIVE_ACTIVITY,
 * BP_NODE or ACTIVITY_DUEDATE_ESCALATIONS. Every method follows the same path: it validates its
 * arguments, opens a new DatabaseAccessor on MainDBConnectionString, binds string identifiers as
 * binary through BinaryConverter and numeric keys as Int16, then maps reader columns by position
 * into model objects. Single-row lookups read only the first row and raise ActivityNotFound when
 * none comes back, while list methods return an empty collection. Any DbException is rewrapped as
 * a system exception carrying GetActivityError. No state is shared between calls beyond the
 * connection string.
 */
namespace DalsaTix.Repository.SqlCommon
{
#region using directives

using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Resources;

#endregion

    /// <summary>
    /// Provides the database interaction functionality for activities.
    /// </summary>
    public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
    {
		#region public methods

        /// <summary>
        /// Counts resource sequence rows for one job node, keyed by job id, embedded process count
        /// and node id. COUNT always yields a single row, so a node with no sequence rows gives a
        /// count of 0.
        /// </summary>
        public int GetLiveActivityResourceSeqCount(JobNodeIdentity jobNodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);
            // Validation runs before the try block, so its exceptions never pass through the
            // DbException wrapping below.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Job Id", jobNodeIdentity.JobId);
            int count = 0; ;
            try
            {
                // A fresh accessor is built on every call and nothing is cached on the repository,
                // so the methods in this class do not depend on being called in any order.
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Standard);

                string commandText = @"SELECT COUNT(JOB_ID) FROM LIVE_NODE_RESOURCE_SEQ WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId";
                DatabaseCommand dbCommand = db.GetSqlStringCommand(commandText);
                // JobId arrives as a string but is bound as binary, so BinaryConverter turns it
                // into bytes; rows read back are turned into strings again with
                // ConvertByteToString elsewhere in this class.
                db.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobNodeIdentity.JobId));
                // Convert.ToInt16 throws OverflowException for a value outside -32768 to 32767;
                // that exception is not a DbException, so the catch below lets it through
                // unwrapped.
                db.AddInParameter(dbCommand, "@EPC", DbType.Int16, Convert.ToInt16(jobNodeIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
                db.AddInParameter(dbCommand, "@NodeId", DbType.Int16, Convert.ToInt16(jobNodeIdentity.NodeId, CultureInfo.InvariantCulture));
                // The using block disposes the reader on every path, including when
                // ActivityNotFound is thrown from inside it.
                using (DatabaseReader reader = db.ExecuteReader(dbCommand))
                {
                    if (reader.Read() == true)
                    {
                        // GetColumnValue returns an object, so Convert.ToInt32 accepts whatever
                        // numeric type the provider supplies for COUNT.
                        count = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ActivityNotFound);
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is translated here; conversion or cast errors of other types
                // leave the method as they are.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetActivityError, ex);
            }

            return count;

        }


        /// <summary>
        /// Returns the resources assigned to a job activity at one sequence position, RES_ORDER.
        /// Each matching row becomes a ResourceIdentity holding only the resource id, and an order
        /// with no rows yields an empty collection rather than an exception.
        /// </summary>
        public ResourceIdentityCollection GetLiveActivityResourceSeqUsingOrder(JobActivityIdentity jobActivityIdentity, short order)
        {
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Job Id", jobActivityIdentity.JobId);
            ResourceIdentityCollection resourceIdentities = new ResourceIdentityCollection();
            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Standard);

                string commandText = @"SELECT RESOURCE_ID, SERVER_ID FROM LIVE_NODE_RESOURCE_SEQ WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId AND RES_ORDER = @ResOrder";
                DatabaseCommand dbCommand = db.GetSqlStringCommand(commandText);
                db.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                db.AddInParameter(dbCommand, "@EPC", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount));
                db.AddInParameter(dbCommand, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
                // order is already a short, so it is bound without conversion.
                db.AddInParameter(dbCommand, "@ResOrder", DbType.Int16, order);
                using (DatabaseReader reader = db.ExecuteReader(dbCommand))
                {
                    while (reader.Read() == true)
                    {
                        ResourceIdentity resourceIdentity = new ResourceIdentity();
                        // The cast to byte[] needs RESOURCE_ID to be non-null binary; a DBNull
                        // value makes the cast throw InvalidCastException.
                        resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        resourceIdentities.Add(resourceIdentity);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetActivityError, ex);
            }

            return resourceIdentities;
        }

        /// <summary>
        /// Counts the same rows as GetLiveActivityResourceSeqCount but skips those whose RES_ORDER
        /// equals excludeOrder. For example, with rows at orders 1, 2 and 3 and excludeOrder 2, the
        /// result is 2.
        /// </summary>
        public int GetLiveActivityResourceSeqCountExclOrder(JobNodeIdentity jobNodeIdentity, short excludeOrder)
        {
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Job Id", jobNodeIdentity.JobId);
            int count = 0; ;
            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Standard);

                string commandText = @"SELECT COUNT(JOB_ID) FROM LIVE_NODE_RESOURCE_SEQ WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId AND RES_ORDER <> @ResOrder";
                DatabaseCommand dbCommand = db.GetSqlStringCommand(commandText);
                db.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobNodeIdentity.JobId));
                db.AddInParameter(dbCommand, "@EPC", DbType.Int16, Convert.ToInt16(jobNodeIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
                db.AddInParameter(dbCommand, "@NodeId", DbType.Int16, Convert.ToInt16(jobNodeIdentity.NodeId, CultureInfo.InvariantCulture));
                db.AddInParameter(dbCommand, "@ResOrder", DbType.Int16, Convert.ToInt16(excludeOrder, CultureInfo.InvariantCulture));
                using (DatabaseReader reader = db.ExecuteReader(dbCommand))
                {
                    if (reader.Read() == true)
                    {
                        count = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ActivityNotFound);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetActivityError, ex);
            }

            return count;

        }


        /// <summary>
        /// Lists every LIVE_ACTIVITY row of one job node as a status plus a sub node id, so one
        /// node can return several entries, one per sub node. The query has no status filter, so
        /// rows in every status are included, and no rows gives an empty collection.
        /// </summary>
        public LiveActivitySummaryCollection GetLiveActivitySubNodes(JobActivityIdentity jobActivityIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobActivityIdentity.JobId);
			LiveActivitySummaryCollection completedSubNodes = new LiveActivitySummaryCollection();
            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Standard);

                string commandText = @"SELECT ACTIVITY_STATUS, SUB_NODE_ID FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId";
                DatabaseCommand dbCommand = db.GetSqlStringCommand(commandText);
                db.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                db.AddInParameter(dbCommand, "@EPC", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
                db.AddInParameter(dbCommand, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
                using (DatabaseReader reader = db.ExecuteReader(dbCommand))
                {
					while (reader.Read() == true)
					{
						LiveActivitySummary completedSubNode = new LiveActivitySummary();
						// Casting an int to an enum never throws in C#, so a stored status that
						// LiveActivityStatus does not define passes through as an unnamed value.
						completedSubNode.ActivityStatus = (LiveActivityStatus)Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						completedSubNode.SubNodeId = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						completedSubNodes.Add(completedSubNode);

					}
               
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetActivityError, ex);
            }

            return completedSubNodes;
        }

        /// <summary>
        /// Reads the event a process node raises on completion, and its scope, from the definition
        /// table BP_NODE. It is keyed by process id, version and node id, not by a live job.
        /// </summary>
        public EventIdentity GetActivityCompleteEvent(ProcessActivityIdentity processActivityIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processActivityIdentity", processActivityIdentity);
            ArgumentValidator.ValidateForNotNull("Process Id", processActivityIdentity.ProcessId);
            EventIdentity eventIdentity = null;
			
            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Standard);

                string commandText = @"SELECT EVENT_COMPLETED, EVENT_COMPLETED_SCOPE FROM BP_NODE WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId ";
                DatabaseCommand dbCommand = db.GetSqlStringCommand(commandText);
                db.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processActivityIdentity.ProcessId));
                // Version is bound as Decimal and compared for equality, so rows stored under any
                // other Version value are not matched.
                db.AddInParameter(dbCommand, "@Version", DbType.Decimal, processActivityIdentity.Version);
                db.AddInParameter(dbCommand, "@NodeId", DbType.Int16, Convert.ToInt16(processActivityIdentity.NodeId, CultureInfo.InvariantCulture));
                using (DatabaseReader reader = db.ExecuteReader(dbCommand))
                {
                    if (reader.Read() == true)
                    {
						eventIdentity = new EventIdentity();
                        eventIdentity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						// Convert.ToInt16 on a DBNull value throws InvalidCastException, so the
						// scope column has to be filled whenever the row exists.
						eventIdentity.Scope = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
              
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ActivityNotFound);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetActivityError, ex);
            }

            return eventIdentity;
        }

        /// <summary>
        /// Counterpart of GetActivityCompleteEvent for the milestone reached when the node
        /// completes, read from the same BP_NODE row and keyed the same way.
        /// </summary>
        public MilestoneSummary GetActivityCompleteMilestone(ProcessActivityIdentity processActivityIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processActivityIdentity", processActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processActivityIdentity.ProcessId);
			MilestoneSummary milestone = null;
			
            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Standard);

                string commandText = @"SELECT MILESTONE_COMPLETED, MILESTONE_COMPLETED_SCOPE FROM BP_NODE WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId ";
                DatabaseCommand dbCommand = db.GetSqlStringCommand(commandText);
                db.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processActivityIdentity.ProcessId));
                db.AddInParameter(dbCommand, "@Version", DbType.Decimal, processActivityIdentity.Version);
                db.AddInParameter(dbCommand, "@NodeId", DbType.Int16, Convert.ToInt16(processActivityIdentity.NodeId, CultureInfo.InvariantCulture));
                using (DatabaseReader reader = db.ExecuteReader(dbCommand))
                {
                    if (reader.Read() == true)
                    {
						milestone = new MilestoneSummary();
			            // The name is written into the summary's Identity object, while Scope is
			            // set on the summary itself.
			            milestone.Identity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
			            milestone.Scope = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
              
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ActivityNotFound);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetActivityError, ex);
            }

            return milestone;
        }

        /// <summary>
        /// Picks up to activitiesRequired live activities in the given status that also meet the
        /// condition GetAutomaticQuerySelect builds from activityType. A value of zero returns an
        /// empty collection, and a negative value raises ArgumentOutOfRange as a user exception.
        /// </summary>
        public JobActivityIdentityCollection GetActivitiesOfType(LiveActivityStatus status, RuntimeActivityType activityType, int activitiesRequired)
        {
            JobActivityIdentityCollection activities = new JobActivityIdentityCollection();
            try
            {
                if (activitiesRequired < 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ArgumentOutOfRange);
                }
                // The returned text is concatenated into the SQL after AND rather than bound as a
                // parameter, so it must be a complete boolean condition on its own.
                string autoQuerySelect = GetAutomaticQuerySelect(activityType);

                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Standard);

                // On SQL Server, WITH (NOLOCK) reads without taking shared locks, so rows that are
                // uncommitted or still changing may be seen. There is no ORDER BY, so which rows
                // fill the limit is not fixed.
                string commandText = @"SELECT LIVE_ACTIVITY.JOB_ID, LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT, LIVE_ACTIVITY.NODE_ID FROM LIVE_ACTIVITY WITH (NOLOCK) WHERE ACTIVITY_STATUS = @ActivityStatus AND " + autoQuerySelect;
                DatabaseCommand dbCommand = db.GetSqlStringCommand(commandText);
                db.AddInParameter(dbCommand, "@ActivityStatus", DbType.Int16, Convert.ToInt16(status, CultureInfo.InvariantCulture));

                using (DatabaseReader reader = db.ExecuteReader(dbCommand))
                {
                    int i = 0;
                    while (reader.Read() == true)
                    {
                        // Once i reaches activitiesRequired, the loop keeps advancing the reader
                        // but adds nothing more. With activitiesRequired 2 and five matching rows,
                        // the first two rows read are returned.
                        if (i < activitiesRequired)
                        {
                            JobActivityIdentity activity = new JobActivityIdentity();
                            activity.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                            activity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            activity.NodeId = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            activities.Add(activity);
                            i++;
                        }
                    }

                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetActivityError, ex);
            }

            return activities;

        }


        /// <summary>
        /// Loads the due-date escalations defined for a process node, building one Trigger per
        /// ACTIVITY_DUEDATE_ESCALATIONS row; a node with none gives an empty collection.
        /// </summary>
        public TriggerCollection GetActivityEscalations(ProcessActivityIdentity processActivityIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processActivityIdentity", processActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processActivityIdentity.ProcessId);
			TriggerCollection triggers = new TriggerCollection();
            
            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Standard);

                string commandText = @"SELECT NODE_ESCALATION_ID, ESCALATION_TIME_IN_SECONDS, EXCEPTION_MAP_ID,ALERT_TASK_DATA FROM  ACTIVITY_DUEDATE_ESCALATIONS WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId ";
                DatabaseCommand dbCommand = db.GetSqlStringCommand(commandText);
                db.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processActivityIdentity.ProcessId));
                db.AddInParameter(dbCommand, "@Version", DbType.Decimal, processActivityIdentity.Version);
                db.AddInParameter(dbCommand, "@NodeId", DbType.Int16, Convert.ToInt16(processActivityIdentity.NodeId, CultureInfo.InvariantCulture));
                using (DatabaseReader reader = db.ExecuteReader(dbCommand))
                {
                    while (reader.Read() == true)
                    {
						Trigger trigger = new Trigger();
						trigger.Identity = new TriggerIdentity();
						trigger.Identity.Id = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
		               trigger.TargetDuration = new Duration();
			           // The escalation time column, whose name says seconds, is passed straight
			           // to the Duration constructor as an int.
			           trigger.TargetDuration = new Duration(Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture));
				       // ExceptionMap and AlertTaskDetails are set to new objects before their
				       // columns are checked, so they are never null. A NULL column just leaves
				       // the object in its default state.
				       trigger.ExceptionMap = new ProcessIdentity();
					   if (!reader.IsDBNull(2))
						{
							trigger.ExceptionMap.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
						}
					   trigger.AlertTaskDetails = new DalsaTix.Core.Model.Processes.AlertTaskDetails();
						if (!reader.IsDBNull(3))
						{
						 // ALERT_TASK_DATA holds XML that XmlConverter deserialises into
						 // AlertTaskDetails, replacing the default instance. The result is cast,
						 // so the XML has to describe that type.
						 trigger.AlertTaskDetails = (DalsaTix.Core.Model.Processes.AlertTaskDetails)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture), typeof(DalsaTix.Core.Model.Processes.AlertTaskDetails)); ;
						}
             
						triggers.Add(trigger);
					}
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetActivityError, ex);
            }

            return triggers;
        }

		/// <summary>
		/// Finds the embedded process count of a live activity from its job id, process id and node
		/// id. If several embedded instances share these keys, only the first row returned is used,
		/// and without ORDER BY which row comes first is not fixed.
		/// </summary>
		public short GetEPCountForActivityUsingNodeId(JobActivityIdentity jobActivityIdentity)
		{
			ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", jobActivityIdentity.ProcessId);
			int epc = 0;
			
     try
     {
         DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Standard);

         string commandText = @"SELECT EMBEDDED_PROCESS_COUNT FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND PROCESS_ID= @ProcessId AND NODE_ID = @NodeId ";
         DatabaseCommand dbCommand = db.GetSqlStringCommand(commandText);
         db.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
         db.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.ProcessId));
         db.AddInParameter(dbCommand, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
         using (DatabaseReader reader = db.ExecuteReader(dbCommand))
         {
             if (reader.Read() == true)
             {
                // The value goes through Convert.ToInt16 before it is stored in an int, so
                // narrowing it back to short on return cannot lose anything.
                epc = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
               }
             else
             {
                 throw ExceptionHandler.CreateUserException(ErrorCode.ActivityNotFound);
             }
         }
     }
     catch (DbException ex)
     {
         throw ExceptionHandler.CreateSystemException(ErrorCode.GetActivityError, ex);
     }
			
     return (short)epc;
		}
		
        /// <summary>
        /// Fills in EmbeddedProcessCount and NodeId on the caller's own JobActivityIdentity, taken
        /// from the live activity with the given job id and node name. It returns that same
        /// instance, so the argument is changed in place.
        /// </summary>
        public JobActivityIdentity GetInfoForLiveActivityUsingNodeName(JobActivityIdentity jobActivity)
        {
            ArgumentValidator.ValidateForNotNull("jobActivity", jobActivity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivity.JobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Node Name", jobActivity.NodeName);

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Standard);

                string commandText = @"SELECT EMBEDDED_PROCESS_COUNT, NODE_ID FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND NODE_NAME = @NodeName";
                DatabaseCommand dbCommand = db.GetSqlStringCommand(commandText);
                db.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivity.JobId));
                db.AddInParameter(dbCommand, "@NodeName", DbType.String, jobActivity.NodeName);
                using (DatabaseReader reader = db.ExecuteReader(dbCommand))
                {
                    // Only the first matching row is taken. If the node name appears in more than
                    // one embedded process of the job, the query does not define which one is
                    // used.
                    if (reader.Read() == true)
                    {
                        jobActivity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        jobActivity.NodeId = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ActivityNotFound);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetActivityError, ex);
            }

            return jobActivity;
        }

        /// <summary>
        /// Works like GetInfoForLiveActivityUsingNodeName with the process id added to the filter,
        /// which narrows the match when one job holds the same node name in several processes. The
        /// caller's instance is again updated in place and returned.
        /// </summary>
        public JobActivityIdentity GetInfoForLiveActivityUsingNodeNameAndProcess(JobActivityIdentity jobActivity)
        {
            ArgumentValidator.ValidateForNotNull("jobActivity", jobActivity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivity.JobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Node Name", jobActivity.NodeName);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", jobActivity.ProcessId);

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Standard);

                string commandText = @"SELECT EMBEDDED_PROCESS_COUNT, NODE_ID FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND PROCESS_ID = @ProcessId AND NODE_NAME = @NodeName";
                DatabaseCommand dbCommand = db.GetSqlStringCommand(commandText);
                db.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivity.JobId));
                db.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivity.ProcessId));
                db.AddInParameter(dbCommand, "@NodeName", DbType.String, jobActivity.NodeName);
                using (DatabaseReader reader = db.ExecuteReader(dbCommand))
                {
                    if (reader.Read() == true)
                    {
                        jobActivity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        jobActivity.NodeId = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ActivityNotFound);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetActivityError, ex);
            }

            return jobActivity;
        }
        #endregion

    }
}
