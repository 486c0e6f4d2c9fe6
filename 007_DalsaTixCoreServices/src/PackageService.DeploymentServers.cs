/*
 * Exposes package locking, rollback, deployment and deployment-server management as service
 * operations. Most public methods follow one path: check arguments, validate the session through
 * SessionValidator with the ACL and permission each operation needs, hand the work to a package
 * reader, writer or rollback executor, and rethrow any exception through
 * ExceptionHandler.ProcessExceptionAsFault. Updates, deletions, successful deployments and
 * rollbacks also write audit entries after the work succeeds. The deployment-server passwords are
 * stored as settings. UpdateDeploymentServer keeps the stored encrypted value when the incoming
 * one is blank, GetDeploymentServer can mask them, and GetPassword turns them back into a usable
 * password.
 */
using Agility.Common.Validation;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel.Activation;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using Common.CustomAttributes;
    using Model;
    using Model.Enumerations;
    using Model.Interfaces.Services;
    using Model.Resources;
    using Model.SpaPackages;

    public partial class PackageService : DefaultServiceBehavior, IPackageService
    {
        /// <summary>
        /// Needs both the Package and PackageLock ACL types at Read, and then Delete permission on
        /// the specific package id and version. checkIfPackageIsCheckedOut runs before the writer,
        /// so if it throws, the lock is never released.
        /// </summary>
        public void UnlockPackage(string sessionId, SpaPackageIdentity packageIdentity)
        {
            // These checks sit outside the try, so their exceptions reach the caller directly
            // rather than through ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("packageId", packageIdentity.Id);
            try
            {
                AclTypeCollection iv_perms = new AclTypeCollection
                {
                    AclType.Package,
                    AclType.PackageLock
                };
                // sessionId is passed by ref so the validator can replace it; the returned
                // identity is the caller used for the artifact check and the unlock.
                ResourceIdentity iid_session = Core.Users.SessionValidator.Validate(ref sessionId, iv_perms, false, PermissionType.Read);
                Core.Users.SessionValidator.ValidateArtifactAccess(iid_session, AccessType.Read, PermissionType.Delete, packageIdentity.Id, packageIdentity.Version);
                var packageWriter = new Core.SpaPackage.SpaPackageWriter();
                checkIfPackageIsCheckedOut(packageIdentity);
                packageWriter.UnlockPackage(packageIdentity, iid_session);
            }
            catch (Exception ex)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Uses the same session and artifact checks as UnlockPackage, but skips the checked-out
        /// test before the writer takes the lock.
        /// </summary>
        public void LockPackage(string sessionId, SpaPackageIdentity packageIdentity)
        {
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("packageId", packageIdentity.Id);
            try
            {
                AclTypeCollection iv_perms = new AclTypeCollection
                {
                    AclType.Package,
                    AclType.PackageLock
                };
                ResourceIdentity iid_session = Core.Users.SessionValidator.Validate(ref sessionId, iv_perms, false, PermissionType.Read);
                Core.Users.SessionValidator.ValidateArtifactAccess(iid_session, AccessType.Read, PermissionType.Delete, packageIdentity.Id, packageIdentity.Version);

                Core.SpaPackage.SpaPackageWriter packageWriter = new Core.SpaPackage.SpaPackageWriter();
                packageWriter.LockPackage(packageIdentity, iid_session);
            }
            catch (Exception ex)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Runs in one of two modes. In remote mode the rollback happens on a deployment server and
        /// that server's session must be logged off afterwards. In local mode the rollback executor
        /// undoes the package here. Every failure writes a SolutionRollbackFailed audit entry
        /// before it is rethrown as a fault.
        /// </summary>
        public void RollbackPackage(string sessionId, Model.Package.RollbackLog rollbackLog)
        {
            ArgumentValidator.ValidateForNotNull(nameof(rollbackLog), rollbackLog);

            // These are declared outside the try because the catch and finally blocks read them
            // after a failure.
            ResourceIdentity resourceIdentity = null;
            string sessionIdStorage = string.Empty;
            string url = string.Empty;
            bool remoteServerInfo = false;

            try
            {
                // Remote mode needs a deployment server identity with both a non-empty Id and a
                // non-empty Name. A missing Name alone falls back to local mode.
                remoteServerInfo = rollbackLog.DeploymentServerIdentity != null && !string.IsNullOrEmpty(rollbackLog.DeploymentServerIdentity.Id) && !string.IsNullOrEmpty(rollbackLog.DeploymentServerIdentity.Name);

                resourceIdentity = Core.Users.SessionValidator.Validate(ref sessionId);

                var solutionRollbackExecutor = new Core.ImportExport.SolutionRollbackExecutor(resourceIdentity, rollbackLog);

                if (remoteServerInfo)
                {
                    // remote server mode
                    DeploymentServer deploymentServer = GetDeploymentServer(sessionId, rollbackLog.DeploymentServerIdentity, false);
                    // sessionIdStorage is set only once the remote rollback returns. If that call
                    // throws, it stays empty; RollbackPackageInDeploymentServer has then logged
                    // the remote session off itself.
                    sessionIdStorage = RollbackPackageInDeploymentServer(deploymentServer, rollbackLog);
                    // The URL is kept so that the finally block can log off the remote session on
                    // the same server.
                    url = deploymentServer.URL;
                    Core.Audit.AuditExecutor.AddSolutionRollbackAuditLog(Common.Audit.AuditEntryType.SolutionRollbackSucceeded, rollbackLog.PackageIdentity, resourceIdentity);
                }
                else
                {
                    // local server mode

                    if (rollbackLog.NewItems == null && rollbackLog.ModifiedItems == null)
                    {
                        // The rollback log has nothing to undo when both item lists are null, so
                        // the package is deleted instead. An empty list does not take this path,
                        // only null. The throw that follows lands in the catch below, so the
                        // caller sees a failed-rollback audit and a fault.
                        solutionRollbackExecutor.DeletePackage();
                        throw Common.ErrorHandling.ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.InternalError);
                    }

                    solutionRollbackExecutor.RollbackPackage();
                    Core.Audit.AuditExecutor.AddSolutionRollbackAuditLog(Common.Audit.AuditEntryType.SolutionRollbackSucceeded, rollbackLog.PackageIdentity, resourceIdentity);
                }
            }
            catch (Exception exception)
            {
                // resourceIdentity is still null here if session validation itself threw.
                Core.Audit.AuditExecutor.AddSolutionRollbackAuditLog(Common.Audit.AuditEntryType.SolutionRollbackFailed, rollbackLog.PackageIdentity, resourceIdentity);
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            finally
            {
                // A remote session is logged off only when the remote call returned an id. An
                // empty or whitespace sessionIdStorage means no remote session is held here.
                if (remoteServerInfo && !string.IsNullOrWhiteSpace(sessionIdStorage))
                {
                    this.LogOff(sessionIdStorage, url);
                }
            }
        }

        /// <summary>
        /// Needs Read permission on packages. The result holds the identity of each deployment in
        /// the package's data, so a package with no deployments yields an empty collection.
        /// </summary>
        public PackageDeploymentIdentityCollection GetPackageDeployments(string sessionId, SpaPackageIdentity packageIdentity)
        {
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

            var packageDeployments = new PackageDeploymentIdentityCollection();

            try
            {
                // Only the side effects of validation are needed here; the returned identity is
                // not used.
                Core.Users.SessionValidator.Validate(ref sessionId, false, AclType.Package, PermissionType.Read);

                var packageReadersWriters = new Core.SpaPackage.SpaPackageReader();
                var spaPackage = packageReadersWriters.GetPackage(packageIdentity, false);


                foreach (var deployment in spaPackage.Data.Deployments)
                {
                    packageDeployments.Add(deployment.Identity);
                }
            }
            catch (Exception ex)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return packageDeployments;
        }

        /// <summary>
        /// Unlike most methods here, argument validation happens inside the try, so a null
        /// deployment also reaches the caller as a processed fault.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "OK")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "OK")]
        public PackageDeploymentResult DeployPackage(string sessionId, Deployment deployment)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("deployment", deployment);
                PackageDeploymentResult packageDeploymentResult = new PackageDeploymentResult();

                ResourceIdentity iid_session = new ResourceIdentity();
                iid_session = Core.Users.SessionValidator.Validate(ref sessionId);
                // The result is passed by ref and also returned; the returned value replaces the
                // local one.
                packageDeploymentResult = this.InternalDeployPackage(sessionId, deployment, iid_session, ref packageDeploymentResult);

                //if there are no errors that normally rise events
                if (packageDeploymentResult.ImportItemResults.Count == 0 && packageDeploymentResult.TestPlanOutputs.Count == 0)
                {
                    //do audit
                    object[] args = { deployment.PackageIdentity.Name, deployment.DeploymentServerIdentity.Name };
                    // A success audit records the package name and then the server name, in that
                    // order as format arguments. It is written only when both ImportItemResults
                    // and TestPlanOutputs are empty.
                    Model.Audit.AuditEntry auditEntry = new Model.Audit.AuditEntry(Common.Audit.AuditEntryType.PackageDeploySucceeded, iid_session);
                    Core.Audit.AuditWriter auditWriter = new Core.Audit.AuditWriter();
                    auditWriter.AddAuditEntry(auditEntry, args);
                }

                return packageDeploymentResult;
            }
            catch (Exception ex)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Replaces BusinessRules with a new collection holding only entries whose version has no
        /// fractional part. For example, a version of 2 leaves remainder 0 and is kept, while a
        /// version of 2.5 leaves 0.5 and is dropped. A null BusinessRules is left null, and no
        /// session is checked.
        /// </summary>
        public void RemoveSavedBusinessRules(SpaPackageImportExportData spaPackageImportExportData)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(spaPackageImportExportData), spaPackageImportExportData);

                //filter out snapshots
                if (spaPackageImportExportData.BusinessRules != null)
                {
                    ImportExportPackageSummaryCollection<Model.BusinessRules.BusinessRuleIdentity> businessRules =
                        new ImportExportPackageSummaryCollection<Model.BusinessRules.BusinessRuleIdentity>();

                    foreach (ImportExportPackageSummary<Model.BusinessRules.BusinessRuleIdentity> br in
                        spaPackageImportExportData.BusinessRules)
                    {
                        if (br.Identity.Version % 1 == 0)
                        {
                            businessRules.Add(br);
                        }
                    }

                    // The original collection is replaced, not edited, so the caller's object now
                    // refers to the filtered list.
                    spaPackageImportExportData.BusinessRules = businessRules;
                }
            }
            catch (Exception ex)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// The check rejects only null; an empty packageId passes and reaches the reader. The
        /// session is validated without any ACL requirement.
        /// </summary>
        public SpaPackageIdentity GetPackageToDelete(string sessionId, string packageId)
        {
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageId);

            try
            {
                Core.Users.SessionValidator.Validate(ref sessionId);

                Core.SpaPackage.SpaPackageReader spaPackageWriter = new Core.SpaPackage.SpaPackageReader();

                return spaPackageWriter.GetPackageToDelete(packageId);
            }
            catch (Exception ex)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Needs Create on the Security ACL. Unlike update and delete, adding a server writes no
        /// audit entry here.
        /// </summary>
        public DeploymentServerIdentity AddDeploymentServer(string sessionId, DeploymentServer deploymentServer)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("deploymentServer", deploymentServer);
                Core.SpaPackage.SpaPackageWriter psw = new Core.SpaPackage.SpaPackageWriter();

                Core.Users.SessionValidator.Validate(ref sessionId, false, AclType.Security, PermissionType.Create);

                return psw.AddDeploymentServer(deploymentServer);
            }
            catch (Exception ex)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Needs Create on the Security ACL. When an existing server (one with an Id) arrives with
        /// an EncryptedPassword setting whose value is empty, the stored encrypted value is copied
        /// into it before saving. That way a blank password in an update keeps the current one
        /// instead of erasing it.
        /// </summary>
        public void UpdateDeploymentServer(string sessionId, DeploymentServer deploymentServer)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("deploymentServer", deploymentServer);
                Core.SpaPackage.SpaPackageWriter psw = new Core.SpaPackage.SpaPackageWriter();
                ResourceIdentity iid = Core.Users.SessionValidator.Validate(ref sessionId, false, AclType.Security, PermissionType.Create);

                if (deploymentServer.ServerIdentity != null && !string.IsNullOrEmpty(deploymentServer.ServerIdentity.Id))
                {
                    // Setting names are matched case-insensitively here, unlike in GetPassword.
                    var encryptedPassSetting = deploymentServer.DeployServerSettings.Find(x => x.Name.Equals("EncryptedPassword", StringComparison.OrdinalIgnoreCase));

                    if (encryptedPassSetting != null && string.IsNullOrEmpty(encryptedPassSetting.Value))
                    {
                        // The stored record is read from the reader again, so the copied value is
                        // the persisted ciphertext.
                        var oldSettings = new Core.SpaPackage.SpaPackageReader().GetDeploymentServer(deploymentServer.ServerIdentity);

                        if (oldSettings != null)
                        {
                            foreach (var oldSetting in oldSettings.DeployServerSettings)
                            {
                                if (oldSetting.Name.Equals("EncryptedPassword", StringComparison.OrdinalIgnoreCase))
                                {
                                    // The index is looked up again so the value is written into
                                    // the incoming list entry itself.
                                    int index = deploymentServer.DeployServerSettings.FindIndex(x => x.Name.Equals("EncryptedPassword", StringComparison.OrdinalIgnoreCase));
                                    // If the stored value is also empty, the incoming setting
                                    // stays empty.
                                    if (!string.IsNullOrEmpty(oldSetting.Value) && index != -1)
                                    {
                                        deploymentServer.DeployServerSettings[index].Value = oldSetting.Value;
                                    }

                                    // Only the first stored EncryptedPassword setting is
                                    // considered.
                                    break;
                                }
                            }
                        }
                    }
                }

                psw.UpdateDeploymentServer(deploymentServer);

                // The audit entry is written only after the update succeeds and records the server
                // name.
                var auditEntry = new Model.Audit.AuditEntry(Common.Audit.AuditEntryType.DeploymentServerUpdated, iid);
                Core.Audit.AuditWriter auditWriter = new Core.Audit.AuditWriter();
                auditWriter.AddAuditEntry(auditEntry, deploymentServer.ServerIdentity.Name);
            }
            catch (Exception ex)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Reading a server needs Create on the Security ACL, the same level used to add or update
        /// one. With maskPassword set, each non-empty Password or EncryptedPassword value becomes a
        /// fixed run of asterisks, and empty values stay empty. RollbackPackage passes false
        /// because it needs the real values.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public DeploymentServer GetDeploymentServer(string sessionId, DeploymentServerIdentity serverIdentity, bool maskPassword = false)
        {
            ArgumentValidator.ValidateForNotNull(nameof(serverIdentity), serverIdentity);

            DeploymentServer ds = null;
            try
            {
                Core.Users.SessionValidator.Validate(ref sessionId, false, AclType.Security, PermissionType.Create);

                Core.SpaPackage.SpaPackageReader spaPackageReader = new Core.SpaPackage.SpaPackageReader();

                ds = spaPackageReader.GetDeploymentServer(serverIdentity);

                if (maskPassword)
                {
                    foreach (var setting in ds.DeployServerSettings)
                    {
                        if (setting.Name.Equals("Password", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(setting.Value))
                        {
                            setting.Value = "***************";
                        }

                        if (setting.Name.Equals("EncryptedPassword", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(setting.Value))
                        {
                            setting.Value = "***************";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return ds;
        }

        /// <summary>
        /// Returns identities only and needs Create on the Security ACL. The null initial value is
        /// never returned, because every failure rethrows.
        /// </summary>
        public DeploymentServerIdentityCollection GetDeploymentServers(string sessionId)
        {
            DeploymentServerIdentityCollection dsic = null;
            try
            {
                Core.SpaPackage.SpaPackageReader spaPackageReader = new Core.SpaPackage.SpaPackageReader();
                Core.Users.SessionValidator.Validate(ref sessionId, false, AclType.Security, PermissionType.Create);

                dsic = spaPackageReader.GetDeploymentServers();
            }
            catch (Exception ex)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return dsic;
        }

        /// <summary>
        /// Needs Delete on the Security ACL. The audit entry uses the caller's identity name and is
        /// written only after the delete succeeds.
        /// </summary>
        public void DeleteDeploymentServer(string sessionId, DeploymentServerIdentity deploymentServerIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(deploymentServerIdentity), deploymentServerIdentity);
                ResourceIdentity iid = Core.Users.SessionValidator.Validate(ref sessionId, false, AclType.Security, PermissionType.Delete);
                Core.SpaPackage.SpaPackageWriter spaPackageWriter = new Core.SpaPackage.SpaPackageWriter();

                spaPackageWriter.DeleteDeploymentServer(deploymentServerIdentity);
                var auditEntry = new Model.Audit.AuditEntry(Common.Audit.AuditEntryType.DeploymentServerDeleted, iid);
                Core.Audit.AuditWriter auditWriter = new Core.Audit.AuditWriter();
                auditWriter.AddAuditEntry(auditEntry, deploymentServerIdentity.Name);
            }
            catch (Exception ex)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Prefers a non-empty EncryptedPassword, decrypted with the server's Id and the global
        /// SecurityKey. Otherwise it uses the Password value, and if neither setting exists it
        /// returns an empty string. For example, settings with EncryptedPassword "" and Password
        /// "x" return "x".
        /// </summary>
        private string GetPassword(DeploymentServer deploymentServer)
        {
            string password = string.Empty;

            // Names are compared with ==, so matching is exact and case-sensitive, unlike the
            // case-insensitive lookups in the other methods.
            var insecurePassword = deploymentServer.DeployServerSettings.FirstOrDefault(x => x.Name == "Password");
            var encryptedPassword = deploymentServer.DeployServerSettings.FirstOrDefault(x => x.Name == "EncryptedPassword");
            if (encryptedPassword != null && !string.IsNullOrEmpty(encryptedPassword.Value))
            {
                password = Common.Security.PasswordEncryption.Decrypt(encryptedPassword.Value, deploymentServer.ServerIdentity.Id, Core.Model.GlobalSettings.SecurityKey);
            }
            else if (insecurePassword != null)
            {
                password = insecurePassword.Value;
            }

            return password;
        }
    }
}
