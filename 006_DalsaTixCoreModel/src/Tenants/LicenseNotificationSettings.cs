/*
 * Carries one email address; Initialize sets nothing, so EmailAddress stays null until assigned.
 */
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class LicenseNotificationSettings
    {
        public LicenseNotificationSettings()
        {
            Initialize();
        }

        [DataMember]
        public string EmailAddress { get; set; }

        private void Initialize()
        {
        }
    }
}
