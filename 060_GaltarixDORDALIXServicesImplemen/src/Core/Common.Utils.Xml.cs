namespace Galtarix.Common.Utils.Xml
{
    public class XmlSerializerUtil
    {
        public static global::DummyNs.D__XmlSerializerUtil__FromXmlDataContract FromXmlDataContract { get; set; }
        public static string ToXmlDataContract(params object[] a) { return null; }
    }
}
