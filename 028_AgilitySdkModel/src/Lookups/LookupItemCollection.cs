using System.Runtime.Serialization;
using DalsaTix.Core.Model.Entities;

namespace Agility.Sdk.Model.Lookups
{
    /// <summary>
    /// LookupItemCollection
    /// </summary>
    [CollectionDataContract(Name = "LookupItemCollection", Namespace = "http://sdk.example/agility/services/sdk")]
    public class LookupItemCollection : BaseCollection<LookupItem, ChoiceDataSourceEntity>
    {

        /// <summary>
        /// ctor
        /// </summary>
        public LookupItemCollection()
        {
        }
    }
}
