namespace Agility.Sdk.Model.SwimLanes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SwimLanes.SwimLaneCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "SwimLaneCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SwimLaneCollection : BaseCollection<Agility.Sdk.Model.SwimLanes.SwimLane, DalsaTix.Core.Model.SwimLanes.SwimLane>
    {
    }
}
