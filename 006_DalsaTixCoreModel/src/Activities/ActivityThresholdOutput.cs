using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
  /// <summary>
  /// Defines the output data for getting an activity thresholds 
  /// </summary>
  [DataContract]
  public class ActivityThresholdOutput
  {
    /// <summary>
    /// Both maximums default to 10, and the total duration defaults to 0 seconds. A receiver that
    /// deserializes without running this constructor gets 0 for all three.
    /// </summary>
    public ActivityThresholdOutput()
    {
      MaxSecurity = 10;
      MaxSkill = 10;
      TotalExpectedDurationInSeconds = 0;
    }

    /// <summary>
    /// Get or set the TotalExpectedDurationInSeconds
    /// </summary>
    /// <value>
    /// the TotalExpectedDurationInSeconds
    /// </value>
    [DataMember]
    public int TotalExpectedDurationInSeconds { get; set; }

    /// <summary>
    /// Get or set the MaxSkill
    /// </summary>
    /// <value>
    /// the MaxSkill
    /// </value>
    [DataMember]
    public short MaxSkill { get; set; }

    /// <summary>
    /// Get or set the MaxSecurity
    /// </summary>
    /// <value>
    /// the MaxSecurity
    /// </value>
    [DataMember]
    public short MaxSecurity { get; set; }
  }
}
