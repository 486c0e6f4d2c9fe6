/*
 * Checks Duration in two ways: its ShowSeconds flag surviving DataContractSerializer, and
 * CompareWith reporting differences in the day and hour parts.
 */
using System.IO;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Targets;
using Xunit;

namespace Tests.CoreModel
{
    public class DurationTests
    {
        [Fact]
        public void SecondsSwitchedOffStayOffOverTheWire()
        {
            var serializer = new DataContractSerializer(typeof(Duration));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, new Duration { Minutes = 5, ShowSeconds = false });
            // The stream is rewound so ReadObject starts at the first written byte.
            stream.Position = 0;

            Assert.False(((Duration)serializer.ReadObject(stream)).ShowSeconds);
        }

        [Fact]
        public void DurationsThatDifferOnlyInDaysAndHoursAreReportedAsChanged()
        {
            var result = new ArtefactCompareResult();

            // The arguments are days times 86400 plus hours times 3600: 93600 against 273600.
            // Minutes and seconds are zero on both sides, and the expected count of 2 matches the
            // two parts that differ.
            new Duration(1 * 86400 + 2 * 3600).CompareWith(ref result, new Duration(3 * 86400 + 4 * 3600));

            Assert.Equal(2, result.ChildArtefacts.Count);
        }
    }
}
