/*
 * Wraps each write to the work queue definition store in a TransactionScope. Every public method
 * validates its arguments, then opens a scope with TransactionScopeOption.Required, which joins an
 * ambient transaction if there is one. It then creates a fresh repository from RepositoryFactory,
 * delegates the call and completes the scope. Disposal sits in a finally block, so an exception
 * thrown before Complete ends the scope without committing. UpdateWorkQueueDefinition also writes
 * localisation strings through the server repository inside the same scope.
 * TransferWorkQueueDefinition adds a check on the last-modified time before it replaces a stored
 * definition.
 */
using System;
using System.Globalization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Package;
using System.Transactions;

namespace DalsaTix.Core.WorkQueueDefinitions
{
    /// <summary>
    /// Holds no fields, so instances share no state and calls need no particular order; each call
    /// obtains its own repository instances.
    /// </summary>
    public class WorkQueueDefinitionWriter
    {
        /// <summary>
        /// Passes the whole collection and the overwrite flag straight to the repository in one
        /// scope, with no null check here, so the repository sees whatever the caller supplied.
        /// </summary>
        public void AddWorkQueueDefinitions(WorkQueueDefinitionCollection workQueueDefinitions, bool overwrite)
        {
            // With Required, a caller that already runs inside a TransactionScope makes this one
            // part of its own transaction, and the outer scope then decides the final commit.
            TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required);
            try
            {
                IWorkQueueDefinitionRepository workQueueDefinitionRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();
                workQueueDefinitionRepository.AddWorkQueueDefinitions(workQueueDefinitions, overwrite);
                // This line is reached only if the repository call returns normally; if that call
                // throws, Dispose runs without Complete and the scope's work is not committed.
                transactionScope.Complete();
            }
            finally
            {
                if (transactionScope != null)
                {
                    transactionScope.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the validation data produced by the repository. rollbackLog is passed by
        /// reference, so the caller sees any log the repository creates or replaces.
        /// </summary>
        public ProcessImportItemValidationData AddWorkQueueDefinition(WorkQueueDefinition workQueueDefinition, bool isImport, bool overwrite, ref RollbackLog rollbackLog)
        {
            ProcessImportItemValidationData returnData = new ProcessImportItemValidationData();
            ArgumentValidator.ValidateForNotNull("workQueueDefinition", workQueueDefinition);
            TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required);
            try
            {
                IWorkQueueDefinitionRepository workQueueDefinitionRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();
                // Only non-import adds are stamped with the local current time. Imported
                // definitions keep their incoming LastModifiedOn, which is the value
                // TransferWorkQueueDefinition compares against.
                if (!isImport)
                {
                    workQueueDefinition.LastModifiedOn = DateTime.Now;
                }
                returnData = workQueueDefinitionRepository.AddWorkQueueDefinition(workQueueDefinition, isImport, overwrite, ref rollbackLog);
                transactionScope.Complete();
            }
            finally
            {
                if (transactionScope != null)
                {
                    transactionScope.Dispose();
                }
            }
            return returnData;
        }

        /// <summary>
        /// associatedProcess is not validated and may be null; TransferWorkQueueDefinition calls
        /// the repository's delete with false and null.
        /// </summary>
        public void DeleteWorkQueueDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity, bool ignoreAssociatedProcess, ProcessIdentity associatedProcess)
        {
            ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);
            TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required);
            try
            {
                IWorkQueueDefinitionRepository workQueueDefinitionRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();
                workQueueDefinitionRepository.DeleteWorkQueueDefinition(workQueueDefinitionIdentity, ignoreAssociatedProcess, associatedProcess);
                transactionScope.Complete();
            }
            finally
            {
                if (transactionScope != null)
                {
                    transactionScope.Dispose();
                }
            }
        }

        /// <summary>
        /// The flag order here is overwrite, then isImport, which is the reverse of
        /// AddWorkQueueDefinition. Callers must match positions with care. The result is the
        /// repository's own updated flag.
        /// </summary>
        public bool UpdateWorkQueueDefinition(WorkQueueDefinition workQueueDefinition, bool overwrite, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinition);
            bool updated = false;
            TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required);
            try
            {
                IWorkQueueDefinitionRepository workQueueDefinitionRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();
                // The trailing null and false are fixed extra arguments to the repository overload
                // and are not exposed to callers.
                updated = workQueueDefinitionRepository.UpdateWorkQueueDefinition(workQueueDefinition, overwrite, isImport, null, false);

                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                // The localisation writes run whether or not the repository reported an update,
                // and they share the definition update's scope.
                LocalisedStringCollection baseLanguageLocalisationCollection = workQueueDefinition.GetLocalisationStrings();
                // The localisation strings are stored as base-language data under the definition's
                // identity id. The supporting languages are then refreshed from that same
                // collection using an identity whose Language is "base".
                serverRepository.AddBaseLanguageLocalisationData(workQueueDefinition.Identity.Id, 0, baseLanguageLocalisationCollection);
                serverRepository.UpdateLocalisationStringsForSupportingLanguages(new LocalisationIdentity { Id = workQueueDefinition.Identity.Id, Language = "base" }, baseLanguageLocalisationCollection);

                transactionScope.Complete();
            }
            finally
            {
                if (transactionScope != null)
                {
                    transactionScope.Dispose();
                }
            }
            return updated;
        }

        /// <summary>
        /// All four arguments must be non-null; deleteDataFirst is passed through unchanged to the
        /// repository.
        /// </summary>
        public void AddWorkQueueDefinitionVariablesToJob(JobIdentity jobIdentity, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, VariableCollection variableCollection, JobIdentity updateJobIdentity, bool deleteDataFirst)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);
            ArgumentValidator.ValidateForNotNull("VariableCollection", variableCollection);
            ArgumentValidator.ValidateForNotNull("UpdateJobIdentity", updateJobIdentity);
            TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required);
            try
            {
                IWorkQueueDefinitionRepository workQueueDefinitionRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();
                workQueueDefinitionRepository.AddWorkQueueDefinitionVariablesToJob(jobIdentity, workQueueDefinitionIdentity, variableCollection, updateJobIdentity, deleteDataFirst);
                transactionScope.Complete();
            }
            finally
            {
                if (transactionScope != null)
                {
                    transactionScope.Dispose();
                }
            }
        }

        /// <summary>
        /// Besides the null checks, both the job id and the variable's identity id must be
        /// non-empty strings before any transaction is opened.
        /// </summary>
        public void UpdateWorkQueueDefinitionVariableForJob(JobIdentity jobIdentity, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, Variable variable)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);
            ArgumentValidator.ValidateForNotNull("Variable", variable);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("VariableId", variable.Identity.Id);
            TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required);
            try
            {
                IWorkQueueDefinitionRepository workQueueDefinitionRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();
                workQueueDefinitionRepository.UpdateWorkQueueDefinitionVariableForJob(jobIdentity, workQueueDefinitionIdentity, variable);
                transactionScope.Complete();
            }
            finally
            {
                if (transactionScope != null)
                {
                    transactionScope.Dispose();
                }
            }
        }

        /// <summary>
        /// The parameter order differs from AddWorkQueueDefinitionVariablesToJob: singleOwnerId
        /// comes first and updateJobIdentity precedes jobIdentity. Only updateJobIdentity.Id is
        /// checked for emptiness.
        /// </summary>
        public void UpdateWorkQueueDefinitionVariablesForJob(bool singleOwnerId, JobIdentity updateJobIdentity, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, JobIdentity jobIdentity, VariableCollection variableCollection)
        {
            ArgumentValidator.ValidateForNotNull("UpdateJobIdentity", updateJobIdentity);
            ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("VariableCollection", variableCollection);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("UpdateId", updateJobIdentity.Id);
            TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required);
            try
            {
                IWorkQueueDefinitionRepository workQueueDefinitionRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();
                workQueueDefinitionRepository.UpdateWorkQueueDefinitionVariablesForJob(singleOwnerId, updateJobIdentity, workQueueDefinitionIdentity, jobIdentity, variableCollection);
                transactionScope.Complete();
            }
            finally
            {
                if (transactionScope != null)
                {
                    transactionScope.Dispose();
                }
            }
        }

        /// <summary>
        /// Stores an incoming definition only when no copy is held or the incoming copy is newer.
        /// For example, incoming 10:05 against stored 10:00 gives a Compare result above zero, so
        /// the definition is replaced; equal or older times leave the stored copy untouched.
        /// </summary>
        public void TransferWorkQueueDefinition(WorkQueueDefinition workQueueDefinition)
        {
            ArgumentValidator.ValidateForNotNull("workQueueDefinition", workQueueDefinition);
            TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required);
            try
            {
                IWorkQueueDefinitionRepository workQueueDefinitionRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();

                DateTime existingLastModifiedDateTime;
                bool definitionExists = false;
                // Check if the definition exists and what its lastmodified time is
                existingLastModifiedDateTime = workQueueDefinitionRepository.GetLastUpdateDateTimeForDefinition(workQueueDefinition.Identity);
                if (!String.IsNullOrEmpty(existingLastModifiedDateTime.ToString(CultureInfo.InvariantCulture)))
                {
                    definitionExists = true;
                }

                // Only update the definition if it doesn't exist or it has a more recent modified date than the existing definition
                if (!definitionExists || DateTime.Compare(workQueueDefinition.LastModifiedOn, existingLastModifiedDateTime) > 0)
                {
                    if (definitionExists)
                    {
                        // The old definition is deleted with ignoreAssociatedProcess false and no
                        // associated process. The add follows inside the same scope, so an
                        // exception from the add prevents the scope from committing the delete as
                        // well.
                        workQueueDefinitionRepository.DeleteWorkQueueDefinition(workQueueDefinition.Identity, false, null);
                    }
                    // The repository is called directly as an import with overwrite set. The
                    // writer's DateTime.Now stamping is therefore skipped and the incoming
                    // LastModifiedOn is stored; the rollback log is local and discarded.
                    RollbackLog rollbackLog = null;
                    workQueueDefinitionRepository.AddWorkQueueDefinition(workQueueDefinition, true, true, ref rollbackLog);
                }
                // The scope completes even when the definition was skipped as not newer, so a skip
                // is not an error.
                transactionScope.Complete();
            }
            finally
            {
                if (transactionScope != null)
                {
                    transactionScope.Dispose();
                }
            }
        }
    }
}
