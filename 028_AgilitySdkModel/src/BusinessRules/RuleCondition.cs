/*
 * Carries one condition of a business rule across the service boundary and converts it to and from
 * the core model type of the same name. The class is marked for both the data contract serializer
 * and XmlSerializer, so each property has a data member name with an Order from 1 to 8 and a
 * separate lowercase XML element name. No member is required, so a message may omit any of them.
 * ConvertToCoreModel and ConvertFromCoreModel copy the same eight properties one for one, and
 * neither touches ExtensionData.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.BusinessRules
{
    using System.Xml.Schema;

    /// <summary>
    /// Rule Condition.
    /// </summary>
    [XmlRoot(ElementName = "rulecondition")]
    [DataContract(Name = "RuleCondition", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuleCondition : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.RuleCondition>
    {
        /// <summary>
        /// Rule Condition Start Parenthesis.
        /// </summary>
        [DataMember(Name = "StartParenthesis", Order = 1, IsRequired = false)]
        [XmlElement("startparenthesis", Form = XmlSchemaForm.Unqualified)]
        public string StartParenthesis { get; set; }


        /// <summary>
        /// Rule Condition Id.
        /// </summary>
        [DataMember(Name = "Id", Order = 2, IsRequired = false)]
        [XmlElement("id", Form = XmlSchemaForm.Unqualified)]
        public object Id { get; set; }

        /// <summary>
        /// Rule Condition Operator.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "@Operator", Justification = "@Operator is valid for us")]
        [DataMember(Name = "@Operator", Order = 3, IsRequired = false)]
        [XmlElement("@operator", Form = XmlSchemaForm.Unqualified)]
        public string Operator { get; set; }

        /// <summary>
        /// Rule Condition Value.
        /// </summary>     
        [DataMember(Name = "Value", Order = 4, IsRequired = false)]
        [XmlElement("value", Form = XmlSchemaForm.Unqualified)]
        public object Value { get; set; }

        /// <summary>
        /// Rule Condition Source.
        /// </summary>
        [DataMember(Name = "Source", Order = 5, IsRequired = false)]
        [XmlElement("source", Form = XmlSchemaForm.Unqualified)]
        public string Source { get; set; }

        /// <summary>
        /// Rule Condition End Parenthesis.
        /// </summary>
        [DataMember(Name = "EndParenthesis", Order = 6, IsRequired = false)]
        [XmlElement("endparenthesis", Form = XmlSchemaForm.Unqualified)]
        public string EndParenthesis { get; set; }

        /// <summary>
        /// Rule Condition Logicalop.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Logicalop", Justification = "This is a valid term for us")]
        [DataMember(Name = "Logicalop", Order = 7, IsRequired = false)]
        [XmlElement("logicalop", Form = XmlSchemaForm.Unqualified)]
        public string Logicalop { get; set; }

        /// <summary>
        /// Rule Condition Sourceip.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Sourceip", Justification = "This is a valid term for us")]
        [DataMember(Name = "Sourceip", Order = 8, IsRequired = false)]
        [XmlElement("sourceip", Form = XmlSchemaForm.Unqualified)]
        public string Sourceip { get; set; }

        /// <summary>
        /// Extension Data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the contract type to an object model type
        /// </summary>
        /// <returns>The Rule Condition in the object model representation</returns>
        public DalsaTix.Core.Model.BusinessRules.RuleCondition ConvertToCoreModel()
        {
            // Builds a new core object from the eight properties. Null values pass through
            // unchanged. Id and Value are typed object, so the core object receives the same
            // references rather than copies. ExtensionData is not carried over, so members that
            // are unknown to this contract and were kept during deserialization do not reach the
            // core model.
            return new DalsaTix.Core.Model.BusinessRules.RuleCondition()
                {
                    Id = Id,
                    StartParenthesis = StartParenthesis,
                    EndParenthesis = EndParenthesis,
                    Logicalop = Logicalop,
                    Operator = Operator,
                    Source = Source,
                    Sourceip = Sourceip,
                    Value = Value,
                };
        }

        /// <summary>
        /// Converts an object model type to a contract type
        /// </summary>
        /// <param name="coreModelObject">The object model representation of the Rule Condition</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.RuleCondition coreModelObject)
        {
            // Comes ahead of the assignments below, each of which dereferences coreModelObject.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Overwrites this instance in place rather than creating a new one. The eight
            // assignments are independent, so their order does not matter. ExtensionData keeps
            // whatever it held before, so an instance that was deserialized and then refilled from
            // the core model still has its round-trip data. As in ConvertToCoreModel, Id and Value
            // are shared by reference with the core object.
            this.Id = coreModelObject.Id;
            this.StartParenthesis = coreModelObject.StartParenthesis;
            this.EndParenthesis = coreModelObject.EndParenthesis;
            this.Logicalop = coreModelObject.Logicalop;
            this.Operator = coreModelObject.Operator;
            this.Source = coreModelObject.Source;
            this.Sourceip = coreModelObject.Sourceip;
            this.Value = coreModelObject.Value;
        }
    }
}
