/*
 * Turns Active Directory sync errors into XML and reads such XML back into collections of
 * containers. ConvertADListToXml writes one adResource element per container under an
 * adResourceList root. ConvertXmlToADResourceList reads each child of that root and splits the
 * entries by their deleted flag. Deleted entries are rebuilt straight from the XML. The others are
 * passed through ADWrapper, which must be set before any non-deleted entry is parsed.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Agility.Common;
using DalsaTix.Core.Model.ActiveDirectory;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Integration.Common.Xml;
using Agility.Common.Validation;

namespace DalsaTix.Core.ActiveDirectory
{
    public class ActiveDirectoryErrorProcessor
    {
        /// <summary>
        /// Backing field for ADWrapper. CreateActiveDirectoryResource calls it directly without a
        /// null check.
        /// </summary>
        private ActiveDirectoryWrapper activeDirectoryWrapper;
        public ActiveDirectoryWrapper ADWrapper
        {
            get { return activeDirectoryWrapper; }
            set { activeDirectoryWrapper = value; }
        }

        /// <summary>
        /// Builds the whole error list as one XML string. The header writes the declaration and
        /// opens the root, each container adds one adResource, and the root is closed last. An
        /// empty collection gives just an empty adResourceList root.
        /// </summary>
        public string ConvertADListToXml(ActiveDirectoryContainerCollection containers)
        {
            ArgumentValidator.ValidateForNotNull("containers", containers);
            StringBuilder builder = new StringBuilder();
            using (
                    XmlWriter writer =
                        XmlWriter.Create(builder)
                )
            {
                CreateXMLErrorHeader(writer);
                foreach (ActiveDirectoryContainer container in containers)
                {
                    CreateXMLError(container, writer);
                }
                // Closes the adResourceList element opened in CreateXMLErrorHeader. Without it the
                // root would stay open when the document ends.
                writer.WriteEndElement(); // root
                writer.WriteEndDocument();
            }
            // Read only after the using block has disposed the writer, so all buffered output has
            // been flushed into the builder. Writing to a StringBuilder makes the declaration say
            // utf-16.
            return builder.ToString();
        }
        /// <summary>
        /// Fills the two output collections from XML in the shape ConvertADListToXml writes. A null
        /// or empty xml returns at once and leaves every collection unchanged.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "ok")]
        public void ConvertXmlToADResourceList(string xml, ActiveDirectoryContainerCollection activeResources, ActiveDirectoryContainerCollection deletedResources, ActiveDirectoryContainerCollection activeDirectoryNewErrorList)
        {
            ArgumentValidator.ValidateForNotNull("activeResources", activeResources);
            ArgumentValidator.ValidateForNotNull("deletedResources", deletedResources);
            if (string.IsNullOrEmpty(xml)) return;
            XmlDocument doc = XmlHelper.GetXmlDocument(xml, null);
            // Takes the first adResourceList element at any depth. If the document has none,
            // nothing is added.
            XPathNavigator xPathNavigator = doc.CreateNavigator().SelectSingleNode("//adResourceList");
            if (xPathNavigator != null)
            {
                // Walks every element child, whatever its name, not only adResource elements.
                XPathNodeIterator interator = xPathNavigator.SelectChildren(XPathNodeType.Element);
                while (interator != null && interator.MoveNext())
                {
                    ActiveDirectoryContainer container = null;
                    // A missing deleted element yields an empty string, TryParse then fails, and
                    // the entry counts as active. The same happens for text such as "yes". "True",
                    // as written by ToString in CreateXMLError, parses as true.
                    string deletedString = GetValueFromXML(interator.Current, "deleted");
                    if (!string.IsNullOrEmpty(deletedString))
                    {
                        deletedString = deletedString.ToLower(CultureInfo.InvariantCulture);
                    }
                    bool isDeleted = false;
                    if (!bool.TryParse(deletedString, out isDeleted))
                    {
                        isDeleted = false;
                    }
                    if (isDeleted)
                    {
                        // Deleted entries keep only their path and id from the XML. They never go
                        // through the wrapper.
                        container = new ActiveDirectoryContainer();
                        container.Deleted = true;
                        container.Path = GetValueFromXML(interator.Current, "adspath");
                        container.Id = GetValueFromXML(interator.Current, "resourceid");
                        deletedResources.Add(container);
                    }
                    else
                    {
                        // A null result from the wrapper means the entry is skipped rather than
                        // added as active.
                        container = CreateActiveDirectoryResource(interator.Current, activeDirectoryNewErrorList);
                        if (container != null)
                            activeResources.Add(container);
                    }
                }
            }
        }

        private ActiveDirectoryContainer CreateActiveDirectoryResource(XPathNavigator xmlResourceNode, ActiveDirectoryContainerCollection activeDirectoryNewErrorList)
        {
            ActiveDirectoryContainer resourcedetails = new ActiveDirectoryContainer();
            resourcedetails.Path = GetValueFromXML(xmlResourceNode, "adspath");
            resourcedetails.Id = GetValueFromXML(xmlResourceNode, "resourceid");
            // Only the path goes to ProcessErrorObject, and its returned container is what the
            // caller keeps, not resourcedetails.
            return ADWrapper.ProcessErrorObject(resourcedetails.Path, true, activeDirectoryNewErrorList);
        }

        /// <summary>
        /// Looks up a child element by relative XPath. It returns that element's text, or an empty
        /// string when the child is absent.
        /// </summary>
        private string GetValueFromXML(XPathNavigator xmlNode, string xmlNodeName)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("xmlNodeName", xmlNodeName);
            XPathNavigator navigator = xmlNode.SelectSingleNode(xmlNodeName);
            if (navigator != null) return navigator.Value;
            return string.Empty;
        }
        #region ResponseXML
        private void CreateXMLErrorHeader(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("adResourceList");
        }

        private void CreateXMLError(ActiveDirectoryContainer container, XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("adResource");
            xmlWriter.WriteElementString("adspath", container.Path);
            xmlWriter.WriteElementString("name", container.Name);
            xmlWriter.WriteElementString("resourceid", container.Id);
            xmlWriter.WriteElementString("adtype", this.GetActiveDirectoryObjectTypeDescription(container.ResourceType));
            // Writes "True" or "False", which bool.TryParse in ConvertXmlToADResourceList reads
            // back.
            xmlWriter.WriteElementString("deleted", container.Deleted.ToString());
            xmlWriter.WriteElementString("error", container.SyncError);
            xmlWriter.WriteElementString("email", container.EmailAddress);
            xmlWriter.WriteEndElement();
        }
        
        #endregion

        /// <summary>
        /// Maps the object type to a localized label for the adtype element. None maps to the
        /// native security label, and any other value writes an empty element.
        /// </summary>
        private string GetActiveDirectoryObjectTypeDescription(ActiveDirectoryObjectType activeDirectoryObjectType)
        {
            switch (activeDirectoryObjectType)
            {
                case ActiveDirectoryObjectType.User:
                    return Strings.GetString(StringName.User);
                case ActiveDirectoryObjectType.Group:
                    return Strings.GetString(StringName.Group);
                case ActiveDirectoryObjectType.Role:
                    return Strings.GetString(StringName.Role);
                case ActiveDirectoryObjectType.None:
                    return Strings.GetString(StringName.NativeSecurity);
                default:
                    return string.Empty;
            }
        }
    }
}
