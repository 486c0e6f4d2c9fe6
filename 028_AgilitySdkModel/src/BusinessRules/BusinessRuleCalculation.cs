/*
 * Holds one rule calculation: its element list, variable name, description and source. It is
 * serialized both as a data contract and through XmlSerializer, where the variable name and
 * description become attributes and the elements and source become child elements. Conversion to
 * and from the core model delegates the element list to the collection's own conversion and copies
 * the strings directly.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Represents BusinessRuleCalculation Model
    /// </summary>
    [DataContract(Name = "BusinessRuleCalculation", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [XmlRoot("businessrulecalculation")]
    public class BusinessRuleCalculation : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.BusinessRuleCalculation>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BusinessRuleCalculation"/> class.
        /// </summary>
        public BusinessRuleCalculation()
        {
            // The collection is created up front because ConvertFromCoreModel fills it in place
            // instead of assigning a new one.
            this.CalculationElements = new BusinessRuleCalculationElementCollection();
        }

        /// <summary>
        /// Gets or sets CalculationElements
        /// </summary>
        [DataMember(Name = "CalculationElements", Order = 1, IsRequired = false)]
        [XmlElement("businessrulecalculationelement", Form = XmlSchemaForm.Unqualified)]
        public BusinessRuleCalculationElementCollection CalculationElements { get; set; }

        /// <summary>
        /// Gets or sets VariableName
        /// </summary>
        [DataMember(Name = "VariableName", Order = 2, IsRequired = false)]
        [XmlAttribute("variablename", Form = XmlSchemaForm.Unqualified)]
        public string VariableName { get; set; }

        /// <summary>
        /// Gets or sets Description
        /// </summary>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        [XmlAttribute("description", Form = XmlSchemaForm.Unqualified)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets Source
        /// </summary>
        [DataMember(Name = "Source", Order = 4, IsRequired = false)]
        [XmlElement("source", Form = XmlSchemaForm.Unqualified)]
        public string Source { get; set; }

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <inheritdoc/>
        public DalsaTix.Core.Model.BusinessRules.BusinessRuleCalculation ConvertToCoreModel()
        {
            // The elements are appended to the list the core object already holds rather than
            // assigned, so the result keeps that list instance and the enumeration order of the
            // converted elements.
            DalsaTix.Core.Model.BusinessRules.BusinessRuleCalculation result = new DalsaTix.Core.Model.BusinessRules.BusinessRuleCalculation();
            if (this.CalculationElements != null)
            {
                foreach (DalsaTix.Core.Model.BusinessRules.BusinessRuleCalculationElement coreElement in this.CalculationElements.ConvertToCoreModel())
                {
                    result.CalculationElements.Add(coreElement);
                }
            }

            // The strings are copied as references, and nulls stay null.
            result.Description = this.Description;
            result.Source = this.Source;
            result.VariableName = this.VariableName;

            return result;
        }

        /// <inheritdoc/>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.BusinessRuleCalculation coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core list leaves the SDK elements untouched, so they keep whatever this
            // instance already held.
            if (coreModelObject.CalculationElements != null)
            {
                this.CalculationElements.ConvertFromCoreModel(coreModelObject.CalculationElements);
            }

            // Description, source and variable name are copied last and overwrite any values
            // already set.
            this.Description = coreModelObject.Description;
            this.Source = coreModelObject.Source;
            this.VariableName = coreModelObject.VariableName;
        }
    }
}
