/*
 * Typed collection of FieldAttribute items that BaseCollection pairs with the core FieldAttribute,
 * serialized under the FieldAttributeCollection contract name.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Capture;
using CoreInterface = DalsaTix.Core.Model.Capture;

namespace Agility.Sdk.Model.Capture
{
    [CollectionDataContract(Name = "FieldAttributeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldAttributeCollection : BaseCollection<FieldAttribute, DalsaTix.Core.Model.Capture.FieldAttribute>
    {
        public FieldAttributeCollection()
        {
        }
    }
}
