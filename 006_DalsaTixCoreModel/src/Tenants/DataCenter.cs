/*
 * Holds serializable settings for one data center: identity, live and dev host names, system
 * session id, product version, additional deployments, license settings and production service
 * profile ids. The constructor fills the identity and the three string members, and DeepCopy
 * returns a MemberwiseClone of the instance.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Licensing;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
       MessageId = "DataCenter", Justification = "ok")]
    public class DataCenter 
    {
        #region Constructor
        /// <summary>
        /// Identity and three strings start filled, so they serialize as empty values rather than
        /// null. AdditionalDeployments, ProductVersion, ProductLicenseSettings and both profile ids
        /// stay null until set.
        /// </summary>
        public DataCenter()
        {
            Initialize();
        }
        #endregion

        #region Properties
        [DataMember]
        public DataCenterIdentity Identity { get; set; }

        [DataMember]
        public string LiveHostName { get; set; }

        [DataMember]
        public string DevHostName { get; set; }

        [DataMember]
        public string SystemSessionId { get; set; }

        [DataMember]
        public string ProductVersion { get; set; }

        [DataMember]
        public AdditionalDeploymentCollection AdditionalDeployments { get; set; }

        [DataMember]
        public ProductLicenseSettings ProductLicenseSettings { get; set; }

        [DataMember]
        public string ProdCoreWorkerServiceProfileId { get; set; }
       
        [DataMember]
        public string ProdTransServerServiceProfileId { get; set; }

        public DataCenter DeepCopy
        {
            get
            {
                return (DataCenter)this.MemberwiseClone();
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Runs only from the constructor, because the class has no deserialization hook. A data
        /// contract deserializer therefore does not apply these defaults.
        /// </summary>
        private void Initialize()
        {
            Identity = new DataCenterIdentity();
            this.LiveHostName = string.Empty;
            this.DevHostName = string.Empty;
            this.SystemSessionId = string.Empty;
        }
        #endregion
    }
}
