using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    [DataContract]
    public class GetDocumentResult
    {
        [DataMember]
        public DocumentIdentity DocumentData { get; set; }
    }
}
