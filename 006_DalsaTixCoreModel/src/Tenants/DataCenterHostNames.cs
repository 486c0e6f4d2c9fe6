using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    /// <summary>
    /// The host names of a data center's live and development environments.
    /// </summary>
    [DataContract]
    public class DataCenterHostNames
    {
        [DataMember]
        public string LiveHostName { get; set; }

        [DataMember]
        public string DevHostName { get; set; }
    }
}
