/*
 * Writes the sourcefiles element listing the binary sources behind a document. When a base path is
 * given, every page has a source, and the document source is not preferred, each page gets its own
 * entry covering one page. Otherwise a document-level source produces a single entry covering all
 * pages. With no base path, or no usable source, the element is written empty. Parsing is refused.
 */
using System;
using System.Linq;
using System.Xml;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Properties;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    [FileScope(FileScope.XDocument)]
    sealed class SourceFiles : Element
    {
        public const string ElementName = "sourcefiles";
        private readonly IDocument _document;

        private readonly string _basePath;
        private readonly ConvertOptions _options;

        public SourceFiles(IDocument document, string basePath, ConvertOptions options)
        {
            _document = document;
            _basePath = basePath;
            _options = options;
        }

        public override string Name
        {
            get
            {
                return ElementName;
            }
        }

        public override void ToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(Name);
            if (!string.IsNullOrEmpty(_basePath))
            {
                // This is true only when UseDocumentSource is set and the document actually has a
                // source. In that case a single document entry is written even if every page has
                // its own source.
                bool hasOnlyDocumentSource = ((_options & ConvertOptions.UseDocumentSource) == ConvertOptions.UseDocumentSource) && (_document.SourceFile != null);
                // One page without a source rules out per-page output, and the document-level
                // source is then used if present.
                if (_document.Pages.All(page => page.SourceFile != null) && !hasOnlyDocumentSource)
                {
                    int pageIndex = 0;
                    //Page based source file handling per page
                    foreach (IPage page in _document.Pages)
                    {
                        new SourceFile(page.SourceFile, _document, 1, pageIndex, _basePath).ToXml(xmlWriter);
                        pageIndex++;
                    }
                }
                else if (_document.SourceFile != null)
                {
                    //Document Based Sourcefile handling per doc
                    new SourceFile(_document.SourceFile, _document, _document.Pages.Count, 0, _basePath).ToXml(xmlWriter);
                }
            }
            xmlWriter.WriteEndElement();
        }

        public override void ParseXml(XmlReader xmlReader)
        {
            throw new InvalidOperationException(Resources.SourceFiles_ParseXml_This_element_is_handled_on_CDoc_level_);
        }
    }
}
