/*
 * Describes one outcome of a business rule as a WCF data contract that can also be XML-serialized,
 * and converts it to and from the core model. An outcome has a name, value, position, conditions,
 * an outcome type and a main calculation. It also has embedded calculations and embedded else
 * calculations, each with its own fall-through flag. The constructor creates the nested
 * calculation and collections so ConvertFromCoreModel can convert into them in place, whereas
 * ConvertToCoreModel builds a new core outcome and fills it.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{  
    [XmlRoot(ElementName = "outcome")]
    [DataContract(Name = "Outcome", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Outcome : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.Outcome>
    { 
        /// <summary>
        /// ConvertFromCoreModel calls into these four members without checking them. Replacing one
        /// with null and then converting a core outcome that has that member set therefore throws.
        /// </summary>
        public Outcome()
        {
            this.BusinessRuleCalculation = new BusinessRuleCalculation();
            this.Conditions = new RuleConditionCollection();
            this.EmbeddedCalculations = new BusinessRuleCalculationCollection();
            this.EmbeddedElseCalculations = new BusinessRuleCalculationCollection();
        }

        [XmlElement("name", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        
        [XmlElement("value", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "Value", Order = 2, IsRequired = false)]
        public object Value { get; set; }


        [XmlElement("position", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "Position", Order = 3, IsRequired = false)]
        public string Position { get; set; }

        [XmlElement("conditions", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "Conditions", Order = 4, IsRequired = false)]
        public RuleConditionCollection Conditions { get; set; }

        [XmlElement("outcometype", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "OutcomeType", Order = 5, IsRequired = false)]
        public short OutcomeType { get; set; }

        [XmlElement("businessrulecalculation", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "BusinessRuleCalculation", Order = 6, IsRequired = false)]
        public BusinessRuleCalculation BusinessRuleCalculation { get; set; }

        [XmlElement("embeddedcalculations", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "EmbeddedCalculations", Order = 7, IsRequired = false)]
        public BusinessRuleCalculationCollection EmbeddedCalculations { get; set; }

        
        /// <summary>
        /// The XML element names "bFallThrough" and "bElseFallThrough" differ from the contract
        /// names "FallThrough" and "ElseFallThrough"; each serializer reads only its own form.
        /// </summary>
        [XmlElement("bFallThrough", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "FallThrough", Order = 8, IsRequired = false)]
        public bool FallThrough { get; set; }

        [XmlElement("embeddedelsecalculations", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "EmbeddedElseCalculations", Order = 9, IsRequired = false)]
        public BusinessRuleCalculationCollection EmbeddedElseCalculations { get; set; }

        [XmlElement("bElseFallThrough", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "ElseFallThrough", Order = 10, IsRequired = false)]
        public bool ElseFallThrough { get; set; }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.BusinessRules.Outcome ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.BusinessRules.Outcome();

            // A null SDK calculation leaves the core outcome's calculation as the new core object
            // starts it.
            if (this.BusinessRuleCalculation != null)
            {
                result.BusinessRuleCalculation = this.BusinessRuleCalculation.ConvertToCoreModel();
            }

            if (this.Conditions != null)
            {
                // Collection members are converted whole and appended item by item to the
                // collections on the new core outcome; a null SDK collection contributes nothing.
                foreach (DalsaTix.Core.Model.BusinessRules.RuleCondition item in this.Conditions.ConvertToCoreModel())
                    result.Conditions.Add(item);
            }

            // The two flags, name, position and value are copied unconditionally, so SDK defaults
            // such as false or null overwrite the core object's own initial values.
            result.ElseFallThrough = this.ElseFallThrough;

            if (this.EmbeddedCalculations != null)
            {
                foreach (DalsaTix.Core.Model.BusinessRules.BusinessRuleCalculation item in this.EmbeddedCalculations.ConvertToCoreModel())
                    result.EmbeddedCalculations.Add(item);
            }

            if (this.EmbeddedElseCalculations != null)
            {
                foreach (DalsaTix.Core.Model.BusinessRules.BusinessRuleCalculation item in this.EmbeddedElseCalculations.ConvertToCoreModel())
                    result.EmbeddedElseCalculations.Add(item);
            }

            result.FallThrough = this.FallThrough;

            result.Name = this.Name;

            // The cast does no range check, so an OutcomeType of 7 becomes core enum value 7
            // whether or not a named member has that value.
            result.OutcomeType = (DalsaTix.Core.Model.Enumerations.OutcomeType)this.OutcomeType;

            result.Position = this.Position;

            result.Value = this.Value;


            return result;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.Outcome coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.BusinessRuleCalculation != null)
            {
                // Converts into the instance the constructor created rather than assigning a new
                // one.
                this.BusinessRuleCalculation.ConvertFromCoreModel(coreModelObject.BusinessRuleCalculation);
            }

            if (coreModelObject.Conditions != null)
            {
                this.Conditions.ConvertFromCoreModel(coreModelObject.Conditions);
            }

            if (coreModelObject.EmbeddedCalculations != null)
            {
                this.EmbeddedCalculations.ConvertFromCoreModel(coreModelObject.EmbeddedCalculations);
            }

            if (coreModelObject.EmbeddedElseCalculations != null)
            {
                this.EmbeddedElseCalculations.ConvertFromCoreModel(coreModelObject.EmbeddedElseCalculations);
            }

            this.ElseFallThrough = coreModelObject.ElseFallThrough;

            this.FallThrough = coreModelObject.FallThrough;

            this.Name = coreModelObject.Name;

            // Goes through int to short: core values within short range round-trip exactly, while
            // larger ones wrap in an unchecked context; for example, 65537 becomes 1.
            this.OutcomeType = (short)(int)coreModelObject.OutcomeType;

            this.Position = coreModelObject.Position;

            this.Value = coreModelObject.Value;
        }
    } 
}
