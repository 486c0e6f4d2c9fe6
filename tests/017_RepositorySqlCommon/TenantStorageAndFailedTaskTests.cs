using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// Tenants without a storage account (their left-joined STORAGE_ACCOUNT columns are NULL) and
    /// the failed-task summary, as the rows answer.
    /// </summary>
    public class TenantStorageAndFailedTaskTests
    {
        private const string TenantId = "0123456789ABCDEF0123456789ABCDEF";
        private const string OtherId = "FEDCBA9876543210FEDCBA9876543210";

        [Fact]
        public void ATenantWithoutAStorageAccountLoads()
        {
            byte[] id = BinaryConverter.ConvertStringToByte(TenantId), other = BinaryConverter.ConvertStringToByte(OtherId);
            var row = RecordingDatabase.Row(id, "T1", "Tenant one", XmlConverter.ConvertToXml(new TenantData()), (short)TenantStatus.Active, DBNull.Value,
                DateTime.Today, "admin", other, "DB1", DBNull.Value, other, "DC1", "host", other, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);
            Tenant tenant;
            using (new RecordingDatabase { Rows = c => c.CommandText.Contains("FROM TENANT") ? row : new DataTable() })
            {
                tenant = new TenantConfigurationCommonRepository().GetTenant(new TenantIdentity { Id = TenantId });
            }

            Assert.Equal("T1", tenant.Identity.Code);
            Assert.Null(tenant.StorageAccount);
        }

        [Fact]
        public void TheTenantSummariesListATenantWithoutAStorageAccount()
        {
            byte[] id = BinaryConverter.ConvertStringToByte(TenantId), other = BinaryConverter.ConvertStringToByte(OtherId);
            var row = RecordingDatabase.Row(id, "T1", (short)TenantStatus.Active, other, "DB1", other, "DC1", DBNull.Value, DBNull.Value, XmlConverter.ConvertToXml(new TenantData()));
            using (new RecordingDatabase { Rows = c => c.CommandText.Contains("FROM TENANT") ? row : new DataTable() })
            {
                Assert.Equal("T1", Assert.Single(new TenantConfigurationCommonRepository().GetTenantSummaries()).Identity.Code);
            }
        }

        [Fact]
        public void AFailedTaskCountBeyondTheInt16RangeIsReportedWhole()
        {
            using (new RecordingDatabase { Rows = c => RecordingDatabase.Row((short)WorkerTaskType.CreateExceptionsSystemTask, 40000) })
            {
                Assert.Equal(40000, new TenantCommonRepository().GetFailedNonSystemTasks().Single().Count);
            }
        }

        [Fact]
        public void ActivatingTheFailedTasksOfATypeSetsThemActive()
        {
            var filter = new NonSystemTasksFilter();
            filter.WorkerTaskTypes.Add(new CoreWorkerTaskType { TaskType = WorkerTaskType.CreateExceptionsSystemTask });
            using (var database = new RecordingDatabase())
            {
                new TenantCommonRepository().ActivateFailedNonSystemWorkerTask(filter);
                DbCommand update = database.Commands.Single();

                // SQL Server matches parameter names without regard to case.
                Func<string, short> valueOf = pattern => Convert.ToInt16(update.Parameters.Cast<DbParameter>().Single(p => string.Equals(p.ParameterName, Regex.Match(update.CommandText, pattern).Groups[1].Value, StringComparison.OrdinalIgnoreCase)).Value);
                Assert.Equal((short)WorkerTaskStatus.Active, valueOf(@"SET STATUS = (@\w+)"));
                Assert.Equal((short)WorkerTaskStatus.Failed, valueOf(@"WHERE .*STATUS = (@\w+)"));
                Assert.Equal(((short)WorkerTaskType.CreateExceptionsSystemTask).ToString(), Regex.Match(update.CommandText, @"TASK_TYPE IN \((\w+)\)").Groups[1].Value);
            }
        }
    }
}
