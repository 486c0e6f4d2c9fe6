/*
 * Covers the variable usage search of ProcessCommonRepository and the test case read, lookup and
 * delete of ProcessTestCommonRepository, with rows answered by command text. Ids are 32-character
 * hex strings, converted to bytes wherever a column holds a binary id. Variable is reused as a
 * further id in the test case rows and as the script step id.
 */
using System;
using System.Data;
using System.Linq;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// Where 017 finds a variable used in a process, and how it reads and deletes a process's test cases, as the rows answer.
    /// </summary>
    public class ProcessUsageAndTestCaseTests
    {
        private const string Process = "0123456789ABCDEF0123456789ABCDEF";
        private const string TestCase = "FEDCBA9876543210FEDCBA9876543210";
        private const string Variable = "AAAABBBBCCCCDDDDEEEEFFFF00001111";

        [Fact]
        public void ANewJobOutputNodeWithoutAnActivityRowIsListedAsAUsage()
        {
            var nodes = new VariableAssociationCollection();
            // The activity is outer joined: a node without an activity row answers NULL for its type and name.
            var output = RecordingDatabase.Row(Variable, (int)LiveActivityType.ManualOrdinary, "Sub", DBNull.Value, DBNull.Value, (short)3);
            var process = RecordingDatabase.Row("Flow", BinaryConverter.ConvertStringToByte(Process));
            // Any command that is neither the output query nor the name lookup gets an empty
            // table.
            using (new RecordingDatabase { Rows = c => c.CommandText.Contains("FROM ACTIVITY_NEW_JOB_OUTPUT") ? output : c.CommandText.StartsWith("SELECT PROCESS_NAME, CATEGORY_ID FROM BUSINESS_PROCESS") ? process : new DataTable() })
            {
                new ProcessCommonRepository().GetProcessVariableAssociations(new ProcessIdentity { Id = Process, Version = 1 }, Variable, false, new VariableAssociationCollection(), nodes);
            }

            // Other usages may be listed; exactly one must be the automatic output of a new job,
            // named Sub and at node 3.
            VariableAssociation usage = Assert.Single(nodes, n => n.Usage == Usage.New_Job_AutomaticOutput);
            Assert.Equal("Sub", usage.NodeIdentity.Name);
            Assert.Equal(3, usage.NodeIdentity.Id);
        }

        [Fact]
        public void ATestCaseStoredWithoutInitializationDataIsTheNextOfItsPlan()
        {
            // The last column, the initialization data, is NULL.
            var row = RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(TestCase), BinaryConverter.ConvertStringToByte(Process), "Case 1", BinaryConverter.ConvertStringToByte(Variable), DateTime.Today, "First", DBNull.Value);
            // Starts null and is passed by ref; its value after the call is not checked.
            string executed = null;
            TestCase next;
            using (new RecordingDatabase { Rows = c => c.CommandText.Contains("FROM PROCESS_TEST PT") ? row : new DataTable() })
            {
                next = new ProcessTestCommonRepository().GetNextProcessTestCase(new ProcessIdentity { Id = Process }, ref executed);
            }

            Assert.Equal(TestCase, next.TestCaseIdentity.Id);
        }

        [Fact]
        public void AStepOfNoTestCaseBelongsToNoProcess()
        {
            using (new RecordingDatabase())
            {
                // The tuple's test case element is null and no rows are answered, so no process
                // identity may be found.
                Assert.Null(new ProcessTestCommonRepository().GetProcessIdentity((null, new ScriptStepIdentity { Id = Variable })));
            }
        }

        [Fact]
        public void ATestCaseDeletedWithRollbackDataKeepsItsActivitySettings()
        {
            // Set once the parent test case row has been deleted; after that the settings delete
            // finds nothing, as a cascade would leave it.
            bool parentDeleted = false;
            // The deleted test case row, as the DELETED.NAME output of the delete returns it.
            var parent = RecordingDatabase.Row("Case 1", BinaryConverter.ConvertStringToByte(Process), DateTime.Today, "First", BinaryConverter.ConvertStringToByte(Variable), DBNull.Value);
            // A settings row for node 4, returned by the settings delete only while the parent
            // still exists.
            var settings = RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(TestCase), BinaryConverter.ConvertStringToByte(Process), (short)4, 1, "{}", BinaryConverter.ConvertStringToByte(Variable), DateTime.Today);
            var existing = new TestCase();
            using (new RecordingDatabase
            {
                // The children's foreign key cascades: once the test case row is gone, so are its activity settings.
                Rows = c =>
                {
                    if (c.CommandText.Contains("DELETED.NAME"))
                    {
                        parentDeleted = true;
                        return parent;
                    }

                    return c.CommandText.StartsWith("DELETE FROM PROCESS_TEST_ACTIVITY_CONFIGURATION") && !parentDeleted ? settings : new DataTable();
                },
            })
            {
                // true asks for rollback data, so the deleted settings must be kept in existing;
                // that works only if they are deleted before the parent.
                Assert.True(new ProcessTestCommonRepository().DeleteTestCase(new TestCaseIdentity { Id = TestCase }, true, existing));
            }

            // Node 4 of the settings row ends up in the test case passed in.
            Assert.Equal(4, Assert.Single(existing.ActivityConfigurations).ProcessNodeIdentity.NodeId);
        }
    }
}
