/*
 * The tests write a data layer field's system properties through BaseField.SetSystemPropertyValue,
 * addressing each property by a fixed id string. They check the value lands on the field.
 */
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Tests.DataLayer;
using Xunit;

namespace Tests.DocumentServices
{
    /// <summary>The system properties of a data layer field, written by their system field ids.</summary>
    public class BaseFieldTests
    {
        /// <summary>
        /// The id the test uses for the field's double value.
        /// </summary>
        private const string DoubleValueId = "83F76FDE24BB497FAD36D8F5A55758D0";
        /// <summary>
        /// The id the test uses for the field's text.
        /// </summary>
        private const string TextId = "0B8889DC16EA4F32AFFED1A48E49A720";

        /// <summary>
        /// The Total field of a fresh Invoice document; xUnit runs the constructor again for each
        /// test, so no test sees another's edits.
        /// </summary>
        private readonly IField _total;

        public BaseFieldTests()
        {
            var document = TestRepository.Open().CreateRootFolder().CreateDocument();
            document.SetDocumentTypeFromXml(TestRepository.DocumentTypeXml);
            _total = TestRepository.Field(document, "Total");
        }

        [Fact]
        public void ANumberOfAnyTypeSetsTheDoubleValue()
        {
            // A long is passed rather than a double; 12L must come out as 12.0, and the call must
            // report success.
            Assert.True(BaseField.SetSystemPropertyValue(_total, DoubleValueId, 12L));

            Assert.Equal(12.0, _total.DoubleValue);
        }

        [Fact]
        public void NullClearsTheText()
        {
            // Text is set first, so the test can show that null clears it rather than leaving it
            // unchanged.
            _total.Text = "99.50";

            Assert.True(BaseField.SetSystemPropertyValue(_total, TextId, null));

            // Either null or empty counts as cleared.
            Assert.True(string.IsNullOrEmpty(_total.Text));
        }
    }
}
