namespace DalsaTix.Core.Model.Authentication {
  using System.Runtime.Serialization;
  using System.Security.Cryptography;
  using System.Security.Cryptography.X509Certificates;
  using DalsaTix.Core.Model.Assets;
  using DalsaTix.Core.Model.Enumerations;
  using DalsaTix.Common.Security;

  /// <summary>
  /// This class is used for storing the signature settings.
  /// </summary>
  /// <remarks>
  /// Service Contract(IServiceInterface) should know all the types which are used in this class.
  /// These belong to Model component,so make sure the ServiceContracts gets these KnownTypes
  /// by specifying the attribute [ServiceKnownType("Method name",typeof(CoreServerModelAssemblyInfo))]
  /// Developer should take care while specifying the method which has known types
  /// Because this KnownType mechanism will work only at server side but not at client side
  /// </remarks>
  /// <example>
  /// <code>
  /// <![CDATA[
  /// public SignatureSettings GetSignaturesettings()
  /// {
  /// SignatureSettings signaturesetting = new SignatureSettings();
  /// //Logic to fill SignatureSetting goes here
  /// return signaturesetting;
  /// }
  /// ]]>
  /// </code>
  /// </example>
  [DataContract]
  public class SignatureSettings {

    #region Constructors

    /// <summary>
    /// New settings point at a SignatureCertificate asset. Its Id is the salt used to encrypt and
    /// decrypt the password.
    /// </summary>
    public SignatureSettings() {
      this.CertificateAsset = new AssetIdentity();
      this.CertificateAsset.AssetType = AssetType.SignatureCertificate;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Define the signature certificate asset
    /// </summary>
    [DataMember]
    public AssetIdentity CertificateAsset { get; set; }

    /// <summary>
    /// Define the signature certificate
    /// </summary>
    [DataMember]
    public byte[] Certificate { get; set; }

    /// <summary>
    /// Define the signature certificate change or not
    /// </summary>
    [DataMember]
    public bool CertificateChanged { get; set; }

    /// <summary>
    /// Define the signature certifcate password
    /// </summary>
    [DataMember]
    public string CertificatePassword { get; set; }

    /// <summary>
    /// Define the signature certificate password change or not
    /// </summary>
    [DataMember]
    public bool PasswordChanged { get; set; }

    /// <summary>
    /// Define the signature algorithm type
    /// </summary>
    [DataMember]
    public DigitalSignatureAlgorithm SigningAlgorithm { get; set; }
    #endregion

    /// <summary>
    /// This method encrypts signature certificate password
    /// </summary>
    /// <param name="securityKey">security key</param>
    /// <returns>encrypted certificate password</returns>
    public string EncryptCertificatePassword(string securityKey) {
      // The asset id is the salt, so it must be set before encrypting and stay the same
      // afterwards. The private decrypt method depends on it.
      return PasswordEncryption.EncryptPassword(this.CertificatePassword, this.CertificateAsset.Id, securityKey);
    }
    /// <summary>
    /// This method computes the signature
    /// </summary>
    /// <param name="input">content to sign</param>
    /// <returns>signature</returns>
    public byte[] ComputeSignature(byte[] input) {
      // The stored password is decrypted with the asset id as salt and the global key before the
      // certificate can be opened.
      string certPassword = this.DecryptCertificatePassword();
      byte[] signature = null;
      using (X509Certificate2 cert2 = new X509Certificate2(this.Certificate, certPassword)) {
        // The signing algorithm chooses both the key family and the hash, so the certificate's
        // private key must be of that family.
        DigitalSignatureKeyType keyType = Enums.GetDigitalSignatureKeyType(this.SigningAlgorithm);

        switch (keyType) {
          case DigitalSignatureKeyType.Rsa:
            using (RSA rsa = cert2.GetRSAPrivateKey()) {
              // RSA signatures use PKCS#1 v1.5 padding. The verifier must expect the same padding.
              signature = rsa.SignData(input, Enums.GetHashAlgorithmName(this.SigningAlgorithm), System.Security.Cryptography.RSASignaturePadding.Pkcs1);
            }
            break;
          case DigitalSignatureKeyType.Dsa:
            // GetDSAPrivateKey returns null when the certificate has no DSA private key, and
            // calling SignData on it would then throw. The same holds for the ECDsa branch.
            using (DSA dsa = cert2.GetDSAPrivateKey()) {
              signature = dsa.SignData(input, Enums.GetHashAlgorithmName(this.SigningAlgorithm));
            }
            break;
          case DigitalSignatureKeyType.ECDsa:
            using (ECDsa ecdsa = cert2.GetECDsaPrivateKey()) {
              signature = ecdsa.SignData(input, Enums.GetHashAlgorithmName(this.SigningAlgorithm));
            }
            break;
        }
      }

      // This stays null when the key type matches none of the cases above.
      return signature;
    }

    /// <summary>
    /// This method decryptes signature certifcate password
    /// </summary>
    /// <returns>decrypted certificate password</returns>
    private string DecryptCertificatePassword() {
      return PasswordEncryption.DecryptPassword(this.CertificatePassword, this.CertificateAsset.Id, GlobalSettings.SecurityKey);
    }
  }
}
