using DalsaTix.Core.Model.ImportArtifacts;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Integration.Common.ErrorHandling;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    [ServiceContract]
    public interface IPackageService
    {
        /// <summary>
        /// Adds or updates the package.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="packageInfo">The package.</param>
        /// <param name="isImportExport">True if call is made for either import, export or template download.</param>
        /// <returns>Package Identity</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SpaPackageIdentity SavePackage(string sessionId, DalsaTix.Core.Model.SpaPackages.SpaPackage packageInfo, bool isImportExport = false);

        /// <summary>
        /// Deletes the package.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="packageIdentity">The package identity.</param>
        /// <returns>void.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeletePackage(string sessionId, SpaPackageIdentity packageIdentity);

        /// <summary>
        /// Gets the package.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="packageIdentity">The package identity.</param>
        /// <param name="isImportExport">True if call is made for either import, export or template download.</param>
        /// <returns>The package.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.SpaPackages.SpaPackage GetPackage(string sessionId, SpaPackageIdentity packageIdentity, bool isImportExport = false);


        /// <summary>
        /// Checks if a package exists with the specified identity.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="packageIdentity">The package identity.</param>
        /// <returns>True if package is found, False otherwise.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool DoesPackageExist(string sessionId, SpaPackageIdentity packageIdentity);

        /// <summary>
        /// Copies a package and returns the identifier of the copy.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="packageIdentity">the package identity.</param>
        /// <returns>SpaPackageIdentity.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SpaPackageIdentity CopyPackage(string sessionId, SpaPackageIdentity packageIdentity);

        /// <summary>
        /// Gets the package's summary.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="packageIdentity">The package identity.</param>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SpaPackageSummary GetPackageSummary(string sessionId, SpaPackageIdentity packageIdentity);

        /// <summary>
        /// Gets the packages summary matching the filter.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="filter">The package filter.</param>
        /// <returns>Summary of packages.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SpaPackageSummaryCollection GetPackages(string sessionId, PackageFilter filter);

        /// <summary>
        /// Exports the package.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="packageIdentity">The package identity.</param>
        /// <param name="deploymentIdentity">The package deployment identity.</param>
        ///<returns>package data</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        byte[] ExportPackage(string sessionId, SpaPackageIdentity packageIdentity, PackageDeploymentIdentity deploymentIdentity);

        /// <summary>
        /// Export Package to File.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="packageIdentity">The package identity.</param>
        /// <param name="deploymentIdentity">The package deployment identity.</param>
        /// <param name="fileLocationToSave">The file location to save the package.</param>
        /// <returns>void.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ExportPackageToFile(string sessionId, SpaPackageIdentity packageIdentity, PackageDeploymentIdentity deploymentIdentity, string fileLocationToSave);



        /// <summary>
        /// Compares the packages.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="leftPackage">The left package data.</param>
        /// <param name="rightPackage">The right package data.</param>
        /// <returns>SpaPackageComparisonSummary object.</returns>
        [OperationContract]
        SpaPackageComparisonSummary ComparePackages(string sessionId, byte[] leftPackage, byte[] rightPackage);

        /// <summary>
        /// Imports the package.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="packageData">The package data.</param>
        /// <param name="importOptions">The import options.</param>
        /// <returns>Returns the import result.</returns>
        [OperationContract]
        SpaPackageImportResult ImportPackage(string sessionId, byte[] packageData, SpaPackageImportOptions importOptions);

        /// <summary>
        /// Compares the packages using manifest.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="leftPackageManifest">The left package manifest.</param>
        /// <param name="rightPackageManifest">The right package manifest.</param>
        /// <returns>SpaPackageComparisonSummary object.</returns>
        [OperationContract]
        SpaPackageComparisonSummary ComparePackagesUsingManifest(string sessionId, string leftPackageManifest, string rightPackageManifest);

        /// <summary>
        /// Gets the package data.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="packageData">The package data.</param>
        /// <returns>SpaPackageComparisonSummary</returns>
        [OperationContract]
        SpaPackageComparisonSummary GetPackageData(string sessionId, byte[] packageData);

        /// <summary>
        /// Gets the package data for associations.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="spaPackageItems">The package items.</param>
        /// <param name="itemAssociations">The association options.</param>
        /// <param name="isExportCall">Marks whether package data call is from export or template flow.</param>
        /// <param name="spaPackageData">SpaPackageData object.</param>
        /// <param name="isPackageItemTypeConversionNeeded">True, if package item type needs to be converted from old format to new format. This is applicable for template flows only.</param>
        /// <returns>SpaPackageData object.</returns>
        [OperationContract]
        SpaPackageData GetPackageDataForAssociations(string sessionId, SpaPackageItemCollection spaPackageItems, ItemAssociationsOptions itemAssociations, bool isExportCall = false, SpaPackageData spaPackageData = null, bool isPackageItemTypeConversionNeeded = false);

        /// <summary>
        /// Searches the package artifacts.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="packageArtifactFilter">The package artifact filter.</param>
        /// <returns>SpaPackageData object.</returns>
        [OperationContract]
        SpaPackageData SearchPackageArtifacts(string sessionId, PackageArtifactFilter packageArtifactFilter);

        /// <summary>
        /// Saves the package import option.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="spaPackageImportOptions">The package import options.</param>
        /// <returns>string.</returns>
        [OperationContract]
        string SavePackageImportOptions(string sessionId, SpaPackageImportOptions spaPackageImportOptions);

        /// <summary>
        /// Gets the package import options.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="locale">The locale.</param>
        /// <returns>SpaPackageImportOptions.</returns>
        [OperationContract]
        SpaPackageImportOptions GetPackageImportOptions(string sessionId, string id, string locale);

        /// <summary>
        /// Imports the package.  This operation returns information about whether a Process or Case Type/Stage has changed.  If replace option is set, then the specified package data will replace the existing Process or Case Type/Stage.  
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="packageData">The package data.</param>
        /// <param name="importOptions">The import options.</param>
        /// <returns>SpaPackageImportResult.</returns>
        [OperationContract]
        SpaPackageImportResult ImportPackage2(string sessionId, byte[] packageData, SpaPackageImportOptions2 importOptions);

        /// <summary>
        /// Imports the package from bytes.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="packageData">The package data.</param>
        /// <param name="importOptions">The import options.</param>
        /// <returns>SpaPackageImportResult.</returns>
        [OperationContract]
        SpaPackageImportResult ImportPackageFromBytes(string sessionId, byte[] packageData, SpaPackageImportOptions3 importOptions);

        /// <summary>
        /// Imports the package from the specified file path.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="packageDataPath">The complete package folder path.</param>
        /// <param name="importOptions">The import options.</param>
        /// <returns>PackageImportResult.</returns>
        [OperationContract]
        PackageImportResult ImportPackageFromFile(string sessionId, string packageDataPath, SpaPackageImportOptions3 importOptions);

        /// <summary>
        /// Returns the collection of a role's members.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session.</param>
        /// <param name="spaPackageItemCollection">The identifiers of the roles whose members are desired.</param>
        /// <returns>ResourceIdentityCollection</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Resources.ResourceIdentityCollection GetRoleMembers(string sessionId, SpaPackageItemCollection spaPackageItemCollection);

        /// <summary>
        /// Returns the collection of Spa Package Versions.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session.</param>
        /// <param name="packageIdentity">The package identity.</param>
        /// <returns>Collection of Spa Package Versions.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SpaPackageVersionCollection GetSpaPackageVersions(string sessionId, SpaPackageIdentity packageIdentity);

        /// <summary>
        /// Gets ths package deployment items for specified package items.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="spaPackageItems">The package items.</param>
        /// <param name="includeDeviceSettings">if set to <c>true</c> [include device settings].</param>
        /// <returns>PackageDeploymentItems</returns>
        [OperationContract]
        PackageDeploymentItems GetDeploymentItemsForPackage(string sessionId, SpaPackageItemCollection spaPackageItems, bool includeDeviceSettings);

        /// <summary>
        /// Gets a package deployments.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session.</param>
        /// <param name="packageIdentity">The package identity.</param>
        /// <returns>PackageDeploymentIdentityCollection identity</returns>
        [OperationContract]
        PackageDeploymentIdentityCollection GetPackageDeployments(string sessionId, SpaPackageIdentity packageIdentity);

        /// <summary>
        /// Adds the deployment server.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deploymentServer">The TaldeRo deployment target</param>
        /// <returns>TaDeploymentServer identity</returns>
        [OperationContract]
        DeploymentServerIdentity AddDeploymentServer(string sessionId, DeploymentServer deploymentServer);

        /// <summary>
        /// Updates the deployment server.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deploymentServer">The TaldeRo deployment target</param>
        /// <returns>void.</returns>
        [OperationContract]
        void UpdateDeploymentServer(string sessionId, DeploymentServer deploymentServer);

        /// <summary>
        /// Gets the deployment server.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="serverIdentity">The server identity.</param>
        /// <param name="maskPassword">if set to <c>true</c> [mask password].</param>
        /// <returns>TaDeploymentServer.</returns>
        [OperationContract]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        DeploymentServer GetDeploymentServer(string sessionId, DeploymentServerIdentity serverIdentity, bool maskPassword = false);

        /// <summary>
        /// Gets the deployment servers.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>Collection of deployment server identities.</returns>
        [OperationContract]
        DeploymentServerIdentityCollection GetDeploymentServers(string sessionId);


        /// <summary>
        /// Deletes the deployment server.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deploymentServerIdentity">The deployment server identity.</param>
        /// <returns>void.</returns>
        [OperationContract]
        void DeleteDeploymentServer(string sessionId, DeploymentServerIdentity deploymentServerIdentity);

        /// <summary>
        /// Deployments the package.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deployment">The package deployment.</param>
        /// <returns>PackageDeploymentResult.</returns>
        [OperationContract]
        PackageDeploymentResult DeployPackage(string sessionId, Deployment deployment);

        /// <summary>
        /// Locks the package.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session.</param>
        /// <param name="packageIdentity">The package identity.</param>
        /// <returns>Void.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockPackage(string sessionId, SpaPackageIdentity packageIdentity);

        /// <summary>
        /// Unlocks the package by force.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session.</param>
        /// <param name="packageIdentity">The package identity.</param>
        /// <returns>Void.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockPackageByForce(string sessionId, SpaPackageIdentity packageIdentity);

        /// <summary>
        /// Unlocks the package.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session.</param>
        /// <param name="packageIdentity">The package identity.</param>
        /// <returns>Void.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockPackage(string sessionId, SpaPackageIdentity packageIdentity);

        /// <summary>
        /// Rollback the artifact provided inside the rollbackLog object.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="rollbackLog">The RollbackLog object.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RollbackPackage(string sessionId, RollbackLog rollbackLog);

        /// <summary>
        /// Deploys designer package.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deployment">The deployment.</param>
        /// <returns> Import artifact result</returns>
        ImportArtifactsResult DeployDesignerPackage(string sessionId, DesignerDeployment deployment, Resources.ResourceIdentity resourceIdentity, bool isDeploymentScheduleExecution, JobScheduleIdentity jobScheduleIdentity, bool performRollback);

        /// <summary>
        /// Gets the package to delete.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="packageId">The package identifier.</param>
        /// <returns>SpaPackageIdentity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SpaPackageIdentity GetPackageToDelete(string sessionId, string packageId);
    }

}
