using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Model;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using JobActivityIdentity = DalsaTix.Core.Model.Activities.JobActivityIdentity;
using System.Linq;
using DalsaTix.Core.Model.Interfaces;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// This is the repository for handling requests related to jobs
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
	public partial class JobCommonRepository : BaseRepository, IJobRepository
	{
		/// <summary>
		/// This method updates the status of the ojb
		/// </summary>
		/// <param name="jobIdentity">The unique identification information for the </param>
		/// <param name="status">New status for the job</param>
		/// <param name="cost">The new cost to add to job</param>
		/// <returns>
		/// This method returns the number of rows updated.
		/// In almost all cases the number of rows modified should be one.
		/// </returns>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",Justification="This is required when suspended with reason")]
		public int UpdateJobStatus( JobIdentity jobIdentity, JobStatus status, double cost, string suspendReason=null,bool ignoreFinishTime=false )
		{
			//Validations
			ArgumentValidator.ValidateForNotNull( "jobIdentity", jobIdentity );
			
			int rowsModified = 0;

			try
			{
                ////Create the database object, command wrapper
                DatabaseAccessor databaseAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.JobServer );

				//create the filter expression based on filters set up and the filter types requested
                var jobSqlGenerator = new JobSqlGenerator( null, null );
				// The generator builds the WHERE clause from the target status. Each branch below
				// must add exactly the parameters that the generated SQL for that status names. A
				// missing one fails at execution, and an extra one is sent unused.
				var jobStatusSql = jobSqlGenerator.GenerateJobStatusSql( status,suspendReason,ignoreFinishTime);

				//Parametarize the variables only if it is Jobserver
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand( jobStatusSql );
                // The enum values are bound as Int16, so the status column and the generated SQL
                // compare small integers.
                databaseAccessor.AddInParameter( dbCommand, "@JobStatus", DbType.Int16, status );
                databaseAccessor.AddInParameter( dbCommand, "@Cost", DbType.Double, cost);
                databaseAccessor.AddInParameter( dbCommand, "@JodId", DbType.Binary, BinaryConverter.ConvertStringToByte( jobIdentity.Id ) );
                
				// Suspended and PendingSuspension share the @evaluationFailed parameter. Only
				// PendingSuspension also needs @readyForEvaluation.
				if ( status == JobStatus.Suspended || status == JobStatus.PendingSuspension  )
				{
					if ( status == JobStatus.PendingSuspension )
					{
						databaseAccessor.AddInParameter( dbCommand, "@readyForEvaluation", DbType.Int16, JobStatus.ReadyForEvaluation );
					}
					databaseAccessor.AddInParameter(dbCommand, "@evaluationFailed", DbType.Int16, JobStatus.EvaluationFailed);
					// @SuspendReason is added only for a non-blank reason. This matches the
					// generator receiving the same suspendReason value.
					if ( !String.IsNullOrWhiteSpace( suspendReason ) )
					{
						// The reason is cut to 50 characters before binding. For example, a
						// 70-character reason is stored as its first 50.
						if ( suspendReason.Length > 50 )
						{
							suspendReason = suspendReason.Substring( 0, 50 );
						}
                        databaseAccessor.AddInParameter( dbCommand, "@SuspendReason", DbType.String, suspendReason );
					}
				} 
				else if (status == JobStatus.ReadyForEvaluation)
				{
					databaseAccessor.AddInParameter(dbCommand, "@active", DbType.Int16, JobStatus.Active);
					databaseAccessor.AddInParameter( dbCommand, "@pendingCompletion", DbType.Int16, JobStatus.PendingCompletion );
				}
				else if (status == JobStatus.Archiving)
				{
					databaseAccessor.AddInParameter( dbCommand, "@completed", DbType.Int16, JobStatus.Completed );
					databaseAccessor.AddInParameter( dbCommand, "@terminated", DbType.Int16, JobStatus.Terminated );
					databaseAccessor.AddInParameter( dbCommand, "@terminating", DbType.Int16, JobStatus.Terminating );
                    databaseAccessor.AddInParameter(dbCommand, "@archiving", DbType.Int16, JobStatus.Archiving);
					databaseAccessor.AddInParameter( dbCommand, "@awaitingcompletion", DbType.Int16, JobStatus.AwaitingCompletion );
					databaseAccessor.AddInParameter( dbCommand, "@awaitingcasecompletion", DbType.Int16, JobStatus.AwaitingCaseCompletion );
					databaseAccessor.AddInParameter( dbCommand, "@awaitingcompletionterminated", DbType.Int16, JobStatus.AwaitingCompletionTerminated );
					databaseAccessor.AddInParameter( dbCommand, "@awaitingcasecompletionterminated", DbType.Int16, JobStatus.AwaitingCaseCompletionTerminated );
				}
				else if ( status == JobStatus.EvaluationFailed )
				{
					databaseAccessor.AddInParameter( dbCommand, "@completed", DbType.Int16, JobStatus.Completed );
					databaseAccessor.AddInParameter( dbCommand, "@terminated", DbType.Int16, JobStatus.Terminated );
					databaseAccessor.AddInParameter( dbCommand, "@terminating", DbType.Int16, JobStatus.Terminating );
					databaseAccessor.AddInParameter( dbCommand, "@evaluationFailed", DbType.Int16, JobStatus.EvaluationFailed );
				}
                else if (status == JobStatus.Terminating)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@terminating", DbType.Int16, JobStatus.Terminating);
                }
				else if ( status == JobStatus.Active || status == JobStatus.PendingCompletion || status == JobStatus.AwaitingCompletion || status == JobStatus.AwaitingCaseCompletion || status == JobStatus.AwaitingCompletionTerminated || status == JobStatus.AwaitingCaseCompletionTerminated)
				{
					databaseAccessor.AddInParameter( dbCommand, "@completed", DbType.Int16, JobStatus.Completed );
					databaseAccessor.AddInParameter( dbCommand, "@terminated", DbType.Int16, JobStatus.Terminated );
					databaseAccessor.AddInParameter( dbCommand, "@terminating", DbType.Int16, JobStatus.Terminating );
				}
				
				// Any status not matched above is sent with only the three common parameters.
				rowsModified = databaseAccessor.ExecuteNonQuery( dbCommand );
			}
			catch (DbException exception)
			{
				// Provider errors are rewrapped as a data access system error. Exceptions of other
				// kinds pass through unchanged.
				throw ExceptionHandler.CreateSystemException( ErrorCode.DataAccessException, exception );
			}		
			return rowsModified;
		}

		/// <summary>
		/// This method updates the status of the job when it is archived
		/// </summary>
		/// <param name="jobIdentity">The unique identification information for the </param>
		/// <returns>
		/// This method returns the number of rows updated.
		/// In almost all cases the number of rows modified should be one.
		/// </returns>
		public int UpdateJobStatusToDeArchiving( JobIdentity jobIdentity )
		{
			//Validations
			ArgumentValidator.ValidateForNotNull( "job", jobIdentity );
						
			int rowsModified = 0;

			try
			{
				string sqlString = string.Empty;			

				// This update runs only against the archive database's FINISHED_JOB table, not the
				// live JOB table.
				DatabaseAccessor databaseAccessor = new DatabaseAccessor( this.ArchiveDBConnectionString, DatabaseType.JobServer );
				sqlString = "UPDATE FINISHED_JOB SET JOB_STATUS = @JobStatus " + "WHERE JOB_ID = @JobId";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand( sqlString );

				// The archived row is marked RetrievingFromArchive. The method returns the
				// affected row count and does not throw when it is zero.
				databaseAccessor.AddInParameter( dbCommand, "@JobStatus", DbType.Int16, JobStatus.RetrievingFromArchive );
				databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte( jobIdentity.Id ) );

				rowsModified = databaseAccessor.ExecuteNonQuery( dbCommand );
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException( ErrorCode.DataAccessException, exception );
			}
			return rowsModified;
		}

		/// <summary>
		/// This method locks the job if it is not in evaluating status.
		/// </summary>
		/// <param name="jobIdentity">The job information to lock</param>
		/// <returns>Job status before locking</returns>
		public JobStatus LockJobIfNotEvaluating( JobIdentity jobIdentity )
		{
				//Validations
			ArgumentValidator.ValidateForNotNull( "jobIdentity", jobIdentity );

			// This default is returned only when at least one row came back. An empty result
			// always throws first.
			JobStatus retstatus = JobStatus.ReadyForEvaluation;
			try
			{
				string sqlString = string.Empty;
                // The no-op UPDATE returns the job's current status and touches the row in the
                // same statement. The row comes back only when the status is not
                // ReadyForEvaluation, so a job already in that state yields an empty result.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.JobServer );
				//In MySQL, update will not be permitted to "SET var=x ... OUTPUT var ... " and also it is not permitted to
				//FROM _tableA OUTPUT _tableA_.Col SET _tableA_.Col = default
				//So need to use this weird query which will set the variable to itself and output the same.
				sqlString = @"UPDATE JOB SET JOB_STATUS = JOB_STATUS 
                        OUTPUT INSERTED.JOB_STATUS
                        WHERE JOB_ID = @JobId AND JOB_STATUS <> @JobStatus";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand( sqlString );

				databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte( jobIdentity.Id ) );
				databaseAccessor.AddInParameter( dbCommand, "@JobStatus", DbType.Int16, JobStatus.ReadyForEvaluation );
				// The OUTPUT clause returns its rows as a result set, so this is read as a DataSet
				// rather than run as a non-query.
				DataSet ds = databaseAccessor.ExecuteDataSet(dbCommand);
				int count = ds.Tables[0].Rows.Count;
				// An empty result can mean two things: the job is missing, or it already holds
				// ReadyForEvaluation. The summary lookup tells them apart and picks the error
				// code.
				if( count == 0)
				{
					// Means the job already was evaluating or archiving. or the job doesn't exist, which is not likely but possible.
					object job = GetJobSummary( jobIdentity );
					if (job == null)
					{
						throw ExceptionHandler.CreateUserException( ErrorCode.JobDoesNotExist, null );
					}
					else
					{
						throw ExceptionHandler.CreateUserException( ErrorCode.JobBusy, null );
					}
				}
				// JOB_ID selects one row, so this loop normally runs once. If several rows came
				// back, the last one's status would win.
				for (int i = 0; i < count; i++)
				{
                    // The column is parsed through its string form with the invariant culture, so
                    // the Int16 or Int32 the provider returns maps to the enum the same way on
                    // every locale.
                    retstatus = (JobStatus)int.Parse( ds.Tables[0].Rows[i]["JOB_STATUS"].ToString(), CultureInfo.InvariantCulture);
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException( ErrorCode.DataAccessException, exception );
			}	
			return retstatus;
		}

		/// <summary>
		/// This method changes the language associated with the job.
		/// </summary>
		/// <param name="jobId">The Job ID of the job that will have its language changed</param>
		/// <param name="languageName">The name of the new language for the job</param>
		public void SetJobLanguage( string jobId, string languageName )
		{
			///Validations
			ArgumentValidator.ValidateStringForNotNullOrEmpty( "jobId", jobId );
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.JobServer );
				string sqlString = "UPDATE JOB SET LANGUAGE = @Language WHERE JOB_ID = @JobId";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand( sqlString );
				databaseAccessor.AddInParameter( dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte( jobId ) );
				// A null languageName is not rejected here and is passed to the provider as given.
				databaseAccessor.AddInParameter( dbCommand, "@Language", DbType.String, languageName );

				// A zero count from the live JOB table triggers a second attempt on the archive's
				// FINISHED_JOB. Only when both miss is JobDoesNotExist raised.
				if ( 0 == databaseAccessor.ExecuteNonQuery( dbCommand ) )
				{
					//ok so the job might be in the archive
					databaseAccessor = new DatabaseAccessor( this.ArchiveDBConnectionString, DatabaseType.JobServer );
					sqlString = "UPDATE FINISHED_JOB SET LANGUAGE = @Language WHERE JOB_ID = @JobId";

					dbCommand = databaseAccessor.GetSqlStringCommand( sqlString );
					databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte( jobId ) );
					databaseAccessor.AddInParameter(dbCommand, "@Language", DbType.String, languageName) ;
					if ( 0 == databaseAccessor.ExecuteNonQuery(dbCommand))
					{
						throw ExceptionHandler.CreateUserException( ErrorCode.JobDoesNotExist, null );
					}
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException( ErrorCode.DataAccessException, exception );
			}
		}

		
		/// <summary>
		/// This method updates job source of the job
		/// </summary>
		/// <param name="jobId">The unique identification information for the job to update job source</param>
		/// <param name="jobSource">New job source to be Updated</param>
		public void UpdateJobSource( string jobId, string jobSource )
		{
			//Validations
			ArgumentValidator.ValidateStringForNotNullOrEmpty( "jobId", jobId );
			ArgumentValidator.ValidateForNotNull( "jobSource", jobSource );		
			
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.JobServer );
				Guid jobGuid;
				string sqlString = "UPDATE JOB "
					+ "SET JOB_SOURCE = @jobsource "
					+ "WHERE JOB_ID = @JobId";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand( sqlString );
				// The id must parse as a Guid before anything is executed. A non-Guid id throws
				// ErrKeyAttrNotFound, not JobDoesNotExist.
				if ( !Guid.TryParse( jobId, out jobGuid ) )
				{
					throw ExceptionHandler.CreateUserException( ErrorCode.ErrKeyAttrNotFound, null );
				}

				databaseAccessor.AddInParameter( dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte( jobId ) );
				databaseAccessor.AddInParameter( dbCommand, "@jobsource", DbType.String, jobSource );

				// As in SetJobLanguage, the live table is tried first and the archive only when no
				// live row matched.
				if (0 == databaseAccessor.ExecuteNonQuery( dbCommand ))
				{
					//ok so the job might be in the archive
					databaseAccessor = new DatabaseAccessor( this.ArchiveDBConnectionString, DatabaseType.JobServer );
					sqlString = "UPDATE FINISHED_JOB "
						+ "SET JOB_SOURCE = @jobsource "
						+ "WHERE JOB_ID = @JobId";

					dbCommand = databaseAccessor.GetSqlStringCommand( sqlString );
					databaseAccessor.AddInParameter( dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte( jobId ) );
					databaseAccessor.AddInParameter( dbCommand, "@jobsource", DbType.String, jobSource );
					if (0 == databaseAccessor.ExecuteNonQuery( dbCommand ))
					{
						throw ExceptionHandler.CreateUserException( ErrorCode.JobDoesNotExist, null );
					}
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException( ErrorCode.DataAccessException, exception );
			}
		}




		/// <summary>
		/// This method updates the customer data for the specified Job Id
		/// </summary>
		/// <param name="jobId">The JobId.</param>
		/// <param name="customerData">The customer data that needs to be updated.</param>
		public void UpdateCustomerData( string jobId, string customerData )
		{
			//Validations
			ArgumentValidator.ValidateStringForNotNullOrEmpty( "jobId", jobId );

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.JobServer );
				string sqlString = "UPDATE job set CUST_DATA = @CustomerData where job_id = @JobId";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand( sqlString );
				databaseAccessor.AddInParameter( dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte( jobId ) );
				// Customer data longer than 500 characters is cut to its first 500. Null is left
				// as null and bound as is.
				if ( customerData != null && customerData.Length > 500 )
				{
					customerData = customerData.Substring( 0, 500 );
				}
				databaseAccessor.AddInParameter( dbCommand, "@CustomerData", DbType.String, customerData );

				// Only the live JOB table is updated here. An archived job therefore raises
				// JobDoesNotExist, and it does so as a system error, not a user error.
				if ( databaseAccessor.ExecuteNonQuery( dbCommand ) == 0 )
				{
					throw ExceptionHandler.CreateSystemException( ErrorCode.JobDoesNotExist, null );
				}
			}
			catch ( DbException exception )
			{
				throw ExceptionHandler.CreateSystemException( ErrorCode.DataAccessException, exception );
			}
		}

		/// <summary>
		/// This method updates the status of the ojb
		/// </summary>
		/// <param name="jobIdentity">The unique identification information for the job</param>
		/// <param name="jobStatus">One of the JOB_STSTUS values from FINISHED_JOB table</param>
		public void ChangeStatusTo( JobIdentity jobIdentity, short jobStatus )
		{
			//Validations
			ArgumentValidator.ValidateForNotNull( "job", jobIdentity );
						
			try
			{
				string sqlString = string.Empty;
				
				DatabaseAccessor databaseAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.JobServer );
				sqlString = "UPDATE JOB SET JOB_STATUS = @JobStatus" + " WHERE JOB_ID = @jobId";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand( sqlString );
				// The short value is written without checking it against the JobStatus enum. The
				// caller must pass a valid status code.
				databaseAccessor.AddInParameter( dbCommand, "@JobStatus", DbType.Int16, jobStatus);
				databaseAccessor.AddInParameter(dbCommand, "@JOBId", DbType.Binary, BinaryConverter.ConvertStringToByte( jobIdentity.Id ) );

				// Zero rows means no live job matched the id, which is reported as
				// ErrKeyAttrNotFound.
				if ( databaseAccessor.ExecuteNonQuery( dbCommand ) == 0 )
				{
					throw ExceptionHandler.CreateUserException( ErrorCode.ErrKeyAttrNotFound, null );
				}				
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException( ErrorCode.DataAccessException, exception );
			}
		}

		/// <summary>
		/// This method updates actual finish time of a milestone
		/// </summary>
		/// <param name="jobId">Job Id of the Job whose actual finish time needs to be updated</param>
		/// <param name="milestone">Milestone of the Job whose actual finish time needs to be updated</param>
		/// <param name="actualDate">The updated actual finish time of the milestone</param>
		/// <param name="getScopeFromDatabase"> This parameter is used to get the scope of the milestone while updatig it's actual finish time. If <c>FALSE</c> the net parameter is used to get the scope</param>
		/// <param name="scope">The scope of the milestone which is considered while updating the actual finish time</param>
		public void ModifyMilestoneActualDate( string jobId,  string milestone, string resourceId, DateTime? actualDate, bool getScopeFromDatabase, short scope )
		{
			try
			{
				//Validations
				ArgumentValidator.ValidateStringForNotNullOrEmpty( "JobId", jobId );
				ArgumentValidator.ValidateStringForNotNullOrEmpty( "milestone", milestone );
				// A fresh identity and summary carry the id, the milestone name and the chosen
				// scope into InternalUpdateMilestone.
				JobIdentity jobIdentity = new JobIdentity();
				jobIdentity.Id = jobId;
				
				MilestoneSummary summary = new MilestoneSummary();
				summary.Identity.Name = milestone;
				
				// When getScopeFromDatabase is true, the scope argument is ignored and the job's
				// stored milestone scope is used instead.
				if ( getScopeFromDatabase)
				{
					//Get the milestone scope from database
					summary.Scope = this.InternalGetMileStoneScope( jobId );
				}
				else
				{
					//Use the milestone scope passed from client
					summary.Scope = scope;
				}
				//Modify the identified milestone.
				InternalUpdateMilestone( jobIdentity, summary, resourceId, actualDate, true );
			}
			catch ( DbException exception )
			{
				throw ExceptionHandler.CreateSystemException( ErrorCode.DataAccessException, exception );
			}
		}

		/// <summary>
		/// This method updates target finish time of a milestone
		/// </summary>
		/// <param name="jobId">Job Id of the Job whose target finish time needs to be updated</param>
		/// <param name="milestone">Milestone of the Job whose target finish time needs to be updated</param>
		/// <param name="targetFinishTime">The updated target finish time of the milestone</param>
		public void ModifyMilestone( string jobId, string milestone, DateTime targetFinishTime )
		{
			try
			{
				//Validations
				ArgumentValidator.ValidateStringForNotNullOrEmpty( "JobId", jobId );
				ArgumentValidator.ValidateStringForNotNullOrEmpty( "milestone", milestone );

				// Both names are validated before the target time is written. Provider errors are
				// rewrapped the same way as in the other methods.
				this.UpdateMilestoneTargetTime( jobId, milestone, targetFinishTime );

			}
			catch ( DbException exception )
			{
				throw ExceptionHandler.CreateSystemException( ErrorCode.DataAccessException, exception );
			}
		}

		/// <summary>
		/// This method prepares the reset of the dependency include flags of the job history
		/// </summary>
		/// <param name="jobIdentity">The job for which the dependent counts have to be reset</param>
		public void ResetDependentCounts(JobIdentity jobIdentity )
		{
			//Validations
			ArgumentValidator.ValidateForNotNull( "job", jobIdentity );
		
			try
			{
				string sqlString = string.Empty;
				
				DatabaseAccessor databaseAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.JobServer );
				sqlString = "UPDATE JOB_HISTORY SET DEPENDENCY_INCLUDE = @dependencyInclude " +
							"WHERE JOB_ID = @jobId";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand( sqlString );
				databaseAccessor.AddInParameter( dbCommand, "@dependencyInclude", DbType.Int16, 0 );
				databaseAccessor.AddInParameter(dbCommand, "@JOBId", DbType.Binary, BinaryConverter.ConvertStringToByte( jobIdentity.Id ) );
				databaseAccessor.ExecuteNonQuery( dbCommand );
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException( ErrorCode.DataAccessException, exception );
			}
		}

        /// <summary>
        /// Server passes known embedded processCount list to this method to reset dependent
        /// </summary>
        /// <param name="jobIdentity"></param>
        /// <param name="embeddedProcessCountList"></param>
        public void ResetDependentCountsUsingEPList( JobIdentity jobIdentity, List<short> embeddedProcessCountList )
        {
            //Validations
            ArgumentValidator.ValidateForNotNull( "job", jobIdentity );

            try
            {
                string sqlString = string.Empty;

                DatabaseAccessor databaseAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.JobServer );
                // A null list does nothing. An empty list also runs no statement.
                if ( embeddedProcessCountList != null )
                {
                    // One UPDATE runs per embedded process count, each in its own command. A
                    // duplicate count just clears the same rows again.
                    foreach ( short embeddedProcessCount in embeddedProcessCountList )
                    {
                        sqlString = @"UPDATE JOB_HISTORY SET DEPENDENCY_INCLUDE = @dependencyInclude
								 WHERE JOB_ID = @jobId AND EMBEDDED_PROCESS_COUNT = @embeddedProcesCount";

                        DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand( sqlString );
                        databaseAccessor.AddInParameter( dbCommand, "@dependencyInclude", DbType.Int16, 0 );
                        databaseAccessor.AddInParameter( dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte( jobIdentity.Id ) );
                        databaseAccessor.AddInParameter( dbCommand, "@embeddedProcesCount", DbType.Int16, embeddedProcessCount );
                        // The row count is ignored, so a count that matches no history row is not
                        // an error.
                        databaseAccessor.ExecuteNonQuery( dbCommand );
                    }
                }
            }
            catch ( DbException exception )
            {
                throw ExceptionHandler.CreateSystemException( ErrorCode.DataAccessException, exception );
            }
        }


		/// <summary>
		/// This method updates the priority of the activity in the database
		/// </summary>
		/// <param name="jobActivityIdentity">The activity that needs to be updated</param>
		/// <param name="activityPriority">The priority of the activity that needs to be updated in the database</param>
		public void UpdateActivityPriority( JobActivityIdentity jobActivityIdentity, short activityPriority )
		{
			//Validations
			ArgumentValidator.ValidateForNotNull( "jobActivityIdentity", jobActivityIdentity );
			ArgumentValidator.ValidateStringForNotNullOrEmpty( "JobId", jobActivityIdentity.JobId );
			// NodeId and EmbeddedProcessCount must not be negative. Zero is accepted.
			ArgumentValidator.ValidateNumberForNegative( "NodeId", jobActivityIdentity.NodeId );
			ArgumentValidator.ValidateNumberForNegative( "EmbeddedProcessCount", jobActivityIdentity.EmbeddedProcessCount );

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.JobServer );
				string sqlString = @"UPDATE LIVE_ACTIVITY SET PRIORITY = @priority WHERE  JOB_ID = @jobId AND
							EMBEDDED_PROCESS_COUNT = @embeddedProcesCount AND
							NODE_ID = @nodeId";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand( sqlString );

				databaseAccessor.AddInParameter( dbCommand, "@priority", DbType.Int16, activityPriority );
				databaseAccessor.AddInParameter( dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte( jobActivityIdentity.JobId ) );

				databaseAccessor.AddInParameter( dbCommand, "@embeddedProcesCount", DbType.Int16, jobActivityIdentity.EmbeddedProcessCount );
				databaseAccessor.AddInParameter( dbCommand, "@nodeId", DbType.Int16, jobActivityIdentity.NodeId );

				// No matching live activity leads to the ErrActivityTimerNotSet user error.
				if ( databaseAccessor.ExecuteNonQuery( dbCommand ) <= 0 )
				{
					throw ExceptionHandler.CreateUserException( ErrorCode.ErrActivityTimerNotSet, null );
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException( ErrorCode.DataAccessException, exception );
			}
		}


		/// <summary>
		/// This method changes the status of all activities to the new status for a specific job and specific new status
		/// It also sets the previous status to what the current status was
		/// </summary>
		/// <param name="jobFilter">The unique identification information for the job</param>
		/// <param name="activityStatus">New status of activitites in the job</param>
		public void ChangeStatusOfActivitiesInJob(JobFilter jobFilter, LiveActivityStatus activityStatus)
		{
			// activityStatus is checked for null as well, although LiveActivityStatus is bound as
			// an Int16 value.
			ArgumentValidator.ValidateForNotNull( "job", jobFilter );
			ArgumentValidator.ValidateForNotNull( "activityStatus", activityStatus );
			
			try
			{
				string sqlString = string.Empty;
				
				DatabaseAccessor databaseAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.JobServer );
				// PREVIOUS_STATUS takes the old ACTIVITY_STATUS in the same statement, so the
				// prior value is kept before it is overwritten. Every activity of the job is also
				// stamped with this server's machine id.
				sqlString = @"UPDATE LIVE_ACTIVITY SET PREVIOUS_STATUS = ACTIVITY_STATUS,
								ACTIVITY_STATUS = @jobStatus,
								MACHINE_ID = @machineId WHERE
								JOB_ID = @jobId";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand( sqlString );
				databaseAccessor.AddInParameter( dbCommand, "@JobStatus", DbType.Int16, activityStatus );
				databaseAccessor.AddInParameter(dbCommand, "@JOBId", DbType.Binary, BinaryConverter.ConvertStringToByte( jobFilter.Id) );
				databaseAccessor.AddInParameter( dbCommand, "@machineId", DbType.Int16, GlobalSettings.MachineId );

				// A job with no live activities raises ErrKeyAttrNotFound.
				if ( databaseAccessor.ExecuteNonQuery( dbCommand ) == 0 )
				{
					throw ExceptionHandler.CreateUserException( ErrorCode.ErrKeyAttrNotFound, null );
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException( ErrorCode.DataAccessException, exception );
			}

		}

		/// <summary>
		/// This method updates the job cost in the Job Table
		/// </summary>
		/// <param name="jobIdentity">Identification Details of the Job</param>
		/// <param name="cost">Cost of Activity</param>
		/// <param name="raiseException">If true, can raise exception</param>
		public void UpdateJobCost( JobIdentity jobIdentity, double cost, bool raiseException )
		{
			//Validations
			ArgumentValidator.ValidateForNotNull( "jobIdentity", jobIdentity );
			ArgumentValidator.ValidateStringForNotNullOrEmpty( "jobId", jobIdentity.Id );

			try
			{
				// The cost is added to SPEND_SO_FAR, not assigned. For example, a stored 12.5 plus
				// a cost of 3 becomes 15.5. Zero is allowed and leaves the total unchanged.
				if (cost >= 0)
				{
					string sqlString = string.Empty;
					
					DatabaseAccessor databaseAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.JobServer );
					sqlString = "UPDATE JOB SET SPEND_SO_FAR = (SPEND_SO_FAR + @JOBCOST) WHERE JOB_ID = @JOBID";

					DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand( sqlString );
					databaseAccessor.AddInParameter( dbCommand, "@JOBCOST", DbType.Double, cost );
					databaseAccessor.AddInParameter(dbCommand, "@JOBID", DbType.Binary, BinaryConverter.ConvertStringToByte( jobIdentity.Id ) );

					// The non-short-circuit & means the UPDATE always runs. raiseException only
					// decides whether a zero row count throws.
					if (databaseAccessor.ExecuteNonQuery( dbCommand ) == 0 & raiseException)
					{
						throw ExceptionHandler.CreateUserException( ErrorCode.JobDoesNotExist, null );
					}
				}
				else if(raiseException)
				{
					throw ExceptionHandler.CreateUserException( ErrorCode.ErrActivityCostZeroBad, null );
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException( ErrorCode.DataAccessException, exception );
			}
		}

		/// <summary>
		/// This method inserts a milestone into LIVE_MILESTONE table. If LIVE_MILESTONE table doesn't have a record for the particular
		/// milestone then an insert query is fired to insert the record into the database.
		/// </summary>
		/// <param name="jobIdentity">The Job whose milestones need to be fetched</param>
		/// <param name="milestone">Identification Details for the milestone</param>
		/// <param name="resourceId">Resource's Id whose actual start time  and milestone target should be updated</param>
		public void UpdateMilestone( JobIdentity jobIdentity, MilestoneSummary milestone, string resourceId )
		{
			//Validations
			ArgumentValidator.ValidateForNotNull( "job", jobIdentity );
			ArgumentValidator.ValidateForNotNull( "milestone", milestone );
			try
			{
				//ActualStart is never NULL so use this as default
				DateTime? actualDate = DateTime.Now;
				// The same internal path as ModifyMilestoneActualDate is used, with the final flag
				// set to true.
				this.InternalUpdateMilestone( jobIdentity, milestone, resourceId, actualDate, true );
				
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException( ErrorCode.DataAccessException, exception );
			}
			
		}

	}
}
