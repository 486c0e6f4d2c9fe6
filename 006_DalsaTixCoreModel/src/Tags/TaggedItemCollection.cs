/*
 * Collection of tagged items kept unique by their item identity Id, with conversion to and from
 * XML. AddUnique and AddUniqueData skip items whose Id is already stored, and ConvertFromXml
 * applies the same rule, so the first item with a given Id wins. Comparing Ids reads
 * TagItemIdentity.Id. That read may trigger the getter's remote lookup for stored items that have
 * a Name but no Id.
 */
#region namespaces

using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Tags
{
    [CollectionDataContract]
    public class TaggedItemCollection : BaseCollection<TaggedItem>, IXmlConvertible
    {
        /// <summary>
        /// Duplicates within the input are also dropped, because each check sees items added
        /// earlier in the loop.
        /// </summary>
        public void AddUniqueData(TaggedItemCollection taggedItemCollection)
        {
            ArgumentValidator.ValidateForNotNull("taggedItemCollection", taggedItemCollection);
            foreach (var taggedItem in taggedItemCollection)
            {
                if (!this.Any(x => x.ItemIdentity.Id == taggedItem.ItemIdentity.Id))
                {
                    this.Add(taggedItem);
                }
            }
        }

        /// <summary>
        /// A null item is ignored rather than rejected.
        /// </summary>
        public void AddUnique(TaggedItem taggedItem)
        {
            if (taggedItem != null && Find(x => x.ItemIdentity.Id == taggedItem.ItemIdentity.Id) == null)
            {
                this.Add(taggedItem);
            }
        }
        #region Methods

        #region IXmlConvertible Members

        [SuppressMessage("Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "options",
            Justification = "required")]
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);
            XmlElement taggedItemsElement = existingXmlData.Document.CreateElement("taggeditems");
            foreach (TaggedItem taggedItem in this)
            {
                taggedItemsElement.InnerXml += taggedItem.ConvertToXml(existingXmlData).Xml;
            }

            // Overwrites the shared XmlData's Xml with the whole taggeditems fragment.
            existingXmlData.Xml = taggedItemsElement.OuterXml;
            return existingXmlData;
        }

        /// <summary>
        /// Fills this collection and returns null, so callers read the result from the collection
        /// itself. The XPath "taggeditem" is relative, so xmlData.XmlNode must be positioned on the
        /// element that contains the taggeditem elements, such as taggeditems.
        /// </summary>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
            var taggedItemsXPathNodeIterator = xmlData.XmlNode.Select("taggeditem");
            while (taggedItemsXPathNodeIterator.MoveNext())
            {
                TaggedItem taggedItem = new TaggedItem();
                taggedItem.ItemIdentity = new TagItemIdentity();
                // Each taggeditem needs an itemidentity element with an id child; itemtype is
                // optional.
                XPathNavigator itemIdentityNavigator = taggedItemsXPathNodeIterator.Current.SelectSingleNode("itemidentity");
                taggedItem.ItemIdentity.Id = itemIdentityNavigator.SelectSingleNode("id").Value;
                XPathNavigator itemType = itemIdentityNavigator.SelectSingleNode("itemtype");
                if (itemType != null && !string.IsNullOrEmpty(itemType.Value))
                {
                    // Enum.Parse is case-sensitive here and throws on a name outside TagItemType.
                    taggedItem.ItemIdentity.ItemType = (TagItemType)Enum.Parse(typeof(TagItemType), itemType.Value);
                }

                // Tags are deduplicated by name within one item. For example, tag names x, x, y
                // yield two tags.
                var tagsNodeIterator = taggedItemsXPathNodeIterator.Current.Select("tags");
                while (tagsNodeIterator.MoveNext())
                {
                    var tagsIterator = tagsNodeIterator.Current.Select("tagidentity");
                    while (tagsIterator.MoveNext())
                    {
                        XPathNavigator nameNavigator = tagsIterator.Current.SelectSingleNode("name");
                        TagIdentity tagIdentity = new TagIdentity();
                        tagIdentity.Name = nameNavigator.Value;
                        if (!taggedItem.Tags.Any(
                            identity => identity.Name ==
                                        tagIdentity.Name))
                        {
                            taggedItem.Tags.Add(tagIdentity);
                        }
                    }
                }

                // The new item has no Name, so reading its Id never starts a lookup. For example,
                // two taggeditem nodes with id A keep only the first one and its tags.
                if (!this.Any(item => item.ItemIdentity.Id == taggedItem.ItemIdentity.Id))
                {
                    Add(taggedItem);
                }
            }

            return null;
        }

        #endregion

        #endregion
    }
}
