namespace DalsaTix.Core.Model.Processes.Debug
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Represents debug information for a RESTful service call.
  /// </summary>
  [DataContract]
  public class RestfulServiceNodeDebugInfo : NodeDebugInfo
  {
    /// <summary>
    /// The base constructor runs first and sets JobNodeIdentity; this only adds the
    /// service-specific debug record.
    /// </summary>
    public RestfulServiceNodeDebugInfo() : base()
    {
      RestfulServiceDebugInfo = new References.WebServices.RestfulServiceDebugInfo();
    }

    /// <summary>
    /// Gets or sets the rest service debug information.
    /// </summary>
    /// <value>The rest service debug information.</value>
    [DataMember]
    public References.WebServices.RestfulServiceDebugInfo RestfulServiceDebugInfo { get; set; }
  }
}
