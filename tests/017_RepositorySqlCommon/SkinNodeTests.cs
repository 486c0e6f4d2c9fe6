/*
 * Checks that NodeCommonRepository.GetSkinNodes, asked for a skin with a null id, lists a start
 * node taken from the process template even when no activity row matches it.
 */
using System;
using System.Data;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>A process's nodes as a new skin (no skin id) lists them from the template.</summary>
    public class SkinNodeTests
    {
        [Fact]
        public void ATemplateNodeWithoutAnActivityRowIsListed()
        {
            var process = new ProcessIdentity { Id = "0123456789ABCDEF0123456789ABCDEF", Version = 1 };
            // Only the template node query answers, with start point 1 named Start and a NULL
            // embedded item; every other query comes back empty.
            using (new RecordingDatabase { Rows = c => c.CommandText.Contains("SELECT NODE_TYPE, NODE_ID, EMBEDDED_ITEM") ? RecordingDatabase.Row((short)NodeType.StartPoint, (short)1, "Start", DBNull.Value) : new DataTable() })
            {
                Assert.Equal(1, Assert.Single(new NodeCommonRepository().GetSkinNodes(process, new SkinIdentity { Id = null })).NodeID);
            }
        }
    }
}
