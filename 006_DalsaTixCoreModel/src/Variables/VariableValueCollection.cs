/*
 * Collects VariableValue entries and converts them to and from XML as a wrapper element holding
 * one variablevalue element per entry.
 */
namespace DalsaTix.Core.Model.Variables
{
    using Agility.Common.Validation;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.XPath;
    using DalsaTix.Common.Xml;

    [CollectionDataContract]
    public class VariableValueCollection : BaseCollection<VariableValue>
    {
        /// <summary>
        /// Only VarId and Value are set; Found stays false and DisplayName null.
        /// </summary>
        public void AddVariable(string varId, object value)
        {
            VariableValue vv = new VariableValue();
            vv.VarId = varId;
            vv.Value = value;
            this.Add(vv);
        }

        [SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public XmlData ConvertToXml(XmlData existingXmlData, string variablesTag)
        {
            ArgumentValidator.ValidateForNotNull(nameof(existingXmlData), existingXmlData);
            ArgumentValidator.ValidateForNotNull(nameof(variablesTag), variablesTag);

            // The wrapper takes the caller's tag name, which ConvertFromXml does not check.
            XmlElement variables = existingXmlData.Document.CreateElement(variablesTag);
            foreach (VariableValue variableValue in this)
            {
                // Each fragment is appended as text, so the wrapper's inner markup is re-parsed
                // for every entry.
                variables.InnerXml += variableValue.ConvertToXml(existingXmlData).Xml;
            }

            return new XmlData(variables.OuterXml);
        }

        /// <summary>
        /// Adds one entry per variablevalue child to what the collection already holds; a node with
        /// no children adds nothing.
        /// </summary>
        public void ConvertFromXml(XPathNavigator variableValues)
        {
            ArgumentValidator.ValidateForNotNull(nameof(variableValues), variableValues);

            if (variableValues != null && variableValues.HasChildren)
            {
                VariableValue vv = null;
                XPathNodeIterator variableValueIterator = variableValues.Select("variablevalue");
                while (variableValueIterator.MoveNext())
                {
                    vv = new VariableValue();
                    vv.ConvertFromXml(variableValueIterator.Current);
                    this.Add(vv);
                }
            }
        }
    }
}
