using System;
using System.Data;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// The form list of a user who holds a form's access row (ACCESS_TOKEN), stored under the
    /// ACCESS_TYPE the form writer gives it (AddFormSecurityData).
    /// </summary>
    public class FormListAccessTests
    {
        [Fact]
        public void AFormIsListedForAUserWhoHoldsItsAccessRow()
        {
            var id = new byte[16];
            var row = RecordingDatabase.Row(id, "Invoice", 1.0, DBNull.Value, DBNull.Value, (short)1, id, "Forms", DBNull.Value, DBNull.Value, "Ann", DateTime.Now, DBNull.Value, (short)FormStatus.Released);
            FormSummary2Collection forms;
            // The only access row of the form is the one the writer stores.
            using (new RecordingDatabase { Rows = c => Convert.ToInt16(c.Parameters["@AccessType"].Value) == (short)PermissionTargetType.Form ? row : new DataTable() })
            {
                forms = new FormCommonRepository().GetForms(new FormFilter { ResourceIdentity = new ResourceIdentity { Id = "0123456789ABCDEF0123456789ABCDEF" } });
            }

            Assert.Equal("Invoice", Assert.Single(forms).FormIdentity.Name);
        }

        [Fact]
        public void AFormWithoutAccessRowsIsLeftOutOfTheRuntimeList()
        {
            var id = new byte[16];
            var other = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
            // Maintenance access ignored: the access columns of a form without rows come back NULL.
            var rows = RecordingDatabase.Row(id, "Draft", 1.0, DBNull.Value, DBNull.Value, (short)1, id, "Forms", DBNull.Value, DBNull.Value, "Ann", DateTime.Now, DBNull.Value, (short)FormStatus.Released, DBNull.Value, DBNull.Value);
            rows.Rows.Add(other, "Invoice", 1.0, DBNull.Value, DBNull.Value, (short)1, id, "Forms", DBNull.Value, DBNull.Value, "Ann", DateTime.Now, DBNull.Value, (short)FormStatus.Released, other, (short)PermissionType.ALLOW_ACCESS);
            FormSummary2Collection forms;
            using (new RecordingDatabase { Rows = c => c.CommandText.Contains("ACCESSRESOURCEID") ? rows : new DataTable() })
            {
                forms = new FormCommonRepository().GetForms(new FormFilter { ResourceIdentity = new ResourceIdentity { Id = "0102030405060708090A0B0C0D0E0F10" }, ApplyRuntimeSecurity = true, IgnoreMaintenanceAccess = true });
            }

            Assert.Equal("Invoice", Assert.Single(forms).FormIdentity.Name);
        }
    }
}
