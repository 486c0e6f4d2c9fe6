/*
 * Exports a process map with a date variable that has no value and reads the whole map back,
 * checking the variable's id and that its value stays null. Export and import run inside a
 * RecordingDatabase scope.
 */
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Variables;
using Tests.Common;
using Xunit;

namespace Tests.CoreModel
{
    public class ProcessMapVariableTests
    {
        [Fact]
        public void AMapWithADateVariableWithoutAValueIsWrittenAndReadBack()
        {
            var map = new Process();
            map.Data.Identity.Name = "Typed";
            // The chained assignment puts one shared Duration instance into all four SLA
            // thresholds.
            map.Data.Rag.SlaStatus2Threshold = map.Data.Rag.SlaStatus3Threshold = map.Data.Rag.SlaStatus4Threshold = map.Data.Rag.SlaStatus5Threshold = new Duration();
            // No value is set, so the variable is exported in its empty state.
            map.Variables.Add(new Variable { Identity = new VariableIdentity { Id = "WHEN", Name = "WHEN" }, VariableType = VariableType.Date });

            using (new RecordingDatabase())
            {
                var xml = new XmlData(map.ConvertToXml(new XmlData(), new ProcessExportOptions()).Xml);
                var read = new Process();
                read.ConvertFromXml(new XmlData(xml.XmlDocument.CreateNavigator().SelectSingleNode("processmap"), xml), new ProcessImportOptions());

                Assert.Equal("WHEN", read.Variables[0].Identity.Id);
                // A null value shows the empty date was not turned into a default date on import.
                Assert.Null(read.Variables[0].Value);
            }
        }
    }
}
