using System.Data;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// What 017 reads of a variable's usages in complex variables and of a job's work queue fields, as the rows answer.
    /// </summary>
    public class VariableAndWorkQueueDefinitionMendTests
    {
        private const string Job = "0123456789ABCDEF0123456789ABCDEF";

        /// <summary>The internal usages of a server variable are sought under the server's id.</summary>
        public VariableAndWorkQueueDefinitionMendTests()
        {
            ServerSettingsCache.UpdateItem(new ServerSettings { ServerId = "FEDCBA9876543210FEDCBA9876543210" });
        }

        [Fact]
        public void AMemberOfComplexVariablesInTwoProcessesNamesEachProcess()
        {
            var rows = new DataTable();
            rows.Columns.Add("VAR_ID", typeof(string));
            rows.Columns.Add("PROCESS_NAME", typeof(string));
            rows.Rows.Add("ADDRESS", "Claims");
            rows.Rows.Add("CUSTOMER", "Orders");
            var maps = new VariableAssociationCollection();
            using (new RecordingDatabase { Rows = c => c.CommandText.Contains("FROM VARIABLE_MEMBERS, BUSINESS_PROCESS") ? rows : new DataTable() })
            {
                new VariableCommonRepository().GetServerVariableAssociations(new VariableIdentity { Id = "STREET" }, maps, new VariableAssociationCollection(), new VariableAssociationCollection());
            }

            Assert.Equal("Claims", maps.Single(a => a.ParentVariable.Id == "ADDRESS").Name);
            Assert.Equal("Orders", maps.Single(a => a.ParentVariable.Id == "CUSTOMER").Name);
        }

        [Fact]
        public void EachWorkQueueRowOfAJobKeepsOnlyItsOwnFields()
        {
            var rows = new DataTable();
            rows.Columns.Add("DEFINITION_NAME", typeof(string));
            rows.Columns.Add("UPDATE_ID", typeof(byte[]));
            rows.Columns.Add("FIELD1", typeof(string));
            rows.Rows.Add("Claims", BinaryConverter.ConvertStringToByte("11111111111111111111111111111111"), "Open");
            rows.Rows.Add("Payments", BinaryConverter.ConvertStringToByte("22222222222222222222222222222222"), "Paid");
            WorkQueueDefinitionSummaryCollection summaries;
            using (new RecordingDatabase { Rows = c => c.CommandText.Contains("FROM LIVE_WORK_QUEUE_DEFINITION") ? rows : new DataTable() })
            {
                summaries = new WorkQueueDefinitionCommonRepository().GetJobWorkQueueDefinitionFields(new JobIdentity { Id = Job }, 1, false);
            }

            Assert.Equal(2, summaries.Count);
            Assert.Equal("Open", Assert.Single(summaries[0].Fields).Value);
            Assert.Equal("Paid", Assert.Single(summaries[1].Fields).Value);
        }
    }
}
