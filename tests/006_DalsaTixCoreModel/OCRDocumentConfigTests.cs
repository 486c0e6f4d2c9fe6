using DalsaTix.Core.Model.CloudOCR;
using Xunit;

namespace Tests.CoreModel
{
    public class OCRDocumentConfigTests
    {
        /// <summary>The text form of an OCR request, as logged, does not carry the customer's API key.</summary>
        [Fact]
        public void TheTextFormOfARequestLeavesOutTheApiKey()
        {
            string text = new OCRDocumentConfig { ApiKey = "0A1B2C3D4E5F60718293A4B5C6D7E887", DocumentId = "D1" }.ToString();

            Assert.DoesNotContain("0A1B2C3D4E5F60718293A4B5C6D7E887", text);
            Assert.Contains("DocumentId = D1", text);
        }
    }
}
