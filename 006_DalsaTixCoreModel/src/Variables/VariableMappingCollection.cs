namespace DalsaTix.Core.Model.Variables
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.XPath;
    using Agility.Common.Validation;
    using DalsaTix.Common.Xml;

    /// <summary>
    /// This class represents a collection of 'VariableMapping' objects
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContractAttribute]
    public class VariableMappingCollection : BaseCollection<VariableMapping>
    {
        /// <summary>
        /// Creates Xml present in variable mapping collection
        /// </summary>
        /// <param name="existingXmlData">Xml element node for the variable mapping collection.</param>
        /// <param name="options">Xml operation options.</param>
        /// <returns>Returns XML from collection.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1059:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            // The wrapper element is created from the caller's document, and the caller's XmlData
            // is changed and then returned rather than copied.
            System.Xml.XmlElement mappingsXmlElement = existingXmlData.Document.CreateElement("cnjinitparams");
            foreach (VariableMapping variableMapping in this)
            {
                // Each InnerXml += re-serializes and re-parses everything accumulated so far, so
                // the cost grows with the square of the number of mappings. Each mapping's XML
                // must also be a well-formed fragment, or the assignment throws.
                mappingsXmlElement.InnerXml += variableMapping.ConvertToXml(existingXmlData, options).Xml;
            }

            // Any XML already held by existingXmlData is replaced by the new wrapper.
            existingXmlData.Xml = mappingsXmlElement.OuterXml;

            return existingXmlData;
        }

        /// <summary>
        /// This method converts the given XML into VariableMappingCollection object
        /// </summary>
        /// <param name="variableMappings">This is the xml node which has to be processed to form Mappings collection</param>
        public void ConvertFromXml(XPathNavigator variableMappings)
        {
            ArgumentValidator.ValidateForNotNull("variableMappings", variableMappings);

            // Selects only direct children named cnjinitparam of the current node. Mappings are
            // appended to any already in the collection; the collection is not cleared first.
            XPathNodeIterator nodes = variableMappings.Select("cnjinitparam");
            while (nodes.MoveNext())
            {
                VariableMapping mapping = new VariableMapping();
                mapping.ConvertFromXml(nodes.Current);
                this.Add(mapping);
            }
        }

        /// <summary>
        /// Finds a variable mapping that contains a target variable that matches the input target variable ID.
        /// </summary>
        /// <param name="targetVariableId">Target variable ID to find in the collection of 'VariableMapping' objects.</param>
        /// <returns>
        /// The matching variable mapping, or null if no matching variable mapping is found.
        /// </returns>
        public VariableMapping FindSourceVariableMapping(string targetVariableId)
        {
            foreach (VariableMapping mapping in this)
            {
                // Ignores case, unlike the case-sensitive ID matching in VariableIdentity. The
                // first match wins, and a null TargetVariable or Identity throws.
                if (string.Compare(mapping.TargetVariable.Identity.Id, targetVariableId, System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return mapping;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds a variable mapping that contains a source variable that matches the input source
        /// variable ID.
        /// </summary>
        /// <param name="sourceVariableId">Source variable ID to find in the collection of 'VariableMapping' objects.</param>
        /// <returns>
        /// The matching variable mapping, or null if no matching variable mapping is found.
        /// </returns>
        public VariableMapping FindTargetVariableMapping(string sourceVariableId)
        {
            foreach (VariableMapping mapping in this)
            {
                // Same rule as the lookup above, applied to the source side.
                if (string.Compare(mapping.SourceVariable.Identity.Id, sourceVariableId, System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return mapping;
                }
            }

            return null;
        }

        /// <summary>
        /// Converts all the 'VariableMapping' objects to 'Variable' objects, and returns a new
        /// collection of 'Variable' from source or target based on the parameter 'bool
        /// sourceVariables' supplied. Considering this.VariableMapping contains two variables
        /// (SourceVariable and TargetVariable), this method returns either collection of sourcevariables
        /// or collection of destination variables based on the value of supplied 'bool sourceVariables'
        /// parameter.
        /// </summary>
        /// <param name="sourceVariables">A flag to indicate whether the sourcevariables need to be added to collection or destination variables</param>
        /// <returns>
        /// When sourceVariables is true, a collection of 'Variable' objects that are derived from the
        /// source variables of all 'VariablMapping' objects in this collection, otherwise a
        /// collection of 'Variable' objects that are derived from the destination variables of all
        /// 'VariablMapping' objects in this collection
        /// </returns>
        public VariableCollection GetVariables(bool sourceVariables)
        {
            VariableCollection variableCollection = new VariableCollection();
            foreach (VariableMapping variableMapping in this)
            {
                Variable variable = new Variable();
                if (sourceVariables)
                {
                    // Identity and Value are shared references with the mapping; only the Variable
                    // wrapper itself is new.
                    variable.Identity = variableMapping.SourceVariable.Identity;
                    variable.VariableType = variableMapping.SourceVariable.VariableType;
                    variable.Value = variableMapping.SourceVariable.Value;
                }
                else
                {
                    variable.Identity = variableMapping.TargetVariable.Identity;
                    variable.VariableType = variableMapping.TargetVariable.VariableType;
                    variable.Value = variableMapping.TargetVariable.Value;
                }

                // Mappings whose chosen side has no identity are skipped, so the result can hold
                // fewer items than this collection.
                if (variable.Identity != null)
                {
                    variableCollection.Add(variable);
                }
            }

            return variableCollection;
        }
    }
}
