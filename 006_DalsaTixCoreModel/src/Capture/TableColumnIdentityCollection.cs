/*
 * Collection of table column identities that converts itself to and from XML. ConvertFromXml
 * appends one item per tablecolumnidentity child, reading its id and name elements; ConvertToXml
 * renders each item through ConvertToXmlInner and stores the joined markup in the XmlData.
 */
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	[CollectionDataContract]
	public class TableColumnIdentityCollection : BaseCollection<TableColumnIdentity>, IXmlConvertible
	{
		public object ConvertFromXml(XmlData xmlData, object converterFilter)
		{
			ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
			
			// Items are appended to whatever the collection already holds, and the method always
			// returns null, so callers read the results from the collection itself.
			XPathNodeIterator nodeList = xmlData.XmlNode.Select("tablecolumnidentity");
			while (nodeList.MoveNext())
			{
				TableColumnIdentity item = new TableColumnIdentity();
				// If a child lacks an id or name element, SelectSingleNode returns null and
				// reading Value throws.
				XPathNavigator xmlNode = nodeList.Current.SelectSingleNode("id");
				item.Id = xmlNode.Value;
				XPathNavigator xmlNamelNode = nodeList.Current.SelectSingleNode("name");
				item.Name = xmlNamelNode.Value;
				this.Add(item);
			}			
			return null;
		}

		public XmlData ConvertToXml(XmlData existingXmlData, object options)
		{
			ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);
			ArgumentValidator.ValidateForNotNull("options", options);
			// The wrapper element only accumulates markup; its InnerXml becomes Xml, so the stored
			// text has no tablecolumnidentitylist root and an empty collection stores an empty
			// string.
			XmlElement xmlFormItemList = existingXmlData.Document.CreateElement("tablecolumnidentitylist");			
			
			foreach (TableColumnIdentity tcColumn in this)
			{
				xmlFormItemList.InnerXml += this.ConvertToXmlInner(existingXmlData, options, tcColumn);
			}
			existingXmlData.Xml = xmlFormItemList.InnerXml;
			return existingXmlData;
		}

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification="ok")]
		[SuppressMessage("Microsoft.Performance", "CA1804: Remove unused locals", Justification = "Required")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification="Required")]
		private string ConvertToXmlInner(XmlData existingXmlData, object options, TableColumnIdentity column)
		{			
			XmlElement xmlItem = existingXmlData.Document.CreateElement("tablecolumnidentity");

			XmlElement itenId = existingXmlData.Document.CreateElement("id");
			itenId.InnerText = column.Id;
			xmlItem.AppendChild(itenId);

			XmlElement itenName = existingXmlData.Document.CreateElement("name");
			itenName.InnerText = column.Name;
			xmlItem.AppendChild(itenName);

            return xmlItem.OuterXml;
		}
	}
}
