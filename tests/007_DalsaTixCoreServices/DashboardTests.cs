/*
 * The constructor clears the dependency registrations and registers a session stub; Dispose clears
 * them again. The first test builds a one-row, one-column control layout sized to 800 by 600 and
 * adds the dashboard over a recording database that keeps DASHBOARD rows in a store. It then reads
 * the dashboard back and checks the control's rectangle. The second deletes an unknown dashboard
 * against an empty database and expects false.
 */
using System;
using System.Data;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Dashboards;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>007's dashboard operations on 017's dashboard repository, its DASHBOARD rows kept by JobLifecycleTests' store.</summary>
    [Collection("Repositories")]
    public sealed class DashboardTests : IDisposable
    {
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30286";

        public DashboardTests()
        {
            // Clearing first drops registrations left by other tests before the stub is added.
            DependencyInjector.Uninitialize();
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = Session, ResourceId = "7DF43CCDF24611D2804B00104B71BD10" });
        }

        public void Dispose() => DependencyInjector.Uninitialize();

        [Fact]
        public void ADashboardWithALayoutIsSavedAndReadBackWithItsControlsRectangle()
        {
            var store = new JobLifecycleTests.Store("DASHBOARD");
            var layout = new Layout();
            // One row of height 100 holding one control column of width 100; the Resize then gives
            // that control the whole 800 by 600 area, which is what is read back.
            layout.Rows.Add(new LayoutRow(100) { Columns = { new LayoutColumn(100, ColumnType.Control) } });
            layout.Resize(800, 600);
            var dashboard = new DashboardEntity { Layouts = new LayoutCollection { layout }, Category = new CategoryIdentity { Id = BinaryConverter.GenerateGuid() }, ResourceRefEntity = new ResourceIdentity { Id = "7DF43CCDF24611D2804B00104B71BD10" } };
            dashboard.DashboardRefEntity.Name = "Board";

            DashboardEntity read;
            // Reads of other tables get an empty table, and writes to them report one affected
            // row.
            using (new RecordingDatabase { Rows = c => store.TableOf(c) != null ? store.Read(c) : new DataTable(), Changed = c => store.TableOf(c) != null ? store.Write(c) : 1 })
            {
                new DashboardService().AddDashboard(Session, new DashboardControlViewEntity { DashboardEntity = dashboard });
                // Read by the reference entity the add was given, so the lookup uses whatever id
                // the add left on it.
                read = new DashboardService().GetDashboard(Session, dashboard.DashboardRefEntity);
            }

            LayoutRect rect = read.Layouts[0].Rows[0].Columns[0].Control.LayoutRect;
            Assert.Equal(new[] { 800.0, 600.0 }, new[] { rect.Width, rect.Height });
        }

        [Fact]
        public void DeletingADashboardThatIsNoLongerStoredAnswersFalse()
        {
            // A default recording database holds no dashboard, so the freshly generated id matches
            // nothing.
            using (new RecordingDatabase())
            {
                Assert.False(new DashboardService().DeleteDashboard(Session, new DashboardRefEntity { Id = BinaryConverter.GenerateGuid() }));
            }
        }
    }
}
