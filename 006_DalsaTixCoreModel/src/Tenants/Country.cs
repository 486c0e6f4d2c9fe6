using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    /// <summary>
    /// A country a tenant can be registered in: its region code and display name.
    /// </summary>
    [DataContract]
    public class Country
    {
        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
