using System;
using System.Data;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.RecentItems;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// A user's recent items listed with the filter a caller sends by default (every item type).
    /// </summary>
    public class RecentItemsTests
    {
        [Fact]
        public void TheDefaultFilterListsRecentItemsOfEveryType()
        {
            var id = new byte[16];
            var row = RecordingDatabase.Row(id, "Orders", (short)RecentItemType.FolderType, id, DateTime.Now, "Ann");
            RecentItemCollection items;
            // The table holds one recent folder type, so a query on another item type finds nothing.
            using (new RecordingDatabase { Rows = command => !command.Parameters.Contains("@ItemType") || Equals(command.Parameters["@ItemType"].Value, (short)RecentItemType.FolderType) ? row : new DataTable() })
            {
                items = new ServerCommonRepository().GetRecentItems(new ResourceIdentity { Id = BitConverter.ToString(id).Replace("-", string.Empty) }, new RecentItemFilter());
            }

            Assert.Equal("Orders", Assert.Single(items).Identity.Name);
        }
    }
}
