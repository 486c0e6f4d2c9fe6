using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Tags;

namespace DalsaTix.Core.DataModel
{
    /// <summary>
    /// Read-only access to stored data models; every call runs with the ambient transaction
    /// suppressed so reads never enlist in a caller's transaction.
    /// </summary>
    public class DataModelReader
    {
        /// <summary>
        /// Gets a collection of data models.
        /// </summary>
        /// <param name="dataModelFilter">Filter indicating which fields should be populated on the returned data model.</param>
        /// <returns>Collection of data models.</returns>
        public DataModelSummaryCollection GetDataModels(DataModelFilter dataModelFilter)
        {
            DataModelSummaryCollection dataModels = null;

            // Suppress runs the repository call outside any surrounding transaction, so it does
            // not see that transaction's uncommitted writes.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IDataModelRepository dataModelRepository = RepositoryFactory.CreateDataModelRepository();
                dataModels = dataModelRepository.GetDataModels(dataModelFilter);
                scope.Complete();
            }

            return dataModels;
        }
        public Model.Server.DataModel GetDataModel(DataModelIdentity dataModelIdentity)
        {
            Model.Server.DataModel dataModel = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IDataModelRepository dataModelRepository = RepositoryFactory.CreateDataModelRepository();
                dataModel = dataModelRepository.GetDataModel(dataModelIdentity);
                scope.Complete();
            }

            return dataModel;
        }

        /// <summary>
        /// Gets a collection of data model versions by data model id.
        /// </summary>
        /// <param name="dataModelIdentity">Data model identity of the version information to retrieve.</param>
        /// <returns>Collection of data model versions.</returns>
        public DataModelVersionCollection GetDataModelVersions(DataModelIdentity dataModelIdentity)
        {
            DataModelVersionCollection dataModelVersions = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IDataModelRepository dataModelRepository = RepositoryFactory.CreateDataModelRepository();
                dataModelVersions = dataModelRepository.GetDataModelVersions(dataModelIdentity);
                scope.Complete();
            }

            return dataModelVersions;
        }

        
        /// <summary>
        /// Gets all data models for the current enterprise.
        /// </summary>
        /// <returns>All data models.</returns>
        public DataModelCollection GetLocalDataModels(DataModelFilter dataModelFilter)
        {
            DataModelCollection dataModels = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IDataModelRepository dataModelRepository = RepositoryFactory.CreateDataModelRepository();
                dataModels = dataModelRepository.GetLocalDataModels(dataModelFilter);
                scope.Complete();
            }

            return dataModels;
        }

        /// <summary>
        /// Gets the data model identities for the categories in the filter.
        /// </summary>
        /// <param name="packageArtifactFilter">Contains the categories to query on</param>
        /// <returns>Data model identities.</returns>
        public DataModelIdentityCollection GetDataModelIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            // The initial empty collection is replaced by the repository result, so the caller
            // gets whatever the repository returns, including null.
            DataModelIdentityCollection dataModels = new DataModelIdentityCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IDataModelRepository dataModelRepository = RepositoryFactory.CreateDataModelRepository();
                dataModels = dataModelRepository.GetDataModelIdentitiesForCategories(packageArtifactFilter);
                scope.Complete();
            }

            return dataModels;
        }

        /// <summary>
        /// Gets all data models for the current enterprise.
        /// </summary>
        /// <returns>Data models to be exported as a package.</returns>
        public DataModelCollection GetGlobalDataModels(StringCollection dataModelIds, bool returnOnlyReleasedVersion)
        {
            DataModelCollection dataModels = new DataModelCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IDataModelRepository dataModelRepository = RepositoryFactory.CreateDataModelRepository();
                dataModels = dataModelRepository.GetGlobalDataModels(dataModelIds, returnOnlyReleasedVersion);
                scope.Complete();
            }

            return dataModels;
        }

        /// <summary>
        /// Gets a collection of DataModels by id.
        /// </summary>
        /// <param name="dataModelIds">Data model ids.</param>
        /// <returns>Collection or DataModels.</returns>
        public DataModelSummaryCollection GetDataModels(StringCollection dataModelIds)
        {
            DataModelSummaryCollection dataModels = new DataModelSummaryCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IDataModelRepository dataModelRepository = RepositoryFactory.CreateDataModelRepository();
                dataModels = dataModelRepository.GetDataModels(dataModelIds);
                scope.Complete();
            }

            return dataModels;
        }

        /// <summary>
        /// Gets the latest global data model identities for the specified data model ids.
        /// </summary>
        /// <param name="dataModelIds">Data model ids.</param>
        /// <returns>Collection of data model identities.</returns>
        public DataModelIdentityCollection GetLatestGlobalDataModelIdentities(StringCollection dataModelIds)
        {
            DataModelIdentityCollection dataModelResourceIdentities = new DataModelIdentityCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IDataModelRepository dataModelRepository = RepositoryFactory.CreateDataModelRepository();
                dataModelResourceIdentities = dataModelRepository.GetLatestGlobalDataModelIdentities(dataModelIds);

                scope.Complete();
            }

            return dataModelResourceIdentities;
        }

        /// <summary>
        /// Gets the data model associations for an entire data model or a specific version.
        /// </summary>
        /// <param name="dataModelIdentity">Data model identity to get associations for.</param>
        /// <param name="dataModelAssociationsFilter">Flag which defines how to filter the associations for this data model.</param>
        /// <returns>Collection of data model associations.</returns>
        public DataModelAssociationCollection GetDataModelAssociations(DataModelIdentity dataModelIdentity, DataModelAssociationsFilter dataModelAssociationsFilter)
        {
            DataModelAssociationCollection dataModelAssociations = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IDataModelRepository dataModelRepository = RepositoryFactory.CreateDataModelRepository();
                dataModelAssociations = dataModelRepository.GetDataModelAssociations(dataModelIdentity, dataModelAssociationsFilter);
                scope.Complete();
            }
            return dataModelAssociations;
        }


        /// <summary>
        /// Determines if a data model is in use.
        /// </summary>
        /// <param name="dataModelIdentity">Data model identity of the data model to check in use status on.</param>
        /// <returns>True if the data model is in use, false if not.</returns>
        public bool IsDataModelInUse(DataModelIdentity dataModelIdentity)
        {
            bool isDataModelInUse = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IDataModelRepository dataModelRepository = RepositoryFactory.CreateDataModelRepository();
                isDataModelInUse = dataModelRepository.IsDataModelInUse(dataModelIdentity);
                scope.Complete();
            }

            return isDataModelInUse;
        }

        /// <summary>
        /// Determines if a data model is locked by the given resource.
        /// </summary>
        /// <param name="dataModelIdentity">Data model identity to check lock status on.</param>        
        /// <returns>Resource Identity of user who has this data model locked, otherwise null.</returns>
        public ResourceIdentity GetDataModelLockedByUser(DataModelIdentity dataModelIdentity)
        {
            // Both the identity and its id must be present; an empty id is rejected before any
            // database work.
            ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("dataModelIdentity", dataModelIdentity.Id);

            ResourceIdentity resourceIdentity = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IDataModelRepository dataModelRepository = RepositoryFactory.CreateDataModelRepository();
                resourceIdentity = dataModelRepository.GetDataModelLockedByUser(dataModelIdentity);
                scope.Complete();
            }

            return resourceIdentity;
        }

        /// <summary>
        /// Gets the latest data model version for the specified data model.
        /// </summary>
        /// <param name="dataModelIdentity">Data model to get latest version for.</param>
        /// <returns>Latest data model version.</returns>
        public double GetLatestDataModelVersion(DataModelIdentity dataModelIdentity)
        {
            // Zero is only the placeholder before the repository answers; the returned value is
            // whatever the repository reports.
            double latestVersion = 0d;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IDataModelRepository dataModelRepository = RepositoryFactory.CreateDataModelRepository();
                latestVersion = dataModelRepository.GetLatestDataModelVersion(dataModelIdentity);
                scope.Complete();
            }

            return latestVersion;
        }

        /// <summary>
        /// The retain count is passed through unchanged; which models qualify is decided by the
        /// repository.
        /// </summary>
        public DataModelIdentityCollection GetDataModelsToDelete(short numberToRetain)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IDataModelRepository repository = RepositoryFactory.CreateDataModelRepository();
                DataModelIdentityCollection result = repository.GetDataModelsToDelete(numberToRetain);
                scope.Complete();
                // Returning inside the using still disposes the scope, and Complete has already
                // been called, so the suppressed scope ends normally.
                return result;
            }
        }

        public DataModelIdentity GetDataModelToDelete(string uniqueId)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IDataModelRepository repository = RepositoryFactory.CreateDataModelRepository();
                DataModelIdentity result = repository.GetDataModelToDelete(uniqueId);
                scope.Complete();
                return result;
            }

        }
    }
}
