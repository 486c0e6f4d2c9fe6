namespace Agility.Sdk.Model.DocumentSet
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.DocumentSet.DocumentSetDocTypeFieldCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "DocumentSetDocTypeFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentSetDocTypeFieldCollection : BaseCollection<Agility.Sdk.Model.DocumentSet.DocumentSetDocTypeField, DalsaTix.Core.Model.DocumentSet.DocumentSetDocTypeField>
    {
    }
}
