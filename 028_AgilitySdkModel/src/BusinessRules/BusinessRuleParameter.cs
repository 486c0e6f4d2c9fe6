/*
 * Carries a business rule parameter's kind, name, type code and value as a WCF data contract and
 * converts it to and from the core model. BusinessRuleParameterType is stored as a short and
 * mapped onto the core enumeration in each direction.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    [DataContract(Name = "BusinessRuleParameter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleParameter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.BusinessRuleParameter>
    { 
        [DataMember(Name = "BusinessRuleParameterType", Order = 1, IsRequired = false)]
        public short BusinessRuleParameterType { get; set; }
        
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "ParameterType", Order = 3, IsRequired = false)]
        public short ParameterType { get; set; }

        [DataMember(Name = "Value", Order = 4, IsRequired = false)]
        public object Value { get; set; }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.BusinessRules.BusinessRuleParameter ConvertToCoreModel()
        {
            // Value is passed by reference. The short BusinessRuleParameterType is cast to the
            // core enumeration without a range check, so any number lands in the enum unchanged.
            return new DalsaTix.Core.Model.BusinessRules.BusinessRuleParameter()
            {
                BusinessRuleParameterType = (DalsaTix.Core.Model.Enumerations.BusinessRuleParameterType)this.BusinessRuleParameterType,

                Name = this.Name,

                ParameterType = this.ParameterType,

                Value = this.Value

            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.BusinessRuleParameter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Casting the enum through int to short keeps values within short range exactly but
            // wraps larger ones in an unchecked context; for example, 70000 becomes 4464.
            BusinessRuleParameterType = (short)(int)coreModelObject.BusinessRuleParameterType;

            Name = coreModelObject.Name;

            Value = coreModelObject.Value;
            
            ParameterType = coreModelObject.ParameterType;
        }
    }
}
