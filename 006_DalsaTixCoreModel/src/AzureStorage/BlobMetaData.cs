namespace DalsaTix.Core.Model.AzureStorage {
  using System.Runtime.Serialization;

  /// <summary>
  /// This class is used for storing the medatadata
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
  /// public AzureBlobMetadata MetaDataForStoringObject()
  /// {
  /// AzureBlobMetadata Metadata Information = new AzureBlobMetadata();
  /// //Logic to fill AzureStorageFailedBlobCollection goes here
  /// return Metadata Information;
  /// }
  /// ]]>
  /// </code>
  /// </example> 
  [DataContract]
  public class BlobMetaData {

    #region Public Properties

    /// <summary>
      /// Gets or Sets Key property used for storing the key of the metadata
      /// </summary>
      /// <value>
      /// Datatype of the propety is String
      /// </value>
    [DataMember]
    public string Key { get; set; }

      /// <summary>
      /// Gets or Sets Value property used for storing the value of the metadata
      /// </summary>
      /// <value>
      /// Datatype of the propety is String
      /// </value>
    [DataMember]
    public string Value { get; set; }
    #endregion
  }
}
