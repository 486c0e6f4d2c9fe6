/*
 * Serializable collection of Member items; it takes its core-model conversion from BaseCollection
 * through the Member and Core.Member type pair.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.DotNet
{
    using Core = DalsaTix.Core.Model.DotNet;
    [CollectionDataContract(Name = "MemberCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
   
    public class MemberCollection : BaseCollection<Member, Core.Member>
    {
        public MemberCollection() { }
    }
}
