using System;
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Processes
{
  #region ProcessDocument
  /// <summary>
  ///  The Business Process Document Object used Retrieve and Save Business Process Documents
  /// </summary>
  [DataContract]
  public class ProcessDocument
  {
    #region Constructors

    /// <summary>
    /// Default Constructor
    /// </summary>
    public ProcessDocument()
    {
      // Processes starts as an empty collection and DocumentOutput starts null.
      this.Initialize();
    }  
    #endregion
   
    #region Serialization Control

    /// <summary>
    /// Contains the XML Document representation of the BP Document
    /// </summary>
    [DataMember]
    public string DocumentOutput { get; set; }

    /// <summary>
    /// Set of Processes in the BP Document
    /// </summary>
    [DataMember]
    public ProcessIdentityCollection Processes { get; set; }

    /// <summary>
    /// Initialize the object after creation and after deserialization
    /// </summary>
    private void Initialize()
    {
      this.Processes = new ProcessIdentityCollection();
    }

    /// <summary>
    /// Initializes the collection to defaults after it is deserialized
    /// </summary>
    /// <param name="context"></param>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      // The serializer skips the constructor and calls this before members are read, so a missing
      // Processes member stays an empty collection.
      this.Initialize();
    }

    #endregion
  }
  #endregion
}
