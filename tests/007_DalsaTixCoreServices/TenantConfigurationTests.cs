using System;
using System.Data;
using System.Data.Common;
using System.ServiceModel;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;
using ITenantService = Agility.Sdk.Model.Interfaces.Services.ITenantService;

namespace Tests.CoreServices
{
    /// <summary>
    /// 007's tenant configuration operations for the master tenants' system session, on 017's tenant configuration
    /// repository over the recording database (the TENANT row of one tenant, its live status kept as written), the
    /// deployment's tenant service hosted here.
    /// </summary>
    [Collection("Repositories")]
    public sealed class TenantConfigurationTests : IDisposable
    {
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30386";
        private const string Tenant = "1A2B3C4D5E6F40718293A4B5C6D7E886";

        /// <summary>The TENANT row's live status, as the repository last wrote it.</summary>
        private short status = (short)TenantStatus.Creating; // as 007's AddTenant leaves it while its create action runs

        public TenantConfigurationTests()
        {
            DependencyInjector.Uninitialize();
            MasterTenantsCache.AddItem(Session);
        }

        public void Dispose()
        {
            MasterTenantsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void ATenantJustAddedIsSetInactiveAndActiveAgain()
        {
            var statuses = new System.Collections.Generic.List<short>();
            using (var deployment = new CoreServiceListener("http://localhost:18486/t86/Services/Sdk/").Host<ITenantService>("TenantService"))
            using (this.Database())
            {
                foreach (TenantStatus next in new[] { TenantStatus.InActive, TenantStatus.Active })
                {
                    new TenantConfigurationService().UpdateTenantEnvironmentStatus(Session, new TenantIdentity { Id = Tenant }, string.Empty, next);
                    statuses.Add(status);
                }

                Assert.Equal(2, deployment.CallsOf("UpdateTenantEnvironmentStatus").Count);
            }

            Assert.Equal(new[] { (short)TenantStatus.InActive, (short)TenantStatus.Active }, statuses);
        }

        [Fact]
        public void AStatusChangeTheDeploymentDoesNotTakeLeavesTheTenantsStatusAsItWas()
        {
            // No deployment answers at the tenant's address: the connection is refused.
            using (this.Database())
            {
                Assert.ThrowsAny<FaultException>(() => new TenantConfigurationService().UpdateTenantEnvironmentStatus(Session, new TenantIdentity { Id = Tenant }, string.Empty, TenantStatus.InActive));
            }

            Assert.Equal((short)TenantStatus.Creating, status);
        }

        /// <summary>The master database: the tenant's row, read with its status, whose LIVE_STATUS writes keep.</summary>
        private RecordingDatabase Database()
        {
            byte[] id = BinaryConverter.ConvertStringToByte(Tenant);
            Func<DbCommand, DataTable> rows = c =>
                c.CommandText.Contains("SELECT RESOURCE_TYPE FROM AW_RESOURCE") ? RecordingDatabase.Row((short)0)
                : c.CommandText.Contains("INNER JOIN DATA_CENTER") ? RecordingDatabase.Row(id, "T86", "", XmlConverter.ConvertToXml(new TenantData()), status, DBNull.Value, DateTime.Now, "admin", id, "db", DBNull.Value, id, "dc", "localhost:18486/t86", id, id, "storage", "", DBNull.Value)
                : c.CommandText.StartsWith("SELECT DATA_XML FROM TENANT") ? RecordingDatabase.Row(XmlConverter.ConvertToXml(new TenantData()))
                : new DataTable();
            return new RecordingDatabase { Rows = rows, Changed = c => { if (c.CommandText.Contains("LIVE_STATUS = @LIVE_STATUS")) status = (short)c.Parameters["@LIVE_STATUS"].Value; return 1; } };
        }
    }
}
