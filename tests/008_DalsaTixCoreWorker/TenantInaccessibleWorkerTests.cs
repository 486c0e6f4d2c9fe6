/*
 * Runs the tenant-inaccessible worker against a hosted tenant service that returns one tenant
 * whose additional environment status is Inaccessible. It checks that DoWork does not return
 * before the delayed IsTenantOnline answer has been counted.
 */
using System.Threading;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Worker.Workers;
using Tests.Common;
using Xunit;

namespace Tests.CoreWorker
{
    public class TenantInaccessibleWorkerTests
    {
        [Fact]
        public void ATenantMarkedInaccessibleIsCheckedBeforeTheRunEnds()
        {
            // One tenant, its environment on this worker's deployment (which names none) marked inaccessible; the core
            // answers the check after a moment.
            var tenant = new Tenant { TenantStatuses = new TenantStatuses() };
            tenant.Identity.Code = "T86";
            tenant.TenantStatuses.AdditionalEnvironmentStatuses.Add(new AdditionalEnvironmentStatus { Status = TenantStatus.Inaccessible });
            int answered = 0;
            using (new CoreServiceListener().Host<ITenantService>("TenantService")
                .On("GetTenants", a => new TenantCollection { tenant })
                .On("IsTenantOnline", a => { Thread.Sleep(200); Interlocked.Increment(ref answered); return true; }))
            {
                // The online check sleeps 200 ms before it increments the counter, so a count of 1
                // here shows DoWork waited for that answer instead of returning while it was still
                // pending.
                new TenantInaccessibleWorker().DoWork();

                Assert.Equal(1, answered);
            }
        }
    }
}
