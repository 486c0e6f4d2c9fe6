/*
 * Holds the definition data of a business rule as a WCF and XML serializable object that converts
 * to and from the core model: input and output parameters, variables, outcomes, a default outcome,
 * calculations and business data variables. The constructor creates the parameter, variable,
 * outcome and business data members up front. ConvertFromCoreModel then writes into those existing
 * instances rather than replacing them. ConvertToCoreModel builds a fresh core object and copies
 * each non-null member into it, converting nested SDK objects through their own
 * ConvertToCoreModel.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    [XmlRoot(ElementName = "businessruledata")]
    [DataContract(Name = "BusinessRuleData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.BusinessRuleData>
    { 
        /// <summary>
        /// These instances must exist before ConvertFromCoreModel runs, because it calls
        /// ConvertFromCoreModel on them without null checks. If a caller has set one of these
        /// properties to null, that call throws once the core side has a value for it.
        /// </summary>
        public BusinessRuleData()
        {
            this.Inputs = new ParameterDetailsCollection();
            this.Output = new ParameterDetails();
            this.Outputs = new ParameterDetailsCollection();
            this.Variables = new VariableDetailsCollection();
            this.Outcomes = new OutcomeCollection();
            this.BusinessData = new Agility.Sdk.Model.Variables.BusinessDataVariableCollection();

        }
        
        [XmlElement("inputs", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "Inputs", Order = 1, IsRequired = false)]
        public ParameterDetailsCollection Inputs { get; set; }

        [XmlElement("output", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "Output", Order = 2, IsRequired = false)]
        public ParameterDetails Output { get; set; }

        [XmlElement("outputs", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "Outputs", Order = 3, IsRequired = false)]
        public ParameterDetailsCollection Outputs { get; set; }

        [XmlElement("variables", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "Variables", Order = 4, IsRequired = false)]
        public VariableDetailsCollection Variables { get; set; }


        [XmlElement("outcomes", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "Outcomes", Order = 5, IsRequired = false)]
        public OutcomeCollection Outcomes { get; set; }

        /// <summary>
        /// The contract name here is lowercase "defaultoutcome", unlike the other members. The
        /// XmlElement takes the property name because no element name is given.
        /// </summary>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "defaultoutcome", Order = 6, IsRequired = false)]
        public object DefaultOutcome { get; set; }

        /// <summary>
        /// Serialized as an XML array whose item attribute has IsNullable false, so null items are
        /// left out rather than written with xsi:nil.
        /// </summary>
        [XmlArray("businessrulecalculations", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        [DataMember(Name = "BusinessRuleCalculations", Order = 7, IsRequired = false)]
        public BusinessRuleCalculationCollection BusinessRuleCalculations { get; set; } 

        [XmlArray("businessdata", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        
        [DataMember(Name = "BusinessData", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Variables.BusinessDataVariableCollection BusinessData { get; set; }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
        /// <summary>
        /// Null SDK members are skipped, so the matching core members keep whatever the new core
        /// object starts with.
        /// </summary>
        public DalsaTix.Core.Model.BusinessRules.BusinessRuleData ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.BusinessRules.BusinessRuleData();

            if (this.Inputs != null)
            {

                // Inputs, Outputs, Variables, Outcomes and BusinessData are each converted as a
                // whole collection. Their items are then appended one by one to the collections
                // the new core object exposes.
                foreach (DalsaTix.Core.Model.BusinessRules.ParameterDetails item in this.Inputs.ConvertToCoreModel())
                    result.Inputs.Add(item);


            }

            if (this.Output != null)
            {
                result.Output = this.Output.ConvertToCoreModel();
            }

            if (this.Outputs != null)
            {

                foreach (DalsaTix.Core.Model.BusinessRules.ParameterDetails item in this.Outputs.ConvertToCoreModel())
                    result.Outputs.Add(item);


            }

            if (this.Variables != null)
            {

                foreach (DalsaTix.Core.Model.BusinessRules.VariableDetails item in this.Variables.ConvertToCoreModel())
                    result.Variables.Add(item);


            }


            if (this.Outcomes != null)
            {

                foreach (DalsaTix.Core.Model.BusinessRules.Outcome item in this.Outcomes.ConvertToCoreModel())
                    result.Outcomes.Add(item);


            }

            if (this.BusinessRuleCalculations != null)
            {
                // The calculations use the generic ConvertToCoreModel overload, whose returned
                // core collection replaces result.BusinessRuleCalculations outright instead of
                // being appended to.
                result.BusinessRuleCalculations = this.BusinessRuleCalculations.ConvertToCoreModel<DalsaTix.Core.Model.BusinessRules.BusinessRuleCalculationCollection>();
            }

            // A null DefaultOutcome leaves the core default in place; otherwise the same object
            // reference is passed on.
            if (this.DefaultOutcome != null)
            {
                result.DefaultOutcome = this.DefaultOutcome;
            }

            if (this.BusinessData != null)
            {

                foreach (DalsaTix.Core.Model.Variables.BusinessDataVariable item in this.BusinessData.ConvertToCoreModel())
                    result.BusinessData.Add(item);


            }

            return result;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.BusinessRuleData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Each block converts into the SDK's existing member, and a null core member leaves
            // that member as it was. For example, an SDK object built by the constructor keeps its
            // empty Inputs when the core Inputs is null.
            if (coreModelObject.Inputs != null)
            {
                this.Inputs.ConvertFromCoreModel(coreModelObject.Inputs);
            }

            if (coreModelObject.Output != null)
            {
                this.Output.ConvertFromCoreModel(coreModelObject.Output);
            }

            if (coreModelObject.Outputs != null)
            {
                this.Outputs.ConvertFromCoreModel(coreModelObject.Outputs);
            }

            if (coreModelObject.Variables != null)
            {
                this.Variables.ConvertFromCoreModel(coreModelObject.Variables);
            }

            if (coreModelObject.Outcomes != null)
            {
                this.Outcomes.ConvertFromCoreModel(coreModelObject.Outcomes);
            }

            if (coreModelObject.DefaultOutcome != null)
            {
                this.DefaultOutcome = coreModelObject.DefaultOutcome;
            }

            if (coreModelObject.BusinessData != null)
            {
                this.BusinessData.ConvertFromCoreModel(coreModelObject.BusinessData);
            }
        }
    }
}
