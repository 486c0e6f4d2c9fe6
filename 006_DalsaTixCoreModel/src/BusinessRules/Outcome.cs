using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;

using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// Represents an Outcome object which consists of property name, value, position and conditions.
    /// </summary>
    [DataContract]
    [XmlRoot(ElementName = "outcome")]
    public class Outcome
    {
        /// <summary>
        /// Creates and initializes an instance of the <see cref="Outcome"/> class.
        /// </summary>
        public Outcome()
        {
            // XmlSerializer calls this public parameterless constructor, so the defaults set by
            // Initialize apply to XML reads as well as to objects built in code.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the property name of report/job
        /// </summary>
        [XmlElement("name", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value of report/job property.
        /// </summary>
        [XmlElement("value", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets the position of report/job property to which it should be assigned.
        /// </summary>
        [XmlElement("position", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public string Position { get; set; }
        
        /// <summary>
        /// Rule condition collection which has outcome property applicability.
        /// </summary>
        [XmlElement("conditions", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public RuleConditionCollection Conditions { get; set; }

        /// <summary>
        /// Outcome type.
        /// </summary>
        [XmlElement("outcometype", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public OutcomeType OutcomeType { get; set; }

        /// <summary>
        /// Business rule calculation details.
        /// </summary>
        [XmlElement("businessrulecalculation", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public BusinessRuleCalculation BusinessRuleCalculation { get; set; }

        /// <summary>
        /// Embedded business rule calculations within the related outcome.
        /// </summary>
        [XmlElement("embeddedcalculations", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public BusinessRuleCalculationCollection EmbeddedCalculations { get; set; }

        /// <summary>
        /// Indicates if to execute the next outcome in the rule.
        /// </summary>
        [XmlElement("bFallThrough", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public bool FallThrough { get; set; }

        /// <summary>
        /// Embedded business rule else calculations within the related outcome.
        /// </summary>
        [XmlElement("embeddedelsecalculations", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public BusinessRuleCalculationCollection EmbeddedElseCalculations { get; set; }

        /// <summary>
        /// Indicates if to execute the next else outcome in the rule.
        /// </summary>
        [XmlElement("bElseFallThrough", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public bool ElseFallThrough { get; set; }

        /// <summary>
        /// Initializes all properties.
        /// </summary>
        private void Initialize()
        {
            // The calculation and all three collections start non-null, so conditions and
            // calculations can be added without null checks. FallThrough and ElseFallThrough are
            // not set here and stay false, and OutcomeType keeps its enum's zero value.
            this.BusinessRuleCalculation = new BusinessRuleCalculation();
            Conditions = new RuleConditionCollection();
            EmbeddedCalculations = new BusinessRuleCalculationCollection();
            EmbeddedElseCalculations = new BusinessRuleCalculationCollection();
        }

        /// <summary>
        /// The readonly initializer method.
        /// </summary>
        /// <param name="context">StreamingContext</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run the constructor, so the defaults are set here
            // instead. This runs before members are read: any member present in the data replaces
            // the empty instance, while an absent one keeps it rather than becoming null.
            Initialize();
        }
    }
}
