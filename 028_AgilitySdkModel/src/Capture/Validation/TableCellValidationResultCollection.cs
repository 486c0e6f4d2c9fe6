/*
 * Serializable list of table cell validation results; its generic base is given both the SDK and
 * the core cell types for conversion.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Validation
{
    [ CollectionDataContractAttribute( Name="TableCellValidationResultCollection" , Namespace="http://www.galtarix.com/agility/services/sdk" ) ]
    public class TableCellValidationResultCollection : Agility.Sdk.Model.BaseCollection< global::Agility.Sdk.Model.Capture.Validation.TableCellValidationResult, global::DalsaTix.Core.Model.Capture.Validation.TableCellValidationResult>
    {
    }
}
