/*
 * Data contract for checking in a document: the document's id and the comments that go with it.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    [DataContract]
    public class CheckinDocumentInput
    {
        [DataMember]
        public string DocumentId { get; set; }

        [DataMember]
        public string Comments { get; set; }
    }
}
