/*
 * Holds the columns of a checklist template and converts them to and from templatecolumn elements
 * carrying name, description and position. The owning template collection calls ConvertToXml with
 * the template id, which is written into every column. That caller then reads the result from
 * existingXmlData.Xml. ConvertFromXml appends imported columns to this collection.
 */
using System;
using System.Globalization;
using System.Xml.XPath;

using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Factories;
using System.Xml;
using System.Runtime.Serialization;



namespace DalsaTix.Core.Model.Checklists
{
    [CollectionDataContract]
    public class ChecklistTemplateColumnCollection : BaseCollection<ChecklistTemplateColumn>, IXmlConvertible
    {
        /// <summary>
        /// Returns null, and the columns are added to this collection. Only name, description and
        /// position are read, so Identity.Id stays 0 and the templateid child is ignored.
        /// </summary>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            XPathNodeIterator nodeIterator = xmlData.XmlNode.Select("templatecolumn");
            while (nodeIterator.MoveNext())
            {

                ChecklistTemplateColumn templateColumn = new ChecklistTemplateColumn();
                templateColumn.Identity = new ChecklistTemplateColumnIdentity();

                var sname = nodeIterator.Current.SelectSingleNode("name");
                templateColumn.Identity.Name = sname.Value;

                var sdesc = nodeIterator.Current.SelectSingleNode("description");
                templateColumn.Description = sdesc.Value;

                var spos = nodeIterator.Current.SelectSingleNode("position");
                // Position is narrowed to Int16, so values outside -32768 to 32767 throw
                // OverflowException.
                templateColumn.Position = Convert.ToInt16(spos.ValueAsInt, CultureInfo.InvariantCulture);

                this.Add(templateColumn);
            }

            return null;
        }

        /// <summary>
        /// Builds the element in a fresh XmlDocument, not in existingXmlData's document. Only its
        /// outer XML text is stored in existingXmlData.Xml, replacing the earlier content, so
        /// callers must read Xml before reusing the object.
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData, string templateId)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            
            
            XmlDocument doc = new XmlDocument();

            XmlElement rootNode, nodeElement; 

            rootNode = doc.CreateElement("templatecolumns");

            foreach (ChecklistTemplateColumn column in this)
            {
                nodeElement = doc.CreateElement("templatecolumn");

                XmlElement templateidElement = doc.CreateElement("templateid");
                templateidElement.InnerText = templateId;
                nodeElement.AppendChild(templateidElement);

                XmlElement descriptionElement = doc.CreateElement("description");
                descriptionElement.InnerText = column.Description;
                nodeElement.AppendChild(descriptionElement);

                XmlElement nameElement = doc.CreateElement("name");
                nameElement.InnerText = column.Identity.Name;
                nodeElement.AppendChild(nameElement);

                XmlElement positionElement = doc.CreateElement("position");
                positionElement.InnerText = Convert.ToString(column.Position, CultureInfo.InvariantCulture);
                nodeElement.AppendChild(positionElement);

                rootNode.AppendChild(nodeElement);
            }

            existingXmlData.Xml = rootNode.OuterXml;

            return existingXmlData;
        }
        /// <summary>
        /// IXmlConvertible entry point: options is taken as the template id, and any non-string
        /// value becomes a null id.
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            return ConvertToXml(existingXmlData, options as string);
        }
    }
}
