using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
  /// <summary>
  /// Totals over a set of activities. The expected duration is held twice: as whole seconds and as
  /// a TimePeriod built from those seconds.
  /// </summary>
  [DataContract]
  public class ActivitiesSummary
  {
    private int totalExpectedDurationTotalSeconds;
    private TimePeriod totalExpectedDuration;
    private short maxSkillLevel;
    private short maxSecurityLevel;

    /// <summary>
    /// Initializes a new instance of the <see cref="ActivitiesSummary"/> class.
    /// </summary>
    public ActivitiesSummary()
    {
      Initialize();
    }
    /// <summary>
    /// total duration - in total seconds
    /// </summary>
    [DataMember]
    public int TotalExpectedDurationTotalSeconds
    {
      get
      {
        return totalExpectedDurationTotalSeconds;
      }
      set
      {
        totalExpectedDurationTotalSeconds = value;

        // Setting the seconds always rebuilds the period. With no Order given,
        // DataContractSerializer reads members alphabetically, so TotalExpectedDuration is read
        // first and then replaced here. Renaming either member can change which value survives.
        TimePeriod timePeriod = new TimePeriod(value);
        totalExpectedDuration = timePeriod;
      }
    }
    /// <summary>
    /// total duration - decomposed in time peroid
    /// </summary>
    [DataMember]
    public TimePeriod TotalExpectedDuration
    {
      get
      {
        return totalExpectedDuration;
      }
      set
      {
        // Does not update totalExpectedDurationTotalSeconds, so the two can disagree after this
        // setter runs.
        totalExpectedDuration = value;
      }
    }
    [DataMember]
    public short MaxSkillLevel
    {
      get
      {
        return maxSkillLevel;
      }
      set
      {
        maxSkillLevel = value;
      }
    }
    [DataMember]
    public short MaxSecurityLevel
    {
      get
      {
        return maxSecurityLevel;
      }
      set
      {
        maxSecurityLevel = value;
      }
    }

    /// <summary>
    /// Common .ctor initializations.
    /// </summary>
    private void Initialize()
    {
      //clear
      totalExpectedDurationTotalSeconds = 0;
      // totalExpectedDuration is not reset here. It keeps its field default until the seconds
      // setter runs.
      maxSkillLevel = 0;
      maxSecurityLevel = 0;
    }

    /// <summary>
    /// On WCF deserializing .ctor initializations.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
