/*
 * Holds a piece of text with a confidence score as a serializable data contract.
 */
namespace DalsaTix.Core.Model.Nlp
{
    using System.Runtime.Serialization;

    [DataContract]
    public class Mention
    {
        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public double Confidence { get; set; }
    }
}
