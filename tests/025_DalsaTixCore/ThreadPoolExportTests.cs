using System;
using System.Collections.Generic;
using System.Data;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Processes;
using Tests.Common;
using Tests.CoreServices;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// The thread pools of a process as 025's export reads them through ProcessReader, on 017's repository over the recording
    /// database, whose BUSINESS_PROCESS rows <see cref="JobLifecycleTests.Store"/> keeps as SQL Server does: a process given
    /// without a version is read at its latest released version, else at its latest saved one.
    /// </summary>
    [Collection("Repositories")]
    public sealed class ThreadPoolExportTests : IDisposable
    {
        private const string Flow = "5C4D3E2F1A0B49C8B7A6D5E4F3A2B104";

        public ThreadPoolExportTests() => DependencyInjector.Uninitialize();

        public void Dispose() => DependencyInjector.Uninitialize();

        [Fact]
        public void AProcessNeverReleasedGivesThePoolsOfItsLatestSavedVersion()
        {
            var store = new JobLifecycleTests.Store("BUSINESS_PROCESS");
            store["BUSINESS_PROCESS"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(Flow), ["VERSION"] = 0.01m, ["STATUS"] = (short)ProcessStatusType.Saved, ["SETTINGS_XML"] = DBNull.Value, ["PROCESS_TYPE"] = DBNull.Value });
            var pools = new ThreadPoolCollection();
            using (new RecordingDatabase
            {
                // Version 0.01's activity runs in the pool Scanners.
                Rows = c => store.TableOf(c) == "BUSINESS_PROCESS" ? store.Read(c)
                    : c.CommandText.Contains("ACTIVITY.VERSION = 0.01") ? RecordingDatabase.Row((short)3, "Scanners", (short)2, (short)4, (short)1, (short)0, (short)0) : new DataTable(),
            })
            {
                new ProcessReader().GetThreadPoolsAssociatedWithMap(new ProcessIdentity { Id = Flow }, pools);
            }

            Assert.Equal("Scanners", Assert.Single(pools).Identity.Name);
        }
    }
}
