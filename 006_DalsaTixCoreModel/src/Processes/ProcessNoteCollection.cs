/*
 * Converts a list of process notes to and from XML. ConvertToXml asks each ProcessNote to
 * serialize itself into the shared XmlData and copies that note's markup into a processnotes
 * element. It then replaces the XmlData's Xml with the whole list. ConvertFromXml walks the
 * processnote children of a node and rebuilds each note, reading the actioned fields only for
 * notes flagged as actioned.
 */
namespace DalsaTix.Core.Model.Processes
{
    #region Namespaces.

    using System;
    using System.Globalization;
    using System.Xml;
    using System.Xml.XPath;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;

    using DalsaTix.Common;
    using DalsaTix.Common.Xml;

    #endregion

    /// <summary>
    /// Defines the process note collection container.
    /// </summary>
    [CollectionDataContract]
    public class ProcessNoteCollection : BaseCollection<ProcessNote>, IXmlConvertible
    {
        #region IXmlConvertible Members

        /// <summary>
        /// Converts to xmldata.
        /// </summary>
        /// <param name="existingXmlData">The existing XML data.</param>
        /// <param name="options">The options.</param>
        /// <returns>Xml representation of the object.</returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            XmlElement root = existingXmlData.Document.CreateElement("processnotes");

            foreach (ProcessNote processNote in this)
            {
                // Each ProcessNote.ConvertToXml call overwrites existingXmlData.Xml with that one
                // note's markup, so its Xml must be read right away and appended here. The
                // assignment after the loop must stay last, or the result holds only the final
                // note. Setting InnerXml reparses the accumulated markup on every pass.
                root.InnerXml += processNote.ConvertToXml(existingXmlData, options).Xml;
            }

            existingXmlData.Xml = root.OuterXml;

            return existingXmlData;
        }

        /// <summary>
        /// Converts from xmldata.
        /// </summary>
        /// <param name="xmlData">The XML data.</param>
        /// <param name="converterFilter">The converter filter.</param>
        /// <returns>The object.</returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);

            // The relative path selects direct children, so the node given must be the parent of
            // the processnote elements.
            XPathNodeIterator nodeIterator = xmlData.XmlNode.Select("processnote");
            while (nodeIterator.MoveNext())
            {
                ProcessNote processNote = new ProcessNote();

                XPathNavigator idNode = nodeIterator.Current.SelectSingleNode("id");
                processNote.Identity = new ProcessNoteIdentity();
                processNote.Identity.Id = idNode.Value;

                XPathNavigator notesNode = nodeIterator.Current.SelectSingleNode("note");
                processNote.Notes = notesNode.Value;

                XPathNavigator creatorIdNode = nodeIterator.Current.SelectSingleNode("creatorid");
                processNote.Creator = new Resources.ResourceIdentity();
                processNote.Creator.Id = creatorIdNode.Value;

                XPathNavigator createdDateNode = nodeIterator.Current.SelectSingleNode("creationdate");
                // ValueAsDateTime parses the text as an XML dateTime and throws if it cannot.
                processNote.CreatedDate = createdDateNode.ValueAsDateTime;

                XPathNavigator actionedResourceIdNode =
                    nodeIterator.Current.SelectSingleNode("actioned");
                // actioned must parse as a 16-bit integer, and empty or non-numeric text throws.
                processNote.Actioned = Convert.ToInt16(
                    actionedResourceIdNode.Value, CultureInfo.InvariantCulture);

                // Only the value 1 loads the actioned resource, date and text. Any other value
                // keeps the ProcessNote constructor's defaults and leaves ActionedDate null, so
                // the unformatted actioneddate that ProcessNote writes for a note with actioned 0
                // is never parsed.
                if (processNote.Actioned == 1)
                {
                    XPathNavigator actionByResourceNode =
                        nodeIterator.Current.SelectSingleNode("actionedresourceid");
                    processNote.ActionedByResource = new Resources.ResourceIdentity();
                    processNote.ActionedByResource.Id = actionByResourceNode.Value;

                    XPathNavigator actionedDatetimeNode =
                      nodeIterator.Current.SelectSingleNode("actioneddate");
                    processNote.ActionedDate = actionedDatetimeNode.ValueAsDateTime;

                    XPathNavigator actionedTextNode =
                       nodeIterator.Current.SelectSingleNode("actionedtext");
                    processNote.ActionedText = actionedTextNode.Value;
                }

                this.Add(processNote);
            }

            // Notes are added to this instance, and the method always returns null.
            return null;
        }
        #endregion
    }
}
