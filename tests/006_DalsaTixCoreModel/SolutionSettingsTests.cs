using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Forms;
using Xunit;

namespace Tests.CoreModel
{
    public class SolutionSettingsTests
    {
        [Fact]
        public void StoredSolutionSettingsAreReadOutsideAWebRequest()
        {
            // The form store reads a solution's SETTINGS column this way (017 FormCommonRepository).
            var settings = (SolutionSettings)XmlConverter.ConvertFromXml("<SolutionSettings><MessageText>Saving</MessageText></SolutionSettings>", typeof(SolutionSettings));

            Assert.Equal("Saving", settings.MessageText);
        }
    }
}
