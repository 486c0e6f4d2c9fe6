/*
 * Serializable list of business-rule validator inputs; its generic base is given both the SDK and
 * the core input types for conversion.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Validation
{
    [ CollectionDataContractAttribute( Name="BusinessRuleValidatorInputCollection" , Namespace="http://www.galtarix.com/agility/services/sdk" ) ]
    public class BusinessRuleValidatorInputCollection : Agility.Sdk.Model.BaseCollection< global::Agility.Sdk.Model.Capture.Validation.BusinessRuleValidatorInput, global::DalsaTix.Core.Model.Capture.Validation.BusinessRuleValidatorInput>
    {
    }
}
