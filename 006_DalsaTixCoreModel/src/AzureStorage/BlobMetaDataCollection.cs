namespace DalsaTix.Core.Model.AzureStorage {
  using System.Runtime.Serialization;

  /// <summary>
  /// This class is used for storing a collection of AzureBlobMetaData objects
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
  /// public BlobMetaDataCollection GetMetadataInformation()
  /// {
  /// BlobMetaDataCollection AzureBlobMetadataSetCollection= new BlobMetaDataCollection();
  /// //Logic to fill AzureBlobMetadataSetCollection goes here
  /// return AzureBlobMetadataSetCollection;
  /// }
  /// ]]>
  /// </code>
  /// </example> 
  [CollectionDataContract]
  public class BlobMetaDataCollection : BaseCollection<BlobMetaData> {
  }
}
