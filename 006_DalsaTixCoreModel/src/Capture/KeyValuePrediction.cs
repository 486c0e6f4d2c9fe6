using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// A Key value learning pair for OCR recognized words.
    /// </summary>
    [DataContract]
    public class KeyValuePrediction
    {
        /// <summary>
        /// Gets or sets the associated key for recognized value.
        /// </summary>
        [DataMember]
        public Word Key { get; set; }

        /// <summary>
        /// Gets or sets the recognized word, that is trying to learn and associate to the key filed.
        /// </summary>
        [DataMember]
        public Word Value { get; set; }
    }
}
