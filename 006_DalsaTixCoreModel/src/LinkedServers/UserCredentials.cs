/*
 * Data contract carrying a user name, a password and a Boolean AuthenticateAgainstWindows flag as
 * public read-write members.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.LinkedServers
{
    [DataContract]
    public class UserCredentials
    {
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public bool AuthenticateAgainstWindows { get; set; }
    }
}
