namespace DalsaTix.Core.Model.Processes
{
    #region Namespaces.

    using System;
    using System.Linq;
    using System.Xml;
    using System.Xml.XPath;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Compare;
    using System.Globalization;

    #endregion

    /// <summary>
    /// Defines a class container.
    /// </summary>
    [CollectionDataContract]
    public class ProcessEventCollection : BaseCollection<ProcessEvent>, IXmlConvertible
    {
        #region IXmlConvertible Members

        /// <summary>
        /// Converts from xmldata.
        /// </summary>
        /// <param name="xmlData">The XML data.</param>
        /// <param name="converterFilter">The converter filter.</param>
        /// <returns>The object.</returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // Each call appends to the existing contents; it does not clear the collection first,
            // and the return value is always null.
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);
            XPathNodeIterator nodeIterator = xmlData.XmlNode.Select("processevent");
            while (nodeIterator.MoveNext())
            {
                ProcessEvent processEvent = new ProcessEvent();
                // eventname and eventdescription are required; a missing element gives a null
                // navigator and a NullReferenceException on Value.
                XPathNavigator eventNameNode = nodeIterator.Current.SelectSingleNode("eventname");
                processEvent.Name = eventNameNode.Value;

                XPathNavigator eventDescriptionNode = nodeIterator.Current.SelectSingleNode("eventdescription");
                processEvent.Description = eventDescriptionNode.Value;

                XPathNavigator eventScopeNode = nodeIterator.Current.SelectSingleNode("eventscope");
                // eventscope is optional and Scope keeps its default of zero when absent; a
                // non-numeric or out-of-range value throws from Convert.ToInt16.
                if (eventScopeNode != null)
                {
                    processEvent.Scope = Convert.ToInt16(eventScopeNode.Value, CultureInfo.InvariantCulture);
                }

                this.Add(processEvent);
            }

            return null;
        }

        /// <summary>
        /// Converts to xmldata.
        /// </summary>
        /// <param name="existingXmlData">The existing XML data.</param>
        /// <param name="options">The options.</param>
        /// <returns>Xml representation of object.</returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            // options is only checked for null here; it is not passed on to the events.
            ArgumentValidator.ValidateForNotNull("options", options);

            XmlElement root = existingXmlData.Document.CreateElement("processeventlist");

            foreach (ProcessEvent processEvent in this)
            {
                root.AppendChild(processEvent.ConvertToXml(existingXmlData));
            }

            // The wrapper is serialised into the Xml string; it is not attached to the document.
            existingXmlData.Xml = root.OuterXml;

            return existingXmlData;
        }
        #endregion
        /// <summary>
        /// compares the eventscollection with another process Events collection.
        /// </summary>
        /// <param name="eventsToCompareWith">The eventscollection.</param>
        /// <param name="version">Version.</param>
        /// <param name="versionToCompareWith">versionToCompareWith collection.</param>
        /// <returns>The Compare result between eventscollection.</returns>
        public ArtefactCompareResult CompareWith(ProcessEventCollection eventsToCompareWith, double version, double versionToCompareWith)
        {
            // A null collection throws; an empty one makes every event in this collection a
            // one-sided entry.
            ArgumentValidator.ValidateForNotNull("eventsToCompareWith", eventsToCompareWith);

            ArtefactCompareResult artefactCompareResult = new ArtefactCompareResult();
            artefactCompareResult.Grouping = ProcessCompareResultGrouping.ProcessEvents;

            //// First loop through all the events in the current collection and locate
            //// all in the events to compare with.
            foreach (ProcessEvent processevent in this)
            {
                // The first event with a matching name wins, so a duplicate name on the other side
                // is never compared.
                ProcessEvent currentEvent = eventsToCompareWith.FirstOrDefault(a => a.Name == processevent.Name);

                if (currentEvent != null)
                {
                    artefactCompareResult.ChildArtefacts.Add(processevent.CompareWith(currentEvent, version, versionToCompareWith, false));
                }
                else
                {
                    // Skips a name already reported, so duplicate names in this collection add
                    // only one one-sided entry.
                    if (!artefactCompareResult.ChildArtefacts.Any(a => a.PropertyName == processevent.Name))
                    {
                        artefactCompareResult.ChildArtefacts.Add(processevent.CompareWith(null, version, versionToCompareWith, true));
                    }
                }
            }

            //// Now loop through all the events to compare with and locate all that are not in the current collection.
            foreach (ProcessEvent procesevent in eventsToCompareWith)
            {
                // Any name already reported from the first pass is skipped, leaving only events
                // found solely in the other collection; these pass false so their description
                // lands on the right side.
                if (!artefactCompareResult.ChildArtefacts.Any(a => a.PropertyName == procesevent.Name))
                {
                    artefactCompareResult.ChildArtefacts.Add(procesevent.CompareWith(null, version, versionToCompareWith, false));
                }
            }

            return artefactCompareResult;
        }
    }
}
