/*
 * Round-trips a TextLine through DataContractSerializer in a MemoryStream and checks that its
 * position, size and page index come back; LineIndex and Text are set but not compared.
 */
using System.IO;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;
using Xunit;

namespace Tests.CoreModel
{
    public class TextLineTests
    {
        [Fact]
        public void ALineKeepsItsPlaceOnThePageOverTheWire()
        {
            var line = new TextLine { LineIndex = 2, Text = "Total 12.50", Left = 110, Top = 640, Width = 300, Height = 18, PageIndex = 1 };
            var serializer = new DataContractSerializer(typeof(TextLine));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, line);
            // WriteObject leaves the stream at its end, so it is rewound before ReadObject.
            stream.Position = 0;

            var received = (TextLine)serializer.ReadObject(stream);

            Assert.Equal(new[] { 110, 640, 300, 18, 1 }, new[] { received.Left, received.Top, received.Width, received.Height, received.PageIndex });
        }
    }
}
