namespace Agility.Sdk.Model.Rest.Capture
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model;

    /// <summary>
    /// The words of a page's full-text OCR.
    /// </summary>
    [CollectionDataContract(Name = "WordCollection")]
    public class WordCollection : BaseCollection<Word>
    {
    }
}
