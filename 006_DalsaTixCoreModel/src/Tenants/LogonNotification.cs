/*
 * Holds a serializable notice with a title, a description and a flag for showing it to all
 * tenants. The constructor sets both strings to empty and leaves the flag false.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContractAttribute]
    public class LogonNotification
    {
        public LogonNotification()
        {
            this.Initialize();
        }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool DisplayForAllTenants { get; set; }

        private void Initialize()
        {
            this.Title = string.Empty;
            this.Description = string.Empty;
        }
    }
}
