/*
 * Moves triggers between bpescalation XML and this collection and splits them by whether they
 * point at an exception map. ConvertFromXml appends one Trigger per bpescalation element, and
 * ConvertToXml wraps each trigger's own XML in a bpescalations element. GetTriggers and GetAlerts
 * partition the current contents: an entry with a non-empty ExceptionMap id is a trigger, and any
 * other entry is an alert.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Targets;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;

namespace DalsaTix.Core.Model.Triggers
{
    [CollectionDataContract]
    public class TriggerCollection : BaseCollection<Trigger>, IXmlConvertible
    {
        /// <summary>
        /// Adds one Trigger per bpescalation child and returns null, so callers read the results
        /// from this collection. Each child must carry map name, map id, time, type and tolerance
        /// elements. The time is an integer passed to Duration, and is the Tolerance of a job
        /// duration trigger.
        /// </summary>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);

            // Only direct bpescalation children of the given node are read; with none, the
            // collection is left unchanged.
            XPathNodeIterator nodeIterator = xmlData.XmlNode.Select("bpescalation");
            while (nodeIterator.MoveNext())
            {
                Trigger trigger = new Trigger();

                XPathNavigator exceptionMapName = nodeIterator.Current.SelectSingleNode("bpescalationmapname");
                trigger.ExceptionMap = new ProcessIdentity();
                trigger.ExceptionMap.Name = exceptionMapName.Value;
                XPathNavigator exceptionMapId = nodeIterator.Current.SelectSingleNode("bpescalationmapid");
                trigger.ExceptionMap.Id = exceptionMapId.Value;

                XPathNavigator time = nodeIterator.Current.SelectSingleNode("bpescalationtime");
                trigger.TargetDuration = new Duration(time.ValueAsInt);

                XPathNavigator type = nodeIterator.Current.SelectSingleNode("bpescalationtype");
                // The integer is cast to TriggerType with no range check, so an unknown number
                // yields an unnamed enum value rather than an error.
                trigger.TriggerType = (TriggerType)type.ValueAsInt;

                // Job duration triggers are written with their Tolerance in the time element.
                XPathNavigator tolerance = trigger.TriggerType == TriggerType.JobDuration ? time : nodeIterator.Current.SelectSingleNode("bpescalationtolerance");
                trigger.Tolerance = tolerance.ValueAsInt;

                Add(trigger);
            }

            return null;
        }

        /// <summary>
        /// Each trigger writes itself with the same options, and the combined markup replaces
        /// existingXmlData.Xml; an empty collection gives an empty bpescalations element.
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            XmlElement workbasketListElement = existingXmlData.Document.CreateElement("bpescalations");
            foreach (Trigger trigger in this)
            {
                workbasketListElement.InnerXml += trigger.ConvertToXml(existingXmlData, options).Xml;
            }

            existingXmlData.Xml = workbasketListElement.OuterXml;

            return existingXmlData;
        }

        internal Trigger[] GetTriggers()
        {
            // ExceptionMap may be null here; the null-conditional makes such entries count as
            // having no map, so every entry lands in exactly one of GetTriggers and GetAlerts.
            var triggers = this.Where(trigger => !string.IsNullOrEmpty(trigger.ExceptionMap?.Id));
            if (triggers == null) return null;
            return triggers.ToArray<Trigger>();
        }

        internal Trigger[] GetAlerts()
        {
            var triggers = this.Where(trigger => string.IsNullOrEmpty(trigger.ExceptionMap?.Id));
            if (triggers == null) return null;
            return triggers.ToArray<Trigger>();
        }
    }
}
