namespace DalsaTix.Core.Model.Authentication {
  using System.Runtime.Serialization;
  using DalsaTix.Core.Model.Variables;

  /// <summary>
  /// This class is used for storing a collection of ResponseDecryptionSettings objects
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
  /// public ResponseDecryptionSettingsCollection GetDecryptionSettings()
  ///     {
  ///     ResponseDecryptionSettingsCollection responsedecryptionessetting= new ResponseDecryptionSettingsCollection();
  ///     //Logic to fill responsedecryptionessetting here
  ///     return responsedecryptionessetting;
  ///    }
  /// ]]>
  /// </code>
  /// </example>
  [CollectionDataContract]
  public class ResponseDecryptionSettingsCollection : BaseCollection<ResponseDecryptionSettings> {
  }
}
