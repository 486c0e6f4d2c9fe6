/*
 * Prepares and persists SPA packages, package import options and deployment servers, and takes,
 * releases and forcibly clears package locks. Each public method validates its arguments where it
 * needs to, opens a scope from TransactionFactory, makes one call on a new repository from
 * RepositoryFactory.CreateSpaPackageRepository, and calls Complete only after that call returns,
 * so an exception leaves the scope uncompleted. SavePackage first transforms the package data in
 * place: it rebuilds the protected-item list, zeroes artifact versions, and encrypts changed
 * password settings using the server security key. DeletePackage leans on LockPackage and
 * SpaPackageReader to decide whether the caller may delete.
 */
namespace DalsaTix.Core.SpaPackage
{
    using System;
    using System.Transactions;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Security;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Export;
    using DalsaTix.Core.Model.Devices;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Server;

    /// <summary>
    /// Holds no fields; every call builds its own reader, helper or repository, so instances carry
    /// no shared state between calls.
    /// </summary>
    public class SpaPackageWriter
    {
        /// <summary>
        /// Mutates packageInfo before saving it: the protected-item list may be rebuilt, versions
        /// are zeroed and changed passwords are encrypted, so the caller's object is not the same
        /// after the call. Returns the identity produced by the repository, or null if the
        /// repository returns null.
        /// </summary>
        public SpaPackageIdentity SavePackage(SpaPackage packageInfo, ResourceIdentity resourceIdentity,bool isImport)
        {
            // Only packageInfo is checked here; resourceIdentity goes to the repository as given.
            ArgumentValidator.ValidateForNotNull("packageInfo", packageInfo);
            SpaPackageIdentity packageIdentity = null;
            // ProtectAllItems runs only when Data, ProtectedItemsData and the ProtectAllItems flag
            // are all present and set; otherwise the existing protected-item list is kept as
            // supplied.
            if (packageInfo.Data != null && packageInfo.Data.ProtectedItemsData != null && packageInfo.Data.ProtectedItemsData.ProtectAllItems)
            {
                ProtectAllItems(ref packageInfo);
            }
             // SetVersionsOfArtifactsToZero edits the identities in place and returns the same
             // object it was given, so this assignment keeps the same Data reference.
             packageInfo.Data =   SetVersionsOfArtifactsToZero(packageInfo.Data);
            var serverReader = new ServerReader();
            // The key is read once and shared by both encryption passes below, so device settings
            // and export connector properties in one save use the same key.
            var securityKey = serverReader.GetSecurityKey();
            EncryptDeviceOverridableSettingsPassword(packageInfo.Data, securityKey);
            EncryptExportConnectorDeployments(packageInfo.Data, securityKey);
            // A new SpaPackageHelper is created for each deployment, and its
            // EncryptTransformationSettings runs after the two password passes above.
            packageInfo.Data.Deployments.ForEach(deployment =>
            {
                var packageDeploymentHelper = new SpaPackageHelper();
                packageDeploymentHelper.EncryptTransformationSettings(deployment);
            });

            // Only the repository save is inside the transaction; the in-memory changes above stay
            // on packageInfo even if the save throws and the scope rolls back.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                packageIdentity = RepositoryFactory.CreateSpaPackageRepository().SavePackage(packageInfo, resourceIdentity,isImport);
                transaction.Complete();
            }
            return packageIdentity;
        }

        /// <summary>
        /// Makes sure the caller holds the package lock, or that a rollback may go ahead, before
        /// deleting inside a single transaction scope. If the package is locked by this same
        /// resource (per StringHelper.CompareStrings), no lock attempt is made and the delete
        /// proceeds.
        /// </summary>
        public void DeletePackage(SpaPackageIdentity packageIdentity, ResourceIdentity resourceIdentity, bool isSolutionRollback)
        {
            ArgumentValidator.ValidateForNotNull("SpaPackageIdentity", packageIdentity);
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            // Resource Id must be non-empty because it is compared with the current lock holder
            // and passed to LockPackage, which also rejects empty ids.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                SpaPackageReader reader = new SpaPackageReader();
                // A null result or a null Id is treated as meaning the package has no lock holder.
                var existingResourceIdentity = reader.IsPackageLocked(packageIdentity);
                if (existingResourceIdentity == null || existingResourceIdentity.Id == null)
                {
                    try
                    {
                        // Lock attempt on an unlocked package; the lock can still fail with an
                        // already-locked error if another resource locks the package between the
                        // check above and this call.
                        LockPackage(packageIdentity, resourceIdentity);
                    }
                    catch (UserException ex)
                    {
                        // During a solution rollback, an already-locked failure is ignored only
                        // when GetPackageIdentity returns null for the package. For example, on
                        // rollback with the package gone the delete still runs, but with the
                        // package present CMN_E_PKG_E_ALREADYLOCKED is raised. Any other error, or
                        // any failure outside a rollback, is rethrown unchanged.
                        if (ex.ErrorCode.Equals(ErrorCode.CMN_E_PKG_E_ALREADYLOCKED) & isSolutionRollback)
                        {
                            if (reader.GetPackageIdentity(packageIdentity) != null)
                                throw ExceptionHandler.CreateUserException(ErrorCode.CMN_E_PKG_E_ALREADYLOCKED);
                        }
                        else
                            throw;
                    }
                }
                else
                {
                    // Lock held by a different resource: a lock attempt is made, and an
                    // already-locked failure is reported to the caller as the solution being
                    // managed, not as a plain lock error.
                    if (!StringHelper.CompareStrings(existingResourceIdentity.Id, resourceIdentity.Id))
                    {
                        try
                        {
                            LockPackage(packageIdentity, resourceIdentity);
                        }
                        catch (UserException ex)
                        {
                            // Outside a rollback, an already-locked failure always becomes
                            // CMN_E_PKG_SOLUTION_CURRENTLY_BEING_MANAGED. During a rollback it
                            // does so only while GetPackageIdentity returns a value, and otherwise
                            // the delete continues. Other error codes are rethrown as-is.
                            if (ex.ErrorCode.Equals(ErrorCode.CMN_E_PKG_E_ALREADYLOCKED))
                            {
                                if (isSolutionRollback)
                                {
                                    if (reader.GetPackageIdentity(packageIdentity) != null)
                                        throw ExceptionHandler.CreateUserException(ErrorCode.CMN_E_PKG_SOLUTION_CURRENTLY_BEING_MANAGED);
                                }
                                else
                                    throw ExceptionHandler.CreateUserException(ErrorCode.CMN_E_PKG_SOLUTION_CURRENTLY_BEING_MANAGED);
                            }
                            else
                                throw;
                        }
                    }

                }
                // Reached only when no exception was thrown above; isSolutionRollback is also
                // passed on so the repository can treat rollback deletes in its own way.
                RepositoryFactory.CreateSpaPackageRepository().DeletePackage(packageIdentity, isSolutionRollback);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Stores the import options in a transaction and returns the token id string produced by
        /// the repository, which the caller keeps to refer to the saved options; no argument
        /// validation is done here.
        /// </summary>
        public string SavePackageImportOptions(SpaPackageImportOptions spaPackageImportOptions)
        {
            string tokenID = null;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                tokenID = RepositoryFactory.CreateSpaPackageRepository().SavePackageImportOptions(spaPackageImportOptions);
                transaction.Complete();
            }

            return tokenID;
        }

        /// <summary>
        /// Adds the deployment server.
        /// </summary>
        /// <param name="deploymentServer">The deployment server.</param>
        /// <returns>Deployment server identity</returns>
        public DeploymentServerIdentity AddDeploymentServer(DeploymentServer deploymentServer)
        {
            DeploymentServerIdentity deploymentServerIdentity = null;

            // If AddDeploymentServer throws, Complete is skipped and disposing the scope rolls
            // back, so the identity stays null and is never returned.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                deploymentServerIdentity = RepositoryFactory.CreateSpaPackageRepository().AddDeploymentServer(deploymentServer);

                transaction.Complete();
            }

            return deploymentServerIdentity;
        }

        /// <summary>
        /// Updates the deployment server.
        /// </summary>
        /// <param name="deploymentServer">The deployment server.</param>
        public void UpdateDeploymentServer(DeploymentServer deploymentServer)
        {
            // No validation is done here; a null or invalid server is handled, or rejected, by the
            // repository.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateSpaPackageRepository().UpdateDeploymentServer(deploymentServer);

                transaction.Complete();
            }
        }

        /// <summary>
        /// Deletes the deployment server.
        /// </summary>
        /// <param name="deploymentServerIdentity">The deployment server identity.</param>
        public void DeleteDeploymentServer(DeploymentServerIdentity deploymentServerIdentity)
        {
            // As with update, the identity is passed to the repository without local checks.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateSpaPackageRepository().DeleteDeploymentServer(deploymentServerIdentity);

                transaction.Complete();
            }
        }

        /// <summary>
        /// Replaces ProtectedItemsData.ProtectedItems with a new collection holding one
        /// ProtectedItem per identity in eight collections, in this order: business rules, custom
        /// services, classification groups, extraction groups, folders, forms, form templates,
        /// processes. Any items listed before are discarded. For example, two business rules and
        /// one form give three items: the two BusinessRule entries, then the Form. Null or empty
        /// collections add nothing, and duplicate ids are added as often as they appear.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void ProtectAllItems(ref SpaPackage spaPackage)
        {
            if (spaPackage.Data != null)
            {
                // This line assumes ProtectedItemsData is non-null; the caller guarantees that by
                // checking it before calling.
                spaPackage.Data.ProtectedItemsData.ProtectedItems = new ProtectedItemCollection();
                if (spaPackage.Data.BusinessRules != null && spaPackage.Data.BusinessRules.Count > 0)
                {
                    foreach (BusinessRuleIdentity businessRuleIdentity in spaPackage.Data.BusinessRules)
                    {
                        ProtectedItem protectedItem = new ProtectedItem(businessRuleIdentity.Id, SpaPackageItemType.BusinessRule);
                        spaPackage.Data.ProtectedItemsData.ProtectedItems.Add(protectedItem);
                    }
                }

                if (spaPackage.Data.CustomServiceIdentities != null && spaPackage.Data.CustomServiceIdentities.Count > 0)
                {
                    foreach (CustomServiceIdentity customServiceIdentity in spaPackage.Data.CustomServiceIdentities)
                    {
                        ProtectedItem protectedItem = new ProtectedItem(customServiceIdentity.Id, SpaPackageItemType.CustomService);
                        spaPackage.Data.ProtectedItemsData.ProtectedItems.Add(protectedItem);
                    }
                }

                if (spaPackage.Data.ClassificationGroups != null && spaPackage.Data.ClassificationGroups.Count > 0)
                {
                    foreach (ClassificationGroupIdentity classificationGroupIdentity in spaPackage.Data.ClassificationGroups)
                    {
                        ProtectedItem protectedItem = new ProtectedItem(classificationGroupIdentity.Id, SpaPackageItemType.ClassificationGroup);
                        spaPackage.Data.ProtectedItemsData.ProtectedItems.Add(protectedItem);
                    }
                }

                if (spaPackage.Data.ExtractionGroups != null && spaPackage.Data.ExtractionGroups.Count > 0)
                {
                    foreach (DocumentGroupIdentity documentGroupIdentity in spaPackage.Data.ExtractionGroups)
                    {
                        ProtectedItem protectedItem = new ProtectedItem(documentGroupIdentity.Id, SpaPackageItemType.ExtractionGroup);
                        spaPackage.Data.ProtectedItemsData.ProtectedItems.Add(protectedItem);
                    }
                }

                if (spaPackage.Data.Folders != null && spaPackage.Data.Folders.Count > 0)
                {
                    foreach (FolderTypeIdentity folderTypeIdentity in spaPackage.Data.Folders)
                    {
                        ProtectedItem protectedItem = new ProtectedItem(folderTypeIdentity.Id, SpaPackageItemType.Folder);
                        spaPackage.Data.ProtectedItemsData.ProtectedItems.Add(protectedItem);
                    }
                }

                if (spaPackage.Data.Forms != null && spaPackage.Data.Forms.Count > 0)
                {
                    foreach (FormIdentity formIdentity in spaPackage.Data.Forms)
                    {
                        ProtectedItem protectedItem = new ProtectedItem(formIdentity.Id, SpaPackageItemType.Form);
                        spaPackage.Data.ProtectedItemsData.ProtectedItems.Add(protectedItem);
                    }
                }

                if (spaPackage.Data.FormTemplates != null && spaPackage.Data.FormTemplates.Count > 0)
                {
                    foreach (FormTemplateIdentity formTemplateIdentity in spaPackage.Data.FormTemplates)
                    {
                        ProtectedItem protectedItem = new ProtectedItem(formTemplateIdentity.Id, SpaPackageItemType.FormTemplate);
                        spaPackage.Data.ProtectedItemsData.ProtectedItems.Add(protectedItem);
                    }
                }

                if (spaPackage.Data.Processes != null && spaPackage.Data.Processes.Count > 0)
                {
                    foreach (ProcessIdentity processIdentity in spaPackage.Data.Processes)
                    {
                        ProtectedItem protectedItem = new ProtectedItem(processIdentity.Id, SpaPackageItemType.Process);
                        spaPackage.Data.ProtectedItemsData.ProtectedItems.Add(protectedItem);
                    }
                }
            }
        }

        /// <summary>
        /// Sets Version to 0.0 on every identity in six collections (processes, business rules,
        /// forms, extraction groups, folders, classification groups) and returns the same object.
        /// Custom services and form templates keep their versions. A null packageData is returned
        /// as null.
        /// </summary>
        private SpaPackageData SetVersionsOfArtifactsToZero(SpaPackageData packageData)
        {
            if (packageData != null)
            {
                if (packageData.Processes != null && packageData.Processes.Count > 0)
                {
                    foreach (ProcessIdentity processIdentity in packageData.Processes)
                    {
                        // The change is made on the identity object itself, so any other reference
                        // to the same identity also sees version 0.0.
                        processIdentity.Version = 0.0;
                    }
                }

                if (packageData.BusinessRules != null && packageData.BusinessRules.Count > 0)
                {
                    foreach (BusinessRuleIdentity businessRuleIdentity in packageData.BusinessRules)
                    {
                        businessRuleIdentity.Version = 0.0;
                    }
                }

                if (packageData.Forms != null && packageData.Forms.Count > 0)
                {
                    foreach (FormIdentity formIdentity in packageData.Forms)
                    {
                        formIdentity.Version = 0.0;
                    }
                }

                if (packageData.ExtractionGroups != null && packageData.ExtractionGroups.Count > 0)
                {
                    foreach (DocumentGroupIdentity documentGroupIdentity in packageData.ExtractionGroups)
                    {
                        documentGroupIdentity.Version = 0.0;
                    }
                }

                if (packageData.Folders != null && packageData.Folders.Count > 0)
                {
                    foreach (FolderTypeIdentity folderTypeIdentity in packageData.Folders)
                    {
                        folderTypeIdentity.Version = 0.0;
                    }
                }

                if (packageData.ClassificationGroups != null && packageData.ClassificationGroups.Count > 0)
                {
                    foreach (ClassificationGroupIdentity classificationGroupIdentity in packageData.ClassificationGroups)
                    {
                        classificationGroupIdentity.Version = 0.0;
                    }
                }
            }

            return packageData;
        }


        /// <summary>
        /// Encrypts device overridable setting values in place for every non-null deployment that
        /// has deployment items with device settings.
        /// </summary>
        private void EncryptDeviceOverridableSettingsPassword(SpaPackageData packageData, string securityKey)
        {
            foreach (PackageDeployment deployment in packageData.Deployments)
            {
                if (deployment != null 
                    && deployment.PackageDeploymentItems != null
                    && deployment.PackageDeploymentItems.DeviceOverridableSettings != null)
                {
                    foreach (DeviceOverridableSettings deviceOverridableSettings in deployment.PackageDeploymentItems.DeviceOverridableSettings)
                    {
                        // A value is encrypted only when all of these hold: the name ends with
                        // ".password", compared ordinally and so case-sensitively; the value is
                        // non-empty; and PasswordChanged is set. For example, "smtp.password" with
                        // PasswordChanged true is encrypted, while "smtp.Password" or an unchanged
                        // password is left as stored.
                        if (deviceOverridableSettings != null 
                            && deviceOverridableSettings.Name.EndsWith(".password", StringComparison.Ordinal)
                            && !string.IsNullOrEmpty(deviceOverridableSettings.Value)
                            && deviceOverridableSettings.PasswordChanged)
                        {
                            // Encryption combines the fixed passphrase literal with the server
                            // security key, so decrypting needs that same key.
                            deviceOverridableSettings.Value = PasswordEncryption.Encrypt(deviceOverridableSettings.Value, "ENCRYPTION_PASSPHRASE_PLACEHOLDER", securityKey);
                            // Clearing the flag means that saving the same object again skips this
                            // value and does not encrypt text that is already encrypted.
                            deviceOverridableSettings.PasswordChanged = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does the same as the device-settings pass, but on export connector deployment
        /// properties, matching on the Property name instead of Name.
        /// </summary>
        private void EncryptExportConnectorDeployments(SpaPackageData packageData, string securityKey)
        {
            foreach (PackageDeployment deployment in packageData.Deployments)
            {
                if (deployment != null
                    && deployment.PackageDeploymentItems != null
                    && deployment.PackageDeploymentItems.ExportConnectorDeploymentProperties != null)
                {
                    foreach (ConnectorDeploymentProperty deploymentProperty in deployment.PackageDeploymentItems.ExportConnectorDeploymentProperties)
                    {
                        // Same conditions as for device settings: an ordinal ".password" suffix, a
                        // non-empty value and PasswordChanged set. After encryption the flag is
                        // cleared so a repeated save does not encrypt the value twice.
                        if (deploymentProperty != null
                            && deploymentProperty.Property.EndsWith(".password", StringComparison.Ordinal)
                            && !string.IsNullOrEmpty(deploymentProperty.Value)
                            && deploymentProperty.PasswordChanged)
                        {
                            deploymentProperty.Value = PasswordEncryption.Encrypt(deploymentProperty.Value, "ENCRYPTION_PASSPHRASE_PLACEHOLDER", securityKey);
                            deploymentProperty.PasswordChanged = false;
                        }
                    }
                }
            }
        }
        
        #region Sync Methods

        /// <summary>
        /// Records resourceIdentity as the lock holder of the package. If the package is already
        /// locked, the repository signals it with a UserException that DeletePackage looks for by
        /// its CMN_E_PKG_E_ALREADYLOCKED code.
        /// </summary>
        public void LockPackage(SpaPackageIdentity packageIdentity, ResourceIdentity resourceIdentity)
        {
            // Both identities and their Id strings must be present; a null object or an empty id
            // fails before any transaction is opened.
            ArgumentValidator.ValidateForNotNull("processIdentity", packageIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", packageIdentity.Id);

            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceIdentity.Id);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateSpaPackageRepository().LockPackage(packageIdentity, resourceIdentity);

                transaction.Complete();
            }
        }

        /// <summary>
        /// Releases the lock for this package and resource, with the same checks as LockPackage.
        /// How a non-matching holder is handled is left to the repository.
        /// </summary>
        public void UnlockPackage(SpaPackageIdentity packageIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("packageId", packageIdentity.Id);

            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceIdentity.Id);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateSpaPackageRepository().UnlockPackage(packageIdentity, resourceIdentity);

                transaction.Complete();
            }
        }

        /// <summary>
        /// Unlocks the package by force.
        /// </summary>
        /// <param name="packageIdentity">The package identity.</param>
        public void UnlockPackageByForce(SpaPackageIdentity packageIdentity)
        {
            // Only null is checked; unlike UnlockPackage, no resource is supplied, so the lock is
            // cleared whoever holds it, and the package Id is not checked for emptiness.
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateSpaPackageRepository().UnlockPackageByForce(packageIdentity);

                transaction.Complete();
            }
        }

        #endregion
    }
}
