/*
 * Typed list of ComplexVarColumn items that serializes under the shared model namespace, writing
 * each element as a ComplexVarColumn entry for data-contract and XML serializers.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Variables
{
    [XmlInclude(typeof(ComplexVarColumn))]
    [CollectionDataContract(Namespace = Constants.Namespace, ItemName = "ComplexVarColumn")]
    [KnownType(typeof(ComplexVarColumn))]
    public class ComplexVarColumnCollection : BaseCollection<ComplexVarColumn>
    {
        public ComplexVarColumnCollection()
        {
            //cnstr needed fr vsp facade to work - empty initialization
        }
    }
}
