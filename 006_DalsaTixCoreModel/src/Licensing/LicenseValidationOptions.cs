/*
 * Data contract with two flags choosing whether license validation checks expiry and resources;
 * both start false.
 */
using System.Runtime.Serialization;
using Galtarix.SAL.Client;

namespace DalsaTix.Core.Model.Licensing
{
    [DataContract]
    public class LicenseValidationOptions
    {

        public LicenseValidationOptions()
        {
        }

        [DataMember]
        public bool ValidateExpiry { get; set; }

        [DataMember]
        public bool ValidateResources { get; set; }
    }
}
