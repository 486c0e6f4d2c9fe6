using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
  [DataContract]
  public class ProcessInitializationOptions
  {
    #region Constructors

    public ProcessInitializationOptions()
    {
      this.Initialize();
    }

    #endregion

    #region Serialization Control

    [DataMember]
    public bool EvaluateXmlVariables { get; set; }

    [DataMember]
    public bool EvaluateXmlExpressions { get; set; }

    [DataMember]
    public bool EvaluateJsonExpressions { get; set; }

    /// <summary>
    /// This property has no DataMember, so it never crosses the wire and is always false after
    /// deserialization.
    /// </summary>
    public bool IncludeSavedVersion { get; set; }

    /// <summary>
    /// Initialize the object after creation and after deserialization
    /// </summary>
    private void Initialize()
    {
      // Evaluation defaults to on, so a payload that omits these flags leaves them true, not
      // false.
      this.EvaluateXmlVariables = true;
      this.EvaluateXmlExpressions = true;
      this.EvaluateJsonExpressions = true;
    }

    /// <summary>
    /// Initializes the collection to defaults after it is deserialized
    /// </summary>
    /// <param name="context"></param>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      this.Initialize();
    }

    #endregion
  }
}
