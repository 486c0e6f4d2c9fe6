/*
 * Holds checklist items and converts them to and from a flat XML form in which each checklistitem
 * element carries id, name, description, displaytext and categoryid children. ConvertFromXml
 * appends one new item per element to this collection, and the import options decide which
 * category id each item gets. ConvertToXml writes the whole collection under a checklistitems root
 * and leaves the markup in the XmlData's Xml. The AddUnique methods merge items by identity id,
 * keeping whichever copy is already present.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.Checklists 
{
    [CollectionDataContract]
    public class ChecklistItemCollection : BaseCollection<ChecklistItem>, IXmlConvertible
    {

        /// <summary>
        /// Reads every checklistitem child of the given node and appends it to this collection; the
        /// return value is always null. Existing entries are kept, so calling it twice on the same
        /// XML adds each item twice.
        /// </summary>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // The filter is expected to be ProcessImportOptions; its ImportCategories flag decides
            // whether the category id in the XML is used.
            ProcessImportOptions importOptions = converterFilter as ProcessImportOptions;

            var nodeIterator = xmlData.XmlNode.Select("checklistitem");
            while (nodeIterator.MoveNext())
            {
                ChecklistItem checklistItem = new ChecklistItem();

                checklistItem.Identity = new ChecklistItemIdentity();
                var sid = nodeIterator.Current.SelectSingleNode("id");
                checklistItem.Identity.Id = sid.Value;

                var sname = nodeIterator.Current.SelectSingleNode("name");
                checklistItem.Identity.Name = sname.Value;

                var sdesc = nodeIterator.Current.SelectSingleNode("description");
                checklistItem.Description = sdesc.Value;

                var sdisplayText = nodeIterator.Current.SelectSingleNode("displaytext");
                checklistItem.DisplayText = sdisplayText.Value;

                // The XML category id is used only when ImportCategories is set and the categoryid
                // element exists with non-empty text. Every other case stores the same fixed id
                // literal, for example a missing categoryid or an empty categoryid element.
                var sid2 = nodeIterator.Current.SelectSingleNode("categoryid");
                checklistItem.Category = new CategoryIdentity();
                if (importOptions.ImportCategories)
                {
                    if (sid2 != null && (!string.IsNullOrEmpty(sid2.Value)))
                    {
                        checklistItem.Category.Id = sid2.Value;
                    }
                    else
                    {
                        checklistItem.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                    }
                }
                else
                    checklistItem.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";



                this.Add(checklistItem);
            }

            return null;
        }

        /// <summary>
        /// Builds a checklistitems element in the XmlData's document with one checklistitem per
        /// item, in collection order. It stores the element's outer XML in existingXmlData.Xml,
        /// replacing what it held, and returns the same object.
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            System.Xml.XmlElement rootNode, nodeElement;
            rootNode = existingXmlData.Document.CreateElement("checklistitems");
            rootNode.InnerText = string.Empty;

            foreach (ChecklistItem checklistitem in this)
            {
                nodeElement = existingXmlData.Document.CreateElement("checklistitem");                

                System.Xml.XmlElement idElement = existingXmlData.Document.CreateElement("id");
                idElement.InnerText = checklistitem.Id;
                nodeElement.AppendChild(idElement);

                System.Xml.XmlElement nameElement = existingXmlData.Document.CreateElement("name");
                nameElement.InnerText = checklistitem.Identity.Name;
                nodeElement.AppendChild(nameElement);

                System.Xml.XmlElement descriptionElement = existingXmlData.Document.CreateElement("description");
                descriptionElement.InnerText = checklistitem.Description;
                nodeElement.AppendChild(descriptionElement);

                System.Xml.XmlElement displayTextElement = existingXmlData.Document.CreateElement("displaytext");
                displayTextElement.InnerText = checklistitem.DisplayText;
                nodeElement.AppendChild(displayTextElement);

                System.Xml.XmlElement cidElement = existingXmlData.Document.CreateElement("categoryid");
                cidElement.InnerText = checklistitem.Category.Id;
                nodeElement.AppendChild(cidElement);

                rootNode.AppendChild(nodeElement);
            }

            existingXmlData.Xml = rootNode.OuterXml;
            return existingXmlData;
        }

        /// <summary>
        /// Matches on Id with case-sensitive string equality, so "abc" does not find an item whose
        /// Id is "ABC".
        /// </summary>
        public ChecklistItem FindChecklistItem(string itemId)
        {
            return this.Find(tempItem => tempItem.Id == itemId);
        }

        /// <summary>
        /// Appends each incoming item whose Identity.Id is not already present. Added items join
        /// this collection, so a later duplicate inside the incoming collection is skipped too:
        /// merging [A, B, A] into [B] gives [B, A]. Reading Identity.Id can start the identity's
        /// service lookup when its id is empty and a name is set.
        /// </summary>
        public void AddUniqueData(ChecklistItemCollection checklistItemCollection)
        {
            ArgumentValidator.ValidateForNotNull("checklistItemCollection", checklistItemCollection);

            foreach (ChecklistItem item in checklistItemCollection)
            {
                var res = this.Find(ep => ep.Identity.Id == item.Identity.Id);
                if (res == null)
                {
                    this.Add(item);
                }
            }
        }
        /// <summary>
        /// Single-item form of AddUniqueData: the item is added only when no existing entry shares
        /// its Identity.Id.
        /// </summary>
        public void AddUniqueDataItem(ChecklistItem checklistItem)
        {
            ArgumentValidator.ValidateForNotNull("checklistItem", checklistItem);
            var res = this.Find(ep => ep.Identity.Id == checklistItem.Identity.Id);
            if (res == null)
            {
                this.Add(checklistItem);
            }
        }
    }
}
