using DalsaTix.Core.Model.Capture;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// DocumentCollection DataContract.
    /// </summary>
    [CollectionDataContract(Name = "DocumentCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentCollection : BaseCollection<Document, DalsaTix.Core.Model.Capture.RuntimeFieldContainer>
    {
    }
}
