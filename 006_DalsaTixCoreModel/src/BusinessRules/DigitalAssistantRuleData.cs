using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// Represents the config data of a digital assistant rule inside of an activity node
    /// </summary>
    [DataContract(Namespace = CaptureDesign.SolutionData.Namespace)]
    public class DigitalAssistantRuleData
    {
        /// <summary>
        /// Create an instance of the DigitalAssistantRuleData class
        /// </summary>
        public DigitalAssistantRuleData()
        {
            Initialize();
        }

        /// <summary>
        /// Id of the digital assistant rule
        /// </summary>
        [DataMember]
        public string DigitalAssistantRuleId { get; set; }
        [DataMember]
        public string DigitalAssistantRuleName { get; set; }

        [DataMember]
        public string ProcessId { get; set; }
        /// <summary>
        /// Id of the node
        /// </summary>
        [DataMember]
        public short NodeId { get; set; }

        [DataMember]
        public DigitalAssistantRuleMappings VariableMapping { get; set; }

        /// <summary>
        /// Returns a serialized xml chunk representing the data
        /// </summary>
        /// <param name="existingXmlData">Existing XmlData of the decision table</param>
        /// <param name="options">Config options indicating if ids should be included in the XML</param>
        /// <returns>Returns a serialized xml chunk representing the data</returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            // Elements are created from the caller's Document but never attached to it; only their
            // serialized text is used.
            var moduleElement = existingXmlData.Document.CreateElement("digitalassistantruledata");

            var typeIdElement = existingXmlData.Document.CreateElement("digitalassistantruleId");
            typeIdElement.InnerText = DigitalAssistantRuleId;
            moduleElement.AppendChild(typeIdElement);

            var nameElement = existingXmlData.Document.CreateElement("digitalassistantrulename");
            nameElement.InnerText = DigitalAssistantRuleName;
            moduleElement.AppendChild(nameElement);

            var processIdElement = existingXmlData.Document.CreateElement("processid");
            processIdElement.InnerText = ProcessId;
            moduleElement.AppendChild(processIdElement);

            var nodeIdElement = existingXmlData.Document.CreateElement("nodeid");
            // Invariant culture keeps the number free of culture-specific formatting, so
            // ConvertFromXml can parse it back as an integer.
            nodeIdElement.InnerText = NodeId.ToString(System.Globalization.CultureInfo.InvariantCulture);
            moduleElement.AppendChild(nodeIdElement);

            // Assigning InnerXml reparses the whole string. The mappings chunk is appended after
            // nodeid and must be well-formed XML.
            moduleElement.InnerXml += this.VariableMapping.ConvertToXml(existingXmlData, options).Xml;

            // The caller's XmlData is modified: its Xml is replaced by this chunk, and the same
            // instance is returned.
            existingXmlData.Xml = moduleElement.OuterXml;
            return existingXmlData;
        }

        /// <summary>
        /// Converts XML from the ProcessDesign into a DigitalAssistantRuleData object
        /// </summary>
        /// <param name="digitalAssistantNode">The xml containing the DigitalAssistantRuleData</param>
        public void ConvertFromXml(XPathNavigator digitalAssistantNode)
        {
            ArgumentValidator.ValidateForNotNull("digitalAssistantNode", digitalAssistantNode);

            // Every child element is optional; when one is missing, the property keeps its current
            // value.
            var digitalassistantruleId = digitalAssistantNode.SelectSingleNode("digitalassistantruleId");
            if (digitalassistantruleId != null)
                DigitalAssistantRuleId = digitalassistantruleId.Value;

            var digitalassistantrulename = digitalAssistantNode.SelectSingleNode("digitalassistantrulename");
            if (digitalassistantrulename != null)
                DigitalAssistantRuleName = digitalassistantrulename.Value;

            var processId = digitalAssistantNode.SelectSingleNode("processid");
            if (processId != null)
                ProcessId = processId.Value;

            var nodeId = digitalAssistantNode.SelectSingleNode("nodeid");
            // ValueAsInt throws when the text is not an integer. The cast to short wraps in the
            // default unchecked context, so 40000 becomes -25536.
            if (nodeId != null)
                NodeId = (short)nodeId.ValueAsInt;

            var digitalassistantrulemappingsNode = digitalAssistantNode.SelectSingleNode("digitalassistantrulemappings");

            // The mappings element is read as a child of this node; when it is absent,
            // VariableMapping keeps its existing contents.
            if (digitalassistantrulemappingsNode != null)
                this.VariableMapping.ConvertFromXml(digitalassistantrulemappingsNode);

        }



        /// <summary>
        /// Only VariableMapping is created; the ids and name stay null and NodeId stays 0 until set
        /// or read.
        /// </summary>
        private void Initialize()
        {
            VariableMapping = new DigitalAssistantRuleMappings();
        }

        /// <summary>
        /// Deserialization skips the constructor, so the mappings object is created here before
        /// members are read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
