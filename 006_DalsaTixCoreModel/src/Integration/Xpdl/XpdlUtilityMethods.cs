using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Targets;

namespace DalsaTix.Core.Model.Integration.Xpdl
{
    /// <summary>
    /// XML helpers shared by the XPDL import: XPath building with the registered XPDL 2 prefix,
    /// node and attribute reads, element identities and the gathering of failed element names.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public static class XpdlUtilityMethods
    {
        /// <summary>
        /// The prefix under which the importer registers the document's XPDL namespace.
        /// </summary>
        public const string Xpdl2NamespaceRegisterName = XpdlConstants.Namespace1;

        /// <summary>
        /// The lowest XPDL version the importer reads.
        /// </summary>
        public const double VersionSupported = XpdlConstants.Version;

        /// <summary>
        /// Put before a path built by ConstructXPath to search the whole document.
        /// </summary>
        public const string DocumentRootNodeText = "//";

        /// <summary>
        /// Builds a relative XPath of the given element names, each with the XPDL prefix, e.g.
        /// ("Participants", "Participant") gives "Xpdl2:Participants/Xpdl2:Participant".
        /// </summary>
        public static string ConstructXPath(params string[] elementNames)
        {
            return string.Join("/", elementNames.Select(name => Xpdl2NamespaceRegisterName + ":" + name));
        }

        /// <summary>
        /// Selects the first node matching the XPath under xmlNode; null when xmlNode is null or
        /// nothing matches.
        /// </summary>
        public static XmlNode SelectNode(XmlNode xmlNode, string xpath, XpdlPackageLevelElement packageLevelElement)
        {
            return xmlNode == null ? null : xmlNode.SelectSingleNode(xpath, packageLevelElement.NamespaceManager);
        }

        /// <summary>
        /// Selects the nodes matching the XPath under xmlNode; null when xmlNode is null.
        /// </summary>
        public static XmlNodeList SelectNodeList(XmlNode xmlNode, string xpath, XpdlPackageLevelElement packageLevelElement)
        {
            return xmlNode == null ? null : xmlNode.SelectNodes(xpath, packageLevelElement.NamespaceManager);
        }

        /// <summary>
        /// Returns the value of the named attribute, or null when the node or the attribute is
        /// missing.
        /// </summary>
        public static string GetAttributeValue(XmlNode xmlNode, string attributeName)
        {
            if (xmlNode == null || xmlNode.Attributes == null)
            {
                return null;
            }

            XmlAttribute attribute = xmlNode.Attributes[attributeName];
            return attribute == null ? null : attribute.Value;
        }

        /// <summary>
        /// Reads the Id and Name attributes of an XPDL element. An element without an Id cannot be
        /// imported: a user exception names the element kind.
        /// </summary>
        public static XpdlElementIdentity SetElementIdentity(XmlNode xmlNode, XpdlPackageLevelElement packageLevelElement, string elementName)
        {
            string id = GetAttributeValue(xmlNode, XpdlConstants.IdAttribute);
            if (string.IsNullOrEmpty(id))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ImportXpdlFailed, null, elementName);
            }

            return new XpdlElementIdentity { Id = id, Name = GetAttributeValue(xmlNode, XpdlConstants.NameAttribute) };
        }

        /// <summary>
        /// Adds the name of an element that failed to import to the list gathered so far, comma
        /// separated, or one per line when onNewLine is set.
        /// </summary>
        public static string HandleImportErrors(string failedElements, string elementName, bool onNewLine)
        {
            if (string.IsNullOrEmpty(failedElements))
            {
                return elementName;
            }

            return failedElements + (onNewLine ? Environment.NewLine : ", ") + elementName;
        }

        /// <summary>
        /// Sets the duration from an XML schema duration such as "P1DT2H30M" and returns it.
        /// </summary>
        public static Duration SetDeadlineDuration(string durationText, Duration duration)
        {
            TimeSpan timeSpan = XmlConvert.ToTimeSpan(durationText);
            duration.Days = (short)timeSpan.Days;
            duration.Hours = (short)timeSpan.Hours;
            duration.Minutes = (short)timeSpan.Minutes;
            duration.Seconds = (short)timeSpan.Seconds;
            return duration;
        }
    }
}
