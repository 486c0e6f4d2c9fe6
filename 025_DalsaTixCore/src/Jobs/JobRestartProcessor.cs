using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.EmbeddedProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.Variables;
using System.Data.SqlClient;
namespace DalsaTix.Core.Jobs
{
    /// <summary>
    /// This class takes care of re starting a node, by ensuring that the original entries are removed and new 
    /// entries are created in the database.
    /// </summary>
    public partial class JobRestartProcessor
    {
        /// <summary>
        /// Confirms and restarts a job if the job can be restarted.
        /// </summary>
        /// <param name="job"></param>
        /// <param name="jobRestartInput"></param>
        /// <returns></returns>
        /// <exception cref="DalsaTix.Common.ErrorHandling.ExceptionHandler"></exception>
        public JobRestartInfo ConfirmAndRestartJob(Job job, JobRestartInput jobRestartInput)
        {
            ArgumentValidator.ValidateForNotNull("job", job); 
            ArgumentValidator.ValidateForNotNull("restartJob", jobRestartInput);
            // Check whether we can restart the node.
            JobProcessor jobProcessor = new JobProcessor();
            JobWriter jobWriter = new JobWriter();
            JobRestartInfo confirmedRestartJobInfo = ConfirmToRestart(job, jobRestartInput);
            job.ProcessIdentity = confirmedRestartJobInfo.ProcessIdentity;
             
            // Floating roles are written to the live role table only when they are not already
            // there and the role list is present. Without this, roles that were added when the job
            // was resumed from its completed state would be missing when tasks are assigned again.
            if (   job.AreArchivedRoleMovedToLiveDB == false
                && job.HasFloatingRoles
                && job.Roles != null)
            {
                JobRoleCollection jobRoles = new JobRoleCollection();
                jobRoles.PopulateJobRoles(job.VariableOwnerId, job.Roles); 
                jobWriter.AddJobRoles(jobRoles, false, job.Creator, false, false);
                
            } 
 
            // This must run before the restart node is created. It rewrites the embedded process
            // list, resets dependent counts, writes history and deletes executed activities, and
            // RestartAt needs the resulting collection.
            EmbeddedProcessCollection epList = PrepareForRestart(job, confirmedRestartJobInfo, jobRestartInput);
               
            // A restart at a node (every type but RestartAfter, a case restart and a restart at the start node, -1 or named) makes
            // the node's activity and leaves the job Active; for the others Activities is left unset and the job is evaluated.
            if (confirmedRestartJobInfo.NodeType != NodeType.Start && jobRestartInput.RestartType != RestartType.RestartAfter && jobRestartInput.RestartType != RestartType.RestartCase)
            {
                jobWriter.ChangeStatusTo(job.JobIdentity, (short)JobStatus.Active);
                ProcessSummary processSummary = new ProcessSummary(confirmedRestartJobInfo.ProcessIdentity);
                SkinIdentity skinIdentity = null;
                if (!string.IsNullOrEmpty(job.SkinId))
                {
                    skinIdentity = new SkinIdentity(); 
                    skinIdentity.Id = job.SkinId; 
                }

                Node restartFromNode = NodeFactory.CreateNode(confirmedRestartJobInfo.NodeType, processSummary, skinIdentity);
                // The node id and the embedded process count come from the request and the
                // confirmed info, not from the factory. This places the restarted task at the
                // right nesting level. For example, a job with 2 embedded processes that is
                // restarted inside one newly added process evaluates at count 3.
                restartFromNode.Identity.Id = jobRestartInput.NodeId;
                restartFromNode.Process.Identity.Name = confirmedRestartJobInfo.ProcessIdentity.Name;
                restartFromNode.EmbeddedProcessCount = confirmedRestartJobInfo.EvaluationEmbeddedProcessCount;

                confirmedRestartJobInfo.Activities = jobProcessor.RestartAt(job, restartFromNode, epList, confirmedRestartJobInfo.DocumentCount, confirmedRestartJobInfo.PageCount);
            }

            // A node id of -1 means the restart has no specific node and begins at the start node.
            // ConfirmToRestart also maps -1 to NodeType.Start.
            if (jobRestartInput.NodeId == -1)
            {
                confirmedRestartJobInfo.RestartJobFromBeginning = true;
            }

            // This runs after the old activities have been deleted, so it only affects faulted
            // activities that are still stored for the job, such as those outside the cleared
            // embedded processes in a sub job restart.
            if (jobRestartInput.JobStatus == JobStatus.Faulted)
            {
                // No specific restart node has been specified; update all the faulted activities to
                // none faulted.
                jobWriter.ChangeStatusOfActivitiesInJobFromTo(job.JobIdentity, LiveActivityStatus.Faulted, LiveActivityStatus.Pending);
            }

            return confirmedRestartJobInfo;
        }


        #region Private Methods
        /// <summary>
        /// Get the process Id, Version and Information about the sub job if present.
        /// </summary>
        /// <param name="jobId"></param>
        /// <param name="subJobId"></param>
        /// <returns></returns>
        private JobRestartInfo GetRestartProcessIdAndVersion(string jobId, string subJobId, JobRestartInput input)
        {
            JobRestartInfo restartJobInfo = new JobRestartInfo();
            JobWriter jobWriter = new JobWriter();
            JobSummary jobInformation = jobWriter.GetJobInformation(jobId);
            if (!string.IsNullOrEmpty(subJobId))
            {

                // The sub job is looked up under the root job, because sub jobs are recorded
                // against the root and not against the immediate parent.
                SubJobInfo subJobInfo = jobWriter.GetSubJobInfo(jobInformation.RootJobId, subJobId);
                if (subJobInfo.IsFound)
                {
                    restartJobInfo.SubJobActive = subJobInfo.IsActive;
                    restartJobInfo.SubJobEmbeddedProcessCount = subJobInfo.EmbeddedProcessCount;

                    // is the sub job currently active, only if the sub job is active should we bother about the sub job eps.
                    if (subJobInfo.EmbeddedProcessCount== input.ActivityEmbeddedProcessCount )
                    {
                        input.EmbeddedProcessIdentityCollection.Clear();
                        
                        restartJobInfo.ProcessIdentity = subJobInfo.ProcessIdentity;
                        restartJobInfo.CurrentEmbeddedProcessCount = jobInformation.EmbeddedProcessCount;
                        restartJobInfo.EvaluationEmbeddedProcessCount = subJobInfo.EmbeddedProcessCount;
                    }
                }
            }

            // The last entry in the list is the innermost process, so its id and version identify
            // the process the restart runs in.
            if (input.EmbeddedProcessIdentityCollection != null && input.EmbeddedProcessIdentityCollection.Count > 0)
            {

                // the eps will contain the latest details of the process identity.
                restartJobInfo.ProcessIdentity.Id = input.EmbeddedProcessIdentityCollection[input.EmbeddedProcessIdentityCollection.Count - 1].ProcessId;
                restartJobInfo.ProcessIdentity.Version = input.EmbeddedProcessIdentityCollection[input.EmbeddedProcessIdentityCollection.Count - 1].Version;

                // evaluation count is job count + nuber of eps being added to the job.
                restartJobInfo.CurrentEmbeddedProcessCount = jobInformation.EmbeddedProcessCount;
                // Example: a job that already has 3 embedded processes, restarted with 2 requested
                // processes, evaluates at count 5. The cast to short assumes the total stays
                // within the short range.
                restartJobInfo.EvaluationEmbeddedProcessCount = (short)(restartJobInfo.CurrentEmbeddedProcessCount + input.EmbeddedProcessIdentityCollection.Count );
            }
            else if (string.IsNullOrEmpty(subJobId))
            {
                restartJobInfo.ProcessIdentity.Id = jobInformation.ParentProcessId;
                restartJobInfo.ProcessIdentity.Version = jobInformation.ParentProcessVersion;
                restartJobInfo.ProcessIdentity.Name = jobInformation.ProcessName; 
                restartJobInfo.EvaluationEmbeddedProcessCount = 0;
                restartJobInfo.CurrentEmbeddedProcessCount = 0;
            } 

            // The name is filled in only when an id is known and no name has been set yet. This
            // happens in the embedded process and sub job paths, which set only the id and
            // version.
            if (!string.IsNullOrWhiteSpace(restartJobInfo.ProcessIdentity.Id) &&
                string.IsNullOrWhiteSpace(restartJobInfo.ProcessIdentity.Name))
            {
                ProcessReader processReader = new ProcessReader();
                restartJobInfo.ProcessIdentity.Name = processReader.GetLatestProcessNameForId(restartJobInfo.ProcessIdentity);
            }

            return restartJobInfo;
        }

        /// <summary>
        /// Confirms that the job can be restarted.
        /// </summary>
        /// <param name="job"></param>
        /// <param name="restartInput"></param>
        /// <returns></returns>
        /// <exception cref="DalsaTix.Common.ErrorHandling.ExceptionHandler"></exception>
        private JobRestartInfo ConfirmToRestart(Job job, JobRestartInput restartInput)
        {
            // validate if the restartNode can be null.
            ArgumentValidator.ValidateForNotNull("restartJob", restartInput);

            // Confirm that there are no active activities for the current job.
            CheckForActiveActivities(job.JobIdentity);

            JobRestartInfo restartJobInfo = GetRestartProcessIdAndVersion(job.Id, job.SubJobId, restartInput);

            // If the sub job was not found, SubJobActive keeps its default value. In that case a
            // job with a sub job id is rejected here as well.
            if (!restartJobInfo.SubJobActive && !string.IsNullOrEmpty(job.SubJobId))
            {
                // Not a valid restart process, as the sub job the activity is in is not active.
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidRestartProcessSubJobItNotActive, null);
            }

            // Reanalysis details for a job are needed when the job has already been finished or it's being suspended.
            ProcessReader processReader = new ProcessReader();
            // including FORCECLOSED state to let the exec checkpoint information be deleted from JobExecutionCheckpoint table.
            bool includeFloatingRolesAndSuspendedSettings = job.Status == JobStatus.Completed || job.Status == JobStatus.Finished
                                                           || (job.JobType == JobType.Workitem && job.Status == JobStatus.ForceClosed);
            // The analytics and archive settings come from the restart process version. The
            // floating role and suspension settings are only fetched for finished, completed or
            // force-closed work item jobs.
            ProcessData mapSTAndTXSettings = processReader.GetMapSTAndTXSettingsUsingVersion(restartJobInfo.ProcessIdentity, false, 
                includeFloatingRolesAndSuspendedSettings);

            job.IncludeInAnalytics = mapSTAndTXSettings.IncludeInAnalytics;
            job.ArchiveFinishedJob = Convert.ToInt16(mapSTAndTXSettings.ArchiveFinishedJobs );

            // When the job needs to be resumed, the roles must be updated to include floating usages
            if (includeFloatingRolesAndSuspendedSettings && mapSTAndTXSettings.HasFloatingRoles)
            {
                job.HasFloatingRoles = mapSTAndTXSettings.HasFloatingRoles;
                job.Roles = mapSTAndTXSettings.Roles;
            }

            // get the node type for the restart node.
            restartJobInfo.NodeType = NodeType.Start;
            // The node type must be known before the checks below. Task-only restarts need a task
            // node, while full restarts cannot start at an embedded process, a parallel node or a
            // dependant node.
            if (restartInput.NodeId != -1)
            {
                restartJobInfo.NodeType = processReader.GetNodeType(restartJobInfo.ProcessIdentity, restartInput.NodeId);
            }

            if (restartInput.RestartType == RestartType.TaskOnly)
            {
                // For task only restart, the node has to be a task.
                if (! Node.IsTask(new Node{Identity = {NodeType = restartJobInfo.NodeType}}))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.RestartNodeShouldBeATask, null);
                }
            }
            else
            {
                // For whole process restart the node cannot be an embedded process, a parallel node or a dependant node.
                if (restartJobInfo.NodeType == NodeType.ProcessWeb)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidRestartNodeWithinEmbeddedProcess, null);
                }

                if (restartJobInfo.NodeType == NodeType.Parallel)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidRestartWithinParallelDependant, null);
                }
                if (processReader.IsNodeADependant(restartJobInfo.ProcessIdentity, restartInput.NodeId))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotRestartFromDependantNode, null);
                }
            }

            // Wake up the job if it's waiting; this could be at the start task or at some other node in the process.
            if (job.Status == JobStatus.Completed
                || job.Status == JobStatus.Finished
                || job.Status == JobStatus.Waiting
                || job.Status == JobStatus.Suspended)
            {
                // A job that is completed, finished, waiting or suspended has its active worker
                // task processed before the restart, so that the job can be picked up again.
                WorkerTaskProcessor.ProcessActiveWorkerTaskForJob(job.Id, job.Status); 
            }
            
            return restartJobInfo;
        }


        
        private EmbeddedProcessCollection GetEmbeddedProcesses(string jobId)
        {
          
            EmbeddedProcessCollection addedEps = new EmbeddedProcessCollection();
            EmbeddedProcessCollection embeddedProcesses = new EmbeddedProcessCollection();
            addedEps.JobId = jobId;
            addedEps.EmbeddedProcessCount = 0;
            // The data is read for the whole job at count 0, and top-level entries are included.
            // This lets the caller search by sub job id across every level.
            addedEps.GetData();
            addedEps.PopulateEmbeddedProcesses(EmbeddedProcessSearchOption.IncludeTopLevel, embeddedProcesses);
            return embeddedProcesses;
        }


        /// <summary>
        /// Records the restart in the job's history: the node the job restarts at (or after), in
        /// the process and embedded process count it is evaluated in, by the resource restarting it.
        /// </summary>
        private static void WriteRestartJobHistory(Job job, JobRestartInfo restartJobInfo, JobRestartInput jobRestartInput)
        {
            JobHistory jobHistory = new JobHistory(
                new JobNodeIdentity { JobId = job.Id, NodeId = jobRestartInput.NodeId, EmbeddedProcessCount = restartJobInfo.EvaluationEmbeddedProcessCount },
                restartJobInfo.ProcessIdentity,
                jobRestartInput.RestartType == RestartType.RestartAfter ? JobHistoryStatus.RestartAfter : JobHistoryStatus.RestartAt,
                job.ResourceIdentity);
            jobHistory.SubJobId = job.SubJobId;
            jobHistory.SetTime = DateTime.Now;
            jobHistory.MachineName = Environment.MachineName;

            using (TransactionScope scope = DalsaTix.Common.Database.TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().AddRestartJobHistory(jobHistory);
                scope.Complete();
            }
        }


        /// <summary>
        /// Prepare for restart.
        /// </summary>
        private EmbeddedProcessCollection PrepareForRestart(Job job,
            JobRestartInfo restartJobInfo,
            JobRestartInput jobRestartInput)
        {
            
            EmbeddedProcessCollection embeddedProcesses = null ;
            List<short> processesToBeDeleted = new List<short>(); 
             // For a sub job restart, the sub job's own embedded process and all of its children
             // are kept in the returned list. Only the children's counts are queued for deletion,
             // and the sub job's own count is added later, only for the dependent count reset.
             if (!string.IsNullOrEmpty(job.SubJobId))
            {
                // This assumes that the sub job has a matching embedded process entry; no null
                // check is done before it is used.
                EmbeddedProcess subJobEmbeddedProcess = GetEmbeddedProcesses(job.Id).FindUsingSubJobId(job.SubJobId);
                EmbeddedProcessCollection childProcessCollection = new EmbeddedProcessCollection();
                subJobEmbeddedProcess.EmbeddedProcessCollection.PopulateEmbeddedProcesses(EmbeddedProcessSearchOption.IncludeTopLevel, childProcessCollection);

                embeddedProcesses = new EmbeddedProcessCollection();
                embeddedProcesses.Add(subJobEmbeddedProcess);
                embeddedProcesses.AddRange(childProcessCollection);

                if (childProcessCollection != null && childProcessCollection.Count > 0)
                {
                    foreach (EmbeddedProcess eachChild in childProcessCollection)
                    {
                        processesToBeDeleted.Add(eachChild.EmbeddedProcessCount);
                    }
                }
            }

            // The embedded process rows are rewritten before the dependent counts are reset, so
            // that the reset sees the final count for each process.
            embeddedProcesses = WriteEmbeddedProcessList(job, restartJobInfo, jobRestartInput, embeddedProcesses, processesToBeDeleted);
             
            JobWriter jobWriter = new JobWriter();


            // At this point, we have successfully written the eps for the job. Now clear the dependent processes information
            // so that if the logic aside to be post eps has taken place, the exact count for the process is identified.

            if (!string.IsNullOrEmpty(job.SubJobId))
            {
                // we have to handle to depedent resets after adding the eps.
                processesToBeDeleted.Add(restartJobInfo.SubJobEmbeddedProcessCount);
                jobWriter.ResetDependentCountsUsingEPList(job.JobIdentity, processesToBeDeleted); 
                
            }
            else
            {
                jobWriter.ResetDependentCounts(job.JobIdentity);
            }

            WriteRestartJobHistory(job, restartJobInfo, jobRestartInput);

            // when a task is restarted from the sub job, we cannot delete the execution information for the sub job
            // as this is required to track the sub job levels where the restart has taken place.
            if (string.IsNullOrEmpty(job.SubJobId))
            {
                jobWriter.DeleteAllActivitiesFromJob(job.Id);
            }
            else
            {
                // we have to delete all the executed information .
                jobWriter.DeleteActivitiesFromJobUsingEPList(job.Id, processesToBeDeleted);
                
            }
            return embeddedProcesses;

        }

        /// <summary>
        /// Deletes the old restart process entries for the job and inserts new restart entries.
        /// </summary>
        private EmbeddedProcessCollection WriteEmbeddedProcessList(Job job,
            JobRestartInfo restartInfo, 
            JobRestartInput jobRestartInput,
            EmbeddedProcessCollection embeddedProcesses,
            List<short> processesToBeDeleted)
        {
            JobWriter jobWriter = new JobWriter();
            bool addedJobVariables = false;

            // Variables belong to the job by default. For a sub job restart they are switched to
            // the sub job, and this owner id is also used by AddJobRoles and the parent lookup
            // below.
            job.VariableOwnerId = job.JobIdentity.Id;
            bool jobProcessCountChanged = false;
            EmbeddedProcessCollection epCollecionToBeSaved = new EmbeddedProcessCollection();

            if (embeddedProcesses != null && embeddedProcesses.Count > 0)
            {
                epCollecionToBeSaved.AddRange(embeddedProcesses); 
            }
            // if we have a restart at the sub job, then the execution variable owner id should be for the sub job .
            // else we need to set up the execution information for the job.
            if (!string.IsNullOrEmpty(job.SubJobId))
            {
                job.VariableOwnerId = job.SubJobId;
            }

            // For a top-level restart with nothing queued for deletion, all embedded process rows
            // for the job are removed before new ones are added.
            if ((processesToBeDeleted == null || processesToBeDeleted.Count == 0) && string.IsNullOrEmpty(job.SubJobId))
            {
                jobWriter.DeleteEmbeddedProcess(job.Id);
            }
 
            if (processesToBeDeleted != null && processesToBeDeleted.Count > 0 && embeddedProcesses != null)
            {
                addedJobVariables = true;
                foreach (short epCount in processesToBeDeleted)
                {
                    embeddedProcesses.DeleteProcess(epCount, job.Id);
                }
            }
            // Determine how many processes embedded
            
            job.EmbeddedProcessCount = restartInfo.CurrentEmbeddedProcessCount;
            // The first new process is attached under the sub job's count, or at the top level
            // when the count is 0. Each later process is nested under the one added before it,
            // through the count set at the end of the loop.
            short embeddedProcessCount = restartInfo.SubJobEmbeddedProcessCount;
            
            if (jobRestartInput.EmbeddedProcessIdentityCollection != null && jobRestartInput.EmbeddedProcessIdentityCollection.Count > 0)
            {
                addedJobVariables = true;
                jobProcessCountChanged = true;
                foreach (ProcessActivityIdentity restartProcessActivityIdentity in jobRestartInput.EmbeddedProcessIdentityCollection)
                {
                    // The count is increased before the entry is built, so the new processes get
                    // consecutive counts after the current count. Example: with a current count of
                    // 3, the new processes become 4 and 5.
                    job.EmbeddedProcessCount++;
                    string skinId = restartProcessActivityIdentity.SkinId;
                    // When no skin is given, the skin falls back to the job's skin or the parent
                    // job's skin. The process name is looked up when it is missing.
                    if (string.IsNullOrEmpty(restartProcessActivityIdentity.SkinId))
                    {
                        if (string.IsNullOrEmpty(restartProcessActivityIdentity.ProcessName))
                        {
                            // for a sub job, we do not know which sub job, which skin and everything else.
                            // can we use the information from the parent job, as this information is not stored anywhere else.
                            if (string.IsNullOrEmpty(job.SubJobId))
                            {
                                ProcessReader processReader = new ProcessReader();
                                ProcessIdentity processIdentity = new ProcessIdentity();
                                processIdentity.Id = restartProcessActivityIdentity.ProcessId;
                                processIdentity.Version = restartProcessActivityIdentity.Version;
                                restartProcessActivityIdentity.ProcessName = processReader.GetProcessNameForIdAndVersion(processIdentity);
                                skinId = job.SkinId;

                            }
                            else
                            {
                                JobSummary parentJob = jobWriter.GetJobInformation(job.VariableOwnerId);
                                if (parentJob != null)
                                {
                                    restartProcessActivityIdentity.ProcessName = parentJob.ProcessName;
                                    skinId = parentJob.SkinId;
                                }
                            }
                        }
                        else
                        {
                            skinId = job.SkinId;
                        }
                    }

                    EmbeddedProcess embeddedProcess = new EmbeddedProcess(job.EmbeddedProcessCount,
                                                                           restartProcessActivityIdentity.NodeId,
                                                                           restartProcessActivityIdentity.Version,
                                                                           restartProcessActivityIdentity.ProcessId,
                                                                           restartProcessActivityIdentity.ProcessName,
                                                                           skinId,
                                                                           EmbeddedProcessStatus.EmbeddedProcessActive,
                                                                           JobVariableChangeControl.Variable,
                                                                           string.Empty, string.Empty, true);
                    if (embeddedProcessCount != 0)
                    {
                        epCollecionToBeSaved.AddItem(embeddedProcess, embeddedProcessCount);
                    }
                    else
                    {
                        epCollecionToBeSaved.Add(embeddedProcess);
                    }

                    
                    // now we need to add the variables of the new process. 
                    JobVariableProcessor jobVarProcessor = new JobVariableProcessor();
                    bool refreshlocalVariables = false;
                    // Variables from the new process are added to the job's internal list. Later
                    // they are stored under VariableOwnerId with the Variable change type.
                    ProcessIdentity newProcessIdentity = new ProcessIdentity();
                    newProcessIdentity.Id = restartProcessActivityIdentity.ProcessId;
                    newProcessIdentity.Version = restartProcessActivityIdentity.Version;
                    newProcessIdentity.Name = restartProcessActivityIdentity.ProcessName;
                    jobVarProcessor.AddNewProcessVariablesToInternalVariableList(job,
                                                                                    newProcessIdentity,
                                                                                    refreshlocalVariables,
                                                                                    null);
                    embeddedProcessCount = job.EmbeddedProcessCount;
                }

            }

            // Entries are saved only when something changed, either because processes were deleted
            // or because new ones were added. Otherwise the collection is returned without being
            // saved.
            if (addedJobVariables)
            {
                
                // add new eps entries if any.
                epCollecionToBeSaved.PersistEmbeddedProcesses(job.Id);
                // if the job count has changed, update the job.
                if (jobProcessCountChanged)
                {
                    // The job's embedded process count in the database is updated only when new
                    // processes were added, because only then has job.EmbeddedProcessCount
                    // increased.
                    jobWriter.UpdateEmbeddedProcessCount(job.JobIdentity);
                    
                    JobVariableCollection jobVariables = job.JobVariables.RetrieveVariablesOfChangeStatusType(job.VariableOwnerId, JobVariableChangeControl.Variable, false);
                    if (jobVariables != null && jobVariables.Count > 0)
                    {
                        VariableWriter variableWriter = new VariableWriter();
                        variableWriter.AddJobVariables(job.JobIdentity, jobVariables.ConvertToVariables(), true, true, false, false);
                     }
                }

            }
            return epCollecionToBeSaved;
        }

        /// <summary>
        /// Checks if there are open activities in a job. A job cannot be restarted if it has any active activities;
        /// saved activities are deleted.
        /// </summary>
        /// <param name="jobIdentity"></param>
        private void CheckForActiveActivities(JobIdentity jobIdentity)
        {
            ActivityStatusCollection statusCollection = new ActivityStatusCollection(); 
            statusCollection.Add(LiveActivityStatus.Active);
            // Suspended activities count as open in the same way as active ones.
            // RetrieveActiveAndSavedActivityCounts separates saved activities from activities that
            // block the restart.
            statusCollection.Add(LiveActivityStatus.Suspended);


            ActivityReader activityReader = new ActivityReader();
            LiveActivityCollection activeActivities = activityReader.GetActivityCountAndDetailsInJobWithStatus(jobIdentity, statusCollection, false );

            int activeActivityCount = 0;
            int savedActivityCount = 0;
            LiveActivityCollection savedActivities = new LiveActivityCollection(); 

            if (activeActivities != null && activeActivities.Count > 0)
            {
                ActivityCount activityCount = activeActivities.RetrieveActiveAndSavedActivityCounts(savedActivities);
                if (activityCount != null)
                {
                    activeActivityCount = activityCount.ActiveActivityCount;
                    savedActivityCount = activityCount.SavedActivityCount;
                }
                 
            }

            // Any activity that is truly active stops the restart before anything has been
            // changed.
            if (activeActivityCount > 0)
            {
                // Job cannot be restarted as it has active activities.
                throw ExceptionHandler.CreateUserException(ErrorCode.JobHasActiveActivitiesCannotRestart, null);
            }
            // Saved work items are deleted one at a time, and only after no active activities were
            // found.
            if (savedActivityCount > 0)
            {
                // Saved activities are removed so that the job can be restarted.
                foreach (LiveActivity savedActivity in savedActivities)
                {
                    ActivityWriter activityWriter = new ActivityWriter(); 
                    activityWriter.DeleteJobActivity(savedActivity.Identity);
                }


            }

        }

        #endregion

    }
}
