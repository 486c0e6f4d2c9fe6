namespace DalsaTix.Core.Model.Authentication {
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.Serialization;
  using System.Security.Cryptography;
  using System.Security.Cryptography.X509Certificates;
  using DalsaTix.Common.Security;
  using DalsaTix.Core.Model.Assets;
  using DalsaTix.Core.Model.Enumerations;

  /// <summary>
  /// This class is used for storing decryption settings for SAML response.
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
  /// public ResponseDecryptionSettings Getdecryptionessettings()
  /// {
  /// ResponseDecryptionSettings responsedecryptionessettings =new ResponseDecryptionSettings();
  /// //Logic to fill ResponseDecryptionSettings goes here
  /// return responsedecryptionessettings;
  /// }
  /// ]]>
  /// </code>
  /// </example>
  [DataContract]
  public class ResponseDecryptionSettings {

    #region Constructors

    /// <summary>
    /// Each new setting points at an asset of type Certificate. Its Id is also the salt for the
    /// password, so changing the asset changes which salt decrypts it.
    /// </summary>
    public ResponseDecryptionSettings() {
      this.CertificateAsset = new AssetIdentity();
      this.CertificateAsset.AssetType = AssetType.Certificate;
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Define the encryption certificate asset
    /// </summary>
    [DataMember]
    public AssetIdentity CertificateAsset { get; set; }

    /// <summary>
    /// Define the encryption certificate binary
    /// </summary>
    [DataMember]
    [SuppressMessage("Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Justification for suppressing the warning")]
    public byte[] Certificate { get; set; }

    /// <summary>
    /// Define the encryption certificate chage or not
    /// </summary>
    [DataMember]
    public bool CertificateChanged { get; set; }

    /// <summary>
    /// Define the encryption certifcate password
    /// </summary>
    [DataMember]
    public string CertificatePassword { get; set; }

    /// <summary>
    /// Define the encryption certificate password chage or not
    /// </summary>
    [DataMember]
    public bool PasswordChanged { get; set; }
    #endregion

    #region Public Methods
    /// <summary>
    /// This method encrypts encryption certifcate password
    /// </summary>
    /// <param name="securityKey">security key</param>
    /// <returns>encrypted certificate password</returns>
    public string EncryptCertificatePassword(string securityKey) {
      // The asset id is the salt, so the asset id must be set before encrypting and must stay the
      // same for decryption to work.
      return PasswordEncryption.EncryptPassword(this.CertificatePassword, this.CertificateAsset.Id, securityKey);
    }

    /// <summary>
    /// This method decryptes encryption certifcate password
    /// </summary>
    /// <returns>decrypted certificate password</returns>
    public string DecryptCertificatePassword() {
      // CertificatePassword must already hold the encrypted form here. The key is always
      // GlobalSettings.SecurityKey, whatever key was used to encrypt.
      return PasswordEncryption.DecryptPassword (this.CertificatePassword, this.CertificateAsset.Id, GlobalSettings.SecurityKey);
    }
    #endregion

    /// <summary>
    /// This method get the encryption certificate rsa key
    /// </summary>
    /// <returns>RSA key</returns>
    public RSA GetCertificateData() {
      RSA rsa = null;
      string certPassword = DecryptCertificatePassword();
      // The certificate object is disposed when this block ends. The returned RSA key is used
      // after that point, and the caller owns it and must dispose it.
      using (X509Certificate2 cert2 = new X509Certificate2(this.Certificate, certPassword)) {
        // This returns null when the certificate has no RSA private key, and the method then
        // returns null.
        rsa =  cert2.GetRSAPrivateKey();
      }

      return rsa;
    }
  }
}
