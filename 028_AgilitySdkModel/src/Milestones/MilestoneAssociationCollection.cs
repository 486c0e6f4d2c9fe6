namespace Agility.Sdk.Model.Milestones
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Milestones.MilestoneAssociationCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "MilestoneAssociationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MilestoneAssociationCollection : BaseCollection<Agility.Sdk.Model.Milestones.MilestoneAssociation, DalsaTix.Core.Model.Milestones.MilestoneAssociation>
    {
    }
}
