using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// A named calculation and its elements. With XmlElement on the collection, each element is
    /// written as a repeated businessrulecalculationelement child of the root, with no wrapper
    /// element.
    /// </summary>
    [DataContract]
    [XmlRoot(ElementName = "businessrulecalculation")]
    public class BusinessRuleCalculation
    {        
        /// <summary>
        /// Initializes the object.
        /// </summary>
        public BusinessRuleCalculation()
        {
            // The XML serializer calls this constructor, so CalculationElements is not null after
            // XML deserialization, even when the payload holds no elements.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the calculation elements.
        /// </summary>
        /// <value>
        /// The calculation elements.
        /// </value>
        [XmlElement("businessrulecalculationelement", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public BusinessRuleCalculationElementCollection CalculationElements { get; set; }

        /// <summary>
        /// Gets or sets the name of the variable.
        /// </summary>
        /// <value>
        /// The name of the variable.
        /// </value>
        [XmlAttribute("variablename", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public string VariableName { get; set; }
        
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [XmlAttribute("description", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Written as a child element rather than an attribute like VariableName and Description,
        /// so its text is not subject to XML attribute-value normalization.
        /// </summary>
        [XmlElement("source", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public string Source { get; set; }

        /// <summary>
        /// Intializes the object's attributes.
        /// </summary>
        private void Initialize()
        {
            CalculationElements = new BusinessRuleCalculationElementCollection();
        }

        /// <summary>
        /// Gets called before the object gets deserialized.
        /// </summary>
        /// <param name="context">The callback context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer does not run constructors. Without this call,
            // CalculationElements would be null whenever the payload omits it.
            Initialize();
        }
    }
}
