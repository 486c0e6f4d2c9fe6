/*
 * Turns one worker resource into a detached "resource" element with eight text children, built in
 * the caller's XmlDocument so the caller can append it to that document's tree. Type, name, id and
 * server id are copied from the resource, the access type comes from the argument, and
 * unavailability, seqassignorder and excluded are fixed text. Each child is created, given one
 * text node and appended in turn, so the output order is the order of the steps below. It is the
 * same order UseableResourcesXml writes for its resource entries.
 */
#pragma warning disable SA1633 // FileMustHaveHeader, headers are defined in 1 place.
namespace DalsaTix.Core.CustomProcess
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Xml;

    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Resources;

    /// <summary>
    /// Resource Xml Construction Class.
    /// </summary>
    public class ResourceXml
    {
        /// <summary>
        /// Get Xml element of the given resource.
        /// </summary>
        /// <param name="xmlMainDoc">Xml for processing.</param>
        /// <param name="workerResource">Resource object to get Xml for.</param>
        /// <param name="strAccessType">Access type.</param>
        /// <returns>Returns generated resource Xml.</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "str", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Xml.XmlDocument.CreateTextNode(System.String)", Justification = "porting as it is")]
        public XmlElement GetXML(XmlDocument xmlMainDoc, WorkerResource workerResource, string strAccessType)
        {
            // Both arguments are checked before any node is built, so a null argument leaves the
            // document untouched; strAccessType is not checked here and is written as given.
            ArgumentValidator.ValidateForNotNull("workerResource", workerResource);
            ArgumentValidator.ValidateForNotNull("xmlMainDoc", xmlMainDoc);

            // CreateElement only makes a node owned by xmlMainDoc; nothing is inserted into the
            // document, and the result can be appended only within that same document's tree.
            XmlElement xmlResource = xmlMainDoc.CreateElement("resource");
            XmlElement tempElement = xmlMainDoc.CreateElement("resourcetype");
            // Format "0" writes the numeric type as plain digits, and the invariant culture keeps
            // the text independent of the machine's settings; for example, a type of 3 gives "3".
            XmlText tempText = xmlMainDoc.CreateTextNode(workerResource.ResourceType.ToString("0", CultureInfo.InvariantCulture));

            tempElement.AppendChild(tempText);
            xmlResource.AppendChild(tempElement);

            // tempElement and tempText are reused for each child; the previous element is already
            // attached to xmlResource, so reassigning the variables loses nothing.
            tempElement = xmlMainDoc.CreateElement("resourcename");
            tempText = xmlMainDoc.CreateTextNode(workerResource.Identity.Name);
            tempElement.AppendChild(tempText);
            xmlResource.AppendChild(tempElement);

            tempElement = xmlMainDoc.CreateElement("resourceid");
            tempText = xmlMainDoc.CreateTextNode(workerResource.Identity.Id);
            tempElement.AppendChild(tempText);
            xmlResource.AppendChild(tempElement);

            tempElement = xmlMainDoc.CreateElement("serverid");
            tempText = xmlMainDoc.CreateTextNode(workerResource.Server.Id);
            tempElement.AppendChild(tempText);
            xmlResource.AppendChild(tempElement);

            tempElement = xmlMainDoc.CreateElement("unavailability");
            tempText = xmlMainDoc.CreateTextNode("Default");
            tempElement.AppendChild(tempText);
            xmlResource.AppendChild(tempElement);

            tempElement = xmlMainDoc.CreateElement("accesstype");
            tempText = xmlMainDoc.CreateTextNode(strAccessType);
            tempElement.AppendChild(tempText);
            xmlResource.AppendChild(tempElement);

            tempElement = xmlMainDoc.CreateElement("seqassignorder");
            tempText = xmlMainDoc.CreateTextNode("0");
            tempElement.AppendChild(tempText);
            xmlResource.AppendChild(tempElement);

            tempElement = xmlMainDoc.CreateElement("excluded");
            tempText = xmlMainDoc.CreateTextNode("0");
            tempElement.AppendChild(tempText);
            xmlResource.AppendChild(tempElement);

            return xmlResource;
        }
    }
}
