/*
 * Carries one element of a business rule calculation (start and end parenthesis, a source, a
 * value, an operator and an element type) as a WCF data contract that can also be XML-serialized,
 * and maps it to and from the core model element. Both directions copy the fields one to one. The
 * exception is the SDK's two operator properties, Operator and ConditionOperator, which fold into
 * the single core Operator.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// Some members carry different XML and data contract names, so XmlSerializer writes "type"
    /// where the WCF contract writes "ElementType". Renaming either one changes what payloads in
    /// that format look like.
    /// </summary>
    [XmlRoot(ElementName = "businessrulecalculationelement")]
    [DataContract(Name = "BusinessRuleCalculationElement", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleCalculationElement : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.BusinessRuleCalculationElement>
    {
        [XmlElement("startparenthesis", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "StartParenthesis", Order = 1, IsRequired = false)]
        public string StartParenthesis { get; set; }

        [XmlElement("source", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "Source", Order = 2, IsRequired = false)]
        public string Source { get; set; }

        /// <summary>
        /// Value is typed as object, so both conversions hand over the same reference without
        /// converting it.
        /// </summary>
        [XmlElement("value", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "Value", Order = 3, IsRequired = false)]
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets the Operator of the TaldeRo.
        /// </summary>
        /// <value>
        /// The Operator string value.
        /// </value>
        [XmlElement("@operator", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "@Operator", Order = 4, IsRequired = false)]
        public string Operator { get; set; }

        [XmlElement("endparenthesis", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "EndParenthesis", Order = 5, IsRequired = false)]
        public string EndParenthesis { get; set; }

        [XmlElement("type", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "ElementType", Order = 6, IsRequired = false)]
        public string ElementType { get; set; }

        /// <summary>
        /// ConditionOperator has no XmlElement attribute, so only the data contract gives it a
        /// name; XmlSerializer falls back to naming it after the property.
        /// </summary>
        [DataMember(Name = "ConditionOperator", Order = 7, IsRequired = false)]
        public string ConditionOperator { get; set; }
         
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
        public DalsaTix.Core.Model.BusinessRules.BusinessRuleCalculationElement ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.BusinessRules.BusinessRuleCalculationElement();

            result.ElementType = this.ElementType;

            result.EndParenthesis = this.EndParenthesis;

            result.Operator = this.Operator;

            result.Source = this.Source;

            result.StartParenthesis = this.StartParenthesis;

            result.Value = this.Value;
            // Overrides the assignment above: a null or empty Operator falls back to
            // ConditionOperator. For example, Operator "" and ConditionOperator "=" give the core
            // element the Operator "=".
            result.Operator = string.IsNullOrEmpty(this.Operator) ? ConditionOperator : this.Operator;

            return result;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.BusinessRuleCalculationElement coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            this.ElementType = coreModelObject.ElementType;
             
            this.EndParenthesis = coreModelObject.EndParenthesis;
             
            this.Operator = coreModelObject.Operator;
             
            this.Source = coreModelObject.Source;
             
            this.StartParenthesis = coreModelObject.StartParenthesis;
            
            this.Value = coreModelObject.Value;
            // Fills both operator properties from the one core Operator, so a round trip through
            // ConvertToCoreModel returns the same operator whichever SDK property it came from.
            this.ConditionOperator = coreModelObject.Operator;
        }
    }
}
