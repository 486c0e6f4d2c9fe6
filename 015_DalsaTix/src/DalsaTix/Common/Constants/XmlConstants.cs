namespace DalsaTix.Common.Constants
{
    /// <summary>
    /// This class stores all the constants required to parse and read XML files
    /// </summary>
    public static class XmlConstants
    {
        /// <summary>
        /// Xml file path name
        /// </summary>
        public const string XmlFilePath = "Additional Files\\Xml\\";

        /// <summary>
        /// Xml file "<" tag
        /// </summary>
        public const string XmlStartTag = "<";

        /// <summary>
        /// Xml entity "<!ENTITY " tag
        /// </summary>
        public const string XmlEntityTag = "<!ENTITY ";

        /// <summary>
        /// xml namespace pattern
        /// </summary>
        public const string XmlNamespaceRegex = "xmlns:(.*?)=\"(.*?)\"";

        /// <summary>
        /// xsd:noNamespaceSchemaLocation pattern
        /// </summary>
        public const string XsdNoNamespaceSchemaLocation = "(.*?):noNamespaceSchemaLocation=\"(.*?)\"";

        /// <summary>
        /// xsd schema location pattern
        /// </summary>
        public const string XsdSchemaLocation = "(.*?):schemaLocation=\"(.*?) (.*?)\"";

        /// <summary>
        /// Xml schema instance 
        /// </summary>
        public const string XmlSchemaInstance = "http://www.w3.org/2001/XMLSchema-instance";
    }
}
