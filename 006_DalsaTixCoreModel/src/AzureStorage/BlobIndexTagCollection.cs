namespace DalsaTix.Core.Model.AzureStorage {
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.Serialization;

  /// <summary>
  /// This class is used for storing a collection of AzureBlobIndexTag objects
  /// and consists of Add, Remove, Count and Contains methods etc.,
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
  /// public BlobIndexTagCollection GetAzureOptionalTags()
  /// {
  /// BlobIndexTagCollection AzureBlobIndexTagSetCollection= new BlobIndexTagCollection();
  /// //Logic to fill AzureBlobIndexTagSetCollection goes here
  /// return AzureBlobIndexTagSetCollection;
  /// }
  /// ]]>
  /// </code>
  /// </example> 
  [CollectionDataContract]
  public class BlobIndexTagCollection : BaseCollection<BlobIndexTag> {
  }
}
