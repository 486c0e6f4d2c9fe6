/*
 * Builds lists of worker task types by walking every value of the WorkerTaskType enumeration. It
 * keeps values whose IsSystemWorkerTask result matches the list wanted, and drops values named in
 * a fixed exclusion list. GetSystemTasks keeps system types outside its five exclusions;
 * GetWorkerTasks keeps non-system types outside its nine and adds each value once. Both ignore the
 * items already in this collection and return a new one, in the order Enum.GetValues yields, which
 * is ascending by underlying value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Server
{
    [CollectionDataContract]
    public class CoreWorkerTaskTypeCollection : BaseCollection<CoreWorkerTaskType>
    {
        
        /// <summary>
        /// Gets a collection of system tasks.
        /// </summary>
        /// <returns>The collection of system tasks.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "As designed")]
        public CoreWorkerTaskTypeCollection GetSystemTasks()
        {
            CoreWorkerTaskTypeCollection newCollection = new CoreWorkerTaskTypeCollection();
            // Types listed here are left out of the result even when IsSystemWorkerTask reports
            // them as system tasks.
            CoreWorkerTaskTypeCollection temp = new CoreWorkerTaskTypeCollection();
            temp.Add(new CoreWorkerTaskType { TaskType = WorkerTaskType.IngestSystemTask });
            temp.Add(new CoreWorkerTaskType { TaskType = WorkerTaskType.CloudOCRSystemTask });
            temp.Add(new CoreWorkerTaskType { TaskType = WorkerTaskType.TMSRetentionPolicySystemTask });
            temp.Add(new CoreWorkerTaskType { TaskType = WorkerTaskType.TMSLicenseNotificationSystemTask });
            temp.Add(new CoreWorkerTaskType { TaskType = WorkerTaskType.TMSDeactivateOrDeleteTenantsSystemTask });
            // Enum.GetValues also returns aliases, so two names sharing one value each pass the
            // test below; unlike GetWorkerTasks, no duplicate check is made here.
            foreach (WorkerTaskType ws in Enum.GetValues(typeof(WorkerTaskType)))
            {
                CoreWorkerTaskType systemTask = new CoreWorkerTaskType();
                systemTask.TaskType = ws;
                // For example, IngestSystemTask is dropped by the Exists test whatever
                // IsSystemWorkerTask says, and a value for which IsSystemWorkerTask is false is
                // dropped before temp is searched.
                if (ws.IsSystemWorkerTask() && !(temp.Exists(sys => sys.TaskType == systemTask.TaskType)))
                {
                    newCollection.Add(systemTask);
                }
            }

            return newCollection;
        }

        /// <summary>
        /// Gets a collection of non-system worker tasks.
        /// </summary>
        /// <returns>The collection of non-system worker tasks.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "As designed")]
        public CoreWorkerTaskTypeCollection GetWorkerTasks()
        {
            CoreWorkerTaskTypeCollection newCollection = new CoreWorkerTaskTypeCollection();
            // Types listed here are left out of the non-system result.
            CoreWorkerTaskTypeCollection temp = new CoreWorkerTaskTypeCollection();
            temp.Add(new CoreWorkerTaskType { TaskType = WorkerTaskType.ReportingTransportTask });
            temp.Add(new CoreWorkerTaskType { TaskType = WorkerTaskType.CreateTenantTask });
            temp.Add(new CoreWorkerTaskType { TaskType = WorkerTaskType.UpdateTenantTask });
            temp.Add(new CoreWorkerTaskType { TaskType = WorkerTaskType.DeleteTenantTask });
            temp.Add(new CoreWorkerTaskType { TaskType = WorkerTaskType.UpgradeTenantTask });
            temp.Add(new CoreWorkerTaskType { TaskType = WorkerTaskType.CloudOCRJobTask });
            temp.Add(new CoreWorkerTaskType { TaskType = WorkerTaskType.CreateJobTask });
            temp.Add(new CoreWorkerTaskType { TaskType = WorkerTaskType.CreateJobExceptionTask });
            temp.Add(new CoreWorkerTaskType { TaskType = WorkerTaskType.DirectIngestTask });
            foreach (WorkerTaskType ws in Enum.GetValues(typeof(WorkerTaskType)))
            {
                // Each added item is a new instance carrying just the TaskType set here, not one
                // of the entries in temp.
                CoreWorkerTaskType workerTask = new CoreWorkerTaskType();
                workerTask.TaskType = ws;
                // A type is kept only if it is not a system task and is not in the excluded list, once
                // (an alias gives its member's value again).
                if (!ws.IsSystemWorkerTask() && !(temp.Exists(wrk => wrk.TaskType == workerTask.TaskType)) && !newCollection.Exists(wrk => wrk.TaskType == ws))
                {
                    newCollection.Add(workerTask);
                }
            }

            return newCollection;
        }
    }
}
