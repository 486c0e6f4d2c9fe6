/*
 * Drives the converter that writes a repository document to disk as gzip-compressed XML for an
 * extraction engine and reads the engine's results back. Each test fetches a new document with an
 * exclusive lock and saves it into a fresh temp folder. It then rewrites part of the .xdc file as
 * the engine would and calls LoadFromDisk with a callback that knows no document types. A second
 * save after loading checks that data taken from the engine is written out again. Two further
 * tests cover the hOCR export of a page's words and the online-learning flow, which hands out new
 * samples as zip chunks and counts them afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions;
using Galtarix.CEBPM.DataLayer.Extensions.hOCR;
using Tests.DataLayer;
using Xunit;

namespace Tests.DataLayerExtensions
{
    public class ExtensionsTests
    {
        [Fact]
        public void WritesDocumentForTheEngineAndReadsItsResultsBack()
        {
            var repository = TestRepository.Open();
            // The document is fetched again by id with an exclusive lock before the field is
            // edited and saved.
            var document = repository.GetDocumentById(TestRepository.NewDocument(repository).Id, DocumentLockType.Exclusive, "engine");
            TestRepository.Field(document, "Total").Text = "12.50";
            // Each run gets its own temp folder, named by a GUID in "N" format (32 hex digits
            // without dashes).
            var path = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

            // The dictionary entries are written into the folder file under a prefixed key, which
            // the first assert looks for.
            Converter.SaveToDisk(document, path, ConvertOptions.None, new Dictionary<string, string> { { "Task", "42" } });

            var folderFile = Path.Combine(path, document.Id + ".xfd");
            var documentFile = Path.Combine(path, document.Id + ".xdc");
            Assert.Contains("key=\"KTA.InputVariable.Task\" value=\"42\"", ReadGzip(folderFile));
            // Page 0's image is written beside the XML as <id>.0.png.
            Assert.True(File.Exists(Path.Combine(path, document.Id + ".0.png")));

            // the engine extracts another total
            var xml = ReadGzip(documentFile).Replace("<text>12.50</text>", "<text>99.00</text>");
            // File.Create truncates the file. Disposing the writer first flushes the text into the
            // gzip stream and closes it, so the compressed file is complete before it is read.
            using (var gzip = new GZipStream(File.Create(documentFile), CompressionMode.Compress))
            using (var writer = new StreamWriter(gzip))
            {
                writer.Write(xml);
            }

            // The write time is set after the rewrite, the same step EngineEdit takes.
            File.SetLastWriteTimeUtc(documentFile, DateTime.UtcNow);
            // The edited total flows back into the same in-memory document, as the next assert
            // shows.
            Converter.LoadFromDisk(document, path, new NoTypes());

            Assert.Equal("99.00", TestRepository.Field(document, "Total").Text);

            // a second pass writes the extended data the first one left on the document
            Converter.SaveToDisk(document, Directory.CreateDirectory(path + "-2").FullName, ConvertOptions.None, new Dictionary<string, string>());
        }

        [Fact]
        public void ReadsBackAFileWrittenWithFieldsOnly()
        {
            var repository = TestRepository.Open();
            var document = repository.GetDocumentById(TestRepository.NewDocument(repository).Id, DocumentLockType.Exclusive, "engine");
            TestRepository.Field(document, "Total").Text = "12.50";
            var path = NewDirectory();

            // With FieldsOnly the .xdc still holds the field's text element; EngineEdit asserts it
            // before replacing it.
            Converter.SaveToDisk(document, path, ConvertOptions.FieldsOnly, new Dictionary<string, string>());
            EngineEdit(Path.Combine(path, document.Id + ".xdc"), "<text>12.50</text>", "<text>99.00</text>");
            Converter.LoadFromDisk(document, path, new NoTypes());

            Assert.Equal("99.00", TestRepository.Field(document, "Total").Text);
        }

        [Fact]
        public void KeepsTrackedChangesThatFollowTheWordsOfAField()
        {
            var repository = TestRepository.Open();
            var document = repository.GetDocumentById(TestRepository.NewDocument(repository).Id, DocumentLockType.Exclusive, "engine");
            TestRepository.Field(document, "Total").Text = "12.50";
            var path = NewDirectory();

            Converter.SaveToDisk(document, path, ConvertOptions.None, new Dictionary<string, string>());
            // A trPChgs element is inserted right after the field's empty words element. After
            // load and a new save it must still sit there, closing the field.
            EngineEdit(Path.Combine(path, document.Id + ".xdc"), "<text>12.50</text><orgtext /><words />", "<text>12.50</text><orgtext /><words /><trPChgs><chg /></trPChgs>");
            Converter.LoadFromDisk(document, path, new NoTypes());
            var again = NewDirectory();
            Converter.SaveToDisk(document, again, ConvertOptions.None, new Dictionary<string, string>());

            Assert.Contains("<words /><trPChgs><chg /></trPChgs></field>", ReadGzip(Path.Combine(again, document.Id + ".xdc")));
        }

        [Fact]
        public void ExportsATableAfterTheEngineReturnedOnlySomeOfItsColumns()
        {
            var repository = TestRepository.Open();
            var document = repository.GetDocumentById(TestRepository.NewDocument(repository).Id, DocumentLockType.Exclusive, "engine");
            var path = NewDirectory();

            Converter.SaveToDisk(document, path, ConvertOptions.None, new Dictionary<string, string>());
            // The Price column element of table 1 is removed, as though the engine returned only
            // the other columns. The new save must still write a column of that table.
            EngineEdit(Path.Combine(path, document.Id + ".xdc"), "<col idxtbl=\"1\" spage=\"-1\" epage=\"-1\" name=\"Price\" gcid=\"-1\" />", string.Empty);
            Converter.LoadFromDisk(document, path, new NoTypes());
            var again = NewDirectory();
            Converter.SaveToDisk(document, again, ConvertOptions.None, new Dictionary<string, string>());

            Assert.Contains("<col idxtbl=\"1\"", ReadGzip(Path.Combine(again, document.Id + ".xdc")));
        }

        private static string NewDirectory()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>Replaces a part of a written file, as the engine does when it writes its results.</summary>
        private static void EngineEdit(string file, string oldValue, string newValue)
        {
            // The Contains check makes a missed match fail the test instead of letting Replace
            // change nothing.
            var xml = ReadGzip(file);
            Assert.Contains(oldValue, xml);
            using (var gzip = new GZipStream(File.Create(file), CompressionMode.Compress))
            using (var writer = new StreamWriter(gzip))
            {
                writer.Write(xml.Replace(oldValue, newValue));
            }

            File.SetLastWriteTimeUtc(file, DateTime.UtcNow);
        }

        /// <summary>The engine's view of the project: no other document types.</summary>
        private sealed class NoTypes : IConverterCallback
        {
            /// <summary>
            /// Each lookup returns null and each notification is ignored, so the converter gets no
            /// group info, type XML or lookup defaults.
            /// </summary>
            public DocumentGroupInfo GetDocumentGroupInfo(string documentTypeId, double documentTypeVersion) { return null; }
            public string GetDocumentTypeXml(string documentTypeName) { return null; }
            public string GetLookupDefaultValue(string lookupId) { return null; }
            public void PayLicense(Guid pageGuid, int licenseId, int volumeCount) { }
            public void UsedFeature(Guid documentGuid, int featureId, string featureName) { }
            public void PredefinedDocumentTypeExtracted(Guid documentGuid, string documentTypeName) { }
            public void RotationChanged(IExtendedData page, RotationType rotation) { }
        }

        private static string ReadGzip(string file)
        {
            // Disposing the reader closes the gzip stream and the file under it.
            using (var reader = new StreamReader(new GZipStream(File.OpenRead(file), CompressionMode.Decompress)))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void ExportsPageWordsAsHOcr()
        {
            var repository = TestRepository.Open();
            var document = repository.GetDocumentById(TestRepository.NewDocument(repository).Id, DocumentLockType.Exclusive, "ocr");
            // The expected bounding boxes put both words at top 40, left 100 and 170, each 60 wide
            // and 20 high. hOCR writes a bbox as left, top, right, bottom.
            document.Pages[0].SetTextLines(new ITextLine[] { TestRepository.Line(0, 40, 100, "Fish&Chips", 170, "12.50") });

            var hocr = document.Pages[0].ToHOcr();

            // The ampersand in the word is escaped as &amp; in the hOCR output.
            Assert.Contains("<span class='ocrx_word' title='bbox 100 40 160 60'>Fish&amp;Chips</span>", hocr);
            Assert.Contains("title='bbox 170 40 230 60'>12.50</span>", hocr);
        }

        [Fact]
        public void HandsOutNewSamplesByChunksAndDeletesTheDownloadedOnes()
        {
            var repository = TestRepository.Open();
            var onlineLearningFolder = OnlineLearning.CreateOnlineLearningFolder(repository, 10).Id;
            var samples = Enumerable.Range(0, 3).Select(i => TestRepository.NewDocument(repository).Id).ToList();
            repository.MoveDocuments(samples, onlineLearningFolder, -1);
            Assert.Equal(3, OnlineLearning.AvailableNewSamples(repository, onlineLearningFolder));

            // The chunk comes back as zip bytes holding two of the three moved samples; the later
            // count shows one still new.
            var chunk = OnlineLearning.GetNewSampleChunk(repository, onlineLearningFolder, true, int.MaxValue, 2);

            using (var zip = new ZipArchive(new MemoryStream(chunk)))
            {
                var documents = zip.Entries.Select(e => e.FullName.Split('/')[0]).Distinct().ToList();
                Assert.Equal(2, documents.Count);
                Assert.Contains(zip.Entries, e => e.FullName == documents[0] + "/" + documents[0] + ".xdc");
            }

            Assert.Equal(1, OnlineLearning.AvailableNewSamples(repository, onlineLearningFolder));
            Assert.Equal(1, OnlineLearning.DeleteDownloadedNewSamples(repository, onlineLearningFolder));
            Assert.Equal(1, OnlineLearning.ResetNewSamples(repository, onlineLearningFolder));
        }
    }
}
