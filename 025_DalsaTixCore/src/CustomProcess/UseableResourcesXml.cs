/*
 * Builds the "usableresources" element for an internal node by resolving each named resource
 * through MapXmlCommon, first name to id and then id to the full resource. It writes one
 * "resource" child per entry in the same eight-field layout ResourceXml uses. When the node has no
 * usable resources list, a single entry for the resource named Everyone is written instead. Named
 * entries must resolve to a type of 0 or to the worker type, otherwise the call throws and no
 * element is returned. The result is a detached element of the caller's document that the caller
 * must append.
 */
namespace DalsaTix.Core.CustomProcess
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Xml;

    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Resources;
    using ResourceType = DalsaTix.Core.Model.Enumerations.ResourceType;

    using ErrorCode = DalsaTix.Common.ErrorHandling.ErrorCode;

    /// <summary>
    /// UseableResources Xml Construction Class.
    /// </summary>
    public class UseableResourcesXml
    {
        /// <summary>
        /// Generate xml for useable resources.
        /// </summary>
        /// <param name="xmlMainDoc">Xml document object.</param>
        /// <param name="strResourceID">Resource id.</param>
        /// <param name="objectNode">Internal node object.</param>
        /// <returns>UseableResource xml element.</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "str", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ID", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "strResourceID", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Xml.XmlDocument.CreateTextNode(System.String)", Justification = "ported as it is")]
        public XmlElement GetXML(XmlDocument xmlMainDoc, string strResourceID, InternalNode objectNode)
        {
            // Only the document and the node are required; the list inside the node may be null,
            // which selects the Everyone branch below.
            ArgumentValidator.ValidateForNotNull("xmlMainDoc", xmlMainDoc);
            ArgumentValidator.ValidateForNotNull("objectNode", objectNode);

            XmlElement xmlUseableResources;
            XmlElement xmlUseableResource;
            XmlElement tempElement;
            XmlText tempText;

            MapXmlCommon mapXmlCommon = new MapXmlCommon();

            // This starting object only carries the id for the first lookup; after each
            // GetResourceForID call the variable holds the returned resource instead.
            WorkerResource tempWorkerResource = new WorkerResource();
            xmlUseableResources = xmlMainDoc.CreateElement("usableresources");
            xmlUseableResource = xmlUseableResources;

            // Null and empty are handled differently: a null list yields one Everyone entry, while
            // an empty list skips the loop and returns usableresources with no children.
            if (objectNode.UsableResources == null)
            {
                xmlUseableResource = xmlMainDoc.CreateElement("resource");
                xmlUseableResources.AppendChild(xmlUseableResource);
                // The Everyone resource is resolved like any other name, but no type check is made
                // on it in this branch.
                tempWorkerResource.Identity.Id = mapXmlCommon.GetResourceIDForName("Everyone");
                tempWorkerResource = mapXmlCommon.GetResourceForID(tempWorkerResource.Identity.Id);
                tempElement = xmlMainDoc.CreateElement("resourcetype");
                tempText = xmlMainDoc.CreateTextNode(tempWorkerResource.ResourceType.ToString("0", CultureInfo.InvariantCulture));
                tempElement.AppendChild(tempText);
                xmlUseableResource.AppendChild(tempElement);

                tempElement = xmlMainDoc.CreateElement("resourcename");
                // The name text is the literal "Everyone", not the Identity.Name of the looked-up
                // resource as in the loop below.
                tempText = xmlMainDoc.CreateTextNode("Everyone");
                tempElement.AppendChild(tempText);
                xmlUseableResource.AppendChild(tempElement);

                tempElement = xmlMainDoc.CreateElement("resourceid");
                tempText = xmlMainDoc.CreateTextNode(tempWorkerResource.Identity.Id);
                tempElement.AppendChild(tempText);
                xmlUseableResource.AppendChild(tempElement);

                tempElement = xmlMainDoc.CreateElement("serverid");
                tempText = xmlMainDoc.CreateTextNode(tempWorkerResource.Server.Id);
                tempElement.AppendChild(tempText);
                xmlUseableResource.AppendChild(tempElement);

                tempElement = xmlMainDoc.CreateElement("unavailability");
                tempText = xmlMainDoc.CreateTextNode("Default");
                tempElement.AppendChild(tempText);
                xmlUseableResource.AppendChild(tempElement);

                tempElement = xmlMainDoc.CreateElement("accesstype");
                // Access type, seqassignorder and excluded are fixed to "0", "1" and "0" in both
                // branches, unlike ResourceXml, which takes the access type from its caller and
                // writes "0" for seqassignorder.
                tempText = xmlMainDoc.CreateTextNode("0");
                tempElement.AppendChild(tempText);
                xmlUseableResource.AppendChild(tempElement);

                tempElement = xmlMainDoc.CreateElement("seqassignorder");
                tempText = xmlMainDoc.CreateTextNode("1");
                tempElement.AppendChild(tempText);
                xmlUseableResource.AppendChild(tempElement);

                tempElement = xmlMainDoc.CreateElement("excluded");
                tempText = xmlMainDoc.CreateTextNode("0");
                tempElement.AppendChild(tempText);
                xmlUseableResource.AppendChild(tempElement);
            }
            else
            {
                // Entries are written in the list's enumeration order; for example, a list of " r1
                // " and "r2" gives two resource children, looked up as "r1" and "r2".
                foreach (string strResource in objectNode.UsableResources)
                {
                    xmlUseableResource = xmlMainDoc.CreateElement("resource");
                    // The resource element is attached before the type check, so a failing entry
                    // leaves partial children under the root; they are discarded because the root
                    // is not returned when the exception propagates.
                    xmlUseableResources.AppendChild(xmlUseableResource);
                    // Trim is applied only to the lookup key, and a null entry makes Trim throw a
                    // NullReferenceException. From the second entry on, this assignment writes
                    // onto the resource returned by the previous lookup, and the id serves only as
                    // the argument to the next call.
                    tempWorkerResource.Identity.Id = mapXmlCommon.GetResourceIDForName(strResource.Trim());
                    tempWorkerResource = mapXmlCommon.GetResourceForID(tempWorkerResource.Identity.Id);
                    // Only a type of 0 or the worker type passes; a resource whose type is any
                    // other value stops the whole call with UsableResourceCannotSetToGroup.
                    if ((tempWorkerResource.ResourceType != 0) && (tempWorkerResource.ResourceType != (short)ResourceType.Worker))
                    {
                        // The untrimmed list entry is passed to the error, so the reported text
                        // keeps any surrounding spaces.
                        throw ExceptionHandler.CreateUserException(ErrorCode.UsableResourceCannotSetToGroup, null, strResource);
                    }

                    tempElement = xmlMainDoc.CreateElement("resourcetype");
                    tempText = xmlMainDoc.CreateTextNode(tempWorkerResource.ResourceType.ToString("0", CultureInfo.InvariantCulture));
                    tempElement.AppendChild(tempText);
                    xmlUseableResource.AppendChild(tempElement);

                    tempElement = xmlMainDoc.CreateElement("resourcename");
                    // Unlike the Everyone branch, the name comes from the resolved resource, so it
                    // can differ from the raw list entry.
                    tempText = xmlMainDoc.CreateTextNode(tempWorkerResource.Identity.Name);
                    tempElement.AppendChild(tempText);
                    xmlUseableResource.AppendChild(tempElement);

                    tempElement = xmlMainDoc.CreateElement("resourceid");
                    tempText = xmlMainDoc.CreateTextNode(tempWorkerResource.Identity.Id);
                    tempElement.AppendChild(tempText);
                    xmlUseableResource.AppendChild(tempElement);

                    tempElement = xmlMainDoc.CreateElement("serverid");
                    tempText = xmlMainDoc.CreateTextNode(tempWorkerResource.Server.Id);
                    tempElement.AppendChild(tempText);
                    xmlUseableResource.AppendChild(tempElement);

                    tempElement = xmlMainDoc.CreateElement("unavailability");
                    tempText = xmlMainDoc.CreateTextNode("Default");
                    tempElement.AppendChild(tempText);
                    xmlUseableResource.AppendChild(tempElement);

                    tempElement = xmlMainDoc.CreateElement("accesstype");
                    tempText = xmlMainDoc.CreateTextNode("0");
                    tempElement.AppendChild(tempText);
                    xmlUseableResource.AppendChild(tempElement);

                    tempElement = xmlMainDoc.CreateElement("seqassignorder");
                    tempText = xmlMainDoc.CreateTextNode("1");
                    tempElement.AppendChild(tempText);
                    xmlUseableResource.AppendChild(tempElement);

                    tempElement = xmlMainDoc.CreateElement("excluded");
                    tempText = xmlMainDoc.CreateTextNode("0");
                    tempElement.AppendChild(tempText);
                    xmlUseableResource.AppendChild(tempElement);
                }
            }

            return xmlUseableResources;
        }
    }
}
