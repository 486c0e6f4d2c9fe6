namespace DalsaTix.Core.Model.Authentication {
  using System.Runtime.Serialization;

  /// <summary>
  /// This class is used for storing decryption settings.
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
  /// public ResponseDecryption GetResponsedecryption()
  /// {
  /// ResponseDecryption responsedecryption = new ResponseDecryption();
  /// //Logic to fill ResponseDecryption goes here
  /// return responsedecryption;
  /// }
  /// ]]>
  /// </code>
  /// </example>
  [DataContract]
  public class ResponseDecryption {

    #region Constructors

    /// <summary>
    /// The collection is created here for new objects only. Deserialization skips constructors, so
    /// a message that omits the member leaves AssertionDecryptionSettings null.
    /// </summary>
    public ResponseDecryption() {
      this.AssertionDecryptionSettings = new ResponseDecryptionSettingsCollection();
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Define the decryption settings collection for the SAMLResponse
    /// </summary>
    [DataMember]
    public ResponseDecryptionSettingsCollection AssertionDecryptionSettings { get; set; }
    #endregion
  }
}
