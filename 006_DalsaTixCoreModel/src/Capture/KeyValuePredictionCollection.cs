using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// A collection of Key value learning pair for OCR recognized words.
    /// </summary>
    [CollectionDataContract]
    public class KeyValuePredictionCollection : BaseCollection<KeyValuePrediction>
    {
    }
}
