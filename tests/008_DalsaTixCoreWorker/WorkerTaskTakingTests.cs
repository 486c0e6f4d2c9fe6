/*
 * Checks what the system-task workers ask of a hosted server service: the filter they pass to
 * TakeWorkerTasks, the outstanding-OCR query, and the completion of each OCR task they take. Every
 * test sets the static server settings and a one-pool service profile, builds
 * CoreWorkerThreadPools and a worker from WorkerFactory, and runs DoWork once with a zero time
 * span. It then inspects the recorded calls. The profile is reset in finally so it does not leak
 * into other tests.
 */
using System;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Management;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Worker;
using DalsaTix.Core.Worker.Workers;
using Tests.Common;
using Xunit;

namespace Tests.CoreWorker
{
    /// <summary>
    /// The system task's worker asks the core server service for the worker tasks that the
    /// server's writers add for it: of their type, at their system level.
    /// </summary>
    public class WorkerTaskTakingTests
    {
        /// <summary>
        /// Each row pairs a system task with a task type that is written for it; the worker's
        /// TakeWorkerTasks filter must list that type.
        /// </summary>
        [Theory]
        [InlineData(WorkerTaskType.ProcessActivitiesSystemTask, WorkerTaskType.WebProcessing)] // 025 ActivityProcessor: an activity to process
        [InlineData(WorkerTaskType.CreateJobsSystemTask, WorkerTaskType.CreateJobTask)] // 025 JobWriter: jobs to create
        [InlineData(WorkerTaskType.ProcessStateActionsSystemTask, WorkerTaskType.ProcessStateActionTask)] // 017 JobCommonRepository: state actions
        [InlineData(WorkerTaskType.CloudOCRSystemTask, WorkerTaskType.OcrInput)] // 025 CloudOCRWriter: a document to recognise
        public void TheWorkerAsksForTheTasksTheWritersAdd(WorkerTaskType systemTask, WorkerTaskType written)
        {
            // This task is built only to read the SystemLevel that a written task of this type
            // carries by default, for the comparison below.
            var task = new WorkerTask { TaskType = written };
            ServerSettingsCache.UpdateItem(new ServerSettings());
            // The worker's job thread pools, as a service profile gives them: one pool for every job task.
            var pool = new JobThreadPoolSettings { Id = "1", Size = 1, WorkerTasks = string.Join(",", CoreWorkerConstants.JobWorkerTasks) };
            CoreWorkerSettings.ServiceProfile = new CoreWorkerServiceProfile { CustomJobThreadPools = new JobThreadPoolSettingsCollection { pool } };
            try
            {
                using (var server = new CoreServiceListener().Host<IServerService>("ServerService"))
                using (var threadPools = new CoreWorkerThreadPools())
                {
                    WorkerFactory.CreateTaskWorker(new WorkerTask(systemTask), threadPools).DoWork(TimeSpan.Zero, null, null);

                    // The filter is the argument at index 1 of the first TakeWorkerTasks call;
                    // index 0 is not examined.
                    var filter = (WorkerTaskFilter)server.CallsOf("TakeWorkerTasks")[0][1];
                    Assert.Contains(written, filter.TaskType);
                    // Assigning the level to object boxes it, so an unset nullable level becomes
                    // null. An unset level passes; any other level must equal the written task's
                    // level.
                    object systemLevel = filter.SystemLevel;
                    Assert.True(systemLevel == null || (bool)systemLevel == task.SystemLevel, "the worker asks for tasks of another system level");
                }
            }
            finally
            {
                CoreWorkerSettings.ServiceProfile = null;
            }
        }

        [Fact]
        public void TheCloudOcrWorkerAsksTheCoreForTheOutstandingOcrTasks()
        {
            ServerSettingsCache.UpdateItem(new ServerSettings());
            var pool = new JobThreadPoolSettings { Id = "1", Size = 1, WorkerTasks = string.Join(",", CoreWorkerConstants.JobWorkerTasks) };
            CoreWorkerSettings.ServiceProfile = new CoreWorkerServiceProfile { CustomJobThreadPools = new JobThreadPoolSettingsCollection { pool } };
            try
            {
                // TakeWorkerTasks answers with an empty collection and the outstanding count is 3,
                // so the test shows whether the count query is made even when no task is taken.
                using (var server = new CoreServiceListener().Host<IServerService>("ServerService").On("TakeWorkerTasks", a => new WorkerTaskCollection()).On("GetOutstandingOcrWorkerTasks", a => 3))
                using (var threadPools = new CoreWorkerThreadPools())
                {
                    WorkerFactory.CreateTaskWorker(new WorkerTask(WorkerTaskType.CloudOCRSystemTask), threadPools).DoWork(TimeSpan.Zero, null, null);

                    Assert.Contains("GetOutstandingOcrWorkerTasks", server.Calls.Select(c => c.Key));
                }
            }
            finally
            {
                CoreWorkerSettings.ServiceProfile = null;
            }
        }

        [Fact]
        public void TheCloudOcrWorkerCompletesEachTakenTaskWithoutConfigurationAndGoesOn()
        {
            ServerSettingsCache.UpdateItem(new ServerSettings());
            var pool = new JobThreadPoolSettings { Id = "1", Size = 1, WorkerTasks = string.Join(",", CoreWorkerConstants.JobWorkerTasks) };
            CoreWorkerSettings.ServiceProfile = new CoreWorkerServiceProfile { CustomJobThreadPools = new JobThreadPoolSettingsCollection { pool } };
            try
            {
                // Two OcrInput tasks with no configuration are handed back. Each must reach
                // CompleteWorkerTask, and the outstanding-count query must still be made.
                var taken = new WorkerTaskCollection { new WorkerTask(WorkerTaskType.OcrInput), new WorkerTask(WorkerTaskType.OcrInput) };
                using (var server = new CoreServiceListener().Host<IServerService>("ServerService").On("TakeWorkerTasks", a => taken).On("GetOutstandingOcrWorkerTasks", a => 0))
                using (var threadPools = new CoreWorkerThreadPools())
                {
                    WorkerFactory.CreateTaskWorker(new WorkerTask(WorkerTaskType.CloudOCRSystemTask), threadPools).DoWork(TimeSpan.Zero, null, null);

                    Assert.Equal(2, server.CallsOf("CompleteWorkerTask").Count);
                    Assert.Contains("GetOutstandingOcrWorkerTasks", server.Calls.Select(c => c.Key));
                }
            }
            finally
            {
                CoreWorkerSettings.ServiceProfile = null;
            }
        }
    }
}
