namespace DalsaTix.Core.Model.AzureStorage {
  using System.Runtime.Serialization;

  /// <summary>
  /// This class is used for storing a collection of AzureBlobIndexTagFilters objects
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
  /// public BlobIndexTagFiltersCollection GetTagFilters()
  /// {
  /// BlobIndexTagFiltersCollection AzureBlobIndexTagFiltersSetCollection= new BlobIndexTagFiltersCollection();
  /// //Logic to fill AzureBlobIndexTagFiltersSetCollection goes here
  /// return AzureBlobIndexTagFiltersSetCollection;
  /// }
  /// ]]>
  /// </code>
  /// </example> 
  [CollectionDataContract]
  public class BlobIndexTagFiltersCollection : BaseCollection<BlobIndexTagFilters> {
  }
}
