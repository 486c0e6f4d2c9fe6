using System.Runtime.Serialization;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Widgets
{
	/// <summary>
	/// Mobile device settings.
	/// </summary>
	[DataContract]
    public class MobileDeviceSettings : IXmlConvertible
    {
		/// <summary>
		/// Convert XML to object.
		/// </summary>
		/// <param name="xmlData">XML data object.</param>
		/// <param name="converterFilter">Filter</param>
		/// <returns>Object.</returns>
		public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            throw new System.NotImplementedException();
        }

		/// <summary>
		/// Convert object to XML.
		/// </summary>
		/// <param name="existingXmlData">XML data object.</param>
		/// <param name="options">Options.</param>
		/// <returns>XML data.</returns>
		public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            throw new System.NotImplementedException();
        }
    }
}
