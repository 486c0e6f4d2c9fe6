using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// Root of a rule's stored definition. Members marked XmlElement are written without a wrapper
    /// element. BusinessRuleCalculations uses XmlArray, so its items sit inside one
    /// businessrulecalculations element, and IsNullable = false omits null items.
    /// </summary>
    [XmlRoot(ElementName = "businessruledata")]
    [DataContract]
    public class BusinessRuleData
    {
        /// <summary>
        /// Initializes the object.
        /// </summary>
        public BusinessRuleData()
        {
            // Both new instances and XML deserialization run this constructor, so the collections
            // and DecisionTableData start out non-null.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the collection of inputs.
        /// </summary>
        /// <value>
        /// Collection of inputs.
        /// </value>
        [XmlElement("inputs", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public ParameterDetailsCollection Inputs { get; set; }

        /// <summary>
        /// Gets or sets the output.
        /// </summary>
        /// <value>
        /// The output.
        /// </value>
        [XmlElement("output", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public ParameterDetails Output { get; set; }

        /// <summary>
        /// Gets or sets the collection of outputs.
        /// </summary>
        /// <value>
        /// Collection of outputs.
        /// </value>
        [XmlElement("outputs", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public ParameterDetailsCollection Outputs { get; set; }

        /// <summary>
        /// Gets or sets the collection of variables.
        /// </summary>
        /// <value>
        /// Collection of variables.
        /// </value>
        [XmlElement("variables", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public VariableDetailsCollection Variables { get; set; }

        /// <summary>
        /// Gets or sets the collection of outcomes.
        /// </summary>
        /// <value>
        /// Collection of outcomes.
        /// </value>
        [XmlElement("outcomes", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public OutcomeCollection Outcomes { get; set; }

        /// <summary>
        /// Gets or sets the default outcome.
        /// </summary>
        /// <value>
        /// The default outcome.
        /// </value>
        [XmlElement("defaultoutcome", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public object DefaultOutcome { get; set; }

        /// <summary>
        /// Gets or sets collection of business rule calculations.
        /// </summary>
        /// <value>
        /// Collection of business rule calculations.
        /// </value>
        [XmlArray("businessrulecalculations", Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem(Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        [DataMember]
        public BusinessRuleCalculationCollection BusinessRuleCalculations { get; set; }

        /// <summary>
        /// Gets or sets decision table data.
        /// </summary>
        /// <value>
        /// Decision table data.
        /// </value>
        [XmlElement("decisiontabledata", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public DecisionTableData DecisionTableData { get; set; }

        /// <summary>
        /// Gets or sets the business data variables.
        /// </summary>
        /// <value>
        /// Business data variables.
        /// </value>
        [XmlElement("businessdata", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public BusinessDataVariableCollection BusinessData { get; set; }

        /// <summary>
        /// Intializes the object's attributes.
        /// </summary>
        private void Initialize()
        {
            // Output, DefaultOutcome and BusinessRuleCalculations are not created here. They stay
            // null until assigned or read from the payload, so callers must check them before use.
            Inputs = new ParameterDetailsCollection();
            Outputs = new ParameterDetailsCollection();
            Variables = new VariableDetailsCollection();
            Outcomes = new OutcomeCollection();
            DecisionTableData = new DecisionTableData();
            BusinessData = new BusinessDataVariableCollection();
        }

        /// <summary>
        /// Gets called before the object gets deserialized.
        /// </summary>
        /// <param name="context">The callback context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Data contract deserialization bypasses the constructor. This call gives the same
            // defaults before members are read, so members missing from the payload stay empty
            // instead of null.
            Initialize();
        }
    }
}
