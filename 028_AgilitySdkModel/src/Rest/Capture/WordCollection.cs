namespace Agility.Sdk.Model.Rest.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.WordCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "WordCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WordCollection : BaseCollection<Agility.Sdk.Model.Capture.Word, DalsaTix.Core.Model.Capture.Word>
    {
    }
}
