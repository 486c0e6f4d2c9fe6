/*
 * Collection of SDK name and value pairs, converted to and from core pairs through BaseCollection.
 */
namespace Agility.Sdk.Model
{
    using System.Runtime.Serialization;

    [CollectionDataContract(Name = "NameValuePairCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class NameValuePairCollection : BaseCollection<NameValuePair, DalsaTix.Core.Model.NameValuePair>
    {
    }
}
