/*
 * Two tests run repository code against RecordingDatabase, which answers each command with rows
 * the test prepares. The first hands QueryCommonRepository a row whose last column is DBNull and
 * checks that the query still loads by name. The second fills an in-memory store with versions 1
 * and 2 of one quick app and their access tokens. RecordingDatabase reads from and writes to that
 * store, so after DeleteQuickApp removes version 2, only version 1 should remain in both tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Tests.CoreServices;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// A stored query whose data column is NULL, and the access tokens a quick app keeps when one of its versions is deleted.
    /// </summary>
    public class QueryDataAndQuickAppTokenTests
    {
        private const string Id = "0123456789ABCDEF0123456789ABCDEF";
        private const string Owner = "FEDCBA9876543210FEDCBA9876543210";

        [Fact]
        public void AQueryStoredWithoutDataIsRead()
        {
            // Columns in order: id bytes, name, query type, two owner id byte arrays, then DBNull
            // where the stored data would be.
            var row = RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(Id), "Open jobs", (short)QueryType.JobList, BinaryConverter.ConvertStringToByte(Owner), BinaryConverter.ConvertStringToByte(Owner), DBNull.Value);
            Query query;
            using (new RecordingDatabase { Rows = c => row })
            {
                query = new QueryCommonRepository().GetQuery(new QueryIdentity { Id = Id }, true);
            }

            Assert.Equal("Open jobs", query.Identity.Name);
        }

        [Fact]
        public void DeletingTheLatestVersionOfAQuickAppKeepsTheAccessTokensOfTheEarlierOne()
        {
            // One list of rows per table name; its Read and Write feed the recording database
            // below, so the repository's deletes change these lists.
            var store = new JobLifecycleTests.Store("QUICK_APP", "ACCESS_TOKEN");
            foreach (decimal version in new[] { 1.0m, 2.0m })
            {
                // Keys ignore case, so a column looked up as "Id" or "id" still finds "ID".
                store["QUICK_APP"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["ID"] = BinaryConverter.ConvertStringToByte(Id), ["VERSION"] = version });
                store["ACCESS_TOKEN"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["OWNER_ID"] = BinaryConverter.ConvertStringToByte(Id), ["VERSION"] = version, ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(Owner) });
            }

            using (new RecordingDatabase { Rows = store.Read, Changed = store.Write })
            {
                // Only version 2 is named; the version 1 rows must come through untouched.
                new QuickAppCommonRepository().DeleteQuickApp(new QuickAppIdentity { Id = Id, Version = 2 }, false);
            }

            // Assert.Single fails unless exactly one token row is left, and that row must carry
            // version 1.0.
            Assert.Equal(1.0m, Assert.Single(store["ACCESS_TOKEN"])["VERSION"]);
            Assert.Equal(1.0m, Assert.Single(store["QUICK_APP"])["VERSION"]);
        }
    }
}
