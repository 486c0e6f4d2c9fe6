using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;

using DalsaTix.Common.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Capture.Export
{
	#region ExportConnectorProcessMappingCollection

	/// <summary>
	///  This class establishes a collection of <see cref="DalsaTix.Core.Model.Capture.Export.ExportConnectorProcessMapping"/> types used to define different delivery
	/// property settings for different delivery pathway on a process basis.
	/// </summary>
	[CollectionDataContract]
	public class ExportConnectorProcessMappingCollection : BaseCollection<ExportConnectorProcessMapping>, IXmlConvertible
	{
		/// <summary>
		/// Converts from xml into <see cref="DalsaTix.Core.Model.Capture.Export.ExportConnectorProcessMappingCollection"/>.
		/// </summary>
		/// <param name="xmlData">The xml data from which the collection object should be constructed.</param>
		/// <param name="converterFilter">converterFilter object</param>
		public object  ConvertFromXml(XmlData xmlData, object converterFilter)
		{
			// Unlike the deployment property collection, this selects items directly under the
			// given node, so the caller must position the navigator on the list element.
			ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
			Clear();

			XPathNodeIterator nodeIterator = xmlData.XmlNode.Select("exportConnectorProcessMapping");
			while (nodeIterator.MoveNext())
			{
				// Each item gets its own document with the navigator at the root so the mapping's
				// own reader resolves its element relative to that root.
				XmlData xmlData2 = new XmlData(nodeIterator.Current.OuterXml);
				xmlData2.XmlNode = xmlData2.Document.CreateNavigator();

				ExportConnectorProcessMapping CCM = new ExportConnectorProcessMapping();
				CCM.ConvertFromXml(xmlData2);
				this.Add(CCM);
			}
			// Returns the input XmlData, not this collection; the parsed result lives in the
			// collection itself.
			return xmlData;
		}

		/// <summary>
		/// Converts the <see cref="DalsaTix.Core.Model.Capture.Export.ExportConnectorProcessMappingCollection"/> into xml.
		/// </summary>
		/// <param name="existingXmlData">The xml data in which the connectorProcessMappingList element should be returned.</param>
		/// <param name="options"></param>
		public XmlData ConvertToXml(DalsaTix.Common.Xml.XmlData existingXmlData, object options)
		{
			ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);

			System.Xml.XmlElement connectorProcessMappingElement = existingXmlData.Document.CreateElement("exportConnectorProcessMappingList");

			foreach (ExportConnectorProcessMapping cpm in this)
			{
				// Items are concatenated as XML text in list order; InnerXml re-parses the growing
				// content on each item.
				connectorProcessMappingElement.InnerXml += cpm.ConvertToXml(existingXmlData).Xml;
			}

			return new XmlData(connectorProcessMappingElement.OuterXml);
		}
    }
    #endregion ExportConnectorProcessMappingCollection
}
