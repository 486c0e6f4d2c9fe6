/*
 * Serializable link between an item and its tags, with an IgnoreSourceControlItemCheckOutWarning
 * flag; ConvertToXml writes the tags and item identity out as a taggeditem XML element.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Tags
{
    [DataContract]
    public class TaggedItem
    {
        private TagIdentityCollection tags;
        private TagItemIdentity itemIdentity;
        private bool ignoreSourceControlItemCheckOutWarning;

        public TaggedItem()
        {
            Initialize();
        }

        [DataMember]
        public TagIdentityCollection Tags
        {
            get { return tags; }
            set { tags = value; }
        }

        [DataMember]
        public TagItemIdentity ItemIdentity
        {
            get { return itemIdentity; }
            set { itemIdentity = value; }
        }

        [DataMember]
        public bool IgnoreSourceControlItemCheckOutWarning
        {
            get { return ignoreSourceControlItemCheckOutWarning; }
            set { ignoreSourceControlItemCheckOutWarning = value; }
        }

        /// <summary>
        /// Builds taggeditem with a tags child holding each tag's own XML, then an itemidentity
        /// child with id and itemtype, stores the element's text in xmlData.Xml and returns the
        /// same object. Tags and ItemIdentity must be non-null; only the constructor sets them.
        /// </summary>
        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
            System.Xml.XmlElement root = xmlData.Document.CreateElement("taggeditem");
            System.Xml.XmlElement tagsElement = xmlData.Document.CreateElement("tags");
            foreach (TagIdentity tagIdentity in this.Tags)
            {
                // Each tag writes through the same xmlData, and its Xml text is read back at once
                // and parsed into the tags element.
                tagsElement.InnerXml += tagIdentity.ConvertToXml(xmlData).Xml;
            }
            root.InnerXml += tagsElement.OuterXml;

            System.Xml.XmlElement itemIdentityElement = xmlData.Document.CreateElement("itemidentity");

            System.Xml.XmlElement itemIdentityId = xmlData.Document.CreateElement("id");
            // Invariant culture keeps the text the same whatever culture the thread runs under.
            itemIdentityId.InnerText = Convert.ToString(this.itemIdentity.Id, System.Globalization.CultureInfo.InvariantCulture);
            itemIdentityElement.AppendChild(itemIdentityId);

            System.Xml.XmlElement itemIdentityItemType = xmlData.Document.CreateElement("itemtype");
            itemIdentityItemType.InnerText = Convert.ToString(this.itemIdentity.ItemType, System.Globalization.CultureInfo.InvariantCulture);
            itemIdentityElement.AppendChild(itemIdentityItemType);

            root.InnerXml += itemIdentityElement.OuterXml;

            // The element is never attached to the document; only its text is kept, replacing
            // whatever xmlData.Xml held before.
            xmlData.Xml = root.OuterXml;

            return xmlData;

        }

        private void Initialize()
        {
            this.Tags = new TagIdentityCollection();
            this.ItemIdentity = new TagItemIdentity();
        }
    }
}
