using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.SpaPackages;
    using System;
    using System.Linq;
    using System.Collections.Specialized;

    /// <summary>
    /// Package Repository
    /// </summary>
    public interface ISpaPackageRepository
    {
        /// <summary>
        /// Save a package.The method validates the package based on encrypt flag,lock status, unique name, auto-promote, last modified timestamp, package version and deployment server 
        /// </summary>
        /// <param name="packageInfo"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="isImport"></param>
        /// <returns>SpaPackageIdentity</returns>
        SpaPackageIdentity SavePackage(SpaPackage packageInfo, ResourceIdentity resourceIdentity, bool isImport);

        /// <summary>
        /// DeletePackage.The method validates the package locking with a resource,Pacakge is deployed or not,package's deployment server and rollback timeout 
        /// </summary>
        /// <param name="packageIdentity"></param>
        /// <param name="isSolutionRollback"></param>
        void DeletePackage(SpaPackageIdentity packageIdentity, bool isSolutionRollback);

        /// <summary>
        /// SpaPackage
        /// </summary>
        /// <param name="packageIdentity"></param>
        /// <returns>SpaPackage</returns>
        SpaPackage GetPackage(SpaPackageIdentity packageIdentity);

        /// <summary>
        /// GetPackageSummary
        /// </summary>
        /// <param name="packageIdentity"></param>
        /// <returns>SpaPackageSummary</returns>
        SpaPackageSummary GetPackageSummary(SpaPackageIdentity packageIdentity);

        /// <summary>
        /// GetPackages
        /// </summary>
        /// <param name="resourceIdentity"></param>
        /// <param name="filter"></param>
        /// <returns>SpaPackageSummaryCollection</returns>
        SpaPackageSummaryCollection GetPackages(ResourceIdentity resourceIdentity, PackageFilter filter);

        /// <summary>
        /// GetSpaPackageVersions
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="packageId"></param>
        /// <returns>SpaPackageVersionCollection</returns>
        SpaPackageVersionCollection GetSpaPackageVersions(string resourceId, string packageId);

        /// <summary>
        /// GetPackagesByIdentities
        /// </summary>
        /// <param name="packageIdentities"></param>
        /// <returns>SpaPackageSummaryCollection</returns>
        SpaPackageSummaryCollection GetPackagesByIdentities(StringCollection packageIdentities);

        /// <summary>
        /// GetPackageImportOptions
        /// </summary>
        /// <param name="id"></param>
        /// <returns>SpaPackageImportOptions</returns>
        SpaPackageImportOptions GetPackageImportOptions(string id);

        /// <summary>
        /// SavePackageImportOptions
        /// </summary>
        /// <param name="spaPackageImportOptions"></param>
        /// <returns>string</returns>
        string SavePackageImportOptions(SpaPackageImportOptions spaPackageImportOptions);

        /// <summary>
        /// CheckPackage Permission for user
        /// </summary>
        /// <param name="spaPackageIdentity"></param>
        /// <param name="resourceId"></param>
        /// <param name="accessType"></param>
        /// <returns></returns>
        PermissionType GetAccessPermission(SpaPackageIdentity spaPackageIdentity, string resourceId, AccessType accessType);
        
        /// <summary>
        /// Method to getPackageLockedBy for RemoteSourceControl
        /// </summary>
        /// <param name="packageIdentity"></param>
        /// <returns></returns>
        ResourceIdentity IsPackageLocked(SpaPackageIdentity packageIdentity);

        /// <summary>
        /// Method to get packages for categories, defined in the category filter
        /// </summary>
        /// <param name="packageArtifactFilter"></param>
        /// <param name="resource"></param>
        /// <returns></returns>
        SpaPackageIdentityCollection GetPackageIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter, ResourceIdentity resource);

        /// <summary>
        /// Method to get the unique package name, based on the existing packages. This will be called from sync jobs in capture services, 
        /// to ensure that the packages are not overlapping with each other.
        /// </summary>
        /// <param name="spaPackageIdentity"></param>
        /// <returns></returns>
        string GetUniquePackageName(SpaPackageIdentity spaPackageIdentity);

        /// <summary>
        /// DeleteDeploymentServer
        /// </summary>
        /// <param name="deploymentServerIdentity"></param>
        void DeleteDeploymentServer(DeploymentServerIdentity deploymentServerIdentity);

        /// <summary>
        /// GetDeploymentServer
        /// </summary>
        /// <param name="deploymentServerIdentity"></param>
        /// <returns>DeploymentServer</returns>
        DeploymentServer GetDeploymentServer(DeploymentServerIdentity deploymentServerIdentity);

        /// <summary>
        /// GetDeploymentServers
        /// </summary>
        /// <returns>DeploymentServerIdentityCollection</returns>
        DeploymentServerIdentityCollection GetDeploymentServers();
        
        /// <summary>
        /// AddDeploymentServer
        /// </summary>
        /// <param name="deploymentServer"></param>
        /// <returns></returns>
        DeploymentServerIdentity AddDeploymentServer(DeploymentServer deploymentServer);

        /// <summary>
        /// UpdateDeploymentServer
        /// </summary>
        /// <param name="deploymentServer"></param>
        void UpdateDeploymentServer(DeploymentServer deploymentServer);

        /// <summary>
        /// Method to lock a Package.To lock a Package, it should not be locked by other resource or
        /// not deployed or not partially promoted.
        /// </summary>
        /// <param name="packageIdentity"></param>
        /// <param name="resourceIdentity"></param>
        void LockPackage(SpaPackageIdentity packageIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Method to Unlock a Package, it check's for locked by  correct resource or not deployed.
        /// </summary>
        /// <param name="packageIdentity"></param>
        /// <param name="resourceIdentity"></param>
        void UnlockPackage(SpaPackageIdentity packageIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Method to unlock by force
        /// </summary>
        /// <param name="packageIdentity"></param>
        void UnlockPackageByForce(SpaPackageIdentity packageIdentity);

        /// <summary>
        /// Method to Check whether Package exist
        /// </summary>
        /// <param name="spaPackageIdentity"></param>
        /// <returns></returns>
        bool DoesPackageExist(SpaPackageIdentity spaPackageIdentity);

        /// <summary>
        /// Method to get package working Folder
        /// </summary>
        /// <param name="packageIdentity"></param>
        /// <returns></returns>
        string GetPackageWorkingFolder(SpaPackageIdentity packageIdentity);

        /// <summary>
        /// Method to encrypt the deploymentserver passwords and update it in the db
        /// </summary>
        /// <param name="oldSecurityKey"></param>
        /// <param name="newSecurityKey"></param>
        void EncryptDeploymentServerPassword(string oldSecurityKey, string newSecurityKey);

        /// <summary>
        /// GetDeploymentServerDetails
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is Ok")]
        DeploymentServerCollection GetDeploymentServerDetails();

        /// <summary>
        /// Method to get the Obsolete Packages to delete
        /// </summary>
        /// <param name="numberToRetain"></param>
        /// <returns></returns>
        SpaPackageIdentityCollection GetPackagesToDelete(short numberToRetain);
        
        /// <summary>
        /// Method to get package identity
        /// </summary>
        /// <param name="packageIdentity"></param>
        /// <returns></returns>
        SpaPackageIdentity GetPackageIdentity(SpaPackageIdentity packageIdentity);

        /// <summary>
        /// Method to Get Package To Delete
        /// </summary>
        /// <param name="packageId"></param>
        /// <returns></returns>
        SpaPackageIdentity GetPackageToDelete(string packageId);
    }
}
