/*
 * Provides the data layer test fixtures. On first use it writes a configuration file naming an
 * in-memory repository "Memory", and then opens that repository. It creates a root folder holding
 * a committed Invoice document whose single page is a white PNG. It also finds fields by name and
 * builds text lines from pairs of left positions and word texts.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.DataLayer;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Implementation.Data;

namespace Tests.DataLayer
{
    /// <summary>An in-memory repository opened from a configuration file, and a typed document.</summary>
    internal static class TestRepository
    {
        /// <summary>
        /// The Invoice type has two top-level fields: Total, a string shown in verification, and
        /// Items, a table with the columns Item (c1) and Price (c2); the tests rely on these names
        /// and this order.
        /// </summary>
        internal const string DocumentTypeXml =
            "<DocumentType><Identity><Id>6f1c0000-0000-0000-0000-000000000001</Id><Name>Invoice</Name><Version>1</Version></Identity>" +
            "<FieldGroups><FieldGroup><Fields>" +
            "<CaptureField><Name>Total</Name><FieldType>String</FieldType><Verification><IsVerificationDisplayField>true</IsVerificationDisplayField></Verification></CaptureField>" +
            "<CaptureField><Name>Items</Name><FieldType>Table</FieldType><FieldColumns>" +
            "<CaptureField><Identity><Id>c1</Id></Identity><Name>Item</Name><FieldType>String</FieldType></CaptureField>" +
            "<CaptureField><Identity><Id>c2</Id></Identity><Name>Price</Name><FieldType>String</FieldType></CaptureField>" +
            "</FieldColumns></CaptureField>" +
            "</Fields></FieldGroup></FieldGroups></DocumentType>";

        /// <summary>
        /// Lazy writes the file only once; the GUID in its name keeps it apart from other files in
        /// the shared temporary folder.
        /// </summary>
        private static readonly Lazy<string> ConfigFile = new Lazy<string>(() =>
        {
            var file = Path.Combine(Path.GetTempPath(), "datalayer-test-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(file,
                "<?xml version=\"1.0\"?><configuration><configSections>" +
                "<section name=\"DataLayer\" type=\"Galtarix.CEBPM.DataLayer.Configuration.DataLayerConfiguration, Enterprise\" />" +
                "</configSections><DataLayer><Repositories>" +
                "<Repository Id=\"Memory\" InMemory=\"true\" />" +
                "</Repositories></DataLayer></configuration>");
            return file;
        });

        /// <summary>The configuration of the in-memory repository "Memory".</summary>
        internal static string ConfigPath => ConfigFile.Value;

        internal static IRepository Open()
        {
            return RepositoryFactory.OpenRepository(ConfigFile.Value, "Memory", "test-session");
        }

        /// <summary>A root folder with one committed Invoice document of one page.</summary>
        internal static IDocument NewDocument(IRepository repository)
        {
            var folder = repository.CreateRootFolder();
            var document = folder.CreateDocument();
            document.SetDocumentTypeFromXml(DocumentTypeXml);
            // The PNG is stored as a binary with its MIME type, and whatever Store returns becomes
            // the page.
            document.AddPage(repository.BinaryStorage.Store(Image(), "image/png"));
            // Committing the folder stores the new document, while the returned object stays the
            // unlocked one that was created here.
            folder.Commit();
            return document;
        }

        /// <summary>A 200 x 100 white PNG.</summary>
        internal static Stream Image()
        {
            using (var bitmap = new Bitmap(200, 100))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                }

                var png = new MemoryStream();
                bitmap.Save(png, ImageFormat.Png);
                // The stream is rewound after Save so that a reader starts at the PNG's first
                // byte; it stays open after the bitmap is disposed.
                png.Position = 0;
                return png;
            }
        }

        internal static IField Field(IDocument document, string name)
        {
            // First throws when no field has that name; the match is an exact, case-sensitive
            // string comparison.
            return document.Fields.First(f => f.Name == name);
        }

        internal static TextLine Line(int lineIndex, int top, params object[] words)
        {
            var line = new TextLine { Top = top, Height = 20, Left = 100, Width = 400 };
            // The words come in (left, text) pairs. For example, Line(2, 50, 100, "Hello", 170,
            // "World") gives two words at Left 100 and 170 with Ids 20 and 21. A trailing odd
            // element is dropped.
            line.SetWords(Enumerable.Range(0, words.Length / 2).Select(i => (IWord)new Word
            {
                Text = (string)words[2 * i + 1], Left = (int)words[2 * i], Top = top, Width = 60, Height = 20, LineIndex = lineIndex, Id = lineIndex * 10 + i
            }).ToList());
            return line;
        }
    }
}
