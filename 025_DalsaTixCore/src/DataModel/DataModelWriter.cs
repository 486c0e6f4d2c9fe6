/*
 * Writes data model changes through the data model repository, each inside a transaction scope
 * that joins the caller's ambient transaction or starts a new one. Every method follows the same
 * steps: check arguments where needed, get a repository from RepositoryFactory, call one
 * repository method, then mark the scope complete. If an exception is thrown before Complete, the
 * scope is disposed without committing. SaveDataModel is the one method that makes two repository
 * calls in one scope, so its save and its reference-name update commit or roll back together.
 */
using System.Diagnostics.CodeAnalysis;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tags;

namespace DalsaTix.Core.DataModel
{
    /// <summary>
    /// Suppresses the code-analysis rule that asks for properties in place of methods such as
    /// GetDataModel.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "required")]
    public class DataModelWriter
    {
        /// <summary>
        /// Returns the identity the repository gives back for the saved model; release is passed to
        /// the repository unchanged.
        /// </summary>
        public DataModelIdentity SaveDataModel(Model.Server.DataModel dataModel, bool release, bool isNewDataModel)
        {
            var identity = new DataModelIdentity();
            // The repository is created before the scope opens, and both repository calls below
            // use this one instance.
            IDataModelRepository repository = RepositoryFactory.CreateDataModelRepository();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                identity = repository.SaveDataModel(dataModel, release);
                
                // checks if datamodel was saved with 'save as new'
                if (!isNewDataModel)
                {
                    repository.UpdateDataModelReferenceName(identity);
                }
                
                scope.Complete();
            }

            return identity;
        }

        /// <summary>
        /// Updates the owner id recorded for the data model, with no argument checks before the
        /// repository call.
        /// </summary>
        public void UpdateDataModelOwnerId(DataModelIdentity dataModelIdentity)
        {
            IDataModelRepository dataModelRepository = RepositoryFactory.CreateDataModelRepository();
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                dataModelRepository.UpdateDataModelOwnerId(dataModelIdentity);                
                scope.Complete();
            }
        }

        /// <summary>
        /// Locks the specified data model.
        /// </summary>
        /// <param name="dataModelIdentity">Data model identity.</param>
        /// <param name="resourceIdentity">Resource identity.</param>
        public void LockDataModel(DataModelIdentity dataModelIdentity, ResourceIdentity resourceIdentity)
        {
            // Both identities must be non-null and both ids non-empty. These checks run before any
            // transaction is opened, so bad input fails before the repository is reached.
            ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("dataModelId", dataModelIdentity.Id);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceIdentity.Id);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IDataModelRepository dataModelRepository = RepositoryFactory.CreateDataModelRepository();
                dataModelRepository.LockDataModel(dataModelIdentity, resourceIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Unlocks the specified data model.
        /// </summary>
        /// <param name="dataModelIdentity">Data model identity.</param>
        /// <param name="resourceIdentity">Resource identity.</param>
        public void UnlockDataModel(DataModelIdentity dataModelIdentity, ResourceIdentity resourceIdentity, bool force)
        {
            // Runs the same checks as LockDataModel, and force is passed straight to the
            // repository.
            ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("dataModelId", dataModelIdentity.Id);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceIdentity.Id);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IDataModelRepository dataModelRepository = RepositoryFactory.CreateDataModelRepository();
                dataModelRepository.UnlockDataModel(dataModelIdentity, resourceIdentity, force);
                scope.Complete();
            }
        }

        //v1.3 - supports deleting a specific version
        public void DeleteDataModel(DataModelIdentity dataModelIdentity, double latestVersion, bool deleteSpecifiedVersion, TagIdentityCollection tags = null)
        {
            // Only the identity is checked here. The version, the deleteSpecifiedVersion flag and
            // the optional tags, null by default, go to the repository as given.
            ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IDataModelRepository dataModelRepository = RepositoryFactory.CreateDataModelRepository();
                dataModelRepository.DeleteDataModel(dataModelIdentity, latestVersion, deleteSpecifiedVersion, tags);
                scope.Complete();
            }
        }

        /// <summary>
        /// Gets a data model by data model identity.
        /// </summary>
        /// <param name="dataModelIdentity">Data model identity.</param>
        /// <returns>Data model.</returns>
        public Model.Server.DataModel GetDataModel(DataModelIdentity dataModelIdentity)
        {
            Model.Server.DataModel dataModel = null;

            // Uses a Required scope, unlike the read methods of DataModelReader, which suppress
            // the ambient transaction. This read therefore takes part in the caller's transaction
            // when there is one.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IDataModelRepository dataModelRepository = RepositoryFactory.CreateDataModelRepository();
                dataModel = dataModelRepository.GetDataModel(dataModelIdentity);
                scope.Complete();
            }

            return dataModel;
        }
    }
}
