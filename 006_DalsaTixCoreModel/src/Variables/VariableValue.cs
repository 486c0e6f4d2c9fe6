/*
 * Holds one variable's id, value, type, display name and found flag, and writes or reads them as a
 * small variablevalue XML fragment. ConvertToXml and ConvertFromXml use the same child element
 * names, but IsSecure and the display properties are not carried. The XmlInclude and KnownType
 * attributes let object arrays and jagged object arrays be serialized in the untyped Value.
 */
using System.Xml;
using System.Xml.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Variables
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.XPath;
    using Enumerations;
    using DalsaTix.Common.Xml;
    using Processes;

    /// <summary>
    /// A simple structure to store a variable name and value pair
    /// </summary>
    [XmlInclude(typeof(object[][]))]
    [KnownTypeAttribute(typeof(object[][]))]
    [XmlInclude(typeof(object[]))]
    [KnownTypeAttribute(typeof(object[]))]
    [DataContract]
    public class VariableValue
    {
        /// <summary>
        /// Leaves DisplayName and VariableDisplayProperties null, unlike the other constructor,
        /// which sets an empty name and new display properties.
        /// </summary>
        public VariableValue()
        {
        }

        public VariableValue(object variableValue, string varId, bool found)
        {
            this.Value = variableValue;
            this.VarId = varId;
            this.DisplayName = string.Empty;
            this.VariableDisplayProperties = new VariableDisplayProperties();
            this.Found = found;
        }

        [DataMember]
        public object Value { get; set; }

        [DataMember]
        public bool Found { get; set; }

        [DataMember]
        public string VarId { get; set; }

        [DataMember]
        public VariableType VariableType { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// Flagging stating whether the variable is containing sensitive information.
        /// </summary>
        [DataMember]
        public bool IsSecure { get; set; }

        /// <summary>
        /// An object containing all the display properties related to this variable.
        /// </summary>
        [DataMember]
        public VariableDisplayProperties VariableDisplayProperties { get; set; }

        public XmlData ConvertToXml(XmlData existingXmlData)
        {
            ArgumentValidator.ValidateForNotNull(nameof(existingXmlData), existingXmlData);

            // The given document only creates the elements; nothing is attached to it, and the
            // result is a new XmlData built from this element's OuterXml.
            XmlElement variableValue = existingXmlData.Document.CreateElement("variablevalue");

            XmlElement varId = existingXmlData.Document.CreateElement("varid");
            varId.InnerText = this.VarId;
            variableValue.AppendChild(varId);

            XmlElement varDisplayName = existingXmlData.Document.CreateElement("vardisplayname");
            varDisplayName.InnerText = this.DisplayName;
            variableValue.AppendChild(varDisplayName);

            XmlElement varValue = existingXmlData.Document.CreateElement("varvalue");
            // Invariant culture keeps numbers and dates the same on every machine; a null Value
            // becomes an empty string.
            varValue.InnerText = Convert.ToString(this.Value, System.Globalization.CultureInfo.InvariantCulture);
            variableValue.AppendChild(varValue);

            XmlElement varFound = existingXmlData.Document.CreateElement("varfound");
            // Found is written as 1 or 0, which ValueAsBoolean accepts when reading back.
            varFound.InnerText = Convert.ToInt16(this.Found, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
            variableValue.AppendChild(varFound);

            XmlElement varType = existingXmlData.Document.CreateElement("vartype");
            // The type is written as its number cast to short and read back as an int.
            varType.InnerText = ((short)this.VariableType).ToString(System.Globalization.CultureInfo.InvariantCulture);
            variableValue.AppendChild(varType);

            return new XmlData(variableValue.OuterXml);
        }

        /// <summary>
        /// Reads the five child elements written by ConvertToXml; a missing one makes the read
        /// throw. Value always comes back as a string, whatever type it had when written.
        /// </summary>
        public void ConvertFromXml(XPathNavigator variableValue)
        {
            ArgumentValidator.ValidateForNotNull(nameof(variableValue), variableValue);

            XPathNavigator value = variableValue.SelectSingleNode("varvalue");
            XPathNavigator found = variableValue.SelectSingleNode("varfound");
            XPathNavigator varId = variableValue.SelectSingleNode("varid");
            XPathNavigator varType = variableValue.SelectSingleNode("vartype");
            XPathNavigator varDisplayName = variableValue.SelectSingleNode("vardisplayname");
            this.Value = value.Value;
            this.Found = found.ValueAsBoolean;
            this.VarId = varId.Value;
            this.VariableType = (VariableType)varType.ValueAsInt;
            this.DisplayName = varDisplayName.Value;
        }
    }
}
