/*
 * Copies a work type through WorkQueueDefinitionService over a RecordingDatabase that keeps
 * WORK_QUEUE_DEFINITION and UI_LOCALISATION rows in an in-memory store, then reads the stored
 * names. The constructor resets the dependency injector, makes any session id validate, and caches
 * server settings that name Session as the system session; Dispose removes the settings and resets
 * the injector again. The single test seeds a definition named Orders and expects a second row
 * named after it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// A work type (work queue definition) copied through 007's WorkQueueDefinitionService on 017's repository over the
    /// recording database, whose WORK_QUEUE_DEFINITION and UI_LOCALISATION rows <see cref="JobLifecycleTests.Store"/> keeps as SQL Server does;
    /// the system resource's session.
    /// </summary>
    [Collection("Repositories")]
    public sealed class WorkTypeCopyTests : IDisposable
    {
        private const string Session = "7DF43CCDF24611D2804B00104B71BD10";
        private const string Orders = "3E2D1C0B9A8F47E6D5C4B3A2F1E0D993";
        private readonly JobLifecycleTests.Store store = new JobLifecycleTests.Store("WORK_QUEUE_DEFINITION", "UI_LOCALISATION");

        public WorkTypeCopyTests()
        {
            // The injector is reset before the stubs are registered and again in Dispose, so the
            // class starts and ends with it uninitialized.
            DependencyInjector.Uninitialize();
            // Every session id validates, to a session whose resource id is Session itself.
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = Session, ResourceId = Session });
            ServerSettingsCache.AddItem(new ServerSettings { SystemSessionId = Session, ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975" });
        }

        public void Dispose()
        {
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void AWorkTypeIsCopiedUnderANameTheNameRuleAccepts()
        {
            // Seeds the source definition; its id and category are converted to bytes, the form
            // the store holds for binary columns.
            this.store["WORK_QUEUE_DEFINITION"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["DEFINITION_ID"] = BinaryConverter.ConvertStringToByte(Orders), ["CATEGORY_ID"] = BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"), ["DEFINITION_NAME"] = "Orders", ["CHANGE_DATE"] = DateTime.Now, ["META_DATA"] = string.Empty });
            // Queries on the store's two tables read from it and changes write to it; any other
            // query returns an empty table, and any other change reports one row affected.
            using (new RecordingDatabase { Rows = c => this.store.TableOf(c) != null ? this.store.Read(c) : new DataTable(), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1 })
            {
                new WorkQueueDefinitionService().CopyWorkQueueDefinition(Session, new WorkQueueDefinitionIdentity { Id = Orders, Name = "Orders" });
            }

            // The copy follows the source in store order, named "Copy 1 of" followed by the
            // source's name.
            Assert.Equal(new[] { "Orders", "Copy 1 of Orders" }, this.store["WORK_QUEUE_DEFINITION"].Select(r => (string)r["DEFINITION_NAME"]));
        }
    }
}
