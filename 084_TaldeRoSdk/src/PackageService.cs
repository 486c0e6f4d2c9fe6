/*
 * Wraps each operation of a remote package service contract in a local method of the same name, so
 * callers can manage packages, imports, exports, deployment servers, locks, deployments and
 * rollbacks by passing a session id and arguments straight through. Every public method other than
 * the constructors follows one pattern. It asserts an unrestricted permission set, builds a fresh
 * channel factory from the stored binding, opens a channel and forwards the call, then disposes
 * the factory and reverts the assertion. The only shared state is the binding chosen at
 * construction. Nothing is cached between calls, so each call pays for a new factory, and this
 * class imposes no order of calls.
 */
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Package;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.SpaPackages;
using DalsaTix.Common.Utilities;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;

namespace TaldeRo.Sdk
{
    public class PackageService
    {
        /// <summary>
        /// Binding handed to the factory creation on every call. It stays null when the
        /// parameterless constructor is used, and what the factory does with null is decided by
        /// SdkServicesCommunicator. It is assigned only in a constructor.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Leaves the binding unset, so every operation passes null to the factory creation.
        /// </summary>
        public PackageService()
        {
            // Runs during construction, so whatever setting it applies is in place before the
            // first channel is built. Both constructors call it, so neither construction path
            // skips it.
            WcfUtilities.SetSecurityProtocol();
        }

        public PackageService(Binding binding)
        {
            WcfUtilities.SetSecurityProtocol();
            // Only the reference is stored, with no validation. Passing null gives the same
            // behaviour as the parameterless constructor.
            this.binding = binding;
        }

        /// <summary>
        /// SecuritySafeCritical lets security-transparent callers invoke this method while it
        /// performs the critical Assert below. The same attribute sits on every operation in the
        /// class.
        /// </summary>
        [SecuritySafeCritical]
        public void SavePackage(string sessionId, SpaPackage packageInfo)
        {
            try
            {
                // Assert stops the code access security stack walk at this frame, so callers
                // further up need not hold the permissions demanded while the channel is built and
                // the message is sent. It sits inside the try, so the finally reverts it on every
                // exit path.
                new PermissionSet(PermissionState.Unrestricted).Assert();

                // A new factory is created for this call alone. Because the using block is nested
                // inside the try, the factory is disposed before the finally runs, so its teardown
                // also happens under the assertion.
                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    // Arguments go to the remote operation unchanged. A fault or communication
                    // exception from the service is not caught here. It reaches the caller after
                    // the factory is disposed and the assertion is reverted.
                    client.CreateChannel().SavePackage(sessionId, packageInfo);
                }
            }
            finally
            {
                // Removes this frame's assertion whether the call succeeded or threw, so the
                // elevated permissions do not outlive the method.
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Uses the same assert, factory, forward and revert sequence as SavePackage but sends only
        /// the package identity. Being void, it signals success only by not throwing.
        /// </summary>
        [SecuritySafeCritical]
        public void DeletePackage(string sessionId, SpaPackageIdentity packageIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    client.CreateChannel().DeletePackage(sessionId, packageIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the package the service sends back. The return inside the using block still
        /// disposes the factory and then runs the finally before the caller receives the object.
        /// </summary>
        [SecuritySafeCritical]
        public SpaPackage GetPackage(string sessionId, SpaPackageIdentity packageIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().GetPackage(sessionId, packageIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes the same identity type as GetPackage but asks the service for a summary instead of
        /// the full package.
        /// </summary>
        [SecuritySafeCritical]
        public SpaPackageSummary GetPackageSummary(string sessionId, SpaPackageIdentity packageIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().GetPackageSummary(sessionId, packageIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The filter is forwarded as given and the result returned as is. No paging or filtering
        /// happens locally, so the service decides what a null or empty filter yields.
        /// </summary>
        [SecuritySafeCritical]
        public SpaPackageSummaryCollection GetPackages(string sessionId, PackageFilter filter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().GetPackages(sessionId, filter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Both packages travel as whole byte arrays in one message, so how large they may be is
        /// bounded by the message limits of the binding in use.
        /// </summary>
        [SecuritySafeCritical]
        public SpaPackageComparisonSummary ComparePackages(string sessionId, byte[] leftPackage, byte[] rightPackage)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().ComparePackages(sessionId, leftPackage, rightPackage);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Counterpart of ComparePackages that sends two manifest strings instead of package bytes
        /// and returns the same summary type.
        /// </summary>
        [SecuritySafeCritical]
        public SpaPackageComparisonSummary ComparePackagesUsingManifest(string sessionId, string leftPackageManifest, string rightPackageManifest)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().ComparePackagesUsingManifest(sessionId, leftPackageManifest, rightPackageManifest);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Sends the raw package bytes with the first import options type. ImportPackage2 and
        /// ImportPackageFromBytes follow the same shape and differ in the options type and contract
        /// operation they use.
        /// </summary>
        [SecuritySafeCritical]
        public SpaPackageImportResult ImportPackage(string sessionId, byte[] packageData, SpaPackageImportOptions spaPackageImportOptions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().ImportPackage(sessionId, packageData, spaPackageImportOptions);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the string the service produces for the saved options. Its content is not
        /// interpreted or checked by this class.
        /// </summary>
        [SecuritySafeCritical]
        public string SavePackageImportOptions(string sessionId, SpaPackageImportOptions spaPackageImportOptions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().SavePackageImportOptions(sessionId, spaPackageImportOptions);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes a single package's bytes and returns the comparison summary type the contract
        /// declares for this operation, not a package data object.
        /// </summary>
        [SecuritySafeCritical]
        public SpaPackageComparisonSummary GetPackageData(string sessionId, byte[] package)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().GetPackageData(sessionId, package);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Same as ImportPackage apart from forwarding SpaPackageImportOptions2 and calling the
        /// ImportPackage2 operation.
        /// </summary>
        [SecuritySafeCritical]
        public SpaPackageImportResult ImportPackage2(string sessionId, byte[] packageData, SpaPackageImportOptions2 importOptions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().ImportPackage2(sessionId, packageData, importOptions);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Forwards the bytes with SpaPackageImportOptions3, the same options type that
        /// ImportPackageFromFile takes.
        /// </summary>
        [SecuritySafeCritical]
        public SpaPackageImportResult ImportPackageFromBytes(string sessionId, byte[] packageData, SpaPackageImportOptions3 importOptions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().ImportPackageFromBytes(sessionId, packageData, importOptions);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// This method never opens the file itself; it forwards only the path string. Its result
        /// type is PackageImportResult, unlike the byte-based imports, which return
        /// SpaPackageImportResult.
        /// </summary>
        [SecuritySafeCritical]
        public PackageImportResult ImportPackageFromFile(string sessionId, string packageDataPath, SpaPackageImportOptions3 importOptions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().ImportPackageFromFile(sessionId, packageDataPath, importOptions);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the exported package as the byte array received from the service, without
        /// inspecting it.
        /// </summary>
        [SecuritySafeCritical]
        public byte[] ExportPackage(string sessionId, SpaPackageIdentity packageIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().ExportPackage(sessionId, packageIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Has the same parameters and return type as ExportPackage but calls a separate contract
        /// operation.
        /// </summary>
        [SecuritySafeCritical]
        public byte[] ExportPackageToBytes(string sessionId, SpaPackageIdentity packageIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().ExportPackageToBytes(sessionId, packageIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds a deployment identity alongside the package identity. Both are forwarded unchanged
        /// to the ExportPackageToBytes2 operation.
        /// </summary>
        [SecuritySafeCritical]
        public byte[] ExportPackageToBytes2(string sessionId, SpaPackageIdentity packageIdentity, PackageDeploymentIdentity deploymentIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().ExportPackageToBytes2(sessionId, packageIdentity, deploymentIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Void. The target path is forwarded to the service, and this method writes no file and
        /// receives no package bytes back.
        /// </summary>
        [SecuritySafeCritical]
        public void ExportPackageToFile(string sessionId, SpaPackageIdentity packageIdentity, string fileLocationToSave)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    client.CreateChannel().ExportPackageToFile(sessionId, packageIdentity, fileLocationToSave);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Combines the deployment identity of ExportPackageToBytes2 with the target path of
        /// ExportPackageToFile in one remote call.
        /// </summary>
        [SecuritySafeCritical]
        public void ExportPackageToFile2(string sessionId, SpaPackageIdentity packageIdentity, PackageDeploymentIdentity deploymentIdentity, string fileLocationToSave)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    client.CreateChannel().ExportPackageToFile2(sessionId, packageIdentity, deploymentIdentity, fileLocationToSave);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Forwards the item collection and returns the package data the service builds for it.
        /// </summary>
        [SecuritySafeCritical]
        public SpaPackageData GetPackageDataForAssociations(string sessionId, SpaPackageItemCollection spaPackageItems)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().GetPackageDataForAssociations(sessionId, spaPackageItems);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Like GetPackageDataForAssociations, with an extra associations options object passed
        /// through as is.
        /// </summary>
        [SecuritySafeCritical]
        public SpaPackageData GetPackageDataForAssociations2(string sessionId, SpaPackageItemCollection spaPackageItems, ItemAssociationsOptions itemAssociations)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().GetPackageDataForAssociations2(sessionId, spaPackageItems, itemAssociations);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The artifact filter is sent unchanged, and the matching data comes back as the same
        /// SpaPackageData type the association lookups return.
        /// </summary>
        [SecuritySafeCritical]
        public SpaPackageData SearchPackageArtifacts(string sessionId, PackageArtifactFilter packageArtifactFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().SearchPackageArtifacts(sessionId, packageArtifactFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Only the item collection is sent. This class does not itself pick out or resolve
        /// anything from it before returning the service's identity collection.
        /// </summary>
        [SecuritySafeCritical]
        public ResourceIdentityCollection GetRoleMembers(string sessionId, SpaPackageItemCollection spaPackageItemCollection)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().GetRoleMembers(sessionId, spaPackageItemCollection);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the version collection for one package identity exactly as the service supplies
        /// it.
        /// </summary>
        [SecuritySafeCritical]
        public SpaPackageVersionCollection GetSpaPackageVersions(string sessionId, SpaPackageIdentity packageIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().GetSpaPackageVersions(sessionId, packageIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The includeDeviceSettings flag is forwarded unchanged. This class never reads it itself.
        /// </summary>
        [SecuritySafeCritical]
        public PackageDeploymentItems GetDeploymentItemsForPackage(string sessionId, SpaPackageItemCollection spaPackageItems, bool includeDeviceSettings)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().GetDeploymentItemsForPackage(sessionId, spaPackageItems, includeDeviceSettings);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the deployment identities for a package. Those identities are the kind
        /// ExportPackageToBytes2 and ExportPackageToFile2 accept.
        /// </summary>
        [SecuritySafeCritical]
        public PackageDeploymentIdentityCollection GetPackageDeployments(string sessionId, SpaPackageIdentity packageIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().GetPackageDeployments(sessionId, packageIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the identity the service reports for the added server. This method does not
        /// write that identity back into the deploymentServer argument.
        /// </summary>
        [SecuritySafeCritical]
        public DeploymentServerIdentity AddDeploymentServer(string sessionId, DeploymentServer deploymentServer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().AddDeploymentServer(sessionId, deploymentServer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Sends the whole server object. Nothing is returned, so success shows only as the absence
        /// of an exception.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateDeploymentServer(string sessionId, DeploymentServer deploymentServer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    client.CreateChannel().UpdateDeploymentServer(sessionId, deploymentServer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Fetches one full server object by the identity returned from AddDeploymentServer or
        /// GetDeploymentServers.
        /// </summary>
        [SecuritySafeCritical]
        public DeploymentServer GetDeploymentServer(string sessionId, DeploymentServerIdentity deploymentServerIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().GetDeploymentServer(sessionId, deploymentServerIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes only the session id and returns identities rather than full servers.
        /// GetDeploymentServer takes one such identity to fetch the full object.
        /// </summary>
        [SecuritySafeCritical]
        public DeploymentServerIdentityCollection GetDeploymentServers(string sessionId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {    
                    return client.CreateChannel().GetDeploymentServers(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Forwards the identity for removal. Like the other void operations, it reports failure
        /// only by throwing.
        /// </summary>
        [SecuritySafeCritical]
        public void DeleteDeploymentServer(string sessionId, DeploymentServerIdentity deploymentServerIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    client.CreateChannel().DeleteDeploymentServer(sessionId, deploymentServerIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Lock and unlock are separate remote calls, each with its own factory, so this class
        /// keeps no lock state. Pairing them is left to the caller.
        /// </summary>
        [SecuritySafeCritical]
        public void LockPackage(string sessionId, SpaPackageIdentity packageIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    client.CreateChannel().LockPackage(sessionId, packageIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The force flag is passed through unchanged, and its effect is decided by the service.
        /// </summary>
        [SecuritySafeCritical]
        public void UnLockPackage(string sessionId, SpaPackageIdentity packageIdentity, bool force)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    client.CreateChannel().UnLockPackage(sessionId, packageIdentity, force);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Forwards the deployment description and returns the result object the service produces
        /// for it.
        /// </summary>
        [SecuritySafeCritical]
        public PackageDeploymentResult DeployPackage(string sessionId, Deployment deployment)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    return client.CreateChannel().DeployPackage(sessionId, deployment);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes a RollbackLog and returns nothing. This method builds no log itself; it forwards
        /// the one it is given.
        /// </summary>
        [SecuritySafeCritical]
        public void RollbackPackage(string sessionId, RollbackLog rollbackLog)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageService> client = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(this.binding))
                {
                    client.CreateChannel().RollbackPackage(sessionId, rollbackLog);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
    }
}
