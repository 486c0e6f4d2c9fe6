/*
 * Data contract holding the PerceptiveContent document id that adding a document returns.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    [DataContract]
    public class AddDocumentResult
    {
        [DataMember]
        public string PerceptiveContentDocumentId { get; set; }
    }
}
