/*
 * Runs map processes synchronously by loading a generated assembly for each process and version
 * and calling its ExecuteProcess method by name. Both entry methods follow one pattern: build the
 * assembly path from the process id, the version and the Synchronous.dll suffix, try Load(false),
 * and when that fails generate the code with SyncProcessAssemblyGenerator and call Load(true).
 * ExecuteSynchronous prepares a top-level run. ExecuteSynchronousEmbeddedMap resolves a child
 * process that may be chosen at run time, checks it with ValidateProcessData, builds child init
 * data from the parent's, and passes the child's data back to the parent after the run.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Assemblies;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.ProcessAssembly;
using DalsaTix.Core.Variables;
using System;
using System.Globalization;

namespace DalsaTix.Core.Synchronous
{
    /// <summary>
    /// Provides functionality for executing map processes synchronously.
    /// </summary>
    public class SyncProcessExecutor : ProcessAssemblyExecutor
    {
        #region Public Methods

        /// <summary>
        /// Validates that process can be execute synchronously  
        /// </summary>
        public static void ValidateProcessData(ProcessData processData)
        {
            ArgumentValidator.ValidateForNotNull("processData", processData);
            // A process passes only when its type is None or a business rule and it is also
            // flagged Synchronous. The type check runs first, so a wrong type reports
            // SYNC_PROCESS_VALIDATION_FAILED even when the flag is also off.
            if (processData.ProcessSummary.ProcessType != ProcessType.None && !Enums.IsBusinessRule(processData.ProcessSummary.ProcessType))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SYNC_PROCESS_VALIDATION_FAILED);
            }
            if (!processData.Synchronous)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SYNC_PROCESS_VALIDATION_FMP_FAILED);
            }
        }

        /// <summary>
        /// Executes a map process synchronously.
        /// </summary>
        public SynchronousJobResults ExecuteSynchronous(Core.Model.Jobs.Job job, SynchronousJobInitData initData)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("initData", initData);

            AssemblyExecutor assemblyExecutor;
            // The assembly path is keyed by process id and version, so each version gets its own
            // file and an existing file is reused on later calls.
            assemblyExecutor = new AssemblyExecutor(AssemblyNameGenerator.GetProcessAssemblyName(ProcessAssemblyGenerator.ProcessAssemblyFolderPath, job.ProcessIdentity.Id.ToString(CultureInfo.InvariantCulture), job.ProcessIdentity.Version, "Synchronous.dll"));
            // When Load(false) fails, the code is generated and loaded with true, and the result
            // of that second load is not checked.
            if (!assemblyExecutor.Load(false))
            {
                var generator = new SyncProcessAssemblyGenerator();
                generator.GenerateCode(job.ProcessIdentity);
                assemblyExecutor.Load(true);
            }
            initData.SyncJob = job;
            // A timeout the caller already set is kept; only a missing one is initialized here.
            if (!initData.SyncProcessingTimeoutTime.HasValue)
            {
                initData.SyncProcessingTimeoutTime = SyncProcessingHelper.InitializeTimeout();
            }
            // The generated type and method are called by name with initData as the only argument
            // and the result is cast. SyncJob and the timeout are set before this call so the
            // generated code receives them.
            return (SynchronousJobResults)assemblyExecutor.ExecuteMethod("Agility.ProcessAssembly.SynchronousMapAssembly", "ExecuteProcess", initData);
        }


        /// <summary>
        /// Synchronously executes an embedded map
        /// </summary>
        public SynchronousJobResults ExecuteSynchronousEmbeddedMap(Core.Model.Jobs.Job job, EmbeddedProcessNode node,
            VariableCollection embeddedProcessVariables, SynchronousJobInitData parentInitData)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("node", node);
            ArgumentValidator.ValidateForNotNull("parentInitData", parentInitData);

            // A non-empty process-id variable takes precedence, and the name variable is read only
            // when no id variable is set. Either branch changes node.ProcessIdentity in place, so
            // the node keeps the resolved process after this call.
            var processReader = new ProcessReader();

            // Check for dynamic processes
            if (node.EmbeddedProcessIdVariable != null && !string.IsNullOrEmpty(node.EmbeddedProcessIdVariable.Id))
            {
                var jobProcessor = new JobVariableProcessor();
                var dynamicProcessId = jobProcessor.GetDynamicProcessValue(job, node.EmbeddedProcessIdVariable.Id);

                // An empty variable value leaves the node's configured process id unchanged.
                if (!string.IsNullOrEmpty(dynamicProcessId))
                {
                    node.ProcessIdentity.Id = dynamicProcessId;
                }
            }

            // Check for dynamic process names
            else if (node.EmbeddedProcessNameVariable != null && !string.IsNullOrEmpty(node.EmbeddedProcessNameVariable.Id))
            {
                var jobProcessor = new JobVariableProcessor();
                var dynamicProcessName = jobProcessor.GetDynamicProcessValue(job, node.EmbeddedProcessNameVariable.Id);

                if (!string.IsNullOrEmpty(dynamicProcessName))
                {
                    // The dynamic name is turned into an id through the process reader, and both
                    // the id and the name are stored on the node.
                    node.ProcessIdentity.Id = processReader.GetProcessIdFromProcessName(dynamicProcessName);
                    node.ProcessIdentity.Name = dynamicProcessName;
                }
            }

            // Get the latest version
            var processData = processReader.GetMapSTAndTXSettings(node.ProcessIdentity, false);
            // Validation runs before any assembly is loaded, so a child with the wrong type or
            // without the Synchronous flag throws before any code is generated.
            ValidateProcessData(processData);
            // The version read from the process data replaces the node's version, so the assembly
            // path below uses it.
            node.ProcessIdentity.Version = processData.Identity.Version;

            var assemblyExecutor = new AssemblyExecutor(AssemblyNameGenerator.GetProcessAssemblyName(
                ProcessAssemblyGenerator.ProcessAssemblyFolderPath, node.ProcessIdentity.Id.ToString(CultureInfo.InvariantCulture),
                node.ProcessIdentity.Version,
                "Synchronous.dll"));

            if (!assemblyExecutor.Load(false))
            {
                var generator = new SyncProcessAssemblyGenerator();
                generator.GenerateCode(node.ProcessIdentity);
                assemblyExecutor.Load(true);
            }

            // Create Init Data
            var initData = new SynchronousJobInitData(job.RootJobId, job.EmbeddedProcessCount)
            {
                SyncJob = job,
                EmbeddedProcessCollection = parentInitData.EmbeddedProcessCollection,
                SubJobMappings = parentInitData.SubJobMappings,
                MaxEmbeddedProcessCount = parentInitData.MaxEmbeddedProcessCount,
                ParentEmbeddedProcessCount = parentInitData.ParentEmbeddedProcessCount,
                BusinessRuleLoggingData = parentInitData.BusinessRuleLoggingData,
                SyncProcessingTimeoutTime = parentInitData.SyncProcessingTimeoutTime
            };

            // Register the sync process in the activity manager
            var activityProcessor = new Activities.ActivityProcessor();
            // The child init data built above takes its root job id and embedded count from the
            // job and copies the parent's embedded-process collection, sub-job mappings, limits,
            // logging data and timeout, so the child runs to the same deadline. It is registered
            // with the activity processor before the run starts.
            activityProcessor.AddSyncEmbeddedProcess(job, node.Identity.Id, job.Id, node.ProcessIdentity, initData);

            // Overwrite Variables
            if (embeddedProcessVariables != null && embeddedProcessVariables.Count > 0)
            {
                // Input variables are set only when the node supplies at least one variable. A
                // null or empty collection leaves them unset, and only the entries kept by
                // FilterInitVariables are passed.
                initData.InputVariables = embeddedProcessVariables.FilterInitVariables();
            }

            var results = (SynchronousJobResults)assemblyExecutor.ExecuteMethod("Agility.ProcessAssembly.SynchronousMapAssembly", "ExecuteProcess", initData);
            // UpdateData receives the child's init data only after ExecuteProcess returns, so the
            // parent sees the state the child run left. If that call throws, the parent is not
            // updated.
            parentInitData.UpdateData(initData);
            return results;
        }
        #endregion
    }
}
