/*
 * Typed list of ComplexVariableValueRow items that serializes under the shared model namespace,
 * with each element named ComplexVariableValueRow for both the data-contract and XML serializers.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Variables
{
    [XmlInclude(typeof(ComplexVariableValueRow))]
    [CollectionDataContract(Namespace = Constants.Namespace, ItemName = "ComplexVariableValueRow")]
    [KnownType(typeof(ComplexVariableValueRow))]
    public class ComplexVariableValueRowCollection : BaseCollection<ComplexVariableValueRow>
    {
        public ComplexVariableValueRowCollection()
        {
            //cnstr needed fr vsp facade to work - empty initialization
        }
    }
}
