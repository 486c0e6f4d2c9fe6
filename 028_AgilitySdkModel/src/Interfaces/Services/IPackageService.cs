/*
 * Declares the WCF contract for saving, copying, versioning, locking, exporting, importing,
 * comparing and deploying packages, and for managing deployment servers. Package content moves as
 * a byte array held whole in one message or as a manifest string for comparison. File operations
 * send only a path, so the content itself never crosses the wire. Operations whose names end in 2
 * take an extra options or identity argument and sit beside the originals, since WCF needs unique
 * operation names within a contract. Operations marked with FaultContract can return
 * CustomExceptionDetail as a typed fault, while the rest have no such fault in their contract.
 */
using System.ServiceModel;
using Agility.Sdk.Model.Package;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.SpaPackages;
using DalsaTix.Integration.Common.ErrorHandling;

namespace Agility.Sdk.Model.Interfaces.Services
{
    [ServiceContract(Name = "IPackageService",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IPackageService
    {
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SpaPackageIdentity SavePackage(string sessionId, SpaPackage packageInfo);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeletePackage(string sessionId, SpaPackageIdentity packageIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PackageDeploymentResult DeployPackage(string sessionId, Deployment deployment);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SpaPackage GetPackage(string sessionId, SpaPackageIdentity packageIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SpaPackageIdentity CopyPackage(string sessionId, SpaPackageIdentity packageIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SpaPackageSummary GetPackageSummary(string sessionId, SpaPackageIdentity packageIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SpaPackageSummaryCollection GetPackages(string sessionId, PackageFilter filter);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        byte[] ExportPackage(string sessionId, SpaPackageIdentity packageIdentity);

        /// <summary>
        /// Declares no FaultContract, so this operation has no typed CustomExceptionDetail fault in
        /// its contract; the same holds for every operation from here down to
        /// ImportPackageFromFile.
        /// </summary>
        [OperationContract]
        SpaPackageComparisonSummary ComparePackages(string sessionId, byte[] leftPackage, byte[] rightPackage);

        [OperationContract]
	    SpaPackageImportResult ImportPackage(string sessionId, byte[] packageData, SpaPackageImportOptions spaPackageImportOptions);

        /// <summary>
        /// Takes SpaPackageImportOptions2 in place of SpaPackageImportOptions, and both operations
        /// stay callable side by side because each has its own operation name.
        /// </summary>
        [OperationContract]
	    SpaPackageImportResult ImportPackage2(string sessionId, byte[] packageData, SpaPackageImportOptions2 importOptions);

        /// <summary>
        /// Compares two manifests passed as strings instead of whole package bytes, so the request
        /// carries no package content.
        /// </summary>
        [OperationContract]
        SpaPackageComparisonSummary ComparePackagesUsingManifest(string sessionId, string leftPackageManifest, string rightPackageManifest);

        /// <summary>
        /// Takes a single package yet returns the same SpaPackageComparisonSummary type that the
        /// two-sided comparison operations return.
        /// </summary>
        [OperationContract]
        SpaPackageComparisonSummary GetPackageData(string sessionId, byte[] packageData);

        [OperationContract]
        SpaPackageData GetPackageDataForAssociations(string sessionId, SpaPackageItemCollection spaPackageItems);

        [OperationContract]
        SpaPackageData GetPackageDataForAssociations2(string sessionId, SpaPackageItemCollection spaPackageItems,
            ItemAssociationsOptions itemAssociations);

        [OperationContract]
        SpaPackageData SearchPackageArtifacts(string sessionId, PackageArtifactFilter packageArtifactFilter);

        [OperationContract]
        string SavePackageImportOptions(string sessionId, SpaPackageImportOptions spaPackageImportOptions);

        [OperationContract]
        SpaPackageImportResult ImportPackageFromBytes(string sessionId, byte[] packageData, SpaPackageImportOptions3 importOptions);

        /// <summary>
        /// Only the path string travels in the request. The result is a PackageImportResult, not
        /// the SpaPackageImportResult the other import operations return.
        /// </summary>
        [OperationContract]
        PackageImportResult ImportPackageFromFile(string sessionId, string packageDataPath, SpaPackageImportOptions3 importOptions);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        byte[] ExportPackageToBytes(string sessionId, SpaPackageIdentity packageIdentity);


        /// <summary>
        /// Same request as ExportPackageToBytes plus a PackageDeploymentIdentity, the type whose
        /// collection GetPackageDeployments returns for a package.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        byte[] ExportPackageToBytes2(string sessionId, SpaPackageIdentity packageIdentity, PackageDeploymentIdentity deploymentIdentity);

        /// <summary>
        /// Returns nothing, and only the package identity and a destination path are sent. The void
        /// operation is still request-reply rather than one-way, so the caller waits and any
        /// failure arrives as a CustomExceptionDetail fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ExportPackageToFile(string sessionId, SpaPackageIdentity packageIdentity, string fileLocationToSave);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ExportPackageToFile2(string sessionId, SpaPackageIdentity packageIdentity, PackageDeploymentIdentity deploymentIdentity, string fileLocationToSave);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentityCollection GetRoleMembers(string sessionId, SpaPackageItemCollection spaPackageItemCollection);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SpaPackageVersionCollection GetSpaPackageVersions(string sessionId, SpaPackageIdentity packageIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PackageDeploymentItems GetDeploymentItemsForPackage(string sessionId, SpaPackageItemCollection spaPackageItems, bool includeDeviceSettings);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PackageDeploymentIdentityCollection GetPackageDeployments(string sessionId, SpaPackageIdentity packageIdentity);

        /// <summary>
        /// Returns the identity of the new server, which GetDeploymentServer and
        /// DeleteDeploymentServer take; UpdateDeploymentServer takes the whole object instead.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeploymentServerIdentity AddDeploymentServer(string sessionId, DeploymentServer deploymentServer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDeploymentServer(string sessionId, DeploymentServer deploymentServer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeploymentServer GetDeploymentServer(string sessionId, DeploymentServerIdentity deploymentServerIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeploymentServerIdentityCollection GetDeploymentServers(string sessionId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteDeploymentServer(string sessionId, DeploymentServerIdentity deploymentServerIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockPackage(string sessionId, SpaPackageIdentity packageIdentity);

        /// <summary>
        /// Unlike LockPackage, this carries a force flag alongside the package identity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnLockPackage(string sessionId, SpaPackageIdentity packageIdentity, bool force);

        /// <summary>
        /// Addressed by a RollbackLog object rather than by a package identity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RollbackPackage(string sessionId, RollbackLog rollbackLog);
    }
}
