/*
 * Holds one piece of string data together with a name and the name of the environment it belongs
 * to.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class TenantMiscEnvData
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string EnvironmentName { get; set; }

        [DataMember]
        public string Data { get; set; }
    }
}
