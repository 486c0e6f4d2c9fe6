/*
 * Pairs a swim lane with a pool type in one data-contract object, so both travel together as a
 * single result; both are plain settable properties.
 */
namespace DalsaTix.Core.Model.Integration.Xpdl;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.SwimLanes;

/// <summary>
/// XpdlLaneSearchResult class.
/// </summary>
[DataContract]
[SuppressMessage(
    "Microsoft.Naming",
    "CA1704:IdentifiersShouldBeSpelledCorrectly",
    MessageId = "Xpdl",
    Justification = "ok")]
public class XpdlLaneSearchResult
{
    [DataMember]
    public SwimLane SwimLane { get; set; }

    [DataMember]
    public PoolType PoolType { get; set; }
}
