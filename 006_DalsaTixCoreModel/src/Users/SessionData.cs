using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Users
{
    /// <summary>
    /// What a validated session tells about its caller: the resource it belongs to and how that
    /// resource logged on.
    /// </summary>
    [DataContract]
    public class SessionData
    {
        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }

        [DataMember]
        public LogOnProtocol LogOnProtocol { get; set; }
    }
}
