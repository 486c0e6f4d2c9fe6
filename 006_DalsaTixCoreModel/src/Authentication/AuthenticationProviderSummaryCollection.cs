namespace DalsaTix.Core.Model.Authentication {
  using System.Runtime.Serialization;

  /// <summary>
  /// This class is used for storing a collection of AuthenticationProviderSummary objects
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
  /// public AuthenticationProviderSummaryCollection GetAuthenticationProviderSummaryCollection()
  ///     {
  ///     AuthenticationProviderSummaryCollection authenticationProviderSummarys= new AuthenticationProviderSummaryCollection();
  ///     //Logic to fill authenticationProviderSummarys goes here
  ///     return authenticationProviderSummarys;
  ///     }
  /// </code>
  /// </example>
  [CollectionDataContract]
  public class AuthenticationProviderSummaryCollection : BaseCollection<AuthenticationProviderSummary> {
  }
}
