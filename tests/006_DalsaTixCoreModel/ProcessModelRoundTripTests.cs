/*
 * Round-trips single process model pieces, one per test, through XML or the
 * DataContractSerializer: a message flow's direction, a milestone's negative target, a trigger's
 * tolerance and a condition node's text and destination. Further tests cover start and end nodes
 * compared across types, a decision's false path set alone, and copied import options. The Read
 * helper turns an XML string back into XmlData positioned on the document element, which is what
 * each ConvertFromXml here starts from.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.MessageFlows;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.ProcessAssembly;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using Xunit;

namespace Tests.CoreModel
{
    public class ProcessModelRoundTripTests
    {
        /// <summary>
        /// The navigator sits on the document element, and a fresh empty XmlData is passed as the
        /// second argument.
        /// </summary>
        private static XmlData Read(string xml)
        {
            var document = new XmlDocument();
            // LoadXml needs a single root element, which is why the milestone below is wrapped
            // before reading.
            document.LoadXml(xml);
            return new XmlData(document.DocumentElement.CreateNavigator(), new XmlData());
        }

        [Fact]
        public void AMessageFlowKeepsItsPositionThroughXml()
        {
            var flow = new MessageFlow { Identity = new MessageFlowIdentity { Id = "F1", Name = "Order" }, Position = MessageFlowDirection.Vertical };
            var read = new MessageFlow();

            // Vertical is set explicitly, so a lost position would show as a mismatch.
            read.ConvertFromXml(Read(flow.ConvertToXml(new XmlData()).Xml));

            Assert.Equal(MessageFlowDirection.Vertical, read.Position);
        }

        [Fact]
        public void AMilestoneKeepsANegativeTargetThroughXml()
        {
            // Duration(-3600) is one hour below zero, held as a negative flag.
            var milestone = new Milestone { Identity = new MilestoneIdentity { Name = "Due" }, TargetDuration = new Duration(-3600) };
            var read = new MilestoneCollection();

            // The milestone XML is wrapped in a milestones element because the collection reads
            // from that wrapper. The import options argument is null.
            read.ConvertFromXml(Read("<milestones>" + milestone.ConvertToXml(new XmlData(), new ProcessExportOptions()).Xml + "</milestones>"), null);

            // Only the sign is asserted, through the Negative flag.
            Assert.True(read[0].TargetDuration.Negative);
        }

        [Fact]
        public void AJobDurationTriggerKeepsItsToleranceThroughXml()
        {
            // The tolerance and target are both 3600, and only the tolerance is asserted after the
            // round trip.
            var triggers = new TriggerCollection { new Trigger { TriggerType = TriggerType.JobDuration, Tolerance = 3600, TargetDuration = new Duration(3600) } };
            var read = new TriggerCollection();

            // The collection writes its own XML, which Read parses directly, and the import
            // options are passed as null.
            read.ConvertFromXml(Read(triggers.ConvertToXml(new XmlData(), new ProcessExportOptions()).Xml), null);

            Assert.Equal(3600, read[0].Tolerance);
        }

        [Fact]
        public void AConditionNodeRoundTripsThroughTheDataContractSerializer()
        {
            var serializer = new DataContractSerializer(typeof(ConditionNode));
            var stream = new MemoryStream();

            // The test uses only the condition text and the last argument, 4, which comes back as
            // DestinationNodeId.
            serializer.WriteObject(stream, new ConditionNode(ConditionType.None, "a > 1", 3, null, 4));
            // The stream is rewound so ReadObject starts at the beginning.
            stream.Position = 0;
            var read = (ConditionNode)serializer.ReadObject(stream);

            Assert.Equal("a > 1", read.ConditionText);
            Assert.Equal(4, read.DestinationNodeId);
        }

        [Fact]
        public void AStartOrEndNodeComparesWithANodeOfAnotherType()
        {
            // Both nodes use message event types, and the comparison runs in both directions
            // without any variable collections.
            var start = new StartNode { StartNodeEventType = StartNodeEventType.Message };
            var end = new EndNode { EndNodeEventType = EndNodeEventType.Message };

            // A start node compared with an end node must report at least one child difference,
            // and so must the reverse.
            Assert.NotEmpty(start.CompareWith(new NodeCompareInfo { NodeToCompareWith = end }).ChildArtefacts);
            Assert.NotEmpty(end.CompareWith(new NodeCompareInfo { NodeToCompareWith = start }).ChildArtefacts);
        }

        [Fact]
        public void ADecisionKeepsAFalsePathSetBeforeItsTruePath()
        {
            // Only FalsePath is set in the initializer, and TruePath is left unset.
            var decision = new DecisionNode { FalsePath = new NodeIdentity { Id = 5 } };

            // The false path must still hold id 5 when read back.
            Assert.Equal(5, decision.FalsePath.Id);
        }

        [Fact]
        public void CopiedImportOptionsKeepTheBusinessRulesAlreadyImported()
        {
            var options = new ProcessImportOptions();
            // The rule is identified by id R1 at version 2.
            options.ImportedBusinessRules.Add(new ProcessIdentity { Id = "R1", Version = 2 });

            // The copy constructor must carry over the list of business rules already imported.
            var copy = new ProcessImportOptions(options);

            // Assert.Single returns the one copied entry, whose id is then compared.
            Assert.Equal("R1", Assert.Single(copy.ImportedBusinessRules).Id);
        }
    }
}
