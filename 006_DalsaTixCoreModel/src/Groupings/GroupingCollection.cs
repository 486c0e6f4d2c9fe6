/*
 * Reads a list of groupings out of XML into this collection and writes the collection back as a
 * list element, so one type carries groupings both ways between object and XML form.
 * ConvertFromXml appends a Grouping for each entity child of the given node, falling back to
 * serverentity children when no entity child exists. ConvertToXml asks each Grouping for its own
 * XML and concatenates the results inside a list element whose name depends on the options.
 * FindDataGroup matches groupings by identity id only.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;

namespace DalsaTix.Core.Model.Groupings
{
    [CollectionDataContract]
    public class GroupingCollection : BaseCollection<Grouping>, IXmlConvertible
    {
        /// <summary>
        /// Appends rather than replaces, so groupings already in the collection stay and the same
        /// id can appear twice. The converter filter is not read and the method returns null, so
        /// callers read the result from this collection.
        /// </summary>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);
            // The test picks one element name for the whole pass: if even one entity child exists,
            // any serverentity siblings are ignored, and with neither present the iterator is
            // empty and nothing is added.
            XPathNodeIterator nodeIterator = xmlData.XmlNode.SelectSingleNode("entity") != null ? xmlData.XmlNode.Select("entity") : xmlData.XmlNode.Select("serverentity");

            while (nodeIterator.MoveNext())
            {
                Grouping dataGroup = new Grouping();

                // entityid and entityname must be present, since their Value is read without a
                // null check; description and category are optional.
                XPathNavigator id = nodeIterator.Current.SelectSingleNode("entityid");
                dataGroup.Identity = new GroupingIdentity();
                dataGroup.Identity.Id = id.Value;

                XPathNavigator name = nodeIterator.Current.SelectSingleNode("entityname");
                dataGroup.Identity.Name = name.Value;

                XPathNavigator descNode = nodeIterator.Current.SelectSingleNode("entitydescription");
                if (descNode != null)
                {
                    dataGroup.Description = descNode.Value;
                }

                XPathNavigator categoryNode = nodeIterator.Current.SelectSingleNode("categoryid");
                if (categoryNode != null)
                {
                    // Only the category id comes from this XML, so the CategoryIdentity carries no
                    // name.
                    dataGroup.Category = new CategoryIdentity();
                    dataGroup.Category.Id = categoryNode.Value;
                }

                Add(dataGroup);
            }

            return null;
        }

        /// <summary>
        /// options must be non-null: a bool true produces a serverentitylist, a bool false returns
        /// existingXmlData as it was, and any other type produces an entitylist. The same options
        /// value is passed to each Grouping, so it also shapes each child.
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            //if options is bool for server entities
            if (options is bool)
            {
                if ((bool)options)
                {
                    XmlElement workbasketListElement = existingXmlData.Document.CreateElement("serverentitylist");
                    workbasketListElement.InnerText = string.Empty;
                    foreach (Grouping dataGroup in this)
                    {
                        // Groupings with this fixed id are left out of the written list.
                        if (dataGroup.Identity.Id != "4FEE4E069417475DAC5D2C2E5C95CA49")
                        {
                            // InnerXml is reparsed on each append, so each Grouping's Xml must be
                            // a well-formed fragment.
                            workbasketListElement.InnerXml += dataGroup.ConvertToXml(existingXmlData, options).Xml;
                        }
                    }

                    // The list element is never attached to the document; only its markup is
                    // copied into existingXmlData.Xml, replacing what was there.
                    existingXmlData.Xml = workbasketListElement.OuterXml;
                }
            }
            else
            {
                XmlElement workbasketListElement = existingXmlData.Document.CreateElement("entitylist");
                workbasketListElement.InnerText = string.Empty;
                foreach (Grouping dataGroup in this)
                {
                    if (dataGroup.Identity.Id != "4FEE4E069417475DAC5D2C2E5C95CA49")
                    {
                        workbasketListElement.InnerXml += dataGroup.ConvertToXml(existingXmlData, options).Xml;
                    }
                }

                existingXmlData.Xml = workbasketListElement.OuterXml;
            }

            return existingXmlData;
        }

        /// <summary>
        /// Matching is by Identity.Id alone, so name, description and category play no part;
        /// dataGroupToBeFound, its Identity and every element's Identity must be non-null because
        /// the predicate dereferences them.
        /// </summary>
        public Grouping FindDataGroup(Grouping dataGroupToBeFound)
        {
            return Find(delegate (Grouping tempararyGrouping)
            {
                return tempararyGrouping.Identity.Id == dataGroupToBeFound.Identity.Id;
            });


        }
    }
}
