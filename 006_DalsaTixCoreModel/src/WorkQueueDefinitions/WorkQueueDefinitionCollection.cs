/*
 * Holds work queue definitions and converts them to and from XML. Reading walks the
 * workqueuedefinitions nodes and lets each new WorkQueueDefinition parse its own node before
 * appending it. Writing asks each definition for its own XML text and joins the pieces under one
 * workqueuedefinitionlist element. Only AddUniqueData skips duplicate ids; reading from XML
 * appends without checking them.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    [CollectionDataContract]
    public class WorkQueueDefinitionCollection : BaseCollection<WorkQueueDefinition>, IXmlConvertible
    {
        /// <summary>
        /// Adds each work queue definition whose identity id is not held yet.
        /// </summary>
        public void AddUniqueData(IEnumerable<WorkQueueDefinition> workQueueDefinitions)
        {
            if (workQueueDefinitions != null)
            {
                foreach (WorkQueueDefinition workQueueDefinition in workQueueDefinitions)
                {
                    // Each item is added before the next is checked, so the input ids 5, 7, 5 add
                    // two definitions. A definition whose Identity is null, held or incoming,
                    // throws on the Id lookup.
                    if (workQueueDefinition != null && Find(x => x.Identity.Id == workQueueDefinition.Identity.Id) == null)
                    {
                        this.Add(workQueueDefinition);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one work queue definition for each workqueuedefinitions element of the
        /// workqueuedefinitionlist, whether xmlData points at the list or at its parent.
        /// </summary>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            XPathNavigator node = xmlData.XmlNode;
            // A node named workqueuedefinitionlist selects its own workqueuedefinitions children;
            // any other node looks one level down through its workqueuedefinitionlist child.
            XPathNodeIterator definitions = node.Name == "workqueuedefinitionlist"
                ? node.Select("workqueuedefinitions")
                : node.Select("workqueuedefinitionlist/workqueuedefinitions");
            while (definitions.MoveNext())
            {
                WorkQueueDefinition workQueueDefinition = new WorkQueueDefinition();
                // The collection is never cleared, so converting twice into the same instance
                // holds every definition twice.
                workQueueDefinition.ConvertFromXml(new XmlData(definitions.Current, xmlData), converterFilter);
                this.Add(workQueueDefinition);
            }

            return this;
        }

        /// <summary>
        /// Writes the definitions as workqueuedefinitions elements under a workqueuedefinitionlist.
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            XmlElement list = existingXmlData.Document.CreateElement("workqueuedefinitionlist");
            foreach (WorkQueueDefinition workQueueDefinition in this)
            {
                XmlData definitionXml = workQueueDefinition.ConvertToXml(new XmlData(), options);
                // The definition's XML is text from a separate XmlData, so it is parsed into a
                // fragment owned by existingXmlData.Document; only nodes of that document can be
                // appended to the list.
                XmlDocumentFragment fragment = existingXmlData.Document.CreateDocumentFragment();
                fragment.InnerXml = definitionXml.Xml;
                list.AppendChild(fragment);
            }

            // The list element is never attached to the document; only its markup is kept, and it
            // replaces the earlier Xml. An empty collection gives an empty workqueuedefinitionlist
            // element.
            existingXmlData.Xml = list.OuterXml;
            return existingXmlData;
        }
    }
}
