using System;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Security;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Upgrade;
using DalsaTix.Core.Model.Upgrades;
using DalsaTix.Core.Tenants;
using DalsaTix.Core.Upgrades;

namespace DalsaTix.Core.Upgrade
{
    using Exception = System.Exception;

    /// <summary>
    /// The upgrade steps that run against a database after its upgrade scripts: the artifacts of
    /// the tenant environment set in TenantWorkerSettings (or the request), the system worker
    /// tasks, and the passwords of the master tenants database.
    /// </summary>
    public class UpgradeDatabase
    {
        /// <summary>
        /// Upgrades the rules written in older rule editors. A rule that cannot be upgraded is an
        /// error; a failed run is a warning.
        /// </summary>
        public ErrorsAndWarnings UpgradeDatabaseArtifacts(string sessionId, UpgradeOptions upgradeOptions)
        {
            ArgumentValidator.ValidateForNotNull("upgradeOptions", upgradeOptions);
            ErrorsAndWarnings errorsAndWarnings = new ErrorsAndWarnings();
            RuleUpgrader ruleUpgrader = new RuleUpgrader();
            try
            {
                ruleUpgrader.UpgradeOldRules();
            }
            catch (Exception ex)
            {
                Logger.LogMessage("UpgradeDatabaseArtifacts: rules upgrade failed: " + ex, LogCategory.Error);
                errorsAndWarnings.Warnings.Add(ex.Message);
            }

            foreach (RuleValidationError error in ruleUpgrader.Errors)
            {
                errorsAndWarnings.Errors.Add(error.ErrorMessage);
            }

            return errorsAndWarnings;
        }

        /// <summary>
        /// The steps that must run before the new version uses the database: below 9.5 the
        /// process tree columns become XML columns.
        /// </summary>
        public void UpgradePreDatabaseArtifacts(ProductVersionInfo installedProductVersionInfo)
        {
            ArgumentValidator.ValidateForNotNull("installedProductVersionInfo", installedProductVersionInfo);
            if (installedProductVersionInfo.Compare(new ProductVersionInfo(9, 5)) == ProductVersionComparisonResult.Lesser)
            {
                new UpgradeWriter().ConvertToXmlColumns();
            }
        }

        /// <summary>
        /// Adds the system worker task to the tenant environment unless one of its type is there.
        /// </summary>
        public void CheckAndAddSystemWorkerTask(string sessionId, WorkerTask workerTask, string tenantCode, string environmentName)
        {
            ArgumentValidator.ValidateForNotNull("workerTask", workerTask);
            if (!new TenantReader().DoesSystemWorkerTaskExists(tenantCode, workerTask, environmentName))
            {
                new TenantWriter().AddWorkerTask(workerTask);
            }
        }

        /// <summary>
        /// Stores the database server passwords of the master tenants database AES encrypted,
        /// keyed by each server's id (as TenantService decrypts them).
        /// </summary>
        public void UpgradeMasterTenants()
        {
            TenantDBServerCollection servers = new UpgradeReader().GetDBServersForUpgrade();
            foreach (TenantDBServer server in servers)
            {
                string salt = PasswordEncryption.GetAesSaltValue(server.TenantServerIdentity.Id);
                server.DBCreatorPassword = PasswordEncryption.Encrypt(server.DBCreatorPassword, salt, ApplicationSettings.AesKey);
                server.LoginCreatorPassword = PasswordEncryption.Encrypt(server.LoginCreatorPassword, salt, ApplicationSettings.AesKey);
            }

            new UpgradeWriter().UpdateTenantDBServersForUpgrade(servers);
        }
    }
}
