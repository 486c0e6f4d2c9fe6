using System;
using System.Data;
using System.Linq;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using Galtarix.CEBPM.Server.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.ServerRepositorySql
{
    /// <summary>
    /// The capture projects a user sees, and whether a project is read-only for them, as the
    /// project repository works it out from the access tokens (ACCESS_TOKEN.PERMISSION_TYPE).
    /// </summary>
    public class ProjectAccessTests
    {
        [Fact]
        public void AProjectTheUserHoldsFullControlOfIsWritable()
        {
            object n = DBNull.Value;
            // The project list finds a token that lists the project; the user's own token on it is full control.
            var project = RecordingDatabase.Row(new byte[16], 1.0m, "Invoices", "", (short)0, new byte[16], (short)0, DateTime.Now, new byte[16], n, n, n, n, n, n, (short)PermissionType.List);
            ProjectInfoCollection projects;
            using (new RecordingDatabase
            {
                Rows = command => command.CommandText.Contains("AS MAX_PERMISSION") ? project
                    : command.CommandText.Contains("SELECT PERMISSION_TYPE") ? RecordingDatabase.Row((short)PermissionType.FullControl) : new DataTable(),
            })
            {
                projects = new ProjectCommonRepository().GetProjectInformationCollection(new ResourceIdentity { Id = "0123456789ABCDEF0123456789ABCDEF" }, false);
            }

            Assert.False(projects.Cast<ProjectInfo>().Single().IsReadOnly);
        }
    }
}
