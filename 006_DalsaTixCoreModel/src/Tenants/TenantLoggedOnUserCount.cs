/*
 * Carries a series of logged-on user values and a latest count.
 */
namespace DalsaTix.Core.Model.Tenants
{
    using System.Runtime.Serialization;

    [DataContract]
    public class TenantLoggedOnUserCount
    {
        public TenantLoggedOnUserCount()
        {
            // Data contract deserialization skips constructors, so Values may still arrive null.
            Values = new DataValueCollection();
        } 

        [DataMember]
        public DataValueCollection Values { get; set; }

        [DataMember]
        public int LatestCount { get; set; }
    }
}
