using System.Data;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Xml;

namespace DalsaTix.Core.Model.Lookups
{
    /// <summary>
    /// Collection class to hold the <see> Lookup </see>
    /// </summary>
    [CollectionDataContract]
    public class LookupCollection : BaseCollection<Lookup>, IXmlConvertible
    {
        /// <summary>
        /// Converts from xml to this entity
        /// </summary>
        /// <param name="xmlData">xmlData to convert to entity</param>
        /// <param name="converterFilter">specify any convert processor options</param>
        /// <returns>Nothing is returned.</returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // Reads every "staticdata" child of the given node and appends one Lookup per element;
            // existing items are kept, and no check against duplicate ids is made here, unlike
            // AddUniqueLookup.
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);
            XPathNodeIterator nodes = xmlData.XmlNode.Select("staticdata");
            while (nodes.MoveNext())
            {
                Lookup lookup = new Lookup();
                // The "staticlistid" and "name" elements are required: if either is absent
                // SelectSingleNode returns null and reading Value throws.
                XPathNavigator staticListId = nodes.Current.SelectSingleNode("staticlistid");
                lookup.Identity = new LookupIdentity();
                lookup.Identity.Id = staticListId.Value;
                XPathNavigator name = nodes.Current.SelectSingleNode("name");
                lookup.Identity.Name = name.Value;

                // The category is optional; when the element is absent CategoryIdentity stays
                // null, which ConvertToXml relies on to omit the element again.
                XPathNavigator categoryid = nodes.Current.SelectSingleNode("categoryid");
                if (categoryid != null)
                {
                    lookup.CategoryIdentity = new CategoryIdentity();
                    lookup.CategoryIdentity.Id = categoryid.Value;
                }

                // Note: in some special cases we see the xml containing invalid "&lt" characters (these are found encoded in the xml).
                //       The xml cannot be trusted and we must safe guard by checking these tags directly and correct if we find invalid xml.
                string listDataValue = XmlConverter.ConvertInvalidFormattedXmlIfRequired(nodes.Current.SelectSingleNode("listdata").Value);

                // The listdata text is parsed after it has been corrected, so the items and
                // languages come from the repaired string.
                lookup.GetLookupItemsAndLanguagesFromXml(listDataValue);
                this.Add(lookup);
            }
            // The result is this collection itself, filled in place; the return value is always
            // null.
            return null;
        }

        /// <summary>
        /// Converts to xml
        /// </summary>
        /// <param name="existingXmlData">xmlData to hold the xml</param>
        /// <param name="options">specify any convert processor options</param>
        /// <returns> Object XmlData. </returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // The elements are created from the caller's document but never appended to it; only
            // the serialized string in Xml carries the result.
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            XmlElement staticdatalist = existingXmlData.Document.CreateElement("staticdatalist");
            foreach (Lookup lookup in this)
            {
                XmlElement staticdata = existingXmlData.Document.CreateElement("staticdata");
                XmlElement staticlistid = existingXmlData.Document.CreateElement("staticlistid");
                // Element order is id, optional category, name, list data; ConvertFromXml finds
                // children by name, so the order matters only to other readers.
                staticlistid.InnerText = lookup.Identity.Id;
                staticdata.AppendChild(staticlistid);
                if (lookup.CategoryIdentity != null)
                {
                    XmlElement categoryid = existingXmlData.Document.CreateElement("categoryid");
                    categoryid.InnerText = lookup.CategoryIdentity.Id;
                    staticdata.AppendChild(categoryid);
                }
                XmlElement name = existingXmlData.Document.CreateElement("name");
                name.InnerText = lookup.Identity.Name;
                staticdata.AppendChild(name);
                XmlElement listdata = existingXmlData.Document.CreateElement("listdata");
                // InnerText escapes the nested list XML, so it is stored as text inside "listdata"
                // and must be read back through Value, not parsed as child nodes.
                listdata.InnerText = lookup.SetLookupAsXml();
                staticdata.AppendChild(listdata);
                staticdatalist.AppendChild(staticdata);
            }
            // Xml is overwritten with the whole list; any content already held is replaced, and an
            // empty collection yields an empty "staticdatalist" element.
            existingXmlData.Xml = staticdatalist.OuterXml;
            return existingXmlData;
        }

        /// <summary>
        /// This is used to add a unique lookup.
        /// </summary>
        /// <param name="lookup"><see cref="Lookup"/></param>
        public void AddUniqueLookup(Lookup lookup)
        {
            // Duplicates are judged by Identity.Id alone, with ordinal string equality; a lookup
            // with the same id but a different name is dropped, and the first one added wins.
            Lookup existingLookup = this.Find(tempLookup => tempLookup.Identity.Id == lookup.Identity.Id);
            if (existingLookup == null)
            {
                this.Add(lookup);
            }
        }

        /// <summary>
        /// This is used to add a unique lookup.
        /// </summary>
        /// <param name="lookups"><see cref="LookupCollection"/></param>
        public void AddUniqueRange(LookupCollection lookups)
        {
            // A null or empty source is ignored rather than rejected.
            if (lookups != null && lookups.Count > 0)
            {
                foreach (Lookup lookup in lookups)
                {
                    this.AddUniqueLookup(lookup);
                }
            }
        }

    }
}
