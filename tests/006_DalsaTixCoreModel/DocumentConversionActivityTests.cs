/*
 * Compares two versions of a document conversion activity whose inputs differ, and checks that the
 * comparison reports the document input as a change. Both activities share one process summary,
 * and SetDefaults runs on each before CompareWith.
 */
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using Xunit;

namespace Tests.CoreModel
{
    public class DocumentConversionActivityTests
    {
        [Fact]
        public void AVersionWithoutADocumentInputIsReportedAsChanged()
        {
            var process = new Process().ProcessSummary;
            var document = new Variable { Identity = new VariableIdentity { Id = "DOC", Name = "Scans" }, VariableType = VariableType.Document };
            var current = new DocumentConversionActivity(process);
            current.InputVariables.Add(document);
            var earlier = new DocumentConversionActivity(process);
            // The earlier version's only input is a variable with no name or type, so it cannot
            // stand in for the document input.
            earlier.InputVariables.Add(new Variable { Identity = new VariableIdentity { Id = "NOTE" } });
            current.SetDefaults();
            earlier.SetDefaults();

            // AllVariablesToCompareWith is empty, so nothing on the earlier side resolves to a
            // named variable. The expected change therefore has Scans on the left and null on the
            // right.
            var result = current.CompareWith(new NodeCompareInfo { NodeToCompareWith = earlier, AllVariables = new VariableCollection { document }, AllVariablesToCompareWith = new VariableCollection() });

            Assert.Contains(result.ChildArtefacts, change => "Scans".Equals(change.LeftsideValue) && change.RightsideValue == null);
        }
    }
}
