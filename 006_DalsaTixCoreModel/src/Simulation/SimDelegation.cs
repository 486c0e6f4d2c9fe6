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
}

/// <summary>
/// Element names come from the collection data contract defaults, so renaming SimDelegation changes
/// the wire format.
/// </summary>
[CollectionDataContract]
public class SimDelegationCollection : BaseCollection<SimDelegation> {}
#endregion
}
