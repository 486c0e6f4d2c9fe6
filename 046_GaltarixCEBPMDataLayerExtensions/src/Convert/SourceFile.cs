/*
 * Writes one sourcefile element for a binary source, either one page's file or the whole
 * document's. It first saves the binary under a base path and then writes the element, whose
 * attribute values are described by a static table. Parsing this element here is refused with an
 * InvalidOperationException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Convert.IO;
using Galtarix.CEBPM.DataLayer.Extensions.Properties;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    [FileScope(FileScope.XDocument)]
    sealed class SourceFile : Element
    {
        public const string ElementName = "sourcefile";
        public const string FileNameAttribute = "fname";
        public const string FileTypeAttribute = "ftype";

        /// <summary>
        /// Each entry pairs an XML attribute name with a source. The Const entries carry literal
        /// values, and the others name members of this instance such as _pageCount.
        /// </summary>
        private static readonly InvocationInfo[] _invocationInfo = new InvocationInfo[]
        {
			new InvocationInfo(FileNameAttribute, "_binaryFile.FileName", InvocationFlags.XmlOnly),
			new InvocationInfo(FileTypeAttribute, "_fileType", InvocationFlags.XmlOnly),
			new InvocationInfo("findex", "0", InvocationFlags.Const | InvocationFlags.XmlOnly),
			new InvocationInfo("pagecount", "_pageCount", InvocationFlags.XmlOnly),
			new InvocationInfo("ind-doc", "_index", InvocationFlags.XmlOnly),
			new InvocationInfo("mtime", "0", InvocationFlags.Const | InvocationFlags.XmlOnly),
			new InvocationInfo("relpath", string.Empty, InvocationFlags.Const | InvocationFlags.XmlOnly)      // This attribute is expected to be empty which saves us from a PIP bug -- permanent paths
			                                                                                      // are not recognized ( CEBPM-1263 ).
        };

        /// <summary>
        /// Number of pages this file covers: 1 for a per-page file, or the page count for a
        /// document-level file.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Used via reflection.")]
        private readonly int _pageCount;
        private readonly int _index;
        private readonly string _basePath;
        private readonly Binary _binaryFile;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Used via reflection.")]
        private readonly string _fileType;

        public SourceFile(IBinaryData binary, IDocument document, int pageCount, int index, string basePath)
        {
            _pageCount = pageCount;
            _index = index;
            _basePath = basePath;
            // The binary is keyed by document id and this file's index, which is also written as
            // the ind-doc attribute.
            _binaryFile = new Binary(binary, document.Id, _index);
            // The MIME type is mapped once by Converter.ConvertMimeTypeToKtt, and the result is
            // written as the ftype attribute.
            _fileType = Converter.ConvertMimeTypeToKtt(binary.MimeType);
        }

        public override string Name
        {
            get
            {
                return ElementName;
            }
        }

        protected internal override InvocationInfo[] InvocationInfo
        {
            get
            {
                return _invocationInfo;
            }
        }

        public override void ToXml(XmlWriter xmlWriter)
        {
            // Saving comes first, so the binary is stored before an element describing it is
            // written.
            _binaryFile.Save(_basePath);
            xmlWriter.WriteStartElement(Name);
            base.ToXml(xmlWriter);
            xmlWriter.WriteEndElement();
        }

        public override void ParseXml(XmlReader xmlReader)
        {
            throw new InvalidOperationException(Resources.SourceFile_ParseXml_This_element_is_handled_on_CDoc_level_);
        }
    }
}
