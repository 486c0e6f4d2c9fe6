/*
 * Tests the online-learning sidecar file kept beside a document, and the help path resolver. Each
 * test works in a new temporary folder, so files from other tests cannot interfere. Marks are
 * checked by opening a new OnlineLearningInfoFile on the same path, which proves what was written
 * to disk and not only what is held in memory. The help test sets PROGRAMDATA and checks a
 * per-version config file.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Galtarix.Mailroom.ClientLogic;
using Galtarix.Mailroom.ClientLogic.NewSamples;
using Xunit;

namespace Tests.MailroomClientLogic
{
    public class MailroomClientLogicTests
    {
        private static string NewFolder()
        {
            // A folder named after a new Guid is unique per call.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void DocumentMarkedForOnlineLearningKeepsItsMarksBesideIt()
        {
            string xdoc = Path.Combine(NewFolder(), "doc.xdc");

            new OnlineLearningInfoFile(xdoc).MarkForOnlineLearning(true, true, false, "wrong total");
            var reread = new OnlineLearningInfoFile(xdoc);

            // The sidecar sits beside the document with the extension "oll".
            Assert.True(File.Exists(Path.ChangeExtension(xdoc, "oll")));
            Assert.True(reread.OnlineLearningInfoDto.OlExtraction);
            Assert.False(reread.OnlineLearningInfoDto.OlClassification);
            Assert.Equal("wrong total", reread.OnlineLearningInfoDto.OlComment);

            // Clearing every mark with a null comment deletes the sidecar.
            reread.MarkForOnlineLearning(false, false, false, null);
            Assert.False(File.Exists(Path.ChangeExtension(xdoc, "oll")));
        }

        [Fact]
        public void ReactivatedSidecarKeepsItsGenericMarksWhenSpecificIsRemoved()
        {
            string xdoc = Path.Combine(NewFolder(), "doc.xdc");
            var file = new OnlineLearningInfoFile(xdoc);
            file.MarkForOnlineLearning(true, true, false, "c");
            file.MarkForSpecificOnlineLearning(true);
            // The file is deactivated and then reopened and reactivated; removing the specific
            // mark afterwards must leave the generic extraction mark in place.
            file.ActivateOnlineLearningFile(false);

            var reopened = new OnlineLearningInfoFile(xdoc);
            reopened.ActivateOnlineLearningFile(true);
            reopened.MarkForSpecificOnlineLearning(false);

            Assert.True(new OnlineLearningInfoFile(xdoc).OnlineLearningInfoDto.OlExtraction);
        }

        [Fact]
        public void RemovedMarksAreNotWrittenAgainByALaterMark()
        {
            string xdoc = Path.Combine(NewFolder(), "doc.xdc");
            var file = new OnlineLearningInfoFile(xdoc);
            file.MarkForOnlineLearning(true, true, true, "c");
            // The generic marks are cleared first, so the later specific mark must not write them
            // back.
            file.MarkForOnlineLearning(false, false, false, null);
            file.MarkForSpecificOnlineLearning(true);
            var generic = new OnlineLearningInfoFile(xdoc).OnlineLearningInfoDto;
            Assert.False(generic.OlExtraction || generic.OlClassification);

            file.MarkForSpecificOnlineLearning(false);
            // A later generic mark must not bring back the specific mark that was removed.
            file.MarkForOnlineLearning(true, true, false, "c");
            Assert.False(new OnlineLearningInfoFile(xdoc).OnlineLearningInfoDto.OlSpecific);
        }

        [Fact]
        public void HelpPathIsSavedPerVersionAndUpdatedKeepingOtherSettings()
        {
            // The resolver reads PROGRAMDATA once, so only this test sets it.
            Environment.SetEnvironmentVariable("PROGRAMDATA", NewFolder());
            // The returned delegate gives the saved path, or the default when none is saved. It is
            // evaluated on each call, so after Update it returns the new path.
            var defaultHelp = HelpPathResolver.GetHelpUrlFunc("7.1", "https://help.example/");

            Assert.Null(HelpPathResolver.GetHelpPath("7.1"));
            Assert.Equal("https://help.example/", defaultHelp());

            HelpPathResolver.SaveHelpPath("7.1", "/srv/help");
            // Each version has its own config file, whose path the resolver derives.
            string configFile = HelpPathResolver.GetConfigFilePath("7.1");
            var config = XDocument.Load(configFile);
            // A foreign element is added so the test can check that Update keeps other settings in
            // the file.
            config.Root.Add(new XElement("Other", "kept"));
            config.Save(configFile);
            HelpPathResolver.Update("7.1", "/srv/help2");

            Assert.Equal("/srv/help2", defaultHelp());
            Assert.Equal("kept", (string)XDocument.Load(configFile).Root.Element("Other"));
        }
    }
}
