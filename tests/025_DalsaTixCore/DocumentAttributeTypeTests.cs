/*
 * Reads the field attributes that CaptureConfigurationReader offers for document types. It checks
 * that CaptureConfigurationConstants maps the Valid and Confidence attribute types to bool and
 * double variable types, and that Valid's default value is false.
 */
using System.Linq;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using Xunit;

namespace Tests.Core
{
    public class DocumentAttributeTypeTests
    {
        [Fact]
        public void DocumentAttributesConvertToTheirVariableTypes()
        {
            var attributes = new CaptureConfigurationReader().GetDocumentTypeFieldAttributes();

            var valid = attributes.First(a => a.Name == "Valid").AttributeType;
            var confidence = attributes.First(a => a.Name == "Confidence").AttributeType;

            Assert.Equal(SimpleVariableType.Bool, CaptureConfigurationConstants.ConvertToVariableFromCaptureFieldType(valid));
            Assert.Equal(SimpleVariableType.Double, CaptureConfigurationConstants.ConvertToVariableFromCaptureFieldType(confidence));
            // The default comes back as an object, so it is compared with false as a boxed value.
            Assert.Equal(false, CaptureConfigurationConstants.GetDefaultAttributeValue(valid));
        }
    }
}
