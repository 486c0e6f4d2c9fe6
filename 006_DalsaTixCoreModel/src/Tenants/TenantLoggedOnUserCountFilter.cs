/*
 * Filters logged-on user counts by tenant code, deployment name, environment name, time interval
 * and data center. All five members are null after construction.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class TenantLoggedOnUserCountFilter
    {
        public TenantLoggedOnUserCountFilter()
        {
            this.Initialize();
        }

        [DataMember]
        public string TenantCode { get; set; }

        [DataMember]
        public string DeploymentName { get; set; }

        [DataMember]
        public string EnvironmentName { get; set; }

        [DataMember]
        public TimePeriod Interval { get; set; }

        [DataMember]
        public DataCenterIdentity DataCenter { get; set; }

        private void Initialize()
        {
            // Interval is already null by default. The string members and DataCenter are likewise
            // left null.
            this.Interval = null;
        }
    }
}
