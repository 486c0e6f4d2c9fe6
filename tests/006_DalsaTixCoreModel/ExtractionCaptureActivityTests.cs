/*
 * Exports a process map holding one extraction capture activity marked for partial completion,
 * then reads that node back into a new activity and checks its output variable mapping. The export
 * and the import both run inside a RecordingDatabase scope that ends with the using block.
 */
using System.Linq;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Variables;
using Tests.Common;
using Xunit;

namespace Tests.CoreModel
{
    public class ExtractionCaptureActivityTests
    {
        [Fact]
        public void OutputMappingsOfAPartialCompletionAreReadBackAfterExport()
        {
            var map = new Process();
            map.Data.Identity.Id = "0123456789ABCDEF0123456789ABCDEF";
            map.Data.Identity.Name = "Capture";
            // The chained assignment puts one shared Duration instance into all four SLA
            // thresholds.
            map.Data.Rag.SlaStatus2Threshold = map.Data.Rag.SlaStatus3Threshold = map.Data.Rag.SlaStatus4Threshold = map.Data.Rag.SlaStatus5Threshold = new Duration();
            var step = new ExtractionCaptureActivity(map.ProcessSummary) { PartialCompletion = true };
            // Node ids are numeric, unlike the process id above.
            step.Identity.Id = 2;
            step.Identity.Name = "Extract";
            // The mapping points from the child variable to the parent variable, and the
            // assertions below check both ends in that direction.
            step.OutputMappedVariables.Add(new VariableMapping
            {
                SourceVariable = new VariableSummary { Identity = new VariableIdentity { Id = "CHILD" } },
                TargetVariable = new VariableSummary { Identity = new VariableIdentity { Id = "PARENT" } },
            });
            map.Nodes.Add(step);

            using (new RecordingDatabase())
            {
                var xml = new XmlData(map.ConvertToXml(new XmlData(), new ProcessExportOptions()).Xml);
                // Import reads the create-job block only for a step marked for partial completion.
                var read = new ExtractionCaptureActivity(new Process().ProcessSummary) { PartialCompletion = true };
                // The path selects the first node under the node list. The map has a single node,
                // so this is the extraction step.
                read.ConvertFromXml(new XmlData(xml.XmlDocument.CreateNavigator().SelectSingleNode("processmap/nodelist/node"), xml), new ProcessImportOptions());

                // Single also fails if the mapping was read twice or not at all.
                var mapping = read.OutputMappedVariables.Single();
                Assert.Equal("CHILD", mapping.SourceVariable.Identity.Id);
                Assert.Equal("PARENT", mapping.TargetVariable.Identity.Id);
            }
        }
    }
}
