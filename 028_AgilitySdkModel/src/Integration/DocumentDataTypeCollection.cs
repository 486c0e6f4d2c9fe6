namespace Agility.Sdk.Model.Integration
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.DocumentDataTypeCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "DocumentDataTypeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentDataTypeCollection : BaseCollection<Agility.Sdk.Model.Integration.DocumentDataType, DalsaTix.Core.Model.Integration.DocumentDataType>
    {
    }
}
