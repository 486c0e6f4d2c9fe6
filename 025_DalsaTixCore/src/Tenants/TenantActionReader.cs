using System.Transactions;

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Tenants;

namespace DalsaTix.Core.Tenants
{
    /// <summary>
    /// Class which contains the tenant reader methods
    /// </summary>
    public class TenantActionReader
    {
        /// <summary>
        /// Gets the tenant action.
        /// </summary>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <returns></returns>
        public TenantAction GetTenantAction(TenantIdentity tenantIdentity)
        {
            // Stays null only if the repository returns null; a null identity throws before any
            // lookup.
            TenantAction tenantAction = null;

            // Checked before the scope opens, so a null identity never reaches the database layer.
            ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);

            // Suppress runs the read outside any ambient transaction, so a caller's open write
            // transaction does not enlist or lock this lookup.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                tenantAction = RepositoryFactory.CreateTenantRepository().GetTenantAction(tenantIdentity);
                // Completing a suppressed scope commits nothing; it only lets Dispose close the
                // scope without an error path.
                scope.Complete();
            }

            return tenantAction;
        }

        /// <summary>
        /// Gets the tenant action available for the deployment type.
        /// </summary>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <returns></returns>
        public TenantAction GetTenantActionForDeploymentType(TenantIdentity tenantIdentity)
        {
            TenantAction tenantAction = null;

            ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);

            // Same suppressed read as GetTenantAction, but the repository filters by deployment
            // type; the result may differ for the same identity.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                tenantAction = RepositoryFactory.CreateTenantRepository().GetTenantActionForDeploymentType(tenantIdentity);
                scope.Complete();
            }

            return tenantAction;
        }

        /// <summary>
        /// Gets the tenant actions.
        /// </summary>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <returns>instance of tenant action collection</returns>
        public TenantActionCollection GetTenantActions(TenantIdentity tenantIdentity)
        {
            // Returned as given by the repository; a tenant with no actions may come back null or
            // empty depending on that layer.
            TenantActionCollection tenantActions = null;

            ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);

            // Read with no ambient transaction, so actions written by an uncommitted caller
            // transaction may not be visible here.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                tenantActions = RepositoryFactory.CreateTenantRepository().GetTenantActions(tenantIdentity);
                scope.Complete();
            }

            return tenantActions;
        }
    }
}
