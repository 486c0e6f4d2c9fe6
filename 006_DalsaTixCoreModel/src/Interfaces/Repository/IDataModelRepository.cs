using System.Collections.Specialized;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Tags;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    using DataModel = DalsaTix.Core.Model.Server.DataModel;
    /// <summary>
    /// Exposes all methods necessary for performing data model operations
    /// </summary>
    public interface IDataModelRepository
    {
        /// <summary>
        /// Gets all data model summaries
        /// </summary>
        /// <param name="dataModelFilter">Search filter to search data models</param>
        /// <returns>Collection of data model summaries</returns>
        DataModelSummaryCollection GetDataModels(DataModelFilter dataModelFilter);

        /// <summary>
        /// Adds a new data model to the system. If you release a new data model, then it must have a different name than the
        /// unreleased one that is checked out.  Otherwise, the unreleased data model will overwrite the new data model.
        /// </summary>
        /// <param name="dataModel">Data Model</param>
        /// <param name="release"></param>
        /// <returns>Data Model Identity of the new or existing released data model</returns>
        DataModelIdentity SaveDataModel(DataModel dataModel, bool release);

        /// <summary>
        /// Gets a specific data model from the system
        /// </summary>
        /// <param name="dataModelIdentity">Identity of the data model</param>
        /// <returns></returns>
        DataModel GetDataModel(DataModelIdentity dataModelIdentity);

        /// <summary>
        /// Locks a data model so no one else can use it until it is unlocked
        /// </summary>
        /// <param name="dataModelIdentity">Identity of the data model</param>
        /// <param name="resourceIdentity">Resource identity</param>
        void LockDataModel(DataModelIdentity dataModelIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Unlocks the data model so others may use it
        /// </summary>
        /// <param name="dataModelIdentity">Identity of the data model</param>
        /// <param name="lockResourceInfo">Resource identity</param>
        /// <param name="force">Whether to force the data model to be checked out</param>
        void UnlockDataModel(DataModelIdentity dataModelIdentity, ResourceIdentity lockResourceInfo, bool force);

        /// <summary>
        /// Gets all the versions of a data model
        /// </summary>
        /// <param name="dataModelIdentity">Identity of the data model</param>
        /// <returns>Collection of data model versions</returns>
        DataModelVersionCollection GetDataModelVersions(DataModelIdentity dataModelIdentity);

        /// <summary>
        /// Gets Local data models based on filter
        /// </summary>
        /// <param name="dataModelFilter">Filter object for data models</param>
        /// <returns>Collection of Local data model</returns>
        DataModelCollection GetLocalDataModels(DataModelFilter dataModelFilter);

        /// <summary>
        /// Gets the data model identities for given categories
        /// </summary>
        /// <returns>Returns the list of data model identities</returns>
        DataModelIdentityCollection GetDataModelIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);

        /// <summary>
        /// Gets global data models based on the specified collection of identities.
        /// </summary>
        /// <param name="dataModelIds">Identities of the data models to retrieve.</param>
        /// <param name="returnOnlyReleasedVersion">Flag to return the released version only</param>
        /// <returns>Released data model collection</returns>
        DataModelCollection GetGlobalDataModels(StringCollection dataModelIds, bool returnOnlyReleasedVersion);

        /// <summary>
        /// Retrieves the identities of the latest or released global data models based on the specified collection of identities.
        /// </summary>
        /// <param name="dataModelIds">Identities of the data models to retrieve.</param>
        /// <returns>Collection of data model identities</returns>
        DataModelIdentityCollection GetLatestGlobalDataModelIdentities(StringCollection dataModelIds);

        /// <summary>
        /// Saves a collection of data models
        /// </summary>
        /// <param name="dataModels">Collection of data models</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="lastModifiedBy">Identity of the resource that is modifying the data model</param>
        /// <param name="lockedBy">Identity of the resource that has the data model locked or null if it is unlocked</param>
        void SaveDataModels(DataModelCollection dataModels, ProcessIdentity processIdentity, ResourceIdentity lastModifiedBy, ResourceIdentity lockedBy);

        /// <summary>
        /// Deletes a specified data model from the system
        /// </summary>
        /// <param name="dataModelIdentity">Identity of the data model</param>
        /// <param name="latestVersion">The latest version number of the data model</param>
        /// <param name="deleteSpecifiedVersion">Flag to indicate whether to delete the specified version</param>
        /// <param name="tags">The list of tags to be deleted from the artifact</param>
        void DeleteDataModel(DataModelIdentity dataModelIdentity, double latestVersion, bool deleteSpecifiedVersion, TagIdentityCollection tags = null);

        /// <summary>
        /// Gets the list of Datamodel identities used in the specified process
        /// </summary>
        /// <param name="processId">Identity of the process</param>
        /// <returns>Collection of data model identities</returns>
        DataModelIdentityCollection GetDataModelsUsedInProcess(ProcessIdentity processId);

        /// <summary>
        /// Gets the associations for a data model
        /// </summary>
        /// <param name="dataModelIdentity">Identity of the data model</param>
        /// <param name="dataModelAssociationsFilter">The filter of associations that should be returned</param>
        /// <returns>Associations of the data model</returns>
        DataModelAssociationCollection GetDataModelAssociations(DataModelIdentity dataModelIdentity, DataModelAssociationsFilter dataModelAssociationsFilter);

        /// <summary>
        /// Determines if the datamodel is in use
        /// </summary>
        /// <param name="dataModelIdentity">Identity of the data model</param>
        /// <returns>Indicates if the data model is in use by another artifact</returns>
        bool IsDataModelInUse(DataModelIdentity dataModelIdentity);

        /// <summary>
        /// Updates the datamodel references
        /// </summary>
        /// <param name="dataModelIdentity">Datamodel Identity</param>
        void UpdateDataModelReferenceName(DataModelIdentity dataModelIdentity);

        /// <summary>
        /// Gets the latest data model version in the system
        /// </summary>
        /// <param name="dataModelIdentity">Data model identity</param>
        /// <returns>latest datamodel version number</returns>
        double GetLatestDataModelVersion(DataModelIdentity dataModelIdentity);

        /// <summary>
        /// Gets all versions of data models based on the specified collection of identities.
        /// </summary>
        /// <param name="dataModelIds">Identities of the data models to retrieve.</param>
        /// <returns>Released and unreleased data model collection</returns>
        DataModelSummaryCollection GetDataModels(StringCollection dataModelIds);

        /// <summary>
        /// Gets the resource identity the user whom locked the datamodel
        /// </summary>
        /// <param name="dataModelIdentity">Identity of DataModel</param>
        /// <returns>The resource identity of the locked user</returns>
        ResourceIdentity GetDataModelLockedByUser(DataModelIdentity dataModelIdentity);

        /// <summary>
        /// Updates the OwnerId of data model to handle duplicate unique ids
        /// </summary>
        /// <param name="dataModelIdentity">Identity of datamodel</param>
        void UpdateDataModelOwnerId(DataModelIdentity dataModelIdentity);

        /// <summary>
        /// Gets the list of datamodel ids that needs to be deleted.
        /// </summary>
        /// <param name="numberToRetain">number of versions that needs to be retained</param>
        /// <returns>Collection of unreferenced datamodels</returns>
        DataModelIdentityCollection GetDataModelsToDelete(short numberToRetain);

        /// <summary>
        /// Gets the unreferenced datamodel entry in datamodel for a given uniqueId(Used in purging)
        /// </summary>
        /// <param name="uniqueId">UniqueId of a datamodel</param>
        /// <returns>DataModelIdentity</returns>
        DataModelIdentity GetDataModelToDelete(string uniqueId);
    }
}
