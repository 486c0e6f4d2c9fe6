using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Xml.Schema;

namespace DalsaTix.Core.Model.Processes
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml;

    using DalsaTix.Core.Model.Rules;

    /// <summary>
    /// Simple View of Rule Object.
    /// </summary>
    [DataContract]
    public class ProcessScoreRuleData
    {
        /// <summary>
        /// Gets or sets the score.
        /// </summary>
        /// <value>The score.</value>
        [DataMember]
        [XmlElement(ElementName = "score", Form = XmlSchemaForm.Unqualified)]
        public string Score
        {
            // Score is a string, so any numeric reading of it happens outside this type.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the criterion.
        /// </summary>
        /// <value>The criterion.</value>
        [DataMember]
        [XmlElement(ElementName = "criterion", Form = XmlSchemaForm.Unqualified)]
        public CriterionCollection Criterion
        {
            // Unlike the other members, the DataMember attribute is listed before XmlElement;
            // order has no effect, but the XML element name is singular while the type is a
            // collection.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the rule objects.
        /// </summary>
        /// <value>The rule.</value>
        [DataMember]
        [XmlElement(ElementName = "ruleData", Form = XmlSchemaForm.Unqualified)]
        public Rule RuleData
        {
            // The XML element name is camel case, unlike the lower-case names used elsewhere in
            // this file.
            get;
            set;
        }
    }

}
