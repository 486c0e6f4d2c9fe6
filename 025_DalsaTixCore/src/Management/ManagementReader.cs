/*
 * Serves read-only management queries: worker task statistics and task lists selected by a filter
 * object, service profiles looked up by profile identity, and per-machine profiles looked up by
 * machine name. Every public method follows the same sequence: it opens a scope from
 * TransactionFactory, creates a new management repository, runs exactly one repository query with
 * its argument unchanged, completes the scope and returns the repository's result as is. The class
 * holds no fields, so calls share no state and may be made in any order.
 */
using System.Transactions;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Management;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Management;

/// <summary>
/// Reads worker task statistics and service profiles. Every read runs in a suppressed scope, so
/// it does not join an ambient transaction of the caller.
/// </summary>
public class ManagementReader
{
    public WorkerTaskStats GetWorkerTaskStats(WorkerTaskStatsFilter filter)
    {
        // Disposing this scope at the end of the using block restores the caller's ambient
        // transaction, also when the repository call throws; in that case the exception passes on
        // to the caller and Complete is skipped.
        using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
        {
            // A new repository is created on every call and is not disposed here; the filter,
            // including null, is passed through without any check.
            WorkerTaskStats result = RepositoryFactory.CreateManagementRepository().GetWorkerTaskStats(filter);
            // Complete is reached only after the query has returned; under a suppressed scope it
            // commits nothing, because no transaction is open inside it.
            scope.Complete();
            return result;
        }
    }

    public WorkerTaskDetailsCollection GetWorkerTasks(WorkerTasksFilter filter)
    {
        using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
        {
            WorkerTaskDetailsCollection result = RepositoryFactory.CreateManagementRepository().GetWorkerTasks(filter);
            scope.Complete();
            return result;
        }
    }

    public ServiceProfileSummaryCollection GetServiceProfiles(ServiceProfileFilter filter)
    {
        using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
        {
            ServiceProfileSummaryCollection result = RepositoryFactory.CreateManagementRepository().GetServiceProfiles(filter);
            scope.Complete();
            return result;
        }
    }

    /// <summary>
    /// The three identity lookups differ only in the repository method they call and the profile
    /// type they return; if no profile is found, the caller gets whatever the repository returns
    /// for that case, with no check here.
    /// </summary>
    public CoreWorkerServiceProfile GetCoreWorkerServiceProfile(ServiceProfileIdentity identity)
    {
        using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
        {
            CoreWorkerServiceProfile result = RepositoryFactory.CreateManagementRepository().GetCoreWorkerServiceProfile(identity);
            scope.Complete();
            return result;
        }
    }

    public ExportServiceProfile GetExportServiceProfile(ServiceProfileIdentity identity)
    {
        using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
        {
            ExportServiceProfile result = RepositoryFactory.CreateManagementRepository().GetExportServiceProfile(identity);
            scope.Complete();
            return result;
        }
    }

    public TransServerServiceProfile GetTransServerServiceProfile(ServiceProfileIdentity identity)
    {
        using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
        {
            TransServerServiceProfile result = RepositoryFactory.CreateManagementRepository().GetTransServerServiceProfile(identity);
            scope.Complete();
            return result;
        }
    }

    public MachineServiceProfileCollection GetMachineServiceProfiles(MachineServiceProfileFilter filter)
    {
        using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
        {
            MachineServiceProfileCollection result = RepositoryFactory.CreateManagementRepository().GetMachineServiceProfiles(filter);
            scope.Complete();
            return result;
        }
    }

    /// <summary>
    /// The three machine lookups take the machine name as a plain string, which is neither trimmed
    /// nor checked for null or empty before the repository query uses it.
    /// </summary>
    public MachineCoreWorkerServiceProfile GetMachineCoreWorkerServiceProfile(string machineName)
    {
        using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
        {
            MachineCoreWorkerServiceProfile result = RepositoryFactory.CreateManagementRepository().GetMachineCoreWorkerServiceProfile(machineName);
            scope.Complete();
            return result;
        }
    }

    public MachineTransServerServiceProfile GetMachineTransServerServiceProfile(string machineName)
    {
        using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
        {
            MachineTransServerServiceProfile result = RepositoryFactory.CreateManagementRepository().GetMachineTransServerServiceProfile(machineName);
            scope.Complete();
            return result;
        }
    }

    public MachineExportServiceProfile GetMachineExportServiceProfile(string machineName)
    {
        using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
        {
            MachineExportServiceProfile result = RepositoryFactory.CreateManagementRepository().GetMachineExportServiceProfile(machineName);
            scope.Complete();
            return result;
        }
    }
}
