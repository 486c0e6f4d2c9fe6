/*
 * Serializable certificate summary whose constructor pre-creates the issuer and subject
 * organization objects, while the dates and fingerprint strings start at their defaults.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
  [DataContract]
  public class CertificateSummary
  {
    public CertificateSummary()
    {
      Initialize();
    }

    /// <summary>
    /// Only the constructor calls this, and DataContractSerializer does not run constructors, so a
    /// deserialized payload without either organization leaves it null.
    /// </summary>
    private void Initialize()
    {
      IssuedBy = new CertificateOrganization();
      IssuedTo = new CertificateOrganization();
    }

    [DataMember]
    public CertificateOrganization IssuedTo { get; set; }

    [DataMember]
    public CertificateOrganization IssuedBy { get; set; }

    [DataMember]
    public DateTime IssuedOn { get; set; }

    [DataMember]
    public DateTime ExpiresOn { get; set; }

    [DataMember]
    public string CertificateSHA256Fingerprint { get; set; }

    [DataMember]
    public string PublicKeySHA256Fingerprint { get; set; }
  }
}
