using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Integration.Common.Xml
{
    /// <summary>
    /// This class is responsible for providing methods to handle with Xml Dom document.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Retrieving the instance of Xml dom document.
        /// </summary>
        /// <param name="xml">xml string to convert as dom document.</param>
        /// <param name="namespaceBindings">namespace information to add to dom document.</param>
        /// <returns>Xml dom document instance corresponding to xml string.</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "XmlDocument is required")]
        public static XmlDocument GetXmlDocument(string xml, string namespaceBindings = null)
        {
            XmlDocument xmlDoc = new XmlDocument();
            string xmlData = string.Empty;

            // Rejecting any ENTITY declaration blocks entity expansion before the parser ever sees
            // the text; this also fills xmlData.
            if (IsExternalEntitiesExist(xml, ref xmlData))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidXmlData, null);
            }

            // Prefixes are taken from text of the form xmlns:p="uri"; a binding in any other form
            // is silently ignored.
            if (!string.IsNullOrEmpty(namespaceBindings))
            {
                XmlSchema xmlSchema = new XmlSchema();

                foreach (Match match in Regex.Matches(namespaceBindings, "xmlns:(.*?)=\"(.*?)\""))
                {
                    xmlSchema.Namespaces.Add(match.Groups[1].Value.Trim(), match.Groups[2].Value.Trim());
                }

                xmlDoc.Schemas.Add(xmlSchema);
            }

            // When xml was null or empty, xmlData stays empty and LoadXml throws.
            xmlDoc.LoadXml(xmlData);

            return xmlDoc;
        }

        /// <summary>
        /// Use to get the Xml document
        /// </summary>
        /// <param name="xml">Xml string</param>
        /// <returns>Xml Document</returns>
        public static XDocument GetXDocument(string xml)
        {
            XDocument xmlDoc = null;

            // Null or empty input returns null instead of throwing, so callers must check the
            // result.
            if (!string.IsNullOrEmpty(xml))
            {
                // A declaration followed by any whitespace is refused, as IsExternalEntitiesExist
                // does.
                if (!Regex.IsMatch(xml, @"<!ENTITY\s"))
                {
                    xmlDoc = XDocument.Parse(xml);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidXmlData, null);
                }
            }

            return xmlDoc;
        }

        /// <summary>
        /// Update setting value to Xml document.
        /// </summary>
        /// <param name="xmlDoc">Xml document to which setting value should be updated.</param>
        /// <param name="xPath">XPath for the setting key.</param>
        /// <param name="newValue">setting value that should be updated.</param>
        public static void UpdateSettingValue(XmlDocument xmlDoc, string xPath, string newValue)
        {
            if (xmlDoc != null)
            {
                XmlNode xmlNode = xmlDoc.SelectSingleNode(xPath);

                if (xmlNode != null)
                {
                    // Throws NullReferenceException if the matched node has no value attribute.
                    xmlNode.Attributes["value"].Value = newValue;
                }
            }
        }

        /// <summary>
        /// To check that incoming string Xml or an Xml file path and check that it contains external entities or not.
        /// </summary>
        /// <param name="xml">Input Xml</param>
        /// <param name="outputXml">Full Xml data</param>
        /// <returns>Returns true if external entities exist and false otherwise.</returns>
        private static bool IsExternalEntitiesExist(string xml, ref string outputXml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return false;
            }

            // Input starting with "<" after any leading whitespace or byte order mark is treated as
            // XML text and anything else as a file path.
            string trimmedXml = xml.TrimStart('\uFEFF', ' ', '\t', '\r', '\n');
            if (trimmedXml.StartsWith("<", StringComparison.OrdinalIgnoreCase))
            {
                outputXml = trimmedXml;
            }
            else
            {
                string fullXml = string.Empty;

                // A bad path throws from File.OpenText rather than returning false.
                using (StreamReader str = File.OpenText(xml))
                {
                    fullXml = str.ReadToEnd();
                }

                outputXml = fullXml;
            }

            return Regex.IsMatch(outputXml, @"<!ENTITY\s");
        }
    }
}
