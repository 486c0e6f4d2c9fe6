namespace DalsaTix.Common.Xml
{
    /// <summary>
    /// An object that writes itself to XML and reads itself back (XmlConverter calls these).
    /// </summary>
    public interface IXmlConvertible
    {
        XmlData ConvertToXml(XmlData existingXmlData, object options);

        object ConvertFromXml(XmlData xmlData, object converterFilter);
    }
}
