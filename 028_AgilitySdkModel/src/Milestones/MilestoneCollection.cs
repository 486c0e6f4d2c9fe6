namespace Agility.Sdk.Model.Milestones
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Milestones.MilestoneCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "MilestoneCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MilestoneCollection : BaseCollection<Agility.Sdk.Model.Milestones.Milestone, DalsaTix.Core.Model.Milestones.Milestone>
    {
    }
}
