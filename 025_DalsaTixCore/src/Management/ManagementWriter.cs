/*
 * Persists changes to service profiles, machine service profiles and worker task history, with
 * each public method doing one repository write inside a transaction scope. Every method opens a
 * scope with TransactionScopeOption.Required, which joins an ambient transaction if one exists and
 * otherwise starts one. It then gets a management repository from RepositoryFactory, performs the
 * write and calls Complete. If anything throws before Complete, the scope is disposed without
 * being completed, so the work is not committed. Add methods fill in a missing id and require a
 * name, while update methods take the id from the stored profile before writing.
 */
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Localization;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Management;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Management;

/// <summary>
/// Holds no state; each call gets a fresh repository from the factory, so calls do not depend on
/// each other or on their order.
/// </summary>
public class ManagementWriter
{
    /// <summary>
    /// Passes the settings collection straight to the repository with no null check here; what gets
    /// deleted is decided by the repository.
    /// </summary>
    public void DeleteWorkerTaskHistory(WorkerTaskHistorySettingsCollection workerTaskHistorySettings)
    {
        using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
        {
            RepositoryFactory.CreateManagementRepository().DeleteWorkerTaskHistory(workerTaskHistorySettings);
            scope.Complete();
        }
    }

    /// <summary>
    /// Deletes the service profile for the given identity inside its own required scope, with no
    /// checks before the repository call.
    /// </summary>
    public void DeleteServiceProfile(ServiceProfileIdentity identity)
    {
        using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
        {
            RepositoryFactory.CreateManagementRepository().DeleteServiceProfile(identity);
            scope.Complete();
        }
    }

    /// <summary>
    /// Raises user exceptions with the following error codes...
    /// ErrorCode.ManagementCreateWorkerProfileNameEmpty
    /// </summary>
    public ServiceProfileIdentity AddCoreWorkerServiceProfile(CoreWorkerServiceProfile profile, ResourceIdentity lastModifiedResource)
    {
        // Only the profile itself is checked for null; the identity is read inside the scope.
        ArgumentValidator.ValidateForNotNull("profile", profile);

        // The id is generated before the name is checked, so if the name check throws, the
        // caller's profile keeps the generated id even though nothing was saved.
        using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
        {
            // If the identity has not been set, generate id
            if (string.IsNullOrEmpty(profile.Identity.Id))
                profile.Identity.Id = BinaryConverter.GenerateGuid();

            // Name has not been set, throw user exception
            if (string.IsNullOrEmpty(profile.Identity.Name))
                throw ExceptionHandler.CreateUserException(ErrorCode.ManagementCreateWorkerProfileNameEmpty);

            // The repository is created only after both identity checks pass, so an empty name
            // fails before any repository work.
            IManagementRepository repository = RepositoryFactory.CreateManagementRepository();

            // Set default custom job thread pools if they weren't provided
            if (profile.CustomJobThreadPools.Count == 0)
                profile.CustomJobThreadPools = GetDefaultCustomJobThreadPools();

            // An empty pool collection on the incoming profile is replaced with the three defaults
            // before this insert, so the stored profile always has at least those pools when none
            // were given.
            repository.AddCoreWorkerServiceProfile(profile, lastModifiedResource);

            scope.Complete();
        }

        // Returns the profile's own identity object after the scope is disposed, including any id
        // generated above.
        return profile.Identity;
    }

    public void UpdateCoreWorkerServiceProfile(CoreWorkerServiceProfile profile, ResourceIdentity lastModifiedResource)
    {
        ArgumentValidator.ValidateForNotNull("profile", profile);
        ArgumentValidator.ValidateForNotNull("identity", profile.Identity);

        using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
        {
            IManagementRepository repository = RepositoryFactory.CreateManagementRepository();

            // Loads the stored profile for the given identity so that its id and, if needed, its
            // pools can be reused.
            CoreWorkerServiceProfile original = repository.GetCoreWorkerServiceProfile(profile.Identity);
            // Overwrites the caller's id with the stored id, so the update targets the existing
            // record whatever id the caller sent.
            profile.Identity.Id = original.Identity.Id;

            // Keep the existing custom job thread pools if they weren't provided
            if (profile.CustomJobThreadPools.Count == 0)
                profile.CustomJobThreadPools = original.CustomJobThreadPools;

            // Because an empty collection means "keep the stored pools", this method cannot be
            // used to clear all pools on a core worker profile.
            repository.UpdateServiceProfile(ServiceType.CoreWorkerService, profile.Identity, profile, lastModifiedResource);

            scope.Complete();
        }
    }

    /// <summary>
    /// Raises user exceptions with the following error codes...
    /// ErrorCode.ManagementCreateWorkerProfileNameEmpty
    /// </summary>
    /// <returns>new identity</returns>
    public ServiceProfileIdentity AddTransServerServiceProfile(TransServerServiceProfile profile, ResourceIdentity lastModifiedResource)
    {
        ArgumentValidator.ValidateForNotNull("profile", profile);

        using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
        {
            // If the identity has not been set, generate id
            if (string.IsNullOrEmpty(profile.Identity.Id))
                profile.Identity.Id = BinaryConverter.GenerateGuid();

            // Name has not been set, throw user exception
            if (string.IsNullOrEmpty(profile.Identity.Name))
                throw ExceptionHandler.CreateUserException(ErrorCode.ManagementCreateWorkerProfileNameEmpty);

            // Create the profile
            IManagementRepository repository = RepositoryFactory.CreateManagementRepository();
            // Unlike the core worker add, no default thread pools are set here; the profile is
            // stored as given apart from the id.
            repository.AddTransServerServiceProfile(profile, lastModifiedResource);

            scope.Complete();
        }

        return profile.Identity;
    }

    /// <summary>
    /// Raises user exceptions with the following error codes...
    /// ErrorCode.ManagementCreateWorkerProfileNameEmpty
    /// </summary>
    /// <returns>new identity</returns>
    public ServiceProfileIdentity AddExportServiceProfile(ExportServiceProfile profile, ResourceIdentity lastModifiedResource)
    {
        ArgumentValidator.ValidateForNotNull("profile", profile);

        using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
        {
            // If the identity has not been set, generate id
            if (string.IsNullOrEmpty(profile.Identity.Id))
                profile.Identity.Id = BinaryConverter.GenerateGuid();

            // Name has not been set, throw user exception
            if (string.IsNullOrEmpty(profile.Identity.Name))
                throw ExceptionHandler.CreateUserException(ErrorCode.ManagementCreateWorkerProfileNameEmpty);

            // Create the profile
            IManagementRepository repository = RepositoryFactory.CreateManagementRepository();
            // Inserts the export profile with the same id and name rules as the other add methods
            // and no other defaults.
            repository.AddExportServiceProfile(profile, lastModifiedResource);

            scope.Complete();
        }

        return profile.Identity;
    }

    public void UpdateTransServerServiceProfile(TransServerServiceProfile profile, ResourceIdentity lastModifiedResource)
    {
        ArgumentValidator.ValidateForNotNull("profile", profile);
        ArgumentValidator.ValidateForNotNull("identity", profile.Identity);

        using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
        {
            IManagementRepository repository = RepositoryFactory.CreateManagementRepository();

            // Transaction server profiles have no pool merge; only the id is copied from the
            // stored profile.
            TransServerServiceProfile original = repository.GetTransServerServiceProfile(profile.Identity);
            profile.Identity.Id = original.Identity.Id;

            // Every update method uses the same repository call, and the ServiceType value passed
            // with the profile tells the repository which kind of profile is being written.
            repository.UpdateServiceProfile(ServiceType.TransactionServer, profile.Identity, profile, lastModifiedResource);

            scope.Complete();
        }
    }

    public void UpdateExportServiceProfile(ExportServiceProfile profile, ResourceIdentity lastModifiedResource)
    {
        ArgumentValidator.ValidateForNotNull("profile", profile);
        ArgumentValidator.ValidateForNotNull("identity", profile.Identity);

        using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
        {
            IManagementRepository repository = RepositoryFactory.CreateManagementRepository();

            // Follows the same id handling as the transaction server update: it loads the stored
            // profile, takes its id, then writes the whole incoming profile.
            ExportServiceProfile original = repository.GetExportServiceProfile(profile.Identity);
            profile.Identity.Id = original.Identity.Id;

            repository.UpdateServiceProfile(ServiceType.ExportService, profile.Identity, profile, lastModifiedResource);

            scope.Complete();
        }
    }

    public void SaveMachineServiceProfiles(MachineServiceProfileCollection profiles, ResourceIdentity lastModifiedResource)
    {
        ArgumentValidator.ValidateForNotNull("profiles", profiles);

        using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
        {
            IManagementRepository repository = RepositoryFactory.CreateManagementRepository();
            // Saves the whole collection in one repository call under one scope, so all the saves
            // are committed together or none are.
            repository.SaveMachineServiceProfiles(profiles, lastModifiedResource);

            scope.Complete();
        }
    }

    /// <summary>
    /// Method to intialize default core job thread pools.
    /// </summary>
    private JobThreadPoolSettingsCollection GetDefaultCustomJobThreadPools()
    {
        // Builds a new collection on every call, so two profiles that get defaults never share the
        // same collection or settings objects.
        JobThreadPoolSettingsCollection customJobThreadPools = new();
        customJobThreadPools.Add(new JobThreadPoolSettings
        {
            Id = "1",
            Size = 4,
            WorkerTasks = "EvaluateJobTask"
        });
        // WorkerTasks holds the task names as one comma-separated string; the second pool takes
        // most of the listed tasks.
        customJobThreadPools.Add(new JobThreadPoolSettings
        {
            Id = "2",
            Size = 4,
            WorkerTasks = "ArchiveJobTask, CreateExceptionTask, CreateJobTask, IngestSystemTask, ProcessStateActionTask, CaptureBatchTask, DeleteItemTask, ActivateSuspendedJobsTask, TerminateJobTask, DeArchiveJobTask"
        });
        // The three default pools have the ids "1", "2" and "3", and each has a Size of 4.
        customJobThreadPools.Add(new JobThreadPoolSettings
        {
            Id = "3",
            Size = 4,
            WorkerTasks = "DeleteCaptureBinaryTask, GenerativeAIItemTask"
        });

        // Callers use this only when the incoming profile has no pools, which here happens only in
        // AddCoreWorkerServiceProfile.
        return customJobThreadPools;
    }
}
