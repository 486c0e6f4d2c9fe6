namespace DalsaTix.Core.Model.Simulation
{
using System;
using System.Runtime.Serialization;

#region Delegation

/// <summary>
/// The serializer does not run constructors when deserializing. Members missing from a message keep
/// their defaults: false, 0 or DateTime.MinValue.
/// </summary>
[DataContract]
public class SimDelegation
{
    public SimDelegation() {}

    /// <summary>
    /// Gets or sets FromResourceId.
    /// </summary>
    [DataMember]
    public string FromResourceId { get; set; }

    /// <summary>
    /// Gets or sets ToResourceId.
    /// </summary>
    [DataMember]
    public string ToResourceId { get; set; }

    /// <summary>
    /// Gets or sets UseAbsoluteTime.
    /// </summary>
    [DataMember]
    public bool UseAbsoluteTime { get; set; }

    /// <summary>
    /// Gets or sets StartTime.
    /// </summary>
    [DataMember]
    public DateTime StartTime { get; set; }

    /// <summary>
    /// Gets or sets TimeToStart.
    /// </summary>
    [DataMember]
    public int TimeToStartInMins { get; set; }

    /// <summary>
    /// Gets or sets TimeToEnd.
    /// </summary>
    [DataMember]
    public int TimeToEndInMins { get; set; }

    /// <summary>
    /// Gets or sets the actual start time.
    /// </summary>
    [DataMember]
    public DateTime ActualStartTime { get; set; }

    /// <summary>
    /// Gets or sets the actual end time.
    /// </summary>
    [DataMember]
    public DateTime ActualEndTime { get; set; }

    /// <summary>
    /// Sets the actual range: from StartTime when UseAbsoluteTime is set, otherwise
    /// TimeToStartInMins after currentTime; it ends TimeToEndInMins after that same base time.
    /// </summary>
    public void CalculateActualDateRange(DateTime currentTime, bool useBusinessCalendar, DalsaTix.Core.Model.BusinessCalendars.BusinessCalendar businessCalendar)
    {
        DateTime baseTime = this.UseAbsoluteTime ? this.StartTime : currentTime;
        this.ActualStartTime = this.UseAbsoluteTime ? this.StartTime : AddMinutes(baseTime, this.TimeToStartInMins, useBusinessCalendar, businessCalendar);
        this.ActualEndTime = AddMinutes(baseTime, this.TimeToEndInMins, useBusinessCalendar, businessCalendar);
    }

    private static DateTime AddMinutes(DateTime time, int minutes, bool useBusinessCalendar, DalsaTix.Core.Model.BusinessCalendars.BusinessCalendar businessCalendar)
    {
        TimeSpan duration = new TimeSpan(0, minutes, 0);
        return useBusinessCalendar && businessCalendar != null
            ? businessCalendar.GetFutureDateUsingWorkingTime(time, duration.Days, duration.Hours, duration.Minutes, duration.Seconds)
            : time + duration;
    }
}

/// <summary>
/// Element names come from the collection data contract defaults, so renaming SimDelegation changes
/// the wire format.
/// </summary>
[CollectionDataContract]
public class SimDelegationCollection : BaseCollection<SimDelegation>
{
    /// <summary>
    /// Gets the delegations whose actual range holds the given time.
    /// </summary>
    public SimDelegationCollection GetActiveDelegations(DateTime currentTime)
    {
        SimDelegationCollection activeDelegations = new SimDelegationCollection();
        foreach (SimDelegation delegation in this)
        {
            if (delegation.ActualStartTime <= currentTime && currentTime < delegation.ActualEndTime)
            {
                activeDelegations.Add(delegation);
            }
        }

        return activeDelegations;
    }
}
#endregion
}
