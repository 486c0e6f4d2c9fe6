/*
 * Serializable list of field validation results; its generic base is given both the SDK and the
 * core result types for conversion.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Validation
{
    [ CollectionDataContractAttribute( Name="FieldValidationResult2Collection" , Namespace="http://www.galtarix.com/agility/services/sdk" ) ]
    public class FieldValidationResult2Collection : Agility.Sdk.Model.BaseCollection< global::Agility.Sdk.Model.Capture.Validation.FieldValidationResult2, global::DalsaTix.Core.Model.Capture.Validation.FieldValidationResult2>
    {
    }
}
