using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Processes
{
  /// <summary>
  /// This class contains import error information
  /// </summary>
  [DataContract]
  public class ImportErrorsInfo
  {
    #region Constructors

    /// <summary>
    /// Errors starts empty. ErrorCode starts at zero and ImportErrorType at the enum's zero value
    /// until set.
    /// </summary>
    public ImportErrorsInfo()
    {
      this.Initialize();
    }

    #endregion
 
    #region Serialization Control

    /// <summary>
    /// Property to get/set import error type
    /// </summary>
    [DataMember]
    public ImportErrorType ImportErrorType { get; set; }

    /// <summary>
    /// Property to get/set failed reason type
    /// </summary>
    [DataMember]
    public string FailedReason { get; set; }

    /// <summary>
    /// Property to get/set import map error code
    /// </summary>
    [DataMember]
    public int ErrorCode { get; set; }

    /// <summary>
    /// Property to get/set import map error details
    /// </summary> 
    [DataMember]
    public StringCollection Errors { get; set; }

    /// <summary>
    /// Initialize the object after creation and after deserialization
    /// </summary>
    private void Initialize()
    {
      this.Errors = new StringCollection();
    }

    /// <summary>
    /// Initializes the collection to defaults after it is deserialized
    /// </summary>
    /// <param name="context"></param>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      // Runs before members are read, so a payload without Errors still yields an empty collection
      // rather than null.
      this.Initialize();
    }

    #endregion

  }
}
