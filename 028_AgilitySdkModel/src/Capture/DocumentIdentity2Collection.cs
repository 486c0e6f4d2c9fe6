using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Wrapper around a collection of DocumentIdentity2
    /// </summary>
    [CollectionDataContract(
        Name = "DocumentIdentity2Collection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentIdentity2Collection : BaseCollection<DocumentIdentity2, DalsaTix.Core.Model.Capture.DocumentIdentity>
    {       
    }
}
