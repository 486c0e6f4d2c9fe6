/*
 * Persists a dashboard control view through the dashboard repository, inside a transaction
 * obtained from TransactionFactory.
 */
using System.ComponentModel.Composition;
using System.Transactions;
using DalsaTix.Common.Database;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;

using DalsaTix.Integration.Common;

using DalsaTix.Core.Model.Factories;

using DalsaTix.Core.Model.Dashboards;

namespace DalsaTix.Core.Dashboard
{
    public class DashboardWriter
    {
        public void AddDashboard(DashboardControlViewEntity dashboardControlView)
        {
            using (var transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                RepositoryFactory.CreateDashboardRepository().AddDashboard(dashboardControlView);
                // Reached only if AddDashboard returns without throwing. An exception skips
                // Complete, and the using block then disposes the transaction without it being
                // completed.
                transaction.Complete();
            }
        }

    }
}
