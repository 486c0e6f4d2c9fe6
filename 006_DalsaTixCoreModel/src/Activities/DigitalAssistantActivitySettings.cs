using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Activities
{
  /// <summary>
  /// Defines if the activity was completed by Digital Assistant or not 
  /// </summary>
  [DataContract]
  public class DigitalAssistantActivitySettings
  {
    /// <summary>
    /// This is a data contract with no defaults. OnBehalfOfResource stays null and StartTime stays
    /// DateTime.MinValue unless they are set.
    /// </summary>
    [DataMember]
    public bool CompletedByDigitalAssistant { get; set; }
    [DataMember]
    public ResourceIdentity OnBehalfOfResource { get; set; }
    [DataMember]
    public System.DateTime StartTime { get; set; }
    [DataMember]
    public bool IsReassignedByDigitalAssistant { get; set; }
  }
} 
