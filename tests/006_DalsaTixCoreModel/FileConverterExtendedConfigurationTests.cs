/*
 * Saves the text-to-PDF converter settings with XmlSerializer, loads them back, and compares all
 * four margins.
 */
using System.IO;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Capture.Import;
using Xunit;

namespace Tests.CoreModel
{
    public class FileConverterExtendedConfigurationTests
    {
        [Fact]
        public void TextConverterMarginsSurviveSavingAndLoading()
        {
            var serializer = new XmlSerializer(typeof(TEXT2PDF));
            var writer = new StringWriter();
            // The left and right margins differ, so a swap between them would show.
            serializer.Serialize(writer, new TEXT2PDF { LeftMargin = 3.2m, RightMargin = 3.0m, TopMargin = 2.5m, BottomMargin = 2.5m });

            var loaded = (TEXT2PDF)serializer.Deserialize(new StringReader(writer.ToString()));

            // Decimal equality ignores scale, so 3.0m is compared by value, not by its trailing
            // zero.
            Assert.Equal(new[] { 3.2m, 3.0m, 2.5m, 2.5m }, new[] { loaded.LeftMargin, loaded.RightMargin, loaded.TopMargin, loaded.BottomMargin });
        }
    }
}
