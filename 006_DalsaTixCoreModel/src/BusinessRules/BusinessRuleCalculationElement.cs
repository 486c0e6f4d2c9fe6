using System;
using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// Calculation is represented with this class. 
    /// </summary>
    [DataContract]
    [XmlRoot(ElementName="businessrulecalculationelement")]
    public class BusinessRuleCalculationElement
    {
        /// <summary>
        /// Gets or sets StartParenthesis.
        /// </summary>
        [XmlElement("startparenthesis", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public string StartParenthesis { get; set; }
        
        /// <summary>
        /// Gets or sets Source.
        /// </summary>
        [XmlElement("source", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public string Source { get; set; }
        
        /// <summary>
        /// Gets or sets Value.
        /// </summary>
        [XmlElement("value", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public object Value { get; set; } // value can be date time type.
        
        /// <summary>
        /// Gets or sets Operator.
        /// </summary>
        [XmlElement("operator", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public string Operator { get; set; }

        /// <summary>
        /// Gets or sets EndParenthesis.
        /// </summary>
        [XmlElement("endparenthesis", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public string EndParenthesis { get; set; }
        
        /// <summary>
        /// Gets or sets Type
        /// </summary>
        [XmlElement("type", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public string ElementType { get; set; }
    }
}
