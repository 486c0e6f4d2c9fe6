/*
 * Writes and reads a paragraph element that carries position and index attributes plus a "words"
 * child, and keeps that text in step with the page's extended data store. On write, a dictionary
 * stored under the paragraph's restore id overrides the cached words. On read, non-empty parsed
 * words are pushed back into that dictionary. The restore id is built from the constructor index,
 * so it stays fixed even if IndexOnPage changes later.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    [FileScope(FileScope.XDocument)]
    internal class Paragraph : Element, IRestore
    {
        #region ElementsNames

        public const string ElementName = "paragraph";
        private const string WordsElementName = "words";

        [NameTable(WordsElementName)]
        static object WordsString
        {
            get;
            set;
        }

        #endregion

        private readonly XDocPage _page;
        private string _words;
        private readonly int _id;


        /// <summary>
        /// The four geometry attributes have no member path and a boxed default of 0. The three
        /// index attributes map to the internal properties below, and all seven are flagged
        /// XmlOnly.
        /// </summary>
        private static readonly InvocationInfo[] _invocationInfo =
        {
            new InvocationInfo("left", (string)null, (object)0, InvocationFlags.XmlOnly),
            new InvocationInfo("top", (string)null, (object)0, InvocationFlags.XmlOnly),
            new InvocationInfo("width", (string)null, (object)0, InvocationFlags.XmlOnly),
            new InvocationInfo("height", (string)null, (object)0, InvocationFlags.XmlOnly),
            new InvocationInfo("pindex", "PageIndex", InvocationFlags.XmlOnly),
            new InvocationInfo("ind-pg", "IndexOnPage", InvocationFlags.XmlOnly),
            new InvocationInfo("ind-doc", "IndexOnDocument", InvocationFlags.XmlOnly),
        };

        public Paragraph(XDocPage page, int indexOnPage)
        {
            _page = page;
            _id = indexOnPage;
        }

        public override string Name => ElementName;

        internal int PageIndex { get; set; }

        internal int IndexOnPage { get; set; }

        internal int IndexOnDocument { get; set; }

        protected internal override InvocationInfo[] InvocationInfo => _invocationInfo;

        /// <summary>
        /// The id is built from the constructor index, not from IndexOnPage. For example, index 3
        /// gives "paragraph3", which GetRestoreId then turns into the key used for extended data.
        /// </summary>
        string IRestore.Id => String.Format("{0}{1}", Name, _id);

        public IExtendedDataProvider ExtendedDataProvider => _page.ExtendedDataProvider;

        public override void ToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(Name);

            base.ToXml(xmlWriter);

            // If the provider holds a dictionary with a "words" entry for this paragraph, that
            // entry replaces the cached text before it is written. Otherwise the text last parsed
            // or restored is written unchanged.
            if (ExtendedDataProvider.GetValue(GetRestoreId(((IRestore) this).Id)) is Dictionary<string, string> restoreObj)
            {
                if (restoreObj.TryGetValue(WordsElementName, out var words))
                    _words = words;
            }

            xmlWriter.WriteElementString(WordsElementName, _words);

            xmlWriter.WriteEndElement();
        }

        public override void ParseXml(XmlReader xmlReader)
        {
            if (xmlReader == null)
                throw new ArgumentNullException(nameof(xmlReader));

            //Parse element's attributes and parent elements
            base.ParseXml(xmlReader);

            var subtreeReader = xmlReader.ReadSubtree();
            subtreeReader.MoveToContent();
            //Move below on this node
            subtreeReader.Read();

            while (!subtreeReader.EOF)
            {
                if (subtreeReader.NodeType == XmlNodeType.Element)
                {
                    if ((object)subtreeReader.Name == WordsString)
                    {
                        _words = subtreeReader.ReadElementString();

                        // Empty or missing text leaves the stored dictionary untouched.
                        if (!string.IsNullOrEmpty(_words))
                        {
                            // Update ExtendedDataProvider with recognized text

                            var restoreId = GetRestoreId(((IRestore) this).Id);
                                    
                            // Only an existing dictionary is updated. When none is stored under
                            // this id, the text stays in _words alone and no new entry is created.
                            if (ExtendedDataProvider.GetValue(restoreId) is Dictionary<string, string> restoreObj)
                            {
                                restoreObj[WordsElementName] = _words;
                                ExtendedDataProvider.SetValue(restoreId, restoreObj);
                            }
                        }
                    }
                }

                subtreeReader.Read();
            }
        }
    }
}
