/*
 * Typed list of ComplexVarColumnMapping items that serializes under the shared model namespace,
 * with each element named ComplexVarColumnMapping for both the data-contract and XML serializers.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Variables
{
    [XmlInclude(typeof(ComplexVarColumnMapping))]
    [CollectionDataContract(Namespace = Constants.Namespace, ItemName = "ComplexVarColumnMapping")]
    [KnownType(typeof(ComplexVarColumnMapping))]
    public class ComplexVarColumnMappingCollection : BaseCollection<ComplexVarColumnMapping>
    {
        public ComplexVarColumnMappingCollection()
        {
            //cnstr needed fr vsp facade to work - empty initialization
        }
    }
}
