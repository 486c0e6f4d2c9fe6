/*
 * Runs ActivityCommonRepository and BusinessEventCommonRepository against a RecordingDatabase.
 * That database records the commands and their parameters and answers reads with the rows built by
 * its Rows delegate. Writes are checked through a recorded parameter or command text, and reads
 * through the objects the repository builds from the canned row.
 */
using System;
using System.Collections.Generic;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// Rows of an activity as 017's activity and business event repositories write and read them.
    /// </summary>
    public class ActivityRowTests
    {
        /// <summary>
        /// Used as the process, server and resource id alike.
        /// </summary>
        private const string Id = "0123456789ABCDEF0123456789ABCDEF";

        [Fact]
        public void ARequiredResourceOfANodeIsStored()
        {
            var node = new ActivityNode { Identity = new NodeIdentity { Id = 3 }, Resources = new ActivityResources() };
            node.Resources.RequiredResources.Add(new ResourceIdentity { Id = Id });
            using (var database = new RecordingDatabase())
            {
                // The node has one required resource, and its insert must pass "R" for
                // @UsableRequired.
                new ActivityCommonRepository().InsertActivityStaticResources(node, new ProcessData(new ProcessIdentity { Id = Id, Version = 1 }) { ServerId = Id });
                Assert.Equal("R", database.Parameter("INSERT INTO ACTIVITY_RESOURCE", "@UsableRequired"));
            }
        }

        [Fact]
        public void ALiveActivityWithoutADataProcessIsListed()
        {
            var id = new byte[16];
            // The columns are in the order the reader expects; the last one, DBNull, is the data
            // process. The ids are 16-byte zero arrays.
            var row = RecordingDatabase.Row("Check", "", DateTime.Now, (short)1, (short)3, (short)0, id, id, 1.0, "Orders", "Ann", "", id, DBNull.Value);
            // The same row is handed back for any command.
            using (new RecordingDatabase { Rows = command => row })
            {
                Assert.Null(Assert.Single(new ActivityCommonRepository().RetrieveActivitiesOfStatusWithResourceIds(LiveActivityStatus.Active)).DataProcessId);
            }
        }

        [Fact]
        public void DeletingTheActivitiesOfSubProcessesDeletesTheirEscalations()
        {
            using (var database = new RecordingDatabase())
            {
                // Deleting the activities of sub-process 1 must also issue a delete from the live
                // activity escalations table.
                new ActivityCommonRepository().DeleteActivitiesFromJobUsingEPList(Id, new List<short> { 1 });
                Assert.Contains(database.Commands, command => command.CommandText.StartsWith("DELETE FROM LIVE_ACTIVITY_ESCALATIONS"));
            }
        }

        [Fact]
        public void ANodeMappingWithAStateEventIsReadBackWhenItIsDeleted()
        {
            var id = new byte[16];
            // The state event column is "STATE " with a trailing space.
            using (new RecordingDatabase { Rows = command => RecordingDatabase.Row(id, id, (short)3, 1m, "STATE ") })
            {
                // Passing true returns the deleted mappings, and the state event id comes back
                // trimmed to "STATE".
                Assert.Equal("STATE", Assert.Single(new BusinessEventCommonRepository().DeleteEventProcessNodeMapping(Id, true)).StateEventIdVar);
            }
        }
    }
}
