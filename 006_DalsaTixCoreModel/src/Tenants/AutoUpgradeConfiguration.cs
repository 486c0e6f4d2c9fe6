using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Tenants
{
    /// <summary>
    /// There is no OnDeserializing hook. Under DataContractSerializer, a member missing from the
    /// payload reads back as null, not as an empty string.
    /// </summary>
    [DataContract]
    public class AutoUpgradeConfiguration
    {
        public AutoUpgradeConfiguration()
        {
            Initialize();
        }

        //The Username to use for authenticating to the upgrade file server.
        [DataMember]
        public string UserName { get; set; }

        // The Password to use for authenticating to the upgrade file server.
        [DataMember]
        public string Password { get; set; }

        //The full path to the setup.
        [DataMember]
        public string SetupPath { get; set; }

        //Indicates whether a secured connection is to be used.
        [DataMember]
        public bool IsSecuredConnection { get; set; }

        // flag to perform auto upgrade without any UI prompts
        [DataMember]
        public bool IsSilentUpgrade { get; set; }

        private void Initialize()
        {
            UserName = string.Empty;
            Password = string.Empty;
            SetupPath = string.Empty;
            IsSecuredConnection = false;
            IsSilentUpgrade = false;
        }
    }
}
