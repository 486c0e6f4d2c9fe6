/*
 * Holds checklist templates and converts them to and from XML. Each template element carries its
 * own fields, a templateitems list of checklist item references with positions, and a
 * templatecolumns block. ConvertFromXml builds each template with id-only checklist items, hands
 * the columns to XmlConverter, and appends the template to this collection. ConvertToXml writes
 * each template's fields and items, and gets its columns from
 * ChecklistTemplateColumnCollection.ConvertToXml. existingXmlData.Xml carries each template's
 * column markup, then finally the whole templates element. The AddUnique methods merge templates
 * by identity id.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Categories;


namespace DalsaTix.Core.Model.Checklists
{
    [CollectionDataContract]
    public class ChecklistTemplateCollection : BaseCollection<ChecklistTemplate>, IXmlConvertible
    {

        /// <summary>
        /// Appends one template per template child of the given node; results go into this
        /// collection and the return value is always null. The filter is also passed on unchanged
        /// to the column conversion.
        /// </summary>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            ProcessImportOptions importOptions = converterFilter as ProcessImportOptions;
            var nodeIterator = xmlData.XmlNode.Select("template");
            while (nodeIterator.MoveNext())
            {

                ChecklistTemplate template = new ChecklistTemplate();
                template.Identity = new ChecklistTemplateIdentity();

                var sid = nodeIterator.Current.SelectSingleNode("id");
                template.Identity.Id = sid.Value;

                var sname = nodeIterator.Current.SelectSingleNode("name");
                template.Identity.Name = sname.Value;

                var sdesc = nodeIterator.Current.SelectSingleNode("description");
                template.Description = sdesc.Value;

                var sdisplayText = nodeIterator.Current.SelectSingleNode("displaytext");
                template.DisplayText = sdisplayText.Value;

                template.Category = new CategoryIdentity();

                // Category selection follows the same rule as checklist items: the XML id is used
                // only when ImportCategories is set and categoryid has non-empty text; otherwise
                // the fixed id literal is used.
                var sid2 = nodeIterator.Current.SelectSingleNode("categoryid");
                if (importOptions.ImportCategories)
                {
                    if (sid2 != null && (!string.IsNullOrEmpty(sid2.Value)))
                    {
                        template.Category.Id = nodeIterator.Current.SelectSingleNode("categoryid").Value;
                    }
                    else
                    {
                        template.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                    }
                }else
                    template.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                
                // RecordToPI and ResponseId are optional; when their elements are absent, the
                // properties keep whatever a new ChecklistTemplate holds. ValueAsBoolean accepts
                // the 1 and 0 that ConvertToXml writes, as well as true and false.
                var srectopi = nodeIterator.Current.SelectSingleNode("checklisttemplaterecordtopi");
                if (srectopi != null)
                    template.RecordToPI = (bool)srectopi.ValueAsBoolean;

                var sresponseid = nodeIterator.Current.SelectSingleNode("checklisttemplateresponseid");
                if (sresponseid != null)
                    template.ResponseId = (int)sresponseid.ValueAsInt;

                // Unlike the optional fields, templateitems is read without a null check, so each
                // template element needs one, even if it is empty.
                XPathNodeIterator templateItemsIterator = nodeIterator.Current.SelectSingleNode("templateitems").Select("templateitem");

                template.ChecklistItems = new ChecklistItemCollection();

                while (templateItemsIterator.MoveNext())
                {
                    // Each template item becomes a ChecklistItem with only its Identity.Id and
                    // Position set. No name is read, so the identity's service lookup cannot start
                    // for these items. The templateid child written on export is not read.
                    ChecklistItem checklist = new ChecklistItem();
                    checklist.Identity = new ChecklistItemIdentity();

                    var schid = templateItemsIterator.Current.SelectSingleNode("checklistitemid");
                    checklist.Identity.Id = schid.Value;

                    var spos = templateItemsIterator.Current.SelectSingleNode("position");
                    // ValueAsInt is narrowed with Convert.ToInt16, which throws OverflowException
                    // outside -32768 to 32767; a position of 40000 therefore fails the import.
                    checklist.Position = Convert.ToInt16(spos.ValueAsInt, CultureInfo.InvariantCulture);

                    template.ChecklistItems.Add(checklist);
                }

                // The templatecolumns node and the outer xmlData are wrapped in a new XmlData.
                // This is then handed, together with the new TemplateColumns collection, to
                // XmlConverter.ConvertFromXml.
                XmlData templateColumnsXmlData = new XmlData(nodeIterator.Current.SelectSingleNode("templatecolumns")
                                                             , xmlData);                

                template.TemplateColumns = new ChecklistTemplateColumnCollection();
                XmlConverter.ConvertFromXml(templateColumnsXmlData, template.TemplateColumns, converterFilter);                

                this.Add(template);
            }

            return null;
        }

        /// <summary>
        /// Builds a templates element with one template element per template, in collection order.
        /// It stores the element's outer XML in existingXmlData.Xml and also returns that object.
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
           
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            System.Xml.XmlElement rootNode, nodeElement, subNode;
            rootNode = existingXmlData.Document.CreateElement("templates");
            rootNode.InnerText = string.Empty;

            foreach (ChecklistTemplate template in this)
            {
                nodeElement = existingXmlData.Document.CreateElement("template");

                System.Xml.XmlElement idElement = existingXmlData.Document.CreateElement("id");
                idElement.InnerText = template.Id;
                nodeElement.AppendChild(idElement);
                System.Xml.XmlElement nameElement = existingXmlData.Document.CreateElement("name");
                nameElement.InnerText = template.Identity.Name;
                nodeElement.AppendChild(nameElement);
                System.Xml.XmlElement descriptionElement = existingXmlData.Document.CreateElement("description");
                descriptionElement.InnerText = template.Description;
                nodeElement.AppendChild(descriptionElement);
                System.Xml.XmlElement displayTextElement = existingXmlData.Document.CreateElement("displaytext");
                displayTextElement.InnerText = template.DisplayText;
                nodeElement.AppendChild(displayTextElement);
                System.Xml.XmlElement cidElement = existingXmlData.Document.CreateElement("categoryid");
                cidElement.InnerText = template.Category.Id;
                nodeElement.AppendChild(cidElement);


                // RecordToPI is written as 1 or 0, which ConvertFromXml reads back through
                // ValueAsBoolean.
                System.Xml.XmlElement recordtopiElement = existingXmlData.Document.CreateElement("checklisttemplaterecordtopi");
                if (template.RecordToPI)
                    recordtopiElement.InnerText = "1";
                else
                    recordtopiElement.InnerText = "0";
                nodeElement.AppendChild(recordtopiElement);


                System.Xml.XmlElement responseidElement = existingXmlData.Document.CreateElement("checklisttemplateresponseid");
                // ResponseId is always written, so a template imported without this element gains
                // one on its next export.
                responseidElement.InnerText = Convert.ToString(template.ResponseId, CultureInfo.InvariantCulture);
                nodeElement.AppendChild(responseidElement);


                System.Xml.XmlElement templateitemsElement = existingXmlData.Document.CreateElement("templateitems");
                
                // Every templateitem repeats the owning template's id and stores the item's
                // Identity.Id and Position; the item's other fields are not exported here.
                foreach (ChecklistItem checklist in template.ChecklistItems)
                {
                    subNode = existingXmlData.Document.CreateElement("templateitem");
                    System.Xml.XmlElement templateidElement = existingXmlData.Document.CreateElement("templateid");
                    templateidElement.InnerText = template.Id;
                    subNode.AppendChild(templateidElement);
                    System.Xml.XmlElement checklistidElement = existingXmlData.Document.CreateElement("checklistitemid");
                    checklistidElement.InnerText = checklist.Identity.Id;
                    subNode.AppendChild(checklistidElement);
                    System.Xml.XmlElement positionElement = existingXmlData.Document.CreateElement("position");
                    positionElement.InnerText = Convert.ToString(checklist.Position, CultureInfo.InvariantCulture);
                    subNode.AppendChild(positionElement);

                    templateitemsElement.AppendChild(subNode);
                }
                nodeElement.AppendChild(templateitemsElement);

                // The column converter builds its XML in a separate document and leaves it as text
                // in existingXmlData.Xml, so it is added here as markup through InnerXml, not as a
                // node. This line must follow the call directly, before anything else overwrites
                // Xml. Assigning InnerXml re-parses the template element's existing children
                // together with the new text.
                template.TemplateColumns.ConvertToXml(existingXmlData, template.Id);
                nodeElement.InnerXml += existingXmlData.Xml;

                rootNode.AppendChild(nodeElement);
            }

            // Replaces the last template's column XML, still held in Xml, with the complete
            // templates element.
            existingXmlData.Xml = rootNode.OuterXml;
            return existingXmlData;
        }


        /// <summary>
        /// Appends each incoming template whose Identity.Id is not already present. Existing
        /// entries win, and duplicates within the incoming collection are added once.
        /// </summary>
        public void AddUniqueData(ChecklistTemplateCollection checklistTemplateCollection)
        {
            ArgumentValidator.ValidateForNotNull("checklistTemplateCollection", checklistTemplateCollection);

            foreach(ChecklistTemplate item in checklistTemplateCollection)
            {
                var res = this.Find(ep => ep.Identity.Id == item.Identity.Id);
                if (res == null)
                {
                    this.Add(item);
                }
            }

        }
        /// <summary>
        /// Adds the template only when no existing entry shares its Identity.Id. Reading
        /// Identity.Id may start the identity's service lookup when the id is empty and a name is
        /// set.
        /// </summary>
        public void AddUniqueDataTemplate(ChecklistTemplate checklistTemplate)
        {
            ArgumentValidator.ValidateForNotNull("checklistTemplate", checklistTemplate);

            var res = this.Find(ep => ep.Identity.Id == checklistTemplate.Identity.Id);
            if (res == null)
            {
                this.Add(checklistTemplate);
            }

        }

    }
}
