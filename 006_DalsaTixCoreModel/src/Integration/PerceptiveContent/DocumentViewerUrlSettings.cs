using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    [DataContract]
    public class DocumentViewerUrlSettings
    {
        [DataMember]
        public string URL { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string ViewId { get; set; }

        [DataMember]
        public string SessionHash { get; set; }
    }
}
