/*
 * Serializable annotation that pairs a target string with a confidence score and implements
 * ILinkedData.
 */
namespace DalsaTix.Core.Model.Nlp
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using DalsaTix.Common;

    /// <summary>
    /// The suppression stops code analysis from flagging the abbreviation Nlp in the class name as
    /// a misspelling.
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Nlp", Justification = "We don't want NLP here")]
    public class NlpAnnotation : ILinkedData
    {
        [DataMember]
        public string Target { get; set; }

        [DataMember]
        public double Confidence { get; set; }
    }
}
