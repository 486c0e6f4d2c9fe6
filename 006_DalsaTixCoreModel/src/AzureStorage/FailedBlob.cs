namespace DalsaTix.Core.Model.AzureStorage {
  using System.Runtime.Serialization;

  /// <summary>
  /// This class is used for storing the details of failed AzureBlob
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
  /// public FailedBlob GetFailedStorageBlob()
  /// {
  /// FailedBlob FailedAzureBlob = new FailedBlob();
  /// //Logic to fill FailedAzureBlob information goes here
  /// return FailedAzureBlob;
  /// }
  /// ]]>
  /// </code>
  /// </example>
  [DataContract]
  public class FailedBlob {
  
    #region Public Properties
    /// <summary>
      /// Gets or Sets BlobName property used for storing the failed blob name
      /// </summary>
      /// <value>
      /// Datatype of the propety is String
      /// </value>
    [DataMember]
    public string BlobName { get; set; }

      /// <summary>
      /// Gets or Sets Message property used for storing the Exception Message
      /// </summary>
      /// <value>
      /// Datatype of the propety is String
      /// </value>
    [DataMember]
    public string ErrorMessage { get; set; }
    #endregion
  }
}
