using System;
using System.Data;
using System.Linq;
using System.Reflection;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Telemetry;
using DalsaTix.Core.Server;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// A capture locator run is written to the audit log, and the telemetry reads it back from
    /// there: the locator's name from the entry's text.
    /// </summary>
    public class CaptureLocatorTelemetryTests
    {
        [Fact]
        public void TheTelemetryCountsTheLocatorRunsTheAuditLogHolds()
        {
            ServerSettingsCache.UpdateItem(new ServerSettings { AuditLog = true });
            try
            {
                using (var database = new RecordingDatabase())
                {
                    AuditExecutor.AddLocatorExecutedAuditLog(new ResourceIdentity { Id = "5F0C2D7A9B5F0C2D7A9B5F0C2D7A9B01", Name = "Ann" }, "Invoice locator", 3);
                    int type = Convert.ToInt32(database.Parameter("INSERT INTO AUDIT_LOG", "@AuditType"));
                    object text = database.Parameter("INSERT INTO AUDIT_LOG", "@AuditEntryDesc");

                    // The audit log answers the entry to a query for its type.
                    database.Rows = command => command.CommandText == "AWSP_RETRIEVE_AUDIT_ENTRIES" && command.Parameters["@WhereClause"].Value.ToString().Contains("(" + type + ")")
                        ? RecordingDatabase.Row(DateTime.Now, "", text, "Ann", 0, 0, "", type) : new DataTable();

                    // The telemetry's capture locator metrics (ServerReader.GetTelemetryData gathers them).
                    var metrics = (MetricCollection)typeof(ServerReader).GetMethod("BuildCaptureLocatorTelemetryData", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(new ServerReader(), new object[] { DateTime.Today, DateTime.Now, "T1" });
                    var metric = metrics.Single(m => m.MetricName == "Capture locator executed");
                    Assert.Equal("Invoice locator", metric.MetricFields.Single(f => f.Name == "Locator name").Value);
                }
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }
        }
    }
}
