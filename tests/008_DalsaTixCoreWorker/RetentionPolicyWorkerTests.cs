/*
 * Checks that one run of the retention policy system task makes the worker send exactly one
 * DeleteItems call to a hosted server service. The test sets the process-wide server settings and
 * the static worker service profile before the thread pools and the worker are built. It clears
 * the profile in finally so later tests start without it.
 */
using System;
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
    public class RetentionPolicyWorkerTests
    {
        [Fact]
        public void TheRetentionTaskFindsItsPoolAndAsksTheCoreToDeleteTheItems()
        {
            ServerSettingsCache.UpdateItem(new ServerSettings());
            // The job thread pool of the worker's shipped App.config: one pool for every job task.
            var pool = new JobThreadPoolSettings { Id = "1", Size = 4, WorkerTasks = string.Join(",", CoreWorkerConstants.JobWorkerTasks) };
            // The profile is static and is set before CoreWorkerThreadPools is constructed below.
            CoreWorkerSettings.ServiceProfile = new CoreWorkerServiceProfile { CustomJobThreadPools = new JobThreadPoolSettingsCollection { pool } };
            try
            {
                using (var server = new CoreServiceListener().Host<IServerService>("ServerService"))
                using (var threadPools = new CoreWorkerThreadPools())
                {
                    // The zero time span and the two nulls go straight to DoWork; the assertion
                    // only counts DeleteItems calls and ignores what they carry.
                    WorkerFactory.CreateTaskWorker(new WorkerTask(WorkerTaskType.RetentionPolicySystemTask), threadPools).DoWork(TimeSpan.Zero, null, null);

                    Assert.Single(server.CallsOf("DeleteItems"));
                }
            }
            finally
            {
                CoreWorkerSettings.ServiceProfile = null;
            }
        }
    }
}
