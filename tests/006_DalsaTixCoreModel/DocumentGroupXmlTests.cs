/*
 * Exports a document group with online learning settings to XML and imports it into a new group,
 * checking that the settings come back.
 */
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Processes;
using Xunit;

namespace Tests.CoreModel
{
    public class DocumentGroupXmlTests
    {
        [Fact]
        public void AnExportedDocumentGroupIsImportedWithItsOnlineLearningSettings()
        {
            var group = new DocumentGroup
            {
                RootDocumentType = new DocumentTypeIdentity { Id = "T1", Name = "Invoice" },
                IsOnlineLearningEnabled = true,
                OnlineLearningSettings = new OnlineLearningSettings { OnlineLearningMaxNewSamples = 25, IsAutomaticOnlineLearningEnabled = true, OnlineLearningFolderId = "F1" }
            };
            // The exported XML string is parsed into a fresh XmlData so that import reads a real
            // document, not the writer's state.
            var xml = new XmlData(group.ConvertToXml(new XmlData(), new ProcessExportOptions()).Xml);

            var read = new DocumentGroup();
            // Import starts from the navigator of the whole document and gets the parsed XmlData
            // as its context.
            read.ConvertFromXml(new XmlData(xml.XmlDocument.CreateNavigator(), xml), new ProcessImportOptions());

            // Only the maximum number of new samples and the folder id are asserted. The enabled
            // flags are set but not checked.
            Assert.Equal(25, read.OnlineLearningSettings.OnlineLearningMaxNewSamples);
            Assert.Equal("F1", read.OnlineLearningSettings.OnlineLearningFolderId);
        }
    }
}
