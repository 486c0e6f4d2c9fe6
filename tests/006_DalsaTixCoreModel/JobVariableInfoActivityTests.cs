/*
 * Exports a process map holding one job variable info activity and imports the whole map into a
 * new process, checking that the job id variable reference comes back. Both steps run inside a
 * RecordingDatabase scope.
 */
using System.Linq;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Variables;
using Tests.Common;
using Xunit;

namespace Tests.CoreModel
{
    public class JobVariableInfoActivityTests
    {
        [Fact]
        public void TheJobIdVariableIsReadBackAfterExport()
        {
            var map = new Process();
            map.Data.Identity.Id = "0123456789ABCDEF0123456789ABCDEF";
            map.Data.Identity.Name = "Jobs";
            // The chained assignment puts one shared Duration instance into all four SLA
            // thresholds.
            map.Data.Rag.SlaStatus2Threshold = map.Data.Rag.SlaStatus3Threshold = map.Data.Rag.SlaStatus4Threshold = map.Data.Rag.SlaStatus5Threshold = new Duration();
            // The category identity is an empty instance, not null, and the job id variable
            // carries only an id.
            var step = new JobVariableInfoActivity(map.ProcessSummary) { CategoryIdentity = new CategoryIdentity(), JobIdVariable = new Variable { Identity = new VariableIdentity { Id = "JOBVAR" } } };
            step.Identity.Id = 2;
            step.Identity.Name = "Read job";
            map.Nodes.Add(step);

            using (new RecordingDatabase())
            {
                var xml = new XmlData(map.ConvertToXml(new XmlData(), new ProcessExportOptions()).Xml);
                var read = new Process();
                // Import here starts at the process map root, so the node list is read by the
                // process itself, not node by node.
                read.ConvertFromXml(new XmlData(xml.XmlDocument.CreateNavigator().SelectSingleNode("processmap"), xml), new ProcessImportOptions());

                // OfType with Single requires exactly one activity of this type after import.
                Assert.Equal("JOBVAR", read.Nodes.OfType<JobVariableInfoActivity>().Single().JobIdVariable.Identity.Id);
            }
        }
    }
}
