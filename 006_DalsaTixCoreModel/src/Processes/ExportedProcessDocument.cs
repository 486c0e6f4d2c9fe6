using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
  #region ExportedProcessDocument
  /// <summary>
  ///  The BP Document Object used Retrieve and Save BP Documents
  /// </summary>
  [DataContract]
  public class ExportedProcessDocument
  {
    #region Constructors

    /// <summary>
    /// Default Constructor
    /// </summary>
    public ExportedProcessDocument()
    {
      // ExportedProcesses starts as an empty collection and Xml starts null.
      this.Initialize();
    } 
    #endregion
   
    #region Serialization Control

    /// <summary>
    /// Exproted processes
    /// </summary>
    [DataMember]
    public ProcessIdentityCollection ExportedProcesses { get; set; }

    /// <summary>
    /// Contains the XML Document representation of the Servers export map html file
    /// </summary>
    [DataMember]
    public string Xml { get; set; }

    /// <summary>
    /// Initialize the object after creation and after deserialization
    /// </summary>
    private void Initialize()
    {
      this.ExportedProcesses = new ProcessIdentityCollection();
    }

    /// <summary>
    /// Initializes the collection to defaults after it is deserialized
    /// </summary>
    /// <param name="context"></param>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      // The serializer does not run the constructor, so this hook gives a payload without
      // ExportedProcesses an empty collection. An explicit nil in the payload still overwrites it
      // with null.
      this.Initialize();
    }

    #endregion

  }
  #endregion
}
