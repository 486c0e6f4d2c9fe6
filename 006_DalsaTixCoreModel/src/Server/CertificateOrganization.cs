using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Utilities;
using Agility.Common.Validation;
using System;

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// Agility Simple JSON serialized object for a certificate organization string.
    /// </summary>
    [DataContract]
    public class CertificateOrganization
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CertificateOrganization() { }

        /// <summary>
        /// The CommonName of the certificate subject organization.
        /// </summary>
        [DataMember]
        public string CommonName { get; set; }

        /// <summary>
        /// The Organization of the certificare subject organization.
        /// </summary>
        [DataMember]
        public string Organization { get; set; }
        
        /// <summary>
        /// The OrganizationalUnit of the certificate subject organization.
        /// </summary>
        [DataMember]
        public string OrganizationalUnit { get; set; }

        public void IntitializeFromString(string certificateOrganizationString)
        {
            ArgumentValidator.ValidateForNotNull("certificateOrganizationString", certificateOrganizationString);

            Array.ForEach(certificateOrganizationString.Split(','), (prop) =>
            {
                string[] data = prop.ToString().Split('=');

                if (data.Length == 2)
                {
                    string propName = data[0].Trim();
                    string propValue = data[1].Trim();

                    switch (propName)
                    {
                        case "CN":
                            this.CommonName = propValue;
                            break;

                        case "O":
                            this.Organization = propValue;
                            break;

                        case "OU":
                            this.OrganizationalUnit = propValue;
                            break;
                    }
                }
            });
        }
    }
}
