using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.CloudOCR;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CloudOCR;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Server;
using Tests.Common;
using Tests.CoreServices;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// A document queued for OCR (behind 007's API key and licence checks) through 025's CloudOCRWriter and the server's
    /// worker-task writer on 017's repositories: WORKER_TASK and the documents database's BlobStorage kept by
    /// <see cref="JobLifecycleTests.Store"/> as SQL Server keeps them.
    /// </summary>
    [Collection("Repositories")]
    public sealed class CloudOCRQueueTests : IDisposable
    {
        private const string ApiKey = "0A1B2C3D4E5F60718293A4B5C6D7E887";

        /// <summary>The types of WORKER_TASK's columns that SQL Server gives back whatever a write bound to them.</summary>
        private static readonly Dictionary<string, Type> Columns = new Dictionary<string, Type> { ["TASK_TYPE"] = typeof(short), ["STATUS"] = typeof(short), ["SYSTEM_LEVEL"] = typeof(bool), ["INTERVAL_PERIOD_IN_SECS"] = typeof(int), ["TAKEN_TIMEOUT_PERIOD_IN_SECS"] = typeof(int) };

        private readonly JobLifecycleTests.Store store = new JobLifecycleTests.Store("WORKER_TASK", "BlobStorage");

        public CloudOCRQueueTests()
        {
            DependencyInjector.Uninitialize();
            ServerSettingsCache.AddItem(new ServerSettings
            {
                ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975",
                ServerEntity = new ServerSettingsServerEntity(),
                CaptureSettings = "<CEBPM_Settings><Common_Settings><DataLayerConfiguration RepositoryDBConnectionString=\"Data Source=127.0.0.1,1;Initial Catalog=Documents\" /></Common_Settings></CEBPM_Settings>",
            });
        }

        public void Dispose()
        {
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void AQueuedOcrJobIsInProgressAndItsTaskIsTakenAgainAfterItTimesOut()
        {
            var ocrTasks = new WorkerTaskFilter { TaskType = new WorkerTaskTypeCollection { WorkerTaskType.OcrInput }, MaxNumberOfTasks = 5 };
            // The server's machine, which takes the tasks.
            using (new CoreServiceListener().Host<IServerService>("ServerService").On("GetMachineDetails", a => new Machine { Id = 1, Name = "M" }))
            using (new RecordingDatabase { Rows = c => this.store.TableOf(c) != null ? Typed(this.store.Read(c)) : new DataTable(), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1 })
            {
                string operationId = new CloudOCRWriter().PerformAsync(new OCRDocumentConfig { ApiKey = ApiKey, MimeType = "image/tiff", OCRMode = OCRMode.Fast }, new byte[] { 0x49, 0x49, 0x2A, 0 });

                Assert.Equal(OcrResultStatus.InProgress, new CloudOCRWriter().GetResult(operationId, ApiKey).Status);
                Assert.Single(new ServerWriter().TakeWorkerTasks(ocrTasks));
                // Its time out passes; its retry count is its column's default (0), which no insert names.
                this.store["WORKER_TASK"].ForEach(t => { t["TAKEN_TIMEOUT_DATE_TIME"] = DateTime.Now.AddSeconds(-1); t["RETRY_COUNT"] = 0; });
                new ServerWriter().ResetTimedOutWorkerTasks();
                Assert.Single(new ServerWriter().TakeWorkerTasks(ocrTasks));
            }
        }

        private static DataTable Typed(DataTable rows)
        {
            var typed = rows.Clone();
            foreach (DataColumn column in typed.Columns)
            {
                column.DataType = Columns.TryGetValue(column.ColumnName, out Type type) ? type : column.DataType;
            }

            foreach (DataRow row in rows.Rows)
            {
                typed.Rows.Add(row.ItemArray.Select((v, i) => v == DBNull.Value ? v : Convert.ChangeType(v, typed.Columns[i].DataType)).ToArray());
            }

            return typed;
        }
    }
}
