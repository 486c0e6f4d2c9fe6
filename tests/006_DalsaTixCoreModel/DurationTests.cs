using System.IO;
using System.Runtime.Serialization;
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
            stream.Position = 0;

            Assert.False(((Duration)serializer.ReadObject(stream)).ShowSeconds);
        }
    }
}
