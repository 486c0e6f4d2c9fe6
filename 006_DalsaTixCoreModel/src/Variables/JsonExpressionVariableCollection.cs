/*
 * Typed list of JsonExpressionVariable items that serializes under the shared model namespace,
 * with each element named JsonExpressionVariable for both the data-contract and XML serializers.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Variables
{
    [XmlInclude(typeof(JsonExpressionVariable))]
    [CollectionDataContract(Namespace = Constants.Namespace, ItemName = "JsonExpressionVariable")]
    [KnownType(typeof(JsonExpressionVariable))]
    public class JsonExpressionVariableCollection : BaseCollection<JsonExpressionVariable>
    {
        public JsonExpressionVariableCollection()
        {
            //cnstr needed fr vsp facade to work - empty initialization
        }
    }
}
