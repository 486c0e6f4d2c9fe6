/*
 * Forwards lookups about work queue definitions to the repository that RepositoryFactory creates.
 * These cover fields for a job or definition, categories, metadata strings, identities, map and
 * resource associations, last-update times and unique copy names. Each public method follows the
 * same path: optional argument checks, then a TransactionScope requested with the Suppress option,
 * at most one repository call, Complete, and a return of the repository result. No state is shared
 * between methods, and a fresh repository is created on every call. Only two methods add logic of
 * their own: GetFieldDetailsForDefinition may skip the query, and the filter overload of
 * GetWorkQueueDefinitions chooses between two repository queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.WorkQueueDefinitions
{
    /// <summary>
    /// Holds no fields, so an instance carries no state between calls. Every method builds its own
    /// repository through RepositoryFactory inside its own scope, so methods can be called in any
    /// order and repeatedly.
    /// </summary>
    public class WorkQueueDefinitionReader
    {
        /// <summary>
        /// This method is used to fetch fields from definition.
        /// </summary>
        /// <param name="jobIdentity">JobRecord identity.</param>
        /// <param name="fieldCount">Number of fields required from definition. For all fields default value is 0.</param>
        public WorkQueueDefinitionSummaryCollection GetJobWorkQueueDefinitionFields(JobIdentity jobIdentity, int fieldCount, bool includeIsNullCheck)
        {
            // This empty collection is overwritten by the repository result below, so the caller
            // receives exactly what the repository returns, null included. jobIdentity, fieldCount
            // and includeIsNullCheck are passed on with no check here, so a zero or negative
            // fieldCount reaches the repository unchanged.
            WorkQueueDefinitionSummaryCollection workQueueDefinitionFields = new WorkQueueDefinitionSummaryCollection();

            // Suppress is requested so the repository read runs outside any ambient transaction
            // the caller may hold rather than enlisting in it. Every method in this class asks for
            // the same option.
            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                workQueueDefinitionFields = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetJobWorkQueueDefinitionFields(jobIdentity, fieldCount, includeIsNullCheck);
                // Complete is reached only when the repository call returns without throwing. If
                // it throws, control leaves the using block and the scope is disposed without
                // Complete.
                transaction.Complete();
            }

            return workQueueDefinitionFields;
        }

        /// <summary>
        /// This method fetches all fields from WorkQueueDefinition.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">WorkQueueDefinition identity</param>
        public WorkQueueDefinitionFieldCollection GetFieldDetailsForDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            // Unlike most lookups here, this default empty collection can actually be returned. It
            // stays in place when the identity is null, or when both its Id and Name are null or
            // empty.
            WorkQueueDefinitionFieldCollection workQueueDefinitionFields = new WorkQueueDefinitionFieldCollection();

            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                // The repository is created before the identity is inspected, so it is built even
                // on the paths where no query follows.
                var WorkQueueDefinitionRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();
                if (workQueueDefinitionIdentity != null)
                {
                    // Either key is enough. An identity with an empty Id but the Name Orders still
                    // queries, while one with both empty skips the repository call and yields the
                    // empty collection.
                    if (!string.IsNullOrEmpty(workQueueDefinitionIdentity.Id) || !string.IsNullOrEmpty(workQueueDefinitionIdentity.Name))
                    {
                        workQueueDefinitionFields = WorkQueueDefinitionRepository.GetFieldDetailsForDefinition(workQueueDefinitionIdentity);
                    }

                }
                // Complete runs on every path through the block, including the ones that skipped
                // the query.
                transaction.Complete();
            }

            return workQueueDefinitionFields;
        }

        /// <summary>
        /// This method fetches all fields from the given Work Queue Definition Name.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">Work Queue Definition Identity</param>
        public WorkQueueDefinitionFieldCollection GetFieldDetailsForDefinitionName(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            // No null or emptiness check is made here, so the identity goes to the repository as
            // given. The empty default is replaced by whatever the repository returns.
            WorkQueueDefinitionFieldCollection workQueueDefinitionFields = new WorkQueueDefinitionFieldCollection();

            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                workQueueDefinitionFields = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetFieldDetailsForDefinitionName(workQueueDefinitionIdentity);
                transaction.Complete();
            }

            return workQueueDefinitionFields;
        }

        /// <summary>
        /// Gets Associated category for a given WQ identity
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">Definition identity</param>
        public CategoryIdentity GetAssociatedCategoryForWorkQueueDefinitionIdentity(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            // The new CategoryIdentity is discarded once the repository returns. A null from the
            // repository therefore reaches the caller as null rather than as this empty instance,
            // and the identity argument itself is not checked here.
            CategoryIdentity aCategory = new CategoryIdentity();

            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                aCategory = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetAssociatedCategoryForWorkQueueDefinitionIdentity(workQueueDefinitionIdentity);
                transaction.Complete();
            }
            return aCategory;
        }

        /// <summary>
        /// Gets the available workqueue definition identities based upon the filter provided
        /// </summary>
        public WorkQueueDefinitionIdentityCollection GetWorkQueueDefinitions(WorkQueueDefinitionFilter workQueueDefinitionFilter)
        {
            // The filter is checked before any scope is opened, because the branch below reads its
            // Category property.
            ArgumentValidator.ValidateForNotNull("workQueueDefinitionFilter", workQueueDefinitionFilter);

            WorkQueueDefinitionIdentityCollection workQueueIdentityCollection = new WorkQueueDefinitionIdentityCollection();
            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                IWorkQueueDefinitionRepository workQueueDefinitionRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();

                // A category with a non-empty Id selects the category-restricted query. A null
                // Category, or one whose Id is null or empty, falls through to the general query
                // with the same filter. For example, a filter whose Category has Id set to an
                // empty string takes the else branch.
                if (workQueueDefinitionFilter.Category != null && !string.IsNullOrEmpty(workQueueDefinitionFilter.Category.Id))
                {
                    workQueueIdentityCollection = workQueueDefinitionRepository.GetWorkQueueDefinitionsInCategory(workQueueDefinitionFilter);
                }
                else
                {
                    workQueueIdentityCollection = workQueueDefinitionRepository.GetWorkQueueDefinitions(workQueueDefinitionFilter);
                }

                transaction.Complete();
            }
            // The collection returned is whichever result the selected branch produced. The
            // initial empty collection is never returned once a query has run.
            return workQueueIdentityCollection;
        }

        /// <summary>
        /// Gets the workqueue definition details.
        /// </summary>
        public WorkQueueDefinition GetWorkQueueDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            // The identity goes to the repository without any check here, and the empty
            // WorkQueueDefinition is replaced by the repository's result.
            WorkQueueDefinition workQueueDefinition = new WorkQueueDefinition();
            TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                workQueueDefinition = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetWorkQueueDefinition(workQueueDefinitionIdentity);
                transaction.Complete();
            }

            return workQueueDefinition;
        }

        /// <summary>
        /// Get WQ Metadata for given WQ.
        /// </summary>
        /// <param name="workQueueDefinitionId">Work Queue Definition Identity</param>
        public string GetWorkQueueMetadata(string workQueueDefinitionId)
        {

            // string.Empty is only the initial value; the repository result replaces it once the
            // call inside the scope returns.
            string result = string.Empty;
            // The id is checked for null or empty after the local is set but before the scope
            // opens, so the check is applied ahead of the repository call.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("workQueueDefinitionId", workQueueDefinitionId);
            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                result = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetWorkQueueMetadata(workQueueDefinitionId);
                transaction.Complete();
            }
            return result;
        }

        /// <summary>
        /// Get the WQ Metadata for a given definition name.
        /// </summary>
        /// <param name="workQueueDefinitionName">Work Queue Definition Name</param>
        public string GetWorkQueueMetadataForName(string workQueueDefinitionName)
        {

            string result = string.Empty;
            // Same shape as GetWorkQueueMetadata but keyed by definition name. The name is checked
            // for null or empty before the scope opens.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("workQueueDefinitionName", workQueueDefinitionName);
            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                result = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetWorkQueueMetadataForName(workQueueDefinitionName);
                transaction.Complete();
            }
            return result;
        }

        /// <summary>
        /// This method is used to get definition name based on Defintion Id.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">Work Queue Definition Identity.</param>
        public WorkQueueDefinitionIdentity GetWorkQueueDefinitionNameForId(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            WorkQueueDefinitionIdentity workQueueDefinitionId = new WorkQueueDefinitionIdentity();

            // The identity must be non-null, but its Id is not checked here. The repository
            // returns a separate WorkQueueDefinitionIdentity, which replaces the empty one created
            // above.
            ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);

            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                workQueueDefinitionId = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetWorkQueueDefinitionNameForId(workQueueDefinitionIdentity);
                transaction.Complete();
            }

            return workQueueDefinitionId;
        }

        /// <summary>
        /// This method is used to get Definition Id and update Id for the given job.
        /// </summary>
        public WorkQueueDefinitionSummary GetDefinitionIdAndUpdateIdForJob(JobIdentity jobIdentity)
        {
            WorkQueueDefinitionSummary workQueueDefinition = new WorkQueueDefinitionSummary();

            // Both the job identity and its Id are checked, in that order, so jobIdentity.Id is
            // read only after the null check has run.
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobIdentityId", jobIdentity.Id);

            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                // The repository's summary is returned unchanged; this method adds nothing to it.
                workQueueDefinition = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetDefinitionIdAndUpdateIdForJob(jobIdentity);
                transaction.Complete();
            }

            return workQueueDefinition;
        }

        /// <summary>
        /// This method is used to get Define Identity based on job.
        /// </summary>
        public WorkQueueDefinitionIdentity GetDefinitionIdForJob(JobIdentity jobIdentity)
        {
            WorkQueueDefinitionIdentity workQueueDefinition = new WorkQueueDefinitionIdentity();

            // Same validation as GetDefinitionIdAndUpdateIdForJob, but only a definition identity
            // is returned rather than a summary.
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobIdentityId", jobIdentity.Id);

            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                workQueueDefinition = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetDefinitionIdForJob(jobIdentity);
                transaction.Complete();
            }

            return workQueueDefinition;
        }

        /// <summary>
        /// This method is used to get work queue definition id.
        /// </summary>
        /// <param name="workQueueName">Work Queue Name</param>
        public void GetWorkQueueDefinitionId(WorkQueueDefinitionIdentity workQueueName)
        {
            // The identity must be non-null. The method returns nothing to its caller, so after
            // validation its only action is the repository call inside the suppressed scope.
            ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionIdentity", workQueueName);
            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                RepositoryFactory.CreateWorkQueueDefinitionRepository().GetWorkQueueDefinitionId(workQueueName);
                transaction.Complete();
            }

        }

        /// <summary>
        /// Get Category name for give given WQD id
        /// </summary>
        /// <param name="workQueueDefinitionId">Work Queue Definition Id.</param>
        public CategoryIdentity GetCategoryForWorkQueueDefinitionId(string workQueueDefinitionId)
        {
            // Here validation runs before the default CategoryIdentity is created. The key is a
            // plain string that must be non-null and non-empty, unlike
            // GetAssociatedCategoryForWorkQueueDefinitionIdentity, which takes an identity
            // unchecked.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("WorkQueueDefinitionId", workQueueDefinitionId);
            CategoryIdentity aCategory = new CategoryIdentity();

            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                aCategory = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetCategoryForWorkQueueDefinitionId(workQueueDefinitionId);
                transaction.Complete();
            }
            return aCategory;
        }

        /// <summary>
        /// Gets Definition name for given process identity.
        /// </summary>
        /// <param name="processIdentity">Process Identity.</param>
        public WorkQueueDefinitionIdentity GetDefinitionNameForMap(ProcessIdentity processIdentity)
        {
            WorkQueueDefinitionIdentity workQueueDefinitionNameResult = new WorkQueueDefinitionIdentity();

            // Both the process identity and its Id are checked before the repository is asked for
            // the definition linked to that process.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity", processIdentity.Id);

            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                workQueueDefinitionNameResult = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetDefinitionNameForMap(processIdentity);
                transaction.Complete();
            }

            return workQueueDefinitionNameResult;
        }

        /// <summary>
        /// Gets Field name details for given WQD identity.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">Definition identity.</param>
        public WorkQueueDefinitionFieldCollection GetFieldNamesForDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            // Only the identity reference is checked; its Id and Name are passed on unchecked.
            // GetFieldDetailsForDefinition differs here, because it skips the query when both are
            // empty.
            ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionIdentity", workQueueDefinitionIdentity);

            WorkQueueDefinitionFieldCollection fieldNameDetails = new WorkQueueDefinitionFieldCollection();
            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                fieldNameDetails = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetFieldNamesForDefinition(workQueueDefinitionIdentity);
                transaction.Complete();
            }

            return fieldNameDetails;
        }

        /// <summary>
        /// This method is used to get last updated DateTime for given definition.
        /// </summary>
        public DateTime GetLastUpdateDateTimeForDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionIdentity", workQueueDefinitionIdentity);

            // No default is assigned because the variable is written inside the using block before
            // the return. If the repository throws, the method exits without producing a value.
            DateTime returnValue;

            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                returnValue = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetLastUpdateDateTimeForDefinition(workQueueDefinitionIdentity);
                transaction.Complete();
            }

            return returnValue;
        }

        /// <summary>
        /// Get Map associated with the given work queue.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">Work Queue Definition Identity.</param>
        public ProcessSummaryCollection GetMapAssociationsForDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionIdentity", workQueueDefinitionIdentity);
            // The Id must be non-null and non-empty here, so an identity carrying only a Name
            // fails this check.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("WorkQueueDefinitionId", workQueueDefinitionIdentity.Id);

            ProcessSummaryCollection mapSummaryList = new ProcessSummaryCollection();

            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                mapSummaryList = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetMapAssociationsForDefinition(workQueueDefinitionIdentity);
                // The process summaries returned are those the repository associates with the
                // definition; an empty result is passed back as the repository produced it.
                transaction.Complete();
            }

            return mapSummaryList;
        }

        /// <summary>
        /// Get Scopes for the given field.
        /// </summary>
        /// <param name="workQueueDefinition">Work Queue Definition Identity.</param>
        public WorkQueueDefinitionFieldCollection GetScopeForFieldInDefinition(WorkQueueDefinition workQueueDefinition)
        {
            ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionIdentity", workQueueDefinition);
            // A full WorkQueueDefinition is taken rather than an identity. Its Id must be non-null
            // and non-empty, and the whole object is forwarded.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("WorkQueueDefinitionId", workQueueDefinition.Id);

            WorkQueueDefinitionFieldCollection scopeDetails = new WorkQueueDefinitionFieldCollection();

            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                scopeDetails = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetScopeForFieldInDefinition(workQueueDefinition);
                transaction.Complete();
            }

            return scopeDetails;
        }

        /// <summary>
        /// Return Work queues shared to the given resource.
        /// </summary>
        public WorkQueueDefinitionIdentityCollection GetWorkQueueDefinitionsForResource(CategoryIdentity categoryIdentity, ResourceIdentity resourceIdentity)
        {
            // Both the category and the resource must be non-null; their Ids are not checked here.
            ArgumentValidator.ValidateForNotNull("CategoryIdentity", categoryIdentity);
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);

            WorkQueueDefinitionIdentityCollection WorkQeueueNameDetails = new WorkQueueDefinitionIdentityCollection();
            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                WorkQeueueNameDetails = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetWorkQueueDefinitionsForResource(categoryIdentity, resourceIdentity);
                transaction.Complete();
            }

            return WorkQeueueNameDetails;
        }

        /// <summary>
        /// This method is used to get work queue definition collection.
        /// </summary>
        /// <param name="resourceIdentity">Resource User Identity.</param>
        /// <returns>Returns the work queue definition collection.</returns>
        public WorkQueueDefinitionCollection GetWorkQueueDefinitionCollection(ResourceIdentity resourceIdentity)
        {
            // Only the resource reference is validated. This lookup returns full definitions,
            // unlike GetWorkQueueDefinitionsForResource, which returns identities.
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            WorkQueueDefinitionCollection workQueueDefinitionsCollection = new WorkQueueDefinitionCollection();

            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                workQueueDefinitionsCollection = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetWorkQueueDefinitionCollection(resourceIdentity);
                transaction.Complete();
            }

            return workQueueDefinitionsCollection;
        }

        /// <summary>
        /// This method is used to get work queue definition collection.
        /// </summary>
        /// <param name="workQueueDefinitionIds">Work Queue Definition Id.</param>
        /// <returns>Returns the work queue definition collection.</returns>
        public WorkQueueDefinitionCollection GetWorkQueueDefinitions(StringCollection workQueueDefinitionIds)
        {
            // This overload of GetWorkQueueDefinitions takes a collection of id strings instead of
            // a filter. Only the collection reference is checked, so an empty collection or blank
            // entries go to the repository as given.
            ArgumentValidator.ValidateForNotNull("workQueueDefinitionIds", workQueueDefinitionIds);
            WorkQueueDefinitionCollection workQueueDefinitionsCollection = new WorkQueueDefinitionCollection();

            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                workQueueDefinitionsCollection = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetWorkQueueDefinitions(workQueueDefinitionIds);
                transaction.Complete();
            }

            return workQueueDefinitionsCollection;
        }

        /// <summary>
        /// Method to get Work Type identities For Categories.
        /// </summary>
        public WorkQueueDefinitionIdentityCollection GetWorkTypeIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            // Only the filter reference is checked before it is forwarded, and the identity
            // collection from the repository replaces the empty one.
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);
            WorkQueueDefinitionIdentityCollection workQueueDefinitionIdentityCollection = new WorkQueueDefinitionIdentityCollection();
            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                workQueueDefinitionIdentityCollection = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetWorkTypeIdentitiesForCategories(packageArtifactFilter);
                transaction.Complete();
            }
            return workQueueDefinitionIdentityCollection;
        }

        /// <summary>
        /// This method is used to generate unique artifact name. It checks if the artifact name is already
        /// present on server and appends the copy number to artifact name to make it unique.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">Work queue definition identity</param>
        /// <param name="category">Category identity</param>
        /// <param name="copyNumber">Copy number</param>
        public string GetUniqueWorkQueueDefinitionName(WorkQueueDefinitionIdentity workQueueDefinitionIdentity, CategoryIdentity category, short copyNumber)
        {
            // Both the identity and the category must be non-null. copyNumber is passed on with no
            // range check, so zero or negative values reach the repository unchanged.
            ArgumentValidator.ValidateForNotNull(@"workQueueDefinitionIdentity", workQueueDefinitionIdentity);
            ArgumentValidator.ValidateForNotNull("category", category);
            // The starting null is returned only if the repository itself returns null.
            string workQueueDefinition = null;

            const TransactionScopeOption option = TransactionScopeOption.Suppress;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(option))
            {
                // Any uniqueness work is left to the repository; this method only forwards the
                // three arguments and returns its string.
                workQueueDefinition = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetUniqueWorkQueueDefinitionName(workQueueDefinitionIdentity, category, copyNumber);
                transaction.Complete();
            }

            return workQueueDefinition;
        }
    }
}
