using System.Globalization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.BusinessEvents
{
    /// <summary>
    /// Summary description for EventDefinitionDataMapping.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class EventDefinitionDataMapping
    {
        /// <summary>
        /// SourceVariable.Identity must be set before ConvertToXml runs, since its Id becomes
        /// statevarid.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public VariableSummary SourceVariable
        {
            get;
            set;
        }

        /// <summary>
        /// TargetDataField must be set before ConvertToXml runs, since its Id and type become
        /// bamvarid and bamvartype.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public EventDefinitionData TargetDataField
        {
            get;
            set;
        }

        [
 System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // The document is only used to create elements; options is checked but nothing else
            // reads it.
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            // Create root node
            System.Xml.XmlElement xmlFormFieldNode = existingXmlData.Document.CreateElement("baminitparam");

            // Add referred variable ID (ID of event data field that we are writing to).
            XmlElement xmlNodeId = existingXmlData.Document.CreateElement("bamvarid");
            xmlNodeId.InnerText = TargetDataField.Id;
            xmlFormFieldNode.AppendChild(xmlNodeId);

            // Add referred variable type (Type of event data field that we are writing to).
            XmlElement xmlDataType = existingXmlData.Document.CreateElement("bamvartype");
            // An enum converts to its member name, and the invariant culture keeps the text the
            // same on every server locale.
            xmlDataType.InnerText = System.Convert.ToString(TargetDataField.ProcessDataType, CultureInfo.InvariantCulture);
            xmlFormFieldNode.AppendChild(xmlDataType);

            // Add referred variable ID (ID of process variable that we are reading from).
            XmlElement xmlVariableId = existingXmlData.Document.CreateElement("statevarid");
            xmlVariableId.InnerText = SourceVariable.Identity.Id;
            xmlFormFieldNode.AppendChild(xmlVariableId);

            // This overwrites existingXmlData.Xml and returns that same object, so a caller that
            // keeps the result sees it replaced by the next call.
            existingXmlData.Xml = xmlFormFieldNode.OuterXml;
            return existingXmlData;
        }
    }
}
