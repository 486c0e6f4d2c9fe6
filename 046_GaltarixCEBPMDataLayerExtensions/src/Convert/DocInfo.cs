/*
 * Serializes a document's header as a "docinfo" element. The attributes come first from
 * base.ToXml, using the table below. One page file name entry per page follows, then the
 * document's extended values without their wrapper. Reading back does nothing. Through IRestore,
 * Element.ToXml looks up values kept under "xdoc.restore" in this object's own extended data. It
 * uses them to fill XmlOnly attributes that have no repository value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using JetBrains.Annotations;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    [FileScope(FileScope.XFolder)]
    internal class DocInfo : ExtendedDataProvider, IRestore, IDocumentProvider
    {
        private readonly IDocument _document;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields",
            Justification = "Used via reflection.")]
        private readonly string _fileName;
        private readonly ConvertOptions _options;

        /// <summary>
        /// _fileName is read only through the "filename" entry of the attribute table. _options is
        /// read only in ToXml, to choose the page source files.
        /// </summary>
        public DocInfo([NotNull] IDocument document, [NotNull] string fileName, ConvertOptions options)
            : base(document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            _document = document;
            _fileName = fileName;
            _options = options;
        }

        public override string Name
        {
            get { return ElementName; }
        }

        /// <summary>
        /// Combined with the restore suffix added in Element, this yields the key "xdoc.restore".
        /// </summary>
        public string Id
        {
            get { return "xdoc"; }
        }

        /// <summary>
        /// Returning this means restore data is stored in, and read from, this object's own
        /// extended data.
        /// </summary>
        public IExtendedDataProvider ExtendedDataProvider
        {
            get { return this; }
        }

        public IDocument Document
        {
            get { return _document; }
        }

        protected internal override InvocationInfo[] InvocationInfo
        {
            get { return _invocationInfo; }
        }

        public override void ToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                throw new ArgumentNullException("xmlWriter");
            }

            Load();

            var pageFileNames = new List<PageFileName>();
            // Every page uses the document's own source file only when the option is set and that
            // file exists.
            bool useOwnFiles = _options.HasFlag(ConvertOptions.UseDocumentSource) && _document.SourceFile != null;
            // Per-page files are used only if every page has one; otherwise all entries share the
            // document's source file. Example: three pages, UseDocumentSource set and document
            // source "a.tif" give three entries, all "a.tif", with indices 0, 1 and 2.
            if (_document.Pages.All(page => page.SourceFile != null) && !useOwnFiles)
            {
                int pageIndex = 0;
                foreach (IPage page in _document.Pages)
                {
                    pageFileNames.Add(new PageFileName(page.SourceFile, _document, pageIndex));
                    pageIndex++;
                }
            }
            else
            {
                for (int pageIndex = 0; pageIndex < _document.Pages.Count; pageIndex++)
                {
                    pageFileNames.Add(new PageFileName(_document.SourceFile, _document, pageIndex));
                }
            }

            xmlWriter.WriteStartElement(Name);

            base.ToXml(xmlWriter);

            foreach (PageFileName pageFileName in pageFileNames)
            {
                pageFileName.ToXml(xmlWriter);
            }

            // The extended values are written straight inside docinfo, without a parent element of
            // their own.
            XValuesToXmlWithoutParent(_document, this, xmlWriter);

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Reading a docinfo element changes neither the document's members nor the restore data.
        /// </summary>
        public override void ParseXml(XmlReader xmlReader)
        {
            // There is nothing to do.
        }

        public const string ElementName = "docinfo";
        public const string FileName = "filename";

        /// <summary>
        /// Member paths are resolved by reflection on this object, which is how _fileName is read.
        /// "ltag" and "nextVI" always write "0". "cunconf" and "psReadOnly" have no member, so they
        /// fall back to a restored value or to "0". CheckDefault then drops them unless a restored
        /// value other than "0" exists.
        /// </summary>
        private static readonly InvocationInfo[] _invocationInfo =
            {
                new InvocationInfo("filename", "_fileName"),
                new InvocationInfo("valid", "_document.Valid"),
                new InvocationInfo("verify", "_document.Verified"),
                new InvocationInfo("dspname", "_document.DisplayName"),
                new InvocationInfo("pgcount", "_document.Pages.Count"),
                new InvocationInfo("ltag", "0", InvocationFlags.Const),
                new InvocationInfo("guid", "_document.Id"),
                new InvocationInfo("extclass", "_document.DocumentType.Name", XDoc.ConvertDocumentType),
                new InvocationInfo("orgClsclass", "_document.OriginalDocumentType.Name", string.Empty, InvocationFlags.XmlOnly),
                new InvocationInfo("forceclsol", "_document.ForceClassificationOnlineLearning", false, InvocationFlags.CheckDefault),
                new InvocationInfo("cunconf", null, false, InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
                new InvocationInfo("nextVI", "0", InvocationFlags.Const),
                new InvocationInfo("DRforce", "_document.ReviewForceValid"),
                new InvocationInfo("DRfDesc", "_document.ReviewForceValidReason"),
                new InvocationInfo("psReadOnly", null, false, InvocationFlags.CheckDefault|InvocationFlags.XmlOnly)
            };
    }
}
