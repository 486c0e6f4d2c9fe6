/*
 * Writes tenant actions through the tenant repository. Each of the three methods checks its input
 * with ArgumentValidator, then opens a scope with TransactionScopeOption.Required, makes one
 * repository call and completes the scope. Required makes the write join a transaction already
 * open on the calling thread, or start its own, so an enclosing caller scope decides whether the
 * change is finally kept. The class has no fields, so calls need no set order.
 */
using System.Transactions;

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Tenants;

namespace DalsaTix.Core.Tenants
{
    /// <summary>
    /// Class which contains the tenant writer methods
    /// </summary>
    public class TenantActionWriter
    {
        /// <summary>
        /// Adds the tenant action.
        /// </summary>
        /// <param name="tenantAction">The tenant action.</param>
        public void AddTenantAction(TenantAction tenantAction)
        {
            ArgumentValidator.ValidateForNotNull("tenant", tenantAction);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantRepository().AddTenantAction(tenantAction);
                // Complete comes last so that an exception from the repository skips it. Disposing
                // an uncompleted Required scope then rolls the write back, together with any
                // ambient transaction it joined.
                scope.Complete();
            }
        }

        /// <summary>
        /// Updates the tenant action.
        /// </summary>
        /// <param name="tenantAction">The tenant action.</param>
        public void UpdateTenantAction(TenantAction tenantAction)
        { 
            ArgumentValidator.ValidateForNotNull("tenantAction", tenantAction);
            // This check runs only after the null check above, because reading TenantIdentity on a
            // null action would throw a NullReferenceException instead of the validator's error.
            ArgumentValidator.ValidateForNotNull("tenantAction.TenantIdentity", tenantAction.TenantIdentity);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTenantRepository().UpdateTenantAction(tenantAction);
                scope.Complete();
            }
        }

        /// <summary>
        /// Deletes the tenant action.
        /// </summary>
        /// <param name="tenantIdentity">The tenant identity.</param>
        public void DeleteTenantAction(TenantIdentity tenantIdentity)
        {
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // Only the identity is needed to delete, so no TenantAction object is built or
                // checked here.
                RepositoryFactory.CreateTenantRepository().DeleteTenantAction(tenantIdentity);
                scope.Complete();
            }
        }
    }
}
