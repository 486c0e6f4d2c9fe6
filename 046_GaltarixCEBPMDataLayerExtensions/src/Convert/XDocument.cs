/*
 * Stores a repository document as gzip-compressed XML in an ".xdc" file or as a string, or builds
 * one from XML in a new in-memory repository. Writing and reading go through XDoc. On the file
 * path, Load first brings the document's page list into line with the page ids in the file by
 * moving, adding and removing pages, and only then parses the XML into it. Save and Load both
 * stamp the file's last write time with Converter.MinDateTime, and Load returns at once on a file
 * still carrying that stamp, so only files written since are read. An instance created by Parse
 * owns its repository and frees it in Dispose.
 */
namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Xml;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Extensions.Convert.FolderSynchronization;

    [FileScope(FileScope.XDocument)]
    internal class XDocument : File, IDisposable
    {
        private const string FileNameExtensionName = "Galtarix.CEBPM.FileName";

        private const string Extension = "xdc";

        private readonly IDocument _document;

        private readonly IConverterCallback _callback;

        private readonly IXmlHook _xmlHook;

        private readonly ConvertOptions _options;

        // The in-memory repository created by Parse; it is owned by this instance and disposed with it.
        private IRepository _repository;

        // Mime type given to source file binaries handed over as plain bytes.
        private const string SourceFileMimeType = "application/octet-stream";

        [NameTable("xdoc")]
        private static object XdocString { get; set; }

        [NameTable("page")]
        private static object PageString { get; set; }

        [NameTable("pages")]
        private static object PagesString { get; set; }

        /// <summary>
        /// With UseAttachedFileName the name stored in the document's text extension is used,
        /// falling back to the document Id when that name is missing or empty. Either way ".xdc" is
        /// appended, so Id "d42" gives "d42.xdc".
        /// </summary>
        internal override string FileName
        {
            get
            {
                string filename = string.Empty;
                if (this._options.HasFlag(ConvertOptions.UseAttachedFileName))
                {
                    filename = GetFilename();
                }

                if (string.IsNullOrEmpty(filename))
                {
                    filename = this._document.Id;
                }

                return filename + "." + Extension;
            }
        }

        public XDocument(IDocument document, IConverterCallback callback, IXmlHook xmlHook = null, ConvertOptions options = ConvertOptions.None)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            this._document = document;
            this._callback = callback;
            this._xmlHook = xmlHook;
            this._options = options;
        }

        /// <summary>
        /// Stores filename in the document's text extension, so this changes the document itself;
        /// FileName reads it back when UseAttachedFileName is set.
        /// </summary>
        public XDocument(IDocument document, IConverterCallback callback, IXmlHook xmlHook, ConvertOptions options, string filename) : this(document, callback, xmlHook, options)
        {
            this.SetFilename(filename);
        }

        /// <summary>Gets the repository document this XML file stands for.</summary>
        public IDocument RepositoryDocument => this._document;

        /// <summary>Gets the in-memory repository holding the document when it was created by Parse; otherwise null.</summary>
        public IRepository Repository => this._repository;

        /// <summary>
        /// Builds a document in a new in-memory repository from its XML. The document type is taken
        /// from documentTypeXml whatever type name the XML carries, and the source file binaries are
        /// attached to the pages in order.
        /// </summary>
        public static XDocument Parse(string documentXml, IList<byte[]> sourceFileBinaries, string documentTypeXml, DocumentGroupInfo documentGroupInfo)
        {
            IRepository repository = Galtarix.CEBPM.DataLayer.Extensions.InMemory.Extensions.CreateRepository();
            try
            {
                IDocument document = repository.CreateRootFolder().CreateDocument();
                // Setting _repository hands ownership of the repository to the new instance, which
                // frees it in Dispose.
                XDocument xDocument = new XDocument(document, new FixedDocumentTypeCallback(documentTypeXml, documentGroupInfo)) { _repository = repository };
                xDocument.Parse(documentXml);

                if (sourceFileBinaries != null)
                {
                    // Binaries pair with pages by position and stop at the shorter list. Extra
                    // binaries are ignored, and a null entry leaves that page's SourceFile as it
                    // was.
                    for (int i = 0; i < sourceFileBinaries.Count && i < document.Pages.Count; i++)
                    {
                        if (sourceFileBinaries[i] != null)
                        {
                            document.Pages[i].SourceFile = repository.BinaryStorage.Store(new MemoryStream(sourceFileBinaries[i]), SourceFileMimeType);
                        }
                    }
                }

                return xDocument;
            }
            catch
            {
                repository.Dispose();
                throw;
            }
        }

        /// <summary>Wraps a repository document for writing it as XML; the repository is not owned.</summary>
        public static XDocument FromRepositoryDocument(IDocument document)
        {
            // Passes no callback; with _repository left null, Dispose does nothing for this
            // instance.
            return new XDocument(document, null);
        }

        /// <summary>Returns the XML as string, indented when asked.</summary>
        public string ToString(bool indent)
        {
            using (StringWriter strm = new StringWriter())
            {
                this.Save(null, strm, new XmlWriterSettings { Indent = indent });
                return strm.ToString();
            }
        }

        public void Dispose()
        {
            // Clearing the field makes a second call do nothing.
            if (this._repository != null)
            {
                this._repository.Dispose();
                this._repository = null;
            }
        }

        public override void Save(string basePath)
        {
            string path = this.GetFullPath(basePath);
            // FileMode.Create overwrites an existing file. The writers close in reverse order,
            // flushing the XML, finishing the gzip data and closing the file.
            using (FileStream compressed = new FileStream(path, FileMode.Create))
            using (GZipStream stream = new GZipStream(compressed, CompressionMode.Compress))
            using (EncodingStreamWriter output = new EncodingStreamWriter(stream, null))
            {
                this.Save(basePath, output);
            }

            // Writing and closing the file move its write time, so the stamp must come after the
            // streams are closed or it would be overwritten.
            System.IO.File.SetLastWriteTimeUtc(path, Converter.MinDateTime);
        }


        /// <summary>Returns the XML as string.</summary>
        public override string ToString()
        {
            using (StringWriter strm = new StringWriter())
            {
                this.Save(null, strm);
                return strm.ToString();
            }
        }

        public override void Load(string basePath)
        {
            string path = this.GetFullPath(basePath);
            // A file still bearing the stamp from the last Save or Load has not been written since
            // and is not read.
            if (System.IO.File.GetLastWriteTimeUtc(path) == Converter.MinDateTime)
            {
                return;
            }

            XmlReaderSettings settings = CreateXmlReaderSettings();

            // The file is opened twice because the first pass reads the stream up to the end of
            // the page list and a GZipStream cannot seek back. Only the second reader gets the
            // parser context.
            using (FileStream compressed = new FileStream(path, FileMode.Open))
            using (GZipStream stream = new GZipStream(compressed, CompressionMode.Decompress))
            {
                this.UpdateStructure(stream, settings);
            }

            using (FileStream compressed = new FileStream(path, FileMode.Open))
            using (GZipStream stream = new GZipStream(compressed, CompressionMode.Decompress))
            using (XmlReader xmlReader = XmlReader.Create(stream, settings, CreateXmlParserContext(settings.NameTable)))
            {
                xmlReader.MoveToContent();
                XDoc xDoc = new XDoc(this._document, basePath, this._callback, this._xmlHook, this._options, this.FileName);
                xDoc.ParseXml(xmlReader);
            }

            // Restamping marks the file as read, so the next Load skips it until it is written
            // again.
            System.IO.File.SetLastWriteTimeUtc(path, Converter.MinDateTime);
        }

        internal void Parse(string text)
        {
            XmlReaderSettings settings = CreateXmlReaderSettings();

            using (TextReader textReader = new StringReader(text))
            using (XmlReader xmlReader = XmlReader.Create(textReader, settings, CreateXmlParserContext(settings.NameTable)))
            {
                xmlReader.MoveToContent();
                // Parses a string like Load does, but without the structure pass and with no base
                // path.
                XDoc xDoc = new XDoc(this._document, null, this._callback, this._xmlHook, this._options, this.FileName);
                xDoc.ParseXml(xmlReader);
            }
        }

        private static List<string> GetStructureFromXml(Stream stream, XmlReaderSettings settings)
        {
            // Lists the Id of each "page" element in document order and stops at the end tag of
            // "pages", leaving the rest of the file unread.
            List<string> repo = new List<string>();

            using (XmlReader xmlReader = XmlReader.Create(stream, settings))
            {
                xmlReader.MoveToContent();
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlReader.Name == PageString)
                        {
                            repo.Add(xmlReader.GetId());
                        }
                    }
                    else if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == PagesString)
                    {
                        break;
                    }
                }
            }

            return repo;
        }

        private void Save(string basePath, TextWriter output)
        {
            this.Save(basePath, output, new XmlWriterSettings());
        }

        private void Save(string basePath, TextWriter output, XmlWriterSettings settings)
        {
            // Writing uses no callback or hook, and the default writer settings do not indent.
            using (XmlWriter xmlWriter = XmlWriter.Create(output, settings))
            {
                xmlWriter.WriteStartDocument();
                XDoc xDoc = new XDoc(this._document, basePath, null, null, this._options, this.FileName);
                xDoc.ToXml(xmlWriter);
                xmlWriter.WriteEndDocument();
            }
        }

        private List<string> GetStructureFromRepository()
        {
            return this._document.Pages.Select(p => p.Id).ToList();
        }

        private void UpdateStructure(Stream stream, XmlReaderSettings settings)
        {
            List<string> destinationList = this.GetStructureFromRepository();

            List<string> fileContentList = GetStructureFromXml(stream, settings);

            // Ids are joined with no separator, so two different lists can produce the same
            // string, for example "ab","c" and "a","bc"; the lists are also compared item by item.
            string destination = string.Join(string.Empty, destinationList);

            string fileContent = string.Join(string.Empty, fileContentList);

            if (destination == fileContent && destinationList.SequenceEqual(fileContentList))
            {
                return;
            }

            // MatchPages reorders and adds pages until the first entries match the file, and
            // Cleanup then drops whatever remains after them. The order matters because Cleanup
            // works on positions.
            this.MatchPages(destinationList, fileContentList);
            this.Cleanup(destinationList, fileContentList);
        }

        /// <summary>
        /// Settles one position at a time. Positions before i already match, so the search for
        /// target[i] starts at i. A missing id gets a new page at i, and that page's own Id goes
        /// into the list; a found id is moved to i in both the document and the list. Example:
        /// repository A,B,C and file B,X. B moves to 0, giving B,A,C. X is missing, so a new page
        /// goes in at 1, giving B,new,A,C, and Cleanup later removes positions 2 and 3.
        /// </summary>
        private void MatchPages(List<string> repo, IList<string> target)
        {
            for (int i = 0; i < target.Count; i++)
            {
                string id = target[i];
                int repoIndexOf = repo.IndexOf(id, i);
                if (repoIndexOf < 0)
                {
                    IPage page = this._document.AddPage(i);
                    repo.Insert(i, page.Id);
                }
                else if (repoIndexOf != i)
                {
                    this._document.Pages.Move(repoIndexOf, i);
                    repo.Move(repoIndexOf, i);
                }
            }
        }

        /// <summary>
        /// After MatchPages, every page past the file's count is left over, and all those positions
        /// go to one RemoveAt call.
        /// </summary>
        private void Cleanup(ICollection repo, ICollection<string> target)
        {
            List<int> toDelete = new List<int>();

            for (int i = target.Count; i < repo.Count; i++)
            {
                toDelete.Add(i);
            }

            if (toDelete.Count > 0)
            {
                this._document.Pages.RemoveAt(toDelete);
            }
        }

        private static XmlReaderSettings CreateXmlReaderSettings()
        {
            // The reader atomizes names in this scope's name table, which the by-reference
            // comparisons with the static NameTable properties rely on. Ignoring whitespace keeps
            // indentation from showing up as nodes.
            XmlReaderSettings settings = new XmlReaderSettings { NameTable = File.GetNameTable(FileScope.XDocument), IgnoreWhitespace = true };
            return settings;
        }

        private static XmlParserContext CreateXmlParserContext(XmlNameTable nameTable)
        {
            // Predeclares the xsi prefix so that elements using xsi attributes parse even when the
            // file does not declare that namespace.
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(nameTable);

            namespaceManager.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");

            XmlParserContext parserContext = new XmlParserContext(
                null,
                namespaceManager,
                string.Empty,
                XmlSpace.Default);
            return parserContext;
        }

        private string GetFilename()
        {
            return this._document.GetTextExtension(FileNameExtensionName);
        }

        private void SetFilename(string value)
        {
            this._document.SetTextExtension(FileNameExtensionName, value);
        }

        /// <summary>
        /// Supplies one known document type and its group to a parse; there is no repository to pay
        /// licenses or report features to, as the parsed document lives in memory only.
        /// </summary>
        private sealed class FixedDocumentTypeCallback : IConverterCallback
        {
            private readonly string _documentTypeXml;
            private readonly DocumentGroupInfo _documentGroupInfo;

            public FixedDocumentTypeCallback(string documentTypeXml, DocumentGroupInfo documentGroupInfo)
            {
                this._documentTypeXml = documentTypeXml;
                this._documentGroupInfo = documentGroupInfo;
            }

            /// <summary>
            /// The requested id and version are ignored; every lookup gets the same group.
            /// </summary>
            public DocumentGroupInfo GetDocumentGroupInfo(string documentTypeId, double documentTypeVersion) => this._documentGroupInfo;

            public string GetDocumentTypeXml(string documentTypeName) => this._documentTypeXml;

            /// <summary>
            /// No lookup has a default value in an in-memory parse.
            /// </summary>
            public string GetLookupDefaultValue(string lookupId) => null;

            public void PayLicense(Guid pageGuid, int licenseId, int volumeCount)
            {
            }

            public void UsedFeature(Guid documentGuid, int featureId, string featureName)
            {
            }

            public void PredefinedDocumentTypeExtracted(Guid documentGuid, string documentTypeName)
            {
            }

            public void RotationChanged(IExtendedData page, RotationType rotation)
            {
            }
        }
    }
}
