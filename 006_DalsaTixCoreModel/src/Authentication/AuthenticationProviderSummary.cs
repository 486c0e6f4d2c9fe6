namespace DalsaTix.Core.Model.Authentication {
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.Serialization;
  using DalsaTix.Core.Model.Enumerations;

  /// <summary>
  /// This class is used for storing authentication provider summary info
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
  ///public AuthenticationProviderSummary GetAuthenticationProviderSummary()
  ///     {
  ///     AuthenticationProviderSummary authenticationProviderSummary= new AuthenticationProviderSummary();
  ///     //Logic to fill provider summary goes here
  ///     return authenticationProviderSummary;
  ///     }
  /// </code>
  /// </example>
  [DataContract]
  public class AuthenticationProviderSummary {
    #region Private Variables

    /// <summary>
    /// The identity starts as a fresh instance, so ToString can read Identity.Id and Name on a
    /// newly built summary without a null check.
    /// </summary>
    private AuthenticationProviderIdentity identity = new AuthenticationProviderIdentity();
    private SAMLBindingType bindingType;
    #endregion

    #region Constructors

    public AuthenticationProviderSummary() {
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Gets or sets Identity Property used for getting the identity of the given authentication provider
    /// </summary>
    [DataMember]
    public AuthenticationProviderIdentity Identity {
      get { return identity; }
      set { identity = value; }
    }

    /// <summary>
    ///  Gets or sets BindingType Property used for getting the binding type of the given authentication provider
    /// </summary>
    [DataMember]
    public SAMLBindingType BindingType {
      get { return bindingType; }
      set { bindingType = value; }
    }
    #endregion

    /// <summary>
    /// Overwritten the ToString() method and defined the logic
    /// </summary>
    /// <returns>string</returns>
    public override string ToString() {
      // The invariant culture keeps the text the same on every server locale, for example "Id:7,
      // Name:Idp, BindingType:Post".
      return string.Format(System.Globalization.CultureInfo.InvariantCulture,
          "Id:{0}, Name:{1}, BindingType:{2}",
        Identity.Id, Identity.Name,
        BindingType
      );
    }

    #region Private Methods

    private void Initialize() {
    }

    /// <summary>
    /// This hook is empty, so serialization writes the members as they are.
    /// </summary>
    [OnSerializing]
    private void OnSerializing(StreamingContext context) { }

    /// <summary>
    /// The data contract serializer does not run constructors or field initializers. Initialize is
    /// the place for defaults that must also hold after deserialization, and it is empty for now.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context) {
      Initialize();
    }
    #endregion
  }
}
