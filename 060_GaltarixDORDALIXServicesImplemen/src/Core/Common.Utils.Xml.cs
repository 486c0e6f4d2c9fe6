namespace Galtarix.Common.Utils.Xml
{
    public class XmlSerializerUtil
    {
    }
}
