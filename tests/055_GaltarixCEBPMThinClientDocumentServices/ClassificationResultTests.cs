/*
 * One test round-trips a ClassificationResult through DataContractSerializer and checks that all
 * three constructor values survive.
 */
using System.IO;
using System.Runtime.Serialization;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Xunit;

namespace Tests.DocumentServices
{
    public class ClassificationResultTests
    {
        [Fact]
        public void TheResultKeepsItsValuesOverTheWire()
        {
            // The serializer is the one data contract types use on the wire.
            var serializer = new DataContractSerializer(typeof(ClassificationResult));
            var stream = new MemoryStream();
            // The constructor arguments map to ResultType, DocumentTypeId and Confidence, as the
            // asserts below show.
            serializer.WriteObject(stream, new ClassificationResult(2, "invoice", 0.75));
            // The stream is rewound so the read starts at the written XML.
            stream.Position = 0;

            var result = (ClassificationResult)serializer.ReadObject(stream);

            Assert.Equal(2, result.ResultType);
            Assert.Equal("invoice", result.DocumentTypeId);
            Assert.Equal(0.75, result.Confidence);
        }
    }
}
