using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.CCM
{
    using Core = DalsaTix.Core.Model.Integration.CCM;

    /// <summary>
    /// Defines a collection of <see cref="CCMDocumentPack"/> objects.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMPackCollection : BaseCollection<CCMDocumentPack, Core.CCMDocumentPack>
    {
    }
}
