namespace DalsaTix.Core.Model.AzureStorage {
  using System.Runtime.Serialization;
  using DalsaTix.Core.Model.Enumerations;

  /// <summary>
  /// This class is used for storing Tag filter info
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
  /// public BlobIndexTagFilters GetOptionalTagfilters()
  /// {
  /// BlobIndexTagFilters Tagfilter = new BlobIndexTagFilters();
  /// //Logic to fill blobindextagfilter goes here
  /// return Tagfilter;
  /// }
  /// ]]>
  /// </code>
  /// </example>
  [DataContract]
  public class BlobIndexTagFilters {

    #region Public Properties

    /// <summary>
      /// Gets or Sets Key property used for storing the tag key of the blob
      /// </summary>
      /// <value>
      /// Datatype of the propety is String
      /// </value>
    [DataMember]
    public string Key { get; set; }

    /// <summary>
    /// Gets or Sets Value property used for storing the tag value of the blob
    /// </summary>
    /// <value>
    /// Datatype of the propety is String
    /// </value>
    [DataMember]
    public string Value { get; set; }

      /// <summary>
      /// Gets or Sets Operator property used for storing the tag operator of the blob
      /// </summary>
      /// <value>
      /// Datatype of the propety is IndexTagOperatorType Enum
      /// </value>
    [DataMember]
    public IndexTagOperatorType Operator { get; set; }
    #endregion
  }
}
