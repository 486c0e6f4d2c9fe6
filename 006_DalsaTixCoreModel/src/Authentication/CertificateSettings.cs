namespace DalsaTix.Core.Model.Authentication {
  using System.Runtime.Serialization;
  using System.Security.Cryptography.X509Certificates;
  using DalsaTix.Common.ErrorHandling;
  using DalsaTix.Common.Security;

  /// <summary>
  /// This class is used for storing SAML certificate settings.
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
  /// public CertificateSettings GetCertificatesettings()
  /// {
  /// CertificateSettings certificatesetting = new CertificateSettings();
  /// //Logic to fill CertificateSetting goes here
  /// return certificatesetting;
  /// }
  /// ]]>
  /// </code>
  /// </example>
  [DataContract]
  public class CertificateSettings {
    
    #region Constructors

    public CertificateSettings() { }
    #endregion

    #region Public Properties

    /// <summary>
    /// Define the base64 encoded string of the signature validation certificate
    /// </summary>
    [DataMember]
    public string Base64CertificateString { get; set; }

    /// <summary>
    /// Define the signature validation certificate
    /// </summary>
    [DataMember]
    public byte[] Certificate { get; set; }

    /// <summary>
    /// Define the signature validation certificate chage or not
    /// </summary>
    [DataMember]
    public bool CertificateChanged { get; set; }

    /// <summary>
    /// Define the signature validation certifcate password
    /// </summary>
    [DataMember]
    public string CertificatePassword { get; set; }

    /// <summary>
    /// Define the signature validation certifcate password chage or not
    /// </summary>
    [DataMember]
    public bool PasswordChanged { get; set; }
    #endregion

    #region Public Methods

    /// <summary>
    /// This method encrypts signature validation certifcate password
    /// </summary>
    /// <param name="securityKey">security key</param>
    /// <param name="saltId">saltId</param>
    /// <returns>encrypted certificate password</returns>
    public string EncryptCertificatePassword(string securityKey , string saltId) {
      // The salt comes from the caller here, while the other settings classes use the certificate
      // asset id. Decrypting must use the same salt and key, or the password will not round-trip.
      return PasswordEncryption.EncryptPassword(this.CertificatePassword, saltId, securityKey);
    }

    /// <summary>
    /// This method validates signature validation certifcate password
    /// </summary>
    public void ValidateSignatureCertificate() {
      // The certificate is loaded only to prove that the password opens it, and it is disposed at
      // once. Success means no exception.
      try {
        using (X509Certificate2 cert2 = new X509Certificate2(this.Certificate, this.CertificatePassword)) {
        }
      } catch (System.Security.Cryptography.CryptographicException ex) {
        // A wrong password, or bytes that are not a certificate, surface as a
        // CryptographicException. This becomes the user-facing InvalidCertificatePassword error.
        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidCertificatePassword, ex);
      }
    }

    /// <summary>
    /// This method decryptes signature validation certifcate password
    /// </summary>
    /// <returns>decrypted certificate password</returns>
    public string DecryptCertificatePassword(string saltId) {
      // Decryption always uses GlobalSettings.SecurityKey, so a password encrypted with another
      // key passed to EncryptCertificatePassword cannot be read back here.
      return PasswordEncryption.DecryptPassword(this.CertificatePassword, saltId, GlobalSettings.SecurityKey);
    }
    #endregion
  }
}
